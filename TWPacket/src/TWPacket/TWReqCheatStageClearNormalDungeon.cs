/*
 * Sends one dungeon id from args[0], a boxed int, and ignores the server's response.
 */
namespace TWPacket
{
	public class TWReqCheatStageClearNormalDungeon : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("dungeon_id", (int)args[0]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
