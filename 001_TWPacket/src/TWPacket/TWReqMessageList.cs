using System;
using System.Collections.Generic;

using UnityEngine;
using GarsaTo;

namespace TWPacket
{
	public class TWReqMessageList : IProtocol
	{
		public TWReqMessageList()
		{
		}

		//
		// send
		//
		public JSONObject Parameter(JSONObject parameter, params object[] param)
		{
			return parameter;
		}

		//
		// receive
		//
		public void Response(JSONObject result, TWNetResult wr)
		{
			MessageList(result, wr);
		}


		public static void MessageList(JSONObject result, TWNetResult wr)
		{
			Game.postList.Clear();

			JSONObject textList = result.Get("message_text_list");
			Dictionary<int, Dictionary<string, string>> dicTextList = new Dictionary<int, Dictionary<string, string>>();
			if (textList != null)
			{
				for (int i = 0; i < textList.Count; ++i)
				{
					JSONObject aTextItem = textList[i];
					if (aTextItem == null || aTextItem.Count == 0)
						continue;

					Dictionary<string, string> dicLanguesList = new Dictionary<string, string>();

					dicLanguesList.Add("KOR", aTextItem.Get("KOR").str);
					dicLanguesList.Add("ENG", aTextItem.Get("ENG").str);
					dicLanguesList.Add("JPN", aTextItem.Get("JPN").str);
					dicLanguesList.Add("ZHO", aTextItem.Get("ZHO").str);
					dicLanguesList.Add("CHI", aTextItem.Get("CHI").str);
					dicLanguesList.Add("FRA", aTextItem.Get("FRA").str);
					dicLanguesList.Add("DEU", aTextItem.Get("DEU").str);
					dicLanguesList.Add("RUS", aTextItem.Get("RUS").str);

					dicTextList.Add((int)aTextItem.Get("text_id").n, dicLanguesList);
				}
			}

			JSONObject inboxList = result.Get("inbox_list");
			if (inboxList != null)
			{
				for (int i = 0; i < inboxList.Count; ++i)
				{
					JSONObject item = inboxList[i];
					if (item == null || item.Count == 0)
						continue;
					PostMessage post = ScriptableObject.CreateInstance<PostMessage>();

					post.msgID = item.Get("msgid").n;                // long
					post.senderName = item.Get("sender_name").str;		// string
					post.senderUserID = (int)item.Get("sender_userid").n;     // int
					post.postType = (GarsaTo.TWGoodsType.Type)(int)item.Get("type").n;
					post.amount = (int)item.Get("qty").n;                // int
					post.rsc_id = (int)item.Get("number").n;             // id에 맞게 가져다 쓰기.

					post.expireTime = Util.ConvertTimeStringToLong(item.Get("expire_time").str);    // string

					post.msgType = (PostMessage.MessageType)(int)item.Get("comment").Get("type").n;

					if (item.Get("comment").ContainsKey("number") == true)
					{
						post.nComment_Number = (int)item.Get("comment").Get("number").n;
					}
					if (item.Get("comment").ContainsKey("text_id") == true)
					{
						post.textID = (int)item.Get("comment").Get("text_id").n; // int

						if (dicTextList.Count > 0 && dicTextList.ContainsKey(post.textID) == true)
						{
							if (dicTextList[post.textID].ContainsKey(LocalizedText.GetLocalizeCode()) == false)
								post.RealDesc = string.Empty;
							else
								post.RealDesc = dicTextList[post.textID][LocalizedText.GetLocalizeCode()];
						}
						else
							post.RealDesc = string.Empty;
					}

					if (item.Get("comment").ContainsKey("provide_count") == true)
					{
						post.nProvideCount = (int)item.Get("comment").Get("provide_count").n;
					}
					if (item.Get("comment").ContainsKey("bonus_index") == true)
					{
						post.nBonusIndex = (int)item.Get("comment").Get("bonus_index").n;
					}
					if (item.Get("comment").ContainsKey("remain_count") == true)
					{
						post.nRemainCount = (int)item.Get("comment").Get("remain_count").n;
					}

					Game.postList.Add(post);
				}
				Game.postList.Sort(delegate (PostMessage a, PostMessage b)
				{
					return b.msgID.CompareTo(a.msgID);
				});
			}

			// 메시지 수신함 팝업 오픈상태일 경우 메시지 업데이트.
			if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POST_POPUP) == true)
			{
				PostPopupState postPopupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.POST_POPUP) as PostPopupState);
				postPopupState.AppendPostList(Game.postList);
			}

			// 메신저 메뉴 버튼상의 읽지 않은 메일 갯수 표시 업데이트			
			if (Game.GameState == Game.STATE.VILLAGE)
			{
				VillageNotificationMarkCenter.Instance.AddMarkOnMenu(VillageNotificationMarkCenter.NotificationType.POST, Game.postList.Count);
			}
		}
	}
}
