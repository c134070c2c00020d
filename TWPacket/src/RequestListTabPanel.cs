/*
 * Shows the friend requests the player has received in the social popup's request tab, two per row
 * in the parent popup's shared scroll list. On open it either asks TWSocial for the invited
 * friends, whose callback copies them into resultFriendList and redraws, or redraws straight from
 * the list it already holds. Accepting or rejecting one entry updates TWSocial, drops the entry
 * from the local list and redraws. The delete-all button clears all requests through a TWSocial
 * call whose callback empties the list. Each redraw first returns the previous row containers to
 * the popup's pool.
 */
using System.Collections.Generic;

public class RequestListTabPanel : AbstractTabPanel
{
    /// <summary>
    /// Local copy of the requests on screen. OnNetworkCallback fills it from TWSocial, accept,
    /// reject and clear trim it, and destroy sets it to null.
    /// </summary>
    List <Friend> resultFriendList;

    UIScrollList ScrollList
    {
        get
        {
            // The `as` cast gives null when the parent popup is not a SocialPopupState, and then
            // this getter throws.
            return (this.parentPopup as SocialPopupState).scrollList;
        }
    }

    public override void init(PopupState parent)
    {
        base.init(parent);

        this.resultFriendList = new List <Friend> ();

        {
            // The delete-all button is found by its path under this panel. destroy removes the
            // delegate through the same path, so the two paths must stay the same.
            UIButton button = this.transform.Find("02Botton/Button_Delete").GetComponent<UIButton>();
            button.SetInputDelegate(this.OnAllClearButton);
        }
    }

    public override void SetUIText()
    {
        Util.SetLocalize(this.transform, "02Botton/Button_Delete_Text", "RequestListTabPanel_DeleteAll", new object[0]);
        Util.SetLocalize(this.transform, "02Botton/Tip_TEXT", "RequestListTabPanel_GuideRegisterFriend", new object[0]);
    }

    public override void destroy()
    {
        {
            UIButton button = this.transform.Find("02Botton/Button_Delete").GetComponent<UIButton>();
            button.RemoveInputDelegate(this.OnAllClearButton);
        }

        if (this.resultFriendList != null)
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

        // When a refresh is flagged, the list is fetched again and update runs from
        // OnNetworkCallback. Otherwise the cached list is redrawn at once. The flag is cleared as
        // soon as the request is sent, before the reply arrives.
        if (this.bNeedRefresh)
        {
            {
                TWSocial.GetInvitedFriend(this.OnNetworkCallback);
            }

            this.bNeedRefresh = false;
        }
        else
        {
            this.update();
        }
    }

    public override void update()
    {
        // Containers from the last draw go back to the pool before rows are taken again, so a
        // redraw does not stack new rows under the old ones.
        SocialPopupState.ReleaseItemContainer();

        const int COLUMN = 2;

        // Row count is the request count divided by two, rounded up. For example, 5 requests give
        // (5 + 1) / 2 = 3 rows, and no requests give no rows.
        for (int i = 0; i < (this.resultFriendList.Count + COLUMN - 1) / COLUMN; i++)
        {
            UIListItemContainer item = SocialPopupState.UseItemContainer();

            {
                for (int j = 0; j < 2; j++)
                {
                    // Each row has two children named "1" and "2". Entry index i*2+j puts row 2,
                    // slot j = 1 at entry 5.
                    FriendListItemContainer containerItem = item.transform.Find((j + 1).ToString()).GetComponent<FriendListItemContainer>();
                    containerItem.init((int)FriendListItemContainer.ContainerType.REQUEST);

                    if ((i * 2 + j) < this.resultFriendList.Count)
                    {
                        containerItem.update(this.resultFriendList[(i * 2 + j)]);
                    }
                    else
                    {
                        // A slot past the end of the list, such as the second slot of the last row
                        // when the count is odd, is given null instead of an entry.
                        containerItem.update(null);
                    }
                }
            }

            item.ScanChildren();
            item.UpdateCamera();

            this.ScrollList.AddItem(item);
        }

        this.ScrollList.UpdateCamera();

        SocialPopupState state = this.parentPopup as SocialPopupState;

        SocialPopupState.SetEmptyText();

        // The mark uses TWSocial.invitedFriendCount, not the length of the local list.
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.FriendRequest,TWSocial.invitedFriendCount);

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

        SocialPopupState.ReleaseItemContainer();
    }

    void OnAllClearButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // With an empty list, a toast is shown and no clear request is sent.
        if (this.resultFriendList.Count == 0)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_RequestEmpty");
            return;
        }

        TWSocial.ClearInvitedFriend(OnClearCallback);
    }

    public void OnNetworkCallback(System.Object param)
    {
        // A reply that arrives after the player has switched tabs is dropped, so it does not draw
        // over another tab's rows. The old list is kept.
        if ((this.parentPopup as SocialPopupState).getPanelType() != SocialPopupState.TAB_PANEL_TYPE.REQUESTLIST)
        {
            return;
        }

        this.resultFriendList.Clear();

        for (int i = 0; i < TWSocial.invitedFriendCount; i++)
        {
            resultFriendList.Add(TWSocial.GetInvitedFriend(i));
        }

        this.update();
    }

    public void OnAccept(Friend data)
    {
        if (data == null)
        {
            GameUI.ToastPopupMessegeWithTextID("RequestListTabPanel_FailedFriendAccept");
            return;
        }

        // The order is toast, then chat notice, then the TWSocial accept and removal, then the
        // local removal and redraw.
        GameUI.ToastPopupMessageFromDynamic(LocalizedText.GetText("RequestListTabPanel_AcceptFriend", data.nickname));

        //채팅쪽 알림
        {
            TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();

            // The accepted user is told through chat by id, but only when the chat UI component is
            // found.
            if (chatUI != null)
            {
                List<long> userGlobalPcIdList = new List<long>();

                userGlobalPcIdList.Add(data.id);

                chatUI.SendSocialNotify(
                    userGlobalPcIdList.ToArray(),
                    TWChatUI.ChatType.ACCEPT_FRIEND
                    );
            }
        }
        // The request is accepted on TWSocial and taken off its invited list before the entry is
        // removed locally.
        TWSocial.AcceptFriend(data);
        TWSocial.RemoveInvitedFriend(data);
        bool ret = this.resultFriendList.Remove(data);

        this.update();


        //프렌드리스트에도 추가시켜준다
        TWSocial.Instance.GetFriendList(null);
    }

    /// <summary>
    /// Rejecting removes the entry from TWSocial's invited list and deletes the friend there, then
    /// drops the local entry and redraws. Null data only shows the failure toast.
    /// </summary>
    public void OnDelete(Friend data)
    {
        if (data == null)
        {
            GameUI.ToastPopupMessegeWithTextID("RequestListTabPanel_FailedFriendReject");
            return;
        }

        GameUI.ToastPopupMessegeWithTextID("RequestListTabPanel_RejectRequest");
        TWSocial.RemoveInvitedFriend(data);
        TWSocial.DeleteFriend(data);

        bool ret = this.resultFriendList.Remove(data);

        this.update();
    }

    /// <summary>
    /// Runs once the clear request has answered. The local list is emptied and redrawn, and the
    /// redraw also resets the mark from invitedFriendCount.
    /// </summary>
    void OnClearCallback(System.Object param)
    {
        GameUI.ToastPopupMessegeWithTextID("RequestListTabPanel_ClearRequest");
        TWSocial.ClearInvitedFriend();
        TWSocial.ClearInvitedFriend(null);

        this.resultFriendList.Clear();

        this.update();
    }
}
