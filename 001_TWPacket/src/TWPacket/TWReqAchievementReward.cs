using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAchievementReward : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("achievement_rsc_id", (int)b[0]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            JSONObject achievementNow = a.mpl("achievement_now");
            ParseArchievementNow(achievementNow);

            JSONObject achievementNext = a.mpl("achievement_next");
            ParseArchievementNext(achievementNext);

            JSONObject achievementReward = a.mpl("achievement_reward");
            ParseArchievementReward(achievementReward);

            // 팝업 데이터 갱신
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POPUP_ACHIEVEMENTLIST) == true)
            {
                AchievementPopupState achlistPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_ACHIEVEMENTLIST) as AchievementPopupState;
                achlistPopup.guo();
                achlistPopup.gup();
                achlistPopup.guq();
            }

            // 업적 배지 갱신
            int iRewardCount = 0;
            foreach (AchievementInstance inst in Game.achievementInstanceDic.Values)
            {
                if (inst.prv && inst.aue == 0)
                {
                    iRewardCount++;
                }
            }

            VillageNotificationMarkCenter.qju.fmi(VillageNotificationMarkCenter.NotificationType.UserAchievement, iRewardCount);

            UserStat.MyStat.SetStatByJSON(a.mpl("user_goods_state"));
        }

        private void ParseArchievementNow(JSONObject achievementNow)
        {
            if (achievementNow == null)
            {
                return;
            }

            if (achievementNow[0] == null)
            {
                return;
            }

            if (achievementNow[0].qxp > 0)
            {
                JSONObject jNow = achievementNow[0];
                int instID = (int)jNow.mpl("achievement_rsc_id").qxq;
                AchievementInstance inst = null;

                if (Game.achievementInstanceDic.TryGetValue(instID, out inst))
                {
                    inst.aue = (int)jNow.mpl("rewarded").qxq;
                    inst.aui();

                    // 리워드 받았으니 updateAchievements 호출
                    GameCenterManager.RequestAch(inst.pru.__n4bf5122f344554c53bde2ebb);
                }
            }
        }

        private void ParseArchievementNext(JSONObject achievementNext)
        {
            if (achievementNext == null)
            {
                return;
            }

            if (achievementNext.qxp > 0)
            {
                int instID = (int)achievementNext.mpl("next_achievement_rsc_id").qxq;
                AchievementInstance inst = null;

                if (Game.achievementInstanceDic.TryGetValue(instID, out inst) == false)
                {
                    inst = ScriptableObject.CreateInstance<AchievementInstance>();
                    inst.rsc_id = instID;
                    inst.auh();
                    Game.achievementInstanceDic.Add(inst.rsc_id, inst);
                }

                inst.aue = 0;
                inst.aud = (int)achievementNext.mpl("next_achievement_done").qxq;
                inst.auf = (int)achievementNext.mpl("next_achievement_lock_state").qxq;
            }
        }

        private void ParseArchievementReward(JSONObject achievementReward)
        {
            if (achievementReward == null)
            {
                return;
            }

            if (achievementReward.qxp > 0)
            {
                if (achievementReward.rwl("reward_point"))
                {
                    int plusPoint = (int)achievementReward.mpl("reward_point").qxq;

                    UserStat.MyStat.AchievementPoint = UserStat.MyStat.AchievementPoint + plusPoint;

                    // 실시간 업데이트 : 리더보드
                    GameCenterManager.ReportScoreToLeaderBoard(UserStat.MyStat.AchievementPoint);

                    if (plusPoint > 0)
                    {
                        AchievementManager.aun(Achievement.PURPOSE_TYPE.PURPOSE_ACHIEVEMENT_POINT_COUNT, plusPoint);
                    }
                }

                TWGoodsTypeInstance twGoodsInst = new TWGoodsTypeInstance();
                CommonPacket.esp(achievementReward, ref twGoodsInst);
            }
        }
    }
}
