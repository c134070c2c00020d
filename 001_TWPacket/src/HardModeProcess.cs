public class HardModeProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.TutorialType = global::TutorialManager.TutorialType.HardMode;
		base.TutorialProcessType = global::TutorialProcessType.Compulsion;
		base.RequireProcessCount = 6;
		// Outside the village, step 1 and its unlock announcement are skipped.
		base.ProcessID = ((Game.GameState != Game.GAME_STATE.VILLAGE) ? 2 : 1);
	}

	public override void Process(int _param = -1)
	{
		WorldMapUIPopupState worldMapPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_WORLD_MAP) as WorldMapUIPopupState;
		POINTER_INFO inputEvent = new POINTER_INFO();
		inputEvent.evt = POINTER_INFO.INPUT_EVENT.TAP;
		switch (base.ProcessID)
		{
		case 1:
			TutorialOpenDisplayPopupState.SetUpReserve(TutorialOpenDisplayPopupState.TutorialOpenType.HardMode, delegate
			{
				// Ends this tutorial, then resumes whichever tutorial is current. If none is
				// playing and the current dungeon is a story dungeon, battle play is skipped
				// instead.
				ExitionProccess();
				if (TutorialManager.IsTutorialPlaying)
				{
					TutorialManager.CurrentTutorialProcess.Process();
				}
				else if (Battle.Instance.CurrentDungeon.DungeonCategory == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_STORY)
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
			Game.PushSubGameState(Game.SUB_GAME_STATE.POPUP_WORLD_MAP);
			// Clears the selection so the explanation appears over a world map with no dungeon
			// chosen.
			UIDungeon.DungeonSelectedClear();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_15);
				GameUI.Instance.TutorialUnlock();
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.POPUP_WORLD_MAP);
			break;
		case 4:
			worldMapPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_WORLD_MAP) as WorldMapUIPopupState;
			DungeonGuidePopupState.SetDungeonButton(((PopupState)worldMapPopup).popupObj.transform.Find("CommonUI/Button_Difficult/DifficultButton/Normal"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ReferenceList);
			break;
		case 5:
			worldMapPopup.OnBtnDifficult_UpForAbyss(ref inputEvent);
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				DungeonGuidePopupState.SetDungeonButton(((PopupState)worldMapPopup).popupObj.transform.Find("CommonUI/Button_Difficult/Button/02"));
				GameUI.Instance.TutorialUnlock();
			}, () => !((PopupState)worldMapPopup).popupObj.transform.Find("CommonUI/Button_Difficult/Button").animation.isPlaying);
			break;
		case 6:
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.HardMode, delegate
			{
				WorldMapUIPopupState worldMapUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_WORLD_MAP) as WorldMapUIPopupState;
				// Switches back to normal difficulty before ending, then runs Process once more.
				worldMapUIPopupState.OnBtnDifficult_UpForNormal(ref inputEvent);
				ExitionProccess();
				Process();
			});
			break;
		}
		base.Process(-1);
	}
}
