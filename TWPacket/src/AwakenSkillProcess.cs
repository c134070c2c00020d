/// <summary>
/// Drives the forced awaken-skill tutorial through sixteen steps. They lead from battle into the
/// hero management UI, open a skill's awakening info, and then socket a jewel into the hero's first
/// equipment slot. Most steps simulate a button tap with a synthesized pointer event and place the
/// next touch guide. TutorialLock holds input while a delayed or condition-gated action waits for
/// its target to exist. Step 3 jumps straight to step 16 when there is nothing to socket, and step
/// 16 hands over to the FifthBattle tutorial.
/// </summary>
public class AwakenSkillProcess : AbstractTutorialProcess
{
	public AwakenSkillProcess() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.AwakenSkill;
		processType = TutorialProcessType.Forced;
		maxProcess = 16;

		// BattleForJewel is marked cleared here if it is not already; step 13 later taps that
		// tutorial's reward item.
		if ( !TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BattleForJewel) ) {
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BattleForJewel);
		}

		// Starts at step 1 in battle. Anywhere else the two battle steps are skipped and the flow
		// begins at step 3.
		if ( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ) {
			CurProcessNum = 1;
		}
		else {
			CurProcessNum = 3;
		}
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		// Looked up on every call; steps 4 to 15 reach the hero list and tab panels through it.
		var heroManageUI = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;

		switch (CurProcessNum) {
		case 1:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_BATTLESKILL1);
			break;
		case 2:
			UpdateScripts();
			Battle.Instance.SpendBPAfterBattle();
			break;
		case 3:
            // Entry 401's ItemID names an equipment instance, and 0 means none. In that case the
            // tutorial is cleared and set to step 16, which the clear callback runs directly.
            var tutorialInstance = Game.tutorialInstanceDic[401];
            if ( tutorialInstance.ItemID == 0 ) {
				CurProcessNum = 16;
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AwakenSkill, () => {
                    CheckNowStateAndProcess(-1);
                });
			}
			else {
                long currentUtid;
                // If that equipment is not mounted, a mount request is sent with entry 111's
                // ItemID, which later steps use as the hero's unit id, together with the equipment
                // id.
                if ( !Game.equipmentInstanceDic[tutorialInstance.ItemID].IsMounted ) {
                    currentUtid = tutorialInstance.ItemID;
                    tutorialInstance = Game.tutorialInstanceDic[111];
                    var netResult = TWNetwork.RequestPacket("TWReqEquipmentMount", tutorialInstance.ItemID, currentUtid);
                }

                tutorialInstance = Game.tutorialInstanceDic[501];
				// Entry 501 names the jewel to socket. With no jewel, or one already mounted, the
				// tutorial ends through step 16 the same way as above.
				if ( tutorialInstance.ItemID == 0 || Game.jewelInstanceDic[tutorialInstance.ItemID].IsMounted ) {
					CurProcessNum = 16;
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AwakenSkill, () => {
                        CheckNowStateAndProcess(-1);
                    });
				}
				else {
                    // With a current stage, the hero button guide appears after a fixed 0.5 second
                    // delay; otherwise it waits until Game.isFirstStarting is false. Input stays
                    // locked until the guide is placed.
                    if ( Battle.Instance.CurrentStage != null ) {
                        GameUI.Instance.TutorialLock();
                        GameUI.Instance.DelayedAction(() => {
                            DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"), y_adj: 20);
                            GameUI.Instance.TutorialUnlock();
                        }, 0.5f);
                    }
                    else {
                        GameUI.Instance.TutorialLock();
                        GameUI.Instance.ConditionDelayedAction(() => {
                            DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"), y_adj: 20);
                            GameUI.Instance.TutorialUnlock();
                        }, () => {
                            return !Game.isFirstStarting;
                        });
                    }
                }
            }
			break;
        case 4:
			GameUI.Instance.TutorialLock();
            // Opens the hero pub UI on tab 2, whose panel later steps cast to HeroManageTabPanel.
            HeroPubUIPopupState.defaultTabIdx = 2;
            HeroPubUIPopupState.selectedTabNum = 2;
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
            GameUI.SetVisibleInfoUI(false, true);

            tutorialInstance = Game.tutorialInstanceDic[111];
            // The condition scrolls the hero list to the hero before testing for its icon. The
            // guide goes on the icon only after that test passes.
            GameUI.Instance.ConditionDelayedAction(() => {
                DungeonGuidePopupState.SetTouchTargetButton(heroManageUI.heroScrollList.FindUnitIconByUnitID(tutorialInstance.ItemID).transform);
                GameUI.Instance.TutorialUnlock();
            }, () => {
                heroManageUI.heroScrollList.SetPosition(UnitManager.GetUnit(tutorialInstance.ItemID));
                return heroManageUI.heroScrollList.FindUnitIconByUnitID(tutorialInstance.ItemID) != null;
            });
            break;
        case 5:
			GameUI.Instance.TutorialLock();
            tutorialInstance = Game.tutorialInstanceDic[111];
            // Selects the hero as if its icon were tapped, then guides to skill icon 1 of the
            // skill info sub tab.
            heroManageUI.heroScrollList.TapIcon(UnitManager.GetUnit(tutorialInstance.ItemID));

			GameUI.Instance.ConditionDelayedAction(() => {
                var skillInfoPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as SkillInfoTabPanel;
                DungeonGuidePopupState.SetTouchTargetButton(skillInfoPanel.transform.Find("02Skill/SkillIcons/1"), 0, 0);
                GameUI.Instance.TutorialUnlock();
            }, () => {
                return heroManageUI.heroScrollList.FindUnitIconByUnitID(tutorialInstance.ItemID) != null;
            });
			break;
		case 6:
            var infoSkillPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as SkillInfoTabPanel;

            // Steps 6 to 9 each fire a synthesized tap on skill icon 1 through
            // OnAwakenedSkillButton. Steps 6 and 8 then show an explanation, step 7 guides to the
            // first jewel slot of the info box, and step 9 guides to sub tab 03.
            var p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, infoSkillPanel.transform.Find("02Skill/SkillIcons/1").GetComponent<UIButton>());
            infoSkillPanel.OnAwakenedSkillButton(ref p);
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_AWAKEN_SKILL1);
            break;
		case 7:
            infoSkillPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as SkillInfoTabPanel;
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, infoSkillPanel.transform.Find("02Skill/SkillIcons/1").GetComponent<UIButton>());
            infoSkillPanel.OnAwakenedSkillButton(ref p);
            DungeonGuidePopupState.SetTouchTargetButton(infoSkillPanel.transform.Find("InfoBox/jewels/jewel1"), 0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
            break;
        case 8:
            infoSkillPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as SkillInfoTabPanel;
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, infoSkillPanel.transform.Find("02Skill/SkillIcons/1").GetComponent<UIButton>());
            infoSkillPanel.OnAwakenedSkillButton(ref p);
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_AWAKEN_SKILL2);
            break;
        case 9:
            infoSkillPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as SkillInfoTabPanel;
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, infoSkillPanel.transform.Find("02Skill/SkillIcons/1").GetComponent<UIButton>());
            infoSkillPanel.OnAwakenedSkillButton(ref p);
            DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiModelessPopupUIs.transform.Find("Popup_HeroPubUI/HeroPubUI/03Middle_HeroManage/01Left_SubTab/03"), 0, 0);
            break;
        case 10:
            (heroManageUI.currentTabPanel as HeroManageTabPanel).UpdateSubTab(3);
            var equipPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
            DungeonGuidePopupState.SetTouchTargetButton(equipPanel.transform.Find("01Equipment/1"), 0, 0);
            break;
        case 11:
			equipPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, equipPanel.transform.Find("01Equipment/1").GetComponent<UIButton>());
            // Tapping equipment slot 1 opens equipedMiniPopup, whose jewel socket frame is the
            // next target.
            equipPanel.OnEquipedButton(ref p);
            DungeonGuidePopupState.SetTouchTargetButton(equipPanel.equipedMiniPopup.transform.Find("jewelry01/BT_Frame"), y_adj: 0);
            break;
        case 12:
			equipPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, equipPanel.equipedMiniPopup.transform.Find("jewelry01/BT_Frame").GetComponent<UIButton>());
            equipPanel.equipedMiniPopup.OnSocketJewelButton(ref p);
            // The item list is scrolled to entry 501's jewel. With input locked, the guide waits
            // until that jewel's icon exists.
            tutorialInstance = Game.tutorialInstanceDic[501];
            equipPanel.GetItemList().SetPosition(Game.jewelInstanceDic[tutorialInstance.ItemID]);

			GameUI.Instance.TutorialLock();
            GameUI.Instance.ConditionDelayedAction(() => {
                DungeonGuidePopupState.SetTouchTargetButton(equipPanel.GetItemList().FindItemIconByItemID(tutorialInstance.ItemID).transform);
                GameUI.Instance.TutorialUnlock();
            }, () => {
                return equipPanel.GetItemList().FindItemIconByItemID(tutorialInstance.ItemID) != null;
            });
			break;
		case 13:
			equipPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;

			var itemList = equipPanel.GetItemList();
            // Taps the BattleForJewel reward item, cast to TWJewelInstance, which brings up
            // itemMiniPopup and its Button01.
            itemList.TapIcon(TutorialManager.GetTutorialRewardItem(TutorialManager.TutorialType.BattleForJewel) as TWJewelInstance);
            DungeonGuidePopupState.SetTouchTargetButton(equipPanel.itemMiniPopup.transform.Find("Button01"), y_adj: 0);
            break;
        case 14:
			equipPanel = (heroManageUI.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
            // Presses Button01 through OnEquipButton with a synthesized tap.
            p = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, equipPanel.itemMiniPopup.transform.Find("Button01").GetComponent<UIButton>());
            equipPanel.itemMiniPopup.OnEquipButton(ref p);
            // AwakenSkill is cleared here, and the exit explanation opens only after
            // that clear.
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AwakenSkill, () => {
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_AWAKEN_EXIT1);
            });
            break;
        case 15:
            // Step 15 only points at the hero pub UI's close button.
            DungeonGuidePopupState.SetTouchTargetButton(heroManageUI.UiPopup.transform.Find("HeroPubUI/01Top/Close_Button"), y_adj: 0);
            break;
        case 16:
            // Closes the hero pub UI. Once no tutorial is playing, FifthBattle is started and its
            // first step is run at once through CurrentTutorialProcess.
            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI, true);
            UpdateScripts();
            GameUI.Instance.ConditionDelayedAction(() => {
                TutorialManager.StartTutorial(TutorialManager.TutorialType.FifthBattle);
                TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
            }, () => {
                return !TutorialManager.IsTutorialPlaying;
            });
            break;
        }

		base.CheckNowStateAndProcess(-1);
	}
}
