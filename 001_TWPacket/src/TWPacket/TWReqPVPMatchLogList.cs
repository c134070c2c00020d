using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPMatchLogList : IProtocol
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

            JSONObject jsonPvpLogList = a.mpl("pvp_log_list");

            ParsePvpLogList(jsonPvpLogList, RankData.qjh.qjl);
        }

        private void ParsePvpLogList(JSONObject jsonPvpLogList, List<RankerInfo> defenceLogList)
        {
            if (jsonPvpLogList == null)
            {
                return;
            }

            defenceLogList.Clear();
            for (int i = 0; i < jsonPvpLogList.qxp; i++)
            {
                JSONObject jsonTemp = jsonPvpLogList[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if (!jsonTemp.qxo)
                {
                    // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                    continue;
                }

                if (jsonTemp.mpl("enemy_user_id").qxq == 0 || jsonTemp.mpl("winner_battle").qxq == 0) continue;

                RankerInfo info = new RankerInfo();

                info.fft = (int)jsonTemp.mpl("log_index").qxq;
                info.ffv.gmy = jsonTemp.mpl("enemy_user_id").qxq;
                long lwk = jsonTemp.mpl("winner_battle").qxq;

                if (lwk >= 1 && lwk <= 3)
                {
                    switch (lwk - 1)
                    {
                        case 0:
                            info.ffz = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_WIN;
                            break;
                        case 1:
                            info.ffz = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_LOSE;
                            break;
                        case 2:
                            info.ffz = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_DRAW;
                            break;
                    }
                }

                lwk = jsonTemp.mpl("winner_revenge").qxq;

                if (lwk >= 0 && lwk <= 3)
                {
                    switch (lwk)
                    {
                        case 0:
                            info.ffy = RankerInfo.ArenaResultState.ARENA_NONE;
                            break;
                        case 1:
                            info.ffy = RankerInfo.ArenaResultState.ARENA_WIN;
                            break;
                        case 2:
                            info.ffy = RankerInfo.ArenaResultState.ARENA_LOSE;
                            break;
                        case 3:
                            info.ffy = RankerInfo.ArenaResultState.ARENA_DRAW;
                            break;
                    }
                }

                info.fga = Util.rtr(jsonTemp.mpl("log_time").mpd);
                info.ffv.gna = jsonTemp.mpl("enemy_nickname").mpd;
                info.ffv.gmz.gps = jsonTemp.mpl("enemy_platform_uid").qxq;
                info.ffv.gne = Util.lyj((int)jsonTemp.mpl("enemy_experience").qxq);

                JSONObject jsonTempList2 = jsonTemp.mpl("enemy_unit_info");
                if (jsonTempList2 == null)
                {
                    continue;
                }

                for (int j = 0; j < jsonTempList2.qxp; j++)
                {
                    JSONObject jsonTemp2 = jsonTempList2[j];
                    if (jsonTemp2 == null)
                    {
                        continue;
                    }

                    TWUnitInstance twUnitinst = ScriptableObject.CreateInstance<TWUnitInstance>();

                    twUnitinst.rsc_id = (int)jsonTemp2.mpl("unit_rsc_id").qxq;
                    twUnitinst.qpy = (int)jsonTemp2.mpl("unit_quality").qxq;
                    info.fgb.Add(twUnitinst);
                }

                defenceLogList.Add(info);
            }
        }
    }
}
