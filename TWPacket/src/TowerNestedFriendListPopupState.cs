/*
 * Lists the friends on one tower tier and lets the player visit one of them. ShowFriendListPopup
 * stores the tier and the friend list on the registered state object before pushing it. The setup
 * method then reads both, to title the popup and to build one row per friend. A separate pass
 * loads avatars for rows that are active. A visit tap sends TWReqFriendVisit and keeps the friend
 * for FriendVisitSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;


public class TowerNestedFriendListPopupState : PopupState
{
	private Transform m_tfPopup;
	private UIScrollList m_listFriend;

	private int m_nTowerTier;
	private List<Friend> m_listFriendInfo;
	
	/// <summary>
	/// Rows whose avatar has not been handled yet. RefreshFriendList resets it, and each row leaves
	/// it once the avatar pass has dealt with it.
	/// </summary>
	private List<GameObject> m_listFriendContainer = new List<GameObject>();

	private Friend m_TargetFriend;

	public static void ShowFriendListPopup(int tier, List<Friend> list)
	{
		TowerNestedFriendListPopupState popup = (TowerNestedFriendListPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI);
		popup.m_nTowerTier = tier;
		popup.m_listFriendInfo = list;

		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_bPopUp = true;

		m_tfPopup = contents.transform.Find("Popup");

		UIButton btnBack = m_tfPopup.Find("02ButtonClose").GetComponent<UIButton>();
		btnBack.SetInputDelegate(POPUP_TouchInputControl);

		Util.SetLocalize(m_tfPopup, "01Title_Name", "TowerNestedFriendListPopupState_FloorName", m_nTowerTier);

		m_listFriend = m_tfPopup.Find("03FriendList").GetComponent<UIScrollList>();
		RefreshFriendList();
		OnEndTween();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	/// <summary>
	/// Walks the pending rows from the end, so removing the current row does not shift rows still
	/// to be visited. Inactive rows are skipped and stay pending for a later call. An active row
	/// with an avatar URL starts TextureFileManager.LoadImage, and one without shows the default
	/// photo. Either way the row is then removed, so each row is handled once.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832()
	{
		if (m_listFriendContainer.Count == 0)
			return;

		int i;
		int total = m_listFriendContainer.Count;

		for (i = (total - 1); i >= 0; i--)
		{
			GameObject go = m_listFriendContainer[i];

			if (go.activeInHierarchy == false)
				continue;

			UIListItemContainer itemLIC = go.GetComponent<UIListItemContainer>();

			Friend friendInfo = itemLIC.Data as Friend;

			PackedSprite sprProfileImg = itemLIC.transform.Find("01Info/Photo").GetComponent<PackedSprite>();
			GameObject goPhotoDefault = itemLIC.transform.Find("01Info/PhotoDefault").gameObject;

			if (sprProfileImg != null)
			{
				if (friendInfo.m_kSocialInfo.m_avatarURL != string.Empty)
				{
					sprProfileImg.gameObject.SetActive(true);
					goPhotoDefault.SetActive(false);

					TextureFileManager.LoadImage(sprProfileImg.transform, goPhotoDefault.transform, friendInfo.m_kSocialInfo.m_avatarURL, friendInfo.m_kSocialInfo.m_nPlatformUid.ToString(), false);
				}
				else
				{
					sprProfileImg.gameObject.SetActive(false);
					goPhotoDefault.SetActive(true);
				}
			}		

			m_listFriendContainer.Remove(go);
		}
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		UIButton btnBack = m_tfPopup.Find("02ButtonClose").GetComponent<UIButton>();
		btnBack.RemoveInputDelegate(POPUP_TouchInputControl);

		m_listFriend.ClearList(true);
	}

	/// <summary>
	/// Once the list stands, it is shown from its first row.
	/// </summary>
	private void OnEndTween()
	{
		m_listFriend.ScrollListTo(0f);
		m_listFriend.UpdateCamera();
	}

	#region Friend List
	private void RefreshFriendList()
	{
		if (m_listFriendInfo == null)
			return;

		if (m_listFriend == null)
			return;

		// Both lists are reset together so the pending avatar list matches the rows now in the
		// scroll list.
		m_listFriend.ClearList(true);
		m_listFriendContainer.Clear();
		
		foreach (Friend friend in m_listFriendInfo)
		{
			GameObject go = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TowerDungeon_FriendListItemContainer", typeof(GameObject))) as GameObject;
			UIListItemContainer itemLIC = go.GetComponent<UIListItemContainer>();

			SetFriendListItemInfo(itemLIC, friend);
			m_listFriendContainer.Add(go);

			m_listFriend.AddItem(itemLIC);
		}

		m_listFriend.UpdateCamera();
	}

	private void SetFriendListItemInfo(UIListItemContainer itemLIC, Friend friend)
	{
		// The Friend is stored on the row's Data so the avatar pass and the visit button can both
		// get it back.
		itemLIC.Data = friend;
		itemLIC.transform.Find("01Info/Text_Level").GetComponent<SpriteText>().Text = Util.Concat("Lv.", friend.m_nLevel.ToString());
		itemLIC.transform.Find("01Info/Text_ID").GetComponent<UIDynamicLabel>().Text = friend.nickname;

		itemLIC.transform.Find("02Button").GetComponent<UIButton>().SetInputDelegate(FriendVisitButton);
		Util.SetLocalize(itemLIC.transform, "02Button/Text", "Common_Visit", new object[0]);

		itemLIC.ScanChildren();
	}

	private void POPUP_TouchInputControl(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.PopSubGameState(false);
	}
	#endregion

	#region Friend Visit
	private void FriendVisitButton(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton btnVisit = rPointerData.targetObj as UIButton;
		
		// The button's parent is taken as the row container, whose Data holds the Friend set by
		// SetFriendListItemInfo.
		m_TargetFriend = btnVisit.transform.parent.GetComponent<UIListItemContainer>().Data as Friend;

		TWNetResult friendVisitResult = TWNetwork.RequestPacket("TWReqFriendVisit", m_TargetFriend.id);
	}

	/// <summary>
	/// Uses m_TargetFriend, so it must follow a visit tap. It clears all sub states, sets the
	/// friend's exp to the given value and derives its level from it, and only then sets up the
	/// friend's info UI and party entry.
	/// </summary>
	public void FriendVisitSuccess(int postion)
	{
		Game.ClearSubGameState(false);

		TWSocial.IsForceFriendsStorePosition = false;

		GameUI.SetActiveToggleVisitFriendMenu();

		m_TargetFriend.exp = postion;
		m_TargetFriend.m_nLevel = Util.GetLevelFromExperience(postion);
		GameUI.SetFriendUserInfoUI(m_TargetFriend);

		Game.partySet.unitEntry(PartySet.PARTY_TYPE.FRIEND, false); 
	}
	#endregion
}
