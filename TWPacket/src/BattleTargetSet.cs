/*
 * Collects the targets of one skill or attack and the values that go with it, such as the used
 * active skill slot, the result damage and the targeting flags. The targets are held in three
 * places: enemy positions, a dictionary of affected squads keyed by target seq, and friendly slots
 * that died from a buff. Entries come in through the Append overloads. Positions from Append are
 * drawn from the shared BattleSquadPos pool, while CopyFrom builds its entries with new.
 * FullReset, Reset and ClearTarget each clear a different part of the set. The query properties
 * walk all three collections to tell whether a defender or a counter-attack target is present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleTargetSet
{
    const int InitialPoolCount = 36;

    //스킬을 사용한 적방 정보
    public List<BattleSquadPos> m_listPosition = new List<BattleSquadPos>();
    //스킬에 영향을 받는 팀원의 정보
    public Dictionary<long, BattleTargetSquad> m_dicTargetSquad = new Dictionary<long, BattleTargetSquad>();
    //필드에서 버프로 인해 죽은 아군의 정보(인브로 다시 살아나면 해제된다)
    public List<BattleSquadSlot> m_listBuffDeadLinkSlot = new List<BattleSquadSlot>();

    /// <summary>
    /// -1 means no active skill slot was used, and HasUsedActiveSkillSlot tests exactly this value.
    /// Reset and FullReset leave it as is, so a reused set keeps its last index until it is
    /// assigned or copied.
    /// </summary>
    int m_nUsedActiveSkillSlotIndex = -1;
    int m_nResultDamage = 0;
    GarsaTo.ActiveSkill m_usedActiveSkill = null;
    int m_attackOrderByBonusPotion = 0;

    //타겟 수 (타겟팅 패턴이 센다)
    public int target_count = 0;
    /// <summary>
    /// Cleared together with target_count by ClearTarget and FullReset.
    /// </summary>
    public int target_count_add = 0;
    //반복 공격이 스킬인가
    public bool isRepeatSkill = false;

    /// <summary>A recorded skill invocation the set replays: the caster's slot index and the trigger skill's id.</summary>
    public class SkillInvocationRecord {
        public int casterSlotIndex;
        public int triggerSkillId;
    }

    //타겟팅 중인가 (후속 타격은 이때만 굴린다)
    public bool targeting = false;
    //이 세트를 건너뛴다
    public bool pass = false;
    //첫 타겟이 사라졌을 때의 예비 타겟
    public BattleTargetSquad second_target = null;
    //스킬이 맞힌 슬롯
    public List<BattleSquadSlot> hit_slots = new List<BattleSquadSlot>();
    //재생할 스킬 발동 기록
    public SkillInvocationRecord sa_invocation = null;

    public BattleTargetSet() { }

    //사용안함
    private static int RandH {
        get {
            return (Mathf.FloorToInt(UnityEngine.Random.Range(1f, 10001f)));
        }
    }
    
    /// <summary>
    /// Reset and FullReset set this back to 0.
    /// </summary>
    public int AttackOrderByBonusPotion {
        get { return m_attackOrderByBonusPotion; }
        set { m_attackOrderByBonusPotion = value; }
    }

    //복사
    public void CopyFrom(BattleTargetSet src) {

        //인덱스 초기화
        FullReset();

        // FullReset runs before the null check, so CopyFrom(null) leaves an emptied set. Passing
        // this set as its own source also empties it, because its lists are cleared before they
        // are read. Fields that FullReset clears and CopyFrom does not copy stay at their reset
        // values: target counts, flags, second_target, hit_slots, sa_invocation, UsedActiveSkill
        // and the bonus potion order.
        if (src == null) return;

        //복사
        foreach(var srcPos in src.m_listPosition) {
            // Append2 allocates each position with new instead of drawing from
            // BattleSquadPos.Pool, so the copy holds its own BattleSquadPos objects built from the
            // source's squad and position.
            Append2(srcPos.BattleSquad, srcPos.BattleSquadPosition);
        }

        foreach(var srcDmgInfo in src.m_dicTargetSquad) {
            var dmgInfo = srcDmgInfo.Value;
            // Append clones each target into a new BattleTargetSquad under the same key, so the
            // two sets share no target objects; the clones' damage info lists start empty.
            Append(dmgInfo);
        }

        foreach(var c in src.m_listBuffDeadLinkSlot) {
            // Slots are added by reference, not cloned.
            Append(c);
        }

        m_nUsedActiveSkillSlotIndex = src.m_nUsedActiveSkillSlotIndex;
        m_nResultDamage = src.m_nResultDamage;
    }

    //리셋
    public void Reset() {

        // Unlike FullReset, this only empties the collections and the bonus potion order. Pooled
        // positions are not handed back to the pool, and target counts, flags and result damage
        // keep their values.
        m_listPosition.Clear();
        m_dicTargetSquad.Clear();
        m_listBuffDeadLinkSlot.Clear();

        m_attackOrderByBonusPotion = 0;
    }

    //반복 공격에 남은 타겟이 있는가
    public bool pzg {
        // True while any target remains in the dictionary; positions and buff-dead slots do not
        // count.
        get { return m_dicTargetSquad.Count > 0; }
    }

    //타겟 목록만 초기화.
    public void ClearTarget() {
        // Positions and buff-dead slots are kept, and the removed targets are not returned to the
        // BattleTargetSquad pool here.
        m_dicTargetSquad.Clear();
        target_count = 0;
        target_count_add = 0;
    }

    //데이타 초기화.
    public void FullReset() {
        //적방정보
        ClearPosition();

        //팀원정보
        m_dicTargetSquad.Clear();

        //죽었다가 살아난 아군
        m_listBuffDeadLinkSlot.Clear();
        
        m_nResultDamage = 0;
        m_usedActiveSkill = null;
        m_attackOrderByBonusPotion = 0;
        target_count = 0;
        target_count_add = 0;
        isRepeatSkill = false;
        targeting = false;
        pass = false;
        second_target = null;
        // Cleared in place rather than replaced, so any other holder of this list sees it empty.
        hit_slots.Clear();
        sa_invocation = null;
    }

    /// <summary>
    /// Returns the first ENEMY entry in dictionary enumeration order, skipping FRIENDLY ones, or
    /// null if there is no enemy.
    /// </summary>
    public BattleTargetSquad FirstEnemyTarget {
        get {
            foreach (var p in m_dicTargetSquad) {
                BattleTargetSquad target = p.Value;
                if (target.m_targetType == BattleTargetSquad.TARGET_TYPE.ENEMY) {
                    return p.Value;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Removes the entry FirstEnemyTarget would return. The break right after Remove is needed,
    /// because going on with the enumeration after changing the Dictionary throws
    /// InvalidOperationException.
    /// </summary>
    public void RemoveFirstEnemyTarget() {
        foreach (var p in m_dicTargetSquad) {
            BattleTargetSquad target = p.Value;
            if (target.m_targetType == BattleTargetSquad.TARGET_TYPE.ENEMY) {
                m_dicTargetSquad.Remove(p.Key);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first value in enumeration order whatever its target type, or null when the
    /// dictionary is empty.
    /// </summary>
    public BattleTargetSquad FirstTarget {
        get {
            foreach (var p in m_dicTargetSquad) {
                return p.Value;
            }

            return null;
        }
    }

    //대상자가 하나도 없는지 체크
    public bool IsZeroTargetInfoCount {
        get {
            // m_listBuffDeadLinkSlot is not counted, so a set holding only buff-dead slots still
            // reports zero targets.
            if (m_listPosition.Count == 0 && m_dicTargetSquad.Count == 0) {
                return true;
            }

            return false;
        }
    }

    //방어 적군인지 체크
    public bool IsContainDefenseTarget {
        get {
            // Returns true as soon as any entry in any of the three collections resolves to a slot
            // with IsUnitDataPossible. Null entries, and dictionary targets whose slot cannot be
            // found, are skipped.
            foreach (var p in m_listPosition) {
                if (p != null) {
                    if (p.BattleSquadSlot.IsUnitDataPossible) {
                        return true;
                    }
                }
            }

            foreach (var p in m_dicTargetSquad.Values) {
                if (p != null) {
                    // GetAttachSquadInfo looks the slot up by target seq and returns null when the
                    // seq is not in the squad for its side.
                    if (p.GetAttachSquadInfo() != null) {
                        if (p.GetAttachSquadInfo().IsUnitDataPossible) {
                            return true;
                        }
                    }
                }
            }

            foreach (var p in m_listBuffDeadLinkSlot) {
                if (p != null) {
                    if (p.IsUnitDataPossible) {
                        return true;
                    }
                }
            }

            return false;
        }
    }


    public bool IsContainCounterTarget {
        get {
            // Same three-collection walk as IsContainDefenseTarget, but a slot counts only when
            // its unit's purpose_type is PT_RETALIATION_TARGET_OF_SENIOR_COREMAN.
            // IsUnitDataPossible is checked before unit_rsc is read.
            foreach (var p in m_listPosition) {
                if (p != null) {
                    if (p.BattleSquadSlot.IsUnitDataPossible) {
                        if (p.BattleSquadSlot.unit_rsc.purpose_type == GarsaTo.Unit.PurposeType.PT_RETALIATION_TARGET_OF_SENIOR_COREMAN) {
                            return true;
                        }
                    }
                }
            }

            foreach (var p in m_dicTargetSquad.Values) {
                if (p != null) {
                    if (p.GetAttachSquadInfo() != null) {
                        if (p.GetAttachSquadInfo().IsUnitDataPossible) {
                            if (p.GetAttachSquadInfo().unit_rsc.purpose_type == GarsaTo.Unit.PurposeType.PT_RETALIATION_TARGET_OF_SENIOR_COREMAN) {
                                return true;
                            }
                        }
                    }
                }
            }

            foreach (var p in m_listBuffDeadLinkSlot) {
                if (p != null) {
                    if (p.IsUnitDataPossible) {
                        if (p.unit_rsc.purpose_type == GarsaTo.Unit.PurposeType.PT_RETALIATION_TARGET_OF_SENIOR_COREMAN) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }

    public bool HasUsedActiveSkillSlot {
        get {
            // Only -1 means unused; any other value, including other negatives, counts as used.
            if (m_nUsedActiveSkillSlotIndex == -1) {
                return false;
            }

            return true;
        }
    }

    public int UsedActiveSkillSlotIndex {
        get { return m_nUsedActiveSkillSlotIndex; }
        set { m_nUsedActiveSkillSlotIndex = value; }
    }

    public int ResultDamage {
        get { return m_nResultDamage; }
        set { m_nResultDamage = value; }
    }

    public GarsaTo.ActiveSkill UsedActiveSkill {
        get { return m_usedActiveSkill; }
        set { m_usedActiveSkill = value; }
    }

    /// <summary>
    /// Draws the position from the type-wide BattleSquadPos pool. ClearPosition is the path in this
    /// set that hands pooled positions back.
    /// </summary>
    public void Append(BattleSquad squad, int pos) {
        BattleSquadPos p = BattleSquadPos.Pool.GetNew();
        p.Reset(squad, pos);
        m_listPosition.Add(p);
    }

    /// <summary>
    /// Same as Append(squad, pos) but allocates with new; CopyFrom uses it.
    /// </summary>
    public void Append2(BattleSquad squad, int pos) {
        BattleSquadPos p = new BattleSquadPos();
        p.Reset(squad, pos);
        m_listPosition.Add(p);
    }

    //Pool 리턴 
    public void ClearPosition() {
        // PoolAllObject takes no argument and acts on the type-wide pool rather than on the
        // entries of this list.
        m_listPosition.Clear();
        BattleSquadPos.Pool.PoolAllObject();
    }


    public void Append(long target_seq, int target_pos, BattleTargetSquad.TARGET_TYPE targetType) {
        // Targets created while the skill preview popup sub-state is stacked get USE_TYPE.HELPER.
        // Their slot lookups then go to the preview state's squads instead of the live battle's.
        BattleSquad.USE_TYPE useType = BattleSquad.USE_TYPE.BATTLE;

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) == true) {
            useType = BattleSquad.USE_TYPE.HELPER;
        }

        BattleTargetSquad dmg = BattleTargetSquad.FromPool(useType);
        dmg.m_nPosition = target_pos;
        dmg.m_nTargetSquadSeq = target_seq;
        dmg.m_targetType = targetType;

        // Dictionary.Add throws ArgumentException if the seq is already a key, so a squad can
        // appear only once per set.
        m_dicTargetSquad.Add(dmg.m_nTargetSquadSeq, dmg);
    }
    
    public void Append(BattleTargetSquad dmg) {
        BattleSquad.USE_TYPE useType = BattleSquad.USE_TYPE.BATTLE;

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) == true) {
            useType = BattleSquad.USE_TYPE.HELPER;
        }

        // Clones into a new object, not a pooled one. The use type passed to the constructor is
        // overwritten by the source's m_usetype below, so the clone resolves slots the same way
        // the source does. The damage info list is not copied.
        BattleTargetSquad clone_dmg = new global::BattleTargetSquad(useType);
        clone_dmg.m_nPosition = dmg.m_nPosition;
        clone_dmg.m_nTargetSquadSeq = dmg.m_nTargetSquadSeq;
        clone_dmg.m_targetType = dmg.m_targetType;
        clone_dmg.m_bLinkDead = dmg.m_bLinkDead;
        clone_dmg.m_nPower = dmg.m_nPower;
        clone_dmg.m_usetype = dmg.m_usetype;

        m_dicTargetSquad.Add(clone_dmg.m_nTargetSquadSeq, clone_dmg);
    }

    //버프로 인해 잠시 데드상태에 있었던 아군 셋팅용
    public void Append(BattleSquadSlot slot) {
        // Null slots are ignored rather than stored.
        if (slot == null) return;

        m_listBuffDeadLinkSlot.Add(slot);
    }

    public int GetBattleSquadHitCount() {
        // Counts only the buff-dead slots; positions and dictionary targets are not added.
        // Example: with 2 such slots and 5 targets it returns 2.
        int result = m_listBuffDeadLinkSlot.Count;

        return (result);
    }
}
