/*
 * Runs a four-popup story sequence for the DungeonEvent7_2 tutorial, keyed on CurProcessNum. Steps
 * 1 to 4 open explain popups 134 to 137, and step 5 marks the tutorial cleared and calls
 * UpdateScripts, with the base class called after each step.
 */
using GarsaTo;
using UnityEngine;

public class Dungeon7Process : AbstractTutorialProcess
{

    public override void Init()
    {
        this.curTutorialType = TutorialManager.TutorialType.DungeonEvent7_2;
        this.processType = TutorialProcessType.Story;
        // Five steps: four explain popups and then the clearing step, the same layout as the event
        // 6 sequence.
        this.maxProcess = 5;
        this.CurProcessNum = 1;
    }

    public override void CheckNowStateAndProcess(int process_index = -1)
    {
        switch (this.CurProcessNum)
        {
            case 1:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_134_STATE);
                break;

            case 2:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_135_STATE);
                break;

            case 3:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_136_STATE);
                break;

            case 4:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_137_STATE);
                break;
                
            case 5:
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent7_2);
                UpdateScripts();
                break;
        }
        // Runs after the selected step, including the clearing step 5.
        base.CheckNowStateAndProcess();
    }
}
