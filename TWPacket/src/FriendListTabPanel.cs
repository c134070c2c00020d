/*
 * Shows the social popup's friend list as rows of two in the popup's shared scroll list, sorted
 * either by last login or by level. open either asks TWSocial for a fresh list and rebuilds in
 * OnNetworkCallback, or rebuilds at once through update. The sort button flips sortingType and
 * rebuilds. update always reads friends straight from TWSocial, so after a delete or a server
 * reply one call to it is enough to redraw. m_selectedFriend is used by the visit flow and cleared
 * in destroy.
 */
using System;
using System.Security;
using System.Collections.Generic;
using UnityEngine;

public class FriendListTabPanel : AbstractTabPanel
{
	private UIScrollList ScrollList
	{
		get { return (parentPopup as SocialPopupState).scrollList; }
	}

	/// <summary>
	/// Starts in level order. init shows the level label to match, and OnSortButton keeps the label
	/// and the value in step.
	/// </summary>
	private FRIENDLIST_SORT_TYPE sortingType = FRIENDLIST_SORT_TYPE.FST_LEVEL;
	public Friend m_selectedFriend = null;
	public enum FRIENDLIST_SORT_TYPE
	{
		FST_TIME,
		FST_LEVEL
	}

	public override void init(PopupState parent)
	{
		base.init(parent);

		UIButton button_arrange = transform.Find("00Top/Button_Arrange").GetComponent<UIButton>();
		button_arrange.SetInputDelegate(OnSortButton);

		GameObject obj = button_arrange.transform.Find("Button_Time_Text").gameObject;
		obj.SetActive(false);
		obj = button_arrange.transform.Find("Button_Level_Text").gameObject;
		obj.SetActive(true);
	}

	public override void SetUIText()
	{
		Util.SetLocalize(this.transform, "00Top/Button_Arrange/Button_Time_Text", "FriendListTabPanel_ConnectedOrder", new object[0]);
		Util.SetLocalize(this.transform, "00Top/Button_Arrange/Button_Level_Text", "FriendListTabPanel_LevelOrder", new object[0]);
		Util.SetLocalize(this.transform, "02Bottom/Tip_TEXT", "FriendListTabPanel_GuideDeleteFriend", new object[0]);
	}

	public override void destroy()
	{
		UIButton button_arrange = transform.Find("00Top/Button_Arrange").GetComponent<UIButton>();
		button_arrange.RemoveInputDelegate(OnSortButton);

		TWSocial.Instance.GetFriendList();
		m_selectedFriend = null;

		base.destroy();
	}

	public override void open()
	{
		base.open();

		// bNeedRefresh is cleared once the request is sent, and the rows are then built in
		// OnNetworkCallback rather than here.
		if (bNeedRefresh)
		{
			TWSocial.Instance.GetFriendList(new TWSocial.CallbackAction(OnNetworkCallback));
			bNeedRefresh = false;
		}
		else
		{
			this.update();
		}
	}

	public override void update()
	{
		// Returns every row container to the pool first, so repeated calls do not stack duplicate
		// rows.
		SocialPopupState.ReleaseItemContainer();

		List<Friend> resultFriendList = new List<Friend>();
		for (int i = 0; i < TWSocial.friendsCount; ++i)
		{
			resultFriendList.Add(TWSocial.Instance.GetFriend(i));
		}

		switch (sortingType)
		{
		case FRIENDLIST_SORT_TYPE.FST_TIME:
			resultFriendList.Sort((f1, f2) => {
				// Latest login first: the friend with the larger m_lLastLogin sorts ahead.
				return f2.m_lLastLogin.CompareTo(f1.m_lLastLogin);
			});
			break;
		case FRIENDLIST_SORT_TYPE.FST_LEVEL:
			// Highest level first. On equal levels the boss unit with the higher breakout_cnt
			// wins, so two level-30 friends with counts 4 and 2 come out 4 then 2. A null friend
			// or a null boss unit compares as equal.
			resultFriendList.Sort((f1, f2) => {
				if (f1 == null || f2 == null)
				{
					return 0;
				}

				if (f1.GetBossUnit() == null || f2.GetBossUnit() == null)
				{
					return 0;
				}

				int ret = f2.m_nLevel.CompareTo(f1.m_nLevel);
				if (ret == 0)
				{
					int rank1 = f2.GetBossUnit().breakout_cnt;
					ret = rank1.CompareTo(f1.GetBossUnit().breakout_cnt);
				}

				return ret;
			});
			break;
		}

		// Rounds up to whole rows of two: 5 friends give (5 + 1) / 2 = 3 rows, and the right slot
		// of the last row gets null.
		for (int i = 0; i < (resultFriendList.Count + 2 - 1) / 2; ++i)
		{
			UIListItemContainer item = SocialPopupState.UseItemContainer();
			for (int j = 0; j < 2; ++j)
			{
				FriendListItemContainer Container = item.transform.Find((j + 1).ToString()).GetComponent<FriendListItemContainer>();
				Container.init((int)FriendListItemContainer.ContainerType.FRIEND);

				if (i * 2 + j < resultFriendList.Count)
				{
					Container.update(resultFriendList[i * 2 + j]);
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
		resultFriendList.Clear();

		SocialPopupState socialPopupState = parentPopup as SocialPopupState;
		socialPopupState.SetFriendCount();

		// Scroll alignment is restored only when a message popup is not the current sub state.
		if (!(Game.SubGameStateOBJECT is MessagePopupState))
		{
			parentPopup.setAlignForRestorePosition();
		}

		SocialPopupState.SetScrollTouchOfUnvailableToBarony();
	}

	public override void hide()
	{
		base.hide();

		TWSocial.Instance.InitFriendData();   // 종속데이터 정리
		TWSocial.Instance.FriendListPageIdx = 0;   // 페이지 초기화
		SocialPopupState.ReleaseItemContainer();
	}

	void OnSortButton(ref POINTER_INFO ptr)
	{
		// Only a tap counts, and other pointer events on the button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIButton button = ptr.targetObj as UIButton;
		switch (sortingType)
		{
		case FRIENDLIST_SORT_TYPE.FST_TIME:
			sortingType = FRIENDLIST_SORT_TYPE.FST_LEVEL;

			GameObject obj = button.transform.Find("Button_Time_Text").gameObject;
			obj.SetActive(false);
			obj = button.transform.Find("Button_Level_Text").gameObject;
			obj.SetActive(true);
			break;
		case FRIENDLIST_SORT_TYPE.FST_LEVEL:
			sortingType = FRIENDLIST_SORT_TYPE.FST_TIME;

			GameObject obj2 = button.transform.Find("Button_Time_Text").gameObject;
			obj2.SetActive(true);
			obj2 = button.transform.Find("Button_Level_Text").gameObject;
			obj2.SetActive(false);
			break;
		}

		this.update();
	}

	public void OnNetworkCallback(System.Object param)
	{
		// The reply can arrive after the panel is torn down or while another tab is open, and in
		// that case nothing is redrawn.
		if (parentPopup == null)
		{
			return;
		}

		if ((parentPopup as SocialPopupState).getPanelType() != SocialPopupState.TAB_PANEL_TYPE.FRIENDLIST)
		{
			return;
		}

		this.update();
	}

	public void OnDelete(Friend data)
	{
		if (data == null)
		{
			GameUI.ToastPopupMessegeWithTextID("FriendListTabPanel_FailedFriendDelete");

			return;
		}

		// The chat notice goes out only when the chatting UI has the component; the local delete
		// and redraw happen either way.
		TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
		if (chatUI != null)
		{
			long[] id_list = new long[1] { data.id };
			chatUI.SendSocialNotify(id_list, TWChatUI.ChatType.DEL_FRIEND);
		}

		GameUI.ToastPopupMessegeWithTextID("FriendListTabPanel_DeleteFriend");
		TWSocial.DeleteFriend(data);
		this.update();
	}

	public void OnVisitCallback(int exp)
	{
		TWSocial.isVisitNow = false;
		// The level is recomputed from the returned experience, so the friend info UI shows the
		// value after the visit.
		m_selectedFriend.exp = exp;
		m_selectedFriend.m_nLevel = Util.GetLevelFromExperience(exp);
		// The popup closes first: the village starts again when the last popup closes, and the
		// popup's end (destroy) lets go of m_selectedFriend.
		Friend friend = m_selectedFriend;
		Game.PopSubGameState(false);
		GameUI.SetActiveToggleVisitFriendMenu();
		GameUI.SetFriendUserInfoUI(friend);
		Game.partySet.unitEntry(PartySet.PARTY_TYPE.FRIEND, false);
	}
}
