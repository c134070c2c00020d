/*
 * Shows a purchase confirmation popup, which the static Show fills and pushes as a sub game state.
 * Show writes the goods types, price, amount, title and the two caller callbacks into the state
 * object before the push. The setup override then wires the Yes and No buttons, writes the amount
 * texts for the buying goods type, and calls select_button_callback to show the matching currency
 * row and icon. Either button, on a tap, runs its caller callback if one was given and then pops
 * the sub game state, so the popup closes whether or not a callback is set.
 */
using UnityEngine;
using System;
using GarsaTo;

public class BuyRequestPopupState : PopupState
{
	/// <summary>
	/// Only read for the product line, where it goes to the amount formatter as its int value.
	/// </summary>
	TWGoodsType.Type		_price_goods;
	/// <summary>
	/// Chooses both the texts written at setup and the rows that select_button_callback shows. It
	/// must be one of the six types that both switches handle.
	/// </summary>
	TWGoodsType.Type		_buying_goods;
	int						_requested_price;
	int						_loaded_buying_goods_amount;
	int						_loaded_own_goods_amount;
	int						_bonus_goods_amount;
	string					_title_message;
	/// <summary>
	/// Either callback may be null; the matching button then just closes the popup.
	/// </summary>
	Action					no_callback;
	Action					yes_callback;
	public BuyRequestPopupState()
		: base()
	{

	}
	// Use this for initialization
	public override void	__n4bf5122f344554c53bde2ebb()
	{
		_isGUIActiveSave = true;

		// The button delegates get every pointer event, and the handlers ignore all but TAP.
		contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>().SetInputDelegate(this.no_button_callback);
		contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>().SetInputDelegate(this.yes_button_callback);

		SpriteText	text = null;
			
		// FRIENDP, GOLD and INGOT use the single "Currency" row, which shows only the price.
		// FRAGMENT, HonorPoint and ACHIEVEMENT_POINT use two rows: "Currency_Total" for the current
		// holding and "Currency_Own" for the price. These paths must match the rows that
		// select_button_callback switches on.
		switch(_buying_goods)
		{
		case TWGoodsType.Type.FRIENDP:
			text = contents.transform.Find("Popup/Currency/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		case TWGoodsType.Type.GOLD:
			text = contents.transform.Find("Popup/Currency/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		case TWGoodsType.Type.INGOT:
			text = contents.transform.Find("Popup/Currency/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		case TWGoodsType.Type.Fragment:
			text = contents.transform.Find("Popup/Currency_Total/Text_Buy").GetComponent<SpriteText>();
			// The Fragment holding is written as a plain number from GetFragment, not through
			// GetTextItemAmount like the other rows.
			text.Text = UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, _loaded_buying_goods_amount).ToString();
			text = contents.transform.Find("Popup/Currency_Own/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		case TWGoodsType.Type.HonorPoint:
			text = contents.transform.Find("Popup/Currency_Total/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, UserStat.MyStat.HonorPoint, 0, '\0');
			text = contents.transform.Find("Popup/Currency_Own/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		case TWGoodsType.Type.ACHIEVEMENT_POINT:
			text = contents.transform.Find("Popup/Currency_Total/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, UserStat.MyStat.AchievementPoint, 0, '\0');
			text = contents.transform.Find("Popup/Currency_Own/Text_Buy").GetComponent<SpriteText>();
			text.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, _requested_price, 0, '\0');
			break;
		}
		// The title is shown exactly as passed to Show, with no localization lookup.
		text = contents.transform.Find("Popup/Text_Title").GetComponent<SpriteText>();
		text.Text = _title_message;
		// The product line depends on the bought amount and the price goods, not on _buying_goods.
		Util.SetLocalize(contents.transform, "Popup/Text_Product", "Common_AskPurchaseConfirm",TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT, _loaded_buying_goods_amount, (int)_price_goods));
		// Rows are toggled after their texts are written; texts in the rows it hides stay set but
		// are not shown.
		select_button_callback();
	}
	public override void	__n9d1e0e2d9459d06523ad13e2()
	{
		// All three rows get their captions here, because select_button_callback decides later
		// which of them is visible.
		Util.SetLocalize(contents.transform, "Popup/BT01_Yes/Text_YES", "Common_DoingPurchase", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/BT01_No/Text_NO", "Common_Cancel", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Currency_Total/Text_Sale", "Common_HavePoint", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Currency/Text_Sale", "Common_PurchasingCost", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Currency_Own/Text_Sale", "Common_PurchasingCost", new object[0]);
	}
	public override void	__ndbc1b4c900ffe48d575b5da5()
	{
	}
	// Update is called once per frame
	public override void	__n084fed08b978af4d7d196a74()
	{

	}
	public override void	__ne52d9c508c502347344d8c07()
	{
	}
	// when popup state
	void	select_button_callback()
	{
		// For single-row types, popup_item_enable is the icon in Currency. For two-row types it is
		// the icon in Currency_Total, and popup_item_current_amount is the icon in Currency_Own.
		GameObject	popup_item_enable = null;
		GameObject	popup_item_current_amount = null;
		
		switch(_buying_goods)
		{
		// Single-row types turn off both two-row containers and turn on Currency, and the two-row
		// cases below do the reverse. For example, GOLD shows Currency with Icon_Money.
		case TWGoodsType.Type.FRIENDP:
			popup_item_enable = contents.transform.Find("Popup/Currency/Icon_FrinedP").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(true);
			break;
		case TWGoodsType.Type.GOLD:
			popup_item_enable = contents.transform.Find("Popup/Currency/Icon_Money").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(true);
			break;
		case TWGoodsType.Type.INGOT:
			popup_item_enable = contents.transform.Find("Popup/Currency/Icon_Stone").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(false);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(true);
			break;
		case TWGoodsType.Type.Fragment:
			popup_item_enable = contents.transform.Find("Popup/Currency_Total/Icon_Fragment").gameObject;
			popup_item_current_amount = contents.transform.Find("Popup/Currency_Own/Icon_Fragment").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(false);
			break;
		case TWGoodsType.Type.HonorPoint:
			popup_item_enable = contents.transform.Find("Popup/Currency_Total/Icon_HonorPoint").gameObject;
			popup_item_current_amount = contents.transform.Find("Popup/Currency_Own/Icon_HonorPoint").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(false);
			break;
		case TWGoodsType.Type.ACHIEVEMENT_POINT:
			popup_item_enable = contents.transform.Find("Popup/Currency_Total/Icon_Achievement").gameObject;
			popup_item_current_amount = contents.transform.Find("Popup/Currency_Own/Icon_Achievement").gameObject;
			contents.transform.Find("Popup/Currency_Total").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency_Own").gameObject.SetActive(true);
			contents.transform.Find("Popup/Currency").gameObject.SetActive(false);
			break;
		}
		
		// For a _buying_goods outside these six cases, popup_item_enable stays null and this call
		// throws a NullReferenceException.
		popup_item_enable.SetActive(true);

		// Only the two-row types set this icon, so the single-row types skip it.
		if(popup_item_current_amount != null)
		{
				popup_item_current_amount.SetActive(true);
		}
	}
	//*******************************************************************************
	//	Right Side Input Event Callback Function Macros
	//*******************************************************************************
	public static void	Show(TWGoodsType.Type requested_price_goods,
		TWGoodsType.Type current_buying_goods,
		string title_message,
		int requested_price_amount,
		int current_bonus_buying_goods_amount,
		int bonus_goods_percentage,
		int loaded_buying_goods_amount,
		Action no_callback=null,
		Action yes_callback=null)
	{
		// Show reuses the object GetSubGSO returns for this sub state, so each call overwrites
		// every field. Values and callbacks are set before PushSubGameState so the setup override
		// can read them.
		BuyRequestPopupState kill = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BUY_REQUEST_POPUP) as BuyRequestPopupState;
		kill._price_goods = requested_price_goods;
		kill._buying_goods = current_buying_goods;
		kill._requested_price = requested_price_amount;
		kill._bonus_goods_amount = current_bonus_buying_goods_amount;
		kill._loaded_own_goods_amount = bonus_goods_percentage;
		kill._loaded_buying_goods_amount = loaded_buying_goods_amount;
		kill._title_message = title_message;
		kill.SetRequestYes(yes_callback);
		kill.SetRequestNo(no_callback);
		//-------------
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BUY_REQUEST_POPUP);
	}
	public void	SetRequestYes(Action event_method)
	{
		this.yes_callback = event_method;
	}
	public void	SetRequestNo(Action event_method)
	{
		this.no_callback = event_method;
	}
	void	no_button_callback(ref POINTER_INFO ptr)
	{
		// Non-tap pointer events leave the popup open.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;

		if(no_callback != null)
		{
			// The caller's callback runs before the pop, while this popup is still on the sub
			// state stack.
			this.no_callback();
		}
		//----------
		Game.PopSubGameState();
	}
	void	yes_button_callback(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		if(yes_callback != null)
		{
			// As with No, the callback runs first, and the state is popped afterwards even when
			// the callback is null.
			this.yes_callback();
		}
		//----------
		Game.PopSubGameState();
	}
}
