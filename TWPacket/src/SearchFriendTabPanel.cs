/*
 * Lists users the player can send a friend request to, two per row in the parent social popup's
 * shared scroll list, with one or more special info entries put at the head of the list. Each
 * opening, and each tap on the invite button, sends TWReqFriendRecommendListNormal. Its reply,
 * handled by OnNetworkCallback, copies TWSocial's can-friend list, redraws, and starts a repeating
 * "UpdateTimer" invoke once. hide stops that invoke and empties the list, so the next opening
 * starts from a fresh reply. Sending a request removes the user from the list and flags the
 * invited-list tab to fetch again.
 */
using System.Collections.Generic;

public partial class SearchFriendTabPanel : AbstractTabPanel
{
    /// <summary>
    /// Holds the recommended users plus the special entries that update inserts at indexes 0 and 1.
    /// hide empties it and destroy sets it to null.
    /// </summary>
    List<Friend> resultFriendList;
    SpriteText timeText;

    /// <summary>
    /// Keeps InvokeRepeating from starting a second timer when several replies arrive. hide clears
    /// it together with CancelInvoke.
    /// </summary>
    bool bRunningTimer;

    UIScrollList ScrollList
    {
        get
        {
            return (this.parentPopup as SocialPopupState).scrollList;
        }
    }

    public override void init(PopupState parent)
    {
        base.init(parent);

        this.resultFriendList = new List<Friend>();

        {
            UIButton button = this.transform.Find("03Invite_Button/01Button/Button_Push").GetComponent<UIButton>();
            button.SetInputDelegate(this.OnFriendAtGame);

            // timeText is the invite button's label. SetUIText localizes the same label path.
            this.timeText = button.transform.Find("Text_Button").GetComponent<SpriteText>();
        }
    }

    public override void SetUIText()
    {
        Util.SetLocalize(this.transform, "02Botton/Tip_TEXT", "SearchFriendTabPanel_AddSocialFriend", new object[0]);
        Util.SetLocalize(this.transform, "03Invite_Button/01Button/Button_Push/Text_Button", "SearchFriendTabPanel_FacebookFriend", new object[0]);
    }

    public override void destroy()
    {
        {
            UIButton button = this.transform.Find("03Invite_Button/01Button/Button_Push").GetComponent<UIButton>();
            button.RemoveInputDelegate(this.OnFriendAtGame);

            this.timeText = null;
        }

        if(this.resultFriendList != null)
        {
            this.resultFriendList.Clear();
            this.resultFriendList = null;
        }

        base.destroy();
    }

    public override void open()
    {
        base.open();

        (this.parentPopup as SocialPopupState).ResetScrollPosition();

        // hide() emptied the list: each opening asks for the users to befriend again.
        TWNetwork.RequestPacket("TWReqFriendRecommendListNormal").callback_DealWithResp = this.OnNetworkCallback;
    }

    public override void update()
    {
        // Returns when destroy has already set the list to null.
        if (this.resultFriendList == null)
        {
            return;
        }

        SocialPopupState.ReleaseItemContainer();

        // Korean servers get a single info entry at the head. Other servers get an info entry at
        // index 0 and event entries at index 1.
        if(TWServerManager.IsKorea)
        {
            Friend infoFriend = new Friend();
            infoFriend.MakeVirtualFriendList();
            infoFriend.id = SocialPopupState.CMD_KOREA_INFO;

            // The entry is inserted only when the list is empty or its head is not already the
            // info entry, so redraws after a request do not add it twice.
            if(this.resultFriendList.Count < 1 
                || this.resultFriendList[0].id != SocialPopupState.CMD_KOREA_INFO)
            {
                this.resultFriendList.Insert(0,infoFriend);
            }
        }
        else
        {
                 
            // Pass i = 0 handles the info entry at index 0. Each later pass inserts an event entry
            // at index 1, unless the list is at least SPECIAL_FRIEND_LEN long and index 1 already
            // holds one.
            for (int i = 0; i < SocialPopupState.SPECIAL_FRIEND_LEN; i++)
            {
                Friend infoFriend = new Friend();
                infoFriend.MakeVirtualFriendList();

                if(i == 0)
                {
                    infoFriend.id = SocialPopupState.CMD_KOREA_INFO;

                    // The info entry goes in at the head when the list is shorter than
                    // SPECIAL_FRIEND_LEN or its head is not already the info entry.
                    if(this.resultFriendList.Count < SocialPopupState.SPECIAL_FRIEND_LEN
                        || this.resultFriendList[0].id != SocialPopupState.CMD_KOREA_INFO)
                    {
                        this.resultFriendList.Insert(0,infoFriend);
                    }
                }
                else
                {
                    infoFriend.id = SocialPopupState.CMD_REKO_EVENT;

                    if(this.resultFriendList.Count < SocialPopupState.SPECIAL_FRIEND_LEN)
                    {
                        this.resultFriendList.Insert(1,infoFriend);
                    }
                    else
                    {
                        // When the list is full length and index 1 already holds the event entry,
                        // the pass is skipped, so a redraw keeps a single copy.
                        if(this.resultFriendList[1].id == SocialPopupState.CMD_REKO_EVENT)
                        {
                            continue;
                        }
                    
                        this.resultFriendList.Insert(1,infoFriend);
                    }
                }
            }        
        }

        const int COLUMN = 2;

        // Row count is the entry count divided by two, rounded up. For example, 3 entries give 2
        // rows, and the last slot gets null.
        for (int i = 0; i < (this.resultFriendList.Count + COLUMN - 1) / COLUMN; i++)
        {
            UIListItemContainer item = SocialPopupState.UseItemContainer();

            {
                for (int j = 0; j < 2; j++)
                {
                    FriendListItemContainer containerItem = item.transform.Find((j + 1).ToString()).GetComponent<FriendListItemContainer>();

                    // Every slot is first set up as a search slot. Special entries are then set up
                    // again with their own type and get no update call, while real users are
                    // filled with their data.
                    containerItem.init((int)FriendListItemContainer.ContainerType.SEARCH);

                    if ((i * 2 + j) < this.resultFriendList.Count)
                    {
                        Friend data = resultFriendList[(i * 2 + j)];
                        if (data.id == SocialPopupState.CMD_KOREA_INFO)
                        {
                            containerItem.init((int)FriendListItemContainer.ContainerType.KOREA_INFO);
                        }
                        else if (data.id == SocialPopupState.CMD_REKO_EVENT)
                        {
                            containerItem.init((int)FriendListItemContainer.ContainerType.REKO_EVENT);
                        }
                        else
                        {
                            containerItem.update(data);
                        }
                    }
                    else
                    {
                        containerItem.update(null);
                    }
                }
            }

            item.ScanChildren();
            item.UpdateCamera();

            this.ScrollList.AddItem(item);
        }

        this.ScrollList.UpdateCamera();

        // Auto-close is turned on only while no message popup is the current sub state.
        if (!(Game.SubGameStateOBJECT is MessagePopupState))
        {
            this.parentPopup.ActiveAutoClose();
        }

        SocialPopupState.ClearScrollListItem();
    }

    public override void hide()
    {
        base.hide();

        // Stopping the timer and clearing the flag lets the next reply start the timer again.
        // Emptying the list makes the next opening draw from fresh data.
        this.CancelInvoke("UpdateTimer");

        this.bRunningTimer = false;

        this.resultFriendList.Clear();

        SocialPopupState.ReleaseItemContainer();
    }

    public void OnNetworkCallback(System.Object param)
    {
        // A reply that arrives after the player has switched tabs is dropped and the list is left
        // as it was.
        if ((this.parentPopup as SocialPopupState).getPanelType() != SocialPopupState.TAB_PANEL_TYPE.SEARCHFRIEND)
        {
            return;
        }

        this.resultFriendList.Clear();

        // The list is refilled from TWSocial alone. update inserts the special entries again on
        // top of it.
        for (int i = 0; i < TWSocial.canFriendCount; i++)
        {
            Friend friend = TWSocial.GetCanFriend(i);
            this.resultFriendList.Add(friend);
        }

        this.update();

        if (!this.bRunningTimer)
        {
            this.bRunningTimer = true;
            // Calls UpdateTimer now and then once every second until hide cancels it.
            this.InvokeRepeating("UpdateTimer", 0.0f, 1.0f);
        }
    }

    public void OnRequested(Friend data)
    {
        if(data == null)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_FailedFriendRequest");
            return ;
        }

        GameUI.ToastPopupMessegeWithTextID("Common_FriendRequestComplete");

        //채팅쪽 알림
        {
            TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();

            if (chatUI != null)
            {
                List<long> userGlobalPcIdList = new List<long>();

                userGlobalPcIdList.Add(data.id);

                chatUI.SendSocialNotify(
                    userGlobalPcIdList.ToArray(),
                    TWChatUI.ChatType.Invite
                    );
            }
        }

        // The request is recorded on TWSocial before the user is removed locally and the list
        // redrawn.
        TWSocial.SocialPlus(data);
        bool bRemove = this.resultFriendList.Remove(data);

        this.update();

        // The invited-list tab only gets a flag here. It fetches again the next time it opens.
        InvitedListTabPanel item = (this.parentPopup as SocialPopupState).getTabPanel(SocialPopupState.TAB_PANEL_TYPE.INVITED_LIST) as InvitedListTabPanel;
        item.bNeedRefresh = true;
    }

    /// <summary>
    /// Asks the server for users to befriend in the game; the answer fills the list through
    /// OnNetworkCallback.
    /// </summary>
    public void OnFriendAtGame(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Click", false);
        // The reply is passed to OnNetworkCallback, which ignores it unless the search tab is
        // still showing.
        TWNetwork.RequestPacket("TWReqFriendRecommendListNormal").callback_DealWithResp = delegate(TWNetResult result)
        {
            this.OnNetworkCallback(result);
        };
    }
}
