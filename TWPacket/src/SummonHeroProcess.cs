/*
 * Runs the forced hero-summon tutorial as a numbered step machine. Init picks the first step from
 * whether a nickname is set and which of the friend-summon and crystal-summon sub-tutorials are
 * already cleared. CheckNowStateAndProcess then runs the UI action for the current CurProcessNum.
 * Most steps lock input, wait for a condition through ConditionDelayedAction, then point an arrow
 * or open an explain popup and unlock. Steps 9 and 12 clear the two sub-tutorials, step 15 puts
 * two tutorial units in the first party and sends it to the server, and step 16 clears the
 * tutorial and starts FirstBattle.
 */
using System.Collections.Generic;

public class SummonHeroProcess : AbstractTutorialProcess
{
	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.SummonHero;
		processType = TutorialProcessType.Forced;
		maxProcess = 16;
		
		// An empty nickname means naming is still pending, so start at step 1. Otherwise resume at
		// the first sub-tutorial not yet cleared: step 6 for friend summon, step 10 for crystal
		// summon, or step 16 (maxProcess) to finish straight away.
		if (PlayerInfo.nickname == string.Empty)
		{
			CurProcessNum = 1;
		}
		else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByFriend))
		{
			CurProcessNum = 6;
		}
		else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByCrystal))
		{
			CurProcessNum = 10;
		}
		else
		{
			CurProcessNum = 16;
		}
	}

	public override void CheckNowStateAndProcess(int index = -1)
	{
		// Both sub-states are fetched before the switch so every case can share them: shopGSO
		// serves steps 7, 8, 11 and 14, and unitInfo serves steps 10 and 13.
		var shopGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
		var unitInfo = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;

		switch (CurProcessNum)
		{
			#region Nickname
			case 1:
				GameUI.Instance.TutorialLock();
				// The first lambda is the action and the second is the condition that holds it
				// back. Here the explain popup waits until Game.isFirstStarting turns false, and
				// input stays locked until then.
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_8);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.isFirstStarting == false;
				});
				break;

			case 2:
				GameUI.OpenNicknamePopup();
				break;
			#endregion

			#region Summon by friend
			case 3:
				// On success the three-day bonus popup and explain popup 143 are shown. On failure
				// the step jumps to 5 and this method runs again at once, so the explain popup for
				// step 5 opens instead.
				TWNetwork.RequestPacket("TWReqSupportBeginnerBonusState").callback_DealWithResp = (ret) =>
				{
					if (ret.ReceivedPacketSucceeded == true)
					{
						Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP);
						GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_143);
					}
					else
					{
						CurProcessNum = 5;
						CheckNowStateAndProcess();
					}
				};
				break;

			case 5:
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_9);
				break;

			case 6:
				GameUI.Instance.TutorialLock();
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					// Finds the shop button by its path in the village HUD and places the arrow
					// with a vertical offset of 20.
					DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/54Shop Button"), 0, 20, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.isFirstStarting == false;
				});
				break;

			case 7:
				GameUI.Instance.TutorialLock();
				// The tab is set before the shop state is pushed, so the shop opens on GETCHA. The
				// explain popup waits until the shop list has at least one item.
				shopGSO.topMenuTapState = ShopUIPopupState.TOP_MENU_TAP_STATE.GETCHA;
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI);
				GameUI.SetVisibleInfoUI(false, true);
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_10);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return shopGSO.SHOP_ITEM_LIST.Count > 0;
				});
				break;

			case 8:
				// Puts the arrow on the first shop entry whose type equals friendSummonType. The
				// inner break leaves only the loop, and if no entry matches, no arrow is set.
				for (int i = 0; i < shopGSO.SHOP_ITEM_LIST.Count; i++)
				{
					var listItemContainer = shopGSO.SHOP_ITEM_LIST.GetItem(i) as ShopListItemContainer;
					var itemData = listItemContainer.itemData as GarsaTo.Shop;

					if (itemData._type == ShopUIPopupState.friendSummonType)
					{
						DungeonGuidePopupState.SetTouchTargetButton(listItemContainer.transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);

						break;
					}
				}
				break;

			case 9:
				// Marking SummonHeroByFriend cleared here makes a later Init resume at step 10.
				// The explain popup waits until unit info is the top sub-state.
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHeroByFriend);
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_11);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO;
				});
				break;
			#endregion

			#region Summon by crystal
			case 10:
				// If unit info from the friend summon is still stacked, its close button is
				// pointed at first. Otherwise this repeats step 6.
				if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO))
				{
					DungeonGuidePopupState.SetTouchTargetButton(unitInfo.UiPopup.transform.Find("00Close_Button"), 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
				}
				else
				{
					GameUI.Instance.TutorialLock();
					GameUI.Instance.ConditionDelayedAction(() =>
					{
						DungeonGuidePopupState.SetTouchTargetButton(GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/54Shop Button"), 0, 20, DungeonGuidePopupState.IndicatorType.ARROW);
						GameUI.Instance.TutorialUnlock();
					},
					() =>
					{
						return Game.isFirstStarting == false;
					});
				}
				break;

			case 11:
				// When the shop is already stacked, unit info is popped and the crystal entry is
				// highlighted at once. Otherwise the shop opens on GETCHA and the same search runs
				// once the list has items.
				if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
				{
					Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO);
					GameUI.SetVisibleInfoUI(false, true);
					for (int i = 0; i < shopGSO.SHOP_ITEM_LIST.Count; i++)
					{
						var listItemContainer = shopGSO.SHOP_ITEM_LIST.GetItem(i) as ShopListItemContainer;
						var itemData = listItemContainer.itemData as GarsaTo.Shop;

						if (itemData._type == ShopUIPopupState.crystalSummonType)
						{
							DungeonGuidePopupState.SetTouchTargetButton(listItemContainer.transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);

							break;
						}
					}
				}
				else
				{
					GameUI.Instance.TutorialLock();
					shopGSO.topMenuTapState = ShopUIPopupState.TOP_MENU_TAP_STATE.GETCHA;
					Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI);
					GameUI.SetVisibleInfoUI(false, true);
					GameUI.Instance.ConditionDelayedAction(() =>
					{
						for (int i = 0; i < shopGSO.SHOP_ITEM_LIST.Count; i++)
						{
							var listItemContainer = shopGSO.SHOP_ITEM_LIST.GetItem(i) as ShopListItemContainer;
							var itemData = listItemContainer.itemData as GarsaTo.Shop;

							if (itemData._type == ShopUIPopupState.crystalSummonType)
							{
								DungeonGuidePopupState.SetTouchTargetButton(listItemContainer.transform, 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
								break;
							}
						}
						GameUI.Instance.TutorialUnlock();
					},
					() =>
					{
						return shopGSO.SHOP_ITEM_LIST.Count > 0;
					});
				}
				break;

			case 12:
				// Marking SummonHeroByCrystal cleared makes a later Init skip straight to step 16.
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHeroByCrystal);
				GameUI.Instance.ConditionDelayedAction(() =>
				{
					GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_12);
					GameUI.Instance.TutorialUnlock();
				},
				() =>
				{
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO;
				});
				break;

			case 13:
				DungeonGuidePopupState.SetTouchTargetButton(unitInfo.UiPopup.transform.Find("00Close_Button"), 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
				break;

			case 14:
				// After unit info is popped, the arrow moves to the close button under ClassUpUI
				// in the shop popup.
				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO);
				GameUI.SetVisibleInfoUI(false, true);
				DungeonGuidePopupState.SetTouchTargetButton(shopGSO.UiPopup.transform.Find("ClassUpUI/Close_Button"), 0, 0, DungeonGuidePopupState.IndicatorType.ARROW);
				break;
			#endregion

			#region Party setting
			case 15:
				GameUI.Instance.TutorialLock();

				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI);

				// Only the unit from entry 112 is added through AddUnitInfo. That unit goes into
				// slot index 3 of the first party, and the item ID of entry 111 goes into slot
				// index 4.
				var content = Game.tutorialInstanceDic[112];

				UnitManager.AddUnitInfo(content.ItemID);

				var party = Game.partySet.partyList[0];

				party.party_slot_list[3].uuid = content.ItemID;

				content = Game.tutorialInstanceDic[111];

				party.party_slot_list[4].uuid = content.ItemID;

				// Only the edited first party is sent. Input stays locked until SetPartyComplete
				// runs.
				var partyList = new List<Party>();
				partyList.Add(party);

				Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);

				TWNetwork.RequestPacket("TWReqPartyListSetting", partyList).callback_DealWithResp = SetPartyComplete;
				break;

			case 16:
				// SummonHeroProcessFinish is passed as the callback of the clear call.
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHero, SummonHeroProcessFinish);
				UpdateScripts();
				break;
				#endregion
		}
		base.CheckNowStateAndProcess(-1);
	}

	/// <summary>
	/// Explain popup 13 opens only if the request succeeded. Input is unlocked either way, so a
	/// failed request does not leave the tutorial locked.
	/// </summary>
	static void SetPartyComplete(TWNetResult a)
	{
		if (a.ReceivedPacketSucceeded == true)
		{
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_STATE_13);
		}
		GameUI.Instance.TutorialUnlock();
	}

	/// <summary>
	/// Chains into FirstBattle: it starts that tutorial and at once runs its current step.
	/// </summary>
	static void SummonHeroProcessFinish()
	{
		TutorialManager.StartTutorial(TutorialManager.TutorialType.FirstBattle);
		TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
	}
}
