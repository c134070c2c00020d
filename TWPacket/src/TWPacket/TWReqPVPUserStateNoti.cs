/*
 * Applies the player's own rank, group and score to RankData.Instance.MyRankInfo, with no arena
 * sub-state check.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPUserStateNoti : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            RankData pvpdata = RankData.Instance;

            JSONObject jsonRankUserInfo = a.GetField("rank_user_info");

            if (jsonRankUserInfo != null)
            {
                pvpdata.MyRankInfo.rank = (int)jsonRankUserInfo.GetField("rank").n;
                // Runs before current_grade is overwritten, so ArenaGrade keeps the grade from
                // before this reply.
                pvpdata.ArenaGrade = pvpdata.MyRankInfo.current_grade;
                pvpdata.MyRankInfo.current_grade = (RankerInfo.ArenaGrade)((int)jsonRankUserInfo.GetField("group").n);
                pvpdata.MyRankInfo.battlePoint = (int)jsonRankUserInfo.GetField("score").n;
            }
        }
    }
}
