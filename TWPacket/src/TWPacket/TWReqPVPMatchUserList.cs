/*
 * Requests arena opponents and rebuilds RankData.Instance.list from the reply, only while the
 * arena sub-state is on the stack. The detail list gives each ranker's info and party.
 * match_user_list then supplies one state per entry, which is stored in WeakTypeCounts and turned
 * into each kept ranker's arena_result_state. The list is finally sorted by rank, highest first.
 */
using System;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPMatchUserList : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            // b[0] must be a boxed int.
            a.SetField("refresh_type", (int)b[0]);
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
            {
                return;
            }

            RankData pvpdata = RankData.Instance;

            // refresh_time is stored as a Unix time in arenaInfo.eff.
            GeneralData.GetGeneralData().arenaInfo.eff = Util.ConvertDateTimeStringToUnixTime((a).GetField("refresh_time").str);
            UserStat.MyStat.SetStatByJSON(a.GetField("user_goods_state"));

            JSONObject jsonMatchUserDetailList = a.GetField("match_user_detail_list");

            if(jsonMatchUserDetailList != null)
            {
                // Cleared only when detail entries arrive; otherwise the states below apply, in
                // order, to the previous list.
                pvpdata.list.Clear();
                for (int i = 0; i < jsonMatchUserDetailList.Count; i++)
                {
                    RankerInfo rbi = new RankerInfo();

                    JSONObject jsonTemp = jsonMatchUserDetailList[i];
                    if (jsonTemp == null)
                    {
                        continue;
                    }

                    if (!jsonTemp.IsObject)
                    {
                        // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                        continue;
                    }

                    // User Info Parsing
                    JSONObject jsonUserInfo = jsonTemp.GetField("user_info");
                    CommonPacket.ParseRankerInfo(jsonUserInfo, rbi);

                    // User Unit list Parsing
                    JSONObject jsonPartyInfo = jsonTemp.GetField("party_info");
                    CommonPacket.ParseRankerUnitList(jsonPartyInfo, rbi);
                    pvpdata.list.Add(rbi);
                }
            }
            
            JSONObject jsonMatchUserList = a.GetField("match_user_list");

            // A new ten-element array on every reply; state i is written to slot i.
            pvpdata.WeakTypeCounts = new int[10];
            for (int i = 0; i < pvpdata.WeakTypeCounts.Length; ++i)
            {
                pvpdata.WeakTypeCounts[i] = 0;
            }

            // The rankers follow the detail entries kept above; a skipped entry's state goes to no ranker.
            int listIndex = 0;
            for (int i = 0; i < jsonMatchUserList.Count; ++i)
            {
                pvpdata.WeakTypeCounts[i] = (int)jsonMatchUserList[i].GetField("state").n;

                // For example, details [obj, null, obj] with states [1, 0, 2] give list[0] WIN and
                // list[1] LOSE.
                if (jsonMatchUserDetailList != null && (jsonMatchUserDetailList[i] == null || !jsonMatchUserDetailList[i].IsObject))
                {
                    continue;
                }

                if (pvpdata.list.Count <= listIndex)
                {
                    continue;
                }

                RankerInfo rbi = pvpdata.list[listIndex++];

                switch (pvpdata.WeakTypeCounts[i])
                {
                    case 0:
                        rbi.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_NONE;
                        break;
                    case 1:
                        rbi.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_WIN;
                        break;
                    case 2:
                        rbi.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_LOSE;
                        break;
                    case 3:
                        rbi.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_DRAW;
                        break;
                }
            }

            // Comparing b1 to a1 sorts in descending order, so ranks 5, 12, 8 become 12, 8, 5.
            pvpdata.list.Sort(delegate(RankerInfo a1, RankerInfo b1)
            {
                return b1.rank.CompareTo(a1.rank);
            });
        }
    }
}
