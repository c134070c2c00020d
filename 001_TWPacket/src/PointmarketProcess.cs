public class PointmarketProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.TutorialType = global::TutorialManager.TutorialType.PointMarket;
		base.TutorialProcessType = global::TutorialProcessType.Compulsion;
		base.RequireProcessCount = 4;
		// Outside the village, step 1 and its unlock announcement are skipped.
		base.ProcessID = ((Game.GameState != Game.GAME_STATE.VILLAGE) ? 2 : 1);
	}

	public override void Process(int _param = -1)
	{
		switch (base.ProcessID)
		{
		case 1:
			TutorialOpenDisplayPopupState.SetUpReserve(TutorialOpenDisplayPopupState.TutorialOpenType.PointMarket, delegate
			{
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
			// Ends this step, sets the market state, then runs the next step at once.
			ExitionProccess();
			PointMarketPopupState.SetMarketState(PointMarketPopupState.MarketState.VILLAGE_SIDE_ICON);
			Process();
			break;
		case 3:
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.SUB_MENU_21);
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.POPUP_POINT_MARKET);
			break;
		case 4:
		{
			PointMarketPopupState pointMarketPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.POPUP_POINT_MARKET) as PointMarketPopupState;
			pointMarketPopupState.SetWaitingOpenCondition(true, false);
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.PointMarket, delegate
			{
				// Only after the clear completes does the step end and the next one run.
				ExitionProccess();
				Process();
			});
			break;
		}
		}
		base.Process(-1);
	}
}
