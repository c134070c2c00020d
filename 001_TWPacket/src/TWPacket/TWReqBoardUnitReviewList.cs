using System.Collections.Generic;
using System.Text;

namespace TWPacket
{
	public class TWReqBoardUnitReviewList : IProtocol
	{
		public TWReqBoardUnitReviewList()
		{
		}

		//
		// send
		//
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			parameter.Middle("unit_rsc_id", (int)param[0]);
			parameter.Middle("start_index_recently", (int)param[1]);
			parameter.Middle("start_index_recommend", (int)param[2]);

			return parameter;
		}

		//
		// receive
		//

		public void Response(JSONObject result, TWNetResult wr)
		{
			JSONObject review_mine = result.Get("review_mine");
			JSONObject review_top = result.Get("review_list_top");
			JSONObject review_recently = result.Get("review_list_recently");
			JSONObject review_recommend = result.Get("review_list_recommend");

			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.UNIT_REVIEW_POPUP) as UnitReviewPopupState);
			if (uiReviewPopupUI == null)
				return;

			List<UnitReviewListItemData> items = new List<UnitReviewListItemData>();

			UnitReviewListItemData mineData = null;

			if (review_mine != null)
			{
				if(review_mine.Count > 0)
				{
					mineData = new UnitReviewListItemData();
					mineData.type = UnitReviewListItemData.ReviewType.MINE;
					mineData.recommend_type = UnitReviewListItemData.RecommendType.NONE;
					mineData.is_funny_recommend = false;
					mineData.is_top = false;
					mineData.unitRscID = (int)review_mine.Get("unit_rsc_id").n;
					mineData.writerLevel = (int)review_mine.Get("writer_level").n;
					mineData.writerID = review_mine.Get("writer_id").n;
					mineData.writerNickName = review_mine.Get("writer_nickname").str;
					mineData.comment = Util.Buff2Str(review_mine.Get("comment").str, Encoding.UTF8);
					mineData.like = (int)review_mine.Get("like").n;
					mineData.hate = (int)review_mine.Get("hate").n;
					mineData.funny = (int)review_mine.Get("funny").n;
					mineData.writeTime = Util.ConvertTimeStringToLong(review_mine.Get("write_time").str);
				}
			}
			_GetListViewContext(review_top, true, ref items);
			if (uiReviewPopupUI.curTabSelect == UnitReviewPopupState.TabMenu.LATEST)
			{
				_GetListViewContext(review_recently, false, ref items);
			}
			else
			{
				_GetListViewContext(review_recommend, false, ref items);
			}
			uiReviewPopupUI.UpdateListView(mineData, items);
		}

		void _GetListViewContext(JSONObject jsonList, bool isTop, ref List<UnitReviewListItemData> items)
		{
			if (jsonList == null)
				return;

			for (int i = 0; i < jsonList.Count; ++i)
			{
				JSONObject item = jsonList[i];
				if (item == null || item.Count == 0)
					continue;

				UnitReviewListItemData data = new UnitReviewListItemData();
				data.type = (isTop == true) ? UnitReviewListItemData.ReviewType.TOP : UnitReviewListItemData.ReviewType.LIST;
				data.recommend_type = (UnitReviewListItemData.RecommendType)(int)item.Get("state_recommend").n;
				data.is_funny_recommend = (item.Get("funny_recommend").n != 0);
				data.is_top = isTop;
				data.unitRscID = (int)item.Get("unit_rsc_id").n;
				data.writerLevel = (int)item.Get("writer_level").n;
				data.writerID = item.Get("writer_id").n;
				data.writerNickName = item.Get("writer_nickname").str;
				data.comment = Util.Buff2Str(item.Get("comment").str, Encoding.UTF8);
				data.like = (int)item.Get("like").n;
				data.hate = (int)item.Get("hate").n;
				data.funny = (int)item.Get("funny").n;
				data.writeTime = (int)item.Get("write_time").n;

				items.Add(data);
			}
		}
	}
}
