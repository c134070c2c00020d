using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// One position of a BattleSquad. An occupied slot holds a unit (unitInstanceId) with its battle
/// state: HP, status, turn gauge (actionGauge), the cool times of its active skills, its buffs (m_buff),
/// the damage display (m_damage), the effect fonts (effctFont) and its actor.
/// </summary>
public class BattleSquadSlot
{
    public enum STATUS_TYPE
    {
        STANDBY,    // 空き、または召喚前.
        WAIT,       // 行動待ち.
        ACTIVE,     // 行動中.
        ACTIVITY,   // 行動を終えた直後.
        ALIVE,
        DODGE,      // 回避した.
        STACK,      // スタックダメージ待ち.
        DYING,
        DISAPPEARING,
        SQUAD_MOVE_DEAD,
    }

    public enum MEMBER_TYPE
    {
        MEMBER,
        LEADER,
        GUEST,
        SQUAD,
    }

    /// <summary>A unit this slot's unit summoned into the battle.</summary>
    public class SummonData
    {
        public long true_unit_id;
        public bool is_dead;
    }

    public BattleSquad.TYPE teamType;
    public BattleSquad.USE_TYPE useType;
    public bool halfCircleOption;

    public STATUS_TYPE status = STATUS_TYPE.STANDBY;
    public MEMBER_TYPE squadMemberType = MEMBER_TYPE.MEMBER;

    public long unitInstanceId;
    public int rsc_id;
    public BattleSquad.UNIT_SIZE_TYPE unitSizeType = BattleSquad.UNIT_SIZE_TYPE.M;
    public Unit.ClassType unitClassType;
    public int unitPurposeType;

    public int battleHealthPoint;
    public int displayHealthPoint;
    public int unitHealthMaximum;
    public int battleSkillPoint;
    public float statusAilmentTypeTimelimit;

    /// <summary>The last change of battleHealthPoint (negative for damage).</summary>
    public int hpChangedLastTime;

    public BattleSlotValue hpValue;
    public BattleSlotValue maxHpValue;
    public BattleSlotValue spValue;

    // 行動ゲージ. BattleATB.pte で行動する.
    public int actionGauge;

    public BuffDish m_buff = new BuffDish();
    public TWBattleDamage m_damage;
    public BSUIInfo effctFont;
    public UnitActor unitActor;
    public GameObject skillTransmitter;

    public long userID;
    public Friend Owner;

    public bool is_linked;
    public BattleSquadSlot linked_slot;
    public List<SummonData> modelSummonData = new List<SummonData>();
    public Queue<ShowMessageInfo> showMessageQue = new Queue<ShowMessageInfo>();

    private SkillCoolTime[] m_coolTimes = new SkillCoolTime[] { new SkillCoolTime(), new SkillCoolTime() };
    private bool m_acting;
    private bool m_actSkillFeature;
    private bool m_isPlunder;
    private bool m_statePanelShown;
    private bool m_skillAction;
    private int m_displayLevel;
    private float m_displayExpRate;

    public BattleSquadSlot(BattleSquad.TYPE type, BattleSquad.USE_TYPE use, bool shieldOption)
    {
        teamType = type;
        useType = use;
        halfCircleOption = shieldOption;
        chAbi = new BattleSlotAbility(this);
        chBaSAb = new BattleSlotAbility(this);
        unitParameter = new BattleUnitParameter(this);
        hpValue = new BattleSlotValue(() => battleHealthPoint, value =>
        {
            hpChangedLastTime = value - battleHealthPoint;
            battleHealthPoint = value;
            displayHealthPoint = value;
        });
        maxHpValue = new BattleSlotValue(() => unitHealthMaximum, value => unitHealthMaximum = value);
        spValue = new BattleSlotValue(() => battleSkillPoint, value => battleSkillPoint = value);
    }

    // ---------------------------------------------------------------- unit

    public TWUnitInstance unitInstance
    {
        get
        {
            if (!IsUnitDataPossible)
            {
                return null;
            }
            // The skill preview's squads (HELPER use) hold the preview's own units, not the battle's.
            if (isDummy)
            {
                return Preview.GetUnitInstance(unitInstanceId);
            }
            return Battle.GetUnitInstance(unitInstanceId);
        }
    }

    public Unit unit_rsc
    {
        get { return unitInstance != null ? unitInstance.rsc_master : null; }
    }

    /// <summary>
    /// Modifiers this slot's position in the squad adds to its unit's final ability. A separate
    /// object from the unit's UnitAbility: UnitAbility.FinalEnvironment reads it, so it must not
    /// hand the unit's own figures back.
    /// </summary>
    public BattleSlotAbility chAbi;

    /// <summary>Modifiers the buffs on this slot add to its unit's final ability.</summary>
    public BattleSlotAbility chBaSAb;

    /// <summary>The unit's battle flags in this slot: rotation, reserved revive, invincibility, skill card.</summary>
    public BattleUnitParameter unitParameter;

    /// <summary>術師皿: the awakened skills this slot's unit uses in the battle (bound in SetupSkill).</summary>
    public AwakenedSkillDish awakenedSkillDish = new AwakenedSkillDish();

    public long fightto_index
    {
        get { return unitInstanceId; }
    }

    /// <summary>The slot holds a unit.</summary>
    public bool IsUnitDataPossible
    {
        get { return unitInstanceId != 0; }
    }

    /// <summary>The unit stands on the field (placed and not yet gone).</summary>
    public bool IsSummoned
    {
        get
        {
            return IsUnitDataPossible
                && status != STATUS_TYPE.STANDBY
                && status != STATUS_TYPE.DISAPPEARING
                && status != STATUS_TYPE.SQUAD_MOVE_DEAD;
        }
    }

    public bool IsSquadSelfAlive
    {
        get { return IsSummoned && battleHealthPoint > 0 && status != STATUS_TYPE.DYING; }
    }

    public bool IsDead
    {
        get { return IsUnitDataPossible && battleHealthPoint <= 0; }
    }

    /// <summary>The slot shows skill icons: an occupied, living player slot.</summary>
    public bool ShowsSkillIcons
    {
        get { return IsSquadSelfAlive && HasSkill(0) | HasSkill(1); }
    }

    public float hp_rate
    {
        get { return unitHealthMaximum > 0 ? (float)battleHealthPoint / unitHealthMaximum : 0f; }
    }

    public float max_hp
    {
        get { return unitHealthMaximum; }
    }

    public bool IsProtection
    {
        get { return m_buff.IsTitan; }
    }

    public bool IsProvoke()
    {
        return m_buff.IsTitan;
    }

    // ---------------------------------------------------------------- squad

    /// <summary>The skill preview, whose squads (HELPER use) stand in for the battle's.</summary>
    private static SkillPreviewPopupState Preview
    {
        get { return (SkillPreviewPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI); }
    }

    public BattleSquad GetMyBattleSquad()
    {
        if (isDummy)
        {
            return (teamType == BattleSquad.TYPE.HERO) ? Preview.allySquad : Preview.enemySquad;
        }
        if (Battle.Instance == null)
        {
            return null;
        }
        return (teamType == BattleSquad.TYPE.HERO) ? Battle.Instance.heroSquad : Battle.Instance.enemySquad;
    }

    public BattleSquad GetEnemySquad()
    {
        if (isDummy)
        {
            return (teamType == BattleSquad.TYPE.HERO) ? Preview.enemySquad : Preview.allySquad;
        }
        if (Battle.Instance == null)
        {
            return null;
        }
        return (teamType == BattleSquad.TYPE.HERO) ? Battle.Instance.enemySquad : Battle.Instance.heroSquad;
    }

    /// <summary>The array position of this slot in its squad, or -1.</summary>
    public int GetSquadIndex()
    {
        BattleSquad squad = GetMyBattleSquad();
        return (squad != null) ? Array.IndexOf(squad.squadSlots, this) : -1;
    }

    /// <summary>Position on the field, 1-based as the formation names them.</summary>
    public int FieldPosition()
    {
        return GetSquadIndex() + 1;
    }

    // ---------------------------------------------------------------- set up

    /// <summary>Clears the slot to empty.</summary>
    public void InitLocal()
    {
        unitInstanceId = 0;
        rsc_id = 0;
        status = STATUS_TYPE.STANDBY;
        squadMemberType = MEMBER_TYPE.MEMBER;
        unitSizeType = BattleSquad.UNIT_SIZE_TYPE.M;
        unitPurposeType = 0;
        battleHealthPoint = 0;
        displayHealthPoint = 0;
        unitHealthMaximum = 0;
        battleSkillPoint = 0;
        hpChangedLastTime = 0;
        statusAilmentTypeTimelimit = 0f;
        actionGauge = 0;
        is_linked = false;
        linked_slot = null;
        modelSummonData.Clear();
        showMessageQue.Clear();
        m_acting = false;
        m_actSkillFeature = false;
        m_isPlunder = false;
        foreach (SkillCoolTime coolTime in m_coolTimes)
        {
            coolTime.Setup(null);
        }
    }

    /// <summary>Back to the start of the battle without reading the data again.</summary>
    public void InitPreservation()
    {
        if (!IsUnitDataPossible)
        {
            return;
        }
        battleHealthPoint = unitHealthMaximum;
        displayHealthPoint = unitHealthMaximum;
        status = STATUS_TYPE.WAIT;
        actionGauge = 0;
        m_acting = false;
        SetupSkill();
    }

    /// <summary>Reads the unit's master data into the slot.</summary>
    public void UpdateMaster()
    {
        TWUnitInstance unit = unitInstance;
        if (unit == null)
        {
            return;
        }
        rsc_id = unit.rsc_id;
        unitClassType = unit.rsc_master.class_type;
    }

    /// <summary>HP from the unit's total parameter; an enemy's maximum is set before this.</summary>
    public void SetupParameter()
    {
        TWUnitInstance unit = unitInstance;
        if (unit == null)
        {
            return;
        }
        if (unitHealthMaximum <= 0)
        {
            unitHealthMaximum = unit.parameter.total.hp;
        }
        battleHealthPoint = unitHealthMaximum;
        displayHealthPoint = unitHealthMaximum;
        status = STATUS_TYPE.WAIT;
        actionGauge = 0;
    }

    /// <summary>One cool time per active skill of the unit.</summary>
    public void SetupSkill()
    {
        TWUnitInstance unit = unitInstance;
        for (int i = 0; i < m_coolTimes.Length; ++i)
        {
            m_coolTimes[i].Setup(unit != null ? unit.GetActiveSkill(i) : null);
        }
        awakenedSkillDish.fwi(this);
    }

    /// <summary>Binds the slot to the views under its camp object (effect fonts, actor, damage numbers).</summary>
    public void SetupView()
    {
        BattleSquad squad = GetMyBattleSquad();
        int index = GetSquadIndex();
        if (squad == null || index < 0 || squad.squad[index] == null)
        {
            return;
        }
        GameObject camp = squad.squad[index];
        effctFont = camp.GetComponentInChildren<BSUIInfo>();
        unitActor = camp.GetComponentInChildren<UnitActor>();
        m_damage = camp.GetComponentInChildren<TWBattleDamage>();
        m_damage.Slot = this;
    }

    public bool HasSkill(int index)
    {
        return index >= 0 && index < m_coolTimes.Length && m_coolTimes[index].IsSquadAssignTimer;
    }

    public SkillCoolTime GetSkillAlive(int index)
    {
        return m_coolTimes[index];
    }

    // ---------------------------------------------------------------- turn

    public bool IsSquadExecution
    {
        get { return m_acting; }
    }

    public void ResetAction()
    {
        m_acting = false;
        actionGauge = 0;
    }

    public void StartAction()
    {
        m_acting = true;
        m_skillAction = false;
        status = STATUS_TYPE.ACTIVE;
    }

    public void EndAction()
    {
        m_acting = false;
        if (IsSquadSelfAlive)
        {
            status = STATUS_TYPE.ACTIVITY;
        }
    }

    /// <summary>The normal turn starts: the gauge is spent.</summary>
    public void SpendTurnGauge()
    {
        actionGauge -= BattleATB.pte;
        if (actionGauge < 0)
        {
            actionGauge = 0;
        }
        StartAction();
    }

    public void SetActSkillFeature(bool on)
    {
        m_actSkillFeature = on;
    }

    /// <summary>Only a living, placed member can be picked as a skill's target.</summary>
    public bool MemberTypeSelect
    {
        get { return !IsUnitDataPossible || IsSquadSelfAlive; }
    }

    // ---------------------------------------------------------------- HP

    /// <summary>Applies an amount: a heal adds up to the maximum, damage takes down to 0.</summary>
    public void ApplyHPdamage(int damage, bool isHeal, bool isContinuous)
    {
        int before = battleHealthPoint;
        if (isHeal)
        {
            battleHealthPoint = Mathf.Min(unitHealthMaximum, battleHealthPoint + damage);
        }
        else
        {
            battleHealthPoint = Mathf.Max(0, battleHealthPoint - damage);
            if (battleHealthPoint == 0 && !isContinuous)
            {
                status = STATUS_TYPE.DYING;
            }
        }
        hpChangedLastTime = battleHealthPoint - before;
        displayHealthPoint = battleHealthPoint;
    }

    /// <summary>Marks a kill that plunders (steals from) the fallen unit.</summary>
    public void SetIsPlunder(bool isDead, bool isContinuous = false)
    {
        m_isPlunder = isDead && !isContinuous;
    }

    public Vector3 CurPosition
    {
        get { return (unitActor != null) ? unitActor.transform.position : Vector3.zero; }
    }

    // ---------------------------------------------------------------- actions (BattleATB)

    private void PlayLog(BattleLog log)
    {
        BattleLogManager logManager = Battle.Instance.logManager;
        logManager.bxl(log);
        logManager.bxm();
    }

    private BattleLog NewLog()
    {
        return Battle.Instance.logManager.bxi(useType);
    }

    /// <summary>The first living unit of the other side, which a normal attack strikes.</summary>
    private BattleSquadSlot FrontEnemy()
    {
        BattleSquad enemy = GetEnemySquad();
        if (enemy == null)
        {
            return null;
        }
        foreach (BattleSquadSlot slot in enemy.squadSlots)
        {
            if (slot.IsSquadSelfAlive)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>Normal attack of this turn.</summary>
    public void NormalAttack()
    {
        BattleSquadSlot target = FrontEnemy();
        if (target == null)
        {
            EndAction();
            return;
        }
        Attack(target);
    }

    /// <summary>The turn is lost (the unit cannot act).</summary>
    public void LoseTurn()
    {
        EndAction();
        status = STATUS_TYPE.WAIT;
    }

    /// <summary>Uses active skill `skillIndex`.</summary>
    public void UseActiveSkill(int skillIndex)
    {
        ActiveSkill skill = unitInstance.GetActiveSkill(skillIndex);
        if (skill == null)
        {
            return;
        }
        StartAction();
        m_skillAction = true;
        BattleLog log = NewLog();
        log.SetAttacker(this, skill);
        PlayLog(log);
    }

    /// <summary>An additional action: active skill `skillIndex`, or a normal attack for -1.</summary>
    public void UseAdditionalAction(int skillIndex)
    {
        if (skillIndex == -1)
        {
            NormalAttack();
        }
        else
        {
            UseActiveSkill(skillIndex);
        }
    }

    /// <summary>Attacks one unit (a normal attack or a counter).</summary>
    public void Attack(BattleSquadSlot target)
    {
        StartAction();
        BattleLog log = NewLog();
        log.SetAttacker(this, (ActiveSkill)null);
        TargetingPattern.Aggro(target, ref log.atk_targetset);
        PlayLog(log);
    }

    /// <summary>Attacks the same targets again.</summary>
    public void Attack(BattleTargetSet targets)
    {
        StartAction();
        BattleLog log = NewLog();
        log.SetAttacker(this, targets);
        PlayLog(log);
    }

    /// <summary>The awakened skills of the unit for this battle.</summary>
    public void SetAwakenedSkillFind()
    {
        AwakenedSkillBattleControl.fuk(this);
    }

    // ---------------------------------------------------------------- comparisons

    /// <summary>How many grades apart the two units are (0 to 5).</summary>
    public int Battle_RankDiff(BattleSquadSlot other)
    {
        if (unitInstance == null || other == null || other.unitInstance == null)
        {
            return 0;
        }
        return Mathf.Clamp(Mathf.Abs(unitInstance.quality - other.unitInstance.quality), 0, 5);
    }

    public bool IsSideState(BattleSquadSlot other)
    {
        return other != null && other.teamType == teamType;
    }

    /// <summary>0 for the party side, 1 for the enemy side.</summary>
    public int OWNER
    {
        get { return (int)teamType; }
    }

    public bool IsClassChange
    {
        get { return is_linked; }
    }

    public bool isDummy
    {
        get { return useType == BattleSquad.USE_TYPE.HELPER; }
    }

    /// <summary>The unit is one of the player's own (not a guest's).</summary>
    public bool IsFound
    {
        get { return UnitManager.GetUnit(unitInstanceId) != null; }
    }

    public int GetLv()
    {
        return unitInstance.level;
    }

    // ---------------------------------------------------------------- views

    /// <summary>The camp object of this position.</summary>
    public GameObject GetSlotObject()
    {
        BattleSquad squad = GetMyBattleSquad();
        int index = GetSquadIndex();
        return (squad != null && index >= 0) ? squad.squad[index] : null;
    }

    private SlotEFTransform m_efTransform;

    /// <summary>Effect anchors of this slot's "EF" object, found on first use; null while the slot has no object.</summary>
    public SlotEFTransform efTransform
    {
        get
        {
            if (m_efTransform == null)
            {
                GameObject slotObject = GetSlotObject();
                if (slotObject != null)
                {
                    m_efTransform = new SlotEFTransform(slotObject.transform.Find("EF"));
                }
            }
            return m_efTransform;
        }
    }

    public GameObject host
    {
        get { return (unitActor != null) ? unitActor.gameObject : null; }
    }

    /// <summary>An effect of the skill's category for this slot, from the battle's pools.</summary>
    public GameObject GetSlotChildByFormat(BattleBundle.EF_CATEGORY category, int effectId)
    {
        return Battle.Instance.m_BattleBundle.PickEFFromPool(this, category, effectId);
    }

    public void StatePanelSet(bool show, bool immediately)
    {
        m_statePanelShown = show;
        if (effctFont != null)
        {
            effctFont.gameObject.SetActive(show);
        }
    }

    public void UpdateBuffStatus()
    {
        m_buff.RefreshIcons();
    }

    public void SetShownActor(bool shown)
    {
        if (unitActor != null)
        {
            unitActor.gameObject.SetActive(shown);
        }
    }

    public void ReleasePilotActor()
    {
        if (unitActor != null)
        {
            Game.ClearUnitActor(unitActor, true);
            unitActor = null;
        }
    }

    public void DoStandbyAnimation()
    {
        if (unitActor != null)
        {
            unitActor.GetCA().AniState = TPOCharAnimation.CHAR_ANI_STATE.B_CHAR_IDLE;
        }
    }

    public void DoOriginalPilotAnimation()
    {
        if (unitActor != null)
        {
            unitActor.GetCA().AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
        }
    }

    public void ResetPilotAnimation(bool immediately, bool withEffect)
    {
        DoOriginalPilotAnimation();
    }

    public void RefreshDurabilityBar()
    {
        displayHealthPoint = battleHealthPoint;
    }

    /// <summary>Sets the slot up for a battle from its unit (skill preview, story squads).</summary>
    public void SetBattleSlot()
    {
        UpdateMaster();
        SetupParameter();
        SetupSkill();
        SetupView();
    }

    // ---------------------------------------------------------------- result screen (level-up)

    public void Leveling(int level)
    {
        m_displayLevel = level;
    }

    public void Leveling(float expRate)
    {
        m_displayExpRate = expRate;
    }

    public void ExpLink(int exp)
    {
        m_displayExpRate = (unitInstance != null && unitInstance.lv_max_exp > 0) ? (float)exp / unitInstance.lv_max_exp : 0f;
    }

    public void ExpMax()
    {
        m_displayExpRate = 1f;
    }

    public void RefreshLevel()
    {
        if (effctFont != null)
        {
            effctFont.AddEffectFont(Pattern.ACTION_FONT_ANIM.NONE, m_displayLevel.ToString());
        }
    }

    // ---------------------------------------------------------------- more of the turn

    /// <summary>The unit is using an active skill in its current action.</summary>
    public bool IsSkillInvocate
    {
        get { return m_acting && m_skillAction; }
    }

    /// <summary>The skill has something to hit: a living enemy stands.</summary>
    public bool IsSuccessEffectTargetScope(ActiveSkill skill)
    {
        return skill != null && FrontEnemy() != null;
    }

    /// <summary>The skill preview's dummy uses its first skill.</summary>
    public void DoActiveSkill()
    {
        UseActiveSkill(0);
    }

    /// <summary>A fallen unit stands up again with full HP.</summary>
    public void StartResurrect()
    {
        battleHealthPoint = unitHealthMaximum;
        displayHealthPoint = unitHealthMaximum;
        status = STATUS_TYPE.WAIT;
        if (unitActor != null)
        {
            unitActor.GetCA().AniState = TPOCharAnimation.CHAR_ANI_STATE.B_RESURRECT;
        }
    }

    /// <summary>Marks the summon of this unit dead once the summoned unit no longer stands.</summary>
    public void DerivedFunctionSummonCheck(long summonedUnitId)
    {
        BattleSquadSlot summoned = Battle.GetSquadSlot(summonedUnitId);
        foreach (SummonData data in modelSummonData)
        {
            if (data.true_unit_id == summonedUnitId)
            {
                data.is_dead = (summoned == null || !summoned.IsSquadSelfAlive);
            }
        }
    }

    /// <summary>The slot's HUD (effect fonts, HP and buff display).</summary>
    public GameObject HUDStatus
    {
        get { return (effctFont != null) ? effctFont.gameObject : null; }
    }

    /// <summary>The actor steps back to its place in the camp.</summary>
    public void TargetPosReset()
    {
        if (unitActor != null)
        {
            unitActor.transform.localPosition = Vector3.zero;
        }
    }

    public void SetBuffNumberView()
    {
        m_buff.RefreshIcons();
    }

    // ---------------------------------------------------------------- squad UI

    /// <summary>The slot's panel in the squad UI; null while the squad shows none.</summary>
    public GameObject uiInfoObject;

    /// <summary>Delay gauges on the slot's panel: the turn timer and the common gauge.</summary>
    public DelayGauge timer_behaviourControl;
    public DelayGauge commonaGaugeBehaviourControl;

    /// <summary>The squad-slot object taken from the battle's pool, with its HP and EP delay gauges.</summary>
    public GameObject _oBSS;
    public DelayGauge _oBSS_SQUADHP_DG;
    public DelayGauge _oBSS_SQUADEP_DG;

    /// <summary>Where the tutorial points at this slot: the indicator under its camp object (null while it has none).</summary>
    public GameObject indicator
    {
        get { GameObject slotObject = GetSlotObject(); return (slotObject != null) ? slotObject.transform.Find("indicator").gameObject : null; }
    }

    /// <summary>The slot is locked for casting; the skill guide shows an arrow for each locked slot.</summary>
    public bool isLock;

    /// <summary>0 while the slot stands in its place on the field.</summary>
    public int _eSlotState;

    /// <summary>The unit's battle state as the buff dish reads it (dying, own immunities).</summary>
    public SquadBattler squadBattler
    {
        get
        {
            if (m_squadBattler == null)
            {
                m_squadBattler = new SquadBattler(this);
            }
            return m_squadBattler;
        }
    }
    private SquadBattler m_squadBattler;

    /// <summary>The texts shown over the unit and the HP change they tell of.</summary>
    public EffectInfoTexts effectInfoTexts
    {
        get
        {
            if (m_effectInfoTexts == null)
            {
                m_effectInfoTexts = new EffectInfoTexts(this);
            }
            return m_effectInfoTexts;
        }
    }
    private EffectInfoTexts m_effectInfoTexts;

    public DyingEffectManager dyingEffectManager
    {
        get
        {
            if (m_dyingEffectManager == null)
            {
                m_dyingEffectManager = new DyingEffectManager(this);
            }
            return m_dyingEffectManager;
        }
    }
    private DyingEffectManager m_dyingEffectManager;

    public UnitFrame unitFrame
    {
        get
        {
            if (m_unitFrame == null)
            {
                m_unitFrame = new UnitFrame(this);
            }
            return m_unitFrame;
        }
    }
    private UnitFrame m_unitFrame;

    /// <summary>The skills the slot's logs are marked with besides the unit's active skill.</summary>
    public SlotExtraSkill exbat = new SlotExtraSkill();

    /// <summary>The object the skill cast is shown on (under the slot's HUD); null while the slot has none.</summary>
    public GameObject skill_cast_obj
    {
        get { return (effctFont != null) ? effctFont.skillCastObjct : null; }
    }

    /// <summary>Damage or heal numbers of the slot are still playing.</summary>
    public bool isPlayEffect
    {
        get { return m_damage != null && m_damage.IsPlayingCount > 0; }
    }

    /// <summary>Marks on the slot: the debuffs it carries.</summary>
    public int GetBattleMarkCount()
    {
        int count = 0;
        foreach (BuffInstance buff in m_buff.list)
        {
            if (buff.m_buff != null && buff.m_buff.type == GarsaTo.Buff.BUFF_TYPE.DEBUFF)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>A buff started on the slot: the slot's figures and status icons follow.</summary>
    public void AddBuff(GarsaTo.Buff buff)
    {
        RefreshDurabilityBar();
    }

    /// <summary>A buff left the slot: the slot's figures and status icons follow.</summary>
    public void MinusBuff(GarsaTo.Buff buff)
    {
        RefreshDurabilityBar();
    }

    public void updateSquadStatEffect()
    {
        UpdateBuffStatus();
    }

    /// <summary>A placed bomb on the slot went off: the slot's HP display follows the damage it took.</summary>
    public void UpdateBuffPlaceInjure(GarsaTo.Buff buff)
    {
        displayHealthPoint = battleHealthPoint;
        RefreshDurabilityBar();
    }

    /// <summary>The slot's panel is shown (or hidden) in the squad UI.</summary>
    public void AppliSquadOption(bool show, bool immediately)
    {
        if (uiInfoObject != null)
        {
            uiInfoObject.SetActive(show);
        }
    }

    /// <summary>The skill card is laid out in the slot's frame.</summary>
    public void SetSkillFrameComplete()
    {
        unitParameter.IsSkillCardSetup = true;
    }

    public void SetSquadUserInterfaceInitialize()
    {
        unitParameter.SetSkillFrameInitialize();
        flushSquadAcceptStop();
        StatePanelSet(true, true);
    }

    /// <summary>The card frame shows whether the slot's SP is ready: its skill is ready to use.</summary>
    public void ChangeCardFrameAdviceSP()
    {
        if (HasSkill(0))
        {
            SquadSkillFrameChangeColor(unitInstance != null ? unitInstance.GetActiveSkill() : null, GetSkillAlive(0).coolTimeUpDateArrowControl);
        }
    }

    /// <summary>The slot's delayed gauges stop where they are.</summary>
    public void flushSquadAcceptStop()
    {
        if (timer_behaviourControl != null)
        {
            timer_behaviourControl.StopDelay();
        }
        if (commonaGaugeBehaviourControl != null)
        {
            commonaGaugeBehaviourControl.StopDelay();
        }
    }

    /// <summary>The skill frame takes the colour of its cool time: filled while it recharges, plain once ready.</summary>
    public void SquadSkillFrameChangeColor(GarsaTo.ActiveSkill skill, float recharge)
    {
        unitParameter.IsSkillCardRechargeNow = recharge > 0f;
    }

    /// <summary>The slot's alert (the instructor's warning mark) is turned off.</summary>
    public void InstructorAlertSetup()
    {
        StatePanelSet(m_statePanelShown, true);
    }

    /// <summary>The tutorial's extra popups on the slot are taken away.</summary>
    public void RemoveAdditionalPopupUI()
    {
        if (indicator != null)
        {
            indicator.SetActive(false);
        }
    }

    /// <summary>The slot loses the awakened (rune) skills it holds in this battle.</summary>
    public void RemoveAllRuneSkill()
    {
        for (int i = awakenedSkillDish.usableSkills.Count - 1; i >= 0; i--)
        {
            awakenedSkillDish.fwi(awakenedSkillDish.usableSkills[i]);
        }
    }

    /// <summary>The slot marked as a reflex target goes back to its normal look.</summary>
    public void TargetRefSlotVisualizeReset()
    {
        TargetPosReset();
        SetShownActor(true);
    }

    /// <summary>The unit came back from dying: it acts again with its active skill ready to be read.</summary>
    public void ApplyActiveSkill2(bool reset)
    {
        if (reset)
        {
            ResetAction();
        }
        SetupSkill();
    }
}
