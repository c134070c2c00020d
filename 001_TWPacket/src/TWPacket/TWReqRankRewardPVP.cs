using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqRankRewardPVP : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            RankData.qjh.fff = true;
            UserStat.MyStat.SetStatByJSON(a.mpl("user_goods_state"));

            JSONObject jsonRankRewardBonus = a.mpl("rank_reward_bonus");

            if (jsonRankRewardBonus != null && jsonRankRewardBonus.qxp > 0)
            {
                ArenaRankRewardPopupState.gvl((RankerInfo.ArenaGrade)((int)a.mpl("rank_group").qxq), delegate()
                {
                    RankRandomRewardPopupState.ius((RankerInfo.ArenaGrade)((int)a.mpl("rank_group").qxq), jsonRankRewardBonus, 0);
                });
            }
            else
            {
                ArenaRankRewardPopupState.gvl((RankerInfo.ArenaGrade)((int)a.mpl("rank_group").qxq), null);
            }
        }
    }
}
