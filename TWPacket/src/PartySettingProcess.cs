/*
 * Runs the forced PartySetting tutorial, which fills the main party (partyList[0]) with the units
 * of tutorial instances 112, 111 and 121 and teaches repositioning in the hero pub. Init checks
 * whether slots 1, 4 and 7 already hold those three units; if they do, only step 12 remains.
 * Otherwise step 1 may fill the party and send it to the server, steps 2 to 11 walk through the
 * pub's team tab, and steps 4 and 7 check the slots to jump ahead when the arrangement already
 * matches. Step 12 closes the pub, clears the tutorial and starts SecondBattle.
 */
using System.Collections.Generic;

public class PartySettingProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		base.curTutorialType = global::TutorialManager.TutorialType.PartySetting;
		base.processType = global::TutorialProcessType.Forced;
		base.maxProcess = 12;
		Party party = Game.partySet.partyList[0];
		TutorialInstance tutorialInstance = Game.tutorialInstanceDic[112L];
		TutorialInstance tutorialInstance2 = Game.tutorialInstanceDic[121L];
		TutorialInstance tutorialInstance3 = Game.tutorialInstanceDic[111L];
		// Example: slot 1 holding 112's unit, slot 4 holding 111's and slot 7 holding 121's starts
		// the run at 12; any mismatch starts it at 1.
		if (party.party_slot_list[1].uuid == tutorialInstance.ItemID && party.party_slot_list[4].uuid == tutorialInstance3.ItemID && party.party_slot_list[7].uuid == tutorialInstance2.ItemID)
		{
			base.CurProcessNum = 12;
		}
		else
		{
			base.CurProcessNum = 1;
		}
	}

	public override void CheckNowStateAndProcess(int _param = -1)
	{
		List<Party> list = new List<Party>();
		HeroPubUIPopupState heroPubPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
		switch (base.CurProcessNum)
		{
		case 1:
		{
			Party party = Game.partySet.partyList[0];
			TutorialInstance tutorialInstance4 = Game.tutorialInstanceDic[112L];
			// An emperor is set only when none exists yet, and it is the same unit that Init
			// expects in slot 1.
			if (UnitManager.GetMyWarShopUnit() == null)
			{
				UnitManager.SetEmperor(tutorialInstance4.ItemID);
			}
			// Only a nearly empty party (under two units) is filled and sent; a larger party is
			// left as the player built it.
			if (party.unit_cnt < 2)
			{
				party.party_slot_list[3].uuid = tutorialInstance4.ItemID;
				TutorialInstance tutorialInstance5 = Game.tutorialInstanceDic[111L];
				party.party_slot_list[4].uuid = tutorialInstance5.ItemID;
				list = new List<Party> { party };
				Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
				TWNetwork.RequestPacket("TWReqPartyListSetting", list);
			}
			// With a current stage, a fixed 0.5 second delay is used; otherwise targeting waits
			// until the first start is over. Both branches point at the hero button with an offset
			// of 20 on the second axis.
			if (Battle.Instance.CurrentStage != null)
			{
				GameUI.Instance.TutorialLock();
				GameUI.Instance.DelayedAction(delegate
				{
					DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"), 0f, 20f);
					GameUI.Instance.TutorialUnlock();
				}, 0.5f);
			}
			else
			{
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(delegate
				{
					DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"), 0f, 20f);
					GameUI.Instance.TutorialUnlock();
				}, () => !Game.isFirstStarting);
			}
			break;
		}
		case 2:
			HeroPubUIPopupState.defaultTabIdx = 1;
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
			GameUI.SetVisibleInfoUI(false, true);
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_05);
			break;
		case 3:
		{
			GameUI.Instance.TutorialLock();
			TutorialInstance tutorialInstance4 = Game.tutorialInstanceDic[121L];
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				// The icon for 121's unit is polled until it exists, and the same lookup then
				// supplies the target.
				DungeonGuidePopupState.SetTouchTargetButton(heroPubPopup.heroScrollList.FindUnitIconByUnitID(tutorialInstance4.ItemID).transform);
				GameUI.Instance.TutorialUnlock();
			}, () => heroPubPopup.heroScrollList.FindUnitIconByUnitID(tutorialInstance4.ItemID) != null);
			break;
		}
		case 4:
		{
			TeamManageTabPanel teamManageTabPanel2 = heroPubPopup.currentTabPanel as TeamManageTabPanel;
			PartyDeck partySlot = teamManageTabPanel2.partyPanel.GetComponentInChildren<PartyDeck>();
			// The FirstBattle reward unit is tapped in only when the deck has fewer than three
			// members; the wait then holds until it has exactly three.
			if (partySlot.EditPartyMemberCount < 3)
			{
				heroPubPopup.heroScrollList.TapIcon(TutorialManager.GetTutorialRewardItem(TutorialManager.TutorialType.FirstBattle) as TWUnitInstance);
			}
			GameUI.Instance.ConditionDelayedAction(delegate
			{
				Party leaderParty = Game.partySet.partyList[0];
				TutorialInstance leaderInstance = Game.tutorialInstanceDic[112L];
				// If 112's unit already sits in slot 1, steps 5 and 6 are skipped: the switching
				// UI is shown and the run jumps to 7.
				if (leaderParty.party_slot_list[1].uuid == leaderInstance.ItemID)
				{
					heroPubPopup.partySwitchingUI.SetActive(true);
					base.CurProcessNum = 7;
					CheckNowStateAndProcess();
				}
				else
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_04);
				}
			}, () => partySlot.EditPartyMemberCount == 3);
			break;
		}
		case 5:
		{
			TeamManageTabPanel teamManageTabPanel = heroPubPopup.currentTabPanel as TeamManageTabPanel;
			PartyDeck partyDeck = teamManageTabPanel.partyPanel.GetComponentInChildren<PartyDeck>();
			DungeonGuidePopupState.SetDimOnly(3f, partyDeck.transform.Find("02PartySlot/4"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
			GameUI.ToastPopupMessegeWithTextID("PartySettingProcess_Tutorial_PositionChange1", 0);
			break;
		}
		case 6:
			heroPubPopup.partySwitchingUI.SetActive(true);
			break;
		case 7:
		{
			Party party = Game.partySet.partyList[0];
			TutorialInstance tutorialInstance4 = Game.tutorialInstanceDic[121L];
			// With 121's unit already in slot 7, the run jumps to 10, past 8; there is no case 9,
			// so step 9 only reaches the base call.
			if (party.party_slot_list[7].uuid == tutorialInstance4.ItemID)
			{
				base.CurProcessNum = 10;
				CheckNowStateAndProcess();
			}
			else
			{
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_06);
			}
			break;
		}
		case 8:
		{
			TeamManageTabPanel teamManageTabPanel = heroPubPopup.currentTabPanel as TeamManageTabPanel;
			PartyDeck partyDeck = teamManageTabPanel.partyPanel.GetComponentInChildren<PartyDeck>();
			DungeonGuidePopupState.SetDimOnly(3f, partyDeck.transform.Find("02PartySlot/4"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
			GameUI.ToastPopupMessegeWithTextID("PartySettingProcess_Tutorial_PositionChange3", 0);
			break;
		}
		case 10:
			heroPubPopup.partySwitchingUI.SetActive(false);
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_EXPLAIN_07);
			break;
		case 11:
			DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiModelessPopupUIs.transform.Find("Popup_HeroPubUI/HeroPubUI/01Top/Close_Button"), 0, 0);
			break;
		case 12:
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI, true);
			// This clears PartySetting and chains SecondBattle from the callback. ExitionProccess
			// runs right after the call, not from inside the callback.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.PartySetting, delegate
			{
				TutorialManager.StartTutorial(TutorialManager.TutorialType.SecondBattle);
				TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
			});
			UpdateScripts();
			break;
		}
		base.CheckNowStateAndProcess(-1);
	}
}
