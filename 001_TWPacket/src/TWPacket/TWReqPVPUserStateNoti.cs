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
            RankData pvpdata = RankData.qjh;

            JSONObject jsonRankUserInfo = a.GetField("rank_user_info");

            if (jsonRankUserInfo != null)
            {
                pvpdata.ffe.ffu = (int)jsonRankUserInfo.GetField("rank").n;
                pvpdata.ffh = pvpdata.ffe.ffx;
                pvpdata.ffe.ffx = (RankerInfo.ArenaGrade)((int)jsonRankUserInfo.GetField("group").n);
                pvpdata.ffe.ffw = (int)jsonRankUserInfo.GetField("score").n;
            }
        }
    }
}
