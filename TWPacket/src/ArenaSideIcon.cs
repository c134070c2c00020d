/*
 * Side icon whose child "Button" is bound to OnButtonClicked by UpdateState. A tap plays the
 * choose sound and opens the arena through GameUI.
 */
using UnityEngine;

public sealed class ArenaSideIcon : MonoBehaviour, ISideIcon
{
	
	
	IconType type;

	public void UpdateState()
	{	
		type = IconType.PVP_Icon;
		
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

		// Taps are dropped while a scene load or season cross-fade sub-state is stacked, as they
		// are while a tutorial plays.
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SEASON_CROSS_FADE_OUT) ) 
            return;

        Game.twSound.SE_Play("UI_Button_Choose", false);

		GameUI.Instance.OpenArenaButton();
	}
}
