/// <summary>
/// Runs the forced JewelDungeon tutorial in seven steps keyed on CurProcessNum. When started in
/// battle, it first shows the unlock display and skips the battle. In the village it scrolls to the
/// jewel dungeon side icon, opens the world map, centres and selects jewel dungeon 0, and explains
/// the jewel dungeon screen before clearing the tutorial.
/// </summary>
public class JewelDungeonProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.curTutorialType = global::TutorialManager.TutorialType.JewelDungeon;
		base.processType = global::TutorialProcessType.Forced;
		base.maxProcess = 7;
		// Outside battle, step 1 and its unlock announcement are skipped.
		base.CurProcessNum = ((Game.GameState != Game.GAME_STATE.GAMESTATE_BATTLE) ? 2 : 1);
	}

	public override void CheckNowStateAndProcess(int _param = -1)
	{
		switch (base.CurProcessNum)
		{
		case 1:
			TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.JewelDungeon, delegate
			{
				UpdateScripts();
				Battle.Instance.BattlePlaySkip();
				Battle.Instance.BattleReleaseNGOTO();
			});
			break;
		case 2:
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				VillageSideIconManager.Instance.ScrollTo(IconType.JewelDungeon, true);
				DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.JewelDungeon).transform, 0, 0);
				GameUI.Instance.TutorialUnlock();
			}, () => VillageSideIconManager.Instance.GetSideIconObject(IconType.JewelDungeon) != null);
			break;
		case 3:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_08);
			break;
		case 4:
			GameUI.Instance.TutorialLock();
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				WorldMapUIPopupState worldMapUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
				worldMapUIPopupState.SetFocusCenterScroll(UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_JEWEL, 0).GetComponent<UIJewelDungeon>());
				// The half-second delay after centring the scroll gives the dungeon entry time to
				// settle before it becomes the touch target.
				GameUI.Instance.DelayedAction(delegate
				{
					DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_JEWEL, 0).transform, 0, 0);
					GameUI.Instance.TutorialUnlock();
				}, 0.5f);
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			break;
		case 5:
		{
			UIJewelDungeon component = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_JEWEL, 0).GetComponent<UIJewelDungeon>();
			component.Select();
			// The dungeon is selected without a tap from the player, and the method re-enters at
			// once, so the following step runs without waiting for input.
			UpdateScripts();
			CheckNowStateAndProcess();
			break;
		}
		case 6:
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_09);
				GameUI.Instance.TutorialUnlock();
			}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI);
			break;
		case 7:
			// No callback is passed, so nothing else is chained after the clear.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.JewelDungeon, null);
			UpdateScripts();
			break;
		}
		base.CheckNowStateAndProcess(-1);
	}
}
