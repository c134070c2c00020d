using GarsaTo;
using TWPacket;
using UnityEngine;
using ProtoBuf;

namespace TWPacket
{
    public class TWReqNicknameSetting : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("nickname", (string)b[0]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            Game.PopSubGameState(false);
            int crystal = (int)a.mpl("reward_crystal").qxq;

            UserStat.MyStat.SetStatByJSON(a.mpl("user_goods_state"));

            PlayerInfo.gql = a.mpl("nickname").mpd;

            UserDataManager.dme(PlayerInfo.gql);
            GameUI.SetUserInfoUI(false);

            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Nickname, delegate()
            {
                NicknameSettingRewardPopupState npts = Game.GetSubGSO(Game.SUB_GAME_STATE.PopUP_CHANGE_NICKNAME_SUCCESS) as NicknameSettingRewardPopupState;
                npts.idw(1, crystal);
            });
        }
    }
}
