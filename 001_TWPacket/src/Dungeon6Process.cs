using GarsaTo;
using UnityEngine;

/// <summary>
/// Four explanation popups, one per call, then the clear step.
/// </summary>
public class Dungeon6Process : AbstractTutorialProcess
{

    public override void Init()
    {
        this.mTutorialType = TutorialManager.TutorialType.DungeonEvent6_2;
        this.process_type = TutorialProcessType.VILLAGE_PROCESS;
        // Equals the last case: four popup steps plus the clear step, 5 here.
        this.process_length = 5;
        this.base_index = 1;
    }
    
    public override void NextProcess(int process_index = -1)
    {
        // The step is read before base.NextProcess() runs at the end of the call.
        switch (this.base_index)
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
                Destroy();
                break;
        }
        base.NextProcess();
    }

} 
