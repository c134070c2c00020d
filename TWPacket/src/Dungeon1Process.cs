/// <summary>
/// Ten steps. Steps 1 to 9 each open one explanation page in order. Step 10 marks DungeonEvent1_2
/// cleared and completes.
/// </summary>
public class Dungeon1Process : AbstractTutorialProcess
{
	public Dungeon1Process() : base()
	{
	}

	/// <summary>
	/// Init always starts at step 1 of ten, with no check of the game state, and marks the process
	/// as the Story kind.
	/// </summary>
	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.DungeonEvent1_2;
		processType = TutorialProcessType.Story;
		maxProcess = 10;
		CurProcessNum = 1;
	}

	/// <summary>
	/// nValue is never read. Each call runs only the case for the current step, and a step outside
	/// 1 to 10 runs just the base call.
	/// </summary>
	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		// Steps 1 to 9 map one to one onto explanation pages DUNGEONEVENT1_1 to DUNGEONEVENT1_9,
		// so step 4 opens page 4.
		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_1);
			break;
		case 2:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_2);
			break;
		case 3:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_3);
			break;
		case 4:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_4);
			break;
		case 5:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_5);
			break;
		case 6:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_6);
			break;
		case 7:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_7);
			break;
		case 8:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_8);
			break;
		case 9:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_DUNGEON4_DUNGEONEVENT1_9);
			break;
		case 10:
			// The clear is recorded with no callback, before NotifyCompleted runs.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.DungeonEvent1_2);
			UpdateScripts();
			break;
		}

		// The base call follows every case, step 10 included, and always gets -1 instead of
		// nValue.
		base.CheckNowStateAndProcess(-1);
	}
}
