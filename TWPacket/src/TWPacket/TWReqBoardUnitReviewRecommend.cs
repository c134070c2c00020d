/*
 * Sends a recommendation state for a review and passes the updated counters back to the review
 * popup. Only the recommend type, the funny flag and the like, hate and funny counts are filled
 * in. The rest of the item data is left at its defaults.
 */
namespace TWPacket
{
	public class TWReqBoardUnitReviewRecommend : IProtocol
	{
		public TWReqBoardUnitReviewRecommend()
		{
		}

		//
		// send
		//
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			// Types must match the casts: param[0] an int unit id, param[1] a long writer user id,
			// param[2] an int recommend state.
			parameter.AddField("unit_rsc_id", (int)param[0]);
			parameter.AddField("write_user_id", (long)param[1]);
			parameter.AddField("recommend_state", (int)param[2]);

			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			// review_recommend_state gives the caller's own recommendation, and review_item_state
			// gives the review's totals.
			JSONObject item_state = result.GetField("review_item_state");
			JSONObject recommend_state = result.GetField("review_recommend_state");

			UnitReviewListItemData data = new UnitReviewListItemData();
			data.eRecommendType = (UnitReviewListItemData.RecommendType)(int)recommend_state.GetField("state_recommend").n;

			data.bFlagFun = (recommend_state.GetField("funny_recommend").n != 0);
			data.nGoodNum = (int)item_state.GetField("like").n;
			data.nBadNum = (int)item_state.GetField("hate").n;
			data.nFunNum = (int)item_state.GetField("funny").n;

			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_REVIEW) as UnitReviewPopupState);
			if (uiReviewPopupUI == null)
				return;

			// This uses the single-argument OnGetList, which takes a partial item rather than a
			// list.
			uiReviewPopupUI.OnGetList(data);
		}
	}
}
