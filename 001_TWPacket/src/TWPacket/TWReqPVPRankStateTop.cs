using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPRankStateTop : IProtocol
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

            JSONObject jsonRankInfoTop = a.mpl("pvp_rank_info_top");

            if(jsonRankInfoTop != null)
            {
                pvpdata.qji.Clear();
                for (int i = 0; i < jsonRankInfoTop.qxp; i++)
                {
                    RankerInfo rbi = new RankerInfo();

                    JSONObject jsonTemp = jsonRankInfoTop[i];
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
                    pvpdata.qji.Add(rbi);
                }
            }
        }
    }
}
