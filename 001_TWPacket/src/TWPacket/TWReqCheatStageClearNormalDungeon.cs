namespace TWPacket
{
	public class TWReqCheatStageClearNormalDungeon : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// args[0] must be a boxed int dungeon id.
			joOut.Put("dungeon_id", (int)args[0]);
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
