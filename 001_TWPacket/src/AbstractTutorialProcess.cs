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
}
