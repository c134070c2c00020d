public abstract class AbstractTutorialProcess
{
    int currentProcess;
    protected TutorialProcessType processType;
    protected TutorialManager.TutorialType curTutorialType;
    protected int maxProcess;
    protected int startLevel;

    public abstract void Init();

    /// <summary>
    /// Runs the current step. The subclasses act on their step and then call this, which ends the
    /// tutorial once the step has been moved past maxProcess. Moving on is UpdateScripts.
    /// </summary>
    public virtual void CheckNowStateAndProcess(int index = -1)
    {
        OnUpdateDone();
    }

    public int CurProcessNum
    {
        get { return currentProcess; }
        set { currentProcess = value; }
    }

    public TutorialProcessType ProcessType { get { return processType; } }
    public TutorialManager.TutorialType CurTutorialType { get { return curTutorialType; } }
    
    protected AbstractTutorialProcess()
    {
    }

    /// <summary>
    /// Advances one step. HasTutorial turns true once this passes maxProcess.
    /// </summary>
    public void UpdateScripts()
    {
        CurProcessNum++;
    }

    /// <summary>
    /// Does nothing until every step has passed. Then it ends the matching tutorial kind and asks
    /// the server to complete the quest.
    /// </summary>
    public virtual void OnUpdateDone(int questLastStep = -1)
    {
        if(HasTutorial)
        {
            switch(processType)
            {
                case TutorialProcessType.Story:
                    TutorialManager.EndStory();
                    break;
                case TutorialProcessType.NonForced:
                    TutorialManager.EndQuest();
                    break;
                case TutorialProcessType.Forced:
                    TutorialManager.EndTutorial();
                    break;
            }

            VillageNotificationMarkCenter.Instance.UpdateTutorialMarks();

            GameCenterManager.RequestQuest(curTutorialType);//서버에 퀘스트 완료 요청
        }
    }

    /// <summary>
    /// Called when a new guide is put up over this process's one. A process keeps no guide of its
    /// own beyond the guide popup, which the caller reuses, so there is nothing to close here.
    /// </summary>
    public virtual void CloseGuide()
    {
    }

    public bool HasTutorial
    {
        get 
        {
            // True only after the last step. For example, with maxProcess 3 it becomes true when
            // CurProcessNum reaches 4.
            return (currentProcess > 0) && (maxProcess > 0) && currentProcess > maxProcess;
        }
    }
}



public class TutorialBossBattleStartState : BattlePrepareState
{
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        this.BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    private void LoadNewMap()
    {
        Battle.Instance.MakeWave(1);
    }

    protected override void __ne7cf46a078fed4fafd0b5e3a()
    {
        LoadNewMap();
    }

    /// <summary>
    /// The tutorial boss battle asks the server for no start: its stage is made here, with the npc unit of the
    /// MaxLevelBattle tutorial's row alone in the second wave, the one LoadNewMap puts on the field.
    /// </summary>
    protected override void __n01ba4719c80b6fe911b091a7()
    {
        GarsaTo.Tutorial info = Game.tutorialInstanceDic[(long)TutorialManager.TutorialType.MaxLevelBattle].Info;
        GarsaTo.Stage stage = new GarsaTo.Stage();
        stage.squadNum = 2;
        stage.BossUnit = stage.boss_icon_rsc = info.npcUnitId;
        Battle.Instance.CurrentDungeon = null;
        Battle.Instance.CurrentStage = stage;

        BattleEnemy.manager_clearList();
        BattleEnemyUnitInfo boss = Game.BEnemy[1].manager_getInstance();
        boss.SetWave(Game.BEnemy[1]);
        boss.id = -info.npcUnitId;
        boss.size = 1;
        boss.pos = 1;
        boss.unitInstance = UnityEngine.ScriptableObject.CreateInstance<TWUnitInstance>();
        boss.unitInstance.id = boss.id;
        boss.unitInstance.rsc_id = info.npcUnitId;
        boss.unitInstance.level = boss.unitInstance.unit_max_lv = 1;
        boss.unitInstance.quality_now_preinit = boss.unitInstance._QUALITY_NORMAL;
        Game.BEnemy[1].AddUnitInfo(boss);

        base.__n01ba4719c80b6fe911b091a7();
    }

    /// <summary>
    /// The end of the tutorial boss battle, won or lost, sends no finish: it clears the tutorial boss battle, and
    /// the game init goes on from there (it clears AfterMaxLevelBattle and enters the village).
    /// </summary>
    public static void ClearTutorialBattle()
    {
        TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BeforeMaxLevelBattle, delegate
        {
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.MaxLevelBattle, delegate
            {
                SceneLoadState scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
                scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_GAMEINIT);
            });
        });
    }
}
