/// <summary>
/// Plays a story tutorial of five explanation popups, one per step. At step 6 it clears
/// DungeonEvent2_2 without a callback and updates scripts.
/// </summary>
public class Dungeon2Process : AbstractTutorialProcess
{
	public Dungeon2Process() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.DungeonEvent2_2;
		processType = TutorialProcessType.Story;
		maxProcess = 6;
		CurProcessNum = 1;
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT2_1);
			break;
		case 2:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT2_2);
			break;
		case 3:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT2_3);
			break;
		case 4:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT2_4);
			break;
		case 5:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT2_5);
			break;
		case 6:
			// The clear passes no completion callback, so UpdateScripts follows right after the
			// call returns and no further step is chained here.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent2_2);
			UpdateScripts();
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
