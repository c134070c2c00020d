/*
 * Runs in-app purchases through a native store plugin and the game server. startModule creates the
 * plugin and its InAppCB callback, then initializes the store either directly with a fixed target
 * or after the plugin picks one. iapInit sends the product IDs built from the shop table.
 * GET_ITEM_LIST fills itemList and sets the static IsAvailable flag, which BuyItem checks before
 * it builds an InAppResultInfo and asks the plugin to buy. When the store reports a payment,
 * PURCHASE_UPDATED rebuilds the info from the product ID and sends the receipt to the server
 * (RegisterReceipt), then the goods or package buy request; server retry codes loop between these
 * two steps, and BuyFinish closes the purchase on the plugin.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using GarsaTo;
using CommonClass;

//인앱결제 관련 이벤트
public sealed partial class InAppManager : MonoBehaviour, IModuleManager
{
	/// <summary>
	/// BUY_FAILED parses the plugin's error value and compares it with these codes: -1994
	/// re-initializes the store, 3, -1 and -1001 turn purchasing off, and 7 adds an extra toast
	/// after the failure popup.
	/// </summary>
	public enum GoogleInAppResponseCode
	{
        //Android Platform Response Codes defined in IInAppBillingService.aidl
        PURCHASE_SUCCESSFUL		= 0,
        USER_CANCELED			= 1,
        SERVICE_UNAVAILABLE		= 2,
        BILLING_UNAVAILABLE		= 3,
        ITEM_UNAVAILABLE		= 4,
        DEVELOPER_ERROR			= 5,
        ERROR					= 6,
        ITEM_ALREADY_OWNED		= 7,
        ITEM_NOT_OWNED			= 8,

        IABHELPER_UNINITIALIZED_ERROR = -1994,
        IABHELPER_BAD_RESPONSE = -1001,
        IABHELPER_ERROR = -1,
	}
	
	/// <summary>
	/// Holds the state of one purchase attempt. CreateInAppResultInfo builds a new one for each
	/// buy, failure, cancel or purchase event, so only the product ID and order key the plugin
	/// passes back carry over between calls.
	/// </summary>
	public class InAppResultInfo
	{
        //결제 프로세스 내 InAppResult
		public enum InAppResult
		{ 
            BUY_NONE = -1,
			BUY_START = 0,
			BUY_SUCCESS = 1,
			BUY_CANCEL = 2,
            BUY_FAIL = 3,
		}
		
        //구매 과정에서 필요한 정보
        public InAppResult			result						= InAppResult.BUY_NONE;
		public InAppInfo.MarketType market					= InAppInfo.MarketType.Apple;
		public long         		uid						= 0;
		public int          		packageIndex						= 0;
		public int          		packageKind							= 0;
		public int          		shopID						= 0;
		public string       		orderKey							= string.Empty;
		public string       		productID						= string.Empty;
		public string       		currencyCode						= string.Empty;
		/// <summary>
		/// registCommand names the server request that checks the receipt and buyCommand the one
		/// that grants goods. Both are set in CreateInAppResultInfo and later compared as strings
		/// to route the flow and choose messages.
		/// </summary>
		public string       		registCommand							= string.Empty;
        public string       		buyCommand						= string.Empty;
		/// <summary>
		/// SendPurchaseLog sends only the fields its market uses: receipt for Apple, purchaseData
		/// and signature for Google, billingNumber for Lebi.
		/// </summary>
		public string       		signature							= string.Empty;
		public string       		billingNumber							= string.Empty;
		public string       		receipt							= string.Empty;
		public string       		purchaseData							= string.Empty;
        public bool         		isProcessed							= false;
        //영수증 처리 단계와 참조 상태
        public ResultParseErrorCode	eStep						= ResultParseErrorCode.NONE;
        public int					nReceiptReferenceState		= 0;

		/// <summary>
		/// The purchase state as a JSON object, one field a member, for keeping receipts on the device.
		/// </summary>
		public JSONObject GetJSON()
		{
			JSONObject json = JSONObjectPool.Get();
			// Enums are written as their int values, so reading a stored receipt back depends on
			// the enum numbering staying the same.
			json.AddField("result", (int)result);
			json.AddField("market", (int)market);
			json.AddField("uid", uid);
			json.AddField("packageIndex", packageIndex);
			json.AddField("packageKind", packageKind);
			json.AddField("shopID", shopID);
			json.AddField("orderKey", orderKey);
			json.AddField("productID", productID);
			json.AddField("currencyCode", currencyCode);
			json.AddField("registCommand", registCommand);
			json.AddField("buyCommand", buyCommand);
			json.AddField("signature", signature);
			json.AddField("billingNumber", billingNumber);
			json.AddField("receipt", receipt);
			json.AddField("purchaseData", purchaseData);
			json.AddField("isProcessed", isProcessed);
			json.AddField("eStep", (int)eStep);
			json.AddField("nReceiptReferenceState", nReceiptReferenceState);
			return json;
		}
	}

	/// <summary>
	/// How far a stored receipt got: SUCCESS once its result was parsed without error.
	/// </summary>
	public enum ResultParseErrorCode
	{
		NONE = 0,
		SUCCESS = 1,
	}

	//서버 결과 코드
	private const int RESULT_IN_APP_ERROR = -2;
	/// <summary>
	/// Server return codes read in the buy callbacks: 3702 resends the same buy request, 3708 goes
	/// back to receipt registration, and 3709 counts as an already registered receipt, so the flow
	/// moves on to the buy step.
	/// </summary>
	private const int RESULT_RETRY_BUY_GOODS = 3702;
	private const int RESULT_RETRY_REGIST_RECEIPT = 3708;
	private const int RESULT_RECEIPT_ALREADY_REGISTERED = 3709;
	
	//인스턴스
	private static InAppManager _instance;
	
	//인앱 사용 가능 여부
	private static bool IsAvailable = false;
	
	//인앱 모듈
	private DRATADEXInAppPlugin inAppPlugin;

    //MSG 콜백
	private InAppCB inappcb;

	/// <summary>
	/// Looks up the component on the ModuleBuilder object the first time it is needed and caches
	/// it; it stays null until such a component exists there.
	/// </summary>
	public static InAppManager instance
	{
		get
		{
			if (_instance == null)
				_instance = ModuleBuilder.instance.GetComponent<InAppManager>();
			return _instance;
		}
	}
	
	private static bool isInitialized = false;

    //심사 패키지 구분
    private static bool IsReviewPackage = false;
	
	/// <summary>
	/// isInitialized is static, so only the first instance to start is kept across scene loads;
	/// destroyModule clears the flag so a later instance can do the same.
	/// </summary>
	void Start()
	{
		if (!isInitialized)
		{
			isInitialized = true;
            DontDestroyOnLoad(this);
		}
	}
	
	//마켓 타입
	private InAppInfo.MarketType marketType = InAppInfo.MarketType.Apple;

	/// <summary>
	/// Set to Google in startModule. The value chooses the receipt request in CreateInAppResultInfo
	/// and the fields sent in SendPurchaseLog.
	/// </summary>
	public InAppInfo.MarketType Market
	{
		get
		{
			return marketType;
		}
	}
	
	/// <summary>
	/// itemIDList is what iapInit hands to the plugin; itemList is what the store returns in
	/// GET_ITEM_LIST. A shop entry counts as buyable only if its product ID appears in itemList.
	/// </summary>
	private List<string> itemIDList = new List<string>();
	public List<ItemList> itemList = new List<ItemList>();

	/// <summary>
	/// Linear search that returns the first match. It returns null before GET_ITEM_LIST has filled
	/// the list, and CreateInAppResultInfo turns that null into a refused purchase.
	/// </summary>
	public ItemList GetItemInfo(string pid)
	{
		foreach (ItemList tItem in this.itemList)
		{
			if (tItem.productID == pid)
				return tItem;
		}

		return null;
	}
	
	/// <summary>
	/// 스토어 상품 ID는 상점 번호를 문자열로 쓴 것입니다.
	/// </summary>
	public string GetPID(int shop_id)
	{
		return shop_id.ToString();
	}

	/// <summary>
	/// GetPID의 반대. 숫자가 아닌 상품 ID는 0입니다.
	/// </summary>
	public int GetShopID(string pid)
	{
		int shop_id = 0;
		// TryParse leaves 0 when parsing fails: "1203" gives 1203, while a non-numeric ID such as
		// "abc" gives 0.
		int.TryParse(pid, out shop_id);
		return shop_id;
	}

	/// <summary>
	/// 정해진 스토어(target)로 결제 모듈을 초기화합니다. 상품 목록은 GET_ITEM_LIST로 옵니다.
	/// </summary>
	private void iapInit(int target)
	{
		// 상품 목록: 스토어에서 파는(INAPP_KEY) 상점 번호, 패키지는 패키지 번호. BuyItem이 이 번호로 삽니다.
		itemIDList.Clear();
		// If the shop table or its list is missing, the plugin is initialized with an empty
		// product list.
		ShopProtocol table = ActiveSkillSys.GetProtocol<ShopProtocol>();
		if (table != null && table.Shops != null)
		{
			foreach (Shop shop in table.Shops)
			{
				// Example: a plain shop entry 1203 registers "1203", but an entry whose
				// packageKind is 5 registers "5".
				if (shop.currencyType == Shop.CurrencyType.INAPP_KEY)
					itemIDList.Add(GetPID(shop.packageKind != 0 ? shop.packageKind : shop.shopId));
			}
		}
		// The plugin answers asynchronously through GET_ITEM_LIST. Until then IsAvailable stays
		// false and BuyItem refuses purchases.
		inAppPlugin.iapInitialize(target, itemIDList.ToArray());
	}

	/// <summary>
	/// The callback object must exist before setCallback, and the plugin must be created and
	/// configured before any init call. With a channeling market the store starts at once with
	/// target 8; otherwise iapSelectTarget lets the plugin choose, and TARGETING_SUCCESS or
	/// TARGETING_FAILED then calls iapInit.
	/// </summary>
	public void startModule()
	{
		inappcb = new InAppCB ();
		// This build's native side is the Android activity (NativeBridgeInterface), so its store is Google Play.
		marketType = InAppInfo.MarketType.Google;
		
		inAppPlugin = gameObject.AddComponent<DRATADEXInAppPlugin> ();
		inAppPlugin.createPlugin ();
		inAppPlugin.setCallback (inappcb);
		inAppPlugin.setLogged (false);
		
		if(TWServerManager.UseChannelingMarket == true)
		{
			iapInit(8);
		}
		else
		{
			inAppPlugin.iapSelectTarget(inappcb);
		}
	}
	
	/// <summary>
	/// Ends the store before uninitializing the plugin. The isInitialized reset happens only when a
	/// plugin exists, and only this component is destroyed, not its GameObject.
	/// </summary>
	public void destroyModule()
	{
		if (inAppPlugin != null)
		{
			inAppPlugin.iapStoreEnd();
			isInitialized = false;
			inAppPlugin.iapUninitialize();
			inAppPlugin = null;
		}
		
		GameObject.Destroy (this);
	}

	/// <summary>
	/// Same plugin shutdown as destroyModule, but the component and the isInitialized flag are left
	/// as they are.
	/// </summary>
	private void OnApplicationQuit()
	{
		if (inAppPlugin != null)
		{
			inAppPlugin.iapStoreEnd();

			inAppPlugin.iapUninitialize();
			inAppPlugin = null;
		}
	}
	
	/// <summary>
	/// Forwards Unity's pause and resume to the plugin's activity hooks.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if (isPause)
			inAppPlugin.onActivityPaused();
		else
			inAppPlugin.onActivityResumed();
	}

	/// <summary>
	/// With no network, the tutorial lock is lifted so the popup can be tapped; confirming locks it
	/// again and repeats the call with the same arguments. The result of the purchase arrives later
	/// through InAppCB, not from this method.
	/// </summary>
	public static void BuyItem(int shop_id, bool isReviewPackage = false)
	{
		if(TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) {
			GameUI.Instance.TutorialUnlock();
			NetworkErrorAlertPopupState.ShowConfirmPopup("txt_error", "txt_module_network_unreachable", "txt_confirm", delegate {
				GameUI.Instance.TutorialLock();
				InAppManager.BuyItem(shop_id, isReviewPackage);
			});
			return;
		}

		if (!InAppManager.IsAvailable)
		{
			GameUI.ToastPopupMessegeWithTextID("InAppManager_CannotBuyItemBeforeRelaunchApp");
			if (GameUI.Instance.IsTutorialLock)
				GameUI.Instance.TutorialUnlock();
			return;
		}

        // Stored in a static because CreateInAppResultInfo reads it, including when the failure
        // and cancel callbacks rebuild the info; those callbacks reset it to false.
        InAppManager.IsReviewPackage = isReviewPackage;

		InAppResultInfo resultInfo = CreateInAppResultInfo(shop_id);
		if(resultInfo == null)
		{
			GameUI.ToastPopupMessegeWithTextID("InAppManager_CannotBuyItemBeforeRelaunchApp");
			if (GameUI.Instance.IsTutorialLock)
				GameUI.Instance.TutorialUnlock();
			return;
		}

		// The info built here is not kept. The plugin reports back with the product ID, and each
		// callback rebuilds the info from that ID.
		instance.inAppPlugin.iapBuyItem(resultInfo.productID, 1, resultInfo.uid.ToString(), resultInfo.orderKey);
	}

	/// <summary>
	/// Returns null when the store's item list lacks the product. registCommand is chosen by
	/// market, and any other market leaves it empty. buyCommand is TWReqShopGoodsBuy for
	/// non-package items; for packages it is the review-pass request during review with the review
	/// flag set, and otherwise it depends on the package type.
	/// </summary>
	private static InAppResultInfo CreateInAppResultInfo(int shop_id)
	{
		InAppResultInfo resultInfo = new InAppResultInfo();
        resultInfo.market = instance.Market;
        resultInfo.productID = instance.GetPID(shop_id);

		ItemList tItem = instance.GetItemInfo(resultInfo.productID);

		if (tItem == null)
			return null;
		
		resultInfo.currencyCode = tItem.currencyCode;
		// DateTime.Now.Ticks counts 100-nanosecond intervals and gives a long decimal string.
		// PURCHASE_UPDATED replaces it with the order key the store reports.
		resultInfo.orderKey = DateTime.Now.Ticks.ToString();
		resultInfo.shopID = shop_id;
        resultInfo.uid = PlayerInfo.current.uidFromServer;
		
		switch (instance.Market)
		{
            case InAppInfo.MarketType.Apple:
                resultInfo.registCommand = "TWReqInAppAppleRegist";
                break;
            case InAppInfo.MarketType.Google:
                resultInfo.registCommand = "TWReqInAppGoogleRegist";
                break;
            case InAppInfo.MarketType.Lebi:
                resultInfo.registCommand = "TWReqInAppLebiRegist";
                break;
		}

        // Both lookups use shop_id; tPackage is read only when a package item was found.
        Package tPackage = PackageInstance.GetPackage(shop_id);
        PackageItem tItem2 = PackageInstance.GetPackageItem(shop_id);

        if (tItem2 == null)
        {
            resultInfo.packageIndex = 0;
            resultInfo.packageKind = 0;
            resultInfo.buyCommand = "TWReqShopGoodsBuy";
        }
        else
        {
            resultInfo.packageIndex = tItem2.index;
            resultInfo.packageKind = tItem2.kind;

            if (Game.isInReview && IsReviewPackage)
            {
                resultInfo.buyCommand = "TWReqAppleReviewPass";
            }
            else
            {
                // A package type not listed here leaves buyCommand empty, and RegisterReceipt then
                // routes it to BuyPackageGoods because it is not TWReqShopGoodsBuy.
                switch (tPackage.type)
                {
                    case Package.PackageType.Starter:
                        resultInfo.buyCommand = "TWReqShopPackageStarterBuy";
                        break;
                    case Package.PackageType.Bonus:
                        resultInfo.buyCommand = "TWReqShopPackageLimitedBuy";
                        break;
                    case Package.PackageType.Saving:
                        resultInfo.buyCommand = "TWReqShopPackageThriftyBuy";
                        break;
                    case Package.PackageType.Event:
                        resultInfo.buyCommand = "TWReqShopPackageEventBuy";
                        break;
                    case Package.PackageType.Rememberance:
                        resultInfo.buyCommand = "TWReqShopPackageRetentionBuy";
                        break;
                    case Package.PackageType.Expert:
                        resultInfo.buyCommand = "TWReqShopPackageExpertBuy";
                        break;
                }
            }
        }

		return resultInfo;
	}

	/// <summary>
	/// Called on the success path and on every server failure path, so the plugin is told the
	/// purchase is over either way.
	/// </summary>
	public static void BuyFinish()
	{
		instance.inAppPlugin.iapBuyFinish();
	}
	
	/// <summary>
	/// Returns 0 outside the Lebi market, for guests, and when the plugin returns
	/// RESULT_IN_APP_ERROR; that last case also shows a toast.
	/// </summary>
	public static int GetLebiBalance()
	{
		int balance = 0;
		
		if (instance.Market == InAppInfo.MarketType.Lebi)
		{
            if (!PlayerInfo.isGuest)
            {
                balance = instance.inAppPlugin.iapRequestBalance(PlayerInfo.current.uidFromServer.ToString());
                if (balance == RESULT_IN_APP_ERROR)
                {
                    GameUI.ToastPopupMessegeWithTextID("InAppLebi_FailBuyLebi");
                    balance = 0;
                }
            }
		}
		return balance;
	}


    /// <summary>
    /// Market codes are AP, GO and LE; Lebi always sends CNY as its currency. device_lang is added
    /// for every market, and the same JSON object later goes to the buy request.
    /// </summary>
    public static void SendPurchaseLog(InAppResultInfo resultInfo)
    {
        JSONObject jsonObject = JSONObjectPool.Get();

        switch (resultInfo.market)
        {
            case InAppInfo.MarketType.Apple:
                jsonObject.AddField("market", "AP");
                jsonObject.AddField("receipt", resultInfo.receipt);
                jsonObject.AddField("currency", resultInfo.currencyCode);
                break;
            case InAppInfo.MarketType.Google:
                jsonObject.AddField("market", "GO");
                jsonObject.AddField("tdata", resultInfo.purchaseData);
                jsonObject.AddField("signature", resultInfo.signature);
                jsonObject.AddField("currency", resultInfo.currencyCode);
                break;
            case InAppInfo.MarketType.Lebi:
                jsonObject.AddField("market", "LE");
                jsonObject.AddField("billing_number", resultInfo.billingNumber);
                jsonObject.AddField("product_id", resultInfo.productID);
                jsonObject.AddField("currency", "CNY");
                break;
        }

        jsonObject.AddField("device_lang", LanguageCode.GetLanguageCode());
        RegisterReceipt(resultInfo, jsonObject);
    }

    private static void RegisterReceipt(InAppResultInfo resultInfo, JSONObject json)
    {
        // Sends the market's receipt request with the shop ID and the receipt JSON. If the server
        // accepts the receipt or reports it as already registered, the same resultInfo and JSON go
        // to the goods or package buy step; on any other reply the plugin purchase is closed and
        // the tutorial lock lifted.
        TWNetwork.RequestPacket(resultInfo.registCommand, resultInfo.shopID, json).callback_DealWithResp = delegate(TWNetResult a)
        {
            if (a.ReceivedPacketSucceeded || a.ReceivedPacketRetcode == RESULT_RECEIPT_ALREADY_REGISTERED)
            {
                if (resultInfo.buyCommand == "TWReqShopGoodsBuy")
                    BuyNormalGoods(resultInfo, json);
                else
                    BuyPackageGoods(resultInfo, json);
            }
            else
            {
                BuyFinish();
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
            }
        };
    }

    /// <summary>
    /// On success, refreshes the shop popup if it is on the stack, then acts on resultInfo.result.
    /// 3702 issues a new buy request with the same data, 3708 registers the receipt again, and any
    /// other failure closes the purchase.
    /// </summary>
    private static void BuyNormalGoods(InAppResultInfo resultInfo, JSONObject json)
    {
        TWNetwork.RequestPacket(resultInfo.buyCommand, resultInfo.shopID, json).callback_DealWithResp = delegate(TWNetResult a)
        {
            if (a.ReceivedPacketSucceeded)
            {
                if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI))
                {
                    // The stacked-state check just before this ensures the sub-state exists when
                    // it is fetched and cast.
                    ShopUIPopupState tShopPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
                    tShopPopup.RefreshShopItems();
                }

                switch (resultInfo.result)
                {
                    case InAppResultInfo.InAppResult.BUY_SUCCESS:
                        BuyFinish();
                        break;
                    case InAppResultInfo.InAppResult.BUY_CANCEL:
                        GameUI.ToastPopupMessegeWithTextID("ShopPopupState_CancelBuyCrystal");
                        break;
                    case InAppResultInfo.InAppResult.BUY_FAIL:
                        GameUI.OpenMessagePopupWithTextID("Common_Error", "ShopPopupState_FailBuyCrystal");
                        break;
                }

                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
            }
            else if (a.ReceivedPacketRetcode == RESULT_RETRY_BUY_GOODS)
            {
                BuyNormalGoods(resultInfo, json);
            }
            else if (a.ReceivedPacketRetcode == RESULT_RETRY_REGIST_RECEIPT)
            {
                RegisterReceipt(resultInfo, json);
            }
            else
            {
                BuyFinish();
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
            }

        };
    }

    /// <summary>
    /// Same flow as BuyNormalGoods, but the request also carries packageIndex and packageKind, and
    /// no shop popup is refreshed.
    /// </summary>
    private static void BuyPackageGoods(InAppResultInfo resultInfo, JSONObject json)
    {
        TWNetwork.RequestPacket(resultInfo.buyCommand, resultInfo.packageIndex, resultInfo.shopID, resultInfo.packageKind, json).callback_DealWithResp = delegate(TWNetResult a)
        {
            if (a.ReceivedPacketSucceeded)
            {
                switch (resultInfo.result)
                {
                    case InAppResultInfo.InAppResult.BUY_SUCCESS:
                        BuyFinish();
                        break;
                    case InAppResultInfo.InAppResult.BUY_CANCEL:
                        GameUI.ToastPopupMessegeWithTextID("PackageGoodsPopupState_CancelBuyPackage");
                        break;
                    case InAppResultInfo.InAppResult.BUY_FAIL:
                        GameUI.OpenMessagePopupWithTextID("Common_Error", "PackageGoodsPopupState_FailBuyPackage");
                        break;
                }

                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
            }
            else if (a.ReceivedPacketRetcode == RESULT_RETRY_BUY_GOODS)
            {
                BuyPackageGoods(resultInfo, json);
            }
            else if (a.ReceivedPacketRetcode == RESULT_RETRY_REGIST_RECEIPT)
            {
                RegisterReceipt(resultInfo, json);
            }
            else
            {
                BuyFinish();
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
            }
        };
    }

    /// <summary>
    /// Receives the plugin's purchase, target-selection and license events. As a nested class it
    /// holds no manager reference, so it works through the static instance.
    /// </summary>
    private sealed class InAppCB : IInAppCallback, ISelectTargetCallback, ILicenseCallback
	{
		/// <summary>
		/// stateValue carries the store's ItemList array. The list is replaced before IsAvailable
		/// turns true, so BuyItem never sees the flag without the products.
		/// </summary>
		public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
		{
            instance.itemList.Clear();

            ItemList[] itemlist = (ItemList[])stateValue;

            for (int count = 0; count < itemlist.Length; count++)
                instance.itemList.Add(itemlist[count]);

            InAppManager.IsAvailable = true;
          
            instance.inAppPlugin.iapStoreStart();
        }

        /// <summary>
        /// The checks run in order. -1994 restarts the store with target 8 and marks it unavailable
        /// until GET_ITEM_LIST returns. 3, -1 and -1001 mark it unavailable with no popup. During a
        /// tutorial the method returns silently. Otherwise the info is rebuilt from pid to pick a
        /// message; for example, error "7" shows the failure popup and then a toast.
        /// </summary>
        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            ErrorStateValue tstateValue = (ErrorStateValue)stateValue;

            if (int.Parse(tstateValue.errorValue) == (int)GoogleInAppResponseCode.IABHELPER_UNINITIALIZED_ERROR)
            {
                instance.inAppPlugin.iapUninitialize();
                instance.iapInit(8);
                InAppManager.IsAvailable = false;
                return;
            }

            if (int.Parse(tstateValue.errorValue) == (int)GoogleInAppResponseCode.BILLING_UNAVAILABLE || 
                int.Parse(tstateValue.errorValue) == (int)GoogleInAppResponseCode.IABHELPER_ERROR || int.Parse(tstateValue.errorValue) == (int)GoogleInAppResponseCode.IABHELPER_BAD_RESPONSE)
            {
                InAppManager.IsAvailable = false;
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
                InAppManager.IsReviewPackage = false;
                return;
            }

            if (TutorialManager.IsTutorialPlaying == true)
            {
                return;
            }

            int shop_id = instance.GetShopID(pid);

            InAppResultInfo tInfo = CreateInAppResultInfo(shop_id);
            if (tInfo == null)
            {
                GameUI.ToastPopupMessegeWithTextID("InAppManager_CannotBuyItemBeforeRelaunchApp");
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
                InAppManager.IsReviewPackage = false;
                return;
            }

            // The message depends on whether the product is plain goods or a package. An empty
            // buyCommand matches neither branch, so no popup is shown.
            if (tInfo.buyCommand == "TWReqShopGoodsBuy")
            {
                GameUI.OpenMessagePopupWithTextID("Common_Error", "ShopPopupState_FailBuyCrystal");
            }
            else if (tInfo.buyCommand == "TWReqShopPackageStarterBuy" || 
                tInfo.buyCommand == "TWReqShopPackageExpertBuy" || 
                tInfo.buyCommand == "TWReqShopPackageLimitedBuy" || 
                tInfo.buyCommand == "TWReqShopPackageThriftyBuy" ||
                tInfo.buyCommand == "TWReqShopPackageEventBuy" ||
                tInfo.buyCommand == "TWReqShopPackageRetentionBuy" ||
                tInfo.buyCommand == "TWReqAppleReviewPass")
            {
                GameUI.OpenMessagePopupWithTextID("Common_Error", "PackageGoodsPopupState_FailBuyPackage");
            }

            if (int.Parse(tstateValue.errorValue) == (int)GoogleInAppResponseCode.ITEM_ALREADY_OWNED)
            {
                GameUI.ToastPopupMessegeWithTextID("InAppManager_CannotBuyItemBeforeRelaunchApp");
            }
            if (GameUI.Instance.IsTutorialLock)
                GameUI.Instance.TutorialUnlock();
            InAppManager.IsReviewPackage = false;
        }
		
		/// <summary>
		/// Rebuilds the info from pid only to choose between the goods and package cancel toasts,
		/// then lifts the tutorial lock and clears the review flag.
		/// </summary>
		public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
		{
            int shop_id = instance.GetShopID(pid);

            InAppResultInfo tInfo = CreateInAppResultInfo(shop_id);
            if (tInfo == null)
            {
                GameUI.ToastPopupMessegeWithTextID("InAppManager_CannotBuyItemBeforeRelaunchApp");
                if (GameUI.Instance.IsTutorialLock)
                    GameUI.Instance.TutorialUnlock();
                InAppManager.IsReviewPackage = false;
                return;
            }

            if (tInfo.buyCommand == "TWReqShopGoodsBuy")
            {
                GameUI.ToastPopupMessegeWithTextID("ShopPopupState_CancelBuyCrystal");
            }
            else if (tInfo.buyCommand == "TWReqShopPackageStarterBuy" ||
                tInfo.buyCommand == "TWReqShopPackageExpertBuy" ||
                tInfo.buyCommand == "TWReqShopPackageLimitedBuy" ||
                tInfo.buyCommand == "TWReqShopPackageThriftyBuy" ||
                tInfo.buyCommand == "TWReqShopPackageEventBuy" ||
                tInfo.buyCommand == "TWReqShopPackageRetentionBuy" ||
                tInfo.buyCommand == "TWReqAppleReviewPass")
            {
                GameUI.ToastPopupMessegeWithTextID("PackageGoodsPopupState_CancelBuyPackage");
            }

            if (GameUI.Instance.IsTutorialLock)
                GameUI.Instance.TutorialUnlock();

            InAppManager.IsReviewPackage = false;
        }
		
        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
        {
			string[] restoreValue = (string[])stateValue;
		}

		/// <summary>
		/// The store took the payment: its receipt (the purchase data) goes to the server, which checks it
		/// before the goods are granted.
		/// </summary>
		public void PURCHASE_UPDATED(string pid, int quantity, string hubuid, string orderKey, System.Object stateValue)
		{
			// If the product is missing from the store list, the method returns without contacting
			// the server or calling BuyFinish.
			InAppResultInfo tInfo = CreateInAppResultInfo(instance.GetShopID(pid));
			if (tInfo == null)
				return;
			// Setting BUY_SUCCESS is what makes a successful buy response call BuyFinish.
			tInfo.result = InAppResultInfo.InAppResult.BUY_SUCCESS;
			tInfo.orderKey = orderKey;
			// stateValue carries the store's purchase data; anything that is not a string becomes
			// an empty string.
			tInfo.purchaseData = stateValue as string ?? string.Empty;
			SendPurchaseLog(tInfo);
		}
		#region ILicenseCallback implementation
		
		public void AUTHORIZE_LICENSE_SUCCESS (System.Object stateValue)
		{
			
		}
		
		public void AUTHORIZE_LICENSE_FAILED (System.Object stateValue)
		{
			
		}
		
		#endregion
		#region ISelectTargetCallback implementation
		
		/// <summary>
		/// Initializes the store with the target the plugin selected.
		/// </summary>
		public void TARGETING_SUCCESS (int target)
		{
            instance.iapInit(target);
		}
		
		public void TARGETING_FAILED (int error)
		{
			instance.iapInit(error);
		}
		
		#endregion
	}

}
