/*
 * Requests opening a secret stage by stage id. It rebuilds the local secret-stage record from the
 * reply's open_secret_stage object, sends a notice to every friend through the chat UI, and
 * refreshes the secret dungeon popup when that is the top sub-state.
 */
using System.Collections.Generic;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatSecretStageTargetOpen : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("stage_id", (int)args[0]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
			// Clearing first means no field from an earlier stage survives, and isAttend is then
			// reset explicitly.
			Game.dungeonSet.localInfo.ClearAll();
			Game.dungeonSet.localInfo.userID = UserStat.MyStat.Userid;
			JSONObject field = joIn.GetField("open_secret_stage");
			Game.dungeonSet.localInfo.id = (int)field["secret_stage_id"].n;
			Game.dungeonSet.localInfo.fragmentResourceID = (int)field["fragment_rsc_id"].n;
			Game.dungeonSet.localInfo.stageID = (int)field["stage_id"].n;
			Game.dungeonSet.localInfo.openLevel = (int)field["open_level"].n;
			// A stage_state of 1 marks the stage open; any other value leaves it closed.
			Game.dungeonSet.localInfo.isOpen = (field["stage_state"].n == 1L);
			Game.dungeonSet.localInfo.closeTime = (int)field["close_time"].n;
			Game.dungeonSet.localInfo.isAttend = false;
			Game.dungeonSet.localInfo.UpdateStruct();
			TWChatUI component = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
			if (component != null)
			{
				List<long> list = new List<long>();
				// Friend ids are collected by index up to friendsCount; with zero friends, an
				// empty array is sent.
				for (int i = 0; i < TWSocial.friendsCount; i++)
				{
					Friend friend = TWSocial.Instance.GetFriend(i);
					list.Add(friend.id);
				}
				component.SendSocialNotify(list.ToArray(), TWChatUI.ChatType.SecretStageBook);
			}
			if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI)
			{
				SecretDungeonUIPopupState.Refresh(Game.dungeonSet.localInfo);
			}
		}
	}
}
