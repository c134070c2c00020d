/*
 * Shows pending friend invitations as rows of two in the social popup's shared scroll list. Unlike
 * the friend tab, it keeps its own snapshot in resultFriendList. OnNetworkCallback copies the
 * invitations from TWSocial into that snapshot, and update only draws the snapshot. Rejecting one
 * invitation, or clearing all after the server answers, edits both TWSocial and the snapshot
 * before redrawing. init must run first, since it creates the list.
 */
using System;
using System.Security;
using System.Collections.Generic;
using UnityEngine;

public class InvitedListTabPanel : AbstractTabPanel
{
	private UIScrollList ScrollList
	{
		get { return (parentPopup as SocialPopupState).scrollList; }
	}

	private List<Friend> resultFriendList = null;

	public override void init(PopupState parent)
	{
		base.init(parent);

		// Created here and dropped in destroy; update and the handlers rely on it being non-null
		// between those two calls.
		this.resultFriendList = new List<Friend>();

		// Delete
		UIButton button_delet = this.transform.Find("02Botton/Button_Delete").GetComponent<UIButton>();
		button_delet.SetInputDelegate(this.OnAllClearButton);
	}

	public override void SetUIText()
	{
		Util.SetLocalize(this.transform, "02Botton/Button_Delete_Text", "InvitedListTabPanel_DeleteCancel", new object[0]);
		Util.SetLocalize(this.transform, "02Botton/Tip_TEXT", "InvitedListTabPanel_GuideRegisterFriend", new object[0]);
	}

	public override void destroy()
	{
		UIButton button_delet = this.transform.Find("02Botton/Button_Delete").GetComponent<UIButton>();
		button_delet.RemoveInputDelegate(this.OnAllClearButton);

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
		(parentPopup as SocialPopupState).ResetScrollPosition();

		if (bNeedRefresh)
		{
			TWSocial.Instance.GetInvitedList(new TWSocial.CallbackAction(OnNetworkCallback));
			bNeedRefresh = false;
		}
		else
		{
			this.update();
		}
	}

	public override void update()
	{
		SocialPopupState.ReleaseItemContainer();

		// Rounds up to rows of two: 3 invitations make 2 rows, and the last row has an empty right
		// slot.
		for (int i = 0; i < (this.resultFriendList.Count + 2 - 1) / 2; ++i)
		{
			UIListItemContainer item = SocialPopupState.UseItemContainer();
			for (int j = 0; j < 2; ++j)
			{
				FriendListItemContainer Container = item.transform.Find((j + 1).ToString()).GetComponent<FriendListItemContainer>();
				Container.init((int)FriendListItemContainer.ContainerType.INVITATION);

				if (i * 2 + j < this.resultFriendList.Count)
				{
					// 리스트 데이터와 인덱스 데이터를 동기화 한다.
					Container.update(this.resultFriendList[i * 2 + j]);
				}
				else
				{
					Container.update(null);
				}
			}

			item.ScanChildren();
			item.UpdateCamera();

			ScrollList.AddItem(item);
		}

		ScrollList.UpdateCamera();

		if (!(Game.SubGameStateOBJECT is MessagePopupState))
		{
			parentPopup.setAlignForRestorePosition();
		}

		SocialPopupState.SetScrollTouchOfUnvailableToBarony();
	}

	public override void hide()
	{
		base.hide();
		SocialPopupState.ReleaseItemContainer();
	}

	private void OnAllClearButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// With nothing to clear, the server is not called and a toast is shown instead.
		if (this.resultFriendList.Count == 0)
		{
			GameUI.ToastPopupMessegeWithTextID("Common_RequestEmpty");
			return;
		}

		// The snapshot is emptied only in OnClearCallback, once the server has replied.
		TWSocial.Instance.ResponseFriendOrInvitedList(-1, new TWSocial.CallbackAction(this.OnClearCallback));
	}

	public void OnNetworkCallback(System.Object param)
	{
		if ((parentPopup as SocialPopupState).getPanelType() != SocialPopupState.TAB_PANEL_TYPE.INVITED_LIST)
		{
			return;
		}

		SocialPopupState.ReleaseItemContainer();

		if (this.resultFriendList.Count > 0)
		{
			this.resultFriendList.Clear();
		}

		// Refills the snapshot in TWSocial's order, with no sorting.
		for (int i = 0; i < TWSocial.invitedListCnt; ++i)
		{
			this.resultFriendList.Add(TWSocial.GetInvitedList(i));
		}

		this.update();
	}

	public void OnDelete(Friend data)
	{
		if (data == null)
		{
			GameUI.ToastPopupMessegeWithTextID("InvitedListTabPanel_FailedFriendInvited");
			return;
		}

		GameUI.ToastPopupMessegeWithTextID("InvitedListTabPanel_RejectInvited");
		// Removes the invitation from both the shared data and the local snapshot, since update
		// draws only the snapshot.
		TWSocial.DeleteInvited(data);
		bool ret = this.resultFriendList.Remove(data);
		this.update();
	}

	private void OnClearCallback(System.Object param)
	{
		GameUI.ToastPopupMessegeWithTextID("InvitedListTabPanel_ClearInvited");
		TWSocial.ClearInvitedList();

		this.resultFriendList.Clear();
		this.update();
	}
}
