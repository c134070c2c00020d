using UnityEngine;

/// <summary>
/// A jewel shared in chat: tapping it opens the jewel info popup for it.
/// </summary>
public class JewelInfoChatPopup : MonoBehaviour
{
	public static void OpenPopup(TWJewelInstance jewel)
	{
		JewelInfoPopupState.Open(jewel, PopupState.PopupPosition.Center, null);
	}
}
