/*
 * Asks the player to confirm a paid list refresh. ShowRefreshRequestPopup stores the currency
 * type, cost and optional callback on the shared instance and then pushes the sub-state.
 * __n4bf5122f344554c53bde2ebb reads cost and type to print the price and activate the matching
 * currency icon, so they have to be set before it runs. Yes runs the callback if there is one and
 * pops the state; No only pops it.
 */
using UnityEngine;
using System;
using GarsaTo;

public class RefreshRequestPopupState : PopupState
{
	TWGoodsType.Type type;
	int cost;
	Action callback;
	public override void __n4bf5122f344554c53bde2ebb ()
	{
		this.isLoadedAllContents = true;

		UIButton button = contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickCancelButton);
		
		button = contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickOkButton);

		SpriteText text = contents.transform.Find("Popup/Currency/Text_Buy").GetComponent<SpriteText>();
		// The cost is printed as a plain integer, so 300 shows as "300".
		text.Text = cost.ToString();

		// Turns on the icon for the stored currency type.
		SetCurrencyIcon();
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{
		Util.SetLocalize(contents.transform, "Popup/BT01_No/Text_NO", "Common_No", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/BT01_Yes/Text_YES", "Common_Yes", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Text_Product", "RefreshRequestPopupState_AskRefreshConfirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Text_Sale", "RefreshRequestPopupState_RefreshCost", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Text_Title", "Common_RefreshList", new object[0]);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{}
	
	public override void __ne52d9c508c502347344d8c07()
	{}
	
	public override void OnDestroyPopup ()
	{}
	
	void SetCurrencyIcon()
	{
		GameObject cost_image = null;
		switch(type)
		{
		case TWGoodsType.Type.FRIEND_POINT:
			cost_image = contents.transform.Find("Popup/Currency/Icon_FrinedP").gameObject;
			break;
		case TWGoodsType.Type.GOLD:
			cost_image = contents.transform.Find("Popup/Currency/Icon_Money").gameObject;
			break;
		case TWGoodsType.Type.MAGIC_STONE:
			cost_image = contents.transform.Find("Popup/Currency/Icon_Stone").gameObject;
			break;
		}
		// type must be friend points, gold or magic stones. Any other type leaves cost_image null at this
		// line.
		cost_image.SetActive(true);
	}
	
	public static void ShowRefreshRequestPopup(TWGoodsType.Type _type, int _cost, System.Action _callback = null)
	{
		var popup = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_REFRESH_REQUEST_POPUP) as RefreshRequestPopupState;

		popup.type = _type;
		popup.cost = _cost;
		// The callback defaults to null, so a showing without one also clears any callback left
		// from before.
		popup.SetCallback(_callback);
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_REFRESH_REQUEST_POPUP);
	}
	
	public void SetCallback(System.Action _callback)
	{
		callback = _callback;
	}
	
	void OnClickCancelButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)		return;
		
		Game.PopSubGameState(false);
	}

	void OnClickOkButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)		return;
		
		// The callback is optional, so it is checked before being called.
		if(callback != null)
		{
			// The callback runs before the state is popped.
			callback();
		}
		
		Game.PopSubGameState(false);
	}
}
