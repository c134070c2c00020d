namespace TWPacket
{
	/// <summary>
	/// Nothing from the reply is applied on the client.
	/// </summary>
	public class TWReqCheatSetAchievementCount : IProtocol
	{
		/// <summary>
		/// args[0] is the achievement rsc id and args[1] the count to set, both boxed ints.
		/// </summary>
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("achievement_rsc_id", (int)args[0]);
			joOut.AddField("action_count", (int)args[1]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
