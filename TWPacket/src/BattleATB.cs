/*
 * Drives the turn order of a two-squad battle and the player's skill-icon HUD. Each call of bju
 * ticks both global cooldowns. While logManager.pwh holds, it also lets the skill AI fill empty
 * selections and then runs at most one action, in a fixed priority: a queued counter, repeat or
 * addition entry, a held normal action, a ready active skill, and finally the normal-action flow.
 * In that flow one coroutine fills each live slot's actionGauge until some reach pte, and a second
 * coroutine spaces out the resulting actions. Player and enemy selections live in two reused
 * SelectedActiveSkillInfo objects that pendingActiveSkills holds by reference, while the other
 * queues take entries from pools that bjt reclaims in one go. bjd(player, enemy) must run before
 * bju: it reads timing settings, binds the ten skill icons and their input handlers, stores the
 * squads and resets all state through bjf.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MemoryManagement;
using UnityEngine;
using GarsaTo;

public partial class BattleATB
{
    /// <summary>
    /// Phase of the pause between normal actions. READY lets UpdateNormalSkill start rcx, PLAYING
    /// lasts while rcx waits, and FINISHED lets the next queued normal action run, which sets READY
    /// again.
    /// </summary>
    private enum NORMAL_SKILL_DELAY_STATE_TYPE
    {
        READY,
        PLAYING,
        FINISHED
    }

    /// <summary>
    /// Phase of the gauge-filling run. READY makes UpdateNormalSkill start RunNormalSkillSpeed,
    /// PLAYING lasts while it ticks, and FINISHED holds once it has queued the slots that became
    /// ready. It returns to READY when normalSkillQueue is empty or when ResetNormalSkillFlow
    /// interrupts a run.
    /// </summary>
    private enum NORMAL_SKILL_SPEED_STATE_TYPE
    {
        READY,
        PLAYING,
        FINISHED
    }

    /// <summary>
    /// Same value as the slot count used by the icon loops; five slots with two skill icons each
    /// give the icon indexes 0 to 9.
    /// </summary>
    public const int bfs = 5;

    /// <summary>
    /// Same value as the width and height passed to MakeParticleHero in InitSkillIconUI.
    /// </summary>
    public const float bft = 67.5f;

    public const float bfu = 107f;

    /// <summary>
    /// Same value that pte returns, the gauge level at which a slot is ready to act.
    /// </summary>
    public const int bfv = 1000000;

    private BattleSquad playerSquad;

    private BattleSquad enemySquad;

    /// <summary>
    /// Live slots of both squads, rebuilt by CollectActiveSlots at the start of each gauge run,
    /// with player slots first.
    /// </summary>
    private List<BattleSquadSlot> activeSlots;

    /// <summary>
    /// Slots whose actionGauge reached pte in the current tick of RunNormalSkillSpeed.
    /// </summary>
    private List<BattleSquadSlot> readySlots;

    private const string SkillTurnName = "SkillTurn";
    private const string CoolTimeSkillName = "Cooltime_S";
    private const string CoolTimeGlobalName = "Cooltime_G";
    private const string TargetScopeName = "targetScope";
    private const string SkillAvailableName = "SkillAvailable";

    /// <summary>
    /// The player's current selection, one object for the whole battle: Select and Clear change it
    /// in place, and pendingActiveSkills, QueuePlayerSkill and bkn find it by reference.
    /// </summary>
    private SelectedActiveSkillInfo playerSelectedSkill;

    /// <summary>
    /// The enemy's current selection, reused in the same way as playerSelectedSkill and filled by
    /// SetEnemySkill.
    /// </summary>
    private SelectedActiveSkillInfo enemySelectedSkill;

    /// <summary>
    /// Holds at most playerSelectedSkill and enemySelectedSkill, because QueuePlayerSkill and
    /// QueueEnemySkill add each one only when Contains reports it missing.
    /// </summary>
    private List<SelectedActiveSkillInfo> pendingActiveSkills;

    /// <summary>
    /// A copy of a player selection kept for later. Input sets it in TRAINING or WORLD_BOSS while
    /// enemySquad.pwy is true, bjg() restores it into playerSelectedSkill, and bjh or a matching
    /// tap clears it.
    /// </summary>
    private SelectedActiveSkillInfo reservedSkill;

    public ContinuousBuffSys bgo;

    /// <summary>
    /// Scratch list for the tick in which slots become ready; it is sorted and then copied into
    /// normalSkillQueue.
    /// </summary>
    private List<SelectedNormalSkillInfo> normalSkillInfos;

    private ObjectPoolWithCollectiveReset<SelectedNormalSkillInfo> normalSkillPool;

    /// <summary>
    /// Normal actions waiting their turn, in the order of the sorted normalSkillInfos;
    /// UpdateNormalSkill takes one per finished delay.
    /// </summary>
    private Queue<SelectedNormalSkillInfo> normalSkillQueue;

    /// <summary>
    /// Counter entries come from this pool through bjp and are consumed at most one per bju call by
    /// ProcessCounterSkill.
    /// </summary>
    private ObjectPoolWithCollectiveReset<SelectedCounterSkillInfo> counterSkillPool;

    private Queue<SelectedCounterSkillInfo> counterSkillQueue;

    /// <summary>
    /// Repeat entries come from this pool through bjd(slot, targets, option) and are consumed by
    /// ProcessRepeatSkill.
    /// </summary>
    private ObjectPoolWithCollectiveReset<SelectedRepeatSkillInfo> repeatSkillPool;

    private Queue<SelectedRepeatSkillInfo> repeatSkillQueue;

    /// <summary>
    /// Addition entries come from this pool through bjd(slot, skillIndex) and are consumed by
    /// ProcessAdditionSkill.
    /// </summary>
    private ObjectPoolWithCollectiveReset<SelectedAddtionSKillInfo> additionSkillPool;

    private Queue<SelectedAddtionSKillInfo> additionSkillQueue;

    private ObjectPoolWithCollectiveReset<AwakenedActiveSkillInfo> awakenedSkillPool;

    /// <summary>
    /// Awakened-skill entries queued by bjd(slot, target, skill, value); inside this class rct
    /// reads them through a copy and bjs clears them.
    /// </summary>
    public Queue<AwakenedActiveSkillInfo> bhe;

    /// <summary>
    /// Multiplier in each gauge step; 300 until bjd(player, enemy) reads BATTLE_TURN_DELAY_VALUE
    /// and truncates it to int.
    /// </summary>
    private int turnDelayValue;

    /// <summary>
    /// Seconds RunNormalSkillSpeed waits after a tick in which no slot became ready; 0.002 until
    /// bjd(player, enemy) reads BATTLE_TURN_DELAY_TIME.
    /// </summary>
    private float turnDelayTime;

    private static string SkillIconUIPath;

    private static string SelectUIPoolName;

    private static string SkillReservedName;

    private static string SkillStartName;

    private static string TutorialBossSkillIconPath;

    private static string WorldBossSkillIconPath;

    private static string SkillIconCenterName;

    private static string SkillIconPoolName;

    /// <summary>
    /// Hero icon transform per slot; the slot's particle hero sprite in bif is parented to it.
    /// </summary>
    public Transform[] bhz;

    /// <summary>
    /// Debuff icon transform per slot, reached through rde and hidden or shown by bkq and bjf(slot,
    /// hide).
    /// </summary>
    public Transform[] bia;

    /// <summary>
    /// Frame transform per slot; ShowSkillInfo places the info panel from its localPosition.
    /// </summary>
    public Transform[] bib;

    /// <summary>
    /// Skill icon transform per icon index slot × 2 + skill; the reserved and start effects are
    /// parented to these.
    /// </summary>
    public Transform[] bic;

    /// <summary>
    /// targetScope child of each skill icon, returned by rdf.
    /// </summary>
    public Transform[] bid;

    /// <summary>
    /// Turn text per icon index, emptied by ClearSkillTurnTexts and bjd(slot).
    /// </summary>
    public SpriteText[] bie;

    /// <summary>
    /// Particle hero sprite per slot, created in InitSkillIconUI and hidden by bkp.
    /// </summary>
    public SpriteRoot[] bif;

    /// <summary>
    /// Cooltime_S sprite per icon index, reached through rcz, bjh and bje(slot, skill).
    /// </summary>
    public SpriteRoot[] big;

    /// <summary>
    /// Cooltime_G sprite per icon index, reached through bje(index), bjg(index) and rdc;
    /// UpdateCoolTimeGauge truncates these.
    /// </summary>
    public SpriteRoot[] bih;

    private Transform skillIconUI;

    private Transform skillReserved;

    private Transform skillStart;

    private Transform selectUIPool;

    /// <summary>
    /// Static, so shared by every BattleATB instance; InitSkillIconUI nulls both caches and refills
    /// them, and rcn and rcp fill them lazily otherwise.
    /// </summary>
    private static ParticleSystem[] reservedParticles;

    private static ParticleSystem[] startParticles;

    /// <summary>
    /// Local offsets applied when the reserved and start effects are parented to an icon; the start
    /// effect sits one unit further along negative z.
    /// </summary>
    private static Vector3 reservedEffectOffset;

    private static Vector3 startEffectOffset;

    /// <summary>
    /// Shared log whose atk_targetset blc reuses for both the player and the enemy check.
    /// </summary>
    private static BattleLog targetingLog;

    /// <summary>
    /// Particle systems under each icon's SkillAvailable child, ten arrays in icon-index order, so
    /// bii[index] lines up with bic[index].
    /// </summary>
    public List<ParticleSystem[]> bii;

    private const string SkillIconFramePath = "SkillIconFrame_00";

    private const string SkillIconFirstPath = "03SkillIcon/01";

    private const string SkillIconSecondPath = "03SkillIcon/02";

    private const string DebuffIconPath = "02DebuffIcon";

    private const string HeroIconPath = "01HeroIcon";

    private Transform bossSkillIcon;

    private Transform skillIconCenter;

    private Transform skillIconPool;

    /// <summary>
    /// Set by bjd(bool); while true, CanUseSkill and bjs refuse every selection, including those
    /// made for the player by UpdatePlayerSkillAI.
    /// </summary>
    private bool inputLocked;

    /// <summary>
    /// Normal actions put aside when ApplyContinuousBuff reports a READY buff.
    /// ProcessHeldNormalSkill plays one per call, and starting a new gauge run clears the rest.
    /// </summary>
    private Queue<SelectedNormalSkillInfo> heldNormalSkillQueue;

    private NORMAL_SKILL_DELAY_STATE_TYPE delayState;

    private NORMAL_SKILL_SPEED_STATE_TYPE speedState;

    /// <summary>
    /// Slot of the pressed icon; -1 when nothing is pressed or when the press came from a boss
    /// icon, which makes bkj call ShowBossSkillInfo instead.
    /// </summary>
    private int pressedSlotIndex;

    private int pressedSkillIndex;

    /// <summary>
    /// Set while a long-press info panel is open; bkj does nothing until HideSkillInfo or
    /// HideBossSkillInfo clears it.
    /// </summary>
    private bool skillInfoShown;

    private IUIObject pressedObject;

    /// <summary>
    /// Time.time at PRESS. A hold of at least 0.5 × Time.timeScale seconds counts as long, so at
    /// timeScale 2 the threshold is 1.0 second of Time.time.
    /// </summary>
    private float pressTime;

    /// <summary>
    /// Reset callbacks handed to the pools. The static constructor assigns them, and C# runs it
    /// before any instance constructor, so the pools receive these delegates.
    /// </summary>
    private static Action<SelectedNormalSkillInfo> resetNormalSkillInfo;

    private static Action<SelectedCounterSkillInfo> resetCounterSkillInfo;

    private static Action<SelectedRepeatSkillInfo> resetRepeatSkillInfo;

    private static Action<SelectedAddtionSKillInfo> resetAdditionSkillInfo;

    private static Action<AwakenedActiveSkillInfo> resetAwakenedSkillInfo;

    /// <summary>
    /// Gauge threshold; RunNormalSkillSpeed treats a slot as ready once actionGauge is at least
    /// this value.
    /// </summary>
    public static int pte
    {
        get { return 1000000; }
    }

    /// <summary>
    /// Allocates the lists, pools and HUD arrays: five entries for per-slot arrays and ten for
    /// per-icon arrays indexed as slot × 2 + skill. Both press indexes start at -1, meaning no
    /// press.
    /// </summary>
    public BattleATB()
    {
        activeSlots = new List<BattleSquadSlot>();
        readySlots = new List<BattleSquadSlot>();
        playerSelectedSkill = new SelectedActiveSkillInfo();
        enemySelectedSkill = new SelectedActiveSkillInfo();
        pendingActiveSkills = new List<SelectedActiveSkillInfo>();
        reservedSkill = new SelectedActiveSkillInfo();
        bgo = new ContinuousBuffSys();
        normalSkillInfos = new List<SelectedNormalSkillInfo>();
        normalSkillPool = new ObjectPoolWithCollectiveReset<SelectedNormalSkillInfo>(64, resetNormalSkillInfo, null);
        normalSkillQueue = new Queue<SelectedNormalSkillInfo>();
        counterSkillPool = new ObjectPoolWithCollectiveReset<SelectedCounterSkillInfo>(32, resetCounterSkillInfo, null);
        counterSkillQueue = new Queue<SelectedCounterSkillInfo>();
        repeatSkillPool = new ObjectPoolWithCollectiveReset<SelectedRepeatSkillInfo>(32, resetRepeatSkillInfo, null);
        repeatSkillQueue = new Queue<SelectedRepeatSkillInfo>();
        additionSkillPool = new ObjectPoolWithCollectiveReset<SelectedAddtionSKillInfo>(32, resetAdditionSkillInfo, null);
        additionSkillQueue = new Queue<SelectedAddtionSKillInfo>();
        awakenedSkillPool = new ObjectPoolWithCollectiveReset<AwakenedActiveSkillInfo>(32, resetAwakenedSkillInfo, null);
        bhe = new Queue<AwakenedActiveSkillInfo>();
        // Defaults that stay in effect until bjd(player, enemy) reads both values from
        // GeneralData.
        turnDelayValue = 300;
        turnDelayTime = 0.002f;
        bhz = new Transform[5];
        bia = new Transform[5];
        bib = new Transform[5];
        bic = new Transform[10];
        bid = new Transform[10];
        bie = new SpriteText[10];
        bif = new SpriteRoot[5];
        big = new SpriteRoot[10];
        bih = new SpriteRoot[10];
        bii = new List<ParticleSystem[]>();
        heldNormalSkillQueue = new Queue<SelectedNormalSkillInfo>();
        pressedSlotIndex = -1;
        pressedSkillIndex = -1;
    }

    /// <summary>
    /// Assigns the pool reset delegates, the scene paths and child names used to find the HUD, the
    /// effect offsets and the shared targetingLog.
    /// </summary>
    static BattleATB()
    {
        if (resetNormalSkillInfo == null)
            resetNormalSkillInfo = delegate(SelectedNormalSkillInfo info) { info.Clear(); };
        if (resetCounterSkillInfo == null)
            resetCounterSkillInfo = delegate(SelectedCounterSkillInfo info) { info.Clear(); };
        if (resetRepeatSkillInfo == null)
            resetRepeatSkillInfo = delegate(SelectedRepeatSkillInfo info) { info.Clear(); };
        if (resetAdditionSkillInfo == null)
            resetAdditionSkillInfo = delegate(SelectedAddtionSKillInfo info) { info.Clear(); };
        if (resetAwakenedSkillInfo == null)
            resetAwakenedSkillInfo = delegate(AwakenedActiveSkillInfo info) { info.Clear(); };
        SkillIconUIPath = "Battle/BattleHUD/Common/BattleSkillIconUI";
        SelectUIPoolName = "SelectUIPool";
        SkillReservedName = "SkillReserved";
        SkillStartName = "SkillStart";
        reservedParticles = null;
        startParticles = null;
        TutorialBossSkillIconPath = "Battle/BattleHUD/TutorialBoss/BattleUIGroup_T_L/BattleUI_L/Icon_Skill";
        WorldBossSkillIconPath = "Battle/BattleHUD/WorldBoss/BattleUIGroup_T_L/BattleUI_L/Icon_Skill";
        SkillIconCenterName = "SkillIconCenter";
        SkillIconPoolName = "SkillIconPool";
        reservedEffectOffset = new Vector3(0f, 0f, -5f);
        startEffectOffset = new Vector3(0f, 0f, -6f);
        targetingLog = new BattleLog();
    }

    public void bjd(bool locked)
    {
        inputLocked = locked;
    }

    private bool IsInputLocked
    {
        get { return inputLocked; }
    }

    /// <summary>
    /// Battle setup. It reads the delay settings, sets both global cooldowns to
    /// BATTLE_GLOBAL_DELAY_TIME at the current speed multiplier, binds the HUD, stores both squads
    /// and runs the full reset in bjf.
    /// </summary>
    public void bjd(BattleSquad player, BattleSquad enemy)
    {
        float globalDelayTime = GeneralData.GetGeneralData().BATTLE_GLOBAL_DELAY_TIME;
        turnDelayTime = GeneralData.GetGeneralData().BATTLE_TURN_DELAY_TIME;
        turnDelayValue = (int)GeneralData.GetGeneralData().BATTLE_TURN_DELAY_VALUE;
        playerSelectedSkill.globalCoolTime.Setup(globalDelayTime, Battle.Instance.GetCurSpeedMultifly());
        enemySelectedSkill.globalCoolTime.Setup(globalDelayTime, Battle.Instance.GetCurSpeedMultifly());
        InitSkillIconUI();
        playerSquad = player;
        enemySquad = enemy;
        bgo.ClearSetting();
        bjf();
    }

    /// <summary>
    /// Clears cached HUD references and then, for each of the five frames, finds its hero icon,
    /// debuff icon and two skill icons, filling the per-slot arrays at i and the per-icon arrays at
    /// i × 2 and i × 2 + 1.
    /// </summary>
    private void InitSkillIconUI()
    {
        // Nulling the cached transforms makes the lazy properties find them again from the scene
        // path on next use.
        skillIconUI = null;
        skillReserved = null;
        skillStart = null;
        selectUIPool = null;
        reservedParticles = null;
        startParticles = null;
        bii.Clear();
        UIButton[] buttons = new UIButton[10];
        bii.Clear();

        for (int i = 0; i < 5; i++)
        {
            int index = i*2;

            // The frame name is SkillIconFrame_00 followed by i + 1, so slot 0 reads
            // SkillIconFrame_001 and slot 4 reads SkillIconFrame_005.
            bib[i] = SkillIconUI.Find("SkillIconFrame_00" + (i + 1));

            Transform firstSkillIcon = bib[i].Find("03SkillIcon/01");
            Transform secondSkillIcon = bib[i].Find("03SkillIcon/02");
            Transform debuffIcon = bib[i].Find("02DebuffIcon");
            Transform heroIcon = bib[i].Find("01HeroIcon");

            bhz[i] = heroIcon;
            bia[i] = debuffIcon;
            bic[index] = firstSkillIcon;
            bic[index + 1] = secondSkillIcon;
            bie[index] = firstSkillIcon.Find(SkillTurnName).GetComponent<SpriteText>();
            bie[index + 1] = secondSkillIcon.Find(SkillTurnName).GetComponent<SpriteText>();
            big[index] = firstSkillIcon.Find(CoolTimeSkillName).GetComponent<SpriteRoot>();
            big[index + 1] = secondSkillIcon.Find(CoolTimeSkillName).GetComponent<SpriteRoot>();
            bih[index] = firstSkillIcon.Find(CoolTimeGlobalName).GetComponent<SpriteRoot>();
            bih[index + 1] = secondSkillIcon.Find(CoolTimeGlobalName).GetComponent<SpriteRoot>();
            bid[index] = firstSkillIcon.Find(TargetScopeName);
            bid[index + 1] = secondSkillIcon.Find(TargetScopeName);

            buttons[index] = firstSkillIcon.gameObject.GetComponent<UIButton>();
            buttons[index + 1] = secondSkillIcon.gameObject.GetComponent<UIButton>();

            // Two arrays are added per slot in icon order, keeping bii aligned with the icon
            // indexes used by bjd(int) and rdd.
            bii.Add(firstSkillIcon.Find(SkillAvailableName).gameObject.GetComponentsInChildren<ParticleSystem>());
            bii.Add(secondSkillIcon.Find(SkillAvailableName).gameObject.GetComponentsInChildren<ParticleSystem>());

        }

        // Each button gets its own handler, which passes a fixed slot and skill to
        // OnSkillIconInput; button 7 passes slot 3, skill 1.
        buttons[0].SetInputDelegate(OnSkillButton0Input);
        buttons[1].SetInputDelegate(OnSkillButton1Input);
        buttons[2].SetInputDelegate(OnSkillButton2Input);
        buttons[3].SetInputDelegate(OnSkillButton3Input);
        buttons[4].SetInputDelegate(OnSkillButton4Input);
        buttons[5].SetInputDelegate(OnSkillButton5Input);
        buttons[6].SetInputDelegate(OnSkillButton6Input);
        buttons[7].SetInputDelegate(OnSkillButton7Input);
        buttons[8].SetInputDelegate(OnSkillButton8Input);
        buttons[9].SetInputDelegate(OnSkillButton9Input);

        buttons = null;

        // Creates one 67.5 × 67.5 particle hero sprite per slot on the battle UI layer and places
        // it at the origin of that slot's hero icon.
        for (int i2 = 0; i2 < 5; i2++)
        {
            SpriteRoot component = TWUnitInstance.MakeParticleHero(67.5f, 67.5f, Game.battleUILayer, Game.guiCam, false).GetComponent<SpriteRoot>();

            component.gameObject.transform.parent = bhz[i2];
            component.gameObject.transform.localPosition = Vector3.zero;

            bif[i2] = component;
        }

        // Fills the static effect caches at once, so rcn and rcp return them without a lookup.
        startParticles = SkillStartTransform.gameObject.GetComponentsInChildren<ParticleSystem>();
        reservedParticles = SkillReservedTransform.gameObject.GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Full reset of the battle flow and HUD. It empties every queue and selection, reclaims pooled
    /// entries, parks the reserved effect, hides all cooldown sprites, particle heroes and debuff
    /// icons, and clears the turn texts and the reserved selection.
    /// </summary>
    public void bjf()
    {
        ClearActiveSlots();
        ResetNormalSkillState();
        ResetActiveSkillState();
        bjq();
        bjr();
        bjo();
        bjs();
        bkt();
        bjf(true);
        playerSelectedSkill.globalCoolTime.SetReady();
        enemySelectedSkill.globalCoolTime.SetReady();
        bjg(true);
        ClearSkillTurnTexts();
        bkq();
        bkp();
        // Pooled entries are reclaimed only after every queue and list that held them has been
        // emptied above, so no queue keeps an entry the pools can hand out again.
        bjt();
        bjh();
    }

    /// <summary>
    /// Resets queues, selections and pools like bjf and hides the global cooldown sprites, but
    /// keeps skill cooldown sprites, particle heroes, debuff icons, turn texts and reservedSkill.
    /// When keepReservedEffect is true the reserved effect also stays on its icon.
    /// </summary>
    public void bje(bool keepReservedEffect)
    {
        ClearActiveSlots();
        ResetActiveSkillState();
        ResetNormalSkillState();
        bjq();
        bjr();
        bjo();
        bjs();
        bjt();

        if (!keepReservedEffect)
        {
            bkt();
        }

        bjf(true);
        playerSelectedSkill.globalCoolTime.SetReady();
        enemySelectedSkill.globalCoolTime.SetReady();
    }

    /// <summary>
    /// Makes reservedSkill the player's selection again: it copies the slot and skill index, shows
    /// the cast display and moves the reserved effect onto that icon. reservedSkill itself is left
    /// filled.
    /// </summary>
    public void bjg()
    {
        playerSelectedSkill.Clear();
        playerSelectedSkill.Select(reservedSkill.skillSlot, reservedSkill.selectedSkillIndex);
        bjd(playerSelectedSkill, playerSelectedSkill.activeSkill);
        bks(playerSquad.GetIndexSquadSlotIsMySelf(playerSelectedSkill.skillSlot), playerSelectedSkill.selectedSkillIndex);
    }

    /// <summary>
    /// True when no reserved selection is stored.
    /// </summary>
    public bool rcl()
    {
        return reservedSkill.isEmpty;
    }

    public void bjh()
    {
        reservedSkill.Clear();
    }

    private void ClearSkillTurnTexts()
    {
        for (int i = 0; i < 5; i++)
        {
            bie[i * 2].Text = string.Empty;
            bie[i * 2 + 1].Text = string.Empty;
        }
    }

    /// <summary>
    /// Empties the turn texts of one player slot's two icons; a slot at squad index 2 clears icon
    /// indexes 4 and 5. Enemy slots return at once.
    /// </summary>
    public void bjd(BattleSquadSlot slot)
    {
        if (slot.teamType == BattleSquad.TYPE.ENEMY)
        {
            return;
        }

        BattleSquad squad = slot.GetMyBattleSquad();
        int index = squad.GetIndexSquadSlotIsMySelf(slot);
        bie[index * 2].Text = string.Empty;
        bie[index * 2 + 1].Text = string.Empty;
    }

    /// <summary>
    /// Empties the normal-action lists and sets both state machines to READY, so the next
    /// UpdateNormalSkill starts a new gauge run. A coroutine already running is not stopped here;
    /// it sees READY at its next check and leaves its loop.
    /// </summary>
    private void ResetNormalSkillState()
    {
        readySlots.Clear();
        normalSkillInfos.Clear();
        normalSkillQueue.Clear();
        heldNormalSkillQueue.Clear();
        DelayState = NORMAL_SKILL_DELAY_STATE_TYPE.READY;
        SpeedState = NORMAL_SKILL_SPEED_STATE_TYPE.READY;
    }

    /// <summary>
    /// Hides the cast display of both selections before clearing them, since bjd(info) reads the
    /// slot that Clear removes.
    /// </summary>
    private void ResetActiveSkillState()
    {
        bjd(playerSelectedSkill);
        bjd(enemySelectedSkill);
        playerSelectedSkill.Clear();
        enemySelectedSkill.Clear();
        pendingActiveSkills.Clear();
    }

    /// <summary>
    /// Follows only the player's global cooldown. While it is PLAYING the gauges shrink; on
    /// FINISHED the SkillAvailable effects replay, the global cooldown sprites hide and the
    /// cooldown goes back to READY, so the finish is handled once.
    /// </summary>
    private void UpdateGlobalCoolTime()
    {
        if (playerSelectedSkill.globalCoolTime.state == BattleGlobalSkillCoolTime.COOLTIME_STATE.PLAYING)
        {
            UpdateCoolTimeGauge();
        }
        else if (playerSelectedSkill.globalCoolTime.state == BattleGlobalSkillCoolTime.COOLTIME_STATE.FINISHED)
        {
            PlaySkillAvailableEffects();
            bjf(true);
            playerSelectedSkill.globalCoolTime.SetReady();
        }
    }

    /// <summary>
    /// Updates the global cooldown gauge on icons of ShowsSkillIcons slots. TruncateBottom receives 1 - progress, so
    /// a progress of 0.25 gives 0.75.
    /// </summary>
    private void UpdateCoolTimeGauge()
    {
        float progress = playerSelectedSkill.globalCoolTime.progress;

        for (int i = 0; i < 10; i++)
        {
            BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(i/2);

            if (slot == null)
            {
                continue;
            }

            if (!slot.ShowsSkillIcons)
            {
                continue;
            }

            SpriteRoot spriteRoot = bjg(i);

            if (spriteRoot != null)
            {
                spriteRoot.TruncateBottom(1f - progress);
            }
        }
    }

    /// <summary>
    /// Restarts the SkillAvailable particles on both icons of each player slot that exists and
    /// ShowsSkillIcons. i / 2 is the slot and i % 2 the skill, so i = 5 is slot 2, skill 1.
    /// </summary>
    private void PlaySkillAvailableEffects()
    {
        for (int i = 0; i < 10; i++)
        {
            BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(i/2);

            if (slot == null)
            {
                continue;
            }

            if (!slot.ShowsSkillIcons)
            {
                continue;
            }

            ParticleSystem[] array = rdd(i/2, i%2);

            foreach (ParticleSystem particleSystem in array)
            {
                // Stop and Clear before Play make the effect start over, even while it is still
                // playing.
                particleSystem.Stop();
                particleSystem.Clear();
                particleSystem.Play();
            }
        }
    }

    /// <summary>
    /// Hides or shows the Cooltime_G sprite on all ten icons.
    /// </summary>
    public void bjf(bool hide)
    {
        for (int i = 0; i < 10; i++)
        {
            SpriteRoot spriteRoot = bjg(i);

            if (spriteRoot != null)
            {
                spriteRoot.Hide(hide);
            }
        }
    }

    /// <summary>
    /// Hides or shows the Cooltime_S sprite on all ten icons.
    /// </summary>
    public void bjg(bool hide)
    {
        for (int i = 0; i < 10; i++)
        {
            SpriteRoot spriteRoot = bjh(i);

            if (spriteRoot != null)
            {
                spriteRoot.Hide(hide);
            }
        }
    }

    /// <summary>
    /// For a player slot, hides or shows both of its Cooltime_S sprites. Showing truncates them
    /// fully with TruncateBottom(1), and hiding first undoes the truncation. Enemy slots return at
    /// once.
    /// </summary>
    public void bjd(BattleSquadSlot slot, bool hide)
    {
        if (slot.teamType == BattleSquad.TYPE.ENEMY)
        {
            return;
        }

        BattleSquad squad = slot.GetMyBattleSquad();
        int index = squad.GetIndexSquadSlotIsMySelf(slot);
        for (int i = 0; i < 2; i++)
        {
            SpriteRoot spriteRoot = bjh(index*2 + i);
            if (spriteRoot != null)
            {
                if (hide)
                {
                    spriteRoot.Untruncate();
                }
                else
                {
                    spriteRoot.TruncateBottom(1f);
                }

                spriteRoot.Hide(hide);
            }
        }
    }

    /// <summary>
    /// Hides or shows the Cooltime_S sprite of one icon index; an index outside 0 to 9 throws in
    /// rcz.
    /// </summary>
    public void bjd(bool hide, int index)
    {
        SpriteRoot spriteRoot = bjh(index);
        if (spriteRoot != null)
        {
            spriteRoot.Hide(hide);
        }
    }

    /// <summary>
    /// Removes every counter, repeat and addition entry whose caster has the same unitInstanceId as
    /// slot, keeping the others in their order. Each queue is drained into a temporary queue,
    /// cleared and refilled. Entries are matched by unitInstanceId, not by slot reference.
    /// </summary>
    public void bje(BattleSquadSlot slot)
    {
        Queue<SelectedCounterSkillInfo> queue = new Queue<SelectedCounterSkillInfo>();
        Queue<SelectedRepeatSkillInfo> queue2 = new Queue<SelectedRepeatSkillInfo>();
        Queue<SelectedAddtionSKillInfo> queue3 = new Queue<SelectedAddtionSKillInfo>();
        int count = counterSkillQueue.Count;

        for (int i = 0; i < count; i++)
        {
            SelectedCounterSkillInfo selectedCounterSkillInfo = counterSkillQueue.Dequeue();

            if (selectedCounterSkillInfo.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                queue.Enqueue(selectedCounterSkillInfo);
            }
        }

        counterSkillQueue.Clear();
        count = queue.Count;

        for (int j = 0; j < count; j++)
        {
            SelectedCounterSkillInfo selectedCounterSkillInfo2 = queue.Dequeue();

            if (selectedCounterSkillInfo2.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                counterSkillQueue.Enqueue(selectedCounterSkillInfo2);
            }
        }

        count = repeatSkillQueue.Count;

        for (int k = 0; k < count; k++)
        {
            SelectedRepeatSkillInfo selectedRepeatSkillInfo = repeatSkillQueue.Dequeue();

            if (selectedRepeatSkillInfo.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                queue2.Enqueue(selectedRepeatSkillInfo);
            }
        }

        repeatSkillQueue.Clear();
        count = queue2.Count;

        for (int l = 0; l < count; l++)
        {
            SelectedRepeatSkillInfo selectedRepeatSkillInfo2 = queue2.Dequeue();

            if (selectedRepeatSkillInfo2.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                repeatSkillQueue.Enqueue(selectedRepeatSkillInfo2);
            }
        }

        count = additionSkillQueue.Count;

        for (int m = 0; m < count; m++)
        {
            SelectedAddtionSKillInfo selectedAddtionSKillInfo = additionSkillQueue.Dequeue();

            if (selectedAddtionSKillInfo.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                queue3.Enqueue(selectedAddtionSKillInfo);
            }
        }

        additionSkillQueue.Clear();
        count = queue3.Count;

        for (int n = 0; n < count; n++)
        {
            SelectedAddtionSKillInfo selectedAddtionSKillInfo2 = queue3.Dequeue();

            if (selectedAddtionSKillInfo2.skillSlot.unitInstanceId != slot.unitInstanceId)
            {
                additionSkillQueue.Enqueue(selectedAddtionSKillInfo2);
            }
        }
    }

    public void bjo()
    {
        counterSkillQueue.Clear();
    }

    /// <summary>
    /// Takes a pooled counter entry for slot against target and queues it for ProcessCounterSkill.
    /// </summary>
    public void bjp(BattleSquadSlot slot, BattleSquadSlot target)
    {
        SelectedCounterSkillInfo selectedCounterSkillInfo = counterSkillPool.GetNew();
        selectedCounterSkillInfo.Select(slot, target);
        counterSkillQueue.Enqueue(selectedCounterSkillInfo);
    }

    public void bjq()
    {
        repeatSkillQueue.Clear();
    }

    /// <summary>
    /// Takes a pooled repeat entry and queues it; option is passed to Select unchanged.
    /// </summary>
    public void bjd(BattleSquadSlot slot, BattleTargetSet targets, bool option = false)
    {
        SelectedRepeatSkillInfo selectedRepeatSkillInfo = repeatSkillPool.GetNew();
        selectedRepeatSkillInfo.Select(slot, targets, option);
        repeatSkillQueue.Enqueue(selectedRepeatSkillInfo);
    }

    public void bjr()
    {
        additionSkillQueue.Clear();
    }

    /// <summary>
    /// Takes a pooled addition entry and queues it; ProcessAdditionSkill treats a skillIndex of -1
    /// differently from other values.
    /// </summary>
    public void bjd(BattleSquadSlot slot, int skillIndex)
    {
        SelectedAddtionSKillInfo selectedAddtionSKillInfo = additionSkillPool.GetNew();
        selectedAddtionSKillInfo.Select(slot, skillIndex);
        additionSkillQueue.Enqueue(selectedAddtionSKillInfo);
    }

    public void bjs()
    {
        bhe.Clear();
    }

    /// <summary>
    /// Takes a pooled awakened entry and queues it on bhe.
    /// </summary>
    public void bjd(BattleSquadSlot slot, BattleSquadSlot target, GarsaTo.ActiveSkill skill, int value)
    {
        AwakenedActiveSkillInfo awakenedActiveSkillInfo = awakenedSkillPool.GetNew();
        awakenedActiveSkillInfo.Select(slot, target, skill, value);
        bhe.Enqueue(awakenedActiveSkillInfo);
    }

    /// <summary>
    /// Returns true when an awakened entry for this exact slot has pattern id 1050 and
    /// ActiveSkillSys.CanFireAwakened accepts its skill.
    /// </summary>
    public bool rct(BattleSquadSlot slot)
    {
        // ToArray reads the entries without dequeuing them, so the queue keeps its contents and
        // order.
        AwakenedActiveSkillInfo[] array = bhe.ToArray();

        foreach (AwakenedActiveSkillInfo awakenedActiveSkillInfo in array)
        {
            if (ActiveSkillSys.GetPatternInfo(awakenedActiveSkillInfo.awakenSkill).__ne52d9c508c502347344d8c07 == 1050)
            {
                if (awakenedActiveSkillInfo.skillSlot == slot)
                {
                    if (ActiveSkillSys.CanFireAwakened(awakenedActiveSkillInfo.awakenSkill))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Hands every object given out by the five pools back at once; bjf and bje empty the queues
    /// before calling it.
    /// </summary>
    public void bjt()
    {
        normalSkillPool.PoolAllObject();
        counterSkillPool.PoolAllObject();
        repeatSkillPool.PoolAllObject();
        additionSkillPool.PoolAllObject();
        awakenedSkillPool.PoolAllObject();
    }

    /// <summary>
    /// One step of the battle flow. After the cooldown update and AI selection, the first handler
    /// that acts ends the step and calls ResetNormalSkillFlow. That interrupts a gauge run or delay
    /// in progress, so normal actions resume from a fresh state afterwards.
    /// </summary>
    public void bju()
    {
        // Both global cooldowns get Tick before UpdateGlobalCoolTime reads the player's state.
        playerSelectedSkill.globalCoolTime.Tick();
        enemySelectedSkill.globalCoolTime.Tick();
        UpdateGlobalCoolTime();

        // Everything below runs only while Battle.Instance.logManager.pwh is true. The cooldown updates above
        // run on every call.
        if (Battle.Instance.logManager.pwh)
        {
            bjz();

            // While either squad has pxb or pwy set, only the cooldowns and the AI selection in
            // bjz run.
            if (playerSquad.pxb || enemySquad.pxb)
            {
                return;
            }

            if (playerSquad.pwy || enemySquad.pwy)
            {
                return;
            }

            if (ProcessCounterSkill())
            {
                ResetNormalSkillFlow();
                return;
            }

            if (ProcessRepeatSkill())
            {
                ResetNormalSkillFlow();
                return;
            }

            if (ProcessAdditionSkill())
            {
                ResetNormalSkillFlow();
                return;
            }

            if (ProcessHeldNormalSkill())
            {
                ResetNormalSkillFlow();
                return;
            }

            // A selection enters pendingActiveSkills only once ready. The player's is added before
            // the enemy's, but the sort in ProcessActiveSkill decides which one runs.
            if (!IsPlayerSkillPending)
            {
                QueuePlayerSkill();
            }

            if (!IsEnemySkillPending)
            {
                QueueEnemySkill();
            }

            if (HasPendingSkills)
            {
                if (ProcessActiveSkill())
                {
                    ResetNormalSkillFlow();
                    return;
                }
            }

            // Reached only when no queued, held or active action ran in this step.
            UpdateNormalSkill();
        }
    }

    private void SortPendingActiveSkills()
    {
        if (pendingActiveSkills.Count > 1)
        {
            // Pending skills are ordered by higher caster quv first, then lower FieldPosition, then cha.
            pendingActiveSkills.Sort(delegate(SelectedActiveSkillInfo a, SelectedActiveSkillInfo b)
            {
                // For example, a caster with total speed 120 sorts before one with 100. With equal
                // speed, FieldPosition 1 comes before 3, and then teamType enum order decides.
                int num = a.skillSlot.unitInstance.parameter.total.speed;
                int num2 = b.skillSlot.unitInstance.parameter.total.speed;
                int num3 = num2.CompareTo(num);
                if (num3 == 0)
                {
                    int num4 = a.skillSlot.FieldPosition();
                    num3 = num4.CompareTo(b.skillSlot.FieldPosition());
                    if (num3 == 0)
                    {
                        num3 = a.skillSlot.teamType.CompareTo(b.skillSlot.teamType);
                    }

                    return num3;
                }

                return num3;
            });
        }
    }

    /// <summary>
    /// Returns an entry of the already sorted list without removing it; ProcessActiveSkill removes
    /// the returned entry afterwards.
    /// </summary>
    private SelectedActiveSkillInfo SelectPendingActiveSkill()
    {
        int num = 0;
        int count = pendingActiveSkills.Count;
        if (count == 0)
        {
            return pendingActiveSkills[0];
        }

        for (int i = 0; i < count; i++)
        {
            SelectedActiveSkillInfo selectedActiveSkillInfo = pendingActiveSkills[i];
            SkillCoolTime skillCoolTime = selectedActiveSkillInfo.skillSlot.GetSkillAlive(selectedActiveSkillInfo.selectedSkillIndex);

            if (selectedActiveSkillInfo.skillSlot.teamType == BattleSquad.TYPE.ENEMY)
            {
                if (skillCoolTime.IsCharged())
                {
                    num = i;
                    break;
                }
            }
        }

        return pendingActiveSkills[num];
    }

    /// <summary>
    /// Runs one pending active skill and returns true when its caster was alive and cast it. It
    /// throws UnityException on an empty list or on a chosen entry without a slot; bju calls it
    /// only while HasPendingSkills is true.
    /// </summary>
    private bool ProcessActiveSkill()
    {
        if (pendingActiveSkills.Count < 1)
        {
            throw new UnityException();
        }

        bool result = false;
        // After sorting, the chosen entry is the first enemy entry whose skill cooldown reports
        // IsCharged(). When no enemy entry qualifies, the first entry is used.
        SortPendingActiveSkills();
        SelectedActiveSkillInfo selectedActiveSkillInfo = SelectPendingActiveSkill();
        BattleSquadSlot skillSlot = selectedActiveSkillInfo.skillSlot;
        int skillIndex = selectedActiveSkillInfo.selectedSkillIndex;
        int iconIndex = selectedActiveSkillInfo.iconIndex;
        if (skillSlot == null)
        {
            throw new UnityException();
        }

        // A dead caster's selection is still cleared and removed below, but the result stays
        // false, so bju goes on to the normal flow in the same step.
        if (skillSlot.IsSquadSelfAlive)
        {
            // After the cast, Use starts the skill's own cooldown and Begin starts this side's
            // global cooldown; UpdateGlobalCoolTime then drives the player's gauge from that
            // state.
            skillSlot.UseActiveSkill(skillIndex);
            SkillCoolTime skillCoolTime = skillSlot.GetSkillAlive(skillIndex);
            skillCoolTime.Use();
            selectedActiveSkillInfo.globalCoolTime.Begin();
            // iconIndex is slot × 2 + skill, so iconIndex 7 means slot 3, second skill. For a
            // player cast this shows that icon's skill cooldown sprite, moves the start effect
            // onto the icon, parks the reserved effect and shows all global cooldown sprites.
            if (selectedActiveSkillInfo.skillSlot.teamType == BattleSquad.TYPE.HERO)
            {
                bjd(false, iconIndex);
                bkv();
                bku(iconIndex/2, iconIndex%2);
                bkt();
                bjf(false);
            }

            result = true;
        }

        // playerSelectedSkill and enemySelectedSkill are reused for every selection. Clear resets
        // the object in place, and Remove then drops that same reference.
        selectedActiveSkillInfo.Clear();
        bool flag = pendingActiveSkills.Remove(selectedActiveSkillInfo);
        if (result)
        {
            // The skill guide is switched on again only after a cast actually happened.
            if (BattleSkillGuide.GetEnableState())
            {
                BattleSkillGuide.SetSkillGuideState(true);
            }
        }

        return result;
    }

    /// <summary>
    /// Handles at most one counter entry per call and aims Attack at the stored counterTarget.
    /// </summary>
    private bool ProcessCounterSkill()
    {
        if (counterSkillQueue.Count > 0)
        {
            // The entry is dequeued before it is checked. If the target counterTarget is no longer pxz, or
            // the slot has qde, the entry is discarded and false lets the frame continue. A slot
            // that is not pxz also discards its entry, but returns true, which ends this frame's
            // processing.
            SelectedCounterSkillInfo selectedCounterSkillInfo = counterSkillQueue.Dequeue();
            BattleSquadSlot skillSlot = selectedCounterSkillInfo.skillSlot;
            if (skillSlot.IsSquadSelfAlive)
            {
                if (!selectedCounterSkillInfo.counterTarget.IsSquadSelfAlive)
                {
                    return false;
                }

                if (skillSlot.m_buff.IsBind)
                {
                    return false;
                }

                skillSlot.Attack(selectedCounterSkillInfo.counterTarget);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles at most one repeat entry per call. Unlike ProcessCounterSkill, a dead caster's entry
    /// gives false, so bju moves on to the addition queue in the same step.
    /// </summary>
    private bool ProcessRepeatSkill()
    {
        if (repeatSkillQueue.Count > 0)
        {
            SelectedRepeatSkillInfo selectedRepeatSkillInfo = repeatSkillQueue.Dequeue();
            BattleSquadSlot skillSlot = selectedRepeatSkillInfo.skillSlot;
            // Entries for slots that are not pxz, or whose repeatTargets lacks pzg, are discarded with
            // false. The blocking flag depends on repeatTargets.isRepeatSkill: qdc when it is set, qde otherwise.
            if (skillSlot.IsSquadSelfAlive)
            {
                if (!selectedRepeatSkillInfo.repeatTargets.pzg)
                {
                    return false;
                }

                if (selectedRepeatSkillInfo.repeatTargets.isRepeatSkill)
                {
                    if (skillSlot.m_buff.HasSilence)
                    {
                        return false;
                    }
                }
                else if (skillSlot.m_buff.IsBind)
                {
                    return false;
                }

                skillSlot.Attack(selectedRepeatSkillInfo.repeatTargets);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Handles at most one addition entry per call; a dead caster's entry is dropped and false lets
    /// bju continue.
    /// </summary>
    private bool ProcessAdditionSkill()
    {
        if (additionSkillQueue.Count > 0)
        {
            SelectedAddtionSKillInfo selectedAddtionSKillInfo = additionSkillQueue.Dequeue();
            BattleSquadSlot skillSlot = selectedAddtionSKillInfo.skillSlot;
            if (skillSlot.IsSquadSelfAlive)
            {
                // An additionSkillIndex of -1 is checked against qde, and any other index against qdc. UseAdditionalAction
                // receives additionSkillIndex unchanged, including -1.
                if (selectedAddtionSKillInfo.additionSkillIndex == -1)
                {
                    if (skillSlot.m_buff.IsBind)
                    {
                        return false;
                    }
                }
                else if (skillSlot.m_buff.HasSilence)
                {
                    return false;
                }

                skillSlot.UseAdditionalAction(selectedAddtionSKillInfo.additionSkillIndex);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Flushes the slot's buffs and re-initialises the shared bgo for it. When bgo ends up READY,
    /// it logs a SELF entry with the slot as attacker and returns true, which makes
    /// UpdateNormalSkill hold the normal action back.
    /// </summary>
    private bool ApplyContinuousBuff(BattleSquadSlot slot)
    {
        slot.m_buff.FlushBuff();
        // AllClear runs before Init because bgo is one object reused for every slot.
        bgo.AllClear();
        bgo.Init(slot);
        if (bgo.state == ContinuousBuffSys.STATE.READY)
        {
            LogContinuousBuff(slot);
            return true;
        }

        return false;
    }

    private NORMAL_SKILL_DELAY_STATE_TYPE DelayState
    {
        get { return delayState; }
        set { delayState = value; }
    }

    private NORMAL_SKILL_SPEED_STATE_TYPE SpeedState
    {
        get { return speedState; }
        set { speedState = value; }
    }

    /// <summary>
    /// Coroutine that advances every live slot's gauge tick by tick until at least one slot reaches
    /// pte. It then queues those slots as normal actions in sorted order and marks the run
    /// FINISHED.
    /// </summary>
    private IEnumerator RunNormalSkillSpeed()
    {
        SpeedState = NORMAL_SKILL_SPEED_STATE_TYPE.PLAYING;
        // The slot list is built once per run; UpdateNormalSkill checks IsSquadSelfAlive again
        // when it dequeues an action.
        CollectActiveSlots();
        readySlots.Clear();
        normalSkillInfos.Clear();

        // The state is checked only between ticks. ResetNormalSkillFlow ends a run early by
        // setting SpeedState back to READY. Gauge gains already added to actionGauge are kept.
        while (SpeedState != NORMAL_SKILL_SPEED_STATE_TYPE.READY)
        {
            for (int i = 0; i < activeSlots.Count; i++)
            {
                BattleSquadSlot battleSquadSlot = activeSlots[i];
                // Each tick adds floor(quv × turnDelayValue × rbv()) to the slot's gauge actionGauge. The
                // slot is ready once actionGauge reaches pte (1,000,000). With quv 100, turnDelayValue 300
                // and rbv() 1.0, the step is 30,000, so the gauge fills on the 34th tick (33 ticks
                // give only 990,000). Every active slot gains on every tick, including slots that
                // become ready in that same tick.
                int num = Mathf.FloorToInt(battleSquadSlot.unitInstance.parameter.total.speed*turnDelayValue*Game.battle.GetCurSpeedMultifly());
                battleSquadSlot.actionGauge += num;

                if (battleSquadSlot.actionGauge >= pte)
                {
                    readySlots.Add(battleSquadSlot);
                }
            }

            // A tick in which nobody reaches pte waits turnDelayTime seconds and ticks again; a
            // tick with a ready slot goes straight on to queueing.
            if (readySlots.Count == 0)
            {
                yield return new WaitForSeconds(turnDelayTime);
                continue;
            }

            for (int j = readySlots.Count - 1; j >= 0; j--)
            {
                BattleSquadSlot slot = readySlots[j];
                SelectedNormalSkillInfo selectedNormalSkillInfo = normalSkillPool.GetNew();
                // reachedGauge keeps the overshoot past pte, so a slot at 1,030,000 sorts ahead of
                // one at 1,000,000.
                selectedNormalSkillInfo.Select(slot, slot.actionGauge);
                normalSkillInfos.Add(selectedNormalSkillInfo);
            }

            if (normalSkillInfos.Count > 1)
            {
                // Slots ready in the same tick are ordered by higher reachedGauge first, then higher quv,
                // then cha enum order, and then cfn position within the shared squad.
                normalSkillInfos.Sort(delegate(SelectedNormalSkillInfo a, SelectedNormalSkillInfo b)
                {
                    // For example, an enemy at 1,030,000 acts before a player at 1,000,000, and
                    // two player slots tied on gauge and speed go in squad-index order.
                    int num2 = b.reachedGauge.CompareTo(a.reachedGauge);
                    if (num2 == 0)
                    {
                        int num3 = a.skillSlot.unitInstance.parameter.total.speed;
                        int num4 = b.skillSlot.unitInstance.parameter.total.speed;
                        num2 = num4.CompareTo(num3);
                        if (num2 == 0)
                        {
                            if (a.skillSlot.teamType != b.skillSlot.teamType)
                            {
                                num2 = a.skillSlot.teamType.CompareTo(b.skillSlot.teamType);
                                return num2;
                            }

                            BattleSquad squad = a.skillSlot.GetMyBattleSquad();
                            int index = squad.GetIndexSquadSlotIsMySelf(a.skillSlot);
                            int index2 = squad.GetIndexSquadSlotIsMySelf(b.skillSlot);
                            num2 = index.CompareTo(index2);
                            return num2;
                        }

                        return num2;
                    }

                    return num2;
                });
            }

            for (int k = 0; k < normalSkillInfos.Count; k++)
            {
                SelectedNormalSkillInfo selectedNormalSkillInfo = normalSkillInfos[k];
                // SpendTurnGauge runs as each slot is queued, before its action plays.
                selectedNormalSkillInfo.skillSlot.SpendTurnGauge();
                normalSkillQueue.Enqueue(selectedNormalSkillInfo);
            }

            // FINISHED plus break leaves the loop; the last 0.01-second wait only delays the end
            // of the coroutine.
            SpeedState = NORMAL_SKILL_SPEED_STATE_TYPE.FINISHED;
            break;
        }

        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// The pause before the next normal action: DelayState stays PLAYING for the global delay,
    /// shortened by the battle's speed, then reads FINISHED. ResetNormalSkillFlow ends it early by
    /// setting READY, and a READY delay is left as it is.
    /// </summary>
    private IEnumerator rcx()
    {
        DelayState = NORMAL_SKILL_DELAY_STATE_TYPE.PLAYING;
        yield return new WaitForSeconds(GeneralData.GetGeneralData().BATTLE_GLOBAL_DELAY_TIME / Battle.Instance.GetCurSpeedMultifly());
        if (DelayState == NORMAL_SKILL_DELAY_STATE_TYPE.PLAYING)
        {
            DelayState = NORMAL_SKILL_DELAY_STATE_TYPE.FINISHED;
        }
    }

    /// <summary>
    /// Only PLAYING states go back to READY. A FINISHED speed state keeps its queued normal
    /// actions, and a FINISHED delay still lets the next one run without a new pause.
    /// </summary>
    private void ResetNormalSkillFlow()
    {
        if (DelayState == NORMAL_SKILL_DELAY_STATE_TYPE.PLAYING)
        {
            DelayState = NORMAL_SKILL_DELAY_STATE_TYPE.READY;
        }

        if (SpeedState == NORMAL_SKILL_SPEED_STATE_TYPE.PLAYING)
        {
            SpeedState = NORMAL_SKILL_SPEED_STATE_TYPE.READY;
        }
    }

    /// <summary>
    /// Plays one action held back by ApplyContinuousBuff without rechecking the buff. A dead slot's
    /// entry is dropped and gives false.
    /// </summary>
    private bool ProcessHeldNormalSkill()
    {
        bool result = false;
        if (heldNormalSkillQueue.Count > 0)
        {
            SelectedNormalSkillInfo selectedNormalSkillInfo = heldNormalSkillQueue.Dequeue();
            BattleSquadSlot skillSlot = selectedNormalSkillInfo.skillSlot;
            if (skillSlot.IsSquadSelfAlive)
            {
                if (skillSlot.m_buff.IsBind)
                {
                    skillSlot.actionGauge = 0;
                    skillSlot.LoseTurn();
                    skillSlot.GetMyBattleSquad().SetSquadCardCurtainOn(skillSlot, false);
                }
                else
                {
                    skillSlot.NormalAttack();
                }

                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// State machine for normal actions. On READY it starts a gauge run and drops held actions. On
    /// FINISHED with actions queued, a READY delay starts rcx, and a FINISHED delay lets the next
    /// action play and resets the delay to READY, so each action is followed by a fresh pause.
    /// PLAYING states do nothing.
    /// </summary>
    private void UpdateNormalSkill()
    {
        switch (SpeedState)
        {
            case NORMAL_SKILL_SPEED_STATE_TYPE.READY:
                Coroutine coroutine = Game.instance.StartCoroutine(RunNormalSkillSpeed());
                heldNormalSkillQueue.Clear();
                return;
            case NORMAL_SKILL_SPEED_STATE_TYPE.FINISHED:
                if (normalSkillQueue.Count > 0)
                {
                    switch (DelayState)
                    {
                        case NORMAL_SKILL_DELAY_STATE_TYPE.READY:
                            Coroutine coroutine2 = Game.instance.StartCoroutine(rcx());
                            break;
                        case NORMAL_SKILL_DELAY_STATE_TYPE.FINISHED:
                        {
                            SelectedNormalSkillInfo selectedNormalSkillInfo = normalSkillQueue.Dequeue();
                            BattleSquadSlot skillSlot = selectedNormalSkillInfo.skillSlot;
                            // A dead slot's entry is dropped with the delay still FINISHED, so the
                            // next queued action runs on the next call without a pause.
                            if (skillSlot.IsSquadSelfAlive)
                            {
                                // When a continuous buff fires, the action moves to
                                // heldNormalSkillQueue and the delay stays FINISHED; a later bju
                                // call plays it through ProcessHeldNormalSkill, ahead of active
                                // skills.
                                if (ApplyContinuousBuff(skillSlot))
                                {
                                    heldNormalSkillQueue.Enqueue(selectedNormalSkillInfo);
                                    return;
                                }

                                // The qde branch resets the gauge to 0, calls LoseTurn and then the
                                // squad's cex(skillSlot, false), instead of the NormalAttack action.
                                // ProcessHeldNormalSkill repeats this branch, so keep the two in
                                // step.
                                if (skillSlot.m_buff.IsBind)
                                {
                                    skillSlot.actionGauge = 0;
                                    skillSlot.LoseTurn();
                                    skillSlot.GetMyBattleSquad().SetSquadCardCurtainOn(skillSlot, false);
                                }
                                else
                                {
                                    skillSlot.NormalAttack();
                                }

                                DelayState = NORMAL_SKILL_DELAY_STATE_TYPE.READY;
                            }

                            break;
                        }
                    }
                }

                // Also checked after a dequeue, so playing the last queued action lets the next
                // call start a new gauge run.
                if (normalSkillQueue.Count == 0)
                {
                    SpeedState = NORMAL_SKILL_SPEED_STATE_TYPE.READY;
                    return;
                }

                break;
        }
    }

    /// <summary>
    /// True when the player currently has a selection.
    /// </summary>
    public bool rcv()
    {
        if (playerSelectedSkill != null)
        {
            if (!playerSelectedSkill.isEmpty)
            {
                return true;
            }
        }

        return false;
    }

    public void bjz()
    {
        // firstAIPassDone marks that the first AI pass has run, and only that pass gets firstTurn true. The
        // player side is chosen by AI only when pse is 1 or more.
        if (!Battle.Instance.firstAIPassDone)
        {
            if ((int)Battle.Instance.autoStartState >= 1)
            {
                UpdatePlayerSkillAI(true);
            }

            UpdateEnemySkillAI(true);
            Battle.Instance.firstAIPassDone = true;
        }
        else
        {
            if ((int)Battle.Instance.autoStartState >= 1)
            {
                UpdatePlayerSkillAI(false);
            }

            UpdateEnemySkillAI(false);
        }
    }

    private void UpdateEnemySkillAI(bool firstTurn = false)
    {
        // The enemy AI picks only while enemySelectedSkill.isEmpty is set, so a held selection stays
        // until it is used or cancelled.
        if (enemySelectedSkill.isEmpty)
        {
            SkillAIInfo skillAIInfo = SkillAI.gdd(enemySquad, playerSquad, firstTurn);
            if (skillAIInfo != null)
            {
                SetEnemySkill(skillAIInfo);
            }
        }
    }

    /// <summary>
    /// Applies the AI's pick through bjs with examine false, so SkillExamination is skipped but the
    /// input lock, slot range, icon, silence and skill checks still apply.
    /// </summary>
    private void UpdatePlayerSkillAI(bool firstTurn)
    {
        if (playerSelectedSkill.isEmpty)
        {
            SkillAIInfo skillAIInfo = SkillAI.gdd(playerSquad, enemySquad, firstTurn);
            if (skillAIInfo != null)
            {
                bool selected = bjs(playerSquad.GetIndexSquadSlotIsMySelf(skillAIInfo.caster), skillAIInfo.activeSkillIndex, false);
            }
        }
    }

    /// <summary>
    /// Adds the player's selection once it is ready; the Contains check keeps it from being added
    /// twice.
    /// </summary>
    private void QueuePlayerSkill()
    {
        if (IsPlayerSkillReady)
        {
            if (!pendingActiveSkills.Contains(playerSelectedSkill))
            {
                pendingActiveSkills.Add(playerSelectedSkill);
            }
        }
    }

    /// <summary>
    /// Adds the enemy's selection once it is ready; the Contains check keeps it from being added
    /// twice.
    /// </summary>
    private void QueueEnemySkill()
    {
        if (IsEnemySkillReady)
        {
            if (!pendingActiveSkills.Contains(enemySelectedSkill))
            {
                pendingActiveSkills.Add(enemySelectedSkill);
            }
        }
    }

    private void LogContinuousBuff(BattleSquadSlot slot)
    {
        BattleLog battleLog = Battle.Instance.logManager.bxi(BattleSquad.USE_TYPE.SELF);
        battleLog.SetAttacker(slot);
        Battle.Instance.logManager.bxl(battleLog);
        Battle.Instance.logManager.bxm();
    }

    private bool IsPlayerSkillPending
    {
        get { return pendingActiveSkills.Contains(playerSelectedSkill); }
    }

    private bool IsEnemySkillPending
    {
        get { return pendingActiveSkills.Contains(enemySelectedSkill); }
    }

    private bool HasPendingSkills
    {
        get
        {
            if (pendingActiveSkills.Count > 0)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Same three checks as IsPlayerSkillReady for the enemy; isEmpty is tested first, so skillSlot
    /// is read only when a selection exists.
    /// </summary>
    private bool IsEnemySkillReady
    {
        get
        {
            if (!enemySelectedSkill.isEmpty)
            {
                if (!enemySelectedSkill.globalCoolTime.isRunning)
                {
                    if (!enemySelectedSkill.skillSlot.GetSkillAlive(enemySelectedSkill.selectedSkillIndex).IsCharging)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    private bool IsPlayerSkillReady
    {
        get
        {
            // A selection is ready only when isEmpty, the global cooldown's isRunning and the skill
            // cooldown's IsCharging are all clear.
            if (!playerSelectedSkill.isEmpty)
            {
                if (!playerSelectedSkill.globalCoolTime.isRunning)
                {
                    if (!playerSelectedSkill.skillSlot.GetSkillAlive(playerSelectedSkill.selectedSkillIndex).IsCharging)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    private void ClearActiveSlots()
    {
        activeSlots.Clear();
    }

    /// <summary>
    /// Adds live player slots before live enemy slots; after that, the sort in RunNormalSkillSpeed
    /// decides the order in which ready slots act.
    /// </summary>
    private void CollectActiveSlots()
    {
        activeSlots.Clear();
        foreach (BattleSquadSlot battleSquadSlot in playerSquad.squadSlots)
        {
            if (battleSquadSlot.IsSquadSelfAlive)
            {
                activeSlots.Add(battleSquadSlot);
            }
        }

        foreach (BattleSquadSlot battleSquadSlot2 in enemySquad.squadSlots)
        {
            if (battleSquadSlot2.IsSquadSelfAlive)
            {
                activeSlots.Add(battleSquadSlot2);
            }
        }
    }

    /// <summary>
    /// Polled long-press check. Once a press has lasted 0.5 × Time.timeScale seconds, it shows the
    /// info panel for the pressed icon, or for the boss icon when pressedSlotIndex is -1, and then
    /// clears the press so the panel opens once.
    /// </summary>
    public void bkj()
    {
        if (!skillInfoShown)
        {
            if (Time.time - pressTime >= 0.5f*Time.timeScale && pressedObject != null)
            {
                if (pressedSlotIndex == -1)
                {
                    ShowBossSkillInfo(pressedObject);
                }
                else
                {
                    ShowSkillInfo(pressedSlotIndex, pressedSkillIndex);
                }

                ResetPress();
            }
        }
    }

    private void ResetPress()
    {
        pressedObject = null;
        pressTime = 0f;
        pressedSlotIndex = -1;
        pressedSkillIndex = -1;
    }

    /// <summary>
    /// PRESS records the icon. A RELEASE on the same object within the long-press time counts as a
    /// tap that may select the skill, and RELEASE then hides the info panel and clears the press in
    /// most paths.
    /// </summary>
    private void OnSkillIconInput(ref POINTER_INFO pointer, int slotIndex, int skillIndex)
    {
        if (pointer.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            pressedObject = pointer.targetObj;
            pressTime = Time.time;
            pressedSlotIndex = slotIndex;
            pressedSkillIndex = skillIndex;
            return;
        }

        if (pointer.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            if (pressedObject != null)
            {
                if (Time.time - pressTime < 0.5f*Time.timeScale && pressedObject == pointer.targetObj)
                {
                    if (TutorialManager.IsTutorialPlaying)
                    {
                        if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.FirstBattle)
                        {
                            // In step 14 of the first-battle tutorial, the two tutorial units must
                            // sit at FieldPosition 1 and 4 before a skill can be picked. Otherwise input is
                            // locked, a toast shows, and after one second a guide popup appears,
                            // the step is set to 14 again and input unlocks. The tap itself is
                            // dropped.
                            if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 14)
                            {
                                BattleSquadSlot firstSlot = playerSquad.GetSquadSlot(UnitManager.GetMyWarShopUnit().id);
                                BattleSquadSlot secondSlot = playerSquad.GetSquadSlot(UnitManager.GetEmperor().id);
                                if (firstSlot.FieldPosition() != 1)
                                {
                                    GameUI.Instance.TutorialLock();
                                    GameUI.ToastPopupMessegeWithTextID("Common_TutorialNeedSlotChange1");
                                    GameUI.Instance.DelayedAction(delegate
                                    {
                                        DungeonGuidePopupState.SetDimOnly(2f, Battle.Instance.heroSquad.Function_GameObject(1).transform, -90f, -100f);
                                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 14;
                                        GameUI.Instance.TutorialUnlock();
                                    }, 1f);
                                    HideSkillInfo();
                                    return;
                                }

                                if (secondSlot.FieldPosition() != 4)
                                {
                                    GameUI.Instance.TutorialLock();
                                    GameUI.ToastPopupMessegeWithTextID("Common_TutorialNeedSlotChange2");
                                    GameUI.Instance.DelayedAction(delegate
                                    {
                                        DungeonGuidePopupState.SetDimOnly(2f, Battle.Instance.heroSquad.Function_GameObject(4).transform, -150f, -100f);
                                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 14;
                                        GameUI.Instance.TutorialUnlock();
                                    }, 1f);
                                    HideSkillInfo();
                                    return;
                                }
                            }
                        }
                    }

                    // The tutorial test battle selects first, and checks CanUseSkill only
                    // afterwards, before calling OnTutorialSkillUsed.
                    if (Battle.Instance.CurState == Battle.BATTLE_STATE.BATTLE_TUTORIAL_TEST)
                    {
                        bool flag = bjs(slotIndex, skillIndex, true, true);
                        if (CanUseSkill(slotIndex, skillIndex))
                        {
                            Battle.Instance.OnTutorialSkillUsed();

                            if (BattleSkillGuide.GetEnableState())
                            {
                                BattleSkillGuide.SetSkillGuideState(true);
                            }
                        }
                    }
                    else
                    {
                        // While PlayerInfo.qmy is set or the debug panel is stacked, taps select
                        // nothing outside TRAINING.
                        if (PlayerInfo.qmy || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DEBUG_PANEL))
                        {
                            if (Battle.Instance.CurState != Battle.BATTLE_STATE.TRAINING)
                            {
                                return;
                            }
                        }

                        // With a reservation stored, tapping the icon that is already selected
                        // drops the reservation; bjs below then toggles that same selection off.
                        if (!reservedSkill.isEmpty)
                        {
                            if (CanUseSkill(slotIndex, skillIndex))
                            {
                                if (bjr(slotIndex, skillIndex))
                                {
                                    reservedSkill.Clear();
                                }
                            }
                        }

                        // In TRAINING and WORLD_BOSS a new selection replaces the reservation,
                        // which is filled from the new selection only while enemySquad.pwy is set.
                        if (bjs(slotIndex, skillIndex, true, true))
                        {
                            if (Battle.Instance.CurState == Battle.BATTLE_STATE.TRAINING ||
                                Battle.Instance.CurState == Battle.BATTLE_STATE.WORLD_BOSS)
                            {
                                reservedSkill.Clear();

                                if (enemySquad.pwy)
                                {
                                    reservedSkill.Select(playerSelectedSkill.skillSlot, playerSelectedSkill.selectedSkillIndex);
                                }
                            }
                        }

                        if (BattleSkillGuide.GetEnableState())
                        {
                            BattleSkillGuide.SetSkillGuideState(true);
                        }
                    }
                }
            }

            HideSkillInfo();
            return;
        }

        // These events close an info panel opened by a long press and clear the press.
        if (pointer.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            pointer.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
            pointer.evt == POINTER_INFO.INPUT_EVENT.MOVE)
        {
            HideSkillInfo();
        }
    }

    /// <summary>
    /// Shows the info panel for one icon, placed at its frame's x. The first and last frames move
    /// it inward by half the SkillInfoBox width, so with a box 300 wide slot 0's panel shifts 150
    /// to the right.
    /// </summary>
    private void ShowSkillInfo(int slotIndex, int skillIndex)
    {
        // IsPossibleNumber - 1 < slotIndex refuses slots past the squad's count; with 3 slots,
        // index 3 is refused.
        if (playerSquad.IsPossibleNumber - 1 < slotIndex)
        {
            return;
        }

        BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(slotIndex);
        if (!slot.IsUnitDataPossible)
        {
            return;
        }

        GarsaTo.ActiveSkill activeSkill = slot.unitInstance.GetActiveSkill(skillIndex);
        if (activeSkill == null)
        {
            return;
        }

        Vector3 localPosition = bib[slotIndex].localPosition;
        float num = SkillIconUI.Find("SkillInfoBox").GetComponent<PackedSprite>().width/2f;
        if (slotIndex == 0)
        {
            localPosition.x += num;
        }
        else if (slotIndex == 4)
        {
            localPosition.x -= num;
        }

        Battle.Instance.ShowSkillInfo(activeSkill, localPosition.x);
        skillInfoShown = true;
    }

    private void HideSkillInfo()
    {
        Battle.Instance.HideSkillInfo();
        ResetPress();
        skillInfoShown = false;
    }

    /// <summary>
    /// Handlers for icons 0 to 9; each passes icon / 2 as the slot and icon % 2 as the skill.
    /// </summary>
    private void OnSkillButton0Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 0, 0);
    }

    private void OnSkillButton1Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 0, 1);
    }

    private void OnSkillButton2Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 1, 0);
    }

    private void OnSkillButton3Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 1, 1);
    }

    private void OnSkillButton4Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 2, 0);
    }

    private void OnSkillButton5Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 2, 1);
    }

    private void OnSkillButton6Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 3, 0);
    }

    private void OnSkillButton7Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 3, 1);
    }

    private void OnSkillButton8Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 4, 0);
    }

    private void OnSkillButton9Input(ref POINTER_INFO pointer)
    {
        OnSkillIconInput(ref pointer, 4, 1);
    }

    /// <summary>
    /// Shows the cast display for a filled selection at the caster's effctFont.
    /// </summary>
    public void bjd(SelectedActiveSkillInfo info, GarsaTo.ActiveSkill skill)
    {
        if (info != null)
        {
            if (!info.isEmpty)
            {
                // Only a caster with a pyd is passed on to ShowSkillCast.
                if (!(info.skillSlot.skill_cast_obj == null))
                {
                    Battle.Instance.ShowSkillCast(info.skillSlot.effctFont, skill);
                }
            }
        }
    }

    /// <summary>
    /// Hides the cast display that bjd(info, skill) showed for this selection's caster.
    /// </summary>
    public void bjd(SelectedActiveSkillInfo info)
    {
        if (info != null)
        {
            if (!info.isEmpty)
            {
                if (!(info.skillSlot.skill_cast_obj == null))
                {
                    Battle.Instance.HideSkillCast(info.skillSlot.effctFont);
                }
            }
        }
    }

    /// <summary>
    /// Runs the same checks as bjs without examination or selection; true means a tap could select
    /// this icon.
    /// </summary>
    private bool CanUseSkill(int slotIndex, int skillIndex)
    {
        if (IsInputLocked)
        {
            return false;
        }

        if (playerSquad.IsPossibleNumber - 1 < slotIndex)
        {
            return false;
        }

        BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(slotIndex);
        if (!slot.IsUnitDataPossible)
        {
            return false;
        }

        if (!slot.ShowsSkillIcons)
        {
            return false;
        }

        if (slot.m_buff.HasSilence)
        {
            return false;
        }

        GarsaTo.ActiveSkill activeSkill = slot.unitInstance.GetActiveSkill(skillIndex);
        if (activeSkill == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when the player's current selection is skill skillIndex of the slot at slotIndex.
    /// </summary>
    public bool bjr(int slotIndex, int skillIndex)
    {
        BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(slotIndex);
        if (!playerSelectedSkill.isEmpty)
        {
            if (playerSelectedSkill.skillSlot == slot)
            {
                if (playerSelectedSkill.selectedSkillIndex == skillIndex)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Selects a player skill and returns true only when a new selection was made. Tapping the
    /// selected icon again cancels it with bkn and returns false, which toggles it off; any other
    /// valid pick replaces the old one, moves the reserved effect to the new icon and shows its
    /// cast display.
    /// </summary>
    public bool bjs(int slotIndex, int skillIndex, bool examine, bool fromInput = false)
    {
        if (IsInputLocked)
        {
            return false;
        }

        if (playerSquad.IsPossibleNumber - 1 < slotIndex)
        {
            return false;
        }

        BattleSquadSlot slot = playerSquad.GetBattleSquadSlotSearchIndex(slotIndex);
        if (!slot.IsUnitDataPossible)
        {
            return false;
        }

        if (!slot.ShowsSkillIcons)
        {
            return false;
        }

        if (slot.m_buff.HasSilence)
        {
            return false;
        }

        GarsaTo.ActiveSkill skill = slot.unitInstance.GetActiveSkill(skillIndex);
        if (skill == null)
        {
            return false;
        }

        // When examine is true, SkillExamination runs and any refusal is shown through ShowRefusal. AI
        // selections pass false and skip both steps.
        if (examine)
        {
            SkillExamination.REFUSE_TYPE refusal = SkillExamination.Examine(slot, skill);
            if (refusal != SkillExamination.REFUSE_TYPE.NONE)
            {
                SkillExamination.ShowRefusal(refusal);
                return false;
            }
        }

        if (!playerSelectedSkill.isEmpty)
        {
            if (playerSelectedSkill.skillSlot == slot)
            {
                if (playerSelectedSkill.selectedSkillIndex == skillIndex)
                {
                    bkn();
                    return false;
                }
            }
        }

        // bkn runs before bks because it parks the reserved effect and hides the old cast display;
        // run afterwards, it would park the effect just placed on the new icon.
        bkn();
        bks(slotIndex, skillIndex);
        playerSelectedSkill.Select(slot, skillIndex);
        bjd(playerSelectedSkill, skill);
        return true;
    }

    /// <summary>
    /// Cancels the player selection. bjd reads skillSlot, so it must run before Clear empties the selection.
    /// The reserved effect is parked at the end.
    /// </summary>
    public void bkn()
    {
        if (pendingActiveSkills.Contains(playerSelectedSkill))
        {
            bool flag = pendingActiveSkills.Remove(playerSelectedSkill);
        }

        bjd(playerSelectedSkill);
        playerSelectedSkill.Clear();
        bkt();
    }

    /// <summary>
    /// Enemy counterpart of bkn; it does not touch the reserved effect.
    /// </summary>
    public void bko()
    {
        if (pendingActiveSkills.Contains(enemySelectedSkill))
        {
            bool flag = pendingActiveSkills.Remove(enemySelectedSkill);
        }

        bjd(enemySelectedSkill);
        enemySelectedSkill.Clear();
    }

    /// <summary>
    /// Cancels the player's selection if it belongs to slot and reports whether it did.
    /// </summary>
    public bool rcy(BattleSquadSlot slot)
    {
        bool result = false;
        if (!playerSelectedSkill.isEmpty)
        {
            if (playerSelectedSkill.skillSlot == slot)
            {
                bkn();
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Cancels the enemy's selection if it belongs to slot.
    /// </summary>
    public void bjg(BattleSquadSlot slot)
    {
        if (!enemySelectedSkill.isEmpty)
        {
            if (enemySelectedSkill.skillSlot == slot)
            {
                bko();
            }
        }
    }

    /// <summary>
    /// Stores the AI pick first. When the unit has no active skill at that index, the selection
    /// stays but no cast display is shown.
    /// </summary>
    private void SetEnemySkill(SkillAIInfo info)
    {
        enemySelectedSkill.Select(info.caster, info.activeSkillIndex);
        GarsaTo.ActiveSkill activeSkill = enemySelectedSkill.skillSlot.unitInstance.GetActiveSkill(info.activeSkillIndex);
        if (activeSkill == null)
        {
            return;
        }

        bjd(enemySelectedSkill, activeSkill);
    }

    /// <summary>
    /// The icon-index getters here throw UnityException outside 0 to 9, while the per-slot getters
    /// further down return null outside 0 to 4.
    /// </summary>
    public ParticleSystem[] bjd(int index)
    {
        if (index >= 0)
        {
            if (index <= 9)
            {
                return bii[index];
            }
        }

        throw new UnityException();
    }

    public SpriteRoot rcz(int index)
    {
        if (index >= 0)
        {
            if (index <= 9)
            {
                return big[index];
            }
        }

        throw new UnityException();
    }

    public SpriteRoot bje(int index)
    {
        if (index >= 0)
        {
            if (index <= 9)
            {
                return bih[index];
            }
        }

        throw new UnityException();
    }

    public Transform rda(int index)
    {
        if (index >= 0)
        {
            if (index <= 9)
            {
                return bic[index];
            }
        }

        throw new UnityException();
    }

    /// <summary>
    /// Returns null for a slot outside 0 to 4 or a skill outside 0 to 1, which bks and bku treat as
    /// nothing to do.
    /// </summary>
    public Transform bjd(int slotIndex, int skillIndex)
    {
        Transform result = null;
        if (slotIndex >= 0)
        {
            if (slotIndex < 5)
            {
                if (skillIndex >= 0)
                {
                    if (skillIndex < 2)
                    {
                        result = bic[slotIndex*2 + skillIndex];
                    }
                }
            }
        }

        return result;
    }

    public SpriteRoot bjf(int index)
    {
        SpriteRoot result = null;
        if (index >= 0)
        {
            if (index < 5)
            {
                result = bif[index];
            }
        }

        return result;
    }

    public Transform rdb(int index)
    {
        Transform result = null;
        if (index >= 0)
        {
            if (index < 5)
            {
                result = bhz[index];
            }
        }

        return result;
    }

    /// <summary>
    /// Hides the particle hero of each slot in order and stops at the first slot without one.
    /// </summary>
    public void bkp()
    {
        for (int i = 0; i < 5; i++)
        {
            SpriteRoot spriteRoot = bjf(i);
            if (spriteRoot == null)
            {
                return;
            }

            spriteRoot.Hide(true);
        }
    }

    /// <summary>
    /// Hides or shows the particle hero of one player slot; enemy slots return at once.
    /// </summary>
    public void bje(BattleSquadSlot slot, bool hide)
    {
        if (slot.teamType == BattleSquad.TYPE.ENEMY)
        {
            return;
        }

        BattleSquad squad = slot.GetMyBattleSquad();
        int index = squad.GetIndexSquadSlotIsMySelf(slot);
        SpriteRoot spriteRoot = bjf(index);
        if (spriteRoot == null)
        {
            return;
        }

        spriteRoot.Hide(hide);
    }

    /// <summary>
    /// Hides the debuff icon sprite of each slot in order and stops at the first missing transform.
    /// </summary>
    public void bkq()
    {
        for (int i = 0; i < 5; i++)
        {
            Transform transform = rde(i);
            if (transform == null)
            {
                return;
            }

            Sprite component = transform.GetComponent<Sprite>();
            component.Hide(true);
        }
    }

    /// <summary>
    /// Hides or shows the debuff icon sprite of one player slot; enemy slots return at once.
    /// </summary>
    public void bjf(BattleSquadSlot slot, bool hide)
    {
        if (slot.teamType == BattleSquad.TYPE.ENEMY)
        {
            return;
        }

        BattleSquad squad = slot.GetMyBattleSquad();
        int index = squad.GetIndexSquadSlotIsMySelf(slot);
        Transform transform = rde(index);
        if (transform == null)
        {
            return;
        }

        Sprite component = transform.GetComponent<Sprite>();
        component.Hide(hide);
    }

    public Transform rde(int index)
    {
        Transform result = null;
        if (index >= 0)
        {
            if (index < 5)
            {
                result = bia[index];
            }
        }

        return result;
    }

    /// <summary>
    /// bjg(index) and rdc(slot, skill) read Cooltime_G sprites through bje(index); bjh(index) and
    /// bje(slot, skill) read Cooltime_S sprites through rcz. Slot 2, skill 1 maps to index 5.
    /// </summary>
    public SpriteRoot bjg(int index)
    {
        return bje(index);
    }

    public SpriteRoot rdc(int slotIndex, int skillIndex)
    {
        return bje(slotIndex*2 + skillIndex);
    }

    public SpriteRoot bjh(int index)
    {
        return rcz(index);
    }

    public SpriteRoot bje(int slotIndex, int skillIndex)
    {
        return rcz(slotIndex*2 + skillIndex);
    }

    /// <summary>
    /// Returns the targetScope transform at slot × 2 + skill, or null for a slot outside 0 to 4.
    /// </summary>
    public Transform rdf(int slotIndex, int skillIndex)
    {
        Transform result = null;
        int num = slotIndex*2 + skillIndex;
        if (slotIndex >= 0)
        {
            if (slotIndex < 5)
            {
                result = bid[num];
            }
        }

        return result;
    }

    public ParticleSystem[] rdd(int slotIndex, int skillIndex)
    {
        return bjd(slotIndex*2 + skillIndex);
    }

    private Transform SkillReservedTransform
    {
        get
        {
            if (skillReserved == null)
            {
                skillReserved = SelectUIPool.Find(SkillReservedName).transform;
            }

            return skillReserved;
        }
    }

    /// <summary>
    /// Returns the reserved effect's particles and looks them up once if InitSkillIconUI has not
    /// already done so.
    /// </summary>
    public ParticleSystem[] rcn()
    {
        if (reservedParticles == null)
        {
            reservedParticles = SkillReservedTransform.gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        return reservedParticles;
    }

    /// <summary>
    /// Moves the reserved effect onto an icon at reservedEffectOffset and restarts it; an invalid
    /// slot or skill leaves it where it is.
    /// </summary>
    public void bks(int slotIndex, int skillIndex)
    {
        Transform transform = bjd(slotIndex, skillIndex);
        if (transform == null)
        {
            return;
        }

        SkillReservedTransform.parent = transform;
        SkillReservedTransform.localPosition = reservedEffectOffset;
        ParticleSystem[] array = rcn();

        foreach (ParticleSystem particleSystem in array)
        {
            particleSystem.Stop();
            particleSystem.Clear();
            particleSystem.Play();
        }
    }

    /// <summary>
    /// Parks the reserved effect back at the origin of SelectUIPool and stops it; bkn and the
    /// resets use this to take it off an icon.
    /// </summary>
    public void bkt()
    {
        SkillReservedTransform.parent = SelectUIPool;
        SkillReservedTransform.localPosition = Vector3.zero;
        ParticleSystem[] array = rcn();

        foreach (ParticleSystem particleSystem in array)
        {
            particleSystem.Stop();
            particleSystem.Clear();
        }
    }

    public ParticleSystem[] rcp()
    {
        if (startParticles == null)
        {
            startParticles = SkillStartTransform.gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        return startParticles;
    }

    /// <summary>
    /// Moves the start effect onto the icon of a cast at startEffectOffset and restarts it; an
    /// invalid slot or skill leaves it where it is.
    /// </summary>
    public void bku(int slotIndex, int skillIndex)
    {
        Transform transform = bjd(slotIndex, skillIndex);
        if (transform == null)
        {
            return;
        }

        SkillStartTransform.parent = transform;
        SkillStartTransform.localPosition = startEffectOffset;
        ParticleSystem[] array = rcp();

        foreach (ParticleSystem particleSystem in array)
        {
            particleSystem.Stop();
            particleSystem.Clear();
            particleSystem.Play();
        }
    }

    /// <summary>
    /// Parks the start effect at the origin of SelectUIPool and stops it; ProcessActiveSkill calls
    /// this before moving it to a new icon.
    /// </summary>
    public void bkv()
    {
        SkillStartTransform.parent = SelectUIPool;
        SkillStartTransform.localPosition = Vector3.zero;
        ParticleSystem[] array = rcp();

        foreach (ParticleSystem particleSystem in array)
        {
            particleSystem.Stop();
            particleSystem.Clear();
        }
    }

    /// <summary>
    /// Found by scene path on first use after InitSkillIconUI clears it; GameObject.Find only finds
    /// active objects.
    /// </summary>
    private Transform SkillIconUI
    {
        get
        {
            if (skillIconUI == null)
            {
                skillIconUI = GameObject.Find(SkillIconUIPath).transform;
            }

            return skillIconUI;
        }
    }

    private Transform SelectUIPool
    {
        get
        {
            if (selectUIPool == null)
            {
                selectUIPool = SkillIconUI.Find(SelectUIPoolName).transform;
            }

            return selectUIPool;
        }
    }

    private Transform SkillStartTransform
    {
        get
        {
            if (skillStart == null)
            {
                skillStart = SelectUIPool.Find(SkillStartName).transform;
            }

            return skillStart;
        }
    }

    /// <summary>
    /// Uses the world-boss HUD path once the AfterMaxLevelBattle tutorial is cleared, and the
    /// tutorial-boss path otherwise. The choice is cached, and InitSkillIconUI does not clear it.
    /// </summary>
    private Transform BossSkillIcon
    {
        get
        {
            if (bossSkillIcon == null)
            {
                if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AfterMaxLevelBattle))
                {
                    bossSkillIcon = GameObject.Find(WorldBossSkillIconPath).transform;
                }
                else
                {
                    bossSkillIcon = GameObject.Find(TutorialBossSkillIconPath).transform;
                }
            }

            return bossSkillIcon;
        }
    }

    private Transform SkillIconCenter
    {
        get
        {
            if (skillIconCenter == null)
            {
                skillIconCenter = BossSkillIcon.Find(SkillIconCenterName).transform;
            }

            return skillIconCenter;
        }
    }

    private Transform SkillIconPool
    {
        get
        {
            if (skillIconPool == null)
            {
                skillIconPool = BossSkillIcon.Find(SkillIconPoolName).transform;
            }

            return skillIconPool;
        }
    }

    /// <summary>
    /// Rebuilds the boss skill icons for unit. All buttons are first gathered under SkillIconPool
    /// and then assigned in the order GetComponentsInChildren returns them, each getting
    /// OnBossSkillIconInput as its handler.
    /// </summary>
    public void bjd(GarsaTo.Unit unit)
    {
        UIButton[] componentsInChildren = SkillIconCenter.GetComponentsInChildren<UIButton>();

        foreach (UIButton componentsInChild in componentsInChildren)
        {
            componentsInChild.transform.parent = SkillIconPool;
            componentsInChild.transform.localPosition = Vector3.zero;
        }

        UIButton[] array = SkillIconPool.GetComponentsInChildren<UIButton>();
        // The first num buttons get active skills in one row under SkillIconCenter, 70 apart. The
        // next num2 get awakened skills 70 lower and stay under SkillIconPool. With num 3 and num2 2, x
        // is 0, 70, 140 and then 0, 70 at y -70. Buttons beyond num + num2 keep their previous
        // skill.
        int num = unit.GetActiveSkillNum();
        int num2 = unit.GetAwakenedSkillNum();
        int num3 = 0;

        foreach (UIButton uIButton in array)
        {
            uIButton.SetInputDelegate(OnBossSkillIconInput);
            uIButton.transform.localScale = Vector3.one;

            if (num3 < num)
            {
                SkillIcon component = uIButton.GetComponent<SkillIcon>();
                component.SetUseObjectPool(false);
                component.SetSkill(UnitSys.GetActiveSkill(unit));
                uIButton.transform.parent = SkillIconCenter;
                uIButton.transform.localPosition = new Vector3(num3*70, 0f, 0f);
            }
            else if (num3 < num + num2)
            {
                SkillIcon component2 = uIButton.GetComponent<SkillIcon>();
                component2.SetUseObjectPool(false);
                component2.SetSkill(UnitSys.GetAwakenSkill(unit, num3 - num));
                uIButton.transform.localPosition = new Vector3((num3 - num)*70, -70f, 0f);
            }

            // Every button ends at half scale on the battle UI layer, including those past num +
            // num2.
            uIButton.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            Util.SetSpriteLayer(uIButton.gameObject, Game.battleUILayer);
            num3++;
        }
    }

    /// <summary>
    /// Boss icons only show info on a long press. PRESS records the object with slot -1, so bkj
    /// calls ShowBossSkillInfo, and RELEASE, TAP, MOVE_OFF or MOVE hide the panel; no tap selects
    /// anything.
    /// </summary>
    private void OnBossSkillIconInput(ref POINTER_INFO pointer)
    {
        if (pointer.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            pressedObject = pointer.targetObj;
            pressTime = Time.time;
            pressedSlotIndex = -1;
            pressedSkillIndex = 0;
            return;
        }

        if (pointer.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            HideBossSkillInfo();
            return;
        }

        if (pointer.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            pointer.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
            pointer.evt == POINTER_INFO.INPUT_EVENT.MOVE)
        {
            HideBossSkillInfo();
        }
    }

    /// <summary>
    /// Shows info only when the icon's skill is a GarsaTo.ActiveSkill, passing -1 as the x position
    /// instead of a frame position.
    /// </summary>
    private void ShowBossSkillInfo(IUIObject uiObject)
    {
        UIButton uIButton = uiObject as UIButton;
        SkillIcon component = uIButton.GetComponent<SkillIcon>();
        GarsaTo.ActiveSkill activeSkill = component.GetSkill() as GarsaTo.ActiveSkill;
        if (activeSkill == null)
        {
            return;
        }

        Battle.Instance.ShowSkillInfo(activeSkill, -1f);
        skillInfoShown = true;
    }

    private void HideBossSkillInfo()
    {
        Battle.Instance.HideSkillInfo();
        ResetPress();
        skillInfoShown = false;
    }

    /// <summary>
    /// Drops a selection whose skill has pattern id 2045, 2145 or 1191 when HitTarget finds no
    /// target squad for it. The player's selection is checked first, then the enemy's, and only for
    /// casters that ShowsSkillIcons.
    /// </summary>
    public void blc()
    {
        if (!playerSelectedSkill.isEmpty)
        {
            if (playerSelectedSkill.skillSlot.ShowsSkillIcons)
            {
                GarsaTo.ActiveSkillPatternInfo pattern = ActiveSkillSys.GetPatternInfo(playerSelectedSkill.activeSkill);
                if (pattern.__ne52d9c508c502347344d8c07 == 2045 ||
                    pattern.__ne52d9c508c502347344d8c07 == 2145 ||
                    pattern.__ne52d9c508c502347344d8c07 == 1191)
                {
                    // HitTarget writes into the shared targetingLog.atk_targetset passed by ref,
                    // so the enemy check below overwrites the player's result.
                    TargetingPattern.HitTarget(playerSelectedSkill.skillSlot, ref targetingLog.atk_targetset, playerSelectedSkill.activeSkill, pattern);

                    if (targetingLog.atk_targetset.m_dicTargetSquad.Count == 0)
                    {
                        bkn();
                    }
                }
            }
        }

        if (enemySelectedSkill.isEmpty)
        {
            return;
        }

        if (enemySelectedSkill.skillSlot.ShowsSkillIcons)
        {
            GarsaTo.ActiveSkillPatternInfo pattern2 = ActiveSkillSys.GetPatternInfo(enemySelectedSkill.activeSkill);
            if (pattern2.__ne52d9c508c502347344d8c07 == 2045 ||
                pattern2.__ne52d9c508c502347344d8c07 == 2145 ||
                pattern2.__ne52d9c508c502347344d8c07 == 1191)
            {
                TargetingPattern.HitTarget(enemySelectedSkill.skillSlot, ref targetingLog.atk_targetset, enemySelectedSkill.activeSkill, pattern2);

                if (targetingLog.atk_targetset.m_dicTargetSquad.Count == 0)
                {
                    bko();
                }
            }
        }
    }
}
