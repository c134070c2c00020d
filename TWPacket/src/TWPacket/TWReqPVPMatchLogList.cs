/*
 * Loads the arena defence log into RankData.Instance.Win_loss_stack_list, but only while the arena
 * sub-state is on the stack. ParsePvpLogList clears that list and rebuilds it from pvp_log_list.
 * It maps winner_battle to the defence result and winner_revenge to the revenge result, and
 * attaches each enemy unit's id and quality.
 */
using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPMatchLogList : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            // Outside the arena, the reply is ignored and the list keeps its old contents.
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
            {
                return;
            }

            JSONObject jsonPvpLogList = a.GetField("pvp_log_list");

            ParsePvpLogList(jsonPvpLogList, RankData.Instance.Win_loss_stack_list);
        }

        private void ParsePvpLogList(JSONObject jsonPvpLogList, List<RankerInfo> defenceLogList)
        {
            // A missing pvp_log_list leaves the list untouched, while an empty one clears it.
            if (jsonPvpLogList == null)
            {
                return;
            }

            defenceLogList.Clear();
            for (int i = 0; i < jsonPvpLogList.Count; i++)
            {
                JSONObject jsonTemp = jsonPvpLogList[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if (!jsonTemp.IsObject)
                {
                    // dictionary가 null 인경우 json 변환시 인덱스 존재여부로 구분
                    continue;
                }

                // Entries with an enemy_user_id of 0 or a winner_battle of 0 are dropped.
                if (jsonTemp.GetField("enemy_user_id").n == 0 || jsonTemp.GetField("winner_battle").n == 0) continue;

                RankerInfo info = new RankerInfo();

                info.logIndex = (int)jsonTemp.GetField("log_index").n;
                info.friendData.id = jsonTemp.GetField("enemy_user_id").n;
                long lwk = jsonTemp.GetField("winner_battle").n;

                // winner_battle values 1, 2 and 3 map to WIN, LOSE and DRAW through lwk - 1; for
                // example, 2 gives case 1, which is LOSE. Other values set nothing here.
                if (lwk >= 1 && lwk <= 3)
                {
                    switch (lwk - 1)
                    {
                        case 0:
                            info.arena_defence_result_state = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_WIN;
                            break;
                        case 1:
                            info.arena_defence_result_state = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_LOSE;
                            break;
                        case 2:
                            info.arena_defence_result_state = RankerInfo.ArenaDefenceResultState.ARENA_DEFENCE_DRAW;
                            break;
                    }
                }

                lwk = jsonTemp.GetField("winner_revenge").n;

                // winner_revenge maps directly: 0 is none, 1 win, 2 lose, 3 draw. Other values set
                // nothing.
                if (lwk >= 0 && lwk <= 3)
                {
                    switch (lwk)
                    {
                        case 0:
                            info.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_NONE;
                            break;
                        case 1:
                            info.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_WIN;
                            break;
                        case 2:
                            info.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_LOSE;
                            break;
                        case 3:
                            info.arena_result_state = RankerInfo.ArenaResultState.ARENA_RESULT_DRAW;
                            break;
                    }
                }

                info.rankedTime = Util.ConvertDateTimeStringToUnixTime(jsonTemp.GetField("log_time").str);
                info.friendData.nickname = jsonTemp.GetField("enemy_nickname").str;
                info.friendData.m_kSocialInfo.m_nPlatformUid = jsonTemp.GetField("enemy_platform_uid").n;
                // The level is derived from enemy_experience by Util.GetLevelFromExperience.
                info.friendData.m_nLevel = Util.GetLevelFromExperience((int)jsonTemp.GetField("enemy_experience").n);

                JSONObject jsonTempList2 = jsonTemp.GetField("enemy_unit_info");
                // An entry without enemy_unit_info is left out of the list, even though its other
                // fields were read.
                if (jsonTempList2 == null)
                {
                    continue;
                }

                for (int j = 0; j < jsonTempList2.Count; j++)
                {
                    JSONObject jsonTemp2 = jsonTempList2[j];
                    if (jsonTemp2 == null)
                    {
                        continue;
                    }

                    // Each unit is a new ScriptableObject holding only rsc_id and
                    // quality_now_preinit.
                    TWUnitInstance twUnitinst = ScriptableObject.CreateInstance<TWUnitInstance>();

                    twUnitinst.rsc_id = (int)jsonTemp2.GetField("unit_rsc_id").n;
                    twUnitinst.quality_now_preinit = (int)jsonTemp2.GetField("unit_quality").n;
                    info.leaderUnitList.Add(twUnitinst);
                }

                defenceLogList.Add(info);
            }
        }
    }
}
