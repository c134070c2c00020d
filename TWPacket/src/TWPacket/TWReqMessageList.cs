/*
 * Rebuilds the mailbox list in Game.postList from the server's reply, then refreshes the post
 * popup and the village badge. MessageList is static so that other replies can reuse it. It first
 * builds a table of localized texts keyed by text_id. It then turns each inbox entry into a
 * PostMessage and resolves its description from that table in the current language.
 */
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
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			MessageList(result, wr);
		}


		public static void MessageList(JSONObject result, TWNetResult wr)
		{
			// The list is cleared first, so it holds only this reply's mail; with no inbox_list it
			// stays empty.
			Game.postList.Clear();

			JSONObject textList = result.GetField("message_text_list");
			// Maps text_id to a table from language code to text. A repeated text_id makes Add
			// throw.
			Dictionary<int, Dictionary<string, string>> dicTextList = new Dictionary<int, Dictionary<string, string>>();
			if (textList != null)
			{
				for (int i = 0; i < textList.Count; ++i)
				{
					JSONObject aTextItem = textList[i];
					if (aTextItem == null || aTextItem.Count == 0)
						continue;

					Dictionary<string, string> dicLanguesList = new Dictionary<string, string>();

					dicLanguesList.Add("KOR", aTextItem.GetField("KOR").str);
					dicLanguesList.Add("ENG", aTextItem.GetField("ENG").str);
					dicLanguesList.Add("JPN", aTextItem.GetField("JPN").str);
					dicLanguesList.Add("ZHO", aTextItem.GetField("ZHO").str);
					dicLanguesList.Add("CHI", aTextItem.GetField("CHI").str);
					dicLanguesList.Add("FRA", aTextItem.GetField("FRA").str);
					dicLanguesList.Add("DEU", aTextItem.GetField("DEU").str);
					dicLanguesList.Add("RUS", aTextItem.GetField("RUS").str);

					dicTextList.Add((int)aTextItem.GetField("text_id").n, dicLanguesList);
				}
			}

			JSONObject inboxList = result.GetField("inbox_list");
			if (inboxList != null)
			{
				for (int i = 0; i < inboxList.Count; ++i)
				{
					JSONObject item = inboxList[i];
					if (item == null || item.Count == 0)
						continue;
					// Each post is a ScriptableObject created through CreateInstance, not with
					// new.
					PostMessage post = ScriptableObject.CreateInstance<PostMessage>();

					post.id = item.GetField("msgid").n;                // long
					post.m_from = item.GetField("sender_name").str;		// string
					post.senderUserID = (int)item.GetField("sender_userid").n;     // int
					post.m_itemSOType = (GarsaTo.TWGoodsType.Type)(int)item.GetField("type").n;
					post.m_itemAmount = (int)item.GetField("qty").n;                // int
					post.rsc_id = (int)item.GetField("number").n;             // id에 맞게 가져다 쓰기.

					post.m_expireTime = Util.ConvertDateTimeStringToUnixTime(item.GetField("expire_time").str);    // string

					// Every inbox entry must have a comment object, because its type is read
					// without a presence check.
					post.m_message_type = (PostMessage.MessageType)(int)item.GetField("comment").GetField("type").n;

					if (item.GetField("comment").HasField("number") == true)
					{
						post.nComment_Number = (int)item.GetField("comment").GetField("number").n;
					}
					if (item.GetField("comment").HasField("text_id") == true)
					{
						// RealDesc is the text for the current language. It is empty when the text
						// id is not in the table, or when that language is missing for it.
						post.textID = (int)item.GetField("comment").GetField("text_id").n; // int

						if (dicTextList.Count > 0 && dicTextList.ContainsKey(post.textID) == true)
						{
							if (dicTextList[post.textID].ContainsKey(LocalizedText.GetLanguage()) == false)
								post.RealDesc = string.Empty;
							else
								post.RealDesc = dicTextList[post.textID][LocalizedText.GetLanguage()];
						}
						else
							post.RealDesc = string.Empty;
					}

					if (item.GetField("comment").HasField("provide_count") == true)
					{
						post.nProvideCount = (int)item.GetField("comment").GetField("provide_count").n;
					}
					if (item.GetField("comment").HasField("bonus_index") == true)
					{
						post.nBonusIndex = (int)item.GetField("comment").GetField("bonus_index").n;
					}
					if (item.GetField("comment").HasField("remain_count") == true)
					{
						post.nRemainCount = (int)item.GetField("comment").GetField("remain_count").n;
					}

					Game.postList.Add(post);
				}
				// Sorted by descending id: ids 5, 9 and 7 come out as 9, 7, 5.
				Game.postList.Sort(delegate (PostMessage a, PostMessage b)
				{
					return b.id.CompareTo(a.id);
				});
			}

			// 메시지 수신함 팝업 오픈상태일 경우 메시지 업데이트.
			if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POST_POPUP) == true)
			{
				PostPopupState postPopupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POST_POPUP) as PostPopupState);
				postPopupState.BuildMailList(Game.postList);
			}

			// 메신저 메뉴 버튼상의 읽지 않은 메일 갯수 표시 업데이트			
			if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
			{
				// The badge count is the total number of posts in the rebuilt list.
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Post, Game.postList.Count);
			}
		}
	}
}
