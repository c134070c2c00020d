/*
 * Loads the secret stage state: the stage key, whether the player may open a secret dungeon and
 * when that closes, the player's own secret stage, and the friends' secret stages. The player's
 * stage info is cleared and refilled from the list, then UpdateStruct runs once. The friend list
 * is cleared and rebuilt with a new info object per entry. Afterwards the refresh flag is reset, a
 * pending world map shortcut is taken if the world map is on top, and during play the secret
 * dungeon notification mark shows the stages not yet cleared.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqSecretStageList : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {

            return jsonData;
        }

        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            OnRecvPacket(jsonData, result);
        }

        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            // key.
            PlayerInfo.stageKey = (int)jsonData["stage_level"].n;

            // output state.
            GeneralData.GetGeneralData().SetIsOpenableSecretDungeon(jsonData["secret_stage_info"]["open"].n == (long)1, false);
            // The close time comes as a date-time string and is stored as Unix time.
            GeneralData.GetGeneralData().secret_stage_close_time = Util.ConvertDateTimeStringToUnixTime(jsonData["secret_stage_info"]["close_time"].str);

            // clear.
            Game.dungeonSet.localInfo.ClearAll();
            Game.dungeonSet.localInfo.userID = UserStat.MyStat.Userid;

            JSONObject secretStageList = jsonData["secret_stage_list"];
            // Each object entry overwrites the same localInfo fields, so with several entries the
            // last one's values remain; non-object entries are skipped.
            for (int i = 0, length = secretStageList.Count; i < length; ++i)
            {
                JSONObject secretStage = secretStageList[i];
                if (!secretStage.IsObject) continue;

                // generate.
                Game.dungeonSet.localInfo.id = (int)secretStage["secret_stage_id"].n;
                Game.dungeonSet.localInfo.fragmentResourceID = (int)secretStage["fragment_rsc_id"].n;
                Game.dungeonSet.localInfo.stageID = (int)secretStage["stage_id"].n;
                Game.dungeonSet.localInfo.openLevel = (int)secretStage["open_level"].n;
                Game.dungeonSet.localInfo.isOpen = secretStage["stage_state"].n == 1;
                Game.dungeonSet.localInfo.closeTime = Util.ConvertDateTimeStringToUnixTime(secretStage["close_time"].str);
                Game.dungeonSet.localInfo.isClear = secretStage["stage_cleared"].n == 1;
                Game.dungeonSet.localInfo.isAttend = secretStage["attend_state"].n == 1;
            }
            // Runs once after the loop; when the list holds no objects, it runs on the info as
            // ClearAll left it, with only userID set.
            Game.dungeonSet.localInfo.UpdateStruct();

            // clear friend.
            Game.dungeonSet.friendList.Clear();

            JSONObject secretStageListFriend = jsonData["secret_stage_list_friend"];
            // Friend entries also carry user_id, since several friends share the list;
            // attend_state is not read for them.
            for (int i = 0, length = secretStageListFriend.Count; i < length; ++i)
            {
                JSONObject secretStage = secretStageListFriend[i];
                if (!secretStage.IsObject) continue;

                // generate.
                SecretStageInfo secretDungeon = new SecretStageInfo();
                secretDungeon.id = (int)secretStage["secret_stage_id"].n;
                secretDungeon.fragmentResourceID = (int)secretStage["fragment_rsc_id"].n;
                secretDungeon.userID = secretStage["user_id"].n;
                secretDungeon.stageID = (int)secretStage["stage_id"].n;
                secretDungeon.openLevel = (int)secretStage["open_level"].n;
                secretDungeon.isOpen = secretStage["stage_state"].n == (long)1;
                secretDungeon.closeTime = Util.ConvertDateTimeStringToUnixTime(secretStage["close_time"].str);
                secretDungeon.isClear = secretStage["stage_cleared"].n == (long)1;
                secretDungeon.UpdateStruct();
                Game.dungeonSet.friendList.Add(secretDungeon);
            }

            // Reset only after both lists are rebuilt, so anything that reads this flag sees fresh
            // data.
            UserStat.MyStat.NeedRefreshSecretStageList = false;

            // short-cut.
            if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI)
            {
                if (GeneralData.GetGeneralData().isSecretDungeonShortCut == true)
                {
                    // The flag is reset before the select, so the shortcut is taken once; while a
                    // tutorial plays it is still reset but nothing is selected.
                    GeneralData.GetGeneralData().isSecretDungeonShortCut = false;

                    WorldMapUIPopupState worldMapUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                    if (TutorialManager.IsTutorialPlaying == false) worldMapUIPopupState.m_uiScretDungeon.Select();
                }
            }

            //==========================
            // [비밀동굴] 노티 표시
            //==========================
            if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
            {
                // The mark counts secret stages still to clear; for example 3 current and 1
                // cleared gives 2.
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.SecretDungeon,
                    SecretStageInfo.GetCurrentCount() - SecretStageInfo.GetClearedCount());
            }
        }
    }
}
