/// <summary>
/// The representative unit a friend shows to others.
/// </summary>
public struct RepresentInfo
{
	public long m_longUnitId;
	public int m_unitRSCID;
	public int m_nUnitPowerupNumberic;
	public int m_nUnitQualityNumberic;
	public int m_nUnitLevelNumberic;
}
