/*
 * Asks the server to open a secret stage at a given open level and makes it the player's local
 * secret stage. The handler clears the local info, fills it from open_secret_stage with isClear
 * forced to false, and calls UpdateStruct. It then sends a secret stage chat notice to the ids of
 * all friends, and refreshes the secret dungeon popup if it is on top.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqSecretStageOpen : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // param[0] must be a boxed int, or unboxing throws InvalidCastException.
            jsonData.AddField("open_level", (int) param[0]);
            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            // clear.
            Game.dungeonSet.localInfo.ClearAll();
            Game.dungeonSet.localInfo.userID = UserStat.MyStat.Userid;

            // generate.
            JSONObject secretStage = jsonData["open_secret_stage"];
            Game.dungeonSet.localInfo.id = (int)secretStage["secret_stage_id"].n;
            Game.dungeonSet.localInfo.fragmentResourceID = (int)secretStage["fragment_rsc_id"].n;
            Game.dungeonSet.localInfo.stageID = (int)secretStage["stage_id"].n;
            Game.dungeonSet.localInfo.openLevel = (int)secretStage["open_level"].n;
            Game.dungeonSet.localInfo.isOpen = secretStage["stage_state"].n == 1;
            Game.dungeonSet.localInfo.closeTime = Util.ConvertDateTimeStringToUnixTime(secretStage["close_time"].str);
            // A newly opened stage is never cleared, so the flag is set directly instead of being
            // read.
            Game.dungeonSet.localInfo.isClear = false;
            Game.dungeonSet.localInfo.UpdateStruct();

            //==========================
            // 소셜 알림
            //==========================
            TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
            if (chatUI != null)
            {
                System.Collections.Generic.List<long> socialInfoIDList = new System.Collections.Generic.List<long>();
                // Friends are read by index from 0 up to friendsCount minus 1; with no friends an
                // empty id array is sent.
                for (int i = 0; i < TWSocial.friendsCount; i++)
                {
                    Friend friend = TWSocial.Instance.GetFriend(i);
                    socialInfoIDList.Add(friend.id);
                }

                chatUI.SendSocialNotify(socialInfoIDList.ToArray(), TWChatUI.ChatType.SecretStageBook);
            }

            // if state is secret.
            if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI)
            {
                SecretDungeonUIPopupState.Refresh(Game.dungeonSet.localInfo);
            }
        }
    }
}
