/*
 * Runs a forced, step-by-step tutorial that walks the player through powering up a unit, with the
 * step held in CurProcessNum. Init picks step 1 in battle, which leaves the battle, and step 2
 * elsewhere. Most later steps lock tutorial input and use ConditionDelayedAction: when the
 * condition delegate returns true, the action delegate points an arrow at the next button and
 * unlocks. Steps 9 and 10 press buttons themselves with synthetic taps. Steps 6 to 8 read unit IDs
 * from tutorial instances 1201 and 1202. If a unit is missing, they mark the whole tutorial
 * cleared and jump past the last step.
 */
using UnityEngine;

public class UnitPowerupProcess : AbstractTutorialProcess
{
	public UnitPowerupProcess()
	{
	}

	public override void Init()
	{
		this.curTutorialType = TutorialManager.TutorialType.UnitPowerup;
		this.processType = TutorialProcessType.Forced;
		// Steps run from 1 to 11.
		this.maxProcess = 11;
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
		{
			this.CurProcessNum = 1;
		}
		else
		{
			this.CurProcessNum = 2;
		}
	}

	/// <summary>
	/// Runs the step held in CurProcessNum and ignores the argument. Every path reaches the base call, either
	/// directly or through the re-entry in steps 6 to 8.
	/// </summary>
	public override void CheckNowStateAndProcess(int a = -1)
	{
		switch (this.CurProcessNum)
		{
			case 1:
				// Step 1 runs UpdateScripts from the display's callback, then gives up the battle
				// so the tutorial continues in the village.
				TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.BuildingIntroduce, delegate ()
				{
					this.UpdateScripts();
					Battle.Instance.LeaveAfterGiveUp();
				});
				break;
			case 2:
				// The lock stays on until the unit side icon exists; then the list scrolls to it,
				// the arrow is placed and input is released.
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(delegate ()
				{
					VillageSideIconManager.Instance.ScrollTo(IconType.VillageTapUnit, true);
					DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.VillageTapUnit, 0).transform, 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				}, () => VillageSideIconManager.Instance.GetSideIconObject(IconType.VillageTapUnit, 0) != null);
				break;
			case 3:
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.POWER_ENHANCE_1);
				break;
			case 4:
			{
				// Step 4 clears the three sub-tutorials if needed. It waits until all three report
				// cleared, then calls UpdateScripts and re-enters this method from the callback.
				// That re-entry runs a base call of its own, on top of the one this call already
				// made.
				if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupTarget))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerupTarget, null);
				}
				if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupMaterial))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerupMaterial, null);
				}
				if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupCost))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerupCost, null);
				}
				GameUI.Instance.ConditionDelayedAction(delegate ()
				{
					this.UpdateScripts();
					this.CheckNowStateAndProcess(-1);
				}, () => TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupTarget) && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupMaterial) && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.UnitPowerupCost));
				break;
			}
			case 5:
				// Tab selections are set before pushing the state so the hero UI opens on that
				// tab; the info UI is hidden while it shows.
				HeroPubUIPopupState.defaultTabIdx = 3;
				HeroPubUIPopupState.selectedTabNum = 1;
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
				GameUI.SetVisibleInfoUI(false, true);
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.POWERUP);
				break;
			case 6:
			{
				HeroPubUIPopupState heroPubUISubGameState2 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
				GameUI.Instance.TutorialLock();
				// Instance 1201 names the first unit the player is guided to.
				TutorialInstance ti = Game.tutorialInstanceDic[1201L];
				// With no valid unit, the whole tutorial is marked cleared and CurProcessNum jumps to 12. No
				// case matches 12, so the re-entry runs only the base call. The unlock balances
				// the lock taken above.
				if (!UnitManager.HasKey(ti.ItemID))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerup, null);
					this.CurProcessNum = 12;
					this.CheckNowStateAndProcess(-1);
					GameUI.Instance.TutorialUnlock();
					return;
				}
				else
				{
					GameUI.Instance.ConditionDelayedAction(delegate ()
					{
						DungeonGuidePopupState.SetTouchTargetButton(heroPubUISubGameState2.heroScrollList.FindUnitIconByUnitID(ti.ItemID).transform, 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.Instance.TutorialUnlock();
					}, delegate ()
					{
						// Each check of the condition also scrolls the list to the unit, so
						// waiting continues until its icon has been created.
						heroPubUISubGameState2.heroScrollList.SetPosition(UnitManager.GetUnit(ti.ItemID));
						return heroPubUISubGameState2.heroScrollList.FindUnitIconByUnitID(ti.ItemID) != null;
					});
				}
				break;
			}
			case 7:
			{
				HeroPubUIPopupState heroPubUISubGameState3 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
				TutorialInstance ti2 = Game.tutorialInstanceDic[1201L];
				// Step 7 taps the 1201 unit for the player, then guides toward the unit from
				// instance 1202.
				heroPubUISubGameState3.heroScrollList.TapIcon(UnitManager.GetUnit(ti2.ItemID));
				ti2 = Game.tutorialInstanceDic[1202L];
				if (!UnitManager.HasKey(ti2.ItemID))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerup, null);
					this.CurProcessNum = 12;
					this.CheckNowStateAndProcess(-1);
					return;
				}
				else
				{
					GameUI.Instance.TutorialLock();
					GameUI.Instance.ConditionDelayedAction(delegate ()
					{
						DungeonGuidePopupState.SetTouchTargetButton(heroPubUISubGameState3.heroScrollList.FindUnitIconByUnitID(ti2.ItemID).transform, 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.Instance.TutorialUnlock();
					}, delegate ()
					{
						heroPubUISubGameState3.heroScrollList.SetPosition(UnitManager.GetUnit(ti2.ItemID));
						return heroPubUISubGameState3.heroScrollList.FindUnitIconByUnitID(ti2.ItemID) != null;
					});
				}
				break;
			}
			case 8:
			{
				HeroPubUIPopupState heroPubUISubGameState4 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
				TutorialInstance ti3 = Game.tutorialInstanceDic[1202L];
				if (!UnitManager.HasKey(ti3.ItemID))
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerup, null);
					this.CurProcessNum = 12;
					this.CheckNowStateAndProcess(-1);
					return;
				}
				else
				{
					PowerupTabPanel componentInChildren = (heroPubUISubGameState4.currentTabPanel as HeroPowerupTabPanel).CurrentSubTabPanel as PowerupTabPanel;
					// Sets the 1202 unit as the power-up target and scrolls to it before pointing
					// at the power-up button by its hierarchy path.
					componentInChildren.SetPowerUpUnit(UnitManager.GetUnit(ti3.ItemID));
					heroPubUISubGameState4.heroScrollList.SetPosition(UnitManager.GetUnit(ti3.ItemID));
					GameUI.Instance.TutorialLock();
					GameUI.Instance.ConditionDelayedAction(delegate ()
					{
						DungeonGuidePopupState.SetTouchTargetButton(heroPubUISubGameState4.UiPopup.transform.Find("HeroPubUI/04Middle_HeroPowerup/02Right_Powerup/03Powerup/Powerup_Button"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.Instance.TutorialUnlock();
					}, () => heroPubUISubGameState4.heroScrollList.FindUnitIconByUnitID(ti3.ItemID) != null);
				}
				break;
			}
			case 9:
			{
				GameUI.Instance.TutorialLock();
				HeroPubUIPopupState heroPubUISubGameState5 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
				PowerupTabPanel componentInChildren = (heroPubUISubGameState5.currentTabPanel as HeroPowerupTabPanel).CurrentSubTabPanel as PowerupTabPanel;
				// A synthetic TAP event stands in for the player's button press.
				POINTER_INFO ptd = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);
				// The condition waits until the power-up popup is the top sub-state and its
				// opening animation has stopped, so the arrow lands on a settled YES button.
				componentInChildren.OnPowerupButton(ref ptd);
				GameUI.Instance.ConditionDelayedAction(delegate ()
				{
					DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiModelessPopupUIs.transform.Find("Popup_PowerUp/BT02_YES"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				}, delegate ()
				{
					PowerUpPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP) as PowerUpPopupState;
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP && !subGSO.UiPopup.animation.isPlaying;
				});
				break;
			}
			case 10:
			{
				GameUI.Instance.TutorialLock();
				PowerUpPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP) as PowerUpPopupState;
				POINTER_INFO ptd2 = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);
				// The synthetic tap answers the popup. Once the unit info sub-state is on top, the
				// tutorial is marked cleared. Input is unlocked only in the clear callback, after
				// the result explanation opens.
				subGSO.DecideYesNo(ref ptd2);
				GameUI.Instance.ConditionDelayedAction(delegate ()
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.UnitPowerup, delegate ()
					{
						GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.POWERUP_RESULT);
						GameUI.Instance.TutorialUnlock();
					});
				}, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO);
				break;
			}
			case 11:
				// The final step only refreshes scripts.
				this.UpdateScripts();
				break;
		}
		// Runs after every step, including the early exits in steps 6 to 8, where it runs inside
		// the re-entered call.
		base.CheckNowStateAndProcess(-1);
	}
}
