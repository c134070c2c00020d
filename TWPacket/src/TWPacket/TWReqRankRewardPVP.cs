/*
 * Collects the arena ranking reward: it marks the reward received, applies goods, and shows the
 * grade reward popup for rank_group. When rank_reward_bonus has entries, the bonus popup opens
 * from that popup's callback, so the two appear one after the other.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqRankRewardPVP : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            RankData.Instance.isRankingReward = true;
            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));

            JSONObject jsonRankRewardBonus = a.GetField("rank_reward_bonus");

            if (jsonRankRewardBonus != null && jsonRankRewardBonus.Count > 0)
            {
                ArenaRankRewardPopupState.Show((RankerInfo.ArenaGrade)((int)a.GetField("rank_group").n), delegate()
                {
                    RankRandomRewardPopupState.ShowRankingRewardPopup((RankerInfo.ArenaGrade)((int)a.GetField("rank_group").n), jsonRankRewardBonus, 0);
                });
            }
            else
            {
                ArenaRankRewardPopupState.Show((RankerInfo.ArenaGrade)((int)a.GetField("rank_group").n), null);
            }
        }
    }
}
