/*
 * Submits a chosen nickname. On reply it closes the top sub-state and applies goods. It then
 * adopts the nickname the server returns and shows the crystal reward once the nickname tutorial
 * is marked clear.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;
using ProtoBuf;

namespace TWPacket
{
    public class TWReqNicknameSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            a.SetField("nickname", (string)b[0]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            Game.PopSubGameState(false);
            // Read into a local before the tutorial call so the callback can pass the crystal
            // amount to ShowReward.
            int crystal = (int)a.GetField("reward_crystal").n;

            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));

            PlayerInfo.nickname = a.GetField("nickname").str;

            UserDataManager.changeUser(PlayerInfo.nickname);
            GameUI.SetUserInfoUI(false);

            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Nickname, delegate()
            {
                NicknameSettingRewardPopupState npts = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_SETTING_REWARD_POPUP) as NicknameSettingRewardPopupState;
                npts.ShowReward(1, crystal);
            });
        }
    }
}
