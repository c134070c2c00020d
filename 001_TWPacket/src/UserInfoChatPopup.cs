using UnityEngine;

/// <summary>
/// The chat's user card (Popup_UserInfo, next to the chat UI), opened by tapping a user's name. A tap closes it.
/// </summary>
public class UserInfoChatPopup : MonoBehaviour
{
	public static void OpenPopup(Friend friend)
	{
		UserInfoChatPopup popup = TWChatUI.Instance.userInfoChatPopup;
		popup.gameObject.SetActive(true);
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			gameObject.SetActive(false);
		}
	}
}
