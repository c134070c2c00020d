/*
 * Drives one row of the shop list: init caches the row's child text and object references by path,
 * and update binds a Shop, hides the timer and chance lines and rewires the frame button. A tap on
 * that button goes one of two ways: a row with a nonzero packageKind starts a store purchase
 * through InAppManager, while any other row hands this container to the shop UI sub-state. init
 * must run before update or UpdateTimer, because both use the cached references. The other tap
 * handlers pass gacha buys to the GameUI object found by name.
 */
using UnityEngine;
using System;
using GarsaTo;

public class ShopListItemContainer : UIListItemContainer
{
    /// <summary>
    /// Half of this width (22.5) is the threshold UpdateCostPosition compares against a third of
    /// the price text's width.
    /// </summary>
    const float charSize = 45;

    public Color magicColor;

    private GameObject currencyObject = null;   // Hard, Dia 표시용
    private GameObject bonusObject = null;      // Bonus 표시용 Object
    private GameObject glowObject = null;       // glow Object
    private GameObject flagObject = null;       // 이벤트 깃발표시용 Object
    private SpriteText titleText = null;        // 타이틀 텍스트
    private SpriteText infoText = null;         // 정보 텍스트
    private SpriteText infoTextBonus = null;    // 정보 텍스트 - 보너스 용화
    private SpriteText currencyText = null;     // 가격 텍스트
    private SpriteText freeText = null;         // 무료 텍스트
    private SpriteText summonText = null;       //109 소환관련 텍스트
    private SpriteText timeText = null;         // 109 뽑기 타임 표시
    private SpriteText chanceText = null;       // 109 남은 찬스 표시
    /// <summary>
    /// Held as a plain object; every reader casts it to Shop, so a value that is not a Shop makes
    /// update return early.
    /// </summary>
    private object m_data = null;               // 개별 인벤ive 데이타

    Vector2 iconSize = new Vector2(240.0f, 240.0f);
    /// <summary>
    /// Read-only view of the bound data, which the buy handlers cast to Shop.
    /// </summary>
    public object itemData
    {
        get { return m_data; }
    }

    /// <summary>
    /// Resolves each child reference by its path under this row; a missing path makes Find return
    /// null and the following GetComponent or gameObject access throw, so the prefab must contain
    /// all of these paths. The free label is localized once here, and nothing in update rewrites
    /// it.
    /// </summary>
    public void init()
    {
        titleText = transform.Find("Text_title").GetComponent<SpriteText>();
        infoText = transform.Find("Text_info").GetComponent<SpriteText>();
        flagObject = transform.Find("Flag").gameObject;
        bonusObject = transform.Find("Bonus").gameObject;
        glowObject = transform.Find("FrameButton/FrameButton_normal/glow").gameObject;
        infoTextBonus = transform.Find("Bonus/Text_Bonus").GetComponent<SpriteText>();
        currencyText = transform.Find("Currency/Text").GetComponent<SpriteText>();
        freeText = transform.Find("Currency/Text_Free").GetComponent<SpriteText>();
        Util.SetLocalizeText(freeText, LocalizedText.GetText("Common_Free"));
        summonText = transform.Find("Summon/Text_info").GetComponent<SpriteText>();
        timeText = transform.Find("Currency/Text_Time").GetComponent<SpriteText>();
        chanceText = transform.Find("Currency/Text_Chance").GetComponent<SpriteText>();
    }

    /// <summary>
    /// Clears every cached reference and the bound data, then runs the base teardown.
    /// </summary>
    override public void OnDestroy()
    {
        currencyObject = null;
        summonText = null;
        flagObject = null;
        bonusObject = null;
        glowObject = null;
        titleText = null;
        infoText = null;
        infoTextBonus = null;
        currencyText = null;
        freeText = null;
        m_data = null;
        timeText = null;
        chanceText = null;
        base.OnDestroy();
    }

    // Dia , Hard 컨베이너 글자 화면 좌표 유지
    private void UpdateCostPosition()
    {
        float dialength = 0.0f;
        // DIA centres the currency object on the row and measures the DIA child's text.
        if ((m_data as Shop).currencyType == Shop.CurrencyType.DIA)
        {
            // The child is looked up by the enum value's name, so the currency object needs a
            // child named DIA that carries a SpriteText.
            SpriteText temptext = currencyObject.transform.Find((m_data as Shop).currencyType.ToString()).GetComponent<SpriteText>();
            dialength = temptext.GetWidth(temptext.Text) / 2;
            currencyObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        }
        else
        {
            // For other currencies, half a character width (22.5) is compared with a third of the
            // price text width. Example: a text 90 wide gives 30, which exceeds 22.5, so the text
            // moves to x=-30 and the currency object to x=-60; a text 60 wide gives 20, so the
            // text stays at x=0 and the currency object goes to x=-50.
            dialength = charSize / 2;
            float textlength = currencyText.GetWidth(currencyText.Text) / 3;
            if (dialength < textlength)
            {
                currencyObject.transform.localPosition = new Vector3(-(textlength + 30), 0.0f, -1.0f);
                currencyText.transform.localPosition = new Vector3(-textlength, 0.0f, -1.0f);
            }
            else
            {
                currencyObject.transform.localPosition = new Vector3(-(textlength + 30), 0.0f, -1.0f);
                currencyText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            }
        }
    }
    /// <summary>
    /// Acts only on a tap; the VIP and premium buys pass the bound Shop, while the equipment buy
    /// below takes no argument.
    /// </summary>
    private void OnBuyVipGachaButton(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // GameObject.Find searches the scene by name on every tap and finds only active objects,
        // so a scene without an active GameUI object makes this line throw.
        GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        gameUI.VipGachaButton( itemData as Shop );
    }

    private void OnBuyPremiumGachaButton(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        gameUI.PremiumGachaButton( itemData as Shop );
    }

    private void OnBuyEquipGachaButton(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        gameUI.EquipGachaButton();
    }

    /// <summary>
    /// Tap target that only shows the toast for the Common_NotMaking text.
    /// </summary>
    private void OnReadyButton(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        GameUI.ToastPopupMessegeWithTextID("Common_NotMaking");
    }

    private void OnBuyPackage(ref POINTER_INFO ptr)
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
            return;

        // 라인상점에서는 Hive 로그인을 해도 레비로그인으로 취급한다.
        // 따라서 레비로그인 유저는 결제 못하도록 막는다.
        if ( InAppManager.instance.Market == InAppInfo.MarketType.LINESTORE && PlayerInfo.isLebiLogin == true)
        {
            // The popup carries one callback, which opens the hub alert popup; either way the
            // purchase is not started.
            GameUI.OpenMessageTwoButtonPopupWithTextID("Common_HiveLoginFromLebi",
                "Common_NeedHiveLoginFromLebi",
                "Common_No",
                "Common_Yes",
                () => { GameUI.Instance.OpenHubGTPAlertPopup(); },
                null);
            return;
        }

        Shop shop = itemData as Shop;
        Package package = PackageInstance.GetPackage(shop.packageKind);
        PackageItem pkgNoteDB = PackageInstance.GetPackageItem(shop.packageKind);

        GameUI.Instance.TutorialLock();    //결재중에는 일단 가이드 UI 를 숨겨둔다.
        // The store purchase is keyed by the shop's packageKind; update routes taps here only when
        // that value is nonzero.
        InAppManager.BuyItem(shop.packageKind);

    }

    /// <summary>
    /// Binds the row to a shop (null keeps the one it holds and redraws it, as after a purchase).
    /// A package row buys through the store at once; any other row opens the shop's buy popup.
    /// </summary>
    public void update(object data)
    {
        if (data != null)
        {
            m_data = data;
        }

        Shop shop = m_data as Shop;
        if (shop == null)
        {
            return;
        }

        UpdateTimer();

        UIButton button = transform.Find("FrameButton").GetComponent<UIButton>();
        // Both delegates are removed first, so a reused row neither keeps the handler for its
        // earlier kind nor gets a second copy of the same handler.
        button.RemoveInputDelegate(OnBuyPackage);
        button.RemoveInputDelegate(OnSelectItem);
        if (shop.packageKind != 0)
        {
            button.SetInputDelegate(OnBuyPackage);
        }
        else
        {
            button.SetInputDelegate(OnSelectItem);
        }
    }

    /// <summary>
    /// No shop of this version carries a cool time or a chance count, so both lines stay hidden.
    /// </summary>
    public void UpdateTimer()
    {
        timeText.gameObject.SetActive(false);
        chanceText.gameObject.SetActive(false);
    }

    private void OnSelectItem(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // The shop UI sub-state receives this container and can read itemData from it; if that
        // sub-state is not a ShopUIPopupState, the tap does nothing.
        ShopUIPopupState shopUI = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
        if (shopUI != null)
        {
            shopUI.OnShopItemSelected(this);
        }
    }
}
