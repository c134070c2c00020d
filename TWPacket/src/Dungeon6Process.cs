/*
 * Runs a four-popup story sequence for the DungeonEvent6_2 tutorial, keyed on CurProcessNum. Steps
 * 1 to 4 open explain popups 124 to 127, and step 5 marks the tutorial cleared and calls
 * UpdateScripts before the base class handles the call.
 */
using GarsaTo;
using UnityEngine;

public class Dungeon6Process : AbstractTutorialProcess
{

    public override void Init()
    {
        this.curTutorialType = TutorialManager.TutorialType.DungeonEvent6_2;
        this.processType = TutorialProcessType.Story;
        // A maxProcess of 5 covers four popup steps plus the clearing step. That is one step fewer
        // than the event 5 sequence.
        this.maxProcess = 5;
        this.CurProcessNum = 1;
    }
    
    public override void CheckNowStateAndProcess(int process_index = -1)
    {
        switch (this.CurProcessNum)
        {
            case 1:
               GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_124_STATE);
                break;

            case 2:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_125_STATE);
                break;

            case 3:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_126_STATE);
                break;

            case 4:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_127_STATE);
                break;
        
            case 5:
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent6_2);
                UpdateScripts();
                break;
        }
        // This is reached on every call, whatever step ran.
        base.CheckNowStateAndProcess();
    }

} 
