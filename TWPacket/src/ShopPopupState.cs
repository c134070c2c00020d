/*
 * Confirmation popup for a single shop purchase. The shop list hands it an item and a buy type
 * through SetShop, which picks the currency icon. The Yes button then maps the buy type to one of
 * three package requests, a goods request or an in-app purchase, and No just closes it. Replies to
 * the server requests come back to OnBuySuccess, which refreshes the listed shop rows and may open
 * the purchase notice. The reset hook clears the item and type, so SetShop must run again before
 * each use.
 */
using UnityEngine;

public partial class ShopPopupState : PopupState
{
	/// <summary>
	/// The enum name decides which icon SetShop shows, by prefix and suffix, and the value decides
	/// which request OnYesButton sends.
	/// </summary>
	public enum SHOP_BUY_TYPE
	{
		NONE = -1,
		GOLD,
		CRYSTAL,
		GOLD_FREE,
		CRYSTAL_FREE,
		CRYSTAL_PAID,
		GOLD_PAID,
		GOLD_TICKET_PAID,
		CRYSTAL_TICKET_PAID,
		FRIEND_POINT,
		DIAMOND_FREE,
		DIAMOND_PAID,
		GOLD_TICKET_COOLTIME_FREE,
		GOLD_TICKET_COOLTIME_PAID,
		CRYSTAL_TICKET_COOLTIME_FREE,
		DIAMOND

	}

	private Transform popupRoot;

	private Transform friendPointIcon;

	private Transform stoneIcon;

	private Transform moneyIcon;

	private Transform diamondIcon;

	private Transform freeText;

	private Transform itemIcon;

	private Transform subItemIcon;

	private Transform saleText;

	private GarsaTo.Shop shop;

	/// <summary>
	/// Stays NONE until SetShop runs; with NONE no case of OnYesButton matches and Yes does
	/// nothing.
	/// </summary>
	private SHOP_BUY_TYPE buyType = SHOP_BUY_TYPE.NONE;

	public GarsaTo.Shop Shop
	{
		get
		{
			return shop;
		}
	}

	/// <summary>
	/// Sets the item to buy and how it is paid; shows the icon of that currency, and the free text
	/// for a free buy.
	/// </summary>
	public void SetShop(GarsaTo.Shop shop, SHOP_BUY_TYPE buyType)
	{
		this.shop = shop;
		this.buyType = buyType;
		// Icons come from the enum name, so renaming a value changes what shows.
		// CRYSTAL_TICKET_COOLTIME_FREE lights the stone icon and the free text. GOLD_TICKET_PAID
		// lights the money icon only, FRIEND_POINT the friend icon only, and NONE lights nothing.
		string typeName = buyType.ToString();
		friendPointIcon.gameObject.SetActive(buyType == SHOP_BUY_TYPE.FRIEND_POINT);
		stoneIcon.gameObject.SetActive(typeName.StartsWith("CRYSTAL"));
		moneyIcon.gameObject.SetActive(typeName.StartsWith("GOLD"));
		diamondIcon.gameObject.SetActive(typeName.StartsWith("DIAMOND"));
		freeText.gameObject.SetActive(typeName.EndsWith("_FREE"));
	}

	/// <summary>
	/// Looks up the buttons and icons under Popup867x378. SetShop writes to these fields, so this
	/// lookup has to have run first.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		base.isCreatedState = true;
		popupRoot = contents.transform.transform;
		popupRoot.Find("Popup867x378/BT01_No").GetComponent<UIButton>().SetInputDelegate(OnNoButton);
		popupRoot.Find("Popup867x378/BT01_Yes").GetComponent<UIButton>().SetInputDelegate(OnYesButton);
		friendPointIcon = popupRoot.Find("Popup867x378/Icon_FriendP");
		stoneIcon = popupRoot.Find("Popup867x378/Icon_Stone");
		moneyIcon = popupRoot.Find("Popup867x378/Icon_Money");
		diamondIcon = popupRoot.Find("Popup867x378/Icon_Diamond");
		freeText = popupRoot.Find("Popup867x378/Text_Free");
		itemIcon = popupRoot.Find("Popup867x378/Icon_Scroll1");
		subItemIcon = popupRoot.Find("Popup867x378/Icon_Scroll2");
		saleText = popupRoot.Find("Popup867x378/Text_Sale");
	}

	public override void OnDestroyPopup()
	{
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	/// <summary>
	/// Forgets the chosen item and type, so a later Yes can't act on a stale choice.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		shop = null;
		buyType = SHOP_BUY_TYPE.NONE;
	}

	private void OnBuySuccess(TWNetResult res)
	{
		// A failed reply changes nothing here; the popup is popped right after sending, not in
		// this callback.
		if (res.ReceivedPacketSucceeded)
		{
			ShopUIPopupState shopUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
			shopUIPopupState.RefreshShopItems();
			// Goods with no hero or equipment to reveal end in the purchase notice.
			if (Game.shopManager.InitItemCount == 0)
			{
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_BUY_POPUP);
			}
		}
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform.transform, "Popup867x378/Text_Title", "ShopPopupState_BuyTitle", new object[0]);
		Util.SetLocalize(contents.transform.transform, "Popup867x378/Text_Sale", "Common_PurchasingCost", new object[0]);
		Util.SetLocalize(contents.transform.transform, "Popup867x378/BT01_Yes/Text_YES", "Common_DoingPurchase", new object[0]);
		Util.SetLocalize(contents.transform.transform, "Popup867x378/BT01_No/Text_NO", "Common_Cancel", new object[0]);
	}

	private void OnNoButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Game.PopSubGameState(immediately: false);
		}
	}

	private void RequestCooltimeFreeBuy()
	{
		// Finds the package that holds this shop row. When there is none, no request is sent, but
		// OnYesButton still closes the popup.
		PackageInstance packageInstance = PackageInstance.Find(shop.shopId);
		if (packageInstance != null)
		{
			PackageInstance.SubPackageInfo subPackageInfo = packageInstance.getSubpackage(shop.shopId);
			// Sends the package id, the sub-package id and its row index with an empty JSON body,
			// and routes the reply to OnBuySuccess.
			TWNetwork.RequestPacket("TWReqShopPackageCooltimeFreeBuy", packageInstance.rsc_id, subPackageInfo.rsc_id, subPackageInfo.uiLineIndex, "{}").callback_DealWithResp = OnBuySuccess;
		}
	}

	private void RequestCooltimePaidBuy()
	{
		PackageInstance packageInstance = PackageInstance.Find(shop.shopId);
		if (packageInstance != null)
		{
			PackageInstance.SubPackageInfo subPackageInfo = packageInstance.getSubpackage(shop.shopId);
			// Same request shape as RequestCooltimeFreeBuy, under another packet name.
			TWNetwork.RequestPacket("TWReqShopPackageCooltimePaidBuy", packageInstance.rsc_id, subPackageInfo.rsc_id, subPackageInfo.uiLineIndex, "{}").callback_DealWithResp = OnBuySuccess;
		}
	}

	private void RequestDiamondBuy()
	{
		PackageInstance packageInstance = PackageInstance.Find(shop.shopId);
		if (packageInstance != null)
		{
			PackageInstance.SubPackageInfo subPackageInfo = packageInstance.getSubpackage(shop.shopId);
			// Same request shape again, under a third packet name.
			TWNetwork.RequestPacket("TWReqShopPackageDiamondBuy", packageInstance.rsc_id, subPackageInfo.rsc_id, subPackageInfo.uiLineIndex, "{}").callback_DealWithResp = OnBuySuccess;
		}
	}

	private void RequestGoodsBuy()
	{
		// Real-money items go through the in-app store instead of the shop packet, so OnBuySuccess
		// is not hooked on this path.
		if (shop.currencyType == GarsaTo.Shop.CurrencyType.INAPP_KEY)
		{
			// On the SDK market a guest can't buy. The popup closes and a two-button message
			// offers OpenHubAlert as one of its callbacks. Returning here skips the pop at the
			// end, so the state is popped only once.
			if ((InAppManager.instance.Market == GarsaTo.InAppInfo.MarketType.SDK) && PlayerInfo.isGuest)
			{
				Game.PopSubGameState(immediately: false);
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_HiveLoginFromLebi", "Common_NeedHiveLoginFromLebi", "Common_No", "Common_Yes", OpenHubAlert, null);
				return;
			}
			GameUI.Instance.TutorialLock();
			InAppManager.BuyItem(shop.shopId, false);
		}
		else
		{
			Game.shopManager.m_ShopInstance = shop;
			TWNetwork.RequestPacket("TWReqShopGoodsBuy", shop.shopId, "{}").callback_DealWithResp = OnBuySuccess;
		}
		// Closes this popup on both paths, which is why the switch in OnYesButton doesn't pop
		// again after RequestGoodsBuy.
		Game.PopSubGameState(immediately: false);
	}

	private void OnYesButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Every value except NONE has a case. Each branch closes the popup exactly once, and
		// RequestGoodsBuy does that itself.
		switch (buyType)
		{
		case SHOP_BUY_TYPE.CRYSTAL:
		case SHOP_BUY_TYPE.CRYSTAL_FREE:
		case SHOP_BUY_TYPE.CRYSTAL_PAID:
		case SHOP_BUY_TYPE.GOLD_PAID:
		case SHOP_BUY_TYPE.DIAMOND_FREE:
		case SHOP_BUY_TYPE.DIAMOND:
			RequestGoodsBuy();
			break;
		case SHOP_BUY_TYPE.GOLD:
		case SHOP_BUY_TYPE.GOLD_FREE:
			RequestCooltimeFreeBuy();
			Game.PopSubGameState(immediately: false);
			break;
		case SHOP_BUY_TYPE.GOLD_TICKET_PAID:
		case SHOP_BUY_TYPE.DIAMOND_PAID:
		case SHOP_BUY_TYPE.GOLD_TICKET_COOLTIME_FREE:
		case SHOP_BUY_TYPE.GOLD_TICKET_COOLTIME_PAID:
			RequestCooltimePaidBuy();
			Game.PopSubGameState(immediately: false);
			break;
		case SHOP_BUY_TYPE.CRYSTAL_TICKET_PAID:
		case SHOP_BUY_TYPE.FRIEND_POINT:
		case SHOP_BUY_TYPE.CRYSTAL_TICKET_COOLTIME_FREE:
			RequestDiamondBuy();
			Game.PopSubGameState(immediately: false);
			break;
		}
	}

	/// <summary>
	/// Callback handed to the guest-login message in RequestGoodsBuy.
	/// </summary>
	private static void OpenHubAlert()
	{
		GameUI.Instance.OpenHubGTPAlertPopup();
	}
}
