/*
 * Runs the forced FourthBattle tutorial as a step machine: Init sets fourteen steps starting at 1,
 * and each CheckNowStateAndProcess call acts on CurProcessNum, then defers to the base class. The
 * steps lead from the story side icon through the world map to the stage at list index 3 of normal
 * dungeon 0, confirm the party, then show battle explanations and toasts. Waits use
 * ConditionDelayedAction between TutorialLock and TutorialUnlock, so taps stay blocked until the
 * awaited UI is ready.
 */
using UnityEngine;

public class FourthBattleProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.curTutorialType = global::TutorialManager.TutorialType.FourthBattle;
		base.processType = global::TutorialProcessType.Forced;
		base.maxProcess = 14;
		base.CurProcessNum = 1;
	}

	public override void CheckNowStateAndProcess(int _param = -1)
	{
		POINTER_INFO pOINTER_INFO = new POINTER_INFO();
		pOINTER_INFO.evt = POINTER_INFO.INPUT_EVENT.TAP;
		PartySelectUIPopupState partySelectUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
		switch (base.CurProcessNum)
		{
		// Negative steps are a replay path: the play-again button is pressed, and once the party
		// select screen is on top with Yes enabled, Yes becomes the touch target.
		case -2:
			GameUI.Instance.BattlePlayAgainButton();
			GameUI.Instance.ConditionDelayedAction(() => DungeonGuidePopupState.SetTouchTargetButton(partySelectUIPopupState.YesButton.transform), () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI && partySelectUIPopupState.YesButton.controlIsEnabled);
			break;
		case -1:
			partySelectUIPopupState.OnYesClick(ref pOINTER_INFO);
			// Confirming the party jumps straight to the battle explanation at step 7, bypassing
			// the village and map steps.
			base.CurProcessNum = 7;
			break;
		case 1:
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_13);
				// When the story side icon is not present yet, a notification mark with count 1 is
				// put on the dungeon entry instead.
				if (VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon) == null)
				{
					VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Dungeon, 1);
				}
				GameUI.Instance.TutorialUnlock();
			}, () => !Game.isFirstStarting);
			break;
		case 2:
			DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0).transform, 0, 0);
			break;
		case 3:
		{
			GameUI.Instance.TutorialLock();
			GameObject sideIconObj = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon);
			sideIconObj.GetComponent<StorySideIcon>().OnButtonClicked(ref pOINTER_INFO);
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				DungeonGuidePopupState.SetTouchTargetButton(sideIconObj.transform.Find("Popup/Button"), 0, 0);
				sideIconObj.GetComponent<SideIconPopup>().OpenPopup();
				GameUI.Instance.TutorialUnlock();
			}, () => !sideIconObj.transform.Find("Popup").animation.isPlaying);
			break;
		}
		case 4:
			GameUI.Instance.TutorialLock();
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			{
				UINormalDungeon component = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_NORMAL, 0).GetComponent<UINormalDungeon>();
				component.Select();
				GameUI.Instance.ConditionDelayedAction(delegate
				{
					// Item index 3 of the stage list is the same stage that step 5 selects with
					// SelectStageAt(3).
					DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(3).transform);
					GameUI.Instance.TutorialUnlock();
				}, () => !UIDungeon.StageList.transform.parent.animation.isPlaying);
				break;
			}
		case 5:
			UIDungeon.StageList.SelectStageAt(3);
			DungeonGuidePopupState.SetTouchTargetButton(partySelectUIPopupState.YesButton.transform);
			break;
		case 6:
			partySelectUIPopupState.OnYesClick(ref pOINTER_INFO);
			break;
		case 7:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_EXPLAIN_03);
			break;
		case 8:
			// Steps 8 to 13 alternate between showing this toast and hiding it, three times in
			// all.
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;
		case 9:
			GameUI.Instance.HideInfiniteToastPopup();
			break;
		case 10:
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;
		case 11:
			GameUI.Instance.HideInfiniteToastPopup();
			break;
		case 12:
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;
		case 13:
			GameUI.Instance.HideInfiniteToastPopup();
			UpdateScripts();
			break;
		case 14:
			GameUI.Instance.TutorialLock();
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.FourthBattle, delegate
			{
				TutorialManager.StartTutorial(TutorialManager.TutorialType.AwakenSkill);
				TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
				// The unlock comes 0.5 seconds after AwakenSkill's first step runs, so input stays
				// blocked across the hand-off.
				GameUI.Instance.DelayedAction(delegate
				{
					GameUI.Instance.TutorialUnlock();
				}, 0.5f);
			});
			UpdateScripts();
			break;
		}
		base.CheckNowStateAndProcess(-1);
	}
}
