/*
 * Sends a friend-delete request with the friend's user id and does nothing with the reply.
 */
namespace TWPacket
{
	public class TWReqFriendDelete : IProtocol
	{
		public TWReqFriendDelete()
		{
		}

		//
		// send
		//
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			// param[0] must be a boxed long; a boxed int throws InvalidCastException here.
			parameter.AddField("frd_userid", (long)param[0]);
			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
		}
	}
}
