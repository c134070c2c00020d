using UnityEngine;

public sealed class ArtifactTutorialSideIcon : MonoBehaviour, ISideIcon
{
	
	
	IconType type;

	public void UpdateState()
	{	
		type = IconType.ARTIFACT_SHOP_TUTORIAL;
		
		UIButton button;
		button = transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnButtonClicked);
	}

	public void OnButtonClicked(ref POINTER_INFO info)
	{
		// Only taps act. Taps are ignored during a tutorial, a scene load or a season cross-fade.
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		if (TutorialManager.IsTutorialPlaying)
			return;
		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SEASON_CROSS_FADE_OUT) ) 
            return;

        Game.twSound.PlayUISfx("UI_Button_Choose");
		
		// The quest is set up only while it still exists, but the tutorial popup opens either way.
		if (TutorialManager.IsExistQuest(TutorialManager.TutorialType.Artifact))
		{
			TutorialManager.SetQuest(TutorialManager.TutorialType.Artifact);
			TutorialManager.CurrentQuest.nBattlePoint = 2;
			TutorialManager.CurrentQuest.SetInitiateValue();
		}
		VillageSideIconManager.Instance.OpenPopup(VillageSideIconManager.PopupScene.ARTIFACT_SHOP_TUTORIAL);
	}
}
