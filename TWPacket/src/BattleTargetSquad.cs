/*
 * Describes one squad hit by a skill: its target seq and position, its list of damage infos, and a
 * use type that decides where its slot is looked up. Instances come from a static pool created
 * with an initial count of 36, whose reset delegate calls Reset. BattleTargetSet's cloning path
 * builds them with new instead. Each lookup first picks the side by searching the live hero squad
 * for the seq. It then searches the enemy or friendly squad of either the live Battle (BATTLE) or
 * the skill preview popup state (HELPER).
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTargetSquad
{
    const int InitialPoolCount = 36;
    /// <summary>
    /// The delegate given to the pool; it runs DoReset, which calls Reset.
    /// </summary>
    private static System.Action<BattleTargetSquad> s_resetAction;
    private static MemoryManagement.ObjectPoolWithCollectiveReset<global::BattleTargetSquad> s_pool;

    //데미지 리스트
    public List<BattleDamageInfo> m_listBattleDamageInfo = new List<BattleDamageInfo>();

    //위치
    public int m_nPosition = 0;
    //아군의 경우 분대장 고유ID, 적군의 경우 몹 스쿼드 돌연변수 ID
    public long m_nTargetSquadSeq = 0;
    public int m_nPower = 0;
    public bool m_bLinkDead = false;
    public BattleSquad.USE_TYPE m_usetype = global::BattleSquad.USE_TYPE.BATTLE;
    //타겟 타입(아군인지 적군인지)
    public TARGET_TYPE m_targetType = TARGET_TYPE.ENEMY;

    public enum TARGET_TYPE { ENEMY = 0, FRIENDLY };

    //생성자
    public BattleTargetSquad() { }

    /// <summary>
    /// Reset runs first so the object starts from the same defaults as a recycled pool object.
    /// m_usetype is set afterwards, since Reset does not touch it.
    /// </summary>
    public BattleTargetSquad(BattleSquad.USE_TYPE usetype) {
        Reset();
        m_usetype = usetype;
    }

    static BattleTargetSquad() {
        s_resetAction = DoReset;
        s_pool = new MemoryManagement.ObjectPoolWithCollectiveReset<global::BattleTargetSquad>(InitialPoolCount, s_resetAction, null);
    }

    //만듬
    public static BattleTargetSquad FromPool(BattleSquad.USE_TYPE usetype) {
        // m_usetype is overwritten here because Reset leaves a recycled object's previous value in
        // place. Each draw also adds one to s_targetingCount until ClearTargetingCount sets it
        // back to zero.
        BattleTargetSquad result = s_pool.GetNew();
        result.m_usetype = usetype;
        s_targetingCount++;

        return (result);
    }

    public static void ReturnToPool() {
        // The pool was built with DoReset as its reset action, so objects handed back this way go
        // through Reset.
        s_pool.PoolAllObject();
    }

    // Records drawn for the targeting in progress; the targeting entry points clear it.
    private static int s_targetingCount;
    // Squads still to act in the log being played; a new log starts with none.
    private static List<BattleTargetSquad> s_unActionList = new List<BattleTargetSquad>();

    public static void ClearTargetingCount() {
        s_targetingCount = 0;
    }

    public static void ResetUnActionList() {
        s_unActionList.Clear();
    }

    public void Reset() {
        // Damage infos go back to the BattleDamageInfo pool before the other fields return to
        // their defaults. m_usetype is left unchanged.
        BattleDamageInfo.ReturnToPool(m_listBattleDamageInfo);
        m_targetType = TARGET_TYPE.ENEMY;
        m_nPosition = 0;
        m_nTargetSquadSeq = 0;
        m_bLinkDead = false;
        m_nPower = 0;
    }

    //초기화 값
    public int Resultdamage{
        get {
            int block = 0;

            return(block);
        }
    }
        

    //공격측 총기쪽 체크
    public global::BattleSquad.TYPE GetBarrelsSquadType {
        // Picks the side only from the live Battle's hero squad. It ignores m_targetType and the
        // preview state, even for HELPER records, and a null heroSquad makes every record count as
        // enemy.
        get
        {
            // The seq is a unit's id (fightto_index): a unit of the player's squad is on the friendly
            // lists, any other seq (a fresh record's 0 too) on the enemy lists.
            if (Battle.Instance.heroSquad == null || Battle.Instance.heroSquad.GetIndexSquadSlot(m_nTargetSquadSeq) < 0) {
                //적군 
                return (global::BattleSquad.TYPE.BARRELS);
            }
            else
            {
                //아군
                return (global::BattleSquad.TYPE.BORNIN);
            }
        }
    }

    //적군 아군 분대정보 리턴(파병)
    public BattleSquadSlot GetAttachSquadInfo() {
        BattleSquadSlot slot = null;
        
        // A use type other than BATTLE or HELPER falls through and yields null.
        switch (m_usetype)
        {
            case global::BattleSquad.USE_TYPE.BATTLE:
                slot = GetAttachSquadInfoBattleMode();
                break;
            case global::BattleSquad.USE_TYPE.HELPER:
                slot = GetAttachSquadInfoSkillPreviewMode();
                break;
        }
        

        return (slot);
    }

    //맞힐 수 있는지: the attached slot is found and its unit still stands.
    public bool can_hit {
        get {
            BattleSquadSlot slot = GetAttachSquadInfo();
            return (slot != null && slot.IsSquadSelfAlive);
        }
    }

    //스쿼드 인덱스 리턴(파병)
    public int GetAttachSquadIndex() {
        int index = 0;

        // Any other use type yields 0, which is also a valid slot index.
        switch (m_usetype) {
            case global::BattleSquad.USE_TYPE.BATTLE:
                index = GetAttachSquadIndexBattleMode();
                break;
            case global::BattleSquad.USE_TYPE.HELPER:
                index = GetAttachSquadIndexSkillPreviewMode();
                break;
        }

        return (index);
    }

    //스쿼드 인덱스 리턴(파병) 배틀모드
    public int GetAttachSquadIndexBattleMode() {
        int result = 0;

        // Unlike GetAttachSquadInfo, the index lookups throw System.Exception when the seq is
        // missing instead of returning a sentinel, so callers need a seq that is in the squad.
        if (GetBarrelsSquadType == global::BattleSquad.TYPE.BARRELS) {
            result = Battle.Instance.enemySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (result <= -1) {
                throw new System.Exception();
            }
            
        }
        else {
            result = Battle.Instance.heroSquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (result <= -1) {
                throw new System.Exception();
            }
        }

        return (result);
    }

    //스쿼드 인덱스 리턴(파병) 스킬프리뷰 모드
    int GetAttachSquadIndexSkillPreviewMode() {
        // The as cast gives null when the sub-state is not a SkillPreviewPopupState, and the squad
        // access below then throws NullReferenceException. This path needs the preview popup on
        // the stack.
        global::SkillPreviewPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as global::SkillPreviewPopupState;

        int result = -1;

        // The side still comes from Battle.Instance.heroSquad through GetBarrelsSquadType; only
        // the search that follows uses the preview's enemySquad or allySquad.
        if (GetBarrelsSquadType == global::BattleSquad.TYPE.BARRELS) {
            result = state.enemySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (result <= -1) {
                throw new System.Exception();
            }
        }
        else {
            result = state.allySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (result <= -1) {
                throw new System.Exception();
            }
        }

        return (result);
    }

    //파병 배틀모드
    BattleSquadSlot GetAttachSquadInfoBattleMode() {
        BattleSquadSlot squad = null;

        // A missing seq returns null rather than throwing; can_hit and BattleTargetSet's queries
        // check for that null.
        if (GetBarrelsSquadType == global::BattleSquad.TYPE.BARRELS) {
            int index = Battle.Instance.enemySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (index > -1) {

                squad = Battle.Instance.enemySquad.squadSlots[index];
            }
            else {
                return null; 
            }
        }
        else {
            int index = Battle.Instance.heroSquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (index > -1) {
                squad = Battle.Instance.heroSquad.squadSlots[index];
            }
            else
            {
                return null;
            }
        }

        return (squad);
    }

    BattleSquadSlot GetAttachSquadInfoSkillPreviewMode() {
        // Same precondition as GetAttachSquadIndexSkillPreviewMode: the stacked sub-state must be
        // a SkillPreviewPopupState.
        global::SkillPreviewPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as global::SkillPreviewPopupState;

        global::BattleSquadSlot squad = null;

        if (GetBarrelsSquadType == global::BattleSquad.TYPE.BARRELS) {
            int index = state.enemySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (index > -1) {

                squad = state.enemySquad.squadSlots[index];
            }
            else {
                return null;
            }
        }
        else {
            int index = state.allySquad.GetIndexSquadSlot(m_nTargetSquadSeq);

            if (index > -1) {
                squad = state.allySquad.squadSlots[index];
            }
            else
            {
                return null;
            }
        }

        return (squad);
    }

    //풀 리턴용 리셋 델리게이트
    private static void DoReset(BattleTargetSquad obj) {
        obj.Reset();
    }
}
