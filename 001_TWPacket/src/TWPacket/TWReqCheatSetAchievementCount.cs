namespace TWPacket
{
	/// <summary>
	/// Nothing from the reply is applied on the client.
	/// </summary>
	public class TWReqCheatSetAchievementCount : IProtocol
	{
		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
