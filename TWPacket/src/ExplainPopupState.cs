using UnityEngine;

/// <summary>
/// Explanation bubble (Popup_Explain) shown by tutorials and locked contents. The type is set before the push;
/// a tap closes it, and the tutorial step that opened it goes on to its next step.
/// </summary>
public class ExplainPopupState : PopupState
{
	public enum EXPLAIN_STATE
	{
		BATTLE_CLEAR_AFTER_GACHA,
		BATTLE_EXPLAIN_03,
		BATTLE_OUTSIDE_PARTY_ADD_LEADER,
		BATTLE_USE_SKILL_OPEN_CONFIRM,
		BATTLE_USE_SKILL_PARAMETER_LIMIT,
		BATTLE_USE_SKILL_START,
		BONUSMONSTER1,
		DUNGEON_EXPLAIN_04,
		DUNGEON_EXPLAIN_05,
		DUNGEON_EXPLAIN_06,
		DUNGEON_EXPLAIN_07,
		DUNGEON_EXPLAIN_08,
		DUNGEON_EXPLAIN_09,
		DUNGEON_EXPLAIN_13,
		DUNGEON_EXPLAIN_14,
		DUNGEON_EXPLAIN_15,
		DUNGEON_NORMAL_MAP_2_INNER,
		EXPLAIN_114_STATE,
		EXPLAIN_115_STATE,
		EXPLAIN_116_STATE,
		EXPLAIN_117_STATE,
		EXPLAIN_118_STATE,
		EXPLAIN_124_STATE,
		EXPLAIN_125_STATE,
		EXPLAIN_126_STATE,
		EXPLAIN_127_STATE,
		EXPLAIN_134_STATE,
		EXPLAIN_135_STATE,
		EXPLAIN_136_STATE,
		EXPLAIN_137_STATE,
		EXPLAIN_27_STATE,
		EXPLAIN_28_STATE,
		EXPLAIN_29_STATE,
		EXPLAIN_30_STATE,
		EXPLAIN_60_STATE,
		EXPLAIN_61_STATE,
		EXPLAIN_FRIEND_MENU,
		EXPLAIN_STATE_10,
		EXPLAIN_STATE_11,
		EXPLAIN_STATE_12,
		EXPLAIN_STATE_13,
		EXPLAIN_STATE_143,
		EXPLAIN_STATE_26,
		EXPLAIN_STATE_50,
		EXPLAIN_STATE_51,
		EXPLAIN_STATE_8,
		EXPLAIN_STATE_9,
		EXPLORE_EXPLAIN1,
		EXPLORE_EXPLAIN2,
		EXPLORE_EXPLAIN3,
		FIFTH_BATTLE_EXPLAIN1,
		FIFTH_BATTLE_EXPLAIN2,
		FIFTH_BATTLE_EXPLAIN3,
		FIRST_BATTLE_EXPLAIN1,
		FIRST_BATTLE_EXPLAIN2,
		FIRST_BATTLE_EXPLAIN3,
		FIRST_BATTLE_EXPLAIN4,
		FIRST_BATTLE_EXPLAIN5,
		FREE_GETCHA,
		POWERUP,
		POWERUP_RESULT,
		POWER_ENHANCE_1,
		SECRET_DUNGEON_01,
		SECRET_DUNGEON_02,
		SECRET_DUNGEON_OPEN,
		SUB_MENU_21,
		StoreHouse,
		TUTORIAL_ARENA2,
		TUTORIAL_ARENA3,
		TUTORIAL_ARENA4,
		TUTORIAL_ARTI,
		TUTORIAL_AUTOBATTLE1,
		TUTORIAL_AUTOBATTLE2,
		TUTORIAL_AWAKEN_EXIT1,
		TUTORIAL_AWAKEN_SKILL1,
		TUTORIAL_AWAKEN_SKILL2,
		TUTORIAL_BATTLESKILL1,
		TUTORIAL_BLACKMARKET1,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_1,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_2,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_3,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_4,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_5,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_6,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_7,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_8,
		TUTORIAL_DUNGEON4_DUNGEONEVENT1_9,
		TUTORIAL_DUNGEON4_DUNGEONEVENT2_1,
		TUTORIAL_DUNGEON4_DUNGEONEVENT2_2,
		TUTORIAL_DUNGEON4_DUNGEONEVENT2_3,
		TUTORIAL_DUNGEON4_DUNGEONEVENT2_4,
		TUTORIAL_DUNGEON4_DUNGEONEVENT2_5,
		TUTORIAL_DUNGEON4_DUNGEONEVENT3_1,
		TUTORIAL_DUNGEON4_DUNGEONEVENT3_2,
		TUTORIAL_DUNGEON4_DUNGEONEVENT3_3,
		TUTORIAL_DUNGEON4_DUNGEONEVENT4_1,
		TUTORIAL_DUNGEON4_DUNGEONEVENT4_2,
		TUTORIAL_WORLDBOSS1,
		TUTORIAL_WORLDBOSS2,
		TUTORIAL_WORLDBOSS3,
		UNLOCK_CONTENTS_ARTIFACT,
		UNLOCK_CONTENTS_BLACK_MARKET,
		UNLOCK_CONTENTS_EXPLORE,
		UNLOCK_CONTENTS_POINT_MARKET
	}

	private EXPLAIN_STATE type;

	// The tutorial process (forced, else quest, else story, as the guide's step button takes it) and its step
	// when the explanation opened.
	private AbstractTutorialProcess process;
	private int processStep;

	private static AbstractTutorialProcess CurrentProcess
	{
		get { return TutorialManager.IsTutorialPlaying ? TutorialManager.CurrentTutorialProcess : (TutorialManager.CurrentQuest ?? TutorialManager.CurrentStoryProcess); }
	}

	public void SetType(EXPLAIN_STATE type)
	{
		this.type = type;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Each type has its own text, keyed by the type's name.
		Util.SetLocalize(contents.transform, "Explain/Text_Explain", "ExplainPopupState_" + type.ToString(), new object[0]);
		process = CurrentProcess;
		processStep = (process != null) ? process.CurProcessNum : 0;
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP)
			return;

		if (Input.GetMouseButtonUp(0))
		{
			// A step that waits on its explanation goes on; one that already moved on, or a screen's own
			// explanation under no tutorial, does not.
			bool endsStep = process != null && process == CurrentProcess && process.CurProcessNum == processStep;
			TutorialManager.stepPopupClosing = endsStep;
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP, false);
			TutorialManager.stepPopupClosing = false;
			if (endsStep)
			{
				process.UpdateScripts();
				process.CheckNowStateAndProcess();
			}
		}
	}
}
