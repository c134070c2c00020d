/*
 * Side icon for event notices. UpdateState binds the child "Button" to OnButtonClicked and sets
 * the "Button/Text_InApp" label from the "EventSideIcon_Event" key with no format arguments. A tap
 * made outside a tutorial or a scene transition plays the choose sound and leads to the event
 * popup.
 */
using UnityEngine;

public sealed class EventSideIcon : MonoBehaviour, ISideIcon
{
	
	
	IconType type;

	public void UpdateState()
	{	
		type = IconType.EventQuest_Icon;
		
		UIButton button;
		button = transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnButtonClicked);

		Util.SetLocalize(transform, "Button/Text_InApp", "EventSideIcon_Event", new object[0]);
	}

	public void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		
		if (TutorialManager.IsTutorialPlaying)
			return;

		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SEASON_CROSS_FADE_OUT)) 
			return;

        Game.twSound.SE_Play("UI_Button_Choose", false);

		// The notice is forced to show and the event notice mark is set to 0 before the event
		// popup opens.
		MercuryManager.OnForcedShowNoticeEvent();
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.EventNotice, 0);
		VillageSideIconManager.Instance.OpenPopup(VillageSideIconManager.PopupScene.EVENT);
	}
}
