using UnityEngine;

/// <summary>
/// An equipment shared in chat: tapping it opens the equipment info popup for it.
/// </summary>
public class EquipmentInfoChatPopup : MonoBehaviour
{
	public static void OpenPopup(TWEquipmentInstance equipment)
	{
		EquipmentInfoPopupState.Show(equipment, PopupState.PopupPosition.Center, null);
	}
}
