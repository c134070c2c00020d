/*
 * Side icon used during the forced tutorial. A tap, with no tutorial or scene-transition check,
 * plays the choose sound and closes whichever side-icon popup is current.
 */
using UnityEngine;

public sealed class ForcedTutorialSideIcon : MonoBehaviour, ISideIcon
{
	
	
	IconType type;

	public void UpdateState()
	{	
		type = IconType.Tutotiral_FTM_Icon;		
		UIButton button;
		button = transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnButtonClicked);
	}

	public void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
        Game.twSound.SE_Play("UI_Button_Choose", false);
		VillageSideIconManager.Instance.ClosePopup(VillageSideIconManager.mCurrentPopupScene);
	}
}
