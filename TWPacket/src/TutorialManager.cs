/*
 * Starts tutorial processes and tracks them in three places: a queue of forced processes, where
 * the head is the one playing; a list of non-forced processes, one of which can be chosen as the
 * current quest; and a single story process. TutorialCheckCondition decides from user state, level
 * and clear flags which processes to start, then runs a step of the quest and of the forced head.
 * StartTutorial creates a process, calls Init and files it by its ProcessType. Clear state and
 * start levels are read from Game.tutorialInstanceDic, and SetTutorialClear writes clears through
 * server requests. DungeonGuide_Step_Button closes a guide popup and advances whichever process is
 * active, in order: forced, then quest, then story.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;
using NordaZa;
				
public sealed class TutorialManager : MonoBehaviour
{
    public enum TutorialType
    {
        Prologue = 1,

        BeforeMaxLevelBattle = 2,		//만렙 제한 튜토리얼
        MaxLevelBattle = 3,				//만렙 제한 튜토리얼
        AfterMaxLevelBattle = 4,		//만렙 제한 튜토리얼
        
        DungeonEvent1_2 = 11,

        DungeonEvent2_1 = 21,
        DungeonEvent2_2 = 22,

        DungeonEvent3_1 = 31,
        DungeonEvent3_2 = 32,

        DungeonEvent4_1 = 41,
        DungeonEvent4_2 = 42,
        
        DungeonEvent5_1 = 51,
        DungeonEvent5_2 = 52,

        DungeonEvent6_1 = 61,
        DungeonEvent6_2 = 62,
        
        DungeonEvent7_1 = 71,
        DungeonEvent7_2 = 72,
        
        Nickname = 101,

        SummonHeroByFriend = 111,
        SummonHeroByCrystal = 112,
        SummonHero = 113,

        FirstBattle = 121,

        PartySetting = 201,

        SecondBattle = 211,
        
        ThirdBattle = 301,

        BattleForEquipment = 401,
        EquipmentPowerupCost = 402,
        EquipmentManagement = 403,

        FourthBattle = 411,

        BattleForJewel = 501,
        AwakenSkill = 502,

        FifthBattle = 511,

        SixthBattle = 601,

        AutoBattle = 701,

        Artifact = 801,

        BlackMarket = 901,
        PointMarket = 1001,

        HardMode = 1101,

        UnitPowerupTarget = 1201,
        UnitPowerupMaterial = 1202,
        UnitPowerupCost = 1203,
        UnitPowerup = 1204,

        SecretDungeon = 1301,

        TreasureTower = 1401,

        Arena = 1501,

        BattleForExplore = 1601,
        Explore = 1602,

        JewelDungeon = 1701,

        EquipmentDungeon = 1801,

        Worldboss = 1901,

        FriendMenu = 2001,
        StoreMenu = 2101,
        BonusMonster = 2201,
        IrruptionMonster = 2301,
        SummonHouse = 2401,

    }

    #region Tutorial & Quest

    // Forced
    static Queue<AbstractTutorialProcess> forcedTutorialProcessQueue = new Queue<AbstractTutorialProcess>();
    // NonForced
    static List<AbstractTutorialProcess> nonForcedTutorialProcessList = new List<AbstractTutorialProcess>();
    // Quest
    static AbstractTutorialProcess m_quest = null;

    static AbstractTutorialProcess storyProcess = null;

    public static NordaZa.Tuple<string, Animation> TutorialAnimation = null;

    /// <summary>
    /// Set while a guide (DungeonGuide_Step_Button) or an explanation (ExplainPopupState) that ends a step pops, or while the
    /// party popup's Start clears the popups for its battle: a pop that empties the stack starts the village again, whose
    /// tutorial check would run the step it ends once more (its guide or explanation pushed again, under the next step's; the
    /// Start pressed again on the closed party popup).
    /// </summary>
    public static bool stepPopupClosing;

    #region Forced Tutorial

    /// <summary>
    /// The forced queue's head is the playing tutorial; an empty queue gives null, and
    /// IsTutorialPlaying is false.
    /// </summary>
    public static AbstractTutorialProcess CurrentTutorialProcess
    {
        get
        {
            if (0 < forcedTutorialProcessQueue.Count)
                return forcedTutorialProcessQueue.Peek();

            return null;
        }
    }

    //튜토리얼 강제 종료
    public static void EndTutorial()
    {
        // Removing the head makes the next queued forced process current, if there is one.
        if (0 < forcedTutorialProcessQueue.Count)
            forcedTutorialProcessQueue.Dequeue();
    }

    //모든 튜토리얼 강제 종료
    public static void ClearProcessQueue()
    {
        forcedTutorialProcessQueue.Clear();
    }


    //튜토리얼이 진행 중인가?
    public static bool IsTutorialPlaying
    {
        get
        {
            return (null != CurrentTutorialProcess);
        }
    }

    #endregion

    #region Quest Tutorial

    public static AbstractTutorialProcess CurrentQuest
    {
        get
        {
            return m_quest;
        }
    }

    /// <summary>
    /// Every list entry is checked without breaking, so if two processes share the type, the last
    /// one found becomes the quest. A type that is not in the list leaves the current quest
    /// unchanged.
    /// </summary>
    public static void SetQuest(TutorialType type)
    {
        foreach (var process in nonForcedTutorialProcessList)
        {
            if (process.CurTutorialType == type)
            {
                m_quest = process;
            }
        }
    }

    public static bool IsExistQuest(TutorialType type)
    {
        foreach(var process in nonForcedTutorialProcessList)
        {
            if (process.CurTutorialType == type)
                return true;
        }

        return false;
    }

    //튜토리얼 강제 종료
    public static void EndQuest()
    {
        // After this the quest is also gone from the non-forced list, so IsExistQuest no longer
        // reports its type.
        if (nonForcedTutorialProcessList.Contains(m_quest))
            nonForcedTutorialProcessList.Remove(m_quest);

        m_quest = null;
    }

    //모든 퀘스트 강제 종료
    public static void ClearProcessList()
    {
        nonForcedTutorialProcessList.Clear();
        m_quest = null;
    }

    #endregion

    #region Story Tutorial

    public static AbstractTutorialProcess CurrentStoryProcess { get { return storyProcess; } }

    //스토리 강제 종료
    public static void EndStory()
    {
        storyProcess = null;
    }

    #endregion

    /// <summary>
    /// Returns true when a tutorial step was run, or when the user is new, or when a step popup is
    /// closing. Returns false when nothing was opened.
    /// </summary>
    public static bool TutorialCheckCondition()
    {
        // The village started again by a step's own guide or explanation closing: that runs the tutorial's next step itself.
        if (stepPopupClosing)
            return true;

        // Set only by the quest branch or the forced-tutorial branch further down.
        bool isOpenTutorial = false;

        //프롤로그
        if (PlayerInfo.IsNewUser)
        {
            // New users get the first uncleared tutorial from this fixed order. For example, with
            // SummonHero and FirstBattle cleared, only PartySetting is started. The market,
            // artifact and level tutorials below are not reached for new users.
            if (!TutorialManager.IsTutorialCleared(TutorialType.SummonHero))
            {
                TutorialManager.StartTutorial(TutorialType.SummonHero);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.FirstBattle))
            {
                TutorialManager.StartTutorial(TutorialType.FirstBattle);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.PartySetting))
            {
                TutorialManager.StartTutorial(TutorialType.PartySetting);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.SecondBattle))
            {
                TutorialManager.StartTutorial(TutorialType.SecondBattle);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.ThirdBattle))
            {
                TutorialManager.StartTutorial(TutorialType.ThirdBattle);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.EquipmentManagement))
            {
                TutorialManager.StartTutorial(TutorialType.EquipmentManagement);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.FourthBattle))
            {
                TutorialManager.StartTutorial(TutorialType.FourthBattle);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.AwakenSkill))
            {
                TutorialManager.StartTutorial(TutorialType.AwakenSkill);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.FifthBattle))
            {
                TutorialManager.StartTutorial(TutorialType.FifthBattle);
            }
            else
            if (!TutorialManager.IsTutorialCleared(TutorialType.SixthBattle))
            {
                TutorialManager.StartTutorial(TutorialType.SixthBattle);
            }

            if (TutorialManager.IsTutorialPlaying)
            {
                TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
            }

            // New users always return true, even when all ten are cleared and nothing is playing.
            return true;
        }

        // GetStartLevel gives 0 for a type with no instance, so for such a type any level at or
        // above 0 passes this test.
        if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.BlackMarket))
        {
            if (!TutorialManager.IsTutorialCleared(TutorialType.BlackMarket))
            {
                TutorialManager.StartTutorial(TutorialType.BlackMarket);

                // The process is started at any level at or above its start level, but it becomes
                // the quest only at exactly that level in the play state. Say the start level is
                // 10: at level 10 it is started and chosen, while at level 11 it is added to the
                // list without being chosen.
                if (UserStat.MyStat.Level == GetStartLevel(TutorialType.BlackMarket) && Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
                {
                    SetQuest(TutorialType.BlackMarket);
                }
            }
        }

        if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.PointMarket))
        {
            if (!TutorialManager.IsTutorialCleared(TutorialType.PointMarket))
            {
                TutorialManager.StartTutorial(TutorialType.PointMarket);

                if (UserStat.MyStat.Level == GetStartLevel(TutorialType.PointMarket) && Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
                {
                    SetQuest(TutorialType.PointMarket);
                }
            }
        }

        if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.Artifact))
        {
            if (!TutorialManager.IsTutorialCleared(TutorialType.Artifact))
            {
                TutorialManager.StartTutorial(TutorialType.Artifact);
                
                if (UserStat.MyStat.Level == GetStartLevel(TutorialType.Artifact) && Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
                {
                    SetQuest(TutorialType.Artifact);
                }
            }            
        }

        // Hard mode depends on the DungeonEvent7_2 clear, not on a level, and becomes the quest in
        // any call made in the play state.
        if (TutorialManager.IsTutorialCleared(TutorialType.DungeonEvent7_2))
        {
            if (!TutorialManager.IsTutorialCleared(TutorialType.HardMode))
            {
                TutorialManager.StartTutorial(TutorialType.HardMode);
                
                if (Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
                {
                    SetQuest(TutorialType.HardMode);
                }
            }            
        }

        if (null != CurrentQuest && Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
        {
            // A quest at step 0 or 1 is set to step 1 and run. A quest further along is left for
            // its own guide popups to drive.
            if (CurrentQuest.CurProcessNum <= 1)
            {
                CurrentQuest.CurProcessNum = 1;
                CurrentQuest.CheckNowStateAndProcess();
                isOpenTutorial = true;
            }
        }

        //레벨 단계별 튜토리얼
        if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.UnitPowerup) && !TutorialManager.IsTutorialCleared(TutorialType.UnitPowerup))
        {
            TutorialManager.StartTutorial(TutorialType.UnitPowerup);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.SecretDungeon) && !TutorialManager.IsTutorialCleared(TutorialType.SecretDungeon))
        {
            TutorialManager.StartTutorial(TutorialType.SecretDungeon);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.EquipmentDungeon) && !TutorialManager.IsTutorialCleared(TutorialType.EquipmentDungeon))
        {
            TutorialManager.StartTutorial(TutorialType.EquipmentDungeon);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.JewelDungeon) && !TutorialManager.IsTutorialCleared(TutorialType.JewelDungeon))
        {
            TutorialManager.StartTutorial(TutorialType.JewelDungeon);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.Arena) && !TutorialManager.IsTutorialCleared(TutorialType.Arena))
        {
            TutorialManager.StartTutorial(TutorialType.Arena);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.Explore) && !TutorialManager.IsTutorialCleared(TutorialType.Explore))
        {
            TutorialManager.StartTutorial(TutorialType.Explore);
        }
        else if (UserStat.MyStat.Level >= GetStartLevel(TutorialType.TreasureTower) && !TutorialManager.IsTutorialCleared(TutorialType.TreasureTower))
        {
            TutorialManager.StartTutorial(TutorialType.TreasureTower);
        }
        else if (WorldBossInfo.IsExistWorldBossDungeonInfo())
        {
            if (!TutorialManager.IsTutorialCleared(TutorialType.Worldboss))
            {
                TutorialManager.StartTutorial(TutorialType.Worldboss);
            }
        }

        // The head of the queue runs, and it may be a process queued earlier rather than one
        // started in this call.
        if (TutorialManager.IsTutorialPlaying)
        {
            TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
            isOpenTutorial = true;
        }

        return isOpenTutorial;
    }

    #endregion

    /// <summary>
    /// A null from CreateProcessByType, meaning the type is already present or has no process
    /// class, leaves every container untouched. Init runs before ProcessType is read, because Init
    /// sets the type.
    /// </summary>
    public static void StartTutorial(TutorialType type)
    {
        AbstractTutorialProcess process = CreateProcessByType(type);

        if (null != process)
        {
            process.Init();

            switch (process.ProcessType)
            {
            case TutorialProcessType.Story:
                {
                    // A new story process replaces any previous one.
                    storyProcess = process;
                    break;
                }
            case TutorialProcessType.NonForced:
                {
                    nonForcedTutorialProcessList.Add(process);
                    break;
                }
            case TutorialProcessType.Forced:
                {
                    forcedTutorialProcessQueue.Enqueue(process);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns null, not the existing process, when a process of this type is already in the forced
    /// queue or the non-forced list, so a type cannot be queued twice. The story process is not
    /// checked. Types without a case here, such as Prologue or Nickname, also give null.
    /// </summary>
    static AbstractTutorialProcess CreateProcessByType(TutorialType type)
    {
        AbstractTutorialProcess process = null;

        //start 체크
        foreach (var p in forcedTutorialProcessQueue)
        {
            if (p.CurTutorialType == type)
                return process;
        }

        foreach (var p in nonForcedTutorialProcessList)
        {
            if (p.CurTutorialType == type)
                return process;
        }

        switch (type)
        {
        case TutorialType.SummonHero:
            process = new SummonHeroProcess();
            break;
        case TutorialType.FirstBattle:
            process = new FirstBattleProcess();
            break;
        case TutorialType.PartySetting:
            process = new PartySettingProcess();
            break;
        case TutorialType.SecondBattle:
            process = new SecondBattleProcess();
            break;
        case TutorialType.ThirdBattle:
            process = new ThirdBattleProcess();
            break;
        case TutorialType.FourthBattle:
            process = new FourthBattleProcess();
            break;
        case TutorialType.FifthBattle:
            process = new FifthBattleProcess();
            break;
        case TutorialType.SixthBattle:
            process = new SixthBattleProcess();
            break;
        case TutorialType.AutoBattle:
            process = new AutoBattleProcess();
            break;

        case TutorialType.UnitPowerup:
            process = new UnitPowerupProcess();
            break;
        case TutorialType.EquipmentManagement:
            process = new EquipmentManagementProcess();
            break;
        case TutorialType.AwakenSkill:
            process = new AwakenSkillProcess();
            break;

        case TutorialType.SecretDungeon:
            process = new SecretDungeonProcess();
            break;
        case TutorialType.TreasureTower:
            process = new TreasureTowerProcess();
            break;
        case TutorialType.Arena:
            process = new ArenaProcess();
            break;
        case TutorialType.Explore:
            process = new ExploreProcess();
            break;
        case TutorialType.JewelDungeon:
            process = new JewelDungeonProcess();
            break;
        case TutorialType.EquipmentDungeon:
            process = new EquipmentDungeonProcess();
            break;
        case TutorialType.Worldboss:
            process = new BossraidProcess();
            break;

        case TutorialType.BlackMarket:
            process = new BlackmarketProcess();
            break;
        case TutorialType.PointMarket:
            process = new PointmarketProcess();
            break;
        case TutorialType.Artifact:
            process = new ArtifactProcess();
            break;
        case TutorialType.HardMode:
            process = new HardModeProcess();
            break;

        case TutorialType.DungeonEvent1_2:
            process = new Dungeon1Process();
            break;
        case TutorialType.DungeonEvent2_2:
            process = new Dungeon2Process();
            break;
        case TutorialType.DungeonEvent3_2:
            process = new Dungeon3Process();
            break;
        case TutorialType.DungeonEvent4_2:
            process = new Dungeon4Process();
            break;
        case TutorialType.DungeonEvent5_2:
            process = new Dungeon5Process();
            break;
        case TutorialType.DungeonEvent6_2:
            process = new Dungeon6Process();
            break;
        case TutorialType.DungeonEvent7_2:
            process = new Dungeon7Process();
            break;
        }

        return process;
    }

    /// <summary>
    /// A type with no instance counts as not cleared. Only an isClear of exactly 1 counts as
    /// cleared.
    /// </summary>
    public static bool IsTutorialCleared(TutorialType type)
    {
        TutorialInstance instance = null;
        if (Game.tutorialInstanceDic.TryGetValue((long)type, out instance))
        {
            return (instance.isClear == 1);
        }

        return false;
    }

    //튜토리얼 인스턴스가 없을 수 있기 때문에 코드 추가해줌
    public static void SetTutorialClear(TutorialType type, System.Action callback = null)
    {
        // If the type is already cleared, no request is sent and only the callback runs. Otherwise
        // TWReqTutorialAction is sent with the type's integer value. A failed reply shows a notice
        // whose confirm logs the user out, and the callback is not called.
        System.Action ClearCallback = () =>
        {
            TutorialInstance instance = Game.tutorialInstanceDic[(long)type];

            if (1 == instance.isClear)
            {
                if (callback != null)
                    callback();
                return;
            }

            if (callback != null)
            {
                TWNetwork.RequestPacket("TWReqTutorialAction", new object[] { ((int)type) }).callback_DealWithResp = (TWNetResult result) =>
                {
                    if (false == result.ReceivedPacketSucceeded)
                    {
                        string title = TitleText.GetText("txt_notice");
                        string message = TitleText.GetText("txt_diff_restart_bit");
                        GameUI.OpenMessagePopup(title, message, delegate
                        {
                            Game.LogoutSeq(true, false);
                        });
                        return;
                    }

                    callback();
                };
            }
            else
            {
                // Without a callback the same request is sent, and only the failure path does
                // anything.
                TWNetwork.RequestPacket("TWReqTutorialAction", new object[] { ((int)type) })
                    .callback_DealWithResp = (TWNetResult result) =>
                    {
                        if (false == result.ReceivedPacketSucceeded)
                        {
                            string title = TitleText.GetText("txt_notice");
                            string message = TitleText.GetText("txt_diff_restart_bit");
                            GameUI.OpenMessagePopup(title, message, delegate
                            {
                                Game.LogoutSeq(true, false);
                            });
                            return;
                        }
                    };
            }
        };

        // When the type has no instance yet, an update request is followed by a state request, and
        // the clear step runs only after both succeed. If either fails, nothing further happens
        // and the callback never runs.
        if (false == Game.tutorialInstanceDic.ContainsKey((long)type))
        {
            TWNetwork.RequestPacket("TWReqTutorialUpdate").callback_DealWithResp = (TWNetResult result) =>
            {
                if (false == result.ReceivedPacketSucceeded)
                    return;

                TWNetwork.RequestPacket("TWReqTutorialState").callback_DealWithResp = (TWNetResult stateResult) =>
                {
                    if (stateResult.ReceivedPacketSucceeded)
                        ClearCallback();
                };
            };
        }
        else
        {
            ClearCallback();
        }
    }

    /// <summary>
    /// A type with no instance gives 0.
    /// </summary>
    public static int GetStartLevel(TutorialType type)
    {
        TutorialInstance instance = null;
        if (Game.tutorialInstanceDic.TryGetValue((long)type, out instance))
        {
            return instance.Info.StartLevel;
        }

        return 0;
    }

    /// <summary>
    /// The tutorial whose reward is an item of this kind (Unit, Equipment or Jewel) with this
    /// rsc id, or null when none is.
    /// </summary>
    public static TutorialInstance GetTutorialByItemRSCID(GarsaTo.TWGoodsType.Type type, int rscId)
    {
        // Any kind other than Equipment or Jewel, including Unit, is matched against UNIT_INSTANCE
        // rewards. The first matching instance in the dictionary's enumeration order is returned.
        GarsaTo.TWGoodsType.Type rewardType = GarsaTo.TWGoodsType.Type.UNIT_INSTANCE;
        if (type == GarsaTo.TWGoodsType.Type.Equipment)
            rewardType = GarsaTo.TWGoodsType.Type.EQUIPMENT_INSTANCE;
        else if (type == GarsaTo.TWGoodsType.Type.Jewel)
            rewardType = GarsaTo.TWGoodsType.Type.JEWEL_INSTANCE;

        foreach (TutorialInstance instance in Game.tutorialInstanceDic.Values)
        {
            GarsaTo.Tutorial info = instance.Info;
            if (info != null && (GarsaTo.TWGoodsType.Type)info.RewardType == rewardType && info.RewardID == rscId)
                return instance;
        }

        return null;
    }

    //튜토리얼 보상 아이템 클라이언트 작업 위해 추가
    public static TWElementSO GetTutorialRewardItem(TutorialType type)
    {
        TutorialInstance instance = null;
        if (Game.tutorialInstanceDic.TryGetValue((long)type, out instance))
        {
            TWElementSO rewardItem = null;
            // An ItemID of 0 means no reward item, and null is returned.
            if (instance.ItemID == 0)
                return rewardItem;

            // Units come from UnitManager, while equipment and jewels come from the Game
            // dictionaries. A reward type not listed, or an id missing from its dictionary, gives
            // null.
            switch ((GarsaTo.TWGoodsType.Type)instance.Info.RewardType)
            {
            case GarsaTo.TWGoodsType.Type.UNIT_INSTANCE:
                TWUnitInstance unit = UnitManager.GetUnit(instance.ItemID);
                rewardItem = unit;
                break;
            case GarsaTo.TWGoodsType.Type.EQUIPMENT_INSTANCE:
                TWEquipmentInstance equip = null;
                if (Game.equipmentInstanceDic.TryGetValue(instance.ItemID, out equip))
                {
                    rewardItem = equip;
                }
                break;
            case GarsaTo.TWGoodsType.Type.JEWEL_INSTANCE:
                TWJewelInstance jewel = null;
                if (Game.jewelInstanceDic.TryGetValue(instance.ItemID, out jewel))
                {
                    rewardItem = jewel;
                }
                break;
            }

            return rewardItem;
        }

        return null;
    }

    public static void DungeonGuide_Step_Button(int index = -1)
    {
        // No guide popup state means there is nothing to close and no process is advanced.
        DungeonGuidePopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;

        if (null == state)
        {
            return;
        }

        // The flag is set only for the duration of the pop, so a village restart triggered by the
        // pop returns early from TutorialCheckCondition instead of running the step again. It is
        // cleared before the next step is dispatched below.
        stepPopupClosing = true;
        Game.PopSubGameState();
        stepPopupClosing = false;

        // The guide's step is done: the process goes on to its next step.
        if (TutorialManager.IsTutorialPlaying)
        {
            TutorialManager.CurrentTutorialProcess.UpdateScripts();
            TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(index);
        }
        else
        if (null != TutorialManager.CurrentQuest)
        {
            TutorialManager.CurrentQuest.UpdateScripts();
            TutorialManager.CurrentQuest.CheckNowStateAndProcess(index);
        }
        else
        if (null != TutorialManager.CurrentStoryProcess)
        {
            TutorialManager.CurrentStoryProcess.UpdateScripts();
            TutorialManager.CurrentStoryProcess.CheckNowStateAndProcess(index);
        }
    }
}
