/*
 * Runs the non-forced black market tutorial in four steps. It shows an arrival display in battle,
 * opens the black market popup, explains it once that UI is on top, and then clears the tutorial.
 */
using static GarsaTo.Dungeon;

public class BlackmarketProcess : AbstractTutorialProcess
{
	public BlackmarketProcess() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.BlackMarket;
		processType = TutorialProcessType.NonForced;
		maxProcess = 4;

		// Outside battle, the arrival display of step 1 is skipped.
		if ( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ) {
			CurProcessNum = 1;
		}
		else {
			CurProcessNum = 2;
		}
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.ArrivedBlackMerchant, () => {
                UpdateScripts();
                // After the display closes, a tutorial that is still playing has its current step
                // driven at once. Otherwise BP is spent, but only in an ACT category dungeon.
                if ( TutorialManager.IsTutorialPlaying ) {
					TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
				}
				else if ( Battle.Instance.CurrentDungeon.category == DUNGEON_CATEGORY.ACT ) {
					Battle.Instance.SpendBPAfterBattle();
				}
			});
			break;
		case 2:
			UpdateScripts();
			BlackMarketPopupState.InitPopupState(BlackMarketPopupState.MarketState.SpeakNormal);
			// Re-enters this method right after UpdateScripts, dispatching on whatever
			// CurProcessNum then holds.
			CheckNowStateAndProcess();
			break;
		case 3:
			GameUI.Instance.ConditionDelayedAction(() => {
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_BLACKMARKET1);
            }, () => {
                return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI;
            });
            break;
        case 4:
            var blackmarketPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI) as BlackMarketPopupState;
            // The popup's animation is started before the clear; the clear's callback updates
            // scripts and runs this method again.
            blackmarketPopup.ActiveAnimation(true, false);

            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BlackMarket, () => {
                UpdateScripts();
                CheckNowStateAndProcess(-1);
            });
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
