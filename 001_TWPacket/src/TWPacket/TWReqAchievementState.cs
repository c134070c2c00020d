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
            int iAchievementPoint = (int)a.GetField("achievement_point").n;
            UserStat us = UserStat.MyStat;
            us.AchievementPoint = iAchievementPoint;

            JSONObject jsonAchievementProgress = a.GetField("achievement_progress");
            ere(jsonAchievementProgress);
        }
    }
}
