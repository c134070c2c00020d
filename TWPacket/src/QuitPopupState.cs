/*
 * Asks whether to quit the game, with three buttons. Cancel pops the state, confirm pops it and
 * calls Application.Quit, and the third button pops it and calls HubManager.MoreGames.
 * __n4bf5122f344554c53bde2ebb attaches the handlers and OnDestroyPopup removes them by the same
 * child paths, so the paths in both methods have to match.
 */
using UnityEngine;

public class QuitPopupState : PopupState {
	public override void __n4bf5122f344554c53bde2ebb ()
	{
		this.isLoadedAllContents = true;

		UIButton button;
		button = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickCancelButton);
		
		button = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickOkButton);
		
		button = contents.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
		// The child named Quit_Button gets the more-games handler; Confirm_Button is the one that
		// quits.
		button.SetInputDelegate(OnClickMoreGamesButton);
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{
		// Texts are resolved through TitleText.GetText and passed as finished strings, not as keys
		// with arguments.
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", TitleText.GetText("txt_notice"));
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Notice", TitleText.GetText("QuitPopupState_AskGameQuit"));
		Util.SetLocalize(contents.transform, "Popup867x378/Quit_Button/Text_MoreGames", TitleText.GetText("Common_MoreGames"));
		Util.SetLocalize(contents.transform, "Popup867x378/Cancel_Button/Text_NO", TitleText.GetText("txt_no"));
		Util.SetLocalize(contents.transform, "Popup867x378/Confirm_Button/Text_YES", TitleText.GetText("txt_yes"));
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{
	}
	
	public override void __ne52d9c508c502347344d8c07()
	{
	}
	
	public override void OnDestroyPopup ()
	{
		UIButton button;
		button = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickCancelButton);
		
		button = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickOkButton);
		
		button = contents.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickMoreGamesButton);
	}

	/// <summary>
	/// Each handler ignores every pointer event except TAP.
	/// </summary>
	void OnClickCancelButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		Game.PopSubGameState(false);
	}

	void OnClickOkButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		Game.PopSubGameState(false);
		// Application.Quit has no effect in the Unity editor, so only the pop is visible there.
		Application.Quit();
	}

	void OnClickMoreGamesButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		Game.PopSubGameState(false);
		HubManager.MoreGames();
	}
}
