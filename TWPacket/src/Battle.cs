using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// The battle: one instance (Game.battle, also Battle.Instance) that a *BattleStartState fills with
/// the party, the stage's enemies and waves, runs frame by frame while its state is PLAYING and
/// ends with a BattleResult and the finish request for the kind of battle.
/// </summary>
public class Battle
{
    public enum BATTLE_STATE
    {
        BATTLE_EMPTY,
        BATTLE_SETTING,
        BATTLE_QUEUE_READY,
        PLAY_CUTSCENE,
        BOSS_MOVIE,
        PLAYING,
        TRAINING,
        WORLD_BOSS,
        BATTLE_TUTORIAL_TEST,
        BATTLE_WIN,
        BATTLE_FAIL,
        BATTLE_RESULT_ANIMATION_WIN,
        BATTLE_RESULT_ANIMATION_FAIL,
        BATTLE_RESULT_ANIMATION_FAIL_FADE,
        BATTLE_END,
        BOSS_RESULT,
        RESULT,
        FINISH,
        Continue,
        BACK,
        QUIT,
    }

    // The value goes to the server as "winner".
    public enum BATTLE_RESULT_STATE
    {
        LOSE = 0,
        WIN = 1,
        DRAW = 2,
        GIVEUP = 3,
    }

    // Stored per dungeon category as a byte (UserData.AutoInBattle ...).
    public enum AutoStartState
    {
        AUTO_OFF = 0,
        AUTO_ON_1_T = 1,
        AUTO_ON_2_T = 2,
    }

    public static Battle Instance;

    // Everything the account owns that a battle reads, filled from the login/battle-start answers.
    public static Dictionary<long, TWJewelInstance> JewelInstanceDic = new Dictionary<long, TWJewelInstance>();
    public static Dictionary<long, TWEquipmentInstance> EquipmentInstanceDic = new Dictionary<long, TWEquipmentInstance>();
    public static Dictionary<Artifact.ArtifactType, int> ArtifactInstanceDic = new Dictionary<Artifact.ArtifactType, int>();

    /// <summary>Artifacts of the enemy side; enemy units (id 0 or below) read their artifact options here instead of Game.artifact.</summary>
    public static ArtifactInfo EnemyArtifact = new ArtifactInfo();


    // ---------------------------------------------------------------- what is fought

    public Dungeon CurrentDungeon;
    public Dungeon PrevDungeon;
    public Stage CurrentStage;
    public Stage PrevStage;
    public Dungeon.DUNGEON_CATEGORY CurrentCategory;
    public Dungeon.DUNGEON_CATEGORY PrevCategory;
    public int CurrentTowerFloor;
    public int PrevTowerFloor;
    public int CurrentJewelFloor;
    public int PrevJewelFloor;
    public int CurrentEquipFloor;
    public int PrevEquipFloor;
    public BossRaidItem CurrentBossRaidItem;
    public int worldboss_gameData_index;
    public Party m_Party;

    // PvP: the opponent.
    public string EnemyNickname;
    public long EnemyUserNo;
    public int pvpRevengerIndex;
    public int PvPTurnCount;

    // Secret dungeon: its owner (secretOwnerUserId) and stage (secretStageId), the guild skill and refugee order sent at start.
    public long secretOwnerUserId;
    public int secretStageId;
    public int _oldGuildSkillIndex;
    public bool _bRefugeesOrder;
    public List<DungeonUnit> _dungeonUnitList = new List<DungeonUnit>();

    // ---------------------------------------------------------------- the run

    public BATTLE_STATE CurState = BATTLE_STATE.BATTLE_EMPTY;
    public BATTLE_RESULT_STATE _battleResult = BATTLE_RESULT_STATE.LOSE;
    public AutoStartState autoStartState = AutoStartState.AUTO_OFF;

    public BattleSquad heroSquad;
    public BattleSquad enemySquad;
    public BattleATB atb = new BattleATB();
    public BattleLogManager logManager = new BattleLogManager();
    public BattleBundle m_BattleBundle;
    public BattleResult battleResult = new BattleResult();
    public List<BattleLoot> loots = new List<BattleLoot>();
    public GameObject spriteParent;
    public BattleTargetPerf perf_target = new BattleTargetPerf();

    // The wave being fought (0-based); the finish request reports it.
    public int currentWave;
    // The first AI pass of the battle has run.
    public bool firstAIPassDone;
    // Party actors placed in this battle.
    public int placedActorCount;
    public int m_TotalEnemyNumber;
    public int m_NumEnemyOnBattlefield;
    public int m_NumBonusMob;
    public int MonsterLevel;
    // While set, leaving the app does not pause the battle.
    public bool FreezStateBattlePause;
    // The pause popup was opened by the player (its frame animates).
    public bool pausedByPlayer;

    private int m_attackSpeed = 1;
    private bool m_paused;
    private bool m_hold;
    private bool m_checkEnd = true;
    private bool m_finishSent;

    public Battle()
    {
        Instance = this;
    }

    // ---------------------------------------------------------------- unit look-up

    /// <summary>The unit of a battle slot: the player's own units, a friend's helping unit, else the enemy and guest units of this battle.</summary>
    public static TWUnitInstance GetUnitInstance(long unitId)
    {
        TWUnitInstance unit = UnitManager.GetUnit(unitId);
        if (unit == null && TWSocial.IsSocialUnit(unitId))
        {
            unit = TWSocial.Instance.GetUnitInstanceByID(unitId);
        }
        if (unit != null)
        {
            return unit;
        }
        for (int i = 0; Game.BEnemy != null && i < Game.BEnemy.Length; ++i)
        {
            if (Game.BEnemy[i] == null)
            {
                continue;
            }
            foreach (BattleEnemyUnitInfo info in Game.BEnemy[i].list)
            {
                if (info.id == unitId)
                {
                    return info.unitInstance;
                }
            }
        }
        return null;
    }

    /// <summary>The slot that holds the unit, on either side, or null.</summary>
    public static BattleSquadSlot GetSquadSlot(long unitId)
    {
        if (Instance == null)
        {
            return null;
        }
        BattleSquadSlot slot = null;
        if (Instance.heroSquad != null)
        {
            slot = Instance.heroSquad.GetSquadSlot(unitId);
        }
        if (slot == null && Instance.enemySquad != null)
        {
            slot = Instance.enemySquad.GetSquadSlot(unitId);
        }
        return slot;
    }

    public BattleSquad.TYPE HomeTeamType
    {
        get { return BattleSquad.TYPE.HERO; }
    }

    // ---------------------------------------------------------------- entering (BattlePrepareState)

    /// <summary>First load step: a new battle for CurrentStage with the chosen party.</summary>
    public void BattleStateLoadBase()
    {
        ResetData();
        if (m_Party == null)
        {
            m_Party = Game.partySet.mainParty;
        }
        if (m_BattleBundle == null)
        {
            m_BattleBundle = new BattleBundle();
        }
        SetupPresentation();
        CurState = BATTLE_STATE.BATTLE_SETTING;
    }

    /// <summary>Forgets the last battle.</summary>
    public void ResetData()
    {
        currentWave = 0;
        firstAIPassDone = false;
        placedActorCount = 0;
        PvPTurnCount = 0;
        m_paused = false;
        m_hold = false;
        m_checkEnd = true;
        m_finishSent = false;
        pausedByPlayer = false;
        _battleResult = BATTLE_RESULT_STATE.LOSE;
        loots.Clear();
        UpdateBattleEnemyInfos();
    }

    /// <summary>Second load step: the icon materials on the sprite managers the bundle found (BattleBundle.SetBattleObject runs before).</summary>
    public void LoadIconMaterials()
    {
        m_BattleBundle.CreateAndApplyAtlasMaterials();
    }

    /// <summary>Third load step: the field and its slots.</summary>
    public void InitSquads()
    {
        heroSquad = new BattleSquad(BattleSquad.TYPE.HERO, BattleSquad.USE_TYPE.BATTLE);
        enemySquad = new BattleSquad(BattleSquad.TYPE.ENEMY, BattleSquad.USE_TYPE.BATTLE);
        heroSquad.Init(true);
        enemySquad.Init(true);
    }

    /// <summary>Last load step: the party, the first wave and the turn order; then the battle waits for the fight to start.</summary>
    public void SetupPartyAndFirstWave()
    {
        heroSquad.SetupHero(m_Party);
        MakeWave(0);
        atb.bjd(heroSquad, enemySquad);
        _checkAuto();
        CurState = BATTLE_STATE.BATTLE_QUEUE_READY;
    }

    /// <summary>Counts the enemies of all waves of the stage (after the battle-start answer).</summary>
    public void UpdateBattleEnemyInfos()
    {
        m_TotalEnemyNumber = 0;
        m_NumBonusMob = 0;
        MonsterLevel = 0;
        for (int i = 0; Game.BEnemy != null && i < Game.BEnemy.Length; ++i)
        {
            if (Game.BEnemy[i] == null)
            {
                continue;
            }
            foreach (BattleEnemyUnitInfo info in Game.BEnemy[i].list)
            {
                ++m_TotalEnemyNumber;
                if (info.bonus_num > 0)
                {
                    ++m_NumBonusMob;
                }
                if (info.unitInstance != null && info.unitInstance.level > MonsterLevel)
                {
                    MonsterLevel = info.unitInstance.level;
                }
            }
        }
    }

    /// <summary>Puts wave `wave` (0-based) on the enemy side.</summary>
    public void MakeWave(int wave)
    {
        currentWave = wave;
        enemySquad.SetupZako(Game.BEnemy[wave]);
        m_NumEnemyOnBattlefield = enemySquad.GetAliveNum();
    }

    /// <summary>The player starts the fight.</summary>
    public void RequestStartFight()
    {
        BattleStart();
    }

    public void BattleStart()
    {
        if (CurState == BATTLE_STATE.BATTLE_QUEUE_READY || CurState == BATTLE_STATE.BATTLE_SETTING)
        {
            SetBattleState(BATTLE_STATE.PLAYING);
        }
    }

    // ---------------------------------------------------------------- state

    public void SetBattleState(BATTLE_STATE state)
    {
        CurState = state;
        switch (state)
        {
            case BATTLE_STATE.RESULT:
            case BATTLE_STATE.BOSS_RESULT:
                battleResult._battleResult = (int)_battleResult;
                // The units' exp bars play from their levels now up to the reward's.
                battleResult._battleResultReward.SetLevelInfo();
                battleResult._battleResultReward.ResetLevelUpDone();
                battleResult._battleResultReward.CheckLevelUpDone(heroSquad);
                battleResult.SetBattleResultData();
                battleResult.SetDestination();
                // The tutorial that led the battle runs its step for the result.
                if (TutorialManager.IsTutorialPlaying)
                {
                    TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
                }
                break;
            case BATTLE_STATE.Continue:
                // The continue was paid: the fallen party stands up with full HP and the fight goes on.
                foreach (BattleSquadSlot slot in heroSquad.squadSlots)
                {
                    if (slot.IsUnitDataPossible)
                    {
                        slot.StartResurrect();
                    }
                }
                CurState = BATTLE_STATE.PLAYING;
                break;
            case BATTLE_STATE.BACK:
            case BATTLE_STATE.QUIT:
            case BATTLE_STATE.FINISH:
                BattleReleaseNGOTO();
                break;
        }
    }

    /// <summary>Per frame while the battle state is on top (BattleState).</summary>
    public void UpdateBattle()
    {
        if (m_paused)
        {
            return;
        }
        switch (CurState)
        {
            // The fight starts once the battle is on screen, unless a tutorial starts it (BattleStart).
            case BATTLE_STATE.BATTLE_QUEUE_READY:
                if (!TutorialManager.IsTutorialPlaying)
                {
                    BattleStart();
                }
                // A tutorial leads the battle while it stands by: with nothing open over the battle it goes on a step, and a
                // step that moves on by itself (the tutorial's battle steps done) starts the fight.
                else if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_NONE)
                {
                    AbstractTutorialProcess tutorial = TutorialManager.CurrentTutorialProcess;
                    tutorial.UpdateScripts();
                    int step = tutorial.CurProcessNum;
                    tutorial.CheckNowStateAndProcess();
                    if (tutorial.CurProcessNum != step)
                    {
                        BattleStart();
                    }
                }
                break;
            case BATTLE_STATE.PLAYING:
            case BATTLE_STATE.TRAINING:
            case BATTLE_STATE.WORLD_BOSS:
            case BATTLE_STATE.BATTLE_TUTORIAL_TEST:
                if (!m_hold)
                {
                    atb.bju();
                }
                logManager.bxq();
                if (m_checkEnd)
                {
                    CheckEnd();
                }
                break;
            case BATTLE_STATE.RESULT:
            case BATTLE_STATE.BOSS_RESULT:
                battleResult.RewardExpGageUpdate();
                break;
        }
    }

    /// <summary>A wave without living enemies brings the next, or the win; a party without living units loses.</summary>
    private void CheckEnd()
    {
        // A side is beaten when every unit it holds has fallen (HP 0).
        if (heroSquad.GetLivingSquadSlotCount == heroSquad.get_DiedUnitCount())
        {
            _battleResult = BATTLE_RESULT_STATE.LOSE;
            // A lost battle (not an arena's, nor the tutorials' boss battle) is offered a continue first: the
            // continue popup's answer goes on (TWReqBattleContinue) or ends it (RequestBattleExit).
            if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.MaxLevelBattle) && CurrentDungeon.category != Dungeon.DUNGEON_CATEGORY.PVP)
            {
                CurState = BATTLE_STATE.BATTLE_FAIL;
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_CONTINUE_POPUP);
                return;
            }
            _processEnd();
            return;
        }
        if (enemySquad.GetLivingSquadSlotCount > enemySquad.get_DiedUnitCount())
        {
            return;
        }
        if (currentWave + 1 < Game.BEnemy.Length && Game.BEnemy[currentWave + 1].list.Count > 0)
        {
            MakeWave(currentWave + 1);
            atb.bjd(heroSquad, enemySquad);
            return;
        }
        _battleResult = BATTLE_RESULT_STATE.WIN;
        _processEnd();
    }

    /// <summary>Turns the end check on or off (a PvP draw ends by the button).</summary>
    public void checkEndBattle(bool enable)
    {
        m_checkEnd = enable;
    }

    /// <summary>Ends the battle with _battleResult: the finish request of the battle's kind goes out once.</summary>
    public void _processEnd()
    {
        if (m_finishSent)
        {
            return;
        }
        m_finishSent = true;
        CurState = (_battleResult == BATTLE_RESULT_STATE.WIN) ? BATTLE_STATE.BATTLE_WIN : BATTLE_STATE.BATTLE_FAIL;
        if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.MaxLevelBattle))
        {
            TutorialBossBattleStartState.ClearTutorialBattle();
            return;
        }
        int stageId = (CurrentStage != null) ? CurrentStage.stageId : 0;
        switch (CurrentDungeon != null ? CurrentDungeon.category : Dungeon.DUNGEON_CATEGORY.NORMAL)
        {
            case Dungeon.DUNGEON_CATEGORY.PVP:
                TWNetwork.RequestPacket("TWReqBattleFinishPVP", stageId, (int)_battleResult);
                break;
            case Dungeon.DUNGEON_CATEGORY.SECRET:
                TWNetwork.RequestPacket("TWReqBattleFinishSecret", stageId, (int)_battleResult);
                break;
            case Dungeon.DUNGEON_CATEGORY.TOWER:
                TWNetwork.RequestPacket("TWReqBattleFinishTower", stageId, (int)_battleResult, CurrentTowerFloor);
                break;
            case Dungeon.DUNGEON_CATEGORY.WORLD_BOSS:
                TWNetwork.RequestPacket("TWReqBattleFinishBoss", stageId, (int)_battleResult);
                break;
            case Dungeon.DUNGEON_CATEGORY.EQUIP:
                TWNetwork.RequestPacket("TWReqBattleFinishEquipment", stageId, (int)_battleResult, CurrentEquipFloor);
                break;
            case Dungeon.DUNGEON_CATEGORY.JEWEL:
                TWNetwork.RequestPacket("TWReqBattleFinishJewel", stageId, (int)_battleResult, CurrentJewelFloor);
                break;
            default:
                TWNetwork.RequestPacket("TWReqBattleFinishNormal", stageId, (int)_battleResult);
                break;
        }
    }

    /// <summary>A give-up was answered: the battle is left without a result screen.</summary>
    public void LeaveAfterGiveUp()
    {
        BattleReleaseNGOTO();
    }

    /// <summary>The result is on screen; bHold keeps the battle frozen behind it.</summary>
    public void HoldForResult(bool bHold)
    {
        m_hold = bHold;
    }

    /// <summary>The player gives up from the pause popup.</summary>
    public void GiveUp()
    {
        Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP, true);
        m_paused = false;
        _battleResult = BATTLE_RESULT_STATE.GIVEUP;
        _processEnd();
    }

    /// <summary>Out of continues: the battle ends as lost.</summary>
    public void RequestBattleExit()
    {
        _battleResult = BATTLE_RESULT_STATE.LOSE;
        _processEnd();
    }

    /// <summary>Leaves the battle for the village.</summary>
    public void BattleReleaseNGOTO()
    {
        battleResult.ClearResult();
        CurState = BATTLE_STATE.BATTLE_EMPTY;
        m_paused = false;
        Game.GoToVillage();
    }

    // ---------------------------------------------------------------- time, speed, pause, auto

    public void SetAttackSpeed(int speed)
    {
        m_attackSpeed = Mathf.Max(1, speed);
    }

    /// <summary>How many times normal speed the battle runs.</summary>
    public float GetCurSpeedMultifly()
    {
        return m_attackSpeed;
    }

    public void SetAutoStart(AutoStartState state)
    {
        autoStartState = state;
        _autoButton.SetAutoButtonState();
    }

    /// <summary>Takes the auto setting the player keeps for this kind of dungeon.</summary>
    public void _checkAuto()
    {
        UserData data = UserDataManager.GetCurrentUserData;
        byte stored = data.AutoInBattle;
        switch (CurrentDungeon != null ? CurrentDungeon.category : Dungeon.DUNGEON_CATEGORY.NORMAL)
        {
            case Dungeon.DUNGEON_CATEGORY.SECRET: stored = data.AutoInBattleSecret; break;
            case Dungeon.DUNGEON_CATEGORY.JEWEL: stored = data.AutoInBattleJewel; break;
            case Dungeon.DUNGEON_CATEGORY.PVP: stored = data.AutoInBattleArena; break;
            case Dungeon.DUNGEON_CATEGORY.BOSS_NEST: stored = data.AutoInBattleBoss; break;
            case Dungeon.DUNGEON_CATEGORY.TOWER: stored = data.AutoInBattleTower; break;
        }
        SetAutoStart((AutoStartState)stored);
        SetAttackSpeed(data.battlePlaySpeed);
    }

    /// <summary>The pause popup opens (true) or closes (false); the battle stands still while it is open.</summary>
    public void SetPauseBattle(bool pause)
    {
        if (pause == m_paused)
        {
            return;
        }
        m_paused = pause;
        if (pause)
        {
            pausedByPlayer = true;
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP);
        }
        else
        {
            pausedByPlayer = false;
            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP, true);
        }
    }

    /// <summary>Stops the battle without the pause popup (a tutorial or a dialog takes over).</summary>
    public void PauseBattle()
    {
        m_paused = true;
    }

    public void ResumeBattle()
    {
        m_paused = false;
    }

    /// <summary>The turn order waits while an awakened skill plays.</summary>
    public void HoldTurnOrder()
    {
        m_hold = true;
    }

    public void ReleaseTurnOrder()
    {
        m_hold = false;
    }

    /// <summary>The battle is being fought.</summary>
    public bool IsFighting()
    {
        return CurState == BATTLE_STATE.PLAYING || CurState == BATTLE_STATE.TRAINING || CurState == BATTLE_STATE.WORLD_BOSS || CurState == BATTLE_STATE.BATTLE_TUTORIAL_TEST;
    }

    /// <summary>The turn order runs (nothing holds it).</summary>
    public bool IsTurnOrderRunning()
    {
        return !m_hold;
    }

    /// <summary>The battle is paused.</summary>
    public bool IsPaused()
    {
        return m_paused;
    }

    // ---------------------------------------------------------------- loot

    /// <summary>A dropped item is picked up: it counts for the result.</summary>
    public void PickUpLoot(BattleLoot loot)
    {
        if (!loots.Contains(loot))
        {
            loots.Add(loot);
        }
    }

    // ---------------------------------------------------------------- shown during the fight

    /// <summary>The stage the server starts (its answer names the stage id) within the current dungeon.</summary>
    public void SetStageScenario(int stageId)
    {
        if (CurrentDungeon == null || CurrentDungeon.stages == null)
        {
            return;
        }
        foreach (Stage stage in CurrentDungeon.stages)
        {
            if (stage.stageId == stageId)
            {
                PrevStage = CurrentStage;
                CurrentStage = stage;
                return;
            }
        }
    }

    /// <summary>Input to the skill icons stops (a tutorial step takes over).</summary>
    public void Lock()
    {
        atb.bjd(true);
    }

    /// <summary>Ends a running battle at once, without a result; gotoVillage also leaves for the village.</summary>
    public void ForceQuit(bool gotoVillage)
    {
        if (CurState == BATTLE_STATE.BATTLE_EMPTY)
        {
            return;
        }
        m_paused = false;
        m_hold = false;
        m_finishSent = true;
        CurState = BATTLE_STATE.BATTLE_EMPTY;
        if (gotoVillage)
        {
            Game.GoToVillage();
        }
    }

    /// <summary>The result screen was tapped away: the battle is left.</summary>
    public void _prevInterrupter()
    {
        BattleReleaseNGOTO();
    }

    /// <summary>A unit's shout (instead of its skill cast) is shown as a message.</summary>
    public void ShowShout(bool hide, string text)
    {
        if (!hide)
        {
            GameUI.ToastPopupMessageFromDynamic(text);
        }
    }

    /// <summary>A skill was cast: its effect fonts play on the caster.</summary>
    public void OnSkillCast(BattleSquadSlot slot)
    {
        if (slot.effctFont != null)
        {
            slot.effctFont.SetPlayEffectFont();
        }
    }

    private Transform SkillInfoBox
    {
        get
        {
            GameObject skillIconUI = GameObject.Find("Battle/BattleHUD/Common/BattleSkillIconUI");
            return (skillIconUI != null) ? skillIconUI.transform.Find("SkillInfoBox") : null;
        }
    }

    /// <summary>Shows the skill's name and description in the info box over the icon row, at x.</summary>
    public void ShowSkillInfo(ActiveSkill skill, float x)
    {
        Transform box = SkillInfoBox;
        if (box == null || skill == null)
        {
            return;
        }
        Vector3 position = box.localPosition;
        position.x = x;
        box.localPosition = position;
        SpriteText[] texts = box.GetComponentsInChildren<SpriteText>(true);
        if (texts.Length > 0)
        {
            texts[0].Text = skill.__NAME;
        }
        if (texts.Length > 1)
        {
            texts[1].Text = skill.description;
        }
        box.gameObject.SetActive(true);
    }

    public void HideSkillInfo()
    {
        Transform box = SkillInfoBox;
        if (box != null)
        {
            box.gameObject.SetActive(false);
        }
    }

    /// <summary>The chosen skill's name shows over its caster.</summary>
    public void ShowSkillCast(BSUIInfo casterUI, ActiveSkill skill)
    {
        casterUI.SkillCastHide(false, skill.__NAME);
    }

    public void HideSkillCast(BSUIInfo casterUI)
    {
        casterUI.SkillCastHide(true);
    }

    /// <summary>The tutorial's skill was used: the tutorial battle goes on.</summary>
    public void OnTutorialSkillUsed()
    {
        ResumeBattle();
    }

    /// <summary>The camp object of the first living enemy, or null.</summary>
    public Transform GetLiveSquadEmenyTransform()
    {
        if (enemySquad == null)
        {
            return null;
        }
        for (int i = 0; i < BattleSquad.MAX_UNIT_COUNT; ++i)
        {
            if (enemySquad.squadSlots[i].IsSquadSelfAlive && enemySquad.squad[i] != null)
            {
                return enemySquad.squad[i].transform;
            }
        }
        return null;
    }
    // ---------------------------------------------------------------- presentation

    /// <summary>Anchor the direction camera is hung on while a party unit's skill plays (the hero camp).</summary>
    public GameObject m_PartyCamFactory;

    /// <summary>Anchor the direction camera is hung on while an enemy unit's skill plays (the enemy camp).</summary>
    public GameObject m_EnemyCamFactory;

    /// <summary>Plays the effect of the skill in progress; every new battle log resets it.</summary>
    public BattleEffectHandler m_BattleEffectHandler;

    private GameObject m_BossRaidBonusEffect;

    /// <summary>The HUD's back button.</summary>
    public BattleHudButton _backButton;

    /// <summary>The HUD's auto button.</summary>
    public BattleHudButton _autoButton;

    /// <summary>
    /// The bonus-box effect of the boss raid and equip/jewel result screens, made on first use.
    /// BattleResult waits on its "BossRaid_Result*" and "EquipJewel_Result*" animations.
    /// </summary>
    public GameObject _BossRaidBonusEffectInstance()
    {
        if (m_BossRaidBonusEffect == null)
        {
            m_BossRaidBonusEffect = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/BossRaidBonusEffect", typeof(GameObject)));
        }
        return m_BossRaidBonusEffect;
    }

    /// <summary>Finds the camera anchors and makes the effect handler for a new battle.</summary>
    private void SetupPresentation()
    {
        // The battle scene's root: BattleState frees its meshes and destroys it when the battle is left.
        spriteParent = GameObject.Find("Battle");
        m_PartyCamFactory = GameObject.Find("Battle/HeroCamp");
        m_EnemyCamFactory = GameObject.Find("Battle/EnemyCamp");
        _backButton = new BattleHudButton(GameObject.Find("Battle/BattleHUD/Common/ConfigureButtons/BattleUIBackBT"));
        _autoButton = new BattleHudButton(GameObject.Find("Battle/BattleHUD/Common/ConfigureButtons/BattleUIAutoBT"));
        // The HUD's buttons call GameUI's handlers by name, as the battle's tutorials point at them.
        SetHudButton("Common/ConfigureButtons/BattleUIBackBT", "BattlePauseButton");
        SetHudButton("Common/ConfigureButtons/BattleUIAutoBT/OFF", "BattleAutoButton_FAUTO");
        SetHudButton("Common/ConfigureButtons/BattleUIAutoBT/ON", "BattleAutoButton_OFF");
        SetHudButton("Normal/ResultUI/Button/Button_OK", "BattleEndButton");
        SetHudButton("Normal/ResultUI/Button/Button_NextStage", "BattleNextStageButton");
        if (m_BattleEffectHandler == null)
        {
            m_BattleEffectHandler = new GameObject("BattleEffectHandler").AddComponent<BattleEffectHandler>();
        }
    }

    private static void SetHudButton(string path, string method)
    {
        GameUI.SetMethodUIControls(GameObject.Find("Battle/BattleHUD/" + path).GetComponent<UIButton>(), method);
    }

    // ---------------------------------------------------------------- subsystems the battle files reach through the battle

    /// <summary>The battle scene's HUD root: the skill gauges kept on its canvas and the figures of the battle.</summary>
    public static BattleRoot battleRoot = new BattleRoot();

    /// <summary>The board the units stand on: which slots cannot fall in this battle.</summary>
    public BattleBoardSys boardSys = new BattleBoardSys();

    /// <summary>The player's units under a magic bind.</summary>
    public BattlePlayerPool playerPool = new BattlePlayerPool();

    /// <summary>Bars of the boss's HP still to take (world boss: the boss shows one bar).</summary>
    public int leftHp;

    public void SetLeftHp(int bars)
    {
        leftHp = bars;
    }

    /// <summary>The battle state was entered: the party's voice is kept for the moment the fight starts.</summary>
    public void ReserveBattleStateVoice()
    {
        m_voiceReserved = true;
    }
    private bool m_voiceReserved;

    /// <summary>What the battle plays: its background music.</summary>
    public static class BattleView
    {
        public static void StopBackgroundMusic()
        {
            Game.twSound.StopBGM();
        }

        /// <summary>The music set for the battle plays (again) from its start.</summary>
        public static void PlayBackgroundMusic()
        {
            Game.twSound.PlayCurrentBGM();
        }
    }

    /// <summary>The stage a stage screen picked, kept until the battle starts.</summary>
    public static TempBattleInfo stTempBattleInfo = new TempBattleInfo();

    public RuneEffect runeEffect = new RuneEffect();

    /// <summary>The fight is not played on (a story step takes over): no side acts any more and the end is not checked.</summary>
    public void BattlePlaySkip()
    {
        m_hold = true;
        m_checkEnd = false;
    }

    /// <summary>The info popup of the battle's world boss opens over the battle.</summary>
    public void OpenWorldBossInfoPopup()
    {
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI);
        BossRaidInfoUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI) as BossRaidInfoUIPopupState;
        if (popup != null && CurrentBossRaidItem != null)
        {
            popup.UpdateBossRaidInfoPopup(CurrentBossRaidItem);
        }
    }

    /// <summary>The pitch of the battle's sound effects (the battle's speed; 0 silences them while the battle is not shown).</summary>
    public void SetPitch(float pitch)
    {
        Game.twSound.SetAllPitch(pitch);
    }

    // ---------------------------------------------------------------- screens and tutorial steps

    /// <summary>The battle's view state: the standby display.</summary>
    public BattleUI batUI = new BattleUI();

    /// <summary>What the battle map shows: stage one with its squads, or the default background.</summary>
    public BattleMapObjects batMapObjects = new BattleMapObjects();

    /// <summary>The battle's canvas: its message line.</summary>
    public BattleCanvasRoot battleCanvasRoot = new BattleCanvasRoot();

    /// <summary>What the battle about to start holds for its tutorial notice.</summary>
    public BattleInfo battleInfo = new BattleInfo();

    /// <summary>Gives and ends the turns of the formations a tutorial step picks.</summary>
    public BattleTurnManager turnManager = new BattleTurnManager();

    /// <summary>The stage being fought: its bonus monsters and its current wave.</summary>
    public BattleStageInfo stageInfo = new BattleStageInfo();

    /// <summary>The player's squad as the squad panel shows it.</summary>
    public BattleSquad squadUI
    {
        get { return heroSquad; }
    }

    /// <summary>The player's squad whose story positions a tutorial step points at.</summary>
    public BattleSquad storySquadUI
    {
        get { return heroSquad; }
    }

    /// <summary>The move bar pointers of every player slot show the slots' turns again.</summary>
    public void AllMoveBarPointer()
    {
        foreach (BattleSquadSlot slot in heroSquad.squadSlots)
        {
            if (slot.IsUnitDataPossible)
            {
                atb.bjd(slot);
            }
        }
    }

    /// <summary>The battle waiting on its open display starts.</summary>
    public void StartOpenDisplayBattle()
    {
        BattleStart();
    }

    /// <summary>The battle point the finished battle took (UserStat.BP, set from the server's answer) shows in the info bar.</summary>
    public void SpendBPAfterBattle()
    {
        GameUI.SetBPUI(UserStat.MyStat);
    }

    /// <summary>Touch on the skill icons comes back once no tutorial is playing; during one it stays locked.</summary>
    public void CheckTouchableTutorial()
    {
        atb.bjd(TutorialManager.IsTutorialPlaying);
    }

    /// <summary>The dungeon map opens (with GeneralData.isSecretDungeonShortCut set, at the secret dungeons).</summary>
    public void Open()
    {
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
    }

    /// <summary>The named background music plays, looping.</summary>
    public static void PlayBGM(string bgmName)
    {
        Game.twSound.Play(bgmName, true, 1f);
    }
}
