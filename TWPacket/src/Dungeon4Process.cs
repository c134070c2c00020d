/// <summary>
/// Plays two story explanation popups, one per step. At step 3 it clears DungeonEvent4_2 and
/// updates scripts.
/// </summary>
public class Dungeon4Process : AbstractTutorialProcess
{
	public Dungeon4Process() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.DungeonEvent4_2;
		processType = TutorialProcessType.Story;
		maxProcess = 3;
		CurProcessNum = 1;
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT4_1);
			break;
		case 2:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT4_2);
			break;
		case 3:
			// The clear passes no callback, so nothing is chained after it.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent4_2);
			UpdateScripts();
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
