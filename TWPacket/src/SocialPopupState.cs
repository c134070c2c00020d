/*
 * Drives the friend menu: four tab panels share one scroll list, and radio buttons switch between
 * them. __n4bf5122f344554c53bde2ebb builds the buttons, NEW flags, count text, panel components
 * and row prefab once, initialises each panel, then opens a starting tab.
 * UpdateFriendListScrollList hides the old panel and opens the new one through a one-based index
 * kept in nTabPanelIndex. Static helpers find the live object through Game.GetSubGSO and recycle
 * two-cell list rows through a "SocialListItemPool" child. __ne52d9c508c502347344d8c07 hides and
 * destroys the panels and nulls the list, so the next opening builds them again.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class SocialPopupState 
    :   PopupState
{
    /// <summary>
    /// The values 1 to 4 equal nTabPanelIndex, and value minus one indexes TabPanelList and
    /// radioBtnList.
    /// </summary>
    public enum TAB_PANEL_TYPE
	{
		FRIENDLIST		= 1,
		SEARCHFRIEND	= 2,
		REQUESTLIST		= 3,
		INVITED_LIST	= 4
	}

    /// <summary>
    /// A value of 0 means no tab is open; otherwise it is one-based. getCurrentPanel needs it to be
    /// at least 1.
    /// </summary>
    private int nTabPanelIndex;

    /// <summary>
    /// The order must match TAB_PANEL_TYPE, because getTabPanel and UpdateFriendListScrollList
    /// index it as type minus one.
    /// </summary>
    private List<AbstractTabPanel> TabPanelList;

    /// <summary>
    /// The number of friend cells placed side by side in each scroll-list row built by
    /// instanceItemContainer.
    /// </summary>
    public const int ITEMCONTAINER_MAX_COLUMN = 2;

    // Ids of the virtual rows the search tab puts in front of the results (no user has an id below 0):
    // the info row, then the event row, SPECIAL_FRIEND_LEN rows in all.
    public const long CMD_KOREA_INFO = -1;
    public const long CMD_REKO_EVENT = -2;
    public const int SPECIAL_FRIEND_LEN = 2;

    public UIScrollList scrollList;

    private List<UIRadioBtn> radioBtnList;

    private MeshRenderer requestNew;
    private MeshRenderer invitedNew;

    private GameObject FriendListItemContainer;

    /// <summary>
    /// The fixed size given to every row, because rows are marked staticItemSize.
    /// </summary>
    private static Vector2 FriendListItemContainerSize = 
        new Vector2(676f, 165f);

    private SpriteText currentFriendCountText;

    public override void __n4bf5122f344554c53bde2ebb()
    {
        // Common
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);

        // Built once an opening: when the friend menu comes back to the top (a confirm closed),
        // Game starts it again, and the open tab stays, so the outcome of a request reaches it.
        if (TabPanelList != null)
            return;

        // The loop takes TopButton01 to TopButton04 in order, so radioBtnList[i - 1] is the button
        // for tab i.
        radioBtnList = new List<UIRadioBtn>();
        for(int i = 1; i <= 4; ++i)
        {
            var radioBtn = contents.transform.Find("SocialUI/01Top/TopButton0" + i).GetComponent<UIRadioBtn>();
            radioBtn.SetInputDelegate (CallTopButton);
            radioBtnList.Add(radioBtn);
        }

        var BackBtn = contents.transform.Find("SocialUI/01Top/Close Button").GetComponent<UIBtnChangePanel>();
        BackBtn.SetInputDelegate(OnClick_Back);

        // The request flag sits on TopButton01 and the invited flag on TopButton03; SetAlarmFlag
        // toggles them.
        requestNew = contents.transform.Find("SocialUI/01Top/TopButton01/Flag_NEW").GetComponent<MeshRenderer>();
        invitedNew = contents.transform.Find("SocialUI/01Top/TopButton03/Flag_NEW").GetComponent<MeshRenderer>();
        currentFriendCountText = contents.transform.Find("SocialUI/01Top/001Friend/Text_Number").GetComponent<SpriteText>();

        TabPanelList = new List<AbstractTabPanel>();

        // An existing component is reused, otherwise one is added, so a repeated build never
        // stacks duplicate panels on the same object. The add order here fixes the tab order.
        if(contents.transform.Find("SocialUI/03Middle_FriendGame").GetComponent<FriendListTabPanel>() == null)
            TabPanelList.Add(contents.transform.Find("SocialUI/03Middle_FriendGame").gameObject.AddComponent<FriendListTabPanel>());
        else
             TabPanelList.Add(contents.transform.Find("SocialUI/03Middle_FriendGame").GetComponent<FriendListTabPanel>());     

        if(contents.transform.Find("SocialUI/04Middle_LookFriend").GetComponent<SearchFriendTabPanel>() == null)
            TabPanelList.Add(contents.transform.Find("SocialUI/04Middle_LookFriend").gameObject.AddComponent<SearchFriendTabPanel>());
        else
             TabPanelList.Add(contents.transform.Find("SocialUI/04Middle_LookFriend").GetComponent<SearchFriendTabPanel>());     

        if(contents.transform.Find("SocialUI/05Middle_Request").GetComponent<RequestListTabPanel>() == null)
            TabPanelList.Add(contents.transform.Find("SocialUI/05Middle_Request").gameObject.AddComponent<RequestListTabPanel>());
        else
             TabPanelList.Add(contents.transform.Find("SocialUI/05Middle_Request").GetComponent<RequestListTabPanel>());     
    
        if(contents.transform.Find("SocialUI/06Middle_RequestSend").GetComponent<InvitedListTabPanel>() == null)
            TabPanelList.Add(contents.transform.Find("SocialUI/06Middle_RequestSend").gameObject.AddComponent<InvitedListTabPanel>());
        else
             TabPanelList.Add(contents.transform.Find("SocialUI/06Middle_RequestSend").GetComponent<InvitedListTabPanel>());     

        // The prefab is loaded once here and cloned for each cell by instanceItemContainer.
        FriendListItemContainer = (GameObject)Game.contents.Load("Prefabs/ListItems/FriendListItemContainer", typeof(GameObject));

        scrollList = contents.transform.Find("SocialUI/02ScrollList").GetComponent<UIScrollList>();
        {
            // The empty notice starts hidden; SetEmptyText shows it only when the list has no
            // rows.
            var EmptyText = scrollList.transform.Find("Empty_TEXT").gameObject;
            EmptyText.SetActive(false);
        }

        foreach(var p in TabPanelList)
        {
            // Every panel gets this state object before any tab is opened.
            p.init(this);
        }

        // The parameterless overload opens the starting tab chosen by calcTabType.
        CallTopButton();

	}

    public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "SocialUI/01Top/TopButton01/Text", "SocialPopupState_GameFriend", new object[0]);
		Util.SetLocalize(contents.transform, "SocialUI/01Top/TopButton02/Text", "SocialPopupState_FindFriend", new object[0]);
		Util.SetLocalize(contents.transform, "SocialUI/01Top/TopButton03/Text", "SocialPopupState_ReceivedRequest", new object[0]);
		Util.SetLocalize(contents.transform, "SocialUI/01Top/TopButton04/Text", "SocialPopupState_InvitedRequest", new object[0]);

		Util.SetLocalize(contents.transform, "SocialUI/02ScrollList/Empty_TEXT", "SocialPopupState_ListIsEmpty", new object[0]);

		Util.SetLocalize(contents.transform, "Title/Title/01Title/Text", "Common_Friend", new object[0]);
	}

    /// <summary>
    /// Repeats the two GameUI calls made at the start of __n4bf5122f344554c53bde2ebb.
    /// </summary>
    public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        // Common
        getCurrentPanel().hide();

        foreach(var p in TabPanelList)
        {
            p.destroy();
        }
        // Setting the list to null is what lets the next __n4bf5122f344554c53bde2ebb pass its null
        // check and rebuild.
        TabPanelList = null;
    }

    /// 탭 버튼 누르면
    public void CallTopButton()
    {
        // Every panel is marked for refresh, so whichever tab opens next reloads its data.
        foreach(var panel in TabPanelList) panel.bNeedRefresh = true;

        // Resetting to 0 keeps UpdateFriendListScrollList from returning early on an equal index
        // and from hiding a panel, since no tab counts as open.
        nTabPanelIndex = 0;
        UpdateFriendListScrollList(calcTabType());

        // The explain popup appears once: the tutorial is marked cleared before it opens.
        if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.FriendMenu))
        {
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.FriendMenu, null);
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_FRIEND_MENU);
        }
    }

    public void SetAlarmFlag()
    {
        requestNew.enabled = TWSocial.Instance.RequestListNewCount > 0;
        invitedNew.enabled = TWSocial.Instance.InvitedListNewCount > 0;
    }

    /// <summary>
    /// Returns 1 unless the invited count is positive while the request count is not, which gives
    /// 3. These are the tabs whose buttons carry the two NEW flags.
    /// </summary>
    public int calcTabType()
    {
        if(TWSocial.Instance.RequestListNewCount > 0) return 1;
        if(TWSocial.Instance.InvitedListNewCount > 0) return 3;

        return 1;
    }

    public void SetFriendCount()
    {
	    // The localized format receives two arguments: the current friend count, then the slot
	    // limit.
	    Util.SetLocalize( currentFriendCountText
                     , "SocialPopupState_FriendCount"
                     , new object[]{TWSocial.friendsCount.ToString()
                                   ,TWSocial.friendSlotsLimit.ToString()}
                    );
    }

    public void UpdateFriendListScrollList(int type)
    {
        // Reopening the tab that is already open does nothing.
        if(nTabPanelIndex == type) return;

        // Types 0 and above 4 are ignored, which keeps the minus-one indexing inside the four
        // lists.
        if(type == 0 || type > 4) return;

        // Example: going from tab 1 to tab 3 hides TabPanelList[0], checks radioBtnList[2] and
        // opens TabPanelList[2].
        if(nTabPanelIndex > 0) TabPanelList[nTabPanelIndex - 1].hide();

        nTabPanelIndex = type;

        radioBtnList[nTabPanelIndex - 1].Value = true;

        TabPanelList[nTabPanelIndex - 1].open();
    }

    public AbstractTabPanel getCurrentPanel()
    {
        return TabPanelList[nTabPanelIndex - 1];
    }

    public AbstractTabPanel getTabPanel(TAB_PANEL_TYPE type)
    {
        return TabPanelList[(int)type - 1];
    }

    /// <summary>
    /// After a friend list was refilled: the shared list scrolls by touch only when its rows do not
    /// all fit.
    /// </summary>
    public static void SetScrollTouchOfUnvailableToBarony()
    {
        // Does nothing unless the friend menu's sub-state is on the stack.
        if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI))
            return;
        SocialPopupState social = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        if (social.scrollList != null)
            social.scrollList.touchScroll = social.scrollList.IsListScroll();
    }

    // Brings the shared list back to its top when a tab opens.
    public void ResetScrollPosition()
    {
        scrollList.ScrollPosition = 0f;
    }

    // Redraws the open tab, e.g. after a friend was removed from it.
    public void RefreshCurrentTabPanel()
    {
        getCurrentPanel().update();
    }

    public TAB_PANEL_TYPE getPanelType()
    {
        return (TAB_PANEL_TYPE)nTabPanelIndex;
    }

    private void CallTopButton(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        var radioButton = ptr.targetObj as UIRadioBtn;
        // The button names are "TopButton0" plus a digit, and "TopButton" is nine characters long.
        // Substring(9) of "TopButton03" is "03", which parses to 3.
        UpdateFriendListScrollList(int.Parse(radioButton.name.Substring(9)));
    }

    private void OnClick_Back(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // The pending search target is cleared before leaving the menu.
        TWSocial.Instance.SearchFriendForRequest = null;
        Game.PopSubGameState(false);
    }

    private static GameObject instanceItemContainer()
    {
        var sps = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        var container = new GameObject("SocialListItemContainer");

        var itemContainer = container.AddComponent<UIListItemContainer>();

        // Each row holds ITEMCONTAINER_MAX_COLUMN cells named "1" and "2". Cell i sits at x = i *
        // (buttonWidth + 10), so with a width of 300 the second cell is at 310, at z -1.
        for(int i = 0; i < ITEMCONTAINER_MAX_COLUMN; ++i)
        {
            var cell = (GameObject)UnityEngine.Object.Instantiate(sps.FriendListItemContainer);
            var listItem = cell.GetComponent<FriendListItemContainer>();
            listItem.ParentContainer = itemContainer;
            listItem.ParentList = sps.scrollList;
            var buttonWidth = listItem.transform.Find("FriendButton").GetComponent<PackedSprite> ().width;
            cell.transform.parent = container.transform;

            cell.transform.localPosition = new Vector3(i * (buttonWidth + 10f), 0, -1);
            cell.name = (i + 1).ToString();
        }

        itemContainer.staticItemSize = true;
        itemContainer.itemSize = FriendListItemContainerSize;

        // The whole new row, including inactive children, is moved to the popup's layer.
        var transfomList = container.GetComponentsInChildren<Transform>(true);
		container.layer = sps.contents.layer;
		foreach( var t in transfomList)
		{
			t.gameObject.layer = sps.contents.layer;
		}

        return container;
    }

    /// 쓰고 있지 않는 아이템 컨테이너를 돌린다.
    public static UIListItemContainer UseItemContainer()
    {
        GameObject container = null;
        var socialpopup = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        var UIpool = socialpopup.contents.transform.Find("SocialListItemPool");
        
        // A parked row is taken first and reactivated; a new row is built only when the pool is
        // empty.
        if(UIpool.childCount > 0)
        {
            container = UIpool.GetChild(0).gameObject;
            container.SetActive(true);
        }
        else
        {
            // 컨테이너를 만든다.
            container = instanceItemContainer();

        }

        var listItemContainer = container.GetComponent<UIListItemContainer>();

        return listItemContainer;
    }

    public static void ReleaseItemContainer()
    {
        var sps = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        var UIpool = sps.contents.transform.Find("SocialListItemPool");

        // The loop walks backward so each removal leaves the indices still to be visited
        // unchanged.
        for(int a = sps.scrollList.Count - 1; a >= 0; a--)
        {
            var c = sps.scrollList.GetItem(a) as UIListItemContainer;
            sps.scrollList.RemoveItem(c, false);
            // The row keeps its cells for reuse: it is moved back into the pool,
            // put on the modeless layer and deactivated for reuse.
            c.transform.parent = UIpool;
            c.gameObject.layer = Game.modelessLayer;
            c.gameObject.SetActive(false);
        }
    }

    /// 풀에 남은(쓰이지 않는) 아이템 컨테이너를 지운다.
    public static void ClearScrollListItem()
    {
        var sps = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        // This only destroys rows parked in the pool; rows still in the scroll list are untouched.
        Util.DestroyAllChildren(sps.contents.transform.Find("SocialListItemPool").gameObject);
    }

    public static void SetEmptyText()
    {
        var sps = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        GameObject EmptyText = sps.scrollList.transform.Find("Empty_TEXT").gameObject;
        // The empty notice is visible exactly when the list has zero rows.
        EmptyText.SetActive(sps.scrollList.Count == 0);
    }
}
