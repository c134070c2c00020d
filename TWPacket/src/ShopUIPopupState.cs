/*
 * Full-screen shop with four tabs that list the entries of the loaded shop table. On opening, one
 * row object per table entry is built into a static pool. Switching tabs moves rows between that
 * pool and the scroll list according to GetTopMenuTap. Picking a row opens ShopPopupState for the
 * purchase, and that popup calls RefreshShopItems after a successful buy. On exit the listed rows
 * are stripped and pooled, and shopItemList is cleared so the next opening rebuilds the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ShopUIPopupState : PopupState
{
	/// <summary>
	/// Values 1 to 4 equal the names of the top menu buttons "1" to "4", which UpdateTopMenu and
	/// OnTopMenuButton parse. END has no button, and SetInfoText gives it an empty tip.
	/// </summary>
	public enum TOP_MENU_TAP_STATE
	{
		GETCHA = 1,
		CRYSTAL_SHOP,
		SUNG_SHOP,
		ETC,
		END
	}

	private Transform topMenu;

	private Transform subMenu;

	private UIScrollList shopItemList;

	public TOP_MENU_TAP_STATE topMenuTapState = TOP_MENU_TAP_STATE.GETCHA;

	private List<UIRadioBtn> topMenuButtons = new List<UIRadioBtn>();

	private static Transform itemPoolRoot = null;

	/// <summary>
	/// Static, so rows outlive one opening. InitItemPool destroys whatever is left here before
	/// building anew.
	/// </summary>
	private static List<ShopListItemContainer> itemPool = new List<ShopListItemContainer>();

	public UIScrollList SHOP_ITEM_LIST
	{
		get
		{
			return shopItemList;
		}
	}

	/// <summary>
	/// The tab is stored before the push, so the init hook lists that tab on opening. The interrupt
	/// actions pushed here are released in OnDestroyPopup.
	/// </summary>
	public static void OpenShop(TOP_MENU_TAP_STATE tap)
	{
		ShopUIPopupState shopUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
		shopUIPopupState.topMenuTapState = tap;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI);
		InterruptActionManager.PushList(InterruptActionManager.ShowType.Event);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
		if (!TutorialManager.IsTutorialPlaying)
		{
			GameUI.SetVisibleInfoUI(true, true);
		}
		// Must run while shopItemList is still null: it is cleared at exit and assigned further
		// down. Otherwise InitItemPool returns at once and no rows are built.
		InitItemPool();
		UIButton component = contents.transform.transform.Find("ClassUpUI/Close_Button").GetComponent<UIButton>();
		component.SetInputDelegate(OnCloseButton);
		topMenu = contents.transform.transform.Find("ClassUpUI/02TopMenu");
		topMenuButtons.Clear();
		UIRadioBtn component2 = topMenu.Find("1").GetComponent<UIRadioBtn>();
		component2.SetInputDelegate(OnTopMenuButton);
		topMenuButtons.Add(component2);
		component2 = topMenu.Find("2").GetComponent<UIRadioBtn>();
		component2.SetInputDelegate(OnTopMenuButton);
		topMenuButtons.Add(component2);
		component2 = topMenu.Find("3").GetComponent<UIRadioBtn>();
		component2.SetInputDelegate(OnTopMenuButton);
		topMenuButtons.Add(component2);
		component2 = topMenu.Find("4").GetComponent<UIRadioBtn>();
		component2.SetInputDelegate(OnTopMenuButton);
		topMenuButtons.Add(component2);
		// Button i is labeled for tab i+1, matching the order in which the four buttons were added
		// above.
		for (int i = 0; i < 4; i++)
		{
			UIRadioBtn uIRadioBtn = topMenuButtons[i];
			switch ((TOP_MENU_TAP_STATE)(i + 1))
			{
			case TOP_MENU_TAP_STATE.GETCHA:
				Util.SetLocalize(uIRadioBtn.gameObject.transform, "Text", "Common_Gacha", new object[0]);
				break;
			case TOP_MENU_TAP_STATE.CRYSTAL_SHOP:
				Util.SetLocalize(uIRadioBtn.gameObject.transform, "Text", "ShopUIPopupState_Currency", new object[0]);
				break;
			case TOP_MENU_TAP_STATE.SUNG_SHOP:
				Util.SetLocalize(uIRadioBtn.gameObject.transform, "Text", "ShopUIPopupState_Limited", new object[0]);
				break;
			case TOP_MENU_TAP_STATE.ETC:
				Util.SetLocalize(uIRadioBtn.gameObject.transform, "Text", "ShopUIPopupState_Etc", new object[0]);
				break;
			}
		}
		shopItemList = contents.transform.transform.Find("ClassUpUI/ShopItemList").GetComponent<UIScrollList>();
		// UpdateTopMenu and RefreshItemList both use shopItemList, so they must follow the line
		// above.
		UpdateTopMenu();
		RefreshItemList();
		// The free-summon explanation shows on the summon tab when ads are not possible and the
		// store tutorial is not yet cleared. Marking the tutorial cleared keeps it from showing
		// again.
		if (topMenuTapState == TOP_MENU_TAP_STATE.GETCHA && !PlayerInfo.isPossibleAd && !TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.StoreMenu))
		{
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.FREE_GETCHA);
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.StoreMenu, null);
		}
		// The policy line and its button are shown only when the language setting is KOR.
		if (LocalizedText.GetLanguage().Equals("KOR"))
		{
			Util.GetChild<Transform>(contents.transform.transform, "ClassUpUI/03ShopInfoBox/Text_Policy").gameObject.SetActive(true);
			UIButton component3 = contents.transform.transform.Find("ClassUpUI/03ShopInfoBox/Text_Policy/button").GetComponent<UIButton>();
			component3.SetInputDelegate(OnPolicyButton);
		}
		else
		{
			Util.GetChild<Transform>(contents.transform.transform, "ClassUpUI/03ShopInfoBox/Text_Policy").gameObject.SetActive(false);
		}
		UpdateLebiBalance();
		UpdateRateLink();
	}

	private void UpdateRateLink()
	{
		Transform transform = Util.GetChild<Transform>(this.contents.transform.transform, "ClassUpUI/12ShopSelect/05Title/Button_Link");
		// The summon-rate link appears only on the summon tab, and only when the server flag
		// allows it.
		if (topMenuTapState == TOP_MENU_TAP_STATE.GETCHA && TWServerManager.isViewRateLink)
		{
			transform.gameObject.SetActive(true);
			Util.SetLocalize(transform, "Button/Text", "Common_SummonRate", new object[0]);
			UIButton uIButton = Util.GetChild<UIButton>(transform, "Button");
			if (uIButton != null)
			{
				uIButton.SetInputDelegate(OnSummonRateButton);
			}
		}
		else
		{
			transform.gameObject.SetActive(false);
		}
	}

	private void OnSummonRateButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			Game.instance.OpenSummonRate();
		}
	}

	private void UpdateLebiBalance()
	{
		Transform lebiBackground = Util.GetChild<Transform>(contents.transform.transform, "ClassUpUI/12ShopSelect/05Title/Lebi");
		// Shown only for a non-guest on the SDK market, the opposite of the guest case
		// RequestGoodsBuy blocks. The number is followed by the localized currency text, so a
		// balance of 150 reads as 150 and then the unit.
		if (InAppManager.instance.Market == GarsaTo.InAppInfo.MarketType.SDK && !PlayerInfo.isGuest)
		{
			lebiBackground.gameObject.SetActive(true);
			Util.SetLocalize(lebiBackground, "Text_lebi", "Common_BalanceLebi", new object[0]);
			int lebiBalance = InAppManager.GetLebiBalance();
			string text = Util.Concat(lebiBalance, LocalizedText.GetText("Common_LebiCurrency"));
			Util.SetLocalize(lebiBackground, "Text_num", text);
		}
		else
		{
			lebiBackground.gameObject.SetActive(false);
		}
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform.transform, "ClassUpUI/12ShopSelect/05Title/Text", "ShopUIPopupState_GoodsList", new object[0]);
		Util.SetLocalize(contents.transform.transform, "ClassUpUI/01Title/01Title_Frame/Text", "Common_Shop", new object[0]);
		Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/Text_Policy/TextInfo2", "Common_ShopPolicy", new object[0]);
		Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/Text_Policy/button/Button_text", "Common_PolicyBtn", new object[0]);
	}

	/// <summary>
	/// Reapplies the same HUD settings as the init hook, without touching rows or menus.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
		if (!TutorialManager.IsTutorialPlaying)
		{
			GameUI.SetVisibleInfoUI(true, true);
		}
	}

	private void UpdateTopMenu()
	{
		foreach (UIRadioBtn button in topMenuButtons)
		{
			// Only the button whose name equals the tab number is on: SUNG_SHOP (3) lights button
			// "3". A button name that is not a number makes int.Parse throw.
			button.Value = ((int)topMenuTapState == int.Parse(button.name));
		}
		SetInfoText(topMenuTapState);
	}

	public override void OnDestroyPopup()
	{
		// Releases the interrupt actions pushed by OpenShop.
		InterruptActionManager.Release();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// Row timers are updated only on the summon tab and only when ads are not possible. List
		// items that are not ShopListItemContainer are skipped.
		if (topMenuTapState == TOP_MENU_TAP_STATE.GETCHA && !PlayerInfo.isPossibleAd)
		{
			for (int i = 0; i < shopItemList.Count; i++)
			{
				ShopListItemContainer shopListItemContainer = shopItemList.GetItem(i) as ShopListItemContainer;
				if (shopListItemContainer != null)
				{
					shopListItemContainer.UpdateTimer();
				}
			}
		}
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// The FP display stays up when the shop's own purchase popup or buy notice is on top.
		if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP && Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_SHOP_BUY_POPUP)
		{
			GameUI.SetVisibleFPUI(false);
		}
		UIButton component = contents.transform.transform.Find("ClassUpUI/Close_Button").GetComponent<UIButton>();
		component.RemoveInputDelegate(OnCloseButton);
		UIButton uIButton = Util.GetChild<UIButton>(contents.transform.transform, "ClassUpUI/12ShopSelect/05Title/Button_Link/Button");
		if (uIButton != null)
		{
			uIButton.RemoveInputDelegate(OnSummonRateButton);
		}
		foreach (UIRadioBtn button in topMenuButtons)
		{
			button.RemoveInputDelegate(OnTopMenuButton);
		}
		// Rows are pooled before shopItemList is cleared. The cleared field is what lets
		// InitItemPool rebuild on the next opening.
		ReturnItemsToPool();
		shopItemList = null;
	}

	/// <summary>
	/// Shop._type of the friend-point unit summon and of the crystal unit summon in the loaded
	/// shop table (-1 until the pool is built); the summon tutorial finds their rows by these.
	/// </summary>
	public static int friendSummonType = -1;

	/// <summary>
	/// Same rule as friendSummonType. Both are static and are set only while below zero, so the
	/// first matching row of the first build keeps its value for later openings.
	/// </summary>
	public static int crystalSummonType = -1;

	/// <summary>
	/// Builds one hidden row for each shop of the table under ClassUpUI/ShopItemPool. Rows pooled at
	/// the last exit lost their children in ReturnItemsToPool, so they are destroyed and built anew.
	/// Also reads the two summon types off the table. Built once an opening: when the shop comes back
	/// to the top Game starts it again, and its rows are still in the pool or the list (the end hook
	/// empties shopItemList).
	/// </summary>
	private void InitItemPool()
	{
		if (shopItemList != null)
		{
			return;
		}
		itemPoolRoot = contents.transform.Find("ClassUpUI/ShopItemPool");
		foreach (ShopListItemContainer pooled in itemPool)
		{
			UnityEngine.Object.Destroy(pooled.gameObject);
		}
		itemPool.Clear();
		GarsaTo.ShopProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.ShopProtocol>();
		// With no table the pool stays empty and every tab lists nothing.
		if (table == null || table.Shops == null)
		{
			return;
		}
		UnityEngine.Object shopItemFrame = Game.contents.Load(Strings.PreFabPath.ShopListItemContainer, typeof(GameObject));
		foreach (GarsaTo.Shop shop in table.Shops)
		{
			CreateShopItem(shop, shopItemFrame, itemPoolRoot);
			if (IsUnitSummon(shop))
			{
				// A unit summon paid with FAVOR sets the friend type, and one paid with DIA sets
				// the crystal type. Other currencies set neither.
				if (shop.currencyType == GarsaTo.Shop.CurrencyType.FAVOR && friendSummonType < 0)
				{
					friendSummonType = shop._type;
				}
				else if (shop.currencyType == GarsaTo.Shop.CurrencyType.DIA && crystalSummonType < 0)
				{
					crystalSummonType = shop._type;
				}
			}
		}
	}

	private static bool IsUnitSummon(GarsaTo.Shop shop)
	{
		// Two goods types count as unit summons. The weapon summon is not one, though
		// GetTopMenuTap still lists it under GETCHA.
		return shop.goodsType_Type == (int)GarsaTo.TWGoodsType.Type.OFFICIAL_CHARACTER_GACHA_2 || shop.goodsType_Type == (int)GarsaTo.TWGoodsType.Type.UNIT_GASHA_3_RANDOM;
	}

	/// <summary>
	/// The tab a shop is listed under: the summons under GETCHA, crystals bought with money under
	/// CRYSTAL_SHOP, gold under SUNG_SHOP, everything else (packages ...) under ETC.
	/// </summary>
	private static TOP_MENU_TAP_STATE GetTopMenuTap(GarsaTo.Shop shop)
	{
		// Checked before the currency, so a summon sold for INAPP_KEY still lands under GETCHA.
		if (IsUnitSummon(shop) || shop.goodsType_Type == (int)GarsaTo.TWGoodsType.Type.WEAPON_GASHA_3_RANDOM)
		{
			return TOP_MENU_TAP_STATE.GETCHA;
		}
		if (shop.currencyType == GarsaTo.Shop.CurrencyType.INAPP_KEY)
		{
			return TOP_MENU_TAP_STATE.CRYSTAL_SHOP;
		}
		if (shop.goodsType_Type == (int)GarsaTo.TWGoodsType.Type.GOLD)
		{
			return TOP_MENU_TAP_STATE.SUNG_SHOP;
		}
		return TOP_MENU_TAP_STATE.ETC;
	}

	/// <summary>
	/// Puts the listed rows back into the pool (kept whole, unlike ReturnItemsToPool at exit), then
	/// lists the pooled rows of the selected tab.
	/// </summary>
	private void RefreshItemList()
	{
		// Walks backwards because RemoveItem shifts the later indices down.
		for (int num = shopItemList.Count - 1; num >= 0; num--)
		{
			ShopListItemContainer listed = shopItemList.GetItem(num) as ShopListItemContainer;
			shopItemList.RemoveItem(num, destroyItem: false);
			listed.gameObject.transform.parent = itemPoolRoot;
			listed.gameObject.SetActive(value: false);
			itemPool.Add(listed);
		}
		for (int i = 0; i < itemPool.Count; i++)
		{
			ShopListItemContainer item = itemPool[i];
			// Rows of other tabs stay in the pool.
			if (GetTopMenuTap(item.itemData as GarsaTo.Shop) != topMenuTapState)
			{
				continue;
			}
			// The i-- makes the loop test the row that slid into this index. For example, with
			// pool [A, B] both on this tab, A is taken at 0, then B moves to 0 and is taken next.
			itemPool.RemoveAt(i--);
			item.gameObject.SetActive(value: true);
			// Listed rows take the popup's layer; rows pooled at exit carry modelessLayer instead.
			item.gameObject.layer = contents.layer;
			shopItemList.AddItem(item.gameObject);
			item.update(null);
		}
		// Every refresh starts the list at the top.
		shopItemList.ScrollListTo(0f);
	}

	private void CreateShopItem(GarsaTo.Shop shop, UnityEngine.Object shopItemFrame, Transform shopListPool)
	{
		GameObject gameObject = GameObject.Instantiate(shopItemFrame) as GameObject;
		gameObject.transform.parent = shopListPool;
		// Rows start hidden in the pool at local y 200 and are named by shopId. init runs before
		// update binds the shop to the row.
		gameObject.transform.localPosition = new Vector3(0f, 200f, 0f);
		gameObject.name = shop.shopId.ToString();
		gameObject.SetActive(value: false);
		ShopListItemContainer component = gameObject.GetComponent<ShopListItemContainer>();
		component.init();
		component.update(shop);
		itemPool.Add(component);
	}

	public void ReturnItemsToPool()
	{
		Transform transform = this.contents.transform.transform.Find("ClassUpUI/ShopItemPool");
		for (int num = SHOP_ITEM_LIST.Count - 1; num >= 0; num--)
		{
			ShopListItemContainer shopListItemContainer = SHOP_ITEM_LIST.GetItem(num) as ShopListItemContainer;
			SHOP_ITEM_LIST.RemoveItem(num, destroyItem: false);
			// Strips the row down to its background, which is why InitItemPool destroys pooled
			// rows rather than reusing them.
			Util.DestroyChildExceptBG(shopListItemContainer.gameObject);
			shopListItemContainer.gameObject.transform.parent = transform;
			shopListItemContainer.gameObject.layer = Game.modelessLayer;
			shopListItemContainer.gameObject.SetActive(value: false);
			itemPool.Add(shopListItemContainer);
		}
	}

	public void RefreshShopItems()
	{
		// Refreshes only the rows now listed. Pooled rows of other tabs get update(null) when
		// RefreshItemList lists them again.
		for (int i = 0; i < SHOP_ITEM_LIST.Count; i++)
		{
			ShopListItemContainer shopListItemContainer = SHOP_ITEM_LIST.GetItem(i) as ShopListItemContainer;
			if (!(shopListItemContainer == null))
			{
				shopListItemContainer.update(null);
			}
		}
		// The balance is redrawn along with the rows.
		UpdateLebiBalance();
	}

	private void OnTopMenuButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// The tab number comes from the tapped button's name. Tapping the current tab does
		// nothing, not even the click sound.
		int num = int.Parse((ptr.targetObj as UIRadioBtn).name);
		if (num != (int)topMenuTapState)
		{
			topMenuTapState = (TOP_MENU_TAP_STATE)num;
			UpdateTopMenu();
			RefreshItemList();
			UpdateRateLink();
			Game.twSound.SE_Play("UI_Button_Click", false);
		}
	}

	private void OnCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState(immediately: false);
	}

	public void OnShopItemSelected(ShopListItemContainer obj)
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		GarsaTo.Shop shop = obj.itemData as GarsaTo.Shop;
		// Offerwall rows open the offerwall only while it is activated. Otherwise they go to the
		// buy popup like any other row, and a row without a Shop only plays the sound.
		if (OfferwallManager.IsActivated && shop != null && shop.currencyType == GarsaTo.Shop.CurrencyType.OFFERWALL_KEY)
		{
			OfferwallManager.OnShow();
		}
		else if (shop != null)
		{
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP);
			// The pushed state is read back as the current sub state object; if it is not a
			// ShopPopupState, no item is set.
			ShopPopupState shopPopupState = Game.SubGameStateOBJECT as ShopPopupState;
			if (shopPopupState == null)
			{
				return;
			}
			// Every row uses DIAMOND, so the popup shows the diamond icon without the free text,
			// and Yes sends RequestGoodsBuy.
			shopPopupState.SetShop(shop, ShopPopupState.SHOP_BUY_TYPE.DIAMOND);
		}
	}

	private void SetInfoText(TOP_MENU_TAP_STATE tap)
	{
		switch (tap)
		{
		case TOP_MENU_TAP_STATE.GETCHA:
			Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/TextInfo", "ShopUIPopupState_Tip_Gacha", new object[0]);
			break;
		case TOP_MENU_TAP_STATE.CRYSTAL_SHOP:
			Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/TextInfo", "ShopUIPopupState_Tip_Crystal", new object[0]);
			break;
		case TOP_MENU_TAP_STATE.SUNG_SHOP:
			Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/TextInfo", "ShopUIPopupState_Tip_Gold", new object[0]);
			break;
		case TOP_MENU_TAP_STATE.ETC:
			Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/TextInfo", "ShopUIPopupState_Tip_Etc", new object[0]);
			break;
		default:
			// END, or any other value, clears the tip.
			Util.SetLocalize(contents.transform.transform, "ClassUpUI/03ShopInfoBox/TextInfo", string.Empty);
			break;
		}
	}

	public override void __nbeead77994cf573341ec17b5()
	{
		// During play this hook just closes the shop; elsewhere the base behavior runs.
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
		{
			Game.PopSubGameState(immediately: false);
		}
		else
		{
			base.__nbeead77994cf573341ec17b5();
		}
	}

	private void OnPolicyButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Opens the shop policy address held by TWNetwork.
		Application.OpenURL(TWNetwork.ShopPolicyURL);
		Game.twSound.SE_Play("UI_Button_Choose", false);
	}
}
