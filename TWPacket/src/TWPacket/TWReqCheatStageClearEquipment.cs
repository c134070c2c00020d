/*
 * Sends one stage id from args[0], a boxed int, and ignores the server's response.
 */
namespace TWPacket
{
	public class TWReqCheatStageClearEquipment : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("stage_id", (int)args[0]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
