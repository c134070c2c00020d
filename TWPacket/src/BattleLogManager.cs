/*
 * Queues battle logs and plays them one at a time from a per-frame tick. It also runs the
 * awakened-skill sequence as a coroutine and applies passive buffs to both squads. Logs come from
 * one of two static pools chosen by squad use type and go back to the same pools. Logs enter the
 * queue through bxl(log) or AddChainAttack, bxm() starts playback, and bxq() then steps a small
 * state machine: Set_Ready dequeues into m_runLog, bxs plays it and sets the delay, and an empty
 * queue ends playback. bxz starts AwakenedSkillProc and sets pwf to RUNNING, the coroutine sets
 * SETED at its end, and reo resets all of it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MemoryManagement;
using GarsaTo;


/*
================================================================
[COMMON] 로그 매니저
================================================================
*/
public partial class BattleLogManager
{
    /// <summary>
    /// Playback states stepped by bxq: READY means the next step dequeues a log, SET means the
    /// dequeued log is played, and SETED means the queue was empty and playback stops.
    /// </summary>
    enum LOG_SET_STATE
    {
        READY = 0,
        SET   = 1,
        SETED = 2,
    }

	/// <summary>
	/// Passed as capacity to the ObjectPool for BATTLE-type logs; the special pool below gets 1.
	/// </summary>
	private const int C_OBJECT_POOL_CAPACITY      = 12;	
    private const int C_ESPE_OBJECT_POOL_CAPACITY = 1;
    private const float C_TIME_GAP_PLAYER = 0.2f;
    private const float C_TIME_GAP_OTHER  = 0.2f;
    private const float C_TIME_GAP_ENEMY  = 0.1f;
    private const float C_TIME_GAP_STD    = 0.01f;
	private const float C_TIME_GAP = 0.1f;

    private const int C_APPLY_HIT_FRAME = 3;
    private const int C_APPLY_PARRY_FRAME = 2;
    private LOG_SET_STATE m_nowLogSet;

    /// <summary>
    /// Threshold that m_nowSetTime must reach before bxq takes a step; Set_Ready sets it to 0 so
    /// the next step follows on the next tick, and bxs sets it to the per-log delay.
    /// </summary>
    private float m_limitSetTime;
    /// <summary>
    /// Time accumulated from Game.avgFrameTime while playing; only bxs resets it to 0, so
    /// StopLogSet and bxm leave it as it was.
    /// </summary>
    private float m_nowSetTime;
    private float m_logDoneTime;
    private float m_logingTime;

    /// <summary>
    /// Callbacks handed to both pool constructors; the reset callback clears a log with LogClear.
    /// </summary>
    private static System.Action<BattleLog> m_cbreset = (BattleLog log) => log.LogClear();
    private static System.Action<BattleLog> m_cbDel   = (BattleLog log) => log.WarInformation();
    private static System.Action<BattleLog> m_cbPop   = (BattleLog log) => log.ForcePowerInformation();

    /// <summary>
    /// Static, so every BattleLogManager instance shares the same two pools; bxi(type) takes from
    /// them and bxi(log) returns to them.
    /// </summary>
    private static MemoryManagement.ObjectPool<BattleLog> m_battleLogPool 
        = new ObjectPool<BattleLog>(C_OBJECT_POOL_CAPACITY, m_cbreset, m_cbDel);
    private static MemoryManagement.ObjectPool<BattleLog> m_especialBattleLogPool 
        = new ObjectPool<BattleLog>(C_ESPE_OBJECT_POOL_CAPACITY, m_cbreset, m_cbPop);

    /// <summary>
    /// FIFO of logs waiting to play; Set_Ready takes from the front, bxl(log) adds at the back, and
    /// AddChainAttack can rebuild it to put a log first.
    /// </summary>
    private Queue<BattleLog>      m_que_battleLog = new Queue<BattleLog>(); 
    /// <summary>
    /// Log most recently dequeued by Set_Ready; it stays here until the next dequeue or until reo
    /// returns it to its pool.
    /// </summary>
    private BattleLog             m_runLog;
    /// <summary>
    /// Gate for bxq: while false the tick does nothing; pwh reports its negation.
    /// </summary>
    private bool                  m_bPlayingLog;
    private bool                  m_bFirstLog = true;
    private bool                 m_bFPlaying   = false;
    private bool                 m_bFLogEnd   = false;
    private int                   m_elapsTime;
    private int                   m_turn_cnt;
    /// <summary>
    /// Set through bxi(bool) and read by bxm(BattleLog) to decide whether rek runs.
    /// </summary>
    private bool                  m_bEggScene;
    /// <summary>
    /// Static, so the awakened-skill state read and written through pwf is shared across all
    /// instances.
    /// </summary>
    private static AWAKENED_SKILL_STATE m_awaknedState;
    public  AWAKENED_SKILL_STATE pwf
    {
        get => m_awaknedState;
        set => m_awaknedState = value;
    }

    /// <summary>
    /// Pooled log that bxz hands to AwakenedSkillProc; bya returns it to its pool before a new one
    /// is taken.
    /// </summary>
    private BattleLog             m_awakenedLog;
    /// <summary>
    /// Kept so AwakaendClear can stop the running coroutine.
    /// </summary>
    private IEnumerator           m_awakenedProc;

    /// <summary>
    /// Per-group lists that AwakenedSkillProc fills from Battle.Instance.atb.bhe; the buff list
    /// holds the valentine group, and bxi(slot) searches it.
    /// </summary>
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_etc = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_guard = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_buff = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_debuff = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_danceStep = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_danceStepCondition = new List<AwakenedActiveSkillInfo>();
    private List<AwakenedActiveSkillInfo> m_AwakenedActiveSkillList_buffForValentine = new List<AwakenedActiveSkillInfo>();
    /// <summary>
    /// Firing order for dance steps: the outer loop index picks STEP_1 first, then STEP_0, then
    /// STEP_2, whatever order the skills were stored in.
    /// </summary>
    private SkillPatternInfo.ACTIVE_SKILL_PATTERN[] m_DanceStepOrder = new SkillPatternInfo.ACTIVE_SKILL_PATTERN[3] { SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_1, SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_0, SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_2 };
    /// <summary>
    /// Firing order for the valentine group: pattern 1 before pattern 2.
    /// </summary>
    private SkillPatternInfo.ACTIVE_SKILL_PATTERN[] m_BuffSkillForValentineOrder = new SkillPatternInfo.ACTIVE_SKILL_PATTERN[2]
    {
         SkillPatternInfo.ACTIVE_SKILL_PATTERN.BUFF_FOR_VALENTINE_1,
         SkillPatternInfo.ACTIVE_SKILL_PATTERN.BUFF_FOR_VALENTINE_2
    };

    /// <summary>
    /// Scratch list reused by bxx for every passive; it is handed to ReturnToPool before each slot
    /// and after each passive.
    /// </summary>
    private List<BattleDamageInfo> m_DamageInfo = new List<BattleDamageInfo>();

    // 생성자
    public BattleLogManager()
    {

    }

    public void bxi(bool bOn)
    {
        m_bEggScene = bOn;
    }
    /// <summary>
    /// Null until the first dequeue and again after reo.
    /// </summary>
    public BattleLog bxi()
    {
        return m_runLog ;
    }

    /// <summary>
    /// For a BATTLE-type running log this is the battle's bundle; for any other type it is the
    /// bundle of the skill-preview popup substate. m_runLog must be set before this is read.
    /// </summary>
    private BattleBundle RunLogBundle
    {
        get
        {
            if (m_runLog.squad_use_type == BattleSquad.USE_TYPE.BATTLE)
            {
                return Battle.Instance.m_BattleBundle;
            }
            SkillPreviewPopupState popupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;
            return popupState.bundle;
        }
    }

    /// <summary>
    /// BATTLE takes from the battle pool, and every other use type, ENEMY included, takes from the
    /// special pool.
    /// </summary>
    public BattleLog bxi(BattleSquad.USE_TYPE nType)
    {
        BattleLog pdc = null;
        if (nType == BattleSquad.USE_TYPE.BATTLE)
        {
            pdc = m_battleLogPool.njh();
        }
        else
        {
            pdc = m_especialBattleLogPool.njh();
        }

        // Cleared here as well, so a reused log starts empty whatever the pool did on reuse.
        pdc.LogClear();

        return pdc;
    }

    /// <summary>
    /// The pool is chosen from the log's own squad_use_type at return time, with the same
    /// BATTLE/other split as bxi(type).
    /// </summary>
    public void bxi(BattleLog log)
    {
        if (log.squad_use_type == BattleSquad.USE_TYPE.BATTLE)
        {
            m_battleLogPool.njh(log);
        }
        else
        {
            m_especialBattleLogPool.njh(log);
        }
    }

    // 로그 추가
    public void bxl(BattleLog log)
    {
        m_que_battleLog.Enqueue(log);
    }

    /// <summary>
    /// A chain attack follows the current action: a log of the attacker on a copy of the chain's
    /// targets is queued behind the logs already waiting (isFront puts it before them).
    /// </summary>
    public void AddChainAttack(BattleSquadSlot attacker, BattleTargetSet chainTargets, bool isFront)
    {
        // Chain attack logs always come from the BATTLE pool.
        BattleLog log = bxi(BattleSquad.USE_TYPE.BATTLE);
        log.SetAttacker(attacker, chainTargets);
        if (!isFront)
        {
            bxl(log);
            return;
        }
        // Queue has no push-front, so the waiting logs are copied out in order, the queue is
        // emptied, the new log goes in first, and the rest are re-added. Example: waiting [A, B]
        // with isFront gives [log, A, B]; without isFront it gives [A, B, log].
        Queue<BattleLog> waiting = new Queue<BattleLog>(m_que_battleLog);
        m_que_battleLog.Clear();
        m_que_battleLog.Enqueue(log);
        foreach (BattleLog queued in waiting)
        {
            m_que_battleLog.Enqueue(queued);
        }
    }
    /// <summary>
    /// Full reset: the running log goes back to its pool, the queue is emptied, playback stops, and
    /// the awakened lists and coroutine are cleared.
    /// </summary>
    public void reo()
    {
        if (m_runLog != null)
        {
            bxi(m_runLog);
            m_runLog = null;
        }
        m_que_battleLog.Clear();

        StopLogSet();
        AwakaendClear();
    }
    public void bxl()
    {
        StopLogSet();
    }
    // 로그 재생
    public void bxm()
    {
        // Times are reset first; then playing is switched on in READY, so the first tick that
        // meets the threshold dequeues. After a drained queue m_limitSetTime is left at 0 by
        // Set_Ready, so a restart steps on its first tick.
        bxl();
        m_bPlayingLog = true;
        m_nowLogSet = LOG_SET_STATE.READY;
    }
    /// <summary>
    /// Only the flag and the two timers change; m_nowLogSet, m_runLog and the queue stay as they
    /// are.
    /// </summary>
    private void StopLogSet()
    {
        m_logingTime  = 0f;
        m_bPlayingLog   = false;
        m_logDoneTime = 0f;
    }
    // 로그 중지
    public void bxo()
    {
        StopLogSet();
    }
    public bool pwh
    {
        // True after the queue drained through SETED, and after bxl() or bxo() stopped playback.
        get { return !m_bPlayingLog ; }
    }
    public bool pwi
    {
        // True from bxz until AwakenedSkillProc sets SETED near its end.
        get { return pwf == AWAKENED_SKILL_STATE.RUNNING; }
    }
    // (MonoBehaviour) Update()
    public void bxq()
    {
        // At most one state step happens per tick. Trace with queue [A]: tick 1 dequeues A (SET,
        // limit 0), tick 2 plays A and sets the delay, later ticks add frame time until it is
        // reached, then READY finds the queue empty (SETED), and the next tick stops playback.
        if (m_bPlayingLog == false)
        {
            return;
        }
        //현재 시간을 측정.
        m_nowSetTime += Game.avgFrameTime;
        // Nothing advances until the accumulated time reaches the limit; with a limit of 0 this is
        // true on every tick.
        if (m_limitSetTime <= m_nowSetTime)
        {
            switch (m_nowLogSet)
            {
                case LOG_SET_STATE.READY:
                    Set_Ready();
                    break;
                case LOG_SET_STATE.SET:
                    bxs();
                    break;
                case LOG_SET_STATE.SETED:
                    StopLogSet();

                    break;
            }
        }
    }

    /// <summary>
    /// 꺼낸 로그를 재생한다: the dequeued log is shown (it stays the running log until the next
    /// one is taken), and the next log is looked for after the log time (BATTLE_TURN_DELAY_TIME,
    /// shortened by the battle's speed).
    /// </summary>
    private void bxs()
    {
        PlayBattleLog(m_runLog);

        m_nowLogSet = LOG_SET_STATE.READY;
        m_nowSetTime = 0f;
        // Example: a turn delay of 1.0 at speed multiplier 2 gives 0.5 seconds before the next log
        // is looked for.
        m_limitSetTime = GeneralData.GetGeneralData().BATTLE_TURN_DELAY_TIME / Battle.Instance.GetCurSpeedMultifly();
    }

    private void Set_Ready()
    {
        //큐에서 로그 빼고. 로그가 있나 체크
        if (m_que_battleLog.Count > 0)
        {
            //그 다음 로그에 대해서 따진다의 경우 세팅
            m_nowLogSet = LOG_SET_STATE.SET;

            // The dequeued log replaces m_runLog; bxs plays it on the next step.
            m_runLog = m_que_battleLog.Dequeue();
        }
        else
        {
            m_nowLogSet = LOG_SET_STATE.SETED;
        }
        //로그를 적용한 다음 넘길 시간 체크. 초기화
        m_limitSetTime = 0;
    }
    private void PlayBattleLog(BattleLog log, bool bForward = true)
    {
        // A null log, or one without an attacker slot, plays nothing and is not applied.
        if (log == null)
        {
            return;
        }
        if (log.squad_slot == null)
        {
            return;
        }
        // ENEMY logs only set the slot's state panel; other types reposition the UI of both squads
        // before the log is applied.
        if (log.squad_use_type == BattleSquad.USE_TYPE.ENEMY)
        {
            log.squad_slot.StatePanelSet(true, false);
        }
        else
        {
            Camera directCam = null;                        // 연출용 카메라
            Camera infoCam = null;                          // ui용 카메라

            // The direction camera is used while it is active and enabled, and the field camera
            // otherwise; UI positions update only when both cameras are non-null.
            if (CameraConfig.Instance.DirectionCam.isActiveAndEnabled)
            {
                directCam = CameraConfig.Instance.DirectionCam;
            }
            else
            {
                directCam = CameraConfig.Instance.FieldCam;
            }
            infoCam = CameraConfig.Instance.GUICam;

            if (directCam != null)
            {
                if (infoCam != null)
                {
                    log.squad_slot.GetMyBattleSquad().UpdateUIPosition(infoCam, directCam);
                    log.squad_slot.GetEnemySquad().UpdateUIPosition(infoCam, directCam);
                }
            }
        }
        // Both branches reach this, so ENEMY logs are applied without a UI reposition.
        ApplyBattleLog(log);
    }

    /// <summary>
    /// The log's action takes effect: each target it holds gets its amount (BattleTargetSquad's damage list),
    /// and its TWBattleDamage shows and applies it. A recovery skill heals its effectValue; any other action
    /// deals the attacker's attack less the target's defense (at least 1), raised by the attacker's critical
    /// damage rate when UnitAbility's critical chance comes up. The attacker's action then ends.
    /// </summary>
    private void ApplyBattleLog(BattleLog log)
    {
        BattleSquadSlot attacker = log.squad_slot;
        ActiveSkill skill = log.CurrentSkill;
        bool isHeal = ActiveSkillSys.IsActRecoverySquad(skill);
        foreach (BattleTargetSquad target in log.atk_targetset.m_dicTargetSquad.Values)
        {
            BattleSquadSlot slot = target.GetAttachSquadInfo();
            // Targets whose slot is missing or not alive get no damage entry.
            if (slot == null || !slot.IsSquadSelfAlive)
            {
                continue;
            }
            BattleDamageInfo info = BattleDamageInfo.m_pool.GetNew();
            if (isHeal)
            {
                info.SetDamage(skill.effectValue, false, false, true, true);
            }
            else
            {
                TWUnitInstance atk = attacker.unitInstance;
                // Example: attack 120 against defense 80 gives 40; attack 50 against defense 60
                // gives -10, raised to the floor of 1.
                int damage = Mathf.Max(1, atk.parameter.total.attack - slot.unitInstance.parameter.total.defense);
                // A roll in [0, 100] is compared with the chance, so a chance of 0 or less never
                // crits.
                bool critical = UnityEngine.Random.Range(0f, 100f) < atk.Ability.GetBattleChanceInfo(attacker, slot, 0f, false);
                if (critical)
                {
                    // Example: 40 base damage with criticalDamageRate 150 adds floor(40 × 1.5) =
                    // 60, for 100 in all.
                    damage += Mathf.FloorToInt(damage * atk.Ability.FinalEnv.criticalDamageRate / 100f);
                }
                // The fourth argument marks whether the log carried a skill.
                info.SetDamage(damage, false, critical, skill != null);
            }
            target.m_listBattleDamageInfo.Add(info);
            slot.m_damage.SetDamage(skill != null, target.m_listBattleDamageInfo, attacker);
            slot.m_damage.SetEnable = true;
            // The damage list goes back through ReturnToPool only after SetDamage has been called
            // with it.
            BattleDamageInfo.ReturnToPool(target.m_listBattleDamageInfo);
        }
        // Runs even when every target was skipped.
        attacker.EndAction();
    }


    // Logic
    // 플레이어가 사용하는 스킬이 있는가
    public bool bxi(BattleSquadSlot slot)
    {
        // True only when the slot appears as skillSlot in the valentine buff list. That list is
        // filled during AwakenedSkillProc and cleared at its end, so this is false outside that
        // window.
        bool flag = false;

        // 버프 여부 체크
        for (int i = 0; i < m_AwakenedActiveSkillList_buff.Count; ++i) 
        {
            AwakenedActiveSkillInfo skill = m_AwakenedActiveSkillList_buff[i];
            BattleSquadSlot slt = skill.skillSlot;
            if (slt == slot)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }

    public enum AWAKENED_SKILL_STATE
    {
        /// <summary>
        /// bxz sets RUNNING, and AwakenedSkillProc sets SETED once every group has run.
        /// </summary>
        READY = 0,              // 계약 스킬 정보 준비 중
        RUNNING,                // 계약 스킬 실행 중
        SETED                   // 계약 스킬 실행 종료
    }

    private void AwakaendClear()
    {
        // Lists are emptied first; the coroutine, if any, is then stopped on Game.Instance and
        // forgotten.
        ClearAwakenedSkillList();

        if (m_awakenedProc != null)
        {
            Game.Instance.StopCoroutine(m_awakenedProc);
            m_awakenedProc = null;
        }
    }
    private void ClearAwakenedSkillList()
    {
        m_AwakenedActiveSkillList_etc.Clear();
        m_AwakenedActiveSkillList_guard.Clear();
        m_AwakenedActiveSkillList_buff.Clear();
        m_AwakenedActiveSkillList_danceStepCondition.Clear();
        m_AwakenedActiveSkillList_debuff.Clear();
        m_AwakenedActiveSkillList_danceStep.Clear();
        m_AwakenedActiveSkillList_buffForValentine.Clear();
    }
    /// <summary>
    /// Drains Battle.Instance.atb.bhe into per-group lists, then plays the groups in a fixed order:
    /// guard, debuff, the etc list, valentine buffs, a wait for dance targets to idle, the dance
    /// steps in m_DanceStepOrder, then a wait for every dance target to reach DODGE and IDLE. pwf
    /// becomes SETED only after all of that.
    /// </summary>
    IEnumerator AwakenedSkillProc(BattleLog _log)
    {
        // The target set is restored from its cache before any group changes it.
        _log.atk_targetset.CopyFrom(_log.atk_targetset_cache);
        // Emptied first, so entries from an earlier run are not replayed.
        ClearAwakenedSkillList();

        // plyaer
        {
            // Etc
            {
                // Drains the whole queue; each entry lands in exactly one list, by the first test
                // that matches: the three listed keys go to dance conditions, the two listed keys
                // to the valentine list, then the pattern value chooses guard or debuff, and
                // everything else goes to etc.
                while (Battle.Instance.atb.bhe.Count > 0)
                {
                    AwakenedActiveSkillInfo skill = Battle.Instance.atb.bhe.Dequeue();

                    if (ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey == 603100 ||
                        ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey == 603101 ||
                        ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey == 603102)
                    {
                        m_AwakenedActiveSkillList_danceStepCondition.Add(skill);
                    }
                    else if (ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey == 503600 || 
                             ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey == 503601)
                    {
                        // valentine 버프의 경우 다른 버프보다 우선순위 높아야하기때문에 따로 처리.
                        m_AwakenedActiveSkillList_buff.Add(skill);
                    }
                    else if (ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__ne52d9c508c502347344d8c07 == 4000)
                    {
                        m_AwakenedActiveSkillList_guard.Add(skill);
                    }
                    else if (ActiveSkillSys.GetPatternInfo(skill.awakenSkill).__ne52d9c508c502347344d8c07 == 4001)
                    {
                        m_AwakenedActiveSkillList_debuff.Add(skill);
                    }
                    else
                    {
                        m_AwakenedActiveSkillList_etc.Add(skill);
                    }
                }

                // Guard
                if (m_AwakenedActiveSkillList_guard.Count > 0)
                {
                    for (int i = 0; i < m_AwakenedActiveSkillList_guard.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_guard[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;

                        if (ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__ne52d9c508c502347344d8c07 == 4000)
                        {
                            // The log's targets are cleared before a guard skill targets, so each
                            // one starts from an empty set.
                            _log.atk_targetset.ClearTarget();
                        }
                        ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log, tmpAASkilInfo.awakenSkill.__n4bf5122f344554c53bde2ebb);

                        _log.btf(tmpAASkilInfo.awakenSkill);
                    }
                    // Hold and Release run once after the whole group, not per skill.
                    Battle.Instance.HoldTurnOrder();
                    Battle.Instance.ReleaseTurnOrder();

                    // The wait grows with group size: 3 guard skills wait 0.3 seconds.
                    yield return new WaitForSeconds(0.1f * m_AwakenedActiveSkillList_guard.Count);
                }

                // Debuff
                if (m_AwakenedActiveSkillList_debuff.Count > 0)
                {
                    for (int i = 0; i < m_AwakenedActiveSkillList_debuff.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_debuff[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;
                        BattleSquadSlot attacker = tmpAASkilInfo.owner;

                        // Debuff skills first set their owner as the log's attacker, then target
                        // the skill slot.
                        ActiveSkillSys.SetAwakenedAttacker(attacker, ref _log);
                        ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log, tmpAASkilInfo.awakenSkill.__n4bf5122f344554c53bde2ebb);
                        _log.btf(tmpAASkilInfo.awakenSkill);
                    }
                    Battle.Instance.HoldTurnOrder();
                    Battle.Instance.ReleaseTurnOrder();

                    yield return new WaitForSeconds(0.1f * m_AwakenedActiveSkillList_debuff.Count);
                }

                // Buff
                if (m_AwakenedActiveSkillList_etc.Count > 0)
                {
                    for (int i = 0; i < m_AwakenedActiveSkillList_etc.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_etc[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;

                        // Two different TargetAwakenedAttack overloads run here: the first without the skill field,
                        // the second with it.
                        ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log);
                        ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log, tmpAASkilInfo.awakenSkill.__n4bf5122f344554c53bde2ebb);

                        _log.btf(tmpAASkilInfo.awakenSkill);
                    }
                    Battle.Instance.HoldTurnOrder();
                    Battle.Instance.ReleaseTurnOrder();


                    // As with guard and debuff, 0.1 seconds per skill in the group.
                    yield return new WaitForSeconds(0.1f * m_AwakenedActiveSkillList_etc.Count);
                }   
                // An extra 0.1s is added when IsFighting is false, before the valentine group starts.
                if (Battle.Instance.IsFighting() == false)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                // Valentine Buff
                if (m_AwakenedActiveSkillList_buff.Count > 0)
                {
                    m_AwakenedActiveSkillList_buffForValentine.Clear();

                    // Copies the valentine entries into m_BuffSkillForValentineOrder order.
                    // Example: stored [pattern 2, pattern 1] becomes [pattern 1, pattern 2]. An
                    // entry matching neither pattern is not copied.
                    for (int i = 0; i < 2; i++)
                    {
                        for (int order = 0; order < m_AwakenedActiveSkillList_buff.Count; ++order)
                        {
                            AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_buff[order];

                            SkillPatternInfo.ACTIVE_SKILL_PATTERN stateType = (SkillPatternInfo.ACTIVE_SKILL_PATTERN)ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey;
                            if (stateType == m_BuffSkillForValentineOrder[i])
                            {
                                m_AwakenedActiveSkillList_buffForValentine.Add(tmpAASkilInfo);
                            }
                        }
                    }
                    // A count mismatch throws, ending the coroutine here; pwf then stays RUNNING
                    // because the SETED step is never reached.
                    if (m_AwakenedActiveSkillList_buff.Count != m_AwakenedActiveSkillList_buffForValentine.Count)
                    {
                        throw new UnityException();
                    }

                    for (int num = 0; num < m_AwakenedActiveSkillList_buffForValentine.Count; ++num)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_buffForValentine[num];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;
                        ActiveSkillSys.foe(tmpAASkilInfo.awakenSkill, targetSlot, ref _log);
                        ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log, tmpAASkilInfo.awakenSkill.__n4bf5122f344554c53bde2ebb);
                        _log.btf(tmpAASkilInfo.awakenSkill);

                        // The extra dish call runs only when this pattern value is one of the two
                        // listed values; the value is cast to the pattern enum for it.
                        if ((ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__ne77b9a9ae9e30b0dbdb6f510 == 503600 || 
                             ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__ne77b9a9ae9e30b0dbdb6f510 == 503601))
                        {
                            targetSlot.awakenedSkillDish.fwi().rlm((SkillPatternInfo.ACTIVE_SKILL_PATTERN)ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__ne77b9a9ae9e30b0dbdb6f510);
                        }
                        // In this group HoldTurnOrder and ReleaseTurnOrder run after every skill. The other groups run
                        // them once per group.
                        Battle.Instance.HoldTurnOrder();
                        Battle.Instance.ReleaseTurnOrder();
                    }
                    // One 0.1-second wait after the whole valentine group.
                    yield return new WaitForSeconds(0.1f);
                }

            }

            // Dance Step - Condition
            if (m_AwakenedActiveSkillList_danceStepCondition.Count > 0)
            {
                // Polls every 0.1 seconds, with no limit, until every dance-condition slot's
                // animation is IDLE_ORIGIN.
                while (true)
                {
                    int activeDanceStepSkillCount = 0;
                    for (int i = 0; i < m_AwakenedActiveSkillList_danceStepCondition.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_danceStepCondition[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;

                        if (targetSlot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN)
                        {
                            activeDanceStepSkillCount++;
                        }
                    }

                    if (activeDanceStepSkillCount == m_AwakenedActiveSkillList_danceStepCondition.Count)
                    {
                        break;
                    }
                    yield return new WaitForSeconds(0.1f);
                }
            }

            // Dance Step
            if (m_AwakenedActiveSkillList_danceStepCondition.Count > 0)
            {
                // Dance , Buff
                {
                    // 스텝 순차 발동
                    for (int i = 0; i < 3; i++)
                    {
                        // 저장 순서와 발동 순서가 다를수 있기 때문에 한번 변경
                        for (int order = 0; order < m_AwakenedActiveSkillList_danceStepCondition.Count; ++order)
                        {
                            AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_danceStepCondition[order];

                            SkillPatternInfo.ACTIVE_SKILL_PATTERN stateType = (SkillPatternInfo.ACTIVE_SKILL_PATTERN)ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey;
                            if (stateType == m_DanceStepOrder[i])
                            {
                                m_AwakenedActiveSkillList_danceStep.Add(tmpAASkilInfo);
                            }
                        }
                    }

                    // Every condition entry must match one of the three step patterns, or this
                    // throws and the later steps do not run.
                    if (m_AwakenedActiveSkillList_danceStepCondition.Count != m_AwakenedActiveSkillList_danceStep.Count)
                    {
                        throw new UnityException();
                    }
                    for (int i = 0; i < m_AwakenedActiveSkillList_danceStep.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_danceStep[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;


                        // Slots already in DODGE are skipped. For the others, the switch picks one
                        // of three dish calls by step pattern, and a pattern outside the three
                        // makes no dish call but still targets.
                        if (targetSlot.status != BattleSquadSlot.STATUS_TYPE.DODGE)
                        {
                            SkillPatternInfo.ACTIVE_SKILL_PATTERN stateType = (SkillPatternInfo.ACTIVE_SKILL_PATTERN)ActiveSkillSys.GetPatternInfo(tmpAASkilInfo.awakenSkill).__n4bf5122f344554c53bde2ebb.SecretKey;
                            // 현재는 각 스킬에 타격 애니메이션이 다르기 때문에 일단 하드코딩
                            switch (stateType)
                            {
                                case SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_0:
                                    targetSlot.awakenedSkillDish.fwi().fvg();
                                    break;
                                case SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_1:
                                    targetSlot.awakenedSkillDish.fwi().fvi();
                                    break;
                                case SkillPatternInfo.ACTIVE_SKILL_PATTERN.DANCE_STEP_2:
                                    targetSlot.awakenedSkillDish.fwi().fvk();
                                    break;
                                default:
                                    break;
                            }
                            ActiveSkillSys.foe(tmpAASkilInfo.awakenSkill, targetSlot, ref _log);
                            ActiveSkillSys.TargetAwakenedAttack(tmpAASkilInfo.awakenSkill, targetSlot, ref _log, tmpAASkilInfo.awakenSkill.__n4bf5122f344554c53bde2ebb);
                        }
                    }

                    yield return new WaitForSeconds(0.1f);
                }
            }

            // Dance
            if (m_AwakenedActiveSkillList_danceStepCondition.Count > 0)
            {
                // Polls every 0.1 seconds until every dance slot is both in DODGE and at
                // IDLE_ORIGIN.
                while (true)
                {
                    int slotDancingCount = 0;

                    // 되었다고 판단
                    for (int i = 0; i < m_AwakenedActiveSkillList_danceStepCondition.Count; i++)
                    {
                        AwakenedActiveSkillInfo tmpAASkilInfo = m_AwakenedActiveSkillList_danceStepCondition[i];
                        BattleSquadSlot targetSlot = tmpAASkilInfo.skillSlot;

                        if (targetSlot.status == BattleSquadSlot.STATUS_TYPE.DODGE
                            && targetSlot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN)
                        {
                            slotDancingCount++;
                        }
                    }

                    // 같을 때 끝났다고 판단. 로그 읽기 시작
                    if (slotDancingCount == m_AwakenedActiveSkillList_danceStepCondition.Count)
                    {
                        break;
                    }
                    yield return new WaitForSeconds(0.1f);
                }

                // One ReleaseTurnOrder after the dance wait; this block has no HoldTurnOrder of
                // its own.
                Battle.Instance.ReleaseTurnOrder();
            }

            // SETED is set before the final 0.01-second wait, so for that moment pwi is false
            // while bxi(slot) can still find valentine entries.
            pwf = AWAKENED_SKILL_STATE.SETED;
            yield return new WaitForSeconds(0.01f);
            ClearAwakenedSkillList();
        }
    }


    // Update Log
    // 계약 스킬 로그
    public void bxz()
    {
        // Set Log
        bya();

        // Any previous awakened log is returned by bya first. The pools are static, so taking the
        // log through Battle.Instance.logManager draws from the same BATTLE pool.
        m_awakenedLog = Battle.Instance.logManager.bxi(BattleSquad.USE_TYPE.BATTLE);
        // Set before the coroutine starts, so pwi is already true when StartCoroutine runs the
        // first step.
        pwf = AWAKENED_SKILL_STATE.RUNNING;

        // Stored so AwakaendClear can stop this exact coroutine.
        m_awakenedProc = AwakenedSkillProc(m_awakenedLog);
        Coroutine aasp = Game.instance.StartCoroutine(m_awakenedProc);
    }
    public void bya()
    {
        if (m_awakenedLog != null)
        {
            // Returned and then nulled, so the same log is not returned twice.
            bxi(m_awakenedLog);
            m_awakenedLog = null;
        }
    }


    public void bxv()
    {
        Battle.Instance.HoldTurnOrder();
    }

    public void bxw()
    {
        Battle.Instance.ReleaseTurnOrder();
    }


    public bool req(BattleLog log)
    {
        bool flag = false;

        // True only for AWAKEN logs that have an attacker slot.
        if (log.atk_type == BattleLog.ATTACK_TYPE.AWAKEN)
        {
            if (log.squad_slot != null)
            {
                flag = true;
            }
        }

        return flag;
    }


    // 전체 팀들이 행동 가능한 상태인가
    public bool res()
    {
        bool res = false;
        // True when awakened skills are waiting in the queue that AwakenedSkillProc drains.
        if (Battle.Instance.atb.bhe.Count > 0)
        {
            res = true;
        }
        return res;
    }

    /// <summary>
    /// True only when IsFighting and IsTurnOrderRunning are both true and IsPaused is false.
    /// </summary>
    public bool reu()
    {
        if (Battle.Instance.IsFighting()== false)
        {
            return false;
        }
        if (Battle.Instance.IsTurnOrderRunning() == false)
        {
            return false;
        }
        if (Battle.Instance.IsPaused() == true)
        {
            return false;
        }
            return true;
    }
    // 로그 실행 가능 상태인가.
    public bool rer(BattleLog log)
    {
        // log and its squad_slot must be non-null. The result is false only when the slot is in
        // DODGE and its animation is DANCE, CONFUSION, InCurse or Confused; any other status
        // returns true.
        if (log.squad_slot.status == BattleSquadSlot.STATUS_TYPE.DODGE)
        {
            if (log.squad_slot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.DANCE
                || log.squad_slot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.CONFUSION
                || log.squad_slot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.InCurse
                || log.squad_slot.unitActor.GetCA().AniState == TPOCharAnimation.CHAR_ANI_STATE.Confused)
                return false;
        }
        return true;
    }

    // 패시브 계산
    public void bxx()
    {
        bool _isChet = false;

        // Index 0 walks the hero squad and index 1 the enemy squad, so hero passives apply first.
        for (int unit = 0; unit < 2; unit++)
        {
            BattleSquadSlot[] tmpSlot;
            if (unit == 0)
            {
                tmpSlot = Battle.Instance.heroSquad.squadSlots;
            }
            else
            {
                tmpSlot = Battle.Instance.enemySquad.squadSlots;
            }

            foreach (BattleSquadSlot slot in tmpSlot)
            {
                if (slot.IsSquadSelfAlive == false)
                {
                    continue;   /// 살아있지 않은 녀석은 패스
                }

                // Emptied before each living slot, so no entries carry over from the previous
                // slot.
                BattleDamageInfo.ReturnToPool(m_DamageInfo);

                for (int i = 0; i < slot.m_buff.list.Count; i++)
                {
                    BuffInstance tmpBuff = slot.m_buff.list[i];

                    // 패시브 검색
                    if (!BuffSys.IsPassiveBuff(tmpBuff.m_buff))
                    {
                        continue; // 패시브가 아님
                    }

                    if (tmpBuff.m_duration.enable_buff == false)
                    {
                        continue;
                    }

                    // Only passive buffs whose duration is still enabled reach this point; Logic
                    // fills the scratch list with the damage entries for this buff.
                    ContinuousBuffLogicPattern.Logic(slot, tmpBuff, ref m_DamageInfo);

                    //--사용한 패시브의 남은 수치를 감소 시키는 곳
                    tmpBuff.m_duration.CountDown();

                    BattleDamage tmpDamage = tmpBuff.cxd;
                    tmpDamage.cwk();


                    // Set once any passive has been applied; HoldTurnOrder then runs once after
                    // both squads, not once per buff.
                    _isChet = true;

                    // Entries are added with the buff's caster as source, and the list goes back
                    // to the pool right after.
                    slot.m_damage.AddDamage(false, m_DamageInfo, tmpBuff.m_caster);
                    BattleDamageInfo.ReturnToPool(m_DamageInfo);
                }
            }
        }

        if (_isChet)
        {
            Battle.Instance.HoldTurnOrder();
        }
    }

    // 사용한 패시브 남은 턴 감소
    public void bxy()
    {
        // Same hero-then-enemy walk as bxx, skipping slots that are not alive; spent passives are
        // removed after bxx counted them down.
        for (int unit = 0; unit < 2; unit++)
        {
            BattleSquadSlot[] tmpSlot;
            if (unit == 0)
            {
                tmpSlot = Battle.Instance.heroSquad.squadSlots;
            }
            else
            {
                tmpSlot = Battle.Instance.enemySquad.squadSlots;
            }

            foreach (BattleSquadSlot slot in tmpSlot)
            {
                if (slot.IsSquadSelfAlive == false)
                {
                    continue;   /// 살아있지 않은 녀석은 패스
                }

                slot.m_buff.RemoveSpentPassives();
            }
        }
    }

    // 발동된 액티브 버프 로그 전송
    public void bxm(BattleLog _log)
    {
        // rek runs only when the move type is not the cast value 2, is greater than 0, and the
        // egg-scene flag is on. Example: 1 with the flag on calls rek; 0 or 2 does nothing.
        if (_log.InvokerSkillEffectPattern.__MV_TYPE != (SkillEffect.MOVE_TYPE)2)
        {
            if (_log.InvokerSkillEffectPattern.__MV_TYPE > 0 && m_bEggScene)
            {
                _log.rek();
            }
        }
    }
}
