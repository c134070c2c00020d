/// <summary>
/// Holds push do-not-disturb settings that round-trip through JSON. JsonParsePushDoNotDisturb reads
/// dnd_on, start_time and interval, and leaves all fields unchanged on null input. GetJsonObject
/// writes those same three keys into a pooled JSONObject.
/// </summary>
public class PushDoNotDisturb
{
	public int DoNotDisturbOn = 1;
	public int start_time;
	public int interval;
	// The option popup's own do-not-disturb settings, kept on this device only.
	public int TimeBegin;
	public int TimeEnd;
	public int TimeIntervalIndex;

	public void JsonParsePushDoNotDisturb (JSONObject json)
	{
		if (json == null) {
			return;
		}
		
		DoNotDisturbOn = json.GetField("dnd_on").i;
		start_time = (int)json.GetField("start_time").i;
		interval = (int)json.GetField("interval").i;
	}

	public JSONObject GetJsonObject ()
	{
		JSONObject json = JSONObjectPool.Get ();
		json.AddField ("dnd_on", DoNotDisturbOn);
		json.AddField ("start_time", start_time);
		json.AddField ("interval", interval);
		
		return json;
	}
}
