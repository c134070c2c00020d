/*
 * Runs a five-popup story sequence for the DungeonEvent5_2 tutorial, picked by CurProcessNum.
 * Steps 1 to 5 each open one explain popup, and step 6 marks the tutorial cleared and calls
 * UpdateScripts. Every call ends by handing over to the base class's CheckNowStateAndProcess.
 */
using GarsaTo;
using UnityEngine;

public class Dungeon5Process : AbstractTutorialProcess
{

    public override void Init()
    {
        this.curTutorialType = TutorialManager.TutorialType.DungeonEvent5_2;
        this.processType = TutorialProcessType.Story;
        // A maxProcess of 6 matches the last switch case, which clears the tutorial rather than
        // showing a popup. The sequence always starts at step 1.
        this.maxProcess = 6;
        this.CurProcessNum = 1;
    }

    public override void CheckNowStateAndProcess(int process_index = -1)
    {
        switch (this.CurProcessNum)
        {
            case 1:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_114_STATE);
                break;

            case 2:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_115_STATE);
                break;

            case 3:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_116_STATE);
                break;

            case 4:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_117_STATE);
                break;

            case 5:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_118_STATE);
                break;

            case 6:
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent5_2);
                UpdateScripts();
                break;
        }
        // The base call runs after every step, including the clearing step 6.
        base.CheckNowStateAndProcess();
    }
}
