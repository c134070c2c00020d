using System;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPMatchUserList : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            a.__ndbc1b4c900ffe48d575b5da5("refresh_type", (int)b[0]);
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.POPUP_ARENA))
            {
                return;
            }

            RankData pvpdata = RankData.qjh;

            GeneralData.GetGeneralData().arenaInfo.eff = Util.rtr((a).mpl("refresh_time").mpd);
            UserStat.MyStat.SetStatByJSON(a.mpl("user_goods_state"));

            JSONObject jsonMatchUserDetailList = a.mpl("match_user_detail_list");

            if(jsonMatchUserDetailList != null)
            {
                pvpdata.qjk.Clear();
                for (int i = 0; i < jsonMatchUserDetailList.qxp; i++)
                {
                    RankerInfo rbi = new RankerInfo();

                    JSONObject jsonTemp = jsonMatchUserDetailList[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if (!jsonTemp.qxo)
                    {
                        // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                        continue;
                    }

                    // User Info Parsing
                    JSONObject jsonUserInfo = jsonTemp.mpl("user_info");
                    CommonPacket.esp(jsonUserInfo, rbi);

                    // User Unit list Parsing
                    JSONObject jsonPartyInfo = jsonTemp.mpl("party_info");
                    CommonPacket.esq(jsonPartyInfo, rbi);
                    pvpdata.qjk.Add(rbi);
                }
            }
            
            JSONObject jsonMatchUserList = a.mpl("match_user_list");

            pvpdata.ffg = new int[10];
            for (int i = 0; i < pvpdata.ffg.Length; ++i)
            {
                pvpdata.ffg[i] = 0;
            }

            for (int i = 0; i < jsonMatchUserList.qxp; ++i)
            {
                pvpdata.ffg[i] = (int)jsonMatchUserList[i].mpl("state").qxq;

                if (pvpdata.qjk.Count <= i)
                {
                    continue;
                }

                RankerInfo rbi = pvpdata.qjk[i];

                switch (pvpdata.ffg[i])
                {
                    case 0:
                        rbi.ffy = RankerInfo.ArenaResultState.ARENA_NULL;
                        break;
                    case 1:
                        rbi.ffy = RankerInfo.ArenaResultState.ARENA_WIN;
                        break;
                    case 2:
                        rbi.ffy = RankerInfo.ArenaResultState.ARENA_LOSE;
                        break;
                    case 3:
                        rbi.ffy = RankerInfo.ArenaResultState.ARENA_DRAW;
                        break;
                }
            }

            pvpdata.qjk.Sort(delegate(RankerInfo a1, RankerInfo b1)
            {
                return b1.ffu.CompareTo(a1.ffu);
            });
        }
    }
}
