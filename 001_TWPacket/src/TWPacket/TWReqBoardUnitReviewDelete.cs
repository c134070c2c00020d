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
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("unit_rsc_id", (int)param[0]);

			return parameter;
		}

		//
		// receive
		//
		public void Response(JSONObject result, TWNetResult wr)
		{
			return;
		}
	}
}
