namespace TWPacket
{
	public class TWReqFriendAccept : IProtocol
	{
		public TWReqFriendAccept()
		{
		}

		//
		// send
		//
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("frd_userid", (long)param[0]);
			return parameter;
		}

		//
		// receive
		//
		public void Response(JSONObject result, TWNetResult wr)
		{
		}
	}
}
