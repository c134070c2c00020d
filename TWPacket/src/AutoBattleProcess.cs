/*
 * Runs the non-forced auto-battle tutorial as five numbered steps dispatched on CurProcessNum. It
 * shows explanations, guides the player to the OFF child of the auto-battle button, and then
 * clears the tutorial. Step 3 has no case and only reaches the base call.
 */
using UnityEngine;

public class AutoBattleProcess : AbstractTutorialProcess
{
	public AutoBattleProcess() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.AutoBattle;
		processType = TutorialProcessType.NonForced;
		maxProcess = 5;
		CurProcessNum = 1;
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_AUTOBATTLE1);
			break;
		case 2:
			DungeonGuidePopupState.SetTouchTargetButton(GameObject.Find("Battle/BattleHUD/Common/ConfigureButtons/BattleUIAutoBT")
                .transform.Find("OFF"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_AUTOBATTLE2);
			break;
		case 4:
			// Pops the battle pause substate before pointing at the same OFF button again, this
			// time with the default indicator instead of the arrow.
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP, true);
			DungeonGuidePopupState.SetTouchTargetButton(GameObject.Find("Battle/BattleHUD/Common/ConfigureButtons/BattleUIAutoBT")
                .transform.Find("OFF"), 0, 0);
			break;
		case 5:
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AutoBattle, () => {
                // Auto battle is switched off after the clear completes. On stages whose wStage is
                // above 0, the bonus-monster tutorial is then cued with an arrow 65 units below
                // the current monster, unless that tutorial is already cleared.
                GameUI.Instance.BattleAutoButton_OFF();

				if ( Battle.Instance.stageInfo.wStage > 0 ) {
					if ( !TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BonusMonster) ) {
						DungeonGuidePopupState.SetTouchTargetButton(Battle.Instance.stageInfo.currentWave.currentMonsterController.transform, 0f, -65f, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BONUSMONSTER1);
					}
				}
				UpdateScripts();
			});
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
