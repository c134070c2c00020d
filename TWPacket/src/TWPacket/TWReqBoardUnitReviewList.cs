/*
 * Requests the review pages for a unit and passes the reply to the open review popup. The reply
 * holds the caller's own review plus a best list and two normal lists. The best list always comes
 * first in the items, followed by either the recent list or the recommended list, chosen by the
 * popup's current tab.
 */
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
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			// The three values are read in this order and must be boxed ints: the unit id, then
			// the start index of the recent list, then the start index of the recommended list.
			parameter.AddField("unit_rsc_id", (int)param[0]);
			parameter.AddField("start_index_recently", (int)param[1]);
			parameter.AddField("start_index_recommend", (int)param[2]);

			return parameter;
		}

		//
		// receive
		//

		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			JSONObject review_mine = result.GetField("review_mine");
			JSONObject review_top = result.GetField("review_list_top");
			JSONObject review_recently = result.GetField("review_list_recently");
			JSONObject review_recommend = result.GetField("review_list_recommend");

			UnitReviewPopupState uiReviewPopupUI = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_REVIEW) as UnitReviewPopupState);
			// When the review popup is not open, the reply is dropped before anything is parsed.
			if (uiReviewPopupUI == null)
				return;

			List<UnitReviewListItemData> items = new List<UnitReviewListItemData>();

			UnitReviewListItemData mineData = null;

			// The own review becomes mineData only when the field is present and non-empty;
			// otherwise OnGetList gets null for it. Its recommend state and flags are fixed at
			// EMPTY/false and are not read from the reply.
			if (review_mine != null)
			{
				if(review_mine.Count > 0)
				{
					mineData = new UnitReviewListItemData();
					mineData.eReviewitemType = UnitReviewListItemData.ReviewType.MY_REVIEW;
					mineData.eRecommendType = UnitReviewListItemData.RecommendType.EMPTY;
					mineData.bFlagFun = false;
					mineData.bFlagBest = false;
					mineData.unitRscID = (int)review_mine.GetField("unit_rsc_id").n;
					mineData.nLevel = (int)review_mine.GetField("writer_level").n;
					mineData.worker_Userid = review_mine.GetField("writer_id").n;
					mineData.strUserID = review_mine.GetField("writer_nickname").str;
					mineData.strContents = Util.Buff2Str(review_mine.GetField("comment").str, Encoding.UTF8);
					mineData.nGoodNum = (int)review_mine.GetField("like").n;
					mineData.nBadNum = (int)review_mine.GetField("hate").n;
					mineData.nFunNum = (int)review_mine.GetField("funny").n;
					mineData.dt = Util.ConvertDateTimeStringToUnixTime(review_mine.GetField("write_time").str);
				}
			}
			// Best reviews go into the items before the tab's list, so the popup sees them at the
			// top.
			_GetListViewContext(review_top, true, ref items);
			if (uiReviewPopupUI.m_eTabType == UnitReviewPopupState.ReviewTabType.Whole)
			{
				_GetListViewContext(review_recently, false, ref items);
			}
			else
			{
				_GetListViewContext(review_recommend, false, ref items);
			}
			uiReviewPopupUI.OnGetList(mineData, items);
		}

		/// <summary>
		/// Appends one item per non-empty entry of jsonList, and does nothing when the list is
		/// null.
		/// </summary>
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
				// isTop sets both the BEST_REVIEW type and bFlagBest, so the two always agree.
				data.eReviewitemType = (isTop == true) ? UnitReviewListItemData.ReviewType.BEST_REVIEW : UnitReviewListItemData.ReviewType.NORMAL_REVIEW;
				data.eRecommendType = (UnitReviewListItemData.RecommendType)(int)item.GetField("state_recommend").n;
				// A funny_recommend value of 0 means false; any other number means true.
				data.bFlagFun = (item.GetField("funny_recommend").n != 0);
				data.bFlagBest = isTop;
				data.unitRscID = (int)item.GetField("unit_rsc_id").n;
				data.nLevel = (int)item.GetField("writer_level").n;
				data.worker_Userid = item.GetField("writer_id").n;
				data.strUserID = item.GetField("writer_nickname").str;
				// The comment text goes through Util.Buff2Str with UTF-8 rather than being used as
				// received.
				data.strContents = Util.Buff2Str(item.GetField("comment").str, Encoding.UTF8);
				data.nGoodNum = (int)item.GetField("like").n;
				data.nBadNum = (int)item.GetField("hate").n;
				data.nFunNum = (int)item.GetField("funny").n;
				data.dt = Util.ConvertDateTimeStringToUnixTime(item.GetField("write_time").str);

				items.Add(data);
			}
		}
	}
}
