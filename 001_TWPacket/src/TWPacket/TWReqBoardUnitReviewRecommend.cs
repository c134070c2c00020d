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
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("unit_rsc_id", (int)param[0]);
			parameter.Middle("write_user_id", (long)param[1]);
			parameter.Middle("recommend_state", (int)param[2]);

			return parameter;
		}

		//
		// receive
		//
		public void Response(JSONObject result, TWNetResult wr)
		{
			JSONObject item_state = result.Get("review_item_state");
			JSONObject recommend_state = result.Get("review_recommend_state");

			UnitReviewListItemData data = new UnitReviewListItemData();
			data.recommend_type = (UnitReviewListItemData.RecommendType)(int)recommend_state.Get("state_recommend").n;

			data.is_funny_recommend = (recommend_state.Get("funny_recommend").n != 0);
			data.like = (int)item_state.Get("like").n;
			data.hate = (int)item_state.Get("hate").n;
			data.funny = (int)item_state.Get("funny").n;

			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.UNIT_REVIEW_POPUP) as UnitReviewPopupState);
			if (uiReviewPopupUI == null)
				return;

			uiReviewPopupUI.UpdateListView(data);
		}
	}
}
