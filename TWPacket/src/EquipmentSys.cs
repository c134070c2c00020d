using System;
using System.Collections.Generic;

/// <summary>
/// Equipment inventory checks.
/// </summary>
public static class EquipmentSys
{
	/// <summary>
	/// The owned equipment fills every slot the account has.
	/// </summary>
	public static bool IsInventoryFull()
	{
		return Game.equipmentInstanceDic.Count >= UserStat.MyStat.PaidEquipmentSlotCount;
	}
}
