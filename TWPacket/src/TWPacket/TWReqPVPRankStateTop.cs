/*
 * Loads the top arena ranking into RankData.Instance.WorldRankList while the arena sub-state is on
 * the stack. A reply without pvp_rank_info_top keeps the old list. Otherwise the list is cleared
 * and each object entry is parsed by CommonPacket.ParseRankerInfo, in reply order.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPRankStateTop : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
            {
                return;
            }

            RankData pvpdata = RankData.Instance;

            JSONObject jsonRankInfoTop = a.GetField("pvp_rank_info_top");

            if(jsonRankInfoTop != null)
            {
                pvpdata.WorldRankList.Clear();
                for (int i = 0; i < jsonRankInfoTop.Count; i++)
                {
                    RankerInfo rbi = new RankerInfo();

                    JSONObject jsonTemp = jsonRankInfoTop[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if (!jsonTemp.IsObject)
                    {
                        // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                        continue;
                    }

                    CommonPacket.ParseRankerInfo(jsonTemp, rbi);
                    pvpdata.WorldRankList.Add(rbi);
                }
            }
        }
    }
}
