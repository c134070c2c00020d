using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPUserStateNoti : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            RankData pvpdata = RankData.qjh;

            JSONObject jsonRankUserInfo = a.mpl("rank_user_info");

            if (jsonRankUserInfo != null)
            {
                pvpdata.ffe.ffu = (int)jsonRankUserInfo.mpl("rank").qxq;
                pvpdata.ffh = pvpdata.ffe.ffx;
                pvpdata.ffe.ffx = (RankerInfo.ArenaGrade)((int)jsonRankUserInfo.mpl("group").qxq);
                pvpdata.ffe.ffw = (int)jsonRankUserInfo.mpl("score").qxq;
            }
        }
    }
}
