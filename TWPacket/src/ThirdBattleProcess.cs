/*
 * Runs the forced third-battle tutorial. Init starts at step 1 when the game state is
 * GAMESTATE_PLAY and at step 5 otherwise. Steps 1–5 lead from the story side icon to the third
 * stage in the list and the party Yes button. Steps 6–12 show an explain popup and then alternate
 * a skill hint toast with hiding it, and step 13 clears the tutorial and starts
 * EquipmentManagement. Steps -2 and -1 handle a replay: the play-again button, an arrow on Yes
 * once it is enabled, then a simulated Yes click that resets the step to 6.
 */
using UnityEngine;

public class ThirdBattleProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.ThirdBattle;
		processType = TutorialProcessType.Forced;
		maxProcess = 13;

		if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
		{
			CurProcessNum = 1;
		}
		else
		{
			CurProcessNum = 5;
		}
	}

	public override void CheckNowStateAndProcess(int index = -1)
	{
		var partyGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;

		// One tap pointer is built on every call. It is passed by ref to the simulated clicks in
		// steps -1, 2 and 5.
		POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);

		switch (CurProcessNum)
		{
			case -2:
				GameUI.Instance.BattlePlayAgainButton();

				GameUI.Instance.ConditionDelayedAction(() =>
				{
					DungeonGuidePopupState.SetTouchTargetButton(partyGSO.YesButton.transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
				},
				() =>
				{
					// Keeps waiting (returns false) until party select is the top sub-state and
					// its Yes button is enabled.
					if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI)
					{
						return partyGSO.YesButton.controlIsEnabled;
					}
					else
					{
						return false;
					}
				});
				break;

			case -1:
				partyGSO.OnYesClick(ref ptr);
				// Resetting to 6 makes the battle hints start again from the explain popup after a
				// replay.
				CurProcessNum = 6;
				break;

			#region Stage selection
			case 1:
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					// Sets the Story notification mark to 1 before the arrow points at the story
					// icon.
					VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Story, 1);
					DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0).transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.isFirstStarting == false;
				});
				break;

			case 2:
				GameUI.Instance.TutorialLock();
				var popup = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0);

				// Simulates a tap on the story icon. The arrow and OpenPopup wait until the Popup
				// child's animation has stopped.
				popup.GetComponent<StorySideIcon>().OnButtonClicked(ref ptr);
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					DungeonGuidePopupState.SetTouchTargetButton(popup.transform.Find("Popup/Button"), 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
					popup.GetComponent<SideIconPopup>().OpenPopup();
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return popup.transform.Find("Popup").animation.isPlaying == false;
				});
				break;

			case 3:
				GameUI.Instance.TutorialLock();
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
				// Selects the first normal dungeon. Once the stage list's parent animation ends,
				// the arrow goes to list item index 2.
				var dungeonButton = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 0).GetComponent<UINormalDungeon>();

				dungeonButton.Select();
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(2).transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return UIDungeon.StageList.transform.parent.animation.isPlaying == false;
				});
				break;

			case 4:
				// Selects that same index 2 so the next arrow can point at the party Yes button.
				UIDungeon.StageList.SelectStageAt(2);
				DungeonGuidePopupState.SetTouchTargetButton(partyGSO.YesButton.transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
				break;

			case 5:
				partyGSO.OnYesClick(ref ptr);
				break;
			#endregion

			#region Battle
			case 6:
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_26);
				break;

			case 7:
				// Steps 7, 9 and 11 show the same toast, and steps 8, 10 and 12 hide it again.
				GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
				break;

			case 8:
				GameUI.Instance.HideInfiniteToastPopup();
				break;

			case 9:
				GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
				break;

			case 10:
				GameUI.Instance.HideInfiniteToastPopup();
				break;

			case 11:
				GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
				break;

			case 12:
				GameUI.Instance.HideInfiniteToastPopup();
				UpdateScripts();
				break;
			#endregion

			#region Complete Tutorials
			case 13:
				GameUI.Instance.TutorialLock();
				// The clear callback starts EquipmentManagement, runs its current step, and
				// unlocks input 0.5 seconds later.
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.ThirdBattle, () =>
				{
					TutorialManager.StartTutorial(TutorialManager.TutorialType.EquipmentManagement);
					TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
					GameUI.Instance.DelayedAction(() =>
					{
						GameUI.Instance.TutorialUnlock();
					}
					, 0.5f);
				});
				UpdateScripts();
				break;
				#endregion

		}
		base.CheckNowStateAndProcess(-1);
	}
}
