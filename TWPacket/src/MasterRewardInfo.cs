using GarsaTo;

/// <summary>
/// Reward for mastering a unit, queued after a battle and shown by the result screen. A reward is
/// either gold or experience for the unit: goodsType tells which, quantity how much.
/// </summary>
public class MasterRewardInfo
{
	public long UnitID;
	public TWGoodsType.Type goodsType;
	public int quantity;

	public int ExpReward
	{
		get { return (goodsType != TWGoodsType.Type.GOLD) ? quantity : 0; }
	}

	public int GoldReward
	{
		get { return (goodsType == TWGoodsType.Type.GOLD) ? quantity : 0; }
	}
}
