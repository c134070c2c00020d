/*
 * Asks the player to confirm buying more unit slots or more equipment slots with crystal.
 * OpenState records which kind and an optional callback on the shared sub-state object, then
 * pushes it. __n4bf5122f344554c53bde2ebb wires Cancel and Confirm and fills in the title, the slot
 * count before and after, and the cost for that kind. Confirm closes the popup, compares crystal
 * with the cost, and then either offers the shop or sends the matching expand request, whose
 * response handler runs the callback.
 */
using System;
using UnityEngine;

public class SlotExpandPopupState : PopupState
{
	/// <summary>
	/// Picks the slot count, expand quantity, cost function and request used; any value other than
	/// UNIT takes the equipment path.
	/// </summary>
	public enum ExpandType
	{
		UNIT        = 0,
		EQUIPMENT   = 1
	}

	/// <summary>
	/// Set by OpenState and read both when the texts are built and on confirm, so the same kind
	/// drives the display and the request.
	/// </summary>
	private ExpandType state;
	/// <summary>
	/// Optional. It runs only from a response handler, never on cancel or when crystal is short.
	/// </summary>
	private System.Action action;

	public static void OpenState(ExpandType eType, System.Action callback = null)
	{
		SlotExpandPopupState pStateObject = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_SLOT_EXPAND_POPUP ) as SlotExpandPopupState;
		pStateObject.state	 = eType;
		pStateObject.action = callback;
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SLOT_EXPAND_POPUP );
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		_isPopupSubState	= true;
		var trRoot			 = contents.transform;

		Transform buttons = null;
		UIButton  button  = null;

		buttons = trRoot.Find("Popup867x428/BT01_NO");
		button  = buttons.GetComponent < UIButton > ();
		button.SetInputDelegate( OnCancel );

		buttons = trRoot.Find("Popup867x428/BT02_UP");
		button  = buttons.GetComponent < UIButton > ();
		button.SetInputDelegate( OnExpandSlot );

		Transform tr		 = contents.transform;
		int       beforeQty	 = 0;
		int       afterQty	 = 0;
		int       qty		 = 0;

		// Example: with PaidSlotCount 10 and hero_total_slot_expand_qty 5, the popup shows 10
		// before and 15 after, with calcSlotExpandCost as the price.
		if ( state == ExpandType.UNIT )
		{
            Util.SetLocalize( tr, "Popup867x428/Text_Title", "SlotExpandPopupState_AddUnitSlot", new object[0]);

			beforeQty	 = UserStat.MyStat.PaidSlotCount;
			afterQty	 = beforeQty + GeneralData.GetGeneralData().hero_total_slot_expand_qty;
			qty			 = GeneralData.calcSlotExpandCost();
		}
		else
		{
            Util.SetLocalize(tr, "Popup867x428/Text_Title", "SlotExpandPopupState_AddEquipmentSlot", new object[0]);

			beforeQty	 = UserStat.MyStat.PaidEquipmentSlotCount;
			afterQty	 = beforeQty + GeneralData.GetGeneralData().equip_total_slot_expand_qty;
			qty			 = GeneralData.calcEquipmentSlotExpandCost();
		}

		Util.SetLocalize( tr, "Popup867x428/Text_Money", qty.ToString() );
		Util.SetLocalize( tr, "Popup867x428/Text_SlotBefore", beforeQty.ToString() );
		Util.SetLocalize( tr, "Popup867x428/Text_SlotAfter", afterQty.ToString() );
	}
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x428/Text_Cost", "Common_PurchasingCost", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/Text_Really", "SlotExpandPopupState_AskAddSlot", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/Text_Title", "SlotExpandPopupState_AskAddSlot", new object[0]);

		Util.SetLocalize(contents.transform, "Popup867x428/BT02_UP/Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/BT01_NO/Text_NO", "Common_Cancel", new object[0]);
	}
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		// Cancel only pops the popup; action is not called.
		Game.PopSubGameState(false);
	}
	
	/// 구매 버튼을 누르면
	private void OnExpandSlot(ref POINTER_INFO ptr)
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		// The popup is popped before the crystal check, so the shortage notice or the network
		// request follows after it has closed.
		Game.PopSubGameState(false);

		// The cost is recomputed from GeneralData at tap time rather than reused from the
		// displayed qty.
		int totalSlotExpandCost = 0;

		if (state == ExpandType.UNIT)
		{
			totalSlotExpandCost = GeneralData.calcSlotExpandCost ();
		}
		else 
		{
			totalSlotExpandCost = GeneralData.calcEquipmentSlotExpandCost ();
		}
		
		// The comparison is strictly less than, so a balance equal to the cost is enough: with
		// crystal 50 and cost 50, the request is sent.
		if (UserStat.MyStat.Crystal < totalSlotExpandCost)
		{
			// OnNextSlotPopup_GemState is handed to the two-button popup as its callback and calls
			// GameUI.Instance.OpenShop_MagicStoneTap_Button.
			GameUI.OpenMessageTwoButtonPopupWithTextID ("Common_Notice", "Common_GuideNeedGemStone", 
			                                            "Common_No", "Common_Yes", OnNextSlotPopup_GemState, null);
		}
		else if (state == ExpandType.UNIT)
			TWNetwork.RequestPacket ("TWReqUnitSlotExpand").callback_DealWithResp = OnSlotExpand;
		else
			TWNetwork.RequestPacket ("TWReqEquipmentSlotExpand").callback_DealWithResp = OnEquipmentSlotExpand;
	}
	
	private static void OnNextSlotPopup_GemState()
	{
		GameUI.Instance.OpenShop_MagicStoneTap_Button();
	}
	
	/// <summary>
	/// Assigned as callback_DealWithResp for the unit request. The result tw is not read here, and
	/// action runs when OpenState was given one.
	/// </summary>
	private void OnSlotExpand(TWNetResult tw)
	{
		if (action!=null)
			action();
	}

	/// <summary>
	/// Equipment counterpart of OnSlotExpand, set on the equipment expand request.
	/// </summary>
	private void OnEquipmentSlotExpand(TWNetResult tw)
	{
		if (action!=null)
			action();
	}
}
