using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public partial class TWReqAchievementState : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            TWReqAchievementState.ere(a, b);
        }

        public static void ere(JSONObject a, TWNetResult b)
        {
            int iAchievementPoint = (int)a.mpl("achievement_point").qxq;
            UserStat us = UserStat.MyStat;
            us.AchievementPoint = iAchievementPoint;

            JSONObject jsonAchievementProgress = a.mpl("achievement_progress");
            ere(jsonAchievementProgress);
        }
    }
}
