/*
 * Loads the full achievement state. The total achievement point is set outright, and each progress
 * entry updates or creates its instance in Game.achievementInstanceDic. The reply work sits in the
 * static ere(JSONObject, TWNetResult), which needs no instance of this class.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public partial class TWReqAchievementState : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            TWReqAchievementState.ere(a, b);
        }

        public static void ere(JSONObject a, TWNetResult b)
        {
            // Overwrites AchievementPoint with the server total instead of adding to it.
            int iAchievementPoint = (int)a.GetField("achievement_point").n;
            UserStat us = UserStat.MyStat;
            us.AchievementPoint = iAchievementPoint;

            JSONObject jsonAchievementProgress = a.GetField("achievement_progress");
            ere(jsonAchievementProgress);
        }

        /// <summary>
        /// achievement_progress holds one {achievement_rsc_id, action_count, rewarded, lock_state}
        /// entry per achievement; each becomes or updates that achievement's instance in
        /// Game.achievementInstanceDic, keyed by its rsc id.
        /// </summary>
        private static void ere(JSONObject progress)
        {
            if (progress == null)
            {
                return;
            }

            for (int i = 0; i < progress.Count; i++)
            {
                JSONObject entry = progress[i];
                // Non-object entries, including JSON nulls, are skipped.
                if (entry == null || entry.type != JSONObject.Type.OBJECT)
                {
                    continue;
                }

                int rscId = entry.GetField("achievement_rsc_id").i;
                AchievementInstance inst = null;
                if (Game.achievementInstanceDic.TryGetValue(rscId, out inst) == false)
                {
                    inst = ScriptableObject.CreateInstance<AchievementInstance>();
                    inst.rsc_id = rscId;
                    inst.Init();
                    Game.achievementInstanceDic.Add(inst.rsc_id, inst);
                }

                // Values are stored as sent. There is no clamp to AmountToFinish here, unlike in
                // the action reply.
                inst.currentAmount = entry.GetField("action_count").i;
                inst.rewardState = entry.GetField("rewarded").i;
                inst.stage = entry.GetField("lock_state").i;
            }
        }
    }
}
