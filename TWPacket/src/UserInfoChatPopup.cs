using UnityEngine;

/// <summary>
/// The chat's user card (Popup_UserInfo, next to the chat UI), opened by tapping a user's name. A tap closes it.
/// </summary>
public class UserInfoChatPopup : MonoBehaviour
{
	public static void OpenPopup(Friend friend)
	{
		UserInfoChatPopup popup = TWChatUI.Instance.userInfoChatPopup;
		popup.friend = friend;
		popup.gameObject.SetActive(true);
	}

	private Friend friend;

	/// <summary>
	/// The answer to a visit of the card's user (TWReqFriendVisit): the screens close and the user's
	/// village opens, with the experience of the reply written onto the friend.
	/// </summary>
	public void OnVisitCallback(int friendExp)
	{
		gameObject.SetActive(false);
		Game.ClearSubGameState(false);
		GameUI.SetActiveToggleVisitFriendMenu();
		friend.exp = friendExp;
		friend.m_nLevel = Util.GetLevelFromExperience(friendExp);
		GameUI.SetFriendUserInfoUI(friend);
		Game.partySet.unitEntry(PartySet.PARTY_TYPE.FRIEND, false);
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			gameObject.SetActive(false);
		}
	}
}
