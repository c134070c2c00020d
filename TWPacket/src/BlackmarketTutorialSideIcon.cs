/*
 * Side icon for the black market tutorial. UpdateState binds the child "Button" to
 * OnButtonClicked. A tap made outside a playing tutorial and outside scene transitions moves any
 * pending black market tutorial quest forward, then opens the black market tutorial popup.
 */
using UnityEngine;

public sealed class BlackmarketTutorialSideIcon : MonoBehaviour, ISideIcon
{
	
	
	IconType type;

	public void UpdateState()
	{	
		type = IconType.Tutotiral_BM_Icon;
		
		UIButton button;
		button = transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnButtonClicked);
	}

	public void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		if (TutorialManager.IsTutorialPlaying)
			return;
		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SEASON_CROSS_FADE_OUT) ) 
            return;

        Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// If the black market quest exists, it becomes the current quest, is set to step 2 and
		// rechecked; the popup opens whether or not the quest exists.
		if (TutorialManager.IsExistQuest(TutorialManager.TutorialType.BlackMarket))
		{
			TutorialManager.SetQuest(TutorialManager.TutorialType.BlackMarket);
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			TutorialManager.CurrentQuest.CheckNowStateAndProcess();
		}
		VillageSideIconManager.Instance.OpenPopup(VillageSideIconManager.PopupScene.BLACKMARKET_TUTORIAL);
	}
}
