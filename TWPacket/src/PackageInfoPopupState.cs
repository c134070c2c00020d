using System;
using System.Collections.Generic;
using UnityEngine;

using GarsaTo;

public partial class PackageInfoPopupState : PopupState 
{
    /// <summary>
    /// Leading zeros are not octal in C#: package is 100, stater 110, limited 210 and event_choice
    /// 300. These are the numbers GetSubGameStateByPackageUITypeForCheck receives.
    /// </summary>
    public enum PACKAGE_UI_TYPE
    {
        result = 400,

        package = 0100,
        stater = 0110,
        limited = 0210,
        thrifty = 0220,
        special = 0230,
        retention = 0240,
        expert = 0250,
        event_choice = 0300,

        // The event shop islands: their package ids follow event_choice.
        EventShopMileageIsland = 0301,
        EventShopDiarymondIsland = 0302,
        EventShopMileageCostumeIsland = 0303,
        PackageShopHaulingDiarymondIsland = 0304,
        PackageShopWorkingDiamondIsland = 0305,
    }

    private const string PRODUCT_ITEM_ROOT = "02PackageItem/PackageGoodsItemContainer_";
    private const string ICON_FRAME = "01ItemList/Icon_Frame_";

    private UIButton _closeBt;
    private UIButton _policyBt = null;

    private static Action CloseCallback = null;

    protected GarsaTo.Package _package;
    protected List<Shop> _shopList;

    protected bool _bResult;

    public PackageInfoPopupState()
    {

    }

    /// <summary>
    /// The currency-like types listed below show the bare count, e.g. "1500". Other types show the
    /// goods name, then " x" and the count.
    /// </summary>
    protected string GetProductDetailString(int type, int count, int code)
    {
        GarsaTo.TWGoodsType.Type goodsType = (GarsaTo.TWGoodsType.Type)type;

        string code_text = string.Empty;

        switch (goodsType)
        {
            default:
                {
                    code_text = TWGoodsTypeInstance.GetTextItemRscName(goodsType, code);
                    code_text = code_text + " x" + count.ToString();             //보유개수
                }
                break;

            case TWGoodsType.Type.GOLD:
            case TWGoodsType.Type.type_jewel:
            case TWGoodsType.Type.type_PackagePoint:
            case TWGoodsType.Type.type_phrase:
            case TWGoodsType.Type.type_skill:
            case TWGoodsType.Type.ENCOUNT_POINT:
            case TWGoodsType.Type.SHURA_GOLD:
            case TWGoodsType.Type.type_purchase_item_flooring:
                code_text = count.ToString();
                break;
        }
        return code_text;
    }

	//Check if aPackageUIType is current GameState for RefreshUI when AutoBuy
	static public Game.SUB_GAME_STATE GetSubGameStateByPackageUITypeForCheck(int aPackageUIType)
	{
		PackageInfoPopupState.PACKAGE_UI_TYPE packageUIType = (PackageInfoPopupState.PACKAGE_UI_TYPE)aPackageUIType;
		
		// Any value without a case maps to (SUB_GAME_STATE)(-1).
		Game.SUB_GAME_STATE sgs = (Game.SUB_GAME_STATE) (-1);
		
		switch (packageUIType)
		{
			case PackageInfoPopupState.PACKAGE_UI_TYPE.package:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_GENERAL;
				break;
				
			case PackageInfoPopupState.PACKAGE_UI_TYPE.stater:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_2STARTER_POPUP;
				break;
				
			case PackageInfoPopupState.PACKAGE_UI_TYPE.limited:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_LIMITED;
				break;
				
			case PackageInfoPopupState.PACKAGE_UI_TYPE.thrifty:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_4THRIFTY_POPUP;
				break;
				
			case PackageInfoPopupState.PACKAGE_UI_TYPE.special:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_SPECIAL;
				break;

            case PackageInfoPopupState.PACKAGE_UI_TYPE.retention:
                sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_1CRYSTAL_POPUP;
                break;
			case PackageInfoPopupState.PACKAGE_UI_TYPE.expert:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_8EXPERT_POPUP;
				break;
			case PackageInfoPopupState.PACKAGE_UI_TYPE.event_choice:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_EVENT_CHOICE;
				break;
			case PackageInfoPopupState.PACKAGE_UI_TYPE.result:
				sgs = Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_RESULT;
				break;
		}
        return sgs;
	}

    /// <summary>
    /// The policy notice is built only when LocalizedText.GetLanguage() returns "KOR". Otherwise
    /// _policyBt stays null, which the teardown checks.
    /// </summary>
    private void initPolicy()
    {
        if (!LocalizedText.GetLanguage().Equals("KOR"))
        {
            return;
        }

        UnityEngine.Object bundle = Game.contents.Load("Prefabs/ShopPackage_Notification", typeof(UnityEngine.GameObject));

        GameObject notification = (GameObject)UnityEngine.Object.Instantiate(bundle);
        notification.transform.parent = contents.transform;
        notification.transform.localPosition = Vector3.zero;
        Util.SetLocalize(notification.transform, "button/Button_text", "Common_PolicyBtn", new object[0]);
        Util.SetLocalize(notification.transform, "TextInfo", "Common_ShopPolicy", new object[0]);

        _policyBt = Util.GetChild<UIButton>(notification.transform, "button");
        _policyBt.SetInputDelegate(policyBtHandler);
    }

    /// <summary>
    /// Container N is filled from _shopList[N], and a shop with no matching container is skipped.
    /// Icon frames are found by each item's i_item.
    /// </summary>
    public void RefreshUI()
    {
        for (int b = 0; b < _shopList.Count; ++b)
        {
            Shop shop = _shopList[b];

            Transform packageRoot = Util.GetChild<Transform>(contents.transform, PRODUCT_ITEM_ROOT + b.ToString());

            if (packageRoot != null)
            {
                List<ShopItem> itemList = GetGoodsInfoList(shop);

                for (int i = 0; i < itemList.Count; ++i)
                {
                    Transform item = Util.GetChild<Transform>(packageRoot, ICON_FRAME + itemList[i].i_item.ToString());

                    OnSetSimpleSummaryFrame(item, itemList[i], itemList[i].i_item);
                }

                UIButton button = Util.GetChild<UIButton>(packageRoot.transform, "04Button/FrameButton_normal");
                // Each button carries its Shop in Data, so one handler serves every container.
                button.Data = shop;
                button.SetInputDelegate(btnInput);
                Util.SetLocalize(packageRoot.transform, "04Button/FrameButton_normal/Text", LanguageCode.GetShopPackageText(shop));

                OnSetSubData(packageRoot, shop);
            }
        }

        Transform lebi = Util.GetChild<Transform>(contents.transform, "Lebi");
        if (InAppManager.instance.Market == GarsaTo.InAppInfo.MarketType.ONE_STORE && !PlayerInfo.IsDemo)
        {
            lebi.gameObject.SetActive(true);

            Util.SetLocalize(contents.transform, "Lebi/Lebi_Text", "Common_BalanceLebi", new object[0]);
            int i_LebiBalance = InAppManager.GetLebiBalance();
            // The balance shows as the number followed by the localized currency suffix.
            string str_LebiText = i_LebiBalance + LocalizedText.GetText("Common_LebiCurrency");
            Util.SetLocalize(contents.transform, "Lebi/Lebi_Num", str_LebiText);
        }
        else    //원스토어가 아니거나 데모인 유저에게는 레비 관련 정보를 안 보여주겠다
        {
            lebi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empty hook for subclasses to fill extra fields of each container.
    /// </summary>
    protected virtual void OnSetSubData(Transform transform, GarsaTo.Shop shop)
    {

    }

    /// <summary>
    /// Refreshes what the package popups share after a purchase result; the subclasses add their own parts.
    /// </summary>
    protected virtual void __nf299791cddd3d6664f667084()
    {
    }

    protected virtual void OnSetSimpleSummaryFrame(Transform transform, ShopItem item, int goodsType)
    {
        GameUI.Instance.ItemSimpleSummaryByImg(transform, (TWGoodsType.Type)item.i_goodsType, item.l_countMax);
    }
    
    /// <summary>
    /// Refreshes only a popup of this type that is already on the stack; otherwise nothing happens.
    /// </summary>
    static public void OnResultPopup(int aPackageUIType)
    {
		Game.SUB_GAME_STATE check_sgs = GetSubGameStateByPackageUITypeForCheck(aPackageUIType);
		
        if (!Game.IsStackedSubGameState(check_sgs))
        {
            return; 
        }
		
		//Update if already exist
        if (Game.IsStackedSubGameState(check_sgs))
        {
            PackageInfoPopupState ret = Game.GetSubGSO(check_sgs) as PackageInfoPopupState;
            ret.RefreshUI();
            ret.__nf299791cddd3d6664f667084();
        }
    }

    /// <summary>
    /// Shows the package that Open named: its shop entries are the shop rows of that package kind.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        _closeBt = Util.GetChild<UIButton>(contents.transform, "Button_Close");
        _closeBt.SetInputDelegate(closeBtnInput);
        _package = PackageInstance.GetPackage(s_openPackageId);
        _shopList = ActiveSkillSys.GetProtocol<ShopProtocol>().Shops.FindAll(shop => shop.packageKind == s_openPackageId);
        initPolicy();
        RefreshUI();
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        _closeBt.RemoveInputDelegate(closeBtnInput);

        // _policyBt exists only when initPolicy built it.
        if (_policyBt != null)
        {
            _policyBt.RemoveInputDelegate(policyBtHandler);
        }

        _policyBt = null;
        _closeBt = null;
    }

    private void policyBtHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Application.OpenURL(TWNetwork.ShopPolicyURL);
        Game.twSound.SE_Play("UI_Button_Choose", false);
        return;
    }

    /// <summary>
    /// The purchase is requested by shop.i_id alone, after TutorialLock is called.
    /// </summary>
    private void SendPacket(PackageInstance package, GarsaTo.Shop shop)
    {
        string packageType = string.Empty;
        switch (_package.i_type)
        {
            case GarsaTo.Package.PackageType.starter:
                packageType = "TWReqShopPackageStarterBuy";
                break;
            case GarsaTo.Package.PackageType.limited:
                packageType = "TWReqShopPackageLimitedBuy";
                break;
            case GarsaTo.Package.PackageType.thrifty:
                packageType = "TWReqShopPackageThriftyBuy";
                break;
            case GarsaTo.Package.PackageType.event_:
                packageType = "TWReqShopPackageEventBuy";
                break;
            case GarsaTo.Package.PackageType.retation:
                packageType = "TWReqShopPackageRetentionBuy";
                break;
            case GarsaTo.Package.PackageType.expert:
                packageType = "TWReqShopPackageExpertBuy";
                break;
        }

        // An entry with a price in the game's currency is bought in the game, one sold in the store through it.
        if (shop.currencyType != GarsaTo.Shop.CurrencyType.INAPP_KEY)
        {
            PackageInstance.SubPackageInfo sub = PackageMgr.Inst().GetPackageForce(_package.resource_id).getSubpackage(shop.shopId);
            TWNetwork.RequestPacket(packageType, _package.resource_id, shop.shopId, sub.uiLineIndex, "{}");
            return;
        }

        GameUI.Instance.TutorialLock();
        InAppManager.BuyItem(shop.i_id, false);
    }

    static void closeBtnHandler()
    {
        GameUI.Instance.OpenHubGTPAlertPopup();
    }

    // Package the next opening shows; the openers set it before the push.
    protected static int s_openPackageId;

    /// <summary>
    /// Opens the general package popup on the given package.
    /// </summary>
    static public void Open(int packageId)
    {
        s_openPackageId = packageId;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PACKAGE_GENERAL);
    }

    /// <summary>
    /// After an expert purchase in the shop: opens the package popup over the shop.
    /// </summary>
    static public void CreateState(int packageId)
    {
        Open(packageId);
    }

    /// <summary>
    /// After a purchase: the package popup on top shows the package again with its new state.
    /// </summary>
    static public void RefreshState(int packageId)
    {
        PackageInfoPopupState ret = Game.GetSubGSO(Game.TopSubGameState) as PackageInfoPopupState;
        if (ret == null)
            return;
        s_openPackageId = packageId;
        ret._package = PackageInstance.GetPackage(packageId);
        ret.RefreshUI();
        ret.__nf299791cddd3d6664f667084();
    }

    /// <summary>
    /// A thrifty package bought: the popup on top shows the bought package's next step (the
    /// package data holds the weeks; the refresh reads them again).
    /// </summary>
    static public void ShowNextPackageOf(int packageId)
    {
        RefreshState(packageId);
    }

    /// <summary>
    /// True once the package and its shop entries are set; the subclasses set their own texts only
    /// then.
    /// </summary>
    protected bool isActivity_
    {
        get { return _package != null && _shopList != null; }
    }

    /// <summary>
    /// The goods one shop entry gives: the detail rows that carry the entry's id.
    /// </summary>
    protected List<ShopItem> GetGoodsInfoList(Shop shop)
    {
        List<ShopItem> list = new List<ShopItem>();
        ShopDetailProtocol table = ActiveSkillSys.GetProtocol<ShopDetailProtocol>();
        if (table != null && table.Shops != null)
        {
            foreach (ShopItem item in table.Shops)
            {
                if (item.id == shop.i_id)
                    list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// A container's buy button: its Data is the Shop entry to buy.
    /// </summary>
    private void btnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Choose", false);
        SendPacket(null, (ptr.targetObj as UIButton).Data as Shop);
    }

    private void closeBtnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Click", false);
        Game.PopSubGameState();
        if (CloseCallback != null)
        {
            CloseCallback();
        }
    }
}
