/*
 * Builds and drives the point-market goods list for one category: SetItemList fills the scroll
 * list with a notice row followed by one row per goods whose category matches, naming each row's
 * radio button after the goods' index in Game.pointMarketInfoList. Every row tap goes to
 * OnSelectPointMarket, which stores that index in m_selectedTabIndex and calls Popup_Show to open
 * the notice, a hero usage popup or an info popup. A detail popup's buy action runs OnBuy, which
 * asks for confirmation and then calls SendServerBuyItem. The server reply reaches
 * SendBuyItemInvest, which marks the goods sold out through BuyItem and closes the popup.
 * BASE_POPUP must be assigned before SetItemList runs, because Popup_Show calls it on every path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class PointMarketUIItemList : MonoBehaviour
{
    /// <summary>
    /// Chooses what Popup_Show opens: NOTICE is the category explanation, USAGE is the hero unit
    /// popup, INFO is the per-kind detail popup, and NONE closes everything.
    /// </summary>
    public enum ITEM_LIST_TYPE
    {
        NONE = 0,
        NOTICE,
        USAGE,
        INFO,
    }

    /// <summary>
    /// The int value of each member is compared with PointMarketItem.CategoryIndex to filter rows,
    /// so DAILY matches goods with CategoryIndex 1, WEEKLY matches 2 and MONTHLY matches 3.
    /// </summary>
    public enum Category
    {
        NONE = 0,
        DAILY,
        WEEKLY,
        MONTHLY,
    }

    private const float ItemIconSize = 132f;
    private const float socketIconSize = 98f;
    private const int selectedTabIndex_base_value = -1;
    
    private Transform m_noticePopup;
    private UIScrollList m_scroll;
    private List<UIRadioBtn> m_tabButtonList = null;

    private SpriteText m_noticePopup_Title;
    private Transform m_noticePopup_Logo_01Limited;
    private Transform m_noticePopup_Logo_02Hero;
    private Transform m_noticePopup_Logo_03Equip;
    private Transform m_noticePopup_Logo_04Etc;
    private SpriteText m_noticePopup_Text;
    private SpriteText m_noticeTimer;

    /// <summary>
    /// Holds the index in Game.pointMarketInfoList of the goods row whose popup is open, and -1
    /// while none is open. Popup_Show, OnBuy, SendServerBuyItem and SendBuyItemInvest all read the
    /// goods through this index.
    /// </summary>
    private int m_selectedTabIndex = selectedTabIndex_base_value;
    private PointMarketPopupState basePopup = null;

    private Category tCategory = Category.DAILY;

    public void InitPopupList()
    {

    }
    
    public void TIM()
    {
    }

    /// <summary>
    /// Detaches the tap handler from every row button and drops the list, so rows from an earlier
    /// build no longer reach OnSelectPointMarket. SetItemList creates a new list afterwards.
    /// </summary>
    public void InitTabButton()
    {
        if (m_tabButtonList != null)
        {
            foreach (UIRadioBtn btn in m_tabButtonList)
            {
                btn.RemoveInputDelegate(OnSelectPointMarket);
            }
            m_tabButtonList.Clear();
            m_tabButtonList = null;
        }
    }

    /// <summary>
    /// Does nothing until SetItemList has found the notice popup. Child lookups happen only once
    /// and are cached, so later calls only swap the texts and logos.
    /// </summary>
    public void Popup_Set_Notice()
    {
        if (!m_noticePopup)
            return;

        if (!m_noticePopup_Title)
            m_noticePopup_Title = m_noticePopup.Find("00Title_Name").GetComponent<SpriteText>();
        if (!m_noticePopup_Logo_01Limited)
            m_noticePopup_Logo_01Limited = m_noticePopup.Find("01Icon/Logo_01Limited");
        if (!m_noticePopup_Logo_02Hero)
            m_noticePopup_Logo_02Hero = m_noticePopup.Find("01Icon/Logo_02Hero");
        if (!m_noticePopup_Logo_03Equip)
            m_noticePopup_Logo_03Equip = m_noticePopup.Find("01Icon/Logo_03Equip");
        if (!m_noticePopup_Logo_04Etc)
            m_noticePopup_Logo_04Etc = m_noticePopup.Find("01Icon/Logo_04Etc");
        if (!m_noticePopup_Text)
            m_noticePopup_Text = m_noticePopup.Find("02Text/02Info").GetComponent<SpriteText>();

        bool show01Limited = false;
        bool show02Hero = false;
        bool show03Equip = false;
        bool show04Etc = false;

        // Each category shows its own logo and localized texts. For Category.NONE no case matches,
        // so the title and text keep what they held before and every logo is hidden.
        switch (CATEGORY)
        {
            case Category.DAILY:
                show01Limited = true;
                m_noticePopup_Title.Text = LocalizedText.GetText("Common_PointMarketDaily");
                m_noticePopup_Text.Text = LocalizedText.GetText("PointMarketUIItemList_DailyExp");
                break;
            case Category.WEEKLY:
                show02Hero = true;
                m_noticePopup_Title.Text = LocalizedText.GetText("Common_PointMarketWeekly");
                m_noticePopup_Text.Text = LocalizedText.GetText("PointMarketUIItemList_WeeklyExp");
                break;
            case Category.MONTHLY:
                show03Equip = true;
                m_noticePopup_Title.Text = LocalizedText.GetText("Common_PointMarketMonthly");
                m_noticePopup_Text.Text = LocalizedText.GetText("PointMarketUIItemList_MonthlyExp");
                break;
        }

        // Exactly one of the first three logos is switched on for DAILY, WEEKLY or MONTHLY, and
        // the fourth logo is hidden in every case.
        m_noticePopup_Logo_01Limited.gameObject.SetActive(show01Limited);
        m_noticePopup_Logo_02Hero.gameObject.SetActive(show02Hero);
        m_noticePopup_Logo_03Equip.gameObject.SetActive(show03Equip);
        m_noticePopup_Logo_04Etc.gameObject.SetActive(show04Etc);
    }

    /// <summary>
    /// Rebuilds the list for a category. The scroll list is fetched again after InitScroll has
    /// nulled it. The trans argument is used only the first time, to find the notice popup and wire
    /// its OK button.
    /// </summary>
    public void SetItemList(Transform trans, Category category)
    {
        GameObject item = null;

        if( m_scroll == null )
        {
            m_scroll = GetComponent<UIScrollList>();
        }
        
        if (m_noticePopup == null)
        {
            m_noticePopup = trans.Find("Popup01_Info");
            UIButton okBtn = trans.Find("Popup01_Info/03Button_Ok").GetComponent<UIButton>();
            okBtn.SetInputDelegate(OnExplainOk);
        }

        // When the two counts disagree the method returns before storing the category or clearing
        // rows, so the previous rows stay on screen.
        if( Game.pointMarketInfoList._count != Game.pointMarketInfoList.GetItemCount() )
            return;

        // Must come before Popup_Set_Notice, which reads the category through CATEGORY.
        this.tCategory = category;

        Popup_Set_Notice();

        m_scroll.ClearList(true);
        m_scroll.methodToInvokeOnSelect = "OnSelectPointMarket";

        // Clears the old button list first, so AddNotice and AddItem append to a fresh list that
        // holds only this build's rows.
        InitTabButton();
        if (m_tabButtonList == null)
        {
            m_tabButtonList = new List<UIRadioBtn>();
        }

        // The first row is always the notice row, built from the same prefab as a goods row.
        item = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/PointMarket/GoodsListItemContainer", typeof(GameObject)));
        if (item != null)
        {
            AddNotice(item, category);
            m_scroll.AddItem(item);
        }
        for( int i=0; i<Game.pointMarketInfoList.GetItemCount(); i++)
        {
            PointMarketItem itemInfo = Game.pointMarketInfoList.GetItemAt(i);
            if (itemInfo == null)
                continue;

            // Only goods of the requested category get rows, but i still counts over the whole
            // list, so row names can skip numbers.
            if ((int)category != itemInfo.CategoryIndex)
                continue;

            item = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/PointMarket/GoodsListItemContainer", typeof(GameObject)));
            if ( item != null)
            {
                // The button name is the goods' index in the full list, not its position in the
                // scroll. For example, if goods 0 and 1 are DAILY and 2 and 3 are WEEKLY, the
                // WEEKLY rows are named "2" and "3". OnSelectPointMarket and BuyItem parse the
                // name back.
                AddItem(item, i.ToString(), itemInfo);
                m_scroll.AddItem(item);
            }
        }
       
        m_scroll.UpdateCamera();
        // Starts with every popup closed and no selection.
        Popup_Show(ITEM_LIST_TYPE.NONE);
    }

    /// <summary>
    /// The name "Notice" is how OnSelectPointMarket and BuyItem tell this row apart from goods
    /// rows, whose names are numbers.
    /// </summary>
    void AddNotice(GameObject pointMarketItemPrefab, Category category)
    {
        UIRadioBtn radioBtn = pointMarketItemPrefab.GetComponentInChildren<UIRadioBtn>();
        radioBtn.gameObject.name = "Notice";
        radioBtn.SetInputDelegate(OnSelectPointMarket);
        m_tabButtonList.Add(radioBtn);

        // The notice row's sub text is cached so callers can update it through GetNoticeTimerText.
        m_noticeTimer = pointMarketItemPrefab.transform.Find("Text_Sub").GetComponent<SpriteText>();

        UIListItemContainer container = pointMarketItemPrefab.GetComponent<UIListItemContainer>();
        PointMarketUIItem item = container.gameObject.GetComponent<PointMarketUIItem>();
        item.SetItemInfo(pointMarketItemPrefab, category);
        Util.SetLocalize(pointMarketItemPrefab.transform, "Text_Sell", "PointMarketUIItemList_SellCompleted", new object[0]);
        
        container.ScanChildren();
        container.UpdateCamera();
    }

    
    /// <summary>
    /// Wires one goods row. The name parameter becomes the button name that OnSelectPointMarket
    /// parses into an index.
    /// </summary>
    void AddItem(GameObject pointMarketItemPrefab, string name, PointMarketItem itemInfo = null)
    {
        UIRadioBtn radioBtn = pointMarketItemPrefab.GetComponentInChildren<UIRadioBtn>();
        radioBtn.gameObject.name = name;
        radioBtn.SetInputDelegate(OnSelectPointMarket);
        m_tabButtonList.Add(radioBtn);

        UIListItemContainer container = pointMarketItemPrefab.GetComponent<UIListItemContainer>();
        PointMarketUIItem item = container.gameObject.GetComponent<PointMarketUIItem>();
        // SetItemInfo takes the goods by ref, and the soldOut check below reads itemInfo after
        // that call.
        item.SetItemInfo(pointMarketItemPrefab, ref itemInfo);
        Util.SetLocalize(pointMarketItemPrefab.transform, "Text_Sell", "PointMarketUIItemList_SellCompleted", new object[0]);

        // Goods already sold out get a disabled button, so they can't be tapped, and are drawn in
        // the sold-out state.
        if (itemInfo.soldOut)
        {
            radioBtn.controlIsEnabled = false;
            item.ChangeStateSoldOut();
        }

        container.ScanChildren();
        container.UpdateCamera();
    }

    /// <summary>
    /// Clears the selection and tears down the rows and handlers. The next SetItemList call fetches
    /// the scroll list again, because m_scroll is null.
    /// </summary>
    public void Refresh()
    {
        UnSelectItemFlag();
        UnsetItemList();
    }

    /// <summary>
    /// Nulling m_scroll makes SetItemList look the component up again.
    /// </summary>
    public void InitScroll()
    {
        if (m_scroll != null)
        {
            m_scroll.ClearList(true);
            m_scroll = null;
        }
    }

    public void UnsetItemList()
    {
        InitScroll();
        InitTabButton();
    }

    /// <summary>
    /// Runs after a successful purchase. It disables the bought row's button, marks the goods sold
    /// out in the shared list so a later rebuild disables it too, redraws the matching row and
    /// refreshes the shown points.
    /// </summary>
    private void BuyItem(int index)
    {
        // 해당 라디오 버튼을 찾는다.
        foreach (var btn in m_tabButtonList)
        {
            // The notice row is skipped because its name can't be parsed as an int.
            if (btn.name != "Notice")
            {
                if (int.Parse(btn.name) == index)
                {
                    btn.controlIsEnabled = false;
                    break;
                }
            }
        }

        PointMarketItem itemInfo = Game.pointMarketInfoList.GetItemAt(index);
        if( itemInfo != null )
        {
            itemInfo.soldOut = true;
        }

        // Rows are matched by product id rather than by button name, and only the first match is
        // redrawn.
        for( int i=0; i < m_scroll.Count; i++)
        {
            UIListItemContainer container = m_scroll.GetItem(i) as UIListItemContainer;
            if (container != null)
            {
                PointMarketUIItem item = container.gameObject.GetComponent<PointMarketUIItem>();
                if (item != null)
                {
                    if(item.GetGoodID() == itemInfo.ProductID )
                    {
                        item.ChangeStateSoldOut();
                        break;
                    }
                }
            }
        }
        
        BASE_POPUP.ResetPointAsset();
    }

    void SelectedNotice()
    {
    }

    void SelectedItemFlag(int index)
    {
        m_selectedTabIndex = index;
    }

    void UnSelectItemFlag()
    {
        m_selectedTabIndex = selectedTabIndex_base_value;
    }
    
    /// <summary>
    /// Only taps count. The notice row toggles the notice popup. Tapping the goods row that is
    /// already selected closes its popup. Tapping another goods row selects it and opens a usage
    /// popup for hero (C_UNIT) goods, otherwise the info popup.
    /// </summary>
    private void OnSelectPointMarket(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        UIRadioBtn btn = ptr.targetObj as UIRadioBtn;
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);

        if (btn.gameObject.name == "Notice")
        {
            if (m_noticePopup != null)
            {
                if( m_noticePopup.gameObject.activeInHierarchy )
                {
                    Popup_Show(ITEM_LIST_TYPE.NONE);
                }
                else
                {
                    Popup_Show(ITEM_LIST_TYPE.NOTICE);
                    SelectedNotice();
                }
            }
            return;
        }

        // Goods row names are indexes into Game.pointMarketInfoList, written by SetItemList.
        int index = int.Parse(btn.gameObject.name);

        // Tapping the open row again closes its popup. Popup_Show(NONE) resets the selection to
        // -1, so a later tap on that row opens it again.
        if( m_selectedTabIndex == index )
        {
            Popup_Show(ITEM_LIST_TYPE.NONE);
            return;
        }

        // The index is stored before Popup_Show, because the USAGE and INFO branches read the
        // goods through m_selectedTabIndex.
        SelectedItemFlag(index);

        if (index >= 0)
        {
            PointMarketItem itemInfo = Game.pointMarketInfoList.GetItemAt(index);
            if (itemInfo.Kind == GarsaTo.TWGoodsType.Type.C_UNIT)
            {
                Popup_Show(ITEM_LIST_TYPE.USAGE);
            }
            else
            {
                Popup_Show(ITEM_LIST_TYPE.INFO);
            }
        }
    }

    public Category CATEGORY
    {
        get { return tCategory; }
    }

    /// <summary>
    /// Sends the selected goods' category index and product id. SendBuyItemInvest handles the
    /// reply.
    /// </summary>
    private void SendServerBuyItem()
    {
        TWNetResult.SuccessCallbackMethod wheel = SendBuyItemInvest;
        PointMarketItem info = Game.pointMarketInfoList.GetItemAt(m_selectedTabIndex);
        TWNetwork.RequestPacket("TWReqMarketPointMarketBuy",
            new object[] { info.CategoryIndex, info.ProductID}).callback_DealWithResp = wheel;
    }

    /// <summary>
    /// Buy action passed to every detail popup. It runs only while the top sub game state is one of
    /// the four detail popups, and it skips goods that are missing or sold out. Only HonorPoint
    /// prices are handled; other purchase types do nothing.
    /// </summary>
    private void OnBuy()
    {
        if ((Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI) &&
            (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI) &&
            (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI) &&
            (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI))
        {
            return;
        }

        // The selection is set while a detail popup is open, because CloseSubPopup clears it when
        // the popup closes.
        PointMarketItem itemInfo = Game.pointMarketInfoList.GetItemAt(m_selectedTabIndex);
        if (itemInfo == null)
            return;

        if (itemInfo.soldOut) // 구매 불가능
            return;

        string message;

        GarsaTo.TWGoodsType.Type type = itemInfo.PurchaseType;
        switch (type)
        {
            case GarsaTo.TWGoodsType.Type.HonorPoint:
                {
                    if (UserStat.MyStat.HonorPoint >= itemInfo.Price)
                    {
                        BuyRequestPopupState.Show(itemInfo.Kind, GarsaTo.TWGoodsType.Type.HonorPoint,
                            LocalizedText.GetText("Common_HonorPoint"),
                            itemInfo.Price, 1, 0, itemInfo.ProductCount, null,
                            () =>
                            {
                                SendServerBuyItem();
                            }
                        );
                    }
                    else
                    {
                        // The message shows the shortfall. For example, a price of 500 with 320
                        // honor points shows 180.
                        message = string.Format(LocalizedText.GetText("Common_NeedHonorPoint"), itemInfo.Price - UserStat.MyStat.HonorPoint);
                        GameUI.OpenMessagePopup(LocalizedText.GetText("Common_Notice"), message, null);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Passed to each detail popup as its close action, so closing it clears the selection and
    /// brings back the idle market view.
    /// </summary>
    private void CloseSubPopup()
    {
        UnSelectItemFlag();
        Popup_Show(ITEM_LIST_TYPE.NONE);
    }

    /// <summary>
    /// The OK button on the notice popup hides it only while it is showing.
    /// </summary>
    private void OnExplainOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if ( m_noticePopup.gameObject.activeInHierarchy == true )
        {
            UnSelectItemFlag();
            Popup_Show(ITEM_LIST_TYPE.NONE);
            return;
        }        
    }

    public PointMarketPopupState BASE_POPUP
    {
        get { return basePopup; }
        set { basePopup = value; }
    }

    /// <summary>
    /// The single place where popups open and close. The notice popup is hidden for every type
    /// except NOTICE. USAGE and INFO look up the goods at m_selectedTabIndex, so a selection must
    /// be set before calling with those types.
    /// </summary>
    void Popup_Show(ITEM_LIST_TYPE type)
    {
        bool _NOTICE = false;
        bool _USAGE = false;
        bool _INFO = false;

        switch (type)
        {
            // Covers NONE and any other value: no popup, the selection is cleared and the market
            // NPC animation is set with (true, true).
            default:
                UnSelectItemFlag();
                BASE_POPUP.SetMarketNpcAnimation(true, true);
                break;
            // Opening the notice drops any goods selection, so a later tap on a goods row is never
            // taken as a repeat tap.
            case ITEM_LIST_TYPE.NOTICE:
                _NOTICE = true;
                UnSelectItemFlag();
                BASE_POPUP.SetMarketNpcAnimation(false, true);
                break;
            case ITEM_LIST_TYPE.USAGE:
                _USAGE = true;
                BASE_POPUP.SetMarketNpcAnimation(false, true);
                break;
            case ITEM_LIST_TYPE.INFO:
                _INFO =true;
                BASE_POPUP.SetMarketNpcAnimation(false, true);
                break;
        }

        if (m_noticePopup != null)
        {
            m_noticePopup.gameObject.SetActive(_NOTICE);
        }

        if( _USAGE == true )
        {
            PointMarketItem item = Game.pointMarketInfoList.GetItemAt(m_selectedTabIndex);
            UnitInfoPopupState.ShowDisplay(item.UnitInstance, 
                PopupState.PopupPosition.MONSTER_AND_HERO, true, 
                new UnitInfoPopupState.CloseAction(CloseSubPopup), 
                new UnitInfoPopupState.CloseAction(OnBuy));
        }
        if (_INFO == true)
        {
            PointMarketItem item = Game.pointMarketInfoList.GetItemAt(m_selectedTabIndex);

            // Each goods kind opens its own popup with CloseSubPopup as the close action and OnBuy
            // as the buy action. A kind not listed opens nothing.
            switch (item.Kind)
            {
                case GarsaTo.TWGoodsType.Type.SOC:
                    EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup(item.TWSocSOData, 
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.Material:
                    EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup(item.TWMaterialSOData, 
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.Equipment:
                    EquipmentInfoPopupState.Show(item.EquipItemInstance,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EquipmentInfoPopupState.CloseAction(CloseSubPopup), 
                        new EquipmentInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.MonstraSoul:
                    EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup(item.TWMonstraSoulSOData,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.Jewel:
                    JewelInfoPopupState.Open(item.JewelItemInstance,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new JewelInfoPopupState.CloseAction(CloseSubPopup), 
                        new JewelInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.GrowthStone:
                    EtcInfoPopupState.PushEtcInfoPopupState(item.TWGrowthStoneSOData,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.MonstraProducingMaster:
                    EtcInfoPopupState.PushEtcInfoPopupState(item.TWDevelopmentOfGolemSOData,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.Voucher:
                    EtcInfoPopupState.PushEtcInfoPopupState(item.TWDevelopmentOfGolemSOData,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
                case GarsaTo.TWGoodsType.Type.Token:
                case GarsaTo.TWGoodsType.Type.Coupon:
                    EtcInfoPopupState.PushEtcInfoPopupState_OpenBuyPopup(item.Kind, item.Count,
                        PopupState.PopupPosition.MONSTER_AND_HERO,
                        new EtcInfoPopupState.CloseAction(CloseSubPopup), 
                        new EtcInfoPopupState.CloseAction(OnBuy));
                    break;
            }
        }          
    }

    public SpriteText GetNoticeTimerText()
    {
        return m_noticeTimer;
    }

    /// <summary>
    /// On a failed reply nothing changes and the detail popup stays open. On success the goods are
    /// marked sold out, the detail popup is popped if it is still on top, and the
    /// selection is cleared.
    /// </summary>
    private void SendBuyItemInvest(TWNetResult result)
    {
        if (result.ReceivedPacketSucceeded == false)
            return;

        // BuyItem must run before CloseSubPopup, because CloseSubPopup resets m_selectedTabIndex
        // to -1.
        BuyItem(m_selectedTabIndex);

        // Pops the detail popup only if it is still on top, so another state pushed over it is
        // left alone.
        if ((Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI) ||
            (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI) ||
            (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI) ||
            (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI))
            Game.PopSubGameState();

        CloseSubPopup();
    }

    private void SendBuyItemContinueFinal()
    {
        SendServerBuyItem();
    }
}
