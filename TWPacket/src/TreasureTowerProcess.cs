/*
 * Runs the forced treasure-tower tutorial. Init starts at step 1 during a battle and at step 2
 * otherwise. Step 1 shows the tower-open display and, once it closes, calls UpdateScripts and
 * restarts the battle music. Steps 2–6 unlock and highlight the tower side icon, explain it,
 * scroll the world map to the tower dungeon, select it, and explain the tower screen; step 7
 * clears the tutorial.
 */
using UnityEngine;

public class TreasureTowerProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.TreasureTower;
		processType = TutorialProcessType.Forced;
		maxProcess = 7;

		if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
		{
			CurProcessNum = 1;
		}
		else
		{
			CurProcessNum = 2;
		}
	}

	public override void CheckNowStateAndProcess(int index = -1)
	{
		switch (CurProcessNum)
		{
			#region Tutorial
			case 1:
				// The lambda runs after the display closes. Stopping and then playing the
				// background music restarts the battle track.
				TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.TUTORIAL_OPEN_TOWER, () =>
				{
					UpdateScripts();
					Battle.BattleView.StopBackgroundMusic();
					Battle.BattleView.PlayBackgroundMusic();
				});
				break;
			#endregion

			case 2:
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					// Waits until the tower side icon object exists, then unlocks it and points
					// the arrow at it.
					VillageSideIconManager.Instance.LockSideIcon(IconType.TOWER, true);
					DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.TOWER, 0).transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return VillageSideIconManager.Instance.GetSideIconObject(IconType.TOWER, 0) != null;
				});
				break;

			case 3:
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_50);
				break;

			case 4:
				GameUI.Instance.TutorialLock();

				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);

				GameUI.Instance.ConditionDelayedAction(() =>
				{
					// The scroll is centred on the tower dungeon first. The arrow is placed 0.5
					// seconds later so it lands where the scroll ends.
					var stage = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.TOWER, 0).GetComponent<UITowerDungeon>();

					(Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState).SetFocusCenterScroll(stage);

					GameUI.Instance.DelayedAction(() =>
					{
						DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.TOWER, 0).transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.Instance.TutorialUnlock();
					}
					, 0.5f);
				},
				() =>
				{
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
				});
				break;

			case 5:
				var towerDungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.TOWER, 0).GetComponent<UITowerDungeon>();
				towerDungeon.Select();
				// After selecting the tower, UpdateScripts runs and this method is called again at
				// once, so the step CurProcessNum then holds runs in the same call.
				UpdateScripts();
				CheckNowStateAndProcess();
				break;

			case 6:
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_51);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI;
				});
				break;

			case 7:
				// Only clears the tutorial; unlike the other processes, no follow-up tutorial is
				// started.
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.TreasureTower);
				UpdateScripts();
				break;
		}
		base.CheckNowStateAndProcess(-1);
	}
}
