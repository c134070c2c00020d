using System.Text;

namespace TWPacket
{
	public class TWReqBoardUnitReviewWrite : IProtocol
	{
		public TWReqBoardUnitReviewWrite()
		{
		}

		//
		// send
		//
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("unit_rsc_id", (int)param[0]);

			string parameterReview = Util.Str2Hex((string)param[1], Encoding.UTF8);

			parameter.Middle("comment", parameterReview);

			return parameter;
		}

		//
		// receive
		//
		public void Response(JSONObject result, TWNetResult wr)
		{
			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.UNIT_REVIEW_POPUP) as UnitReviewPopupState);
			if (uiReviewPopupUI == null)
				return;

			uiReviewPopupUI.UpdateListView();
		}
	}
}
