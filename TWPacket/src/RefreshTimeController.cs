/*
 * Keeps one stored time per RefreshType, starting at 0, and tells whether the estimated server
 * time has reached it; every change is saved through UserDataManager.
 */
using System.Collections.Generic;

public class RefreshTimeController
{
	public enum RefreshType
	{
		DAILY_REFRESH,
        INSTANT_MESSAGE,
        PRISONTOWER_NEXTROOM_REFRESH,
        POINT_MARKET,
        BLACKMARKET
    };

	Dictionary<RefreshType, long> refreshTimeDict;

	
	public RefreshTimeController()
	{
		refreshTimeDict = new Dictionary<RefreshType, long>();

		// refresh 타입 갯수만큼 loop
		for (int i = 0; i <= (int)RefreshType.BLACKMARKET; ++i)
		{
			// The loop assumes the enum values run from 0 to BLACKMARKET without gaps, which gives
			// five entries.
			refreshTimeDict.Add((RefreshType)i, 0L);
		}
	}


	public long GetRefreshTime(RefreshType refreshType)
	{
		return refreshTimeDict[refreshType];
	}


    /**
     * type별 새로고침이 완료 됐는지 체크
     * @param refreshType - 새로고침 체크 타입
     */
    public bool IsRefreshCompleted(RefreshType refreshType)
    {
        // Example: a stored 1000 and a server time of 1200 give -200, so the refresh counts as
        // completed; the initial 0 also counts as completed.
        if ((refreshTimeDict[refreshType] - TWNetwork.EstimatedCurrentServerTime) <= 0)
        {
            return true;
        }
        return false;
    }


	public void SetRefreshTime(RefreshType refreshType, long refreshTime)
	{
		refreshTimeDict[refreshType] = refreshTime;
        UserDataManager.Save();
	}

	public JSONObject GetUserDataJSON()
	{
		JSONObject json = JSONObjectPool.Get();
        foreach (KeyValuePair<RefreshType, long> pair in this.refreshTimeDict)
        {
            json.AddField(((int)pair.Key).ToString(), pair.Value);
        }

		return json;
	}
	
	public void Load(JSONObject json)
	{
		// Fields are matched by position, not by name: the i-th field sets the RefreshType whose
		// value is i.
		for(int i = 0; i < json.Count; ++i)
		{
			refreshTimeDict[(RefreshType) i] = (json [i]).i;
		}
	}
}
