/// <summary>
/// Runs the non-forced PointMarket tutorial in four steps: an arrival display when entered during
/// play, then the point market opened on its new goods, an explanation once the market is on top,
/// and finally the market NPC animation and the clear.
/// </summary>
public class PointmarketProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.curTutorialType = global::TutorialManager.TutorialType.PointMarket;
		base.processType = global::TutorialProcessType.NonForced;
		base.maxProcess = 4;
		// Outside GAMESTATE_PLAY the arrival display is skipped and the run starts at 2.
		base.CurProcessNum = ((Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY) ? 2 : 1);
	}

	public override void CheckNowStateAndProcess(int _param = -1)
	{
		switch (base.CurProcessNum)
		{
		case 1:
			TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.ArrivedPointMerchant, delegate
			{
				UpdateScripts();
				if (TutorialManager.IsTutorialPlaying)
				{
					TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
				}
				else if (Battle.Instance.CurrentDungeon != null && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_STORY)
				{
					Battle.Instance.BattlePlaySkip();
				}
			});
			break;
		case 2:
			// Ends this step, opens the market on its new goods, then runs the next step at once.
			UpdateScripts();
			PointMarketPopupState.OpenPopupMarket(PointMarketPopupState.MarketState.NEW);
			CheckNowStateAndProcess();
			break;
		case 3:
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.SUB_MENU_21);
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI);
			break;
		case 4:
		{
			PointMarketPopupState pointMarketPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI) as PointMarketPopupState;
			pointMarketPopupState.SetMarketNpcAnimation(true, false);
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.PointMarket, delegate
			{
				UpdateScripts();
				// Once the tutorial is cleared, UpdateScripts runs and the method re-enters,
				// acting on whatever step is then current.
				CheckNowStateAndProcess();
			});
			break;
		}
		}
		base.CheckNowStateAndProcess(-1);
	}
}
