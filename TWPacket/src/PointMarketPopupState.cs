/*
 * Runs the point market popup. On entry it binds the close button and the daily, weekly and
 * monthly tab buttons, builds the item list for the list's current category, and shows the honor
 * point balance, the refresh timer and an NPC bubble line chosen from popupState. Each update
 * ticks the item list and each late update polls the market timer. When the timer reports a
 * refresh and no request is pending, the popup asks the server for the list again and rebuilds the
 * current category in the reply callback. isListReqeustCoolTime is the shared pending flag, and
 * SetMarketTimer must supply marketTimer before entry, since entry uses it without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// 포인트 마켓 팝업.
/// </summary>
public class PointMarketPopupState : PopupState
{
    /// <summary>
    /// Picks the NPC bubble line through GetMarketStateText; OpenPopupMarket or SetMarketState
    /// stores it before the popup is entered.
    /// </summary>
    public enum MarketState
    {
        NEW = 0,                // 새로운 물건
        NEW_LIMITED,            // 시간한정 새로운 물건
        NORMAL,                 // 일반.
        SOLD_OUT,               // 품절.
    }

    /// <summary>
    /// List panel for the goods; its CATEGORY decides which tab is highlighted on entry and which
    /// category the server replies rebuild.
    /// </summary>
    private PointMarketUIItemList itemList;

    /// <summary>
    /// Comes from SetMarketTimer, not from entry; entry and the tab handlers call it without a null
    /// check, while the polling and reply paths skip it when null.
    /// </summary>
    private PointMarketTimer marketTimer;

    /// <summary>
    /// True while a list request is pending, so the per-frame poll in OnGetRefreshListInTimer sends
    /// no second request; both reply callbacks clear it whether or not the reply succeeded, and
    /// StartRemainTimer and OffRemainTimer clear it too.
    /// </summary>
    private bool isListReqeustCoolTime;

    /// <summary>
    /// Shared BACK_BLACK backdrop under the modeless popup root, turned on at entry and at each
    /// execute and off at exit.
    /// </summary>
    private Transform mask = null;
    private MarketState popupState;

    private UIRadioBtn selectDailyPointItem;
    private UIRadioBtn selectWeeklyPointItem;
    private UIRadioBtn selectMonthlyPointItem;

    private SpriteText pointNowCount;
    // 마켓 NPC Anim
    private Animation marketNpcAnimation = null;
    // 마켓 NPC 말풍선 Anim
    private Animation marketNpcBubbleAnimation = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointMarketPopupState"/> class.
    /// </summary>
    public PointMarketPopupState()
    {
    }

    /// <summary>
    /// 팝업 씬을 오픈.
    /// </summary>
    public static void OpenPopupMarket(MarketState state)
    {
        // popupState is written before the push so the entry code reads the new state for the
        // bubble line.
        PointMarketPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI) as PointMarketPopupState;
        popup.popupState = state;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI);
        popup.ResetPointAsset();
    }

    /// <summary>
    /// Sets the state the next opening shows (its bubble text) without opening the popup.
    /// </summary>
    public static void SetMarketState(MarketState state)
    {
        // Only stores the state; the bubble text changes the next time OnEnterPopupState runs, not
        // on a popup already shown.
        PointMarketPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI) as PointMarketPopupState;
        popup.popupState = state;
    }

    public override void OnEnterPopupState()
    {
        // Read by PopupState.SetPopupPosition to decide whether the BACK_BLACK mask is shown under
        // this popup.
        isEnableMask = true;
        // SetMarketTimer hides both placements and each entry shows them again; exit hides only
        // the list placement.
        contents.transform.Find("PointMarketListPlacement").gameObject.SetActive(true);
        contents.transform.Find("BubblePlacement").gameObject.SetActive(true);
        
        IUIObject closeButton = (IUIObject)contents.transform.Find("PointMarketListPlacement/GoodsList/00CloseButton").gameObject.GetComponent<UIButton>();
        // The close button is wired by method name through GameUI rather than by a delegate.
        GameUI.SetMethodUIControls(closeButton, "ClosePointMarketButton");

        // 갱신할 리스트 찾기.
        itemList = contents.transform.Find("PointMarketListPlacement/GoodsList/02GoodsList").GetComponent<PointMarketUIItemList>();
        // Lets the list panel call back into this popup.
        itemList.BASE_POPUP = this;

        // ResetItemList needs marketTimer, so SetMarketTimer must already have run; the list is
        // built for its current CATEGORY before InitPopupList.
        ResetItemList();
        itemList.InitPopupList();
        
        // Point 상품 카테고리 버튼.
        selectWeeklyPointItem = contents.transform.Find("PointMarketListPlacement/GoodsList/04WeeklyButton").gameObject.GetComponent<UIRadioBtn>();
        // Each tab handler reacts only to TAP, rebuilds its category, highlights its own icon and
        // plays the click sound; none of them sends a server request.
        selectWeeklyPointItem.SetInputDelegate(OnGetRefreshListInWeeklyMonthly);

        selectMonthlyPointItem = contents.transform.Find("PointMarketListPlacement/GoodsList/05MonthlyButton").gameObject.GetComponent<UIRadioBtn>();
        selectMonthlyPointItem.SetInputDelegate(OnGetMonthlyListInWeeklyMonthly);
        // The monthly tab is shown only when the market info holds at least one monthly item; with
        // zero it is hidden but still gets its delegate.
        selectMonthlyPointItem.gameObject.SetActive(Game.pointMarketInfoList.GetItemCountInCategory((int)PointMarketUIItemList.Category.MONTHLY) > 0 ? true : false);

        selectDailyPointItem = contents.transform.Find("PointMarketListPlacement/GoodsList/03DailyButton").gameObject.GetComponent<UIRadioBtn>();
        selectDailyPointItem.SetInputDelegate(OnGetRefreshListInDailyMonthly);

        // 이 팝업을 보고있는 GUI
        switch (itemList.CATEGORY)
        {
            // The tab for the list's current category is checked and its icon drawn at full
            // colour; the other two icons get RGBA 0.5, which halves both brightness and opacity.
            // A category outside these three leaves the radio buttons and icons as they were.
            case PointMarketUIItemList.Category.DAILY:
                selectDailyPointItem.Value = true;

                selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
                selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                break;
            case PointMarketUIItemList.Category.WEEKLY:
                selectWeeklyPointItem.Value = true;

                selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
                selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                break;

            case PointMarketUIItemList.Category.MONTHLY:
                selectMonthlyPointItem.Value = true;

                selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
                selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
                break;
        }

        // 갱신타임
        StartRemainTimer();

        // Looked up on every entry, since the backdrop belongs to the shared modeless root rather
        // than to this prefab.
        mask = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK");
        mask.gameObject.SetActive(true);

        // Reads UserStat.MyStat.HonorPoint, so the balance shows whatever the client holds at
        // entry.
        ResetPointAsset();

        // 말풍선
        Util.SetLocalize(contents.transform, "BubblePlacement/BubbleTalk/Text", GetMarketStateText());
        // Legacy Animation components on the bubble and the NPC; SetMarketNpcAnimation does
        // nothing while either is missing.
        marketNpcBubbleAnimation = contents.transform.Find("BubblePlacement/BubbleTalk").animation;
        marketNpcAnimation = contents.transform.Find("BubblePlacement/PointMarket_Npc").animation;
        
        /** 튜토리얼 완료 상태 확인 */
        if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.PointMarket))
        {
            // playerOff false forces the intro to replay on every entry even if it was the last
            // clip set; before the tutorial is cleared, no NPC animation is started here.
            SetMarketNpcAnimation(true, false);
        }
    }

    public override void SetLocalizingStaticLabels()
    {
        // List Title
        Util.SetLocalize(contents.transform, "PointMarketListPlacement/GoodsList/01Frame/00Title/Text", "PointMarketPopupState_PointMarketName", new object[0]);

        // 상품 카테고리 버튼
        Util.SetLocalize(contents.transform, "PointMarketListPlacement/GoodsList/03DailyButton/Text", "PointMarketPopupState_Daily", new object[0]);
        Util.SetLocalize(contents.transform, "PointMarketListPlacement/GoodsList/04WeeklyButton/Text", "PointMarketPopupState_Weekly", new object[0]);
        Util.SetLocalize(contents.transform, "PointMarketListPlacement/GoodsList/05MonthlyButton/Text", "PointMarketPopupState_Monthly", new object[0]);

        // 상품 구매 팝업
        Util.SetLocalize(contents.transform, "Popup01_Info/03Button_Ok/Text", "Common_Close", new object[0]);
    }

    public override void OnExecutePopupState()
    {
        // Turns the play-state GUI, the info UI and the mask back on each time execute runs.
        GameUI.SetActiveGUI_ON_PLAY_STATE(true);
        GameUI.SetVisibleInfoUI(true, false);

        mask.gameObject.SetActive(true);
    }

    public override void OnUpdatePopupState()
    {
        // TIM runs once per update on the list panel whenever the list has been found.
        if (itemList != null)
        {
            itemList.TIM();
        }
    }

    public override void OnLatePopupState()
    {
        // Polls the market timer once per late update; the pending flag keeps this from sending a
        // request every frame while one is outstanding.
        OnGetRefreshListInTimer();
    }

    public override void OnExitPopupState()
    {
        // Hides the timer and clears the pending flag before the list is unset and the mask turned
        // off.
        OffRemainTimer();
        itemList.UnsetItemList();
        mask.gameObject.SetActive(false);

        contents.transform.Find("PointMarketListPlacement").gameObject.SetActive(false);
    }

    /// <summary>
    /// 상점 NPC의 상황에 맞는 말풍선을 불러온다
    /// </summary>
    /// <returns></returns>
    private string GetMarketStateText()
    {
        // Returns a localization key, not text; a value outside the four states gives an empty
        // key.
        switch (this.popupState)
        {
            case MarketState.NEW:
                return "PointMarketPopupState_SpeakNew";

            case MarketState.NEW_LIMITED:
                return "PointMarketPopupState_SpeakNewLimited";

            case MarketState.NORMAL:
                return "PointMarketPopupState_SpeakNormal";

            case MarketState.SOLD_OUT:
                return "PointMarketPopupState_SpeakSoldOut";

            default:
                return string.Empty;
        }
    }

    public void SetMarketTimer(Transform obj)
    {
        // The timer component sits on the passed object itself; calling this before entry is what
        // lets ResetItemList and the tabs find marketTimer, and the two placements stay hidden
        // until OnEnterPopupState shows them.
        marketTimer = obj.gameObject.GetComponent<PointMarketTimer>();
       
        obj.Find("PointMarketListPlacement").gameObject.SetActive(false);
        obj.Find("BubblePlacement").gameObject.SetActive(false);
    }

    private void OnPointListRequestError(ref POINTER_INFO ptr)
    {
        // Only a completed tap closes the market; other pointer events are ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // 포인트 마켓의 경우 결과가 오차가 나므로 닫아버린다.
        itemList.UnsetItemList();
        // The list is unset before the close so no goods from the failed request stay built.
        GameUI.Instance.ClosePointMarketButton();
    }

    /// <summary>
    /// 현재 카테고리의 목록과 남은 시간 표시 갱신.
    /// </summary>
    public void ResetItemList()
    {
        // Rebuilds for the category the list already holds and puts that category's notice text on
        // the timer; the tab highlights are left as they are.
        itemList.SetItemList(contents.transform, itemList.CATEGORY);
        marketTimer.SetShow(true, itemList.CATEGORY, itemList.GetNoticeTimerText());
    }

    public void OnGetMonthlyListInWeeklyMonthly(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // The list is refreshed before the monthly list is built; a tab change only rebuilds
        // locally from the data already held.
        itemList.Refresh();
        itemList.SetItemList(contents.transform, PointMarketUIItemList.Category.MONTHLY);

        selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
        marketTimer.SetShow(true, PointMarketUIItemList.Category.MONTHLY, itemList.GetNoticeTimerText());       
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
    }
    public void OnGetRefreshListInDailyMonthly(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // Same steps as the monthly tab, for DAILY.
        itemList.Refresh();
        itemList.SetItemList(contents.transform, PointMarketUIItemList.Category.DAILY);

        selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
        selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        marketTimer.SetShow(true, PointMarketUIItemList.Category.DAILY, itemList.GetNoticeTimerText()); 

        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);              
    }

    public void OnGetRefreshInTimer()
    {
        // Uses the plain reply handler, which restarts the timer without rewriting its notice
        // text, unlike ReqMarketPointMarketInfoList.
        TWNetResult.SuccessCallbackMethod success = new TWNetResult.SuccessCallbackMethod(OnGetPointMarketInfoList);

        TWNetResult req = TWNetwork.RequestPacket("TWReqMarketPointMarketList");
        req.callback_DealWithResp = success;
        // Set right after the request is queued so the late-update poll stays quiet until the
        // callback clears it.
        this.isListReqeustCoolTime = true;
    }

    /// <summary>
    /// 포인트 자산 갱신.
    /// </summary>
    public void ResetPointAsset()
    {
        SpriteText pointNowCount = contents.transform.Find("PointMarketListPlacement/GoodsList/01Frame/02AssetFrame/HonorPoint/Asset_Value").gameObject.GetComponent<SpriteText>();
        // Shows UserStat.MyStat.HonorPoint in the asset frame using the NUMBER display type; the
        // path is looked up on every call.
        pointNowCount.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, UserStat.MyStat.HonorPoint, 0, 0);
    }

    /// <summary>
    /// 서버에 정보 요청.
    /// </summary>
    public void ReqMarketPointMarketInfoList()
    {
        // The timed path: its callback also rewrites the timer's notice text for the current
        // category before restarting it.
        TWNetResult.SuccessCallbackMethod success = new TWNetResult.SuccessCallbackMethod(OnGetPointMarketInfoListInTimer);

        TWNetResult req = TWNetwork.RequestPacket("TWReqMarketPointMarketList");
        req.callback_DealWithResp = success;
        this.isListReqeustCoolTime = true;
    }

    /// <summary>
    /// 시간 업데이트 시작.
    /// </summary>
    public void StartRemainTimer()
    {
        // 남은 시간이라면.
        if (marketTimer != null)
        {
            // Without a timer nothing is started, but the pending flag is still cleared.
            marketTimer.StartRemainTimer();
        }
        isListReqeustCoolTime = false;
    }

    /// <summary>
    /// 남은 시간 멈추기.
    /// </summary>
    public void OffRemainTimer()
    {
        marketTimer.SetShow(false);        
        isListReqeustCoolTime = false;
    }

    /// <summary>
    /// 포인트 상점의 타이머를 반환하는 함수
    /// </summary>
    /// <returns>PointMarketTimer</returns>
    public PointMarketTimer GetPointMarketTimer()
    {
        // When marketTimer is null, StartRemainTimer only clears the pending flag, so the caller
        // gets null back.
        if (marketTimer == null)
        {
            StartRemainTimer();
        }

        return marketTimer;
    }

    public void OnGetRefreshListInTimer()
    {
        // Until SetMarketTimer has run, the poll does nothing.
        if (marketTimer == null)
        {
            return;
        }

        // 갱신해야한다면.
        if (isListReqeustCoolTime == false)
        {
            // Trace: frame 1, flag false and CheckRefresh true, so a request goes out and the flag
            // turns true; later frames skip CheckRefresh entirely; the reply clears the flag and
            // polling resumes.
            bool isPopupMarketUpdate = marketTimer.CheckRefresh();
            if (isPopupMarketUpdate == true)
            {
                ReqMarketPointMarketInfoList();
            }
        }
    }

    /// <summary>
    /// 주간 상품 목록 보기.
    /// </summary>
    public void OnGetRefreshListInWeeklyMonthly(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // Same steps as the monthly tab, for WEEKLY.
        itemList.Refresh();
        itemList.SetItemList(contents.transform, PointMarketUIItemList.Category.WEEKLY);

        selectDailyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        selectWeeklyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
        selectMonthlyPointItem.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(.5f, .5f, .5f, .5f);
        marketTimer.SetShow(true, PointMarketUIItemList.Category.WEEKLY, itemList.GetNoticeTimerText());                
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
    }

    /// <summary>
    /// Sets the point market anim.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    /// <param name="playerOff">true이면 이미 같은 클립이 설정된 경우 다시 재생하지 않는다. default true</param>
    public void SetMarketNpcAnimation(bool active, bool playerOff = true)
    {
        // Both components are found in OnEnterPopupState, so calls made before entry do nothing.
        if (marketNpcAnimation == null || marketNpcBubbleAnimation == null)
        {
            return;
        }

        // 애니메이션 시작
        if (active)
        {
            // 이미 재생되고있다면.
            if (playerOff == true)
            {
                // With playerOff true the call returns when the NPC clip is already
                // PointMarketNpc; that name stays set after the first run, so only playerOff false
                // replays the intro.
                if (marketNpcAnimation.clip.name == "PointMarketNpc")
                {
                    return;
                }
            }

            marketNpcAnimation.clip = marketNpcAnimation.GetClip("PointMarketNpc");
            marketNpcBubbleAnimation.clip = marketNpcBubbleAnimation.GetClip("BubbleTalk");

            // PlayQueued in its default mode waits for the clips now playing to finish, so the
            // intro runs first and the idle clip follows it.
            AnimationState state = marketNpcAnimation.PlayQueued("PointMarketNpc");
            AnimationState state2 = marketNpcAnimation.PlayQueued("PointMarketNpc_Idle_default");
        }
        else
        {
            // 이미 재생되고있다면.
            if (playerOff == true)
            {
                if (marketNpcAnimation.clip.name == "PointMarketNpc_Off")
                {
                    return;
                }
            }

            marketNpcAnimation.clip = marketNpcAnimation.GetClip("PointMarketNpc_Off");
            marketNpcBubbleAnimation.clip = marketNpcBubbleAnimation.GetClip("BubbleTalk_Off");

            // Play on the default clip just set stops the other clips on its layer, so the off
            // clip replaces the intro or idle at once.
            marketNpcAnimation.Play();
        }

        // The bubble plays whichever clip the branch set, BubbleTalk or BubbleTalk_Off.
        marketNpcBubbleAnimation.Play();
    }

    private void OnGetPointMarketInfoList(TWNetResult result)
    {
        // A failed reply leaves the list as it was but still clears the pending flag, so the next
        // timer refresh can try again.
        if (result.ReceivedPacketSucceeded == true)
        {
            itemList.Refresh();
            itemList.SetItemList(contents.transform, itemList.CATEGORY);
            if (marketTimer != null)
            {
                marketTimer.StartRemainTimer();
            }
        }

        isListReqeustCoolTime = false;
    }

    private void OnGetPointMarketInfoListInTimer(TWNetResult result)
    {
        if (result.ReceivedPacketSucceeded == true)
        {
            itemList.Refresh();
            itemList.SetItemList(contents.transform, itemList.CATEGORY);
            if (marketTimer != null)
            {
                // Unlike OnGetPointMarketInfoList, this shows the timer with the current
                // category's notice text before restarting it.
                marketTimer.SetShow(true, itemList.CATEGORY, itemList.GetNoticeTimerText());
                marketTimer.StartRemainTimer();
            }

        }

        isListReqeustCoolTime = false;
    }
}
