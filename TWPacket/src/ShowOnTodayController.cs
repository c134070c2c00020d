/*
 * Remembers a time per show ID, keyed by the constants below, and stores them as a JSON object
 * whose field names are the IDs in decimal. Set and Clear save through UserDataManager.
 */
using System.Collections.Generic;

public class ShowOnTodayController
{
    /// <summary>
    /// These values are IDs, not bit flags or positions; they become JSON field names.
    /// </summary>
    public const int TYPE_DAILY_GIFT_BAN = 1;
    public const int TYPE_REVENGE_MODE_NOTICE = 2;
    public const int TYPE_GRAND_TUTORIAL_END = 4;
    public const int TYPE_AD_BALLOON = 3;

	public const int TYPE_RELEASE_DEFER_POPUP = 5;
    public const int TYPE_GIFT_PACKAGE_POPUP = 6;
	public const int TYPE_EVENT_PACKAGE_POPUP = 7;
	public const int TYPE_DIMENSION_TIME_LIMIT_POPUP = 8;

	Dictionary<int, long> showOnTodayDict;

	public ShowOnTodayController()
	{
		this.showOnTodayDict = new Dictionary<int, long>();
	}

    public void Clear()
    {
        showOnTodayDict.Clear();
        UserDataManager.Save();
    }

	public long Get(int showID)
	{
		if (this.showOnTodayDict.ContainsKey(showID) == true)
		{
            return this.showOnTodayDict[showID];
		}

        // An unknown ID is added with time 0 without saving, so it also shows up in the next
        // GetUserDataJSON.
        this.showOnTodayDict.Add(showID, 0);
        return 0;
	}

	public void Set(int showID, long time)
	{
       if (this.showOnTodayDict.ContainsKey(showID) == true)
		{
			this.showOnTodayDict[showID] = time;
        }
        else
        {
            this.showOnTodayDict.Add(showID, time);
        }

        UserDataManager.Save();
	}

	public JSONObject GetUserDataJSON()
	{
		JSONObject json = JSONObjectPool.Get();
        foreach (KeyValuePair<int, long> pair in this.showOnTodayDict)
        {
            json.AddField(pair.Key.ToString(), pair.Value);
        }
		
		return json;
	}

	/// <summary>
	/// Reads back what GetUserDataJSON wrote: one field a show ID, holding its time. Keys that are
	/// not numbers are skipped.
	/// </summary>
	public void Load(JSONObject json)
	{
		// Clearing first means IDs missing from the JSON read back as 0 through Get.
		this.showOnTodayDict.Clear();
		if (json == null || json.IsObject == false)
		{
			return;
		}

		for (int i = 0; i < json.keys.Count; i++)
		{
			int showID;
			if (int.TryParse(json.keys[i], out showID) == true)
			{
				// keys and list are parallel, so index i pairs a field name with its value.
				this.showOnTodayDict[showID] = json.list[i].n;
			}
		}
	}
}
