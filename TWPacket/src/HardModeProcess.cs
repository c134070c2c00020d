/// <summary>
/// Runs the non-forced HardMode tutorial in six steps, with each CheckNowStateAndProcess call
/// acting on CurProcessNum and then deferring to the base class. When started during play, step 1
/// shows the unlock display. The later steps open the world map, explain it, and point at the
/// difficulty button and then at its second option. Clearing the tutorial sets the map back to
/// normal difficulty.
/// </summary>
public class HardModeProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.curTutorialType = global::TutorialManager.TutorialType.HardMode;
		base.processType = global::TutorialProcessType.NonForced;
		base.maxProcess = 6;
		// Outside the play state the run starts at step 2, and the unlock display is never shown.
		base.CurProcessNum = ((Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY) ? 2 : 1);
	}

	public override void CheckNowStateAndProcess(int _param = -1)
	{
		WorldMapUIPopupState worldMapPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
		POINTER_INFO inputEvent = new POINTER_INFO();
		inputEvent.evt = POINTER_INFO.INPUT_EVENT.TAP;
		switch (base.CurProcessNum)
		{
		case 1:
			TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.HardMode, delegate
			{
				UpdateScripts();
				// After the display, any tutorial still running (this one or another) is resumed;
				// otherwise a story-dungeon battle has its playback skipped.
				if (TutorialManager.IsTutorialPlaying)
				{
					TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
				}
				else if (Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_STORY)
				{
					Battle.Instance.BattlePlaySkip();
				}
			});
			break;
		case 2:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_14);
			break;
		case 3:
			GameUI.Instance.TutorialLock();
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			UIDungeon.DungeonSelectedClear();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_15);
				GameUI.Instance.TutorialUnlock();
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			break;
		case 4:
			worldMapPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
			DungeonGuidePopupState.SetTouchTargetButton(worldMapPopup.UiPopup.transform.Find("CommonUI/Button_Difficult/DifficultButton/Normal"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
			break;
		case 5:
			worldMapPopup.OnDifficultButton(ref inputEvent);
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				DungeonGuidePopupState.SetTouchTargetButton(worldMapPopup.UiPopup.transform.Find("CommonUI/Button_Difficult/Button/02"), 0, 0);
				GameUI.Instance.TutorialUnlock();
			}, () => !worldMapPopup.UiPopup.transform.Find("CommonUI/Button_Difficult/Button").animation.isPlaying);
			break;
		case 6:
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.HardMode, delegate
			{
				WorldMapUIPopupState worldMapUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
				// Reuses the synthetic tap to put the map back on normal difficulty before
				// UpdateScripts runs and the method re-enters.
				worldMapUIPopupState.SetDifficultNormal(ref inputEvent);
				UpdateScripts();
				CheckNowStateAndProcess();
			});
			break;
		}
		base.CheckNowStateAndProcess(-1);
	}
}
