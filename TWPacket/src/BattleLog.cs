/*
 * Keeps the combat state of one action by one attacking squad slot, and turns that state into the
 * action's movement, camera, highlight and effect playback. A SetAttacker overload first chooses
 * the attacker, the skill and the pattern flag, and LogClear wipes all of it again. SaveStatus
 * expands the skill into atk_targetset, caches that set and returns the range.
 * DifferentiateSkillMove then works out target_pos from the targets.
 * CheckExistCharacterAndPositionSet turns that distance into a per-frame step, which NearPosV uses
 * each frame until the slot arrives. Nearly every member reads AtkSquadSlot without a null check,
 * so an attacker must be set before they run.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using PlayState = BattleLog.PLAY_STATE;
using Proto = GarsaTo;
using SkillScope = GarsaTo.SkillEffect.SCOPE_TYPE;
using TargetList = System.Collections.Generic.Dictionary<long, BattleTargetSquad>;


/// <summary>
/// 유닛이 전투시에 쌓는 로그
/// </summary>
public class BattleLog
{
    /// <summary> 이동이 끝나다고 판단되는 거리 </summary>
    const float MOVE_COMPLETE_DIST = 25.0f;

    /// <summary> 이동 속도 결정값 개수 </summary>
    const int MOVESPD_LINE_NUM = 6;

    /// <summary>
    /// Kind of attack a log performs; within this class atk_type is only ever left at its MELEE
    /// default.
    /// </summary>
    public enum ATTACK_TYPE : int
    {
        /// <summary> 근거리 </summary>
        MELEE	= 0,
        /// <summary> 날아서 </summary>
        ARROW	= 1,
        /// <summary> 날아가기전에 섞임 </summary>
        ARROW_MERGE	= 2,
        /// <summary> 이펙트공격 </summary>
        EFFECT_ATK	= 3,
        /// <summary> 이펙트 대미지 </summary>
        EFFECT_DMG	= 4,
        /// <summary> 대미지 감소 </summary>
        REDUCE_DMG	= 5,
        /// <summary> 각성 스킬 </summary>
        AWAKEN	= 6,
    }

    /// <summary> 게임 진행 변수 </summary>
    public enum PLAY_STATE : int
    {
        /// <summary>
        /// Stages of an action's playback; this class assigns only STATE_NONE (in LogClear) and
        /// STATE_EFFECT_WAIT_DMGWAIT (in the artifact SetAttacker), and any other transitions are
        /// made by callers through the public play_state field.
        /// </summary>
        STATE_NONE = 0,
        /// <summary>
        /// 이펙트가 재생되고 바로 발동
        /// </summary>
        STATE_EFFECT_WAIT,
        /// <summary>
        /// 스킬 발동/발동 끝 까지 기다린다.
        /// </summary>
        STATE_EFFECT_WAIT_SKILLWAIT,
        /// <summary>
        /// 원거리 공격/발동 끝 까지 기다린다
        /// </summary>
        STATE_EFFECT_WAIT_DMGWAIT,
        STATE_ORDER_CURRENT_RANGE,
        STATE_ORDER_TARGET_RETURN,
        /// <summary>
        /// 오프닝 스킬을 위한 타일맵 이동
        /// </summary>
        STATE_OPENSKILL_TILECHANGE_READY,
        /// <summary>
        /// 오프닝 스킬 대기
        /// </summary>
        STATE_OPENSKILL_WAITMSG_READY,
        /// <summary>
        /// 오프닝 스킬 긴급연출 강조 
        /// </summary>
        STATE_OPENSKILL_HIGHINFO,
        /// <summary>
        /// 오프닝 스킬 연출 
        /// </summary>
        STATE_OPENSKILL_PLAY,
        STATE_OPENSKILL_READY,
        STATE_AWAKESKILL_TILECHANGE_READY,
        STATE_AWAKESKILL_WAITMSG_READY,
        STATE_AWAKESKILL_HIGHINFO,
        STATE_AWAKESKILL_READY,
        STATE_AWAKESKILL_PLAY,
        STATE_COMBINATIONSKILL_READY,
        STATE_COMBINATIONSKILL_HIGHINFO_READY,
        STATE_COMBINATIONSKILL_PLAY,
        STATE_COMBINATIONSKILL_HIGHINFO_END,
        STATE_COMBINATIONSKILL_PLAY_SECOND,
        STATE_LEADERSKILL_READY,
        STATE_LEADERSKILL_PLAY,
    };

    /// <summary> 공격방식 </summary>
    public ATTACK_TYPE atk_type = ATTACK_TYPE.MELEE;

    /// <summary> 전투중 플레이 상태 </summary>
    public PLAY_STATE play_state = PLAY_STATE.STATE_NONE;

    /// <summary> 타겟 정보 </summary>
    public BattleTargetSet atk_targetset = new BattleTargetSet();

    /// <summary> 타겟 정보 </summary>
    public BattleTargetSet atk_targetset_cache = new BattleTargetSet();

    /// <summary> 강제이동을 위한 캐시 </summary>
    public int[] skill_move_caches = new int[MOVESPD_LINE_NUM];

    /// <summary> 이동 속도 결정값 (거리,사거리) </summary>
    private static float[] mv_spd_line_dist = 
    {
        0f,			// 기본.
        0.33f,		// 1 ( 1/3 )
        0.6f,		// 2 ( 3/5 )
        1.2f,		// 3 ( 1+1/6 )
        0.1f		// 4
    };

    /// <summary>
    /// World position the attacker's visuals move toward; DifferentiateSkillMove sets it, and SetV,
    /// NearPosV, IsMoveIng and CheckExistCharacterAndPositionSet read it, so it must be computed
    /// before any of them.
    /// </summary>
    private Vector3 target_pos;
    /// <summary>
    /// Per-frame step length for NearPosV, derived in CheckExistCharacterAndPositionSet from the
    /// current distance to target_pos.
    /// </summary>
    private float distance_once_frame;
    /// <summary>
    /// The skill this log plays; it is null after LogClear and after the single-argument
    /// SetAttacker, so the members that read its effect need a SetAttacker that supplies a skill.
    /// </summary>
    public Proto.ActiveSkill PushSkill;	// 어떤 스킬인지
    /// <summary>
    /// Attacking slot; LogClear sets it to null and every SetAttacker overload assigns it.
    /// </summary>
    private BattleSquadSlot AtkSquadSlot;
    /// <summary>
    /// BATTLE or FORCE; TileMap and the three SkillAnimation/camera methods branch on it, and
    /// neither LogClear nor most SetAttacker overloads reset it, so FORCE stays in place until
    /// WarInformation or LogUseTypeWarInformation changes it.
    /// </summary>
    public BattleSquad.USE_TYPE squad_use_type = BattleSquad.USE_TYPE.BATTLE;

    //all_complete_value
    public int BspType = 0;					// 유닛 통상/패턴
    /// <summary>
    /// Reset to 0 by LogClear and by every SetAttacker overload; this class never sets it to any
    /// other value.
    /// </summary>
    public int all_buf_complete_value = 0;	// 통상/패턴에서 모든이펙트가 다 발동되었는지 확인	
    /// <summary>
    /// Reset to 0 together with all_buf_complete_value; the class reads it nowhere.
    /// </summary>
    public int AllPatternTargets = 0;		// 패턴 모든 타겟 수

    /// <summary> GD에 추가 된 새로운 동작 모델을 사용하여 전투 스킬 발동여부의 오차를 해결한다. </summary>
    public List<NordaZa.Tuple<int, bool>> mAllTargets = new List<NordaZa.Tuple<int, bool>>( );
    /// <summary>
    /// GD에 패턴에 어느 진영이 타겟이 되었는지 확인 여부 변수;
    /// </summary>
    public List<int> forcemove_checker = new List<int>();

    /// <summary>
    /// True only after the single-argument SetAttacker; LogClear and every other overload set it
    /// back to false.
    /// </summary>
    public bool reflexMode = false;

    /// <summary>
    /// 리플렉스 타이밍상 when이 ESCAPE일 경우 특수 처리해야 하므로 ..
    /// </summary>
    bool _reflect_escape;
    /// <summary>
    /// Filled in by SaveStatus from PatternSys.GetPatternByteType for the skill effect's pattern
    /// id.
    /// </summary>
    public bool ReflectEscape
    {
        get { return _reflect_escape; }
        set { _reflect_escape = value; }
    }

    /// <summary>
    /// Called by LogClear and by every SetAttacker overload, so each new action starts with an
    /// empty list.
    /// </summary>
    public void AllTargetsClear( )
    {
        mAllTargets.Clear( );
    }

    public void AllTargetsInsert( int index, bool state )
    {
        // Appends without checking for duplicates, so the same index can appear more than once
        // with different states.
        mAllTargets.Add( new NordaZa.Tuple<int, bool>( index, state ) );
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by the caller show up in this log.
    /// </summary>
    public List<NordaZa.Tuple<int, bool>> AllTargets( )
    {
        return mAllTargets;
    }

    public void ForceMoveResetChecker()
    {
        // SaveStatus clears it before expanding the skill, so any entries it holds afterwards were
        // added during that call.
        forcemove_checker.Clear();
    }

    public int ForceMoveCheckerCount()
    {
        return forcemove_checker.Count;
    }

    /// <summary> 삽입 </summary>
    public void ForceMoveCheckerInsert( int checker )
    {
        forcemove_checker.Add( checker );
    }

    public int ForceMoveCheckerGet( int index )
    {
        // An index past the end yields 0 instead of throwing.
        if ( index >= forcemove_checker.Count ) return 0;
        return forcemove_checker[index];
    }

    public int ForceMoveCheckerGetMax()
    {
        // Starts at 0, so an empty list, or one holding only values below 0, yields 0; for
        // example, [2, 5, 3] yields 5.
        int max = 0;
        for ( int i = 0; i < forcemove_checker.Count; ++i )
        {
            int val = forcemove_checker[i];
            if ( val > max ) max = val;
        }
        return max;
    }

    //프로퍼티.-----
    public BattleSquadSlot squad_slot
    {
        get { return AtkSquadSlot; }
    }

    public bool IsSuccessSlot
    {
        // Asks the attacker slot whether PushSkill's effect scope succeeded; it throws when no
        // attacker is set.
        get { return AtkSquadSlot.IsSuccessEffectTargetScope( PushSkill ); }
    }

    public bool IsPatternSkill
    {
        get { return ActiveSkillSys.IsPatternSkill( PushSkill ); }
    }

    /// <summary> 로그가 가진 스킬 </summary>
    public Proto.ActiveSkill CurrentSkill
    {
        get { return PushSkill; }
    }

    /// <summary> 로그가 가진 스킬의 발동 이펙트 패턴 </summary>
    public Proto.SkillEffect InvokerSkillEffectPattern
    {
        // Resolved through ActiveSkillSys on every read, so it changes whenever PushSkill is
        // replaced, for example by btf.
        get { return ActiveSkillSys.GetSkillEffect( PushSkill ); }
    }

    public bool IsSlotEnable
    {
        // Reports the same IsSummoned flag that IsSpawnIng reads.
        get { return AtkSquadSlot.IsSummoned; }
    }

    /// <summary>
    /// 로그가 가진 스킬로 작전 사용을 설정한다.
    /// </summary>
    public void LogUseTypeWarInformation( BattleSquad.USE_TYPE use_type )
    {
        // The chosen type decides which tile map TileMap returns and whether the camera methods
        // run at all.
        this.squad_use_type = use_type;
    }
    /// <summary>
    /// 로그가 가진 스킬로 작전 사용을 설정한다.
    /// </summary>
    public void WarInformation(  )
    {
        this.LogUseTypeWarInformation( BattleSquad.USE_TYPE.BATTLE );
    }
    /// <summary>
    /// 로그가 가진 스킬로 강권 사용을 설정한다.
    /// </summary>
    public void ForcePowerInformation( )
    {
        this.LogUseTypeWarInformation( BattleSquad.USE_TYPE.FORCE );
    }
    /// <summary>
    /// 현재 사용 방식에 맞는 타일맵을 가져온다.
    /// </summary>
    private BattleBundle TileMap
    {
        get
        {
            // A battle log reads the live battle bundle; any other use type reads the bundle of
            // the skill preview popup sub-state.
            if ( this.squad_use_type == BattleSquad.USE_TYPE.BATTLE )
                return Battle.Instance.m_BattleBundle;

            // The result of the `as` cast is used without a check, so a FORCE log needs that
            // preview sub-state to be active.
            SkillPreviewPopupState gso = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI ) as SkillPreviewPopupState;
            return gso.bundle;            
        }
    }


    /// <summary> 타겟팅 초기화 </summary>
    public void LogClear()
    {
        // Both the working and cached target sets are reset, along with BattleTargetSquad's static
        // unaction list and the battle effect handler's execution state, so this clears shared
        // battle state and not just this log's own fields.
        this.atk_targetset.FullReset();
        this.atk_targetset_cache.FullReset();
        
        BattleTargetSquad.ResetUnActionList();
        
        Battle.Instance.m_BattleEffectHandler.ResetEffectExec();
        
        this.AtkSquadSlot = null;
        this.PushSkill = null;
        this.AllPatternTargets = 0;
        this.BspType = 0;
        this.all_buf_complete_value = 0;
        this.reflexMode = false;
        this.ForceMoveResetChecker();
        this.AllTargetsClear();
        // squad_use_type is left unchanged here.
        this.play_state = PLAY_STATE.STATE_NONE;
    }

    /// <summary>
    /// 컨텀 벨라드용...일단 보류
    /// </summary>
    /// <param name="skillBy">스킬쓴 유닛의 스쿼드 슬릇</param>
    /// <param name="Skill">쓴 스킬</param>
    public void SetAttacker( BattleSquadSlot skillBy, Proto.ActiveSkill Skill )
    {
        // Standard skill use: the skill is expanded against the attacking slot itself, and
        // ExpandMergePushSkill receives this log by ref so that it can fill in its target data.
        this.AtkSquadSlot = skillBy;
        this.PushSkill = Skill;
        this.AllPatternTargets = 0;
        this.BspType = 0;
        this.all_buf_complete_value = 0;
        this.AllTargetsClear();

        BattleLog log = this;
        // Runs after AllTargetsClear so that whatever it adds to mAllTargets belongs to this
        // action.
        ActiveSkillSys.ExpandMergePushSkill( this.PushSkill, skillBy, ref log ); //확장 스킬 처리
        this.reflexMode = false;
    }

    /// <summary>
    /// 여신의 주술 리플렉스용 공격자 셋팅
    /// </summary>
    public void SetAttacker( BattleSquadSlot curAtker, BattleSquadSlot beforeAtker )
    {
        // Reflex setup: the current attacker's passive skill serves as the log's skill, but the
        // expansion runs against the previous attacker, so the targets come from that attacker's
        // action.
        this.AtkSquadSlot = curAtker;
        this.PushSkill = curAtker.exbat.pass_skill; // 이건 구별을위한 임시키
        this.AllPatternTargets = 0;
        this.BspType = 0;
        this.all_buf_complete_value = 0;
        this.AllTargetsClear();

        BattleLog log = this;
        ActiveSkillSys.ExpandMergePushSkill( beforeAtker, ref log );
        this.reflexMode = false;
    }
    
    /// <summary>
    /// 리플렉스 로그 재생용
    /// </summary>
    /// <param name="skillBy">스킬쓴 유닛의 스쿼드 슬릇</param>
    /// <param name="atk_targetset">복사할 타겟 정보</param>
    public void SetAttacker( BattleSquadSlot skillBy, BattleTargetSet atk_targetset )
    {
        // Replay of a recorded reflex: BspType is set to 1, so IsPattern reports true for this
        // log.
        this.AtkSquadSlot = skillBy;
        // A recorded invocation selects the trigger skill by triggerSkillId; otherwise the passive skill
        // serves as a marker. The target set is copied in rather than built by the expand-merge
        // step.
        if ( atk_targetset.sa_invocation != null )
        {
            PushSkill = skillBy.exbat.GetTrigger( atk_targetset.sa_invocation.triggerSkillId );
        }
        else
        {
            this.PushSkill = skillBy.exbat.pass_skill; // 이건 구별을위한 임시키
        }
        this.AllPatternTargets = 0;
        // 1 marks a replayed reflex log; IsPattern therefore returns true, and the camera shots
        // for ranged moves switch to the BUFF animations.
        this.BspType = 1;
        this.all_buf_complete_value = 0;
        var log = this;
        // The caller's set is copied into atk_targetset rather than shared, so later changes to
        // either set do not affect the other.
        log.atk_targetset.CopyFrom( atk_targetset );
        this.AllTargetsClear();
        this.reflexMode = false;
    }
    
    /// <summary>
    /// 라이징 어스용 공격자 셋팅.
    /// </summary>
    public void SetAttacker_Dummy( BattleSquadSlot _attacker, Proto.ActiveSkill skill )
    {
        // Same as the standard overload except that BspType is set to 2, so IsPattern reports
        // true.
        this.AtkSquadSlot = _attacker;
        this.PushSkill = skill;
        this.AllPatternTargets = 0;
        this.BspType = 2;
        this.all_buf_complete_value = 0;
        this.AllTargetsClear();

        BattleLog log = this;
        ActiveSkillSys.ExpandMergePushSkill( this.PushSkill, this.AtkSquadSlot, ref log );
        this.reflexMode = false;
    }
    
    /// <summary>
    /// 아티팩트 이펙트 로그용
    /// </summary>
    public void SetAttacker( BattleSquadSlot curAtker, BattleSquadSlot beforeAtker, Proto.ActiveSkill skill )
    {
        // Artifact effect: the given skill is expanded against the previous attacker, the current
        // slot is recorded as the attacker, and play_state jumps straight to
        // STATE_EFFECT_WAIT_DMGWAIT.
        this.AtkSquadSlot = curAtker;
        this.PushSkill = skill;
        this.AllPatternTargets = 0;
        this.BspType = 0;
        this.all_buf_complete_value = 0;
        this.AllTargetsClear();

        BattleLog log = this;
        ActiveSkillSys.ExpandMergePushSkill( skill, beforeAtker, ref log );
        this.reflexMode = false;
        this.play_state = PLAY_STATE.STATE_EFFECT_WAIT_DMGWAIT;
    }
    
    /// <summary>
    /// 컨텀 벨라드용...일단 보류
    /// </summary>
    /// <param name="skillBy">스킬쓴 유닛의 스쿼드 슬릇</param>
    public void SetAttacker( BattleSquadSlot skillBy )
    {
        // No skill is set, the log is switched to FORCE use and reflexMode is turned on, so
        // InvokerSkillEffectPattern and the camera methods should not be relied on until a skill
        // is supplied.
        this.AtkSquadSlot = skillBy;
        this.PushSkill = null;
        this.AllPatternTargets = 0;
        this.BspType = 0;
        this.all_buf_complete_value = 0;
        this.AllTargetsClear();

        this.ForcePowerInformation( );

        this.reflexMode = true;
    }

    /// <summary>
    /// 슬릇 비주얼 되돌리기용 트윈    /// </summary>
    public void ReturnV()
    {
        // Moves the effect font and the HUD back toward their slot-local origin at 5000 units per
        // second, scaled by the average frame time, so it has to be called every frame until
        // IsCharacterReturn reports false.
        AtkSquadSlot.effctFont.gameObject.transform.localPosition = Vector3.MoveTowards( AtkSquadSlot.effctFont.gameObject.transform.localPosition, Vector3.zero, 5000f * Game.avgFrameTime );
        this.AtkSquadSlot.HUDStatus.transform.localPosition = Vector3.MoveTowards( this.AtkSquadSlot.HUDStatus.transform.localPosition, Vector3.zero, 5000f * Game.avgFrameTime );
        
    }
    
    /// <summary>
    /// 슬릇 비주얼 슬릇과 위치 일치시키기용 트윈
    /// </summary>
    public void SetV()
    {
        // Moves both visuals toward target_pos in world space at 2500 units per second, half the
        // speed of ReturnV.
        this.AtkSquadSlot.effctFont.gameObject.transform.position = Vector3.MoveTowards( this.AtkSquadSlot.effctFont.gameObject.transform.position, target_pos, 2500f * Game.avgFrameTime );
        this.AtkSquadSlot.HUDStatus.transform.position = Vector3.MoveTowards( this.AtkSquadSlot.HUDStatus.transform.position, target_pos, 2500f * Game.avgFrameTime );
    }

    /// <summary>
    /// 지정된 기본 이동 위치를 설정한다.
    /// </summary>
    public void CheckExistCharacterAndPositionSet()
    {
        // The step is sized to the distance remaining at the moment of this call, so it must run
        // after DifferentiateSkillMove has set target_pos and before NearPosV starts moving.
        float dist = (AtkSquadSlot.effctFont.gameObject.transform.position - target_pos).magnitude;
        float default_dist = 0;
        int SkillMv = PushSkill.__NEW_mv_spd.SecretKey;
        // Speed codes of 5 or more fall back to entry 0 of mv_spd_line_dist, since the table has
        // five entries (indices 0 to 4).
        if ( SkillMv >= 5 )
            SkillMv = 0;
        default_dist = mv_spd_line_dist[SkillMv];
        // Because the step is distance / line value × frame time, the trip takes about line-value
        // seconds whatever the distance: with code 1 (0.33) and a distance of 330, the step is
        // 1000 × avgFrameTime, so the move takes about 0.33 s, while code 3 (1.2) stretches it to
        // about 1.2 s.
        distance_once_frame = dist / default_dist * Game.avgFrameTime;

        // Makes sure the character's animation object carries an AniEvent component, adding one if
        // it is missing.
        AniEvent ae = AtkSquadSlot.unitActor.GetCA().gameObject.transform.GetComponent<AniEvent>();
        if ( ae == null )
            ae = AtkSquadSlot.unitActor.GetCA().gameObject.AddComponent<AniEvent>();
    }

    /// <summary>
    /// 공격한다고 했을때 유닛 위치가 타겟 쪽으로 다가가게. 비주얼적인 처리.
    /// </summary>
    /// <returns>이미 충분하게 가까이 갔다면 true.</returns>
    public bool NearPosV()
    {
        Vector3 crt_pos = AtkSquadSlot.effctFont.gameObject.transform.position;
        Vector3 dest_pos = target_pos;

        // MoveTowards never overshoots, so once the remaining distance is no more than one step
        // the visuals land exactly on target_pos.
        AtkSquadSlot.effctFont.gameObject.transform.position = Vector3.MoveTowards( crt_pos, dest_pos, distance_once_frame );
        AtkSquadSlot.HUDStatus.transform.position = Vector3.MoveTowards( AtkSquadSlot.HUDStatus.transform.position, dest_pos, distance_once_frame );

        float dist = Vector3.Distance( AtkSquadSlot.effctFont.gameObject.transform.position, dest_pos );

        // Reports arrival only when the distance is exactly zero, unlike IsMoveIng, which treats
        // anything within MOVE_COMPLETE_DIST (25) as arrived.
        if ( dist <= 0f )
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// 스폰 중인지
    /// </summary>
    public bool IsSpawnIng
    {
        get
        {
            // Returns the slot's IsSummoned flag, exactly as IsSlotEnable does.
            if ( AtkSquadSlot.IsSummoned )
                return true;

            return false;
        }
    }

    public bool IsCharacterPositionSet
    {
        get
        {
            // Checks only the local x offset, so a visual that is 20 units off in x but far off in
            // y still counts as in position.
            if ( Mathf.Abs( AtkSquadSlot.effctFont.gameObject.transform.localPosition.x ) < MOVE_COMPLETE_DIST )
                return true;

            return false;
        }
    }

    /// <summary>
    /// 대상 좌표로 아직 이동 중인가?
    /// </summary>
    public bool IsMoveIng
    {
        get
        {
            //도착지점과 현재위치가 일정 거리 이상인경우
            if ( Vector3.Distance( AtkSquadSlot.effctFont.gameObject.transform.position, target_pos ) > MOVE_COMPLETE_DIST )
                return true;

            return false;
        }
    }
    public bool CheckTargetingExisted()
    {
        BattleTargetSquad target = atk_targetset.FirstTarget;

        // Targeting counts as present if there is at least one position entry, or otherwise if
        // FirstTarget is not null.
        if ( atk_targetset.m_listPosition.Count == 0 )
        {
            if ( target == null ) // 타겟이 없다면
                return false;
        }

        return true; //존재한다.
    }

    /// <summary>
    /// 전투에서 사용할 이동에 관련된 정보를 설정한다.
    /// </summary>
    public void DifferentiateSkillMove( Proto.SkillEffect.MOVE_TYPE move_type, bool LargerThanDistRange )
    {
        Vector3[] vec = TileMap.GetSquadPosition();
        int move_pos = 0;
        int ypos_frm_0 = 0;
        int target_index = -1;
        bool isEnemy = true;
        int moveDirectionValue;
        // Horizontal gap kept from the target's visual: 110 when the skill reaches beyond its
        // range, 80 otherwise (rek always uses 80).
        if ( LargerThanDistRange ) moveDirectionValue = 110;
        else moveDirectionValue = 80;

        BattleTargetSquad tg_squad = atk_targetset.FirstTarget;

        // Without seeds the target falls back from main_target to second_target and throws if both
        // are null. isEnemy then comes from the target type, not from the squad side.
        if ( atk_targetset.m_listPosition.Count == 0 )
        {
            // Without position entries, FirstTarget falls back to second_target and an exception
            // is thrown if both are null; isEnemy then comes from the target's TARGET_TYPE and not
            // from the squad's side.
            if ( tg_squad == null )
            {
                tg_squad = atk_targetset.second_target;
                if ( tg_squad == null )
                    throw new System.Exception();
            }
            isEnemy = (tg_squad.m_targetType == BattleTargetSquad.TARGET_TYPE.ENEMY) ? (true) : (false);
            target_index = tg_squad.GetAttachSquadIndex();
        }
        else
        {
            var target = atk_targetset.m_listPosition[0];
            var target_squad = target.BattleSquad;
            isEnemy = (target_squad.teamType == BattleSquad.TYPE.ENEMY) ? true : false;
            // With position entries, only the first one is used, and the side comes from that
            // squad's teamType.
            target_index = target.BattleSquadPosition;
            
            // For IDX_1 and IDX_8 with a position target, the gap is always added in +x whatever
            // the attacker's team, and the method returns before the switch.
            if ( move_type == Proto.SkillEffect.MOVE_TYPE.IDX_1 || move_type == Proto.SkillEffect.MOVE_TYPE.IDX_8 )
            {
                var target_objs = target_squad.Function_GameObject(target_index);
                target_pos = new Vector3(target_objs.transform.position.x + moveDirectionValue, target_objs.transform.position.y, target_objs.transform.position.z); // 유닛 안겹치게 하려고 넣음
                AtkSquadSlot.TargetPosReset(); // 리셋
                return;
            }
        }

        switch ( move_type ) // 스킬 연출 관련임
        {
            // Charges the slot attached to the target: on the same side the attacker takes its
            // exact position, otherwise a HERO stops moveDirectionValue to the +x side and any
            // other team to the -x side.
            case Proto.SkillEffect.MOVE_TYPE.IDX_1:
            // 정면에 있는 놈한테 차징
            BattleSquadSlot FrontSlot = null;

            FrontSlot = tg_squad.GetAttachSquadInfo();

            Vector3 tg_Vec = FrontSlot.effctFont.gameObject.transform.position;
            if ( AtkSquadSlot.IsSideState( FrontSlot ) )
                target_pos = new Vector3( tg_Vec.x, tg_Vec.y, tg_Vec.z );
            else
            {
                if ( AtkSquadSlot.teamType == BattleSquad.TYPE.HERO )
                    target_pos = new Vector3( tg_Vec.x + moveDirectionValue, tg_Vec.y, tg_Vec.z );
                else
                    target_pos = new Vector3( tg_Vec.x - moveDirectionValue, tg_Vec.y, tg_Vec.z );
            }
            AtkSquadSlot.TargetPosReset();
            break;

            // The column within the row is target_index % 3; for example, target_index 5 gives 2,
            // and an enemy target adds 3 to give position 5, while a friendly target keeps 2.
            case Proto.SkillEffect.MOVE_TYPE.IDX_3:
            // 내 앞열에서 같은 열 찾음.
            ypos_frm_0 = target_index % 3;
            if ( !isEnemy ) move_pos = ypos_frm_0;
            else move_pos = ypos_frm_0 + 3;
            break;

            // A fixed position: 1 for a friendly target, 4 for an enemy one.
            case Proto.SkillEffect.MOVE_TYPE.IDX_4:
            // 내 앞열
            move_pos = 1;
            if ( isEnemy ) move_pos += 3;
            break;

            // The mirror of IDX_3: the +3 goes to friendly targets instead, so target_index 5 on a
            // friendly target gives 5 and on an enemy target gives 2.
            case Proto.SkillEffect.MOVE_TYPE.IDX_5:
            // 내 뒷열에서 같은열 찾음.
            ypos_frm_0 = target_index % 3;
            if ( !isEnemy ) move_pos = ypos_frm_0 + 3;
            else move_pos = ypos_frm_0;
            break;

            // The mirror of IDX_4: 4 for a friendly target, 1 for an enemy one.
            case Proto.SkillEffect.MOVE_TYPE.IDX_6:
            // 내 뒷열.
            move_pos = 4;
            if ( isEnemy ) move_pos -= 3;
            break;

            // Ignores the chosen target and aims at position object 4 of the attacker's enemy
            // squad, offset by the gap according to the attacker's team.
            case Proto.SkillEffect.MOVE_TYPE.IDX_7:
            // 정면에 있는놈 뒤뒤로.
            BattleSquad TargetedSide = AtkSquadSlot.GetEnemySquad();
            GameObject t_Target = TargetedSide.Function_GameObject(4);
            tg_Vec = t_Target.transform.position;
            if ( AtkSquadSlot.teamType == BattleSquad.TYPE.HERO )
                target_pos = new Vector3( tg_Vec.x + moveDirectionValue, tg_Vec.y, tg_Vec.z );
            else
                target_pos = new Vector3( tg_Vec.x - moveDirectionValue, tg_Vec.y, tg_Vec.z );
            AtkSquadSlot.TargetPosReset();
            break;

            // The target slot's squad index divided by MEMBER_SLOT_COUNT picks 1, 4 or 7 from
            // AdjacentPosList, so that quotient must be 0, 1 or 2; the offset then follows the
            // attacker's team as in IDX_7.
            case Proto.SkillEffect.MOVE_TYPE.IDX_8:
            // 내 열에 인접한 후열 후방에 위치
            int[] AdjacentPosList = { 1, 4, 7 };
            BattleSquadSlot target_slot = tg_squad.GetAttachSquadInfo();
            int target_iqScrIdx = target_slot.GetSquadIndex();
            BattleSquad parent = target_slot.GetMyBattleSquad();
            int target_pr_idx = target_iqScrIdx / BattleSquad.MEMBER_SLOT_COUNT;
            t_Target = parent.Function_GameObject( AdjacentPosList[target_pr_idx] );
            tg_Vec = t_Target.transform.position;
            if ( AtkSquadSlot.teamType == BattleSquad.TYPE.HERO )
                target_pos = new Vector3( tg_Vec.x + moveDirectionValue, tg_Vec.y, tg_Vec.z );
            else
                target_pos = new Vector3( tg_Vec.x - moveDirectionValue, tg_Vec.y, tg_Vec.z );
            AtkSquadSlot.TargetPosReset();
            break;
        }

        // For IDX_3 to IDX_6 the chosen index is looked up in the tile map's squad position table
        // and shifted by the m_Back object's position; IDX_2 and other move types leave target_pos
        // as it was.
        if ( move_type >= Proto.SkillEffect.MOVE_TYPE.IDX_3 && move_type <= Proto.SkillEffect.MOVE_TYPE.IDX_6 ) //강제이동등의 계산
        {
            var target_merge_pos = vec[move_pos] + TileMap.m_Back.transform.position;
            target_pos = new Vector3(target_merge_pos.x, target_merge_pos.y, target_merge_pos.z);
            AtkSquadSlot.TargetPosReset();
        }
    }
    
    /// <summary>
    /// 슬룻 비주얼이 아직 원래 위치로 돌아가는 중인지
    /// </summary>   
    public bool IsCharacterReturn
    {
        get
        {
            // This getter has side effects: once the visual is within 25 units of its local origin
            // it snaps it to zero, plays animation clip 1, and returns false.
            if ( Vector3.Distance( AtkSquadSlot.effctFont.gameObject.transform.localPosition, Vector3.zero ) > MOVE_COMPLETE_DIST )
                return true;
            else
            {
                AtkSquadSlot.effctFont.gameObject.transform.localPosition = Vector3.zero;
                TPOCharAnimation animator = AtkSquadSlot.unitActor.GetCA();
                bool result = animator.gameObject.animation.Play( TPOCharAnimation.charAniClipName[1] );
                return false;
            }
        }
    }

    /// <summary>
    /// 공격이냐 버프냐 
    /// </summary>
    public bool IsPattern
    {
        get
        {
            // Any nonzero BspType counts as a pattern, which includes replayed reflex logs (1) and
            // dummy logs (2).
            if ( BspType != 0 ) return true;
            else return false;
        }
    }

    public void ShowEffect()
    {
        // Plays the skill's effectA pattern on the attacker's own slot, and throws when no
        // attacker is set.
        var staticSkill = PushSkill;
        var skillEffect = ActiveSkillSys.GetSkillEffect( staticSkill );

        if ( AtkSquadSlot != null )
        {
            GameObject atk = AtkSquadSlot.GetSlotChildByFormat( BattleBundle.EF_CATEGORY.A, skillEffect.effectA );
            BattleEffectHandler BEH = atk.GetComponent<BattleEffectHandler>();
            BEH.EffectStart( skillEffect.__NEW_PATTERN_ID.SecretKey, null );
        }
        else
            throw new System.Exception();
    }

    /// <summary>
    /// An awakened skill lands through this log: it becomes the log's skill, and its hit effect
    /// plays on the targets already set when the log has an attacker.
    /// </summary>
    public void btf( Proto.ActiveSkill skill )
    {
        this.PushSkill = skill;
        // The hit effect plays only when an attacker is set, the skill has an effect, and at least
        // one target squad is present; otherwise the skill is only stored.
        if ( AtkSquadSlot != null && ActiveSkillSys.GetSkillEffect( skill ) != null && atk_targetset.m_dicTargetSquad.Count > 0 )
            ShowHitEffect();
    }

    /// <summary> 발동된 스킬의 이동 정보를 설정한다 (the invoked skill's move, within its range). </summary>
    public void rek()
    {
        // Always uses the within-range gap of 80 for the move.
        DifferentiateSkillMove( InvokerSkillEffectPattern.__MV_TYPE, false );
    }

    /// <summary> 반격 외침을 표시한다. </summary>
    public void ShowCounterAttack()
    {
        // Units set to shout show a localized shout; all others show effect font IDX_26 on their
        // own slot.
        if ( AtkSquadSlot.exbat.shout_info.__USE_SHOUT )
            Battle.Instance.ShowShout( false, LocalizedText.GetText( "BattleLog_ShoutCounterAttack" ) );
        else
        {
            BSUIInfo ui_info = AtkSquadSlot.effctFont;
            ui_info.AddEffectFont( Proto.SkillInvocationProtocal.InvocationType.IDX_26 );
        }
    }

    /// <summary> 외침으로 표시하는 유닛인지 </summary>
    public bool IsShout()
    {
        if ( AtkSquadSlot.exbat.shout_info.__USE_SHOUT )
            return true;

        return false;
    }

    /// <summary> 시전 연출 크기 조절 </summary>
    public void PlayCastScale()
    {
        UnitActor actor = AtkSquadSlot.unitActor;
        // A missing actor throws, while a missing TPOCharAnimation is silently skipped.
        if ( actor == null )
            throw new UnityException();

        TPOCharAnimation animator = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
        if ( animator != null )
        {
            animator.AniState = TPOCharAnimation.CHAR_ANI_STATE.CAST;
            animator.PlayCastScale( actor );
        }
    }

    /// <summary> 시전 연출 크기 되돌리기 </summary>
    public void PlayReturnScale()
    {
        // Undoes PlayCastScale: the state goes back to IDLE_ORIGIN before the scale is returned.
        UnitActor actor = AtkSquadSlot.unitActor;
        if ( actor == null )
            throw new UnityException();

        TPOCharAnimation animator = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
        if ( animator != null )
        {
            animator.AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
            animator.PlayReturnScale( actor );
        }
    }

    /// <summary> 스킬 시전 표시 </summary>
    public void ShowSkillCast()
    {
        Proto.ActiveSkill skill = CurrentSkill;
        // Nothing happens, not even OnSkillCast, when there is no attacker or the slot has no
        // skill cast object.
        if ( AtkSquadSlot == null )
            return;

        if ( AtkSquadSlot.skill_cast_obj == null )
            return;

        // The shout path shows only the skill name; the cast scale, direction camera and READY
        // camera shot run only on the non-shout path.
        if ( AtkSquadSlot.exbat.shout_info.__USE_SHOUT )
            Battle.Instance.ShowShout( false, skill.__NAME );
        else
        {
            BSUIInfo ui_info = AtkSquadSlot.effctFont;
            GameObject cast_obj = ui_info.SkillCastHide( false, skill.__NAME );
            PlayCastScale();
            SetCameraRestoreOfSkill();
            SkillAnimation1();
        }

        // Notifies the battle for both the shout and the non-shout path.
        if ( AtkSquadSlot != null )
            Battle.Instance.OnSkillCast( AtkSquadSlot );
    }

    /// <summary> 타겟에 피격 이펙트를 표시한다. </summary>
    public void ShowHitEffect()
    {
        Proto.ActiveSkill skill = CurrentSkill;
        Proto.SkillEffect skillEffect = InvokerSkillEffectPattern;
        BattleTargetSet targetset = atk_targetset;

        SkillScope scope = ActiveSkillSys.GetSkillEffect( skill ).__SCOPE_TYPE;
        // Scope IDX_1 plays the hit effect on each target slot, while scope IDX_2 plays it once at
        // the first position; any other scope plays nothing.
        if ( scope == SkillScope.IDX_1 )
        {
            foreach ( var target in targetset.m_dicTargetSquad )
            {
                BattleSquadSlot target_slot = target.Value.GetAttachSquadInfo();
                // For pattern id 101113 only, targets whose fightto_index is missing from
                // hit_slots are skipped; the exception below is thrown when the attacker is unset
                // or a target has no attached slot.
                if ( target_slot != null && skill.__NEW_PATTERN_ID.SecretKey == 101113 &&
                    targetset.hit_slots.Find( slot => slot.fightto_index == target_slot.fightto_index ) == null )
                    continue;

                if ( AtkSquadSlot != null && target_slot != null )
                {
                    GameObject slot_obj = target_slot.GetSlotObject();
                    GameObject effect_obj = target_slot.GetSlotChildByFormat( BattleBundle.EF_CATEGORY.M, skillEffect.__HIT_EFFECT_ID );
                    effect_obj.transform.position = slot_obj.transform.position;
                    BattleEffectHandler BEH = effect_obj.GetComponent<BattleEffectHandler>();
                    BEH.EffectStart( skillEffect.__HIT_PATTERN_ID, null );
                }
                else
                    throw new System.Exception();
            }
        }
        else if ( scope == SkillScope.IDX_2 )
        {
            // The effect object belongs to the squad's slot at index 0, but it is moved to the
            // position object of the first target entry, so that entry must exist.
            BattleSquadPos target = targetset.m_listPosition[0];
            BattleSquad target_squad = target.BattleSquad;
            GameObject slot_obj = target_squad.Function_GameObject( target.BattleSquadPosition );
            BattleSquadSlot first_slot = target_squad.GetBattleSquadSlotSearchIndex( 0 );
            if ( AtkSquadSlot != null && first_slot != null )
            {
                GameObject effect_obj = first_slot.GetSlotChildByFormat( BattleBundle.EF_CATEGORY.M, skillEffect.__HIT_EFFECT_ID );
                effect_obj.transform.position = slot_obj.transform.position;
                BattleEffectHandler BEH = effect_obj.GetComponent<BattleEffectHandler>();
                BEH.EffectStart( skillEffect.__HIT_PATTERN_ID, null );
            }
            else
                throw new System.Exception();
        }
    }

    /// <summary> 메인 타일을 표시한다. </summary>
    public void PlayMainTileSetColor()
    {
        int num;

        // Dead enemy slots other than the attacker are darkened and their panels hidden; dead
        // friendly slots are darkened without that exception.
        BattleSquad s_enemy = AtkSquadSlot.GetEnemySquad();
        num = s_enemy.IsPossibleNumber;
        for ( int i = 0; i < num; i++ )
        {
            BattleSquadSlot temp = s_enemy.GetBattleSquadSlotSearchIndex( i );
            if ( temp.IsDead )
            {
                if ( AtkSquadSlot != temp )
                {
                    temp.unitActor.GetCA().SetDarkColor();
                    temp.StatePanelSet( false, false );
                }
            }
        }

        BattleSquad s_friendly = AtkSquadSlot.GetMyBattleSquad();
        num = s_friendly.IsPossibleNumber;
        for ( int i = 0; i < num; i++ )
        {
            BattleSquadSlot temp = s_friendly.GetBattleSquadSlotSearchIndex( i );
            if ( temp.IsDead )
            {
                temp.unitActor.GetCA().SetDarkColor();
                temp.StatePanelSet( false, false );
            }
        }
        
        // Each target is then re-shown; for a class-changed target, its reflex slot is re-shown
        // too when it sits at a different squad index and is still alive.
        foreach ( var target in atk_targetset.m_dicTargetSquad )
        {
            BattleTargetSquad squad = target.Value;
            BattleSquadSlot target_slot = squad.GetAttachSquadInfo();
            if ( target_slot != null )
            {
                if ( target_slot.IsClassChange )
                {
                    BattleSquadSlot target_refliex_slot = ActiveSkillSys.GetReflexSlot( target_slot );

                    if ( target_refliex_slot != null )
                    {
                        if ( target_slot.GetSquadIndex() != target_refliex_slot.GetSquadIndex() )
                        {
                            if ( target_refliex_slot.IsDead == false )
                            {
                                target_refliex_slot.TargetRefSlotVisualizeReset();
                                target_refliex_slot.StatePanelSet( true, false );
                            }
                        }
                    }
                }
                target_slot.TargetRefSlotVisualizeReset();
                target_slot.StatePanelSet( true, false );
            }
        }
    }

    /// <summary>
    /// The reverse of the dead-slot part of PlayMainTileSetColor: dead slots get their original
    /// color back and their panels shown again, while target slots are left alone.
    /// </summary>
    public void ResetDeadTileColor()
    {
        int num;

        BattleSquad s_enemy = AtkSquadSlot.GetEnemySquad();
        num = s_enemy.IsPossibleNumber;
        for ( int i = 0; i < num; i++ )
        {
            BattleSquadSlot temp = s_enemy.GetBattleSquadSlotSearchIndex( i );
            if ( temp.IsDead )
            {
                if ( AtkSquadSlot != temp )
                {
                    temp.unitActor.GetCA().SetOriginColor();
                    temp.StatePanelSet( true, false );
                }
            }
        }

        BattleSquad s_friendly = AtkSquadSlot.GetMyBattleSquad();
        num = s_friendly.IsPossibleNumber;
        for ( int i = 0; i < num; i++ )
        {
            BattleSquadSlot temp = s_friendly.GetBattleSquadSlotSearchIndex( i );
            if ( temp.IsDead )
            {
                temp.unitActor.GetCA().SetOriginColor();
                temp.StatePanelSet( true, false );
            }
        }
    }

    public void SetCameraRestoreOfSkill()
    {
        // FORCE logs leave the cameras unchanged, and so do SkillAnimation1, SkillAnimation2 and
        // SkillAnimation3.
        if ( this.squad_use_type == BattleSquad.USE_TYPE.FORCE )
            return;

        GameObject directionCam;
        // OWNER 0 uses the party camera factory, and any other owner uses the enemy one.
        if ( AtkSquadSlot.OWNER == 0 ) directionCam = Battle.Instance.m_PartyCamFactory;
        else directionCam = Battle.Instance.m_EnemyCamFactory;
        CameraConfig.Instance.DirectionCamSetActive( true, directionCam );
        CameraConfig.Instance.FieldCamSetActive( false );
    }

    public void SkillAnimation1( )
    {
        if ( this.squad_use_type == BattleSquad.USE_TYPE.FORCE )
            return;

        CameraConfig.CAMERA_ANI ani;

        // Picks the READY shot: a ranged move (IDX_2) gets RANGE, or BUFF when IsPattern is true,
        // and every other move type gets MELEE, with HERO or ENEMY chosen from the owner.
        if ( AtkSquadSlot.OWNER == 0 )
        {
            // 아군
            if ( this.InvokerSkillEffectPattern.__MV_TYPE == Proto.SkillEffect.MOVE_TYPE.IDX_2 ) // 원거리
            {
                if ( !IsPattern )
                    ani = CameraConfig.CAMERA_ANI.HERO_RANGE_READY;
                else
                    ani = CameraConfig.CAMERA_ANI.HERO_BUFF_READY;
            }
            else // 근거리
                ani = CameraConfig.CAMERA_ANI.HERO_MELEE_READY;
        }
        else
        {
            // 적
            if ( this.InvokerSkillEffectPattern.__MV_TYPE == Proto.SkillEffect.MOVE_TYPE.IDX_2 ) // 원거리
            {
                if ( !IsPattern )
                    ani = CameraConfig.CAMERA_ANI.ENEMY_RANGE_READY;
                else
                    ani = CameraConfig.CAMERA_ANI.ENEMY_BUFF_READY;
            }
            else // 근거리
                ani = CameraConfig.CAMERA_ANI.ENEMY_MELEE_READY;
        }
        CameraConfig.Instance.DirectionCamAnimationPlay( ani );
    }

    /// <summary>
    /// Same choice as SkillAnimation1, but with the CASTING shots.
    /// </summary>
    public void SkillAnimation2()
    {
        if ( this.squad_use_type == BattleSquad.USE_TYPE.FORCE )
            return;

        CameraConfig.CAMERA_ANI ani;
        if ( AtkSquadSlot.OWNER == 0 )
        {
            // 아군
            if ( this.InvokerSkillEffectPattern.__MV_TYPE == Proto.SkillEffect.MOVE_TYPE.IDX_2 ) // 원거리
            {
                if ( !IsPattern )
                    ani = CameraConfig.CAMERA_ANI.HERO_RANGE_CASTING;
                else
                    ani = CameraConfig.CAMERA_ANI.HERO_BUFF_CASTING;
            }
            else // 근거리
                ani = CameraConfig.CAMERA_ANI.HERO_MELEE_CASTING;
        }
        else
        {
            // 적
            if ( this.InvokerSkillEffectPattern.__MV_TYPE == Proto.SkillEffect.MOVE_TYPE.IDX_2 ) // 원거리
            {
                if ( !IsPattern )
                    ani = CameraConfig.CAMERA_ANI.ENEMY_RANGE_CASTING;
                else
                    ani = CameraConfig.CAMERA_ANI.ENEMY_BUFF_CASTING;
            }
            else // 근거리
                ani = CameraConfig.CAMERA_ANI.ENEMY_MELEE_CASTING;
        }
        CameraConfig.Instance.DirectionCamAnimationPlay( ani );
    }

    /// <summary>
    /// Ends the sequence begun by SetCameraRestoreOfSkill by turning the field camera back on and
    /// the direction camera off.
    /// </summary>
    public void SkillAnimation3()
    {
        if ( this.squad_use_type == BattleSquad.USE_TYPE.FORCE )
            return;

        // 필드 카메라 컨트롤
        CameraConfig.Instance.FieldCamSetActive( true );
        CameraConfig.Instance.DirectionCamSetActive( false, null );
    }

    // 이펙트 렌더큐 조작용.
    public void PlayEffectUIRendererOrder( Proto.SkillInvocationProtocal.Timing timing )
    {
        // Scans MEMBER_SLOT_COUNT × FORMATION_TYPE_COUNT slots on each side, skipping null slots
        // and null squads, and passes the timing on to every slot that is currently invoking a
        // skill.
        BattleSquad squadp = AtkSquadSlot.GetMyBattleSquad();
        BattleSquad squad = AtkSquadSlot.GetEnemySquad();
        if ( squadp != null )
        {
            for ( int i = 0; i < BattleSquad.MEMBER_SLOT_COUNT * BattleSquad.FORMATION_TYPE_COUNT; ++i )
            {
                BattleSquadSlot slot = squadp.GetBattleSquadSlotSearchIndex( i );
                if ( slot != null )
                    if ( slot.IsSkillInvocate )
                        slot.effctFont.SetPlayEffectFont( timing );
            }
        }
        if ( squad != null )
        {
            for ( int i = 0; i < BattleSquad.MEMBER_SLOT_COUNT * BattleSquad.FORMATION_TYPE_COUNT; ++i )
            {
                BattleSquadSlot slot = squad.GetBattleSquadSlotSearchIndex( i );
                if ( slot != null )
                    if ( slot.IsSkillInvocate )
                        slot.effctFont.SetPlayEffectFont( timing );
            }
        }
    }

    /// <summary>
    /// 스킬 셋팅 라스트 
    /// </summary>
    public int SaveStatus()
    {
        // Clearing the checker first means the range chosen below reflects only this expansion.
        this.ForceMoveResetChecker();
        BattleLog log = this;
        ActiveSkillSys.ExpandMergePushSkill( this.PushSkill, this.AtkSquadSlot, ref log );
        // The expanded target set is copied into atk_targetset_cache right after expansion, so the
        // cache holds the targets as they stood at that point.
        log.ReflectEscape = PatternSys.GetPatternByteType( ActiveSkillSys.GetSkillEffect( this.PushSkill ).__NEW_PATTERN_ID.SecretKey ) ? true : false;
        log.atk_targetset_cache.CopyFrom( log.atk_targetset );

        int Range = 0;
        // When the expansion recorded no forced-move entries, the skill's shot distance is
        // returned; otherwise the largest entry is, for example 5 for [2, 5, 3].
        if ( this.ForceMoveCheckerCount() == 0 )
        {
            Range = this.PushSkill.__NEW_SHOT_DIST;
        }
        else
            Range = this.ForceMoveCheckerGetMax();
        return Range;
    }
}
