/*
 * Handles the server's account-time reply for the PVP arena and the boss raid. It adds no request
 * fields, copies the remaining, block, start and finish times into RankData and Game.bossRaid, and
 * re-registers end-of-season local pushes. It then schedules two refresh instances at the
 * estimated server time plus each finish time. When one fires, OnCompleteRefresh requests this
 * same packet again, so each reply re-arms the timers and the cycle continues.
 */
using JsonFx.Json;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAccountTimeInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonObj, params object[] optional)
        {
            return jsonObj;
        }

        public void DealByServerRet(JSONObject jsonObjData, TWNetResult result)
        {
            OnReceiveData(jsonObjData, result);
        }

        public static void OnReceiveData(JSONObject jsonObjData, TWNetResult result)
        {
            int offset = 0;
            RankData data = RankData.Instance;
            // Each field is read as a JSON number and truncated to int. The PVP fields must be
            // stored before the push check below reads them.
            data.refresh_remain_time_pvp = (int)jsonObjData.GetField("refresh_remain_time_pvp").n;
            data.refresh_block_time_pvp = (int)jsonObjData.GetField("refresh_block_time_pvp").n;
            data.league_start_time_pvp = (int)jsonObjData.GetField("league_start_time_pvp").n;
            data.account_finish_time_pvp = (int)jsonObjData.GetField("account_finish_time_pvp").n;

            // Pushes are re-registered only when the user's IsFirst flag is false and the
            // remaining time exceeds 2 * DEF.SEC_PER_HOUR. The existing ARENA_END push is
            // unregistered before it is registered again with offset 0.
            if (false == UserDataManager.GetCurrentUserData.IsFirst)
            {
                if (data.refresh_remain_time_pvp > 2 * DEF.SEC_PER_HOUR)
                {
                    PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.ARENA_END);
                    PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.ARENA_END, offset);
                }
            }


            Game.bossRaid.refreshRemainTime = (int)jsonObjData.GetField("refresh_remain_time_boss").n;
            Game.bossRaid.refreshBlockTime = (int)jsonObjData.GetField("refresh_block_time_boss").n;
            Game.bossRaid.leagueStartTime = (int)jsonObjData.GetField("league_start_time_boss").n;
            Game.bossRaid.accountFinishTime = (int)jsonObjData.GetField("account_finish_time_boss").n;

            if (false == UserDataManager.GetCurrentUserData.IsFirst)
            {
                // The boss raid follows the same rule, using refreshRemainTime and BOSSRAID_END.
                if (Game.bossRaid.refreshRemainTime > 2 * DEF.SEC_PER_HOUR)
                {
                    PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.BOSSRAID_END);
                    PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.BOSSRAID_END, offset);
                }
            }


            // The finish time is treated as seconds from now. With EstimatedCurrentServerTime 1000
            // and account_finish_time_pvp 600, the instance targets 1600.
            long estimatedTime = TWNetwork.EstimatedCurrentServerTime + data.account_finish_time_pvp;
            RefreshInstanceManager.AddRefreshInstance("PVP_ACCOUNT_FINISH", estimatedTime, OnCompleteRefresh, RefreshInstanceManager.RefreshType.WAIT_SEC, RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);

            long estimatedBossTime = 0;
            // A positive m_iSetLeagueTime replaces the server's accountFinishTime as the boss
            // offset; 0 or a negative value falls back to accountFinishTime.
            if (Game.bossRaid.m_iSetLeagueTime > 0)
            {
                estimatedBossTime = TWNetwork.EstimatedCurrentServerTime + Game.bossRaid.m_iSetLeagueTime;
            }
            else
            {
                estimatedBossTime = TWNetwork.EstimatedCurrentServerTime + Game.bossRaid.accountFinishTime;
            }
            RefreshInstanceManager.AddRefreshInstance("BOSS_ACCOUNT_FINISH", estimatedBossTime, OnCompleteRefresh, RefreshInstanceManager.RefreshType.WAIT_SEC, RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);
        }

        public static void OnCompleteRefresh(RefreshInstanceManager.RefreshInstance target)
        {
            // The callback is attached to the returned request, so it decides what happens to the
            // refresh instance that fired.
            TWNetwork.RequestPacket("TWReqAccountTimeInfo").callback_DealWithResp = (a) =>
                                                                                {
                                                                                    // 주기 체크 실패 시 다시 갱신
                                                                                    if (a.ReceivedPacketSucceeded)
                                                                                    {
                                                                                        // On success the fired instance is destroyed,
                                                                                        // because the reply schedules its own timers.
                                                                                        target.Destory();
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // On failure the same instance restarts at once, so
                                                                                        // the request is tried again.
                                                                                        target.restartImmediatelyBecauseFailedToCommunicateWithServer();
                                                                                    }
                                                                                };
        }
    }
}
