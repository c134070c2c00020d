/*
 * Confirms the sale of one item, equipment or jewel, or of a list of items, shows the price, and
 * sends the sale request on confirm. Show stores the request on the shared sub-state object and
 * pushes it. __n4bf5122f344554c53bde2ebb then lays out the texts, sums the price and binds the
 * confirm button to the single-sale or multiple-sale handler. Single sales go through
 * RequestTreatTransfer, which first unmounts a mounted item behind gold checks and confirmation
 * prompts. Multiple sales collect ids and may pass through a warning popup. Each path that reaches
 * the sale request pops this sub-state right after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class EquipmentTreatPopupState : PopupState
{
	public enum TREAT_TYPE
	{
		EQUIPMENT_SELL,
		EQUIPMENT_SELLMULTIPLE,
	}

	private TREAT_TYPE		m_TreatType;
	/// <summary>
	/// Every type test here treats anything that is not a TWEquipmentInstance as a TWJewelInstance.
	/// </summary>
	public	TWElementSO		m_treatModel;
	public	List<TWElementSO>	m_elementSOList;
	/// <summary>
	/// When equipment is unmounted this is read as the owning unit (TWUnitInstance). When a jewel
	/// is unmounted it is read as the equipment holding it.
	/// </summary>
	private TWElementSO		treatReplacementModel;

	/// <summary>
	/// Returns a localization key, not display text. Both sale types share one title key, and an
	/// unlisted type gives an empty string.
	/// </summary>
	public static string GetMainText(TREAT_TYPE Type)
	{
		string result = string.Empty;
		switch(Type)
		{
		case TREAT_TYPE.EQUIPMENT_SELL:
			result = "EquipmentTreatPopupState_SetllItem";
			break;

		case TREAT_TYPE.EQUIPMENT_SELLMULTIPLE:
			result = "EquipmentTreatPopupState_SetllItem";
			break;
		}
		return result;
	}

	public static string GetDetailText(TREAT_TYPE Type)
	{
		string result = string.Empty;
		switch(Type)
		{
		case TREAT_TYPE.EQUIPMENT_SELL:
			result = "EquipmentTreatPopupState_GuideSellItem";
			break;

		case TREAT_TYPE.EQUIPMENT_SELLMULTIPLE:
			result = "EquipmentTreatPopupState_GuideMultipleSellItem";
			break;
		}
		return result;
	}

	override public void __n4bf5122f344554c53bde2ebb()
	{
		IsFullyLoaded = true;
		
		Transform tr = contents.transform;
		// Each stacked sub-state moves the popup 100 units further along -z. With a stack count of
		// 3 it sits at z = -300, so popups at different depths do not share a z.
		tr.localPosition = new Vector3(0.0f, 0.0f, (Game.CountSubGameStateStack * -100));
		contents.SetActive(true);
		
		ItemIcon equipIcon = tr.Find("Popup867x378/EquipFrame").GetComponent<ItemIcon>();
		equipIcon.SetItem(m_treatModel);
		equipIcon.SetSize(135f,135f);
		// The icon goes on the battle UI layer during battle and the modeless layer otherwise.
		equipIcon.SetLayer(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ? Game.battleUILayer : Game.modelessLayer);
		GameObject SellPrice = tr.Find("Popup867x378/PowerUP").gameObject;
		SpriteText Text_EquipName = tr.Find("Popup867x378/Text_EquipName").gameObject.GetComponent<SpriteText>();
		Util.SetLocalize(tr,"Popup867x378/Text_Title", GetMainText(m_TreatType));

		Vector3 Text_EquipNamePos = Text_EquipName.transform.localPosition;
		Vector3 SellPricePos = SellPrice.transform.localPosition;
		// A multiple sale puts the item count in the detail text and places the name at y 90 and
		// the price at y -60. A single sale uses the item's display name with y 140 and y -100.
		if (m_TreatType == TREAT_TYPE.EQUIPMENT_SELLMULTIPLE)
		{
			Util.SetLocalize(tr,"Popup867x378/Text_EquipName", GetDetailText(m_TreatType), m_elementSOList.Count);
			Text_EquipNamePos.y = 90.0f;
			SellPricePos.y = -60.0f;
		}
		else
		{
			if (m_treatModel is TWEquipmentInstance)
			{
				Util.SetLocalize(tr,"Popup867x378/Text_EquipName", GetDetailText(m_TreatType), (m_treatModel as TWEquipmentInstance).displayName);
			}
			else
			{
				Util.SetLocalize(tr,"Popup867x378/Text_EquipName", GetDetailText(m_TreatType), (m_treatModel as TWJewelInstance).displayName);
			}
			Text_EquipNamePos.y = 140.0f;
			SellPricePos.y = -100.0f;
		}
		Text_EquipName.transform.localPosition = Text_EquipNamePos;
		SellPrice.transform.localPosition = SellPricePos;

		UIButton cancelButton = tr.Find("Popup867x378/Cancel_Button").gameObject.GetComponent<UIButton>();
		UIButton okButton = tr.Find("Popup867x378/Confirm_Button").gameObject.GetComponent<UIButton>();

		// The reused object keeps its delegates across shows because OnDestroyPopup does not
		// remove them. Removing them before binding stops a tap from firing twice or firing the
		// other sale type's handler.
		okButton.RemoveInputDelegate(HandleOnInput);
		okButton.RemoveInputDelegate(HandleOnInputSellConfirmMultiple);
		cancelButton.RemoveInputDelegate(Selection_OnInput);

		cancelButton.SetInputDelegate(Selection_OnInput);
		
		switch(m_TreatType)
		{
		case TREAT_TYPE.EQUIPMENT_SELL:
			SellPrice.SetActive(true);
			int SellPriceValue	= 0;
			if (m_treatModel is TWEquipmentInstance)
			{
				SellPriceValue = (m_treatModel as TWEquipmentInstance).sell_price;
			}
			else
			{
				SellPriceValue = (m_treatModel as TWJewelInstance).sell_price;
			}
			
			Util.SetLocalize(SellPrice.transform,"Text_ConsumeNumber", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER,SellPriceValue));
			okButton.SetInputDelegate(HandleOnInput);
			break;
			
		case TREAT_TYPE.EQUIPMENT_SELLMULTIPLE:
			SellPrice.SetActive(true);
			// The total is the plain sum of sell_price over the list, so 100 + 250 gives 350.
			int totalSellValue	= 0;
			foreach(TWElementSO element in m_elementSOList)
			{
				if (element is TWEquipmentInstance)
				{
					totalSellValue	+= (element as TWEquipmentInstance).sell_price;
				}
				else
				{
					totalSellValue	+= (element as TWJewelInstance).sell_price;
				}
			}
			
			Util.SetLocalize(SellPrice.transform,"Text_ConsumeNumber", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER,totalSellValue));
			okButton.SetInputDelegate(HandleOnInputSellConfirmMultiple);
			break;
		}		
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		//localize
		Util.SetLocalize(contents.transform, "Popup867x378/Cancel_Button/Text_NO", "Common_Cancel", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Confirm_Button/Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/PowerUP/Text_Consume", "Common_CostOfSell", new object[0]);
	}
	
	/* virtual */ public void OnPreProcessBeforeOpen()
	{
	}

	/* virtual */ public override void __n4d7b3ef7300acf70c892d832()
	{
	}

	/* virtual */ public override void OnDestroyPopup()
	{
		ItemIcon equipIcon = contents.transform.Find("Popup867x378/EquipFrame").GetComponent<ItemIcon>();
		equipIcon.Clear();
		equipIcon.ReleaseObject();
		// Resets the stack-based z offset and hides the popup. The item references are cleared,
		// but m_elementSOList stays until the next list Show replaces it.
		contents.transform.localPosition = Vector3.zero;
		contents.SetActive(false);

		m_treatModel = null;
		treatReplacementModel = null;
	}

	/// <summary>
	/// This overload leaves m_elementSOList untouched, and the list overload leaves m_treatModel
	/// and treatReplacementModel untouched. Each handler reads only the fields of its own sale
	/// type.
	/// </summary>
	public static void Show(TREAT_TYPE Type, TWElementSO tm, TWElementSO rm)
	{
		EquipmentTreatPopupState treatPopState = (EquipmentTreatPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_TREAT_POPUP);
		treatPopState.m_TreatType = Type;
		treatPopState.m_treatModel = tm;
		treatPopState.treatReplacementModel = rm;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_TREAT_POPUP);
	}
	public static void Show(List<TWElementSO> eSOList)
	{
		EquipmentTreatPopupState treatPopState = (EquipmentTreatPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_TREAT_POPUP);
		treatPopState.m_TreatType = TREAT_TYPE.EQUIPMENT_SELLMULTIPLE;
		treatPopState.m_elementSOList = eSOList;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_TREAT_POPUP);
	}
	
	/// <summary>
	/// Rare equipment first goes through the destroy-confirm popup, which gets RequestTreatTransfer
	/// as its follow-up. Other equipment and all jewels go straight to RequestTreatTransfer.
	/// </summary>
	void HandleOnInput(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

		if (m_treatModel is TWEquipmentInstance)
		{
			if (EquipmentDestroyPopupState.CheckRareEquipment(m_treatModel))
			{
				EquipmentDestroyPopupState.OpenPopup(m_treatModel, EquipmentDestroyPopupState.DestroyType.SELL, RequestTreatTransfer);
			}
			else
			{
				RequestTreatTransfer();
			}
		}
		else
		{
			RequestTreatTransfer();
		}
	}

	void HandleOnInputSellConfirmMultiple(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
		
		// successCallback captures these lists, so ids added after it is created, including from
		// the rare-item popup's action, are sent with the request.
		List<long> equipments			= new List<long>();
		List<long> jewels				= new List<long>();
		bool haveRareItem 				= false;
		TWNetResult.SuccessCallbackMethod successCallback = (a)=>
		{
			if(a.ReceivedPacketSucceeded)
			{
				TWNetResult res = TWNetwork.RequestPacket("TWReqGoodsSale", equipments, jewels);
				Game.PopSubGameState(false); 
			}
		};
		
		// A locally built result marked as succeeded lets the same callback run directly, without
		// a network reply.
		TWNetResult result = new TWNetResult(null);
		result.ReceivedPacketSucceeded = true;
		
		// A one-item list holding equipment is handled like a single sale, with the same rare
		// check. A one-item jewel list falls through to the loop below.
		if(m_elementSOList.Count == 1)
		{
			if (m_elementSOList[0] is TWEquipmentInstance)
			{
				if (EquipmentDestroyPopupState.CheckRareEquipment(m_elementSOList[0]))
				{
					EquipmentDestroyPopupState.OpenPopup(m_elementSOList[0], EquipmentDestroyPopupState.DestroyType.SELL, ()=>
					{
						equipments.Add((m_elementSOList[0] as TWEquipmentInstance).id);
						successCallback(result);
					});
				}
				else
				{
					equipments.Add((m_elementSOList[0] as TWEquipmentInstance).id);
					successCallback(result);
				}
				
				return;
			}
		}
		
		// Each element's id goes into equipments or jewels by type. Any element flagged by
		// WarningPopupState.IsWarningCheck marks the batch for the warning.
		foreach(TWElementSO element in m_elementSOList)
		{
			if (element is TWEquipmentInstance)
			{
				if (WarningPopupState.IsWarningCheck(element))
				{
					haveRareItem = true;
				}
				
				equipments.Add((element as TWEquipmentInstance).id);
			}
			else
			{
				if (WarningPopupState.IsWarningCheck(element))
				{
					haveRareItem = true;
				}
				
				jewels.Add((element as TWJewelInstance).id);
			}
		}
		
		// The warning appears only for batches of more than one, and its Result action runs the
		// same sale callback. A lone jewel reaching this point is sold without the warning even if
		// it is flagged.
		if (haveRareItem && m_elementSOList.Count > 1)
		{
			Action okAction = ()=> successCallback(result);
			WarningPopupState warning = (WarningPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WARNING_POPUP);
			warning.Result			= okAction;
			warning.WarningLabelClear();
			
			// Every listed item, flagged or not, is added as a warning target.
			for(int i = 0;i < m_elementSOList.Count;i++)
			{
				warning.m_listTargetItem.Add(m_elementSOList[i]);
			}
			
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WARNING_POPUP);			
		}
		else
		{
			successCallback(result);
		}
	}

	void Selection_OnInput(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

		Game.PopSubGameState(false);
	}

	/// <summary>
	/// Used as the No action of the equipment unmount prompt; it closes this popup.
	/// </summary>
	static void DelayAction_CancelSellPopup()
	{
		Game.PopSubGameState(false);
	}

	/// <summary>
	/// Used as the No action of the jewel unmount prompt; it closes this popup.
	/// </summary>
	static void CanceSellConfirmMultiplePopup()
	{
		Game.PopSubGameState(false);
	}
	
	/// <summary>
	/// Sells m_treatModel. An unmounted item calls the sale callback at once with a locally
	/// succeeded result. A mounted item first sends an unmount request whose response handler is
	/// that same callback, so the sale request follows only a succeeded unmount.
	/// </summary>
	private void RequestTreatTransfer()
	{
		TWNetResult result = new TWNetResult(null);
		result.ReceivedPacketSucceeded = true;
		
		if (m_treatModel is TWEquipmentInstance)
		{
			TWEquipmentInstance equipment = m_treatModel as TWEquipmentInstance;
			TWNetResult.SuccessCallbackMethod successCallback = (a)=>
			{
				if(a.ReceivedPacketSucceeded)
				{
					HeroPubUIPopupState hupGSO = (HeroPubUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);

					// If the hero pub has no return handler yet, one is set that reopens the
					// equipment sub-tab, which is taken from the current tab panel at this moment.
					if(hupGSO.returnHandler == null)
					{
						EquipmentTabPanel equipmentTab = (hupGSO.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
						hupGSO.returnHandler = (obj) => { equipmentTab.open(); };
					}

					List<long> equipments	= new List<long>();
					List<long> jewels		= new List<long>();

					equipments.Add(equipment.id);
					TWNetResult res = TWNetwork.RequestPacket("TWReqGoodsSale", equipments, jewels);
					Game.PopSubGameState(false);
				}
			};
			
			TWUnitInstance IMSunitSO	= treatReplacementModel as TWUnitInstance;
			
			// Mounted equipment asks for confirmation first. The gold check applies only when the
			// unmount price is in gold: a price of 500 with 300 gold opens the need-gold prompt
			// after 0.2 s and sends no request.
			if(equipment.IsMounted == true)
			{
				string Title = LocalizedText.GetText("Common_Warning");
				string Description = LocalizedText.GetText("Common_UnMountEuqipment", equipment.unmount_price);
				string noButton = LocalizedText.GetText("Common_No");
				string yesButton = LocalizedText.GetText("Common_Yes");
				Action yesCallback = () =>
				{
					if (equipment.unmount_price_type == TWGoodsType.Type.GOLD)
					{
						if (UserStat.MyStat.Gold < equipment.unmount_price)
						{
							GameUI.Instance.DelayedAction(()=>
							{
								GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes",
									() => GameUI.Instance.OpenShop_GoldTap_Button(), null);
							}, 0.2f);
							return;
						}
					}

					// If jewels sit in the equipment, one more confirmation is asked, and its No
					// action pops this popup.
					if (equipment.HasMountedJewel())
					{
						GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Warning", "EquipmentTreatPopupState_AlertSellEquipmentContainsJewel", "Common_No", "Common_Yes",
							() => { TWNetwork.RequestPacket("TWReqEquipmentUNMount", IMSunitSO.id, equipment.id).callback_DealWithResp = successCallback; },
							() => Game.PopSubGameState(false));
					}
					else
					{
						// The unit id comes from treatReplacementModel, so the single-item Show
						// must pass the unit for mounted equipment.
						TWNetwork.RequestPacket("TWReqEquipmentUNMount", IMSunitSO.id, equipment.id).callback_DealWithResp = successCallback;
					}
				};
				
				GameUI.OpenMessageTwoButtonPopup(Title, Description, noButton, yesButton, yesCallback, DelayAction_CancelSellPopup);
			}
			else
			{
				successCallback(result);
			}
		}
		else
		{
			TWJewelInstance jewel = m_treatModel as TWJewelInstance;
			TWEquipmentInstance equip = treatReplacementModel as TWEquipmentInstance;
			TWNetResult.SuccessCallbackMethod successCallback = (a)=>
			{
				if(a.ReceivedPacketSucceeded)
				{
					HeroPubUIPopupState hupGSO = (HeroPubUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
					
					if(hupGSO.returnHandler == null)
					{
						EquipmentTabPanel equipmentTab = (hupGSO.currentTabPanel as HeroManageTabPanel).CurrentSubTabPanel as EquipmentTabPanel;
						hupGSO.returnHandler = (obj) => { equipmentTab.open(); };
					}
					
					List<long> equipments	= new List<long>();
					List<long> jewels		= new List<long>();
					
					jewels.Add(jewel.id);
					TWNetResult res = TWNetwork.RequestPacket("TWReqGoodsSale", equipments, jewels);
					Game.PopSubGameState(false);
				}
			};
			
			// For a mounted jewel, its socket index in the holding equipment is found and sent
			// 1-based, so index 0 goes as socket 1. Unlike the equipment path, the gold check here
			// ignores the price type.
			if(jewel.IsMounted == true)
			{
				int socket								= equip.FindSocketIndexByJewelInstance(jewel);
				string Title = LocalizedText.GetText("Common_Warning");
				string Description = LocalizedText.GetText("Common_AlertUnmountJewel", jewel.unmount_price);
				string noButton = LocalizedText.GetText("Common_No");
				string yesButton = LocalizedText.GetText("Common_Yes");
				Action yesCallback = () =>
				{
					if (UserStat.MyStat.Gold < jewel.unmount_price)
					{
						// Both buttons of the need-gold prompt pop this popup, and Yes also opens
						// the gold shop tab.
						GameUI.Instance.DelayedAction(()=>
						{
							GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes",
								() =>
								{
									Game.PopSubGameState(false);
									GameUI.Instance.OpenShop_GoldTap_Button();
								},
								() => Game.PopSubGameState(false));
						}, 0.2f);
						return;
					}

					TWNetwork.RequestPacket("TWReqJewelUNMount", equip.id, (socket + 1)).callback_DealWithResp = successCallback;
				};
				
				GameUI.OpenMessageTwoButtonPopup(Title, Description, noButton, yesButton, yesCallback, CanceSellConfirmMultiplePopup);
			}
			else
			{
				successCallback(result);
			}
		}
	}
}
