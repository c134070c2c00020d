/*
 * Runs the artifact tutorial as a non-forced process that unlocks from level 4. In the play state
 * it starts with the announcement display; in other states it starts at CheckState, which opens
 * the artifact popup and re-enters the dispatch at once. The last step asks the manager to mark
 * the tutorial cleared and continues in the clear callback.
 */
using System;
using UnityEngine;
using GarsaTo;

public class ArtifactProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        curTutorialType = TutorialManager.TutorialType.Artifact;
        // No maxProcess is set here, unlike the forced processes.
        processType = TutorialProcessType.NonForced;
        startLevel = 4;

        if (Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
            CurProcessNum = (int)ArtifactProcessStep.Start;
        else
            CurProcessNum = (int)ArtifactProcessStep.CheckState;
    }

    public override void CheckNowStateAndProcess(int index = -1)
    {
        switch ((ArtifactProcessStep)CurProcessNum)
        {
        case ArtifactProcessStep.Start:
            {
                TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.OpenedArtifactRoments, () =>
                {
                    UpdateScripts();

                    // A forced tutorial has priority: if one is playing, its step runs instead.
                    // Only when none is playing and the current dungeon is a tower is the battle
                    // locked.
                    if (TutorialManager.IsTutorialPlaying)
                    {
                        TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
                    }
                    else
                    if (Battle.Instance.CurrentDungeon != null && Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.TOWER)
                    {
                        Battle.Instance.Lock();
                    }
                });
            }
            break;
        case ArtifactProcessStep.CheckState:
            {
                UpdateScripts();
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_POPUP);
                // The recursive call runs the next step right away after UpdateScripts, with the
                // artifact popup already pushed.
                CheckNowStateAndProcess();
            }
            break;
        case ArtifactProcessStep.ExitAritifact:
            {
                System.Action action = () =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARTI);
                };
                // The explanation waits until the artifact popup is the top sub-state.
                GameUI.Instance.ConditionDelayedAction(action, () => (Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_POPUP == Game.TopSubGameState));
            }
            break;
        case ArtifactProcessStep.ArtifactClear:
            {
                // The callback runs only after the clear is known, either because it was already
                // recorded or because the server confirmed it. Then the dispatch runs again.
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Artifact, () =>
                {
                    UpdateScripts();
                    CheckNowStateAndProcess();
                });
            }
            break;
        }

        base.CheckNowStateAndProcess();
    }
}
