using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPRankStateFriend : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POPUP_ARENA))
            {
                return;
            }

            RankData pvpdata = RankData.qjh;

            JSONObject jsonRankInfoFriend = a.mpl("pvp_rank_info_friend");

            if(jsonRankInfoFriend != null)
            {
                pvpdata.qjj.Clear();
                for (int i = 0; i < jsonRankInfoFriend.qxp; i++)
                {
                    RankerInfo rbi = new RankerInfo();

                    JSONObject jsonTemp = jsonRankInfoFriend[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if (!jsonTemp.qxo)
                    {
                        // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                        continue;
                    }

                    CommonPacket.esp(jsonTemp, rbi);
                    pvpdata.qjj.Add(rbi);
                }
            }
        }
    }
}
