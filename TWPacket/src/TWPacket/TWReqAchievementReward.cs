/*
 * Claims the reward for one achievement and applies the server's result. DealByServerRet handles
 * achievement_now, achievement_next and achievement_reward in that order. It then refreshes the
 * stacked achievement popup, recounts finished but unclaimed achievements for the village badge,
 * and applies user_goods_state. ParseArchievementNext may add the next achievement to
 * Game.achievementInstanceDic, so the badge count already includes it.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAchievementReward : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            // b[0] must be a boxed int naming the achievement to claim.
            a.SetField("achievement_rsc_id", (int)b[0]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            JSONObject achievementNow = a.GetField("achievement_now");
            ParseArchievementNow(achievementNow);

            JSONObject achievementNext = a.GetField("achievement_next");
            ParseArchievementNext(achievementNext);

            JSONObject achievementReward = a.GetField("achievement_reward");
            ParseArchievementReward(achievementReward);

            // 팝업 데이터 갱신
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) == true)
            {
                AchievementPopupState achlistPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
                achlistPopup.InitAchievementNoticeFlag();
                achlistPopup.updateAchievementList();
                achlistPopup.updateAchievementScore();
            }

            // 업적 배지 갱신
            int iRewardCount = 0;
            // Counts instances that are finished with rewardState 0. For example, two such
            // instances set the badge to 2; a count of 0 is passed as well.
            foreach (AchievementInstance inst in Game.achievementInstanceDic.Values)
            {
                if (inst.IsFinished && inst.rewardState == 0)
                {
                    iRewardCount++;
                }
            }

            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, iRewardCount);

            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));
        }

        private void ParseArchievementNow(JSONObject achievementNow)
        {
            if (achievementNow == null)
            {
                return;
            }

            // achievement_now is read as an array, and only its first element is used.
            if (achievementNow[0] == null)
            {
                return;
            }

            if (achievementNow[0].Count > 0)
            {
                JSONObject jNow = achievementNow[0];
                int instID = (int)jNow.GetField("achievement_rsc_id").n;
                AchievementInstance inst = null;

                if (Game.achievementInstanceDic.TryGetValue(instID, out inst))
                {
                    // The server's rewarded value becomes rewardState, which the badge count tests
                    // against 0.
                    inst.rewardState = (int)jNow.GetField("rewarded").n;
                    inst.ShowAchievementCompletePopup();

                    // 리워드 받았으니 updateAchievements 호출
                    GameCenterManager.RequestAch(inst.Achievement.PurposeType);
                }
            }
        }

        private void ParseArchievementNext(JSONObject achievementNext)
        {
            if (achievementNext == null)
            {
                return;
            }

            if (achievementNext.Count > 0)
            {
                int instID = (int)achievementNext.GetField("next_achievement_rsc_id").n;
                AchievementInstance inst = null;

                // The next achievement may be new to the client. It is created, initialised and
                // registered under its id before its fields are set.
                if (Game.achievementInstanceDic.TryGetValue(instID, out inst) == false)
                {
                    inst = ScriptableObject.CreateInstance<AchievementInstance>();
                    inst.rsc_id = instID;
                    inst.Init();
                    Game.achievementInstanceDic.Add(inst.rsc_id, inst);
                }

                // A next achievement always starts unrewarded, with its progress and lock state
                // taken from the reply.
                inst.rewardState = 0;
                inst.currentAmount = (int)achievementNext.GetField("next_achievement_done").n;
                inst.stage = (int)achievementNext.GetField("next_achievement_lock_state").n;
            }
        }

        private void ParseArchievementReward(JSONObject achievementReward)
        {
            if (achievementReward == null)
            {
                return;
            }

            if (achievementReward.Count > 0)
            {
                if (achievementReward.HasField("reward_point"))
                {
                    int plusPoint = (int)achievementReward.GetField("reward_point").n;

                    // Adds the reward to the running total, whereas the state reply overwrites
                    // AchievementPoint.
                    UserStat.MyStat.AchievementPoint = UserStat.MyStat.AchievementPoint + plusPoint;

                    // 실시간 업데이트 : 리더보드
                    GameCenterManager.ReportScoreToLeaderBoard(UserStat.MyStat.AchievementPoint);

                    // Positive gains also count as progress for achievements that track the point
                    // total.
                    if (plusPoint > 0)
                    {
                        AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.PURPOSE_ACHIEVEMENT_POINT_COUNT, plusPoint);
                    }
                }

                TWGoodsTypeInstance twGoodsInst = new TWGoodsTypeInstance();
                CommonPacket.ParseReward(achievementReward, ref twGoodsInst);
            }
        }
    }
}
