using GarsaTo;

/// <summary>
/// Reward for mastering a unit, queued after a battle and shown by the result screen. A reward is
/// either gold or experience for the unit: bzj is its goods type and bzk its quantity.
/// </summary>
public class MasterRewardInfo
{
	public long UnitID;
	public TWGoodsType.Type bzj;
	public int bzk;

	public int ExpReward
	{
		get { return (bzj != TWGoodsType.Type.GOLD) ? bzk : 0; }
	}

	public int GoldReward
	{
		get { return (bzj == TWGoodsType.Type.GOLD) ? bzk : 0; }
	}
}
