namespace TWPacket
{
	public class TWReqCheatStageClearTower : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// args[0] must be a boxed int stage id.
			joOut.Put("stage_id", (int)args[0]);
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
