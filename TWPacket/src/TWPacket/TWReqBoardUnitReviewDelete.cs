/*
 * Sends a request carrying one unit resource id and does nothing with the server's reply.
 */
namespace TWPacket
{
	public class TWReqBoardUnitReviewDelete : IProtocol
	{
		public TWReqBoardUnitReviewDelete()
		{
		}

		//
		// send
		//
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			// param[0] must be a boxed int, or the unboxing throws InvalidCastException.
			parameter.AddField("unit_rsc_id", (int)param[0]);

			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			return;
		}
	}
}
