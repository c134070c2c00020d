/// <summary>
/// Four steps. Steps 1 to 3 each open one explanation page. Step 4 marks DungeonEvent3_2 cleared
/// and completes.
/// </summary>
public class Dungeon3Process : AbstractTutorialProcess
{
	public Dungeon3Process() : base()
	{
	}

	public override void Init()
	{
		TutorialType = TutorialManager.TutorialType.DungeonEvent3_2;
		TutorialProcessType = TutorialProcessType.None;
		TutorialStepCount = 4;
		mTutorialStep = 1;
	}

	public override void StartTutorial(int nValue = -1)
	{
		switch (mTutorialStep) {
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
			// The clear has no callback and runs before NotifyCompleted.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent3_2);
			NotifyCompleted();
			break;
		}

		base.StartTutorial(-1);
	}
}
