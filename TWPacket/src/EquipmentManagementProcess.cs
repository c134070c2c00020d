/*
 * Drives a forced tutorial that takes the player to the hero screen and has them equip one item,
 * open its power-up display, power it up, and close the screen. The flow then chains into the
 * FourthBattle tutorial. The hero and item are not fixed: they come from the ItemID of
 * tutorialInstanceDic entries 111 and 401. If either ItemID is 0 (or, at step 3, the item is
 * already mounted), the flow jumps to step 15, marks the tutorial cleared, and re-enters this
 * method. Most UI steps lock tutorial input, wait through ConditionDelayedAction for the needed
 * list icon or sub-state, point at it with DungeonGuidePopupState, and then unlock.
 */
using GarsaTo;
using UnityEngine;

public class EquipmentManagementProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        this.curTutorialType = TutorialManager.TutorialType.EquipmentManagement;
        this.processType = TutorialProcessType.Forced;

        this.maxProcess = 15;

        // Both prerequisite tutorials are marked cleared on entry if they are not already, so they
        // are never left pending once this one starts.
        if(TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BattleForEquipment) == false)
        {
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BattleForEquipment);
        }

        if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.EquipmentPowerupCost) == false)
        {
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentPowerupCost);
        }

        // Where the flow starts depends on where it is entered. In GAMESTATE_PLAY it starts at the
        // explain popup in step 1. Elsewhere it starts at the hero-button guide in step 3. If this
        // tutorial is already cleared, it goes straight to step 15, which only closes the hero
        // screen and starts FourthBattle.
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
            this.CurProcessNum = 1;
        else if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.EquipmentManagement) == false)
            this.CurProcessNum = 3;
        else
            this.CurProcessNum = 15;
    }

    public override void CheckNowStateAndProcess(int process_index = -1)
    {
        // Both pop-up states are read once per call, before the switch. The later steps rely on
        // the matching sub-state already being open when they run.
        HeroPubUIPopupState heroPubPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        EquipPowerupDisplayPopupState equipPowerupDisplayPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI) as EquipPowerupDisplayPopupState;

        EquipmentTabPanel equipment_tab_panel;
        TutorialInstance tutorial_questline_instance;

        // This generic press event is passed to the button handlers in steps 11 and 13. Step 9
        // builds its own event aimed at Button01.
        var touch = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.PRESS);
        
        // No case handles step 6, so at that number only the base call runs.
        switch (this.CurProcessNum)
        {
            case 1:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_27_STATE);
                break;

            case 2:
                UpdateScripts();
                Battle.Instance.BattleStart();
                break;

            case 3:
                tutorial_questline_instance = Game.tutorialInstanceDic[401];
                // Step 3 is skipped when entry 401 has no item, or when its item is already
                // mounted. Setting CurProcessNum to 15 before the clear lets the callback's
                // re-entry run the closing step.
                if (tutorial_questline_instance.ItemID == 0 || Game.equipmentInstanceDic[tutorial_questline_instance.ItemID].IsMounted)
                {
                    this.CurProcessNum = 15;
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, () =>
                    {
                        CheckNowStateAndProcess();
                    });
                    break;
                }
                

                // With a current stage, the arrow is placed after a fixed 0.5 second delay.
                // Without one, it waits until Game.isFirstStarting turns false.
                if (Battle.Instance.CurrentStage != null)
                {
                    GameUI.Instance.TutorialLock();
                    GameUI.Instance.DelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"),
                            0f, 20f, DungeonGuidePopupState.IndicatorType.ARROW);
                        GameUI.Instance.TutorialUnlock();
                    }, 0.5f);
                }
                else
                {
                    GameUI.Instance.TutorialLock();
                    GameUI.Instance.ConditionDelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button"),
                            0f, 20f, DungeonGuidePopupState.IndicatorType.ARROW);
                        GameUI.Instance.TutorialUnlock();
                    },
                () =>
                {
                    return Game.isFirstStarting == false;
                });
                }
                
                
                break;

            case 4:
                GameUI.Instance.TutorialLock();
                // The tab indices are set before the sub-state push so they are already in place
                // when the hero screen opens.
                HeroPubUIPopupState.defaultTabIdx = 2;
                HeroPubUIPopupState.selectedTabNum = 3;
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                GameUI.SetVisibleInfoUI(false, true);
                // Entry 111 supplies the hero to select. If its ItemID is 0, the flow closes out
                // through step 15 and releases the lock taken above.
                tutorial_questline_instance = Game.tutorialInstanceDic[111];
                if(tutorial_questline_instance.ItemID == 0)
                {
                    this.CurProcessNum = 15;
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, () =>
                    {
                        CheckNowStateAndProcess();
                    });
                    GameUI.Instance.TutorialUnlock();
                }
                else
                {
                    GameUI.Instance.ConditionDelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(heroPubPopupState.heroScrollList.FindUnitIconByUnitID(tutorial_questline_instance.ItemID).transform,
                            0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                        GameUI.Instance.TutorialUnlock();
                    },
                    () =>
                    {
                        // The condition scrolls the hero list to the unit on every poll, and only
                        // reports ready once that unit's icon exists in the list.
                        heroPubPopupState.heroScrollList.SetPosition(UnitManager.GetUnit(tutorial_questline_instance.ItemID));
                        return heroPubPopupState.heroScrollList.FindUnitIconByUnitID(tutorial_questline_instance.ItemID) != null;
                    });
                }
                
                break;

            case 5:
                GameUI.Instance.TutorialLock();
                tutorial_questline_instance = Game.tutorialInstanceDic[111];
                if (tutorial_questline_instance.ItemID == 0)
                {
                    this.CurProcessNum = 15;
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, () =>
                    {
                        CheckNowStateAndProcess();
                    });
                    GameUI.Instance.TutorialUnlock();
                }
                else
                {
                    // The hero icon is tapped in code, which is what brings up the equipment
                    // sub-tab read inside the delayed action.
                    heroPubPopupState.heroScrollList.TapIcon(UnitManager.GetUnit(tutorial_questline_instance.ItemID));
                    GameUI.Instance.ConditionDelayedAction(() =>
                    {
                        equipment_tab_panel = (heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
                        // The captured local variable is reassigned here from entry 111 to entry
                        // 401. The inner wait and arrow then look up the item rather than the
                        // hero.
                        tutorial_questline_instance = Game.tutorialInstanceDic[401];

                        GameUI.Instance.ConditionDelayedAction(() =>
                        {
                            DungeonGuidePopupState.SetTouchTargetButton(equipment_tab_panel.GetItemList().FindItemIconByItemID(tutorial_questline_instance.ItemID).transform,
                                0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_28_STATE);
                            GameUI.Instance.TutorialUnlock();
                        },
                        () =>
                        {
                            // As with the hero list, each poll scrolls the item list to the
                            // equipment before checking that its icon exists.
                            equipment_tab_panel.GetItemList().SetPosition(Game.equipmentInstanceDic[tutorial_questline_instance.ItemID]);
                            return equipment_tab_panel.GetItemList().FindItemIconByItemID(tutorial_questline_instance.ItemID) != null;
                        });
                    },
                    () =>
                    {
                        return heroPubPopupState.heroScrollList.FindUnitIconByUnitID(tutorial_questline_instance.ItemID) != null;
                    });
                }
                
                break;

            case 7:
                // The equipment info sub-state is popped first, so the hero screen's equipment tab
                // is back in view before the item icon is pointed at again.
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI);
                equipment_tab_panel = ((heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel);

                tutorial_questline_instance = Game.tutorialInstanceDic[401];
                if(tutorial_questline_instance.ItemID == 0)
                {
                    this.CurProcessNum = 15;
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, () =>
                    {
                        CheckNowStateAndProcess();
                    });
                    break;
                }
                else
                {
                    // Unlike the other waiting steps, this one takes no input lock, and the arrow
                    // is placed once the item icon can be found.
                    GameUI.Instance.ConditionDelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(equipment_tab_panel.GetItemList().FindItemIconByItemID(tutorial_questline_instance.ItemID).transform,
                            0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                    },
                    () =>
                    {
                        equipment_tab_panel.GetItemList().SetPosition(Game.equipmentInstanceDic[tutorial_questline_instance.ItemID]);
                        return equipment_tab_panel.GetItemList().FindItemIconByItemID(tutorial_questline_instance.ItemID) != null;
                    });
                }

                break;

            case 8:
                equipment_tab_panel = ((heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel);
                var itemList = equipment_tab_panel.GetItemList();
                tutorial_questline_instance = Game.tutorialInstanceDic[401];
                // The item is tapped in code to open its mini popup, so that popup's Button01 can
                // be pointed at next.
                itemList.TapIcon(Game.equipmentInstanceDic[tutorial_questline_instance.ItemID]);

                DungeonGuidePopupState.SetTouchTargetButton(equipment_tab_panel.itemMiniPopup.transform.Find("Button01"),
                    0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                break;

            case 9:
                equipment_tab_panel = ((heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel);

                // Builds a press event aimed at Button01 and passes it to OnEquipButton, so the
                // equip happens just as if that button were touched.
                var touch1 = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.PRESS,
                    equipment_tab_panel.itemMiniPopup.transform.Find("Button01").GetComponent<UIButton>());
                equipment_tab_panel.itemMiniPopup.OnEquipButton(ref touch1);

                // The tutorial is recorded as cleared right after equipping, although the power-up
                // steps 10 to 14 still follow. Explain popup 29 opens from the clear's callback.
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, () =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_29_STATE);
                });
                break;

            case 10:
                equipment_tab_panel = ((heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel);
                DungeonGuidePopupState.SetTouchTargetButton(equipment_tab_panel.equipedMiniPopup.transform.Find("Button02"),
                    0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                break;

            case 11:
                equipment_tab_panel = ((heroPubPopupState.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel);

                // The power-up button handler receives the generic press event from the top of the
                // method. The explain popup then waits until the power-up display is the top
                // sub-state.
                equipment_tab_panel.equipedMiniPopup.OnPowerupButton(ref touch);

                GameUI.Instance.TutorialLock();
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_30_STATE);
                    GameUI.Instance.TutorialUnlock();
                },
                () =>
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI;
                });
                break;


            case 12:
                // At this point the display's state object, fetched at the start of this call, is
                // expected to be open.
                DungeonGuidePopupState.SetTouchTargetButton(equipPowerupDisplayPopupState.UiPopup.transform.Find("EquipPowerupDisplay/07Right_Info/03PowerUp_Button"),
                    0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                break;

            case 13:
                equipPowerupDisplayPopupState.OnPowerupButton(ref touch);
                // isTutorial is set after the power-up call and cleared inside the delayed action
                // once the display's animation reaches ENDING. It therefore stays true for the
                // whole animation.
                equipPowerupDisplayPopupState.isTutorial = true;

                GameUI.Instance.TutorialLock();
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    equipPowerupDisplayPopupState.isTutorial = false;
                    DungeonGuidePopupState.SetTouchTargetButton(equipPowerupDisplayPopupState.UiPopup.transform.Find("EquipPowerupDisplay/07Right_Info/02Cancel_Button"),
                        0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                    GameUI.Instance.TutorialUnlock();

                },
                () =>
                {
                    return equipPowerupDisplayPopupState.m_AniState == EquipPowerupDisplayPopupState.ANIMATION_STATE.ENDING;
                });
                break;

            case 14:
                // The hero screen's return handler is invoked with null and then cleared, so it
                // cannot run a second time. After that, the power-up display is popped.
                heroPubPopupState.returnHandler(null);
                heroPubPopupState.returnHandler = null;
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI);

                GameUI.Instance.TutorialLock();
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    DungeonGuidePopupState.SetTouchTargetButton(heroPubPopupState.UiPopup.transform.Find("HeroPubUI/01Top/Close_Button"),
                        0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                    GameUI.Instance.TutorialUnlock();
                },
                () =>
                {
                    // The close-button arrow waits until the hero screen is back on top after the
                    // pop.
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI;
                });
                break;

            case 15:
                // The hero screen is popped whether this step was reached normally or by one of
                // the early jumps.
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
                UpdateScripts();

                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    // FourthBattle is started only once no tutorial is playing. Its first step is
                    // then run straight away through TutorialManager.CurrentTutorialProcess.
                    TutorialManager.StartTutorial(TutorialManager.TutorialType.FourthBattle);
                    TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
                },
                () =>
                {
                    return TutorialManager.IsTutorialPlaying == false;
                });
                break;

        }
        // Runs after every step, including jumps to 15 that have already re-entered this method
        // through a clear callback.
        base.CheckNowStateAndProcess();
    }
} 
