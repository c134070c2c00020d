/*
 * Sends a new review for a unit and, once the server replies, asks the open review popup to
 * refresh its list.
 */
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
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			parameter.AddField("unit_rsc_id", (int)param[0]);

			// param[1] must be a string. It is sent as the result of Util.Str2Hex with UTF-8, not
			// as plain text.
			string parameterReview = Util.Str2Hex((string)param[1], Encoding.UTF8);

			parameter.AddField("comment", parameterReview);

			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_REVIEW) as UnitReviewPopupState);
			if (uiReviewPopupUI == null)
				return;

			uiReviewPopupUI.UpdateListView();
		}
	}
}
