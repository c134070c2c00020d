/// <summary>
/// Numbers each kind of push notification and holds PushOn, an integer flag that starts at 1.
/// </summary>
public class PushSettingData
{
	public enum PUSH_TYPE
	{
		AP_RECHARGED_PUSH	= 1,
		BP_RECHARGED_PUSH	= 2,
		JP_RECHARGED_PUSH	= 3,
		EP_RECHARGED_PUSH	= 4,
		EXPLORE_END_PUSH	= 5,
		SUMMON_HERO_PUSH	= 6,

        SD_FIND_PUSH = 51,
        ARENA_DEFEAT_PUSH = 52
	}

    public int PushOn = 1;
}
