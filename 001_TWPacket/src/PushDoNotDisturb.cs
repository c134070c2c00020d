public class PushDoNotDisturb
{
	public bool on = true;
	public int start_time;
	public int interval;

	public void Parse (JSONObject json)
	{
		if (json == null) {
			return;
		}
		
		on = json.GetField("").i == 1L ? true : false;
		start_time = (int)json.GetField("start_time").i;
		interval = (int)json.GetField("interval").i;
	}

	public JSONObject ToJSONObject ()
	{
		JSONObject json = JSONObjectPool.Get ();
		json.AddField ("dnd_on", on == true ? 1 : 0);
		json.AddField ("start_time", start_time);
		json.AddField ("interval", interval);
		
		return json;
	}
}
