using System;
using System.Collections.Generic;
using UnityEngine;

public class RefreshInstanceManager
{
    /// <summary>
    /// Accumulated loop time, in seconds, that must be exceeded before RefreshInstance_UpdateState
    /// runs a pass over the entries.
    /// </summary>
    private const float update_sec_time = 1f;
    /// <summary>
    /// Shared by both tables; it only grows until the first pass, then is pinned at
    /// update_sec_time, and only Reset sets it back to zero.
    /// </summary>
    private static float timer = 0f;

    /// <summary>
    /// Entries added by number; key entries live in the separate table below, so the same id and
    /// key never collide, and key entries carry id 0.
    /// </summary>
    private static Dictionary<int, RefreshInstance> id_instances = new Dictionary<int, RefreshInstance>();
    private static Dictionary<string, RefreshInstance> key_instances = new Dictionary<string, RefreshInstance>();

    /// <summary>
    /// Lifecycle driven by the manager pass: WAIT_SEC_START until clear_time passes, then
    /// RUN_TIMER_START or CALLBACK_START depending on RefreshType, CALL_BACK_END once the callback
    /// has been called, and DESTROY_START to have the next pass remove the entry.
    /// </summary>
    public enum RefreshState
    {
        IDLE,
        WAIT_SEC_START,
        RUN_TIMER_START,
        CALLBACK_START,
        CALL_BACK_END,
        DESTROY_START,
    }

    /// <summary>
    /// Picks which TWNetwork clock clear_time is compared against in
    /// RefreshInstance_CheckClearTime.
    /// </summary>
    public enum RefreshTimeZone
    {
        UTC,
        LOCAL_TIME,
        SERVER_UNIXTIME
    }

    /// <summary>
    /// WAIT_SEC entries stop at RUN_TIMER_START and need RefreshInstance_Start or
    /// RefreshInstance_AllStart before their callback runs; TIMER_SECIENT entries go straight to
    /// CALLBACK_START once due.
    /// </summary>
    public enum RefreshType
    {
        TIMER_SECIENT,
        WAIT_SEC
    }

    public delegate void RefreshCallback(RefreshInstance inst);
    #region Class Marcos
    public const string PVP_RANKING_ACCOUNT_FINISH = "PVP_ACCOUNT_FINISH";
    public const string BOSS_ACCOUNT_FINISH = "BOSS_ACCOUNT_FINISH";
    public const string REQ_SUPPORT_BEGINNER_BONUS = "TWReqSupportBeginnerBonusState";
    #endregion

    #region Custom Event
    public const string TIMER_EVENT_ACHIEVEMENT_REFRESH = "ACHIEVEMENT_REFRESH";
    public const string TIMER_EVENT_QUARTER_DAY_REFRESH = "QUARTER_DAY_REFRESH";
    public const string TIMER_EVENT_PVP_UI_TIMER = "PVP_UI_TIMER";
    public const string TIMER_EVENT_PVP_RANKINFO_TIMER = "PVP_RANKINFO_TIMER";
    public const string TIMER_EVENT_BOSS_RANKINFO_TIMER = "BOSS_RANKINFO_TIMER";

    /// <summary> 宝石がガチャに入ってたら赤く光るよエフェクト用 </summary>
    public const string TIMER_EVENT_JEWEL_SHOW = "EVENT_JEWEL_SHOWN";
    public const string TIMER_EVENT_GOLD_SHOW = "EVENT_GOLD_SHOWN";
    public const string TIMER_EVENT_LIGHTDARK_SHOW = "EVENT_LIGHTDARK_SHOWN";
    public const string TIMER_EVENT_ONCE_SHOW = "EVENT_ONCE_SHOWN";
    #endregion

    #region Static Function
    /// <summary>
    /// Dropped entries are no longer processed even if a caller still holds them, and the zeroed
    /// timer makes the next pass wait a full second again.
    /// </summary>
    public static void Reset()
    {
        id_instances.Clear();
        key_instances.Clear();
        timer = 0f;
    }

    /// <summary>
    /// Returns null rather than throwing when the id has no entry.
    /// </summary>
    public static RefreshInstance GetRefreshInstance(int id)
    {
        if (id_instances.ContainsKey(id) == true)
        {
            return id_instances[id];
        }

        return null;
    }

    public static RefreshInstance GetRefreshInstance(string key)
    {
        if (key_instances.ContainsKey(key) == true)
        {
            return key_instances[key];
        }

        return null;
    }

    /// <summary>
    /// A same-id entry is replaced by a fresh object, so any reference a caller kept to the old one
    /// is no longer driven by the manager; func must be non-null because the pass invokes it
    /// directly.
    /// </summary>
    public static void AddRefreshInstance(int id, long till_sec, RefreshCallback func, RefreshType type, RefreshTimeZone timezone = RefreshTimeZone.SERVER_UNIXTIME)
    {
        if (id_instances.ContainsKey(id) == true)
        {
            id_instances.Remove(id);
        }

        RefreshInstance inst = new RefreshInstance();
        inst.id = id;
        inst.key = string.Empty;
        inst.clear_time = till_sec;
        inst.callback = func;
        inst.timezone = timezone;
        inst.state = RefreshState.WAIT_SEC_START;
        inst.type = type;
        id_instances.Add(id, inst);
    }

    /// <summary>
    /// Same as the id overload but stored under key, with id fixed at 0, so removal on destroy goes
    /// by key.
    /// </summary>
    public static void AddRefreshInstance(string key, long till_sec, RefreshCallback func, RefreshType type, RefreshTimeZone timezone = RefreshTimeZone.SERVER_UNIXTIME)
    {
        if (key_instances.ContainsKey(key) == true)
        {
            key_instances.Remove(key);
        }

        RefreshInstance inst = new RefreshInstance();
        inst.id = 0;
        inst.key = key;
        inst.clear_time = till_sec;
        inst.callback = func;
        inst.timezone = timezone;
        inst.state = RefreshState.WAIT_SEC_START;
        inst.type = type;
        key_instances.Add(key, inst);
    }

    /// <summary>
    /// Unlike Add, an existing entry is changed in place, so references held elsewhere stay live;
    /// its state is forced back to WAIT_SEC_START even if it was mid-cycle.
    /// </summary>
    public static void UpdateRefreshInstance(int id, long till_sec, RefreshCallback func, RefreshType type, RefreshTimeZone timezone = RefreshTimeZone.SERVER_UNIXTIME)
    {
        if (id_instances.TryGetValue(id, out RefreshInstance inst) == false)
        {
            AddRefreshInstance(id, till_sec, func, type, timezone);
        }
        else
        {
            inst.id = id;
            inst.key = string.Empty;
            inst.clear_time = till_sec;
            inst.callback = func;
            inst.timezone = timezone;
            inst.state = RefreshState.WAIT_SEC_START;
            inst.type = type;
        }
    }

    public static void UpdateRefreshInstance(string key, long till_sec, RefreshCallback func, RefreshType type, RefreshTimeZone timezone = RefreshTimeZone.SERVER_UNIXTIME)
    {
        if (key_instances.TryGetValue(key, out RefreshInstance inst) == false)
        {
            AddRefreshInstance(key, till_sec, func, type, timezone);
        }
        else
        {
            inst.id = 0;
            inst.key = key;
            inst.clear_time = till_sec;
            inst.callback = func;
            inst.timezone = timezone;
            inst.state = RefreshState.WAIT_SEC_START;
            inst.type = type;
        }
    }

    /// <summary>
    /// True only means an entry is registered, whatever its state.
    /// </summary>
    public static bool RefreshInstance_IsEnable(int id)
    {
        if (id_instances.ContainsKey(id) == false)
        {
            return false;
        }

        return true;
    }

    public static bool RefreshInstance_IsEnable(string key)
    {
        if (key_instances.ContainsKey(key) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only while an entry waits at RUN_TIMER_START, i.e. a WAIT_SEC entry that is due but not
    /// yet started.
    /// </summary>
    public static bool RefreshInstance_IsRun(int id)
    {
        if (id_instances.ContainsKey(id) == false)
        {
            return false;
        }

        RefreshInstance inst = id_instances[id];
        if (inst.state == RefreshState.RUN_TIMER_START)
        {
            return true;
        }

        return false;
    }

    public static bool RefreshInstance_IsRun(string key)
    {
        if (key_instances.ContainsKey(key) == false)
        {
            return false;
        }

        RefreshInstance inst = key_instances[key];
        if (inst.state == RefreshState.RUN_TIMER_START)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing unless the entry is at RUN_TIMER_START, so calling it early or twice has no
    /// effect; the callback itself runs on a later pass.
    /// </summary>
    public static void RefreshInstance_Start(int id)
    {
        if (id_instances.ContainsKey(id) == false)
        {
            return;
        }

        RefreshInstance inst = id_instances[id];
        if (inst.state != RefreshState.RUN_TIMER_START)
        {
            return;
        }

        inst.state = RefreshState.CALLBACK_START;
    }

    public static void RefreshInstance_Start(string key)
    {
        if (key_instances.ContainsKey(key) == false)
        {
            return;
        }

        RefreshInstance inst = key_instances[key];
        if (inst.state != RefreshState.RUN_TIMER_START)
        {
            return;
        }

        inst.state = RefreshState.CALLBACK_START;
    }

    /// <summary>
    /// Promotes every entry waiting at RUN_TIMER_START in both tables; entries in other states are
    /// left alone.
    /// </summary>
    public static void RefreshInstance_AllStart()
    {
        foreach (RefreshInstance inst in id_instances.Values)
        {
            if (inst.state != RefreshState.RUN_TIMER_START)
            {
                continue;
            }

            inst.state = RefreshState.CALLBACK_START;
        }

        foreach (RefreshInstance inst in key_instances.Values)
        {
            if (inst.state != RefreshState.RUN_TIMER_START)
            {
                continue;
            }

            inst.state = RefreshState.CALLBACK_START;
        }
    }

    /// <summary>
    /// True when every entry in both tables is IDLE or WAIT_SEC_START, and also when both tables
    /// are empty; unlike IsGetReplyAllInstanceResetList, an entry at CALL_BACK_END or DESTROY_START
    /// makes this false.
    /// </summary>
    public static bool RefreshInstance_AllEnd()
    {
        foreach (RefreshInstance inst in id_instances.Values)
        {
            switch (inst.state)
            {
                case RefreshInstanceManager.RefreshState.IDLE:
                case RefreshInstanceManager.RefreshState.WAIT_SEC_START:
                    break;

                default:
                    {
                        return false;
                    }
            }
        }

        foreach (RefreshInstance inst in key_instances.Values)
        {
            switch (inst.state)
            {
                case RefreshInstanceManager.RefreshState.IDLE:
                case RefreshInstanceManager.RefreshState.WAIT_SEC_START:
                    break;

                default:
                    {
                        return false;
                    }
            }
        }

        return true;
    }

    /// <summary>
    /// Runs what is due now: entries whose timer has run are started, and a pass calls back every started
    /// entry.
    /// </summary>
    public static void SendFlushRefreshInstance()
    {
        // Starting first means WAIT_SEC entries already at RUN_TIMER_START reach CALLBACK_START
        // before the pass, so they can be called back within this same flush, provided the timer
        // allows a pass.
        RefreshInstance_AllStart();
        RefreshInstance_UpdateState();
    }

    /// <summary>
    /// True once no entry is left waiting to be started or called back. An entry whose callback has run counts
    /// as done here.
    /// </summary>
    public static bool IsGetReplyAllInstanceResetList()
    {
        foreach (RefreshInstance inst in id_instances.Values)
        {
            if (inst.state == RefreshState.RUN_TIMER_START || inst.state == RefreshState.CALLBACK_START)
                return false;
        }
        foreach (RefreshInstance inst in key_instances.Values)
        {
            if (inst.state == RefreshState.RUN_TIMER_START || inst.state == RefreshState.CALLBACK_START)
                return false;
        }
        return true;
    }

    public static void AllDebugInfo()
    {
    }

    public static void RefreshInstance_UpdateState()
    {
        // With no entries the timer is not advanced, so loop time spent idle does not count toward
        // the first pass.
        if (id_instances.Count <= 0 && key_instances.Count <= 0)
        {
            return;
        }

        // Example with a 0.4 s interval: 0.4, 0.8, then 1.2 exceeds 1, so the third call runs a
        // pass.
        timer += Game.Instance.IntervalGameLoopTime;
        if (timer > update_sec_time)
        {
            if (id_instances.Count > 0)
            {
                // Iterating over a copied list lets callbacks add or remove entries without
                // breaking the enumeration.
                foreach (RefreshInstance inst in new List<RefreshInstance>(id_instances.Values))
                {
                    switch (inst.state)
                    {
                        case RefreshInstanceManager.RefreshState.WAIT_SEC_START:
                            {
                                // May move the entry to RUN_TIMER_START or CALLBACK_START; a
                                // CALLBACK_START entry is not called back until a later pass,
                                // since this switch has already handled it.
                                inst.RefreshInstance_UpdateState();
                            }
                            break;

                        case RefreshInstanceManager.RefreshState.CALLBACK_START:
                            {
                                // The state is set before the call so that a callback calling
                                // Destory or
                                // restartImmediatelyBecauseFailedToCommunicateWithServer keeps the
                                // state it chose.
                                inst.state = RefreshInstanceManager.RefreshState.CALL_BACK_END;
                                inst.callback(inst);
                            }
                            break;

                        case RefreshInstanceManager.RefreshState.DESTROY_START:
                            {
                                // Returning here ends the whole pass: remaining id entries, the
                                // key table and the timer assignment below wait for the next call.
                                id_instances.Remove(inst.id);
                                return;
                            }

                    }
                }
            }

            if (key_instances.Count > 0)
            {
                foreach (RefreshInstance inst in new List<RefreshInstance>(key_instances.Values))
                {
                    switch (inst.state)
                    {
                        case RefreshInstanceManager.RefreshState.WAIT_SEC_START:
                            {
                                inst.RefreshInstance_UpdateState();
                            }
                            break;

                        case RefreshInstanceManager.RefreshState.CALLBACK_START:
                            {
                                inst.state = RefreshInstanceManager.RefreshState.CALL_BACK_END;
                                inst.callback(inst);
                            }
                            break;

                        case RefreshInstanceManager.RefreshState.DESTROY_START:
                            {
                                // As with the id table, this return skips the remaining key
                                // entries and the timer assignment.
                                key_instances.Remove(inst.key);
                                return;
                            }
                    }
                }
            }

            // Pinning the timer at the threshold rather than zero means that, after the first
            // pass, any positive interval keeps it above 1, so every later call runs a pass until
            // Reset.
            timer = update_sec_time;
        }
    }
    #endregion

    /// <summary>
    /// Mutable record shared by reference between the tables, the callers that look it up, and the
    /// callback, which receives it and may change its state.
    /// </summary>
    public class RefreshInstance
    {
        public int id;
        public string key;

        public long clear_time;
        public RefreshTimeZone timezone;

        public RefreshState state;
        public RefreshType type;

        public RefreshCallback callback;



        /// <summary>
        /// Due only when strictly past: with clear_time 1000, a server time of 1000 gives 0 and is
        /// not due, while 1001 gives -1 and is due.
        /// </summary>
        public bool RefreshInstance_CheckClearTime()
        {
            long left_sec = 0L;
            switch (timezone)
            {
                // Values outside the enum fall back to the same clock as SERVER_UNIXTIME.
                default:
                    left_sec = clear_time - TWNetwork.EstimatedCurrentServerTime;
                    break;
                case RefreshTimeZone.UTC:
                    left_sec = clear_time - TWNetwork.UtcCurrentServerTime;
                    break;
                case RefreshTimeZone.LOCAL_TIME:
                    left_sec = clear_time - TWNetwork.LocalServerTimeWithTimeZone;
                    break;
                case RefreshTimeZone.SERVER_UNIXTIME:
                    left_sec = clear_time - TWNetwork.EstimatedCurrentServerTime;
                    break;
            }

            if (left_sec < 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Leaves the state unchanged while not yet due, so the entry stays at WAIT_SEC_START and
        /// is checked again on each pass.
        /// </summary>
        public void RefreshInstance_UpdateState()
        {
            if (RefreshInstance_CheckClearTime() == true)
            {
                switch (type)
                {
                    case RefreshType.WAIT_SEC: // クールタイムが終わったらタイマーうごかしゅ～
                        {
                            state = RefreshState.RUN_TIMER_START;
                        }
                        break;

                    case RefreshType.TIMER_SECIENT:// 0時だったらタイマー作動じゃなくてコールバックじゃいっ!
                        {
                            state = RefreshState.CALLBACK_START;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The entry is only marked here; the manager removes it from its table on its next pass.
        /// </summary>
        public void Destory()
        {
            state = RefreshState.DESTROY_START;
            clear_time = 0L;
        }

        /// <summary>
        /// After a failed request the callback runs again on the next manager pass, and keeps doing so
        /// until a reply succeeds and the entry is destroyed.
        /// </summary>
        public void restartImmediatelyBecauseFailedToCommunicateWithServer()
        {
            state = RefreshState.CALLBACK_START;
        }
    }
}
