namespace TWPacket
{
	public class TWReqCheatExploreClose : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// Both args must be boxed ints: the explore resource id, then the interval.
			joOut.Put("explore_rsc_id", (int)args[0]);
			joOut.Put("interval", (int)args[1]);
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
