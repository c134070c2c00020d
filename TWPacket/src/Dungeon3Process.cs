/// <summary>
/// Plays three story explanation popups, one per step. At step 4 it clears DungeonEvent3_2 with no
/// callback and updates scripts.
/// </summary>
public class Dungeon3Process : AbstractTutorialProcess
{
	public Dungeon3Process() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.DungeonEvent3_2;
		processType = TutorialProcessType.Story;
		maxProcess = 4;
		CurProcessNum = 1;
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT3_1);
			break;
		case 2:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT3_2);
			break;
		case 3:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT3_3);
			break;
		case 4:
			// Without a callback, nothing waits on the clear before UpdateScripts.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent3_2);
			UpdateScripts();
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
