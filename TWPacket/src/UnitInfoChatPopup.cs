using UnityEngine;

/// <summary>
/// A unit shared in chat: tapping it opens the unit info popup for it.
/// </summary>
public class UnitInfoChatPopup : MonoBehaviour
{
	public static void OpenPopup(TWUnitInstance unit)
	{
		UnitInfoPopupState.ShowDisplay(unit, PopupState.PopupPosition.Center, false, null);
	}
}
