/*
 * Sends an explore resource id and an interval, taken from args[0] and args[1] as boxed ints; the
 * server's response is ignored.
 */
namespace TWPacket
{
	public class TWReqCheatExploreClose : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("explore_rsc_id", (int)args[0]);
			joOut.AddField("interval", (int)args[1]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
