using System;
using UnityEngine;
using GarsaTo;

/// <summary>
/// Non-forced, so it can become the current quest. In the village it opens with a popup; elsewhere
/// it goes straight to the artifact screen.
/// </summary>
public class ArtifactProcess : AbstractTutorialProcess
{
    public override void SetQuestProcess()
    {
        type = TutorialManager.TutorialType.Artifact;
        processType = TutorialProcessType.NonForced;
        startLevel = 4;

        if (Game.GAME_STATE.Village == Game.GameState)
            nowStep = (int)ArtifactProcessStep.Start;
        else
            nowStep = (int)ArtifactProcessStep.CheckState;
    }

    public override void CheckNowStateAndProcess(int index = -1)
    {
        switch ((ArtifactProcessStep)nowStep)
        {
        case ArtifactProcessStep.Start:
            {
                TutorialOpenDisplayPopupState.ExecuteOpenTutorialPopup(TutorialOpenDisplayPopupState.TutorialOpenType.Arti, () =>
                {
                    ResultProcess();

                    // A running forced tutorial takes priority once the popup closes; otherwise a
                    // tower battle is locked again.
                    if (TutorialManager.IsTutorialPlaying)
                    {
                        TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
                    }
                    else
                    if (Battle.instance.CurrentDungeon.type == Dungeon.DUNGEON_CATEGORY.TOWER)
                    {
                        Battle.instance.Lock();
                    }
                });
            }
            break;
        case ArtifactProcessStep.CheckState:
            {
                // Advances before pushing the artifact screen, so the recursive call runs the next
                // step.
                ResultProcess();
                Game.PushSubGameState(Game.SUB_GAME_STATE.ARTIFACT);
                CheckNowStateAndProcess();
            }
            break;
        case ArtifactProcessStep.ExitAritifact:
            {
                System.Action action = () =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARTI);
                };
                // The explanation waits until the artifact screen is on top.
                GameUI.Instance.ConditionDelayedAction(action, () => (Game.SUB_GAME_STATE.ARTIFACT == Game.TopSubGameState));
            }
            break;
        case ArtifactProcessStep.ArtifactClear:
            {
                // The step advances only after the server confirms the clear; a failure leads to
                // logout instead.
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Artifact, () =>
                {
                    ResultProcess();
                    CheckNowStateAndProcess();
                });
            }
            break;
        }

        base.CheckNowStateAndProcess();
    }
}
