using UnityEngine;

/// <summary>
/// Quit confirmation. No closes the popup, Yes closes it and quits, and More Games closes it and
/// opens the more-games hub.
/// </summary>
public class QuitPopupState : PopupState {
	public override void OnLoadedAllContentsImp ()
	{
		this.isLoadedAllContents = true;

		UIButton button;
		button = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickCancelButton);
		
		button = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickOkButton);
		
		button = contents.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickMoreGamesButton);
	}
	
	public override void Localize ()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", TitleText.GetText("txt_notice"));
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Notice", TitleText.GetText("QuitPopupState_AskGameQuit"));
		Util.SetLocalize(contents.transform, "Popup867x378/Quit_Button/Text_MoreGames", TitleText.GetText("Common_MoreGames"));
		Util.SetLocalize(contents.transform, "Popup867x378/Cancel_Button/Text_NO", TitleText.GetText("txt_no"));
		Util.SetLocalize(contents.transform, "Popup867x378/Confirm_Button/Text_YES", TitleText.GetText("txt_yes"));
	}
	
	public override void OnUpdateImp ()
	{
	}
	
	public override void OnInvisible()
	{
	}
	
	/// <summary>
	/// This pairs with the registration in OnLoadedAllContentsImp, so each button keeps at most one
	/// copy of each handler if contents are loaded again.
	/// </summary>
	public override void OnFocusOutImp ()
	{
		UIButton button;
		button = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickCancelButton);
		
		button = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickOkButton);
		
		button = contents.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickMoreGamesButton);
	}

	void OnClickCancelButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		Game.PopSubGameState(false);
	}

	void OnClickOkButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		// The popup is popped before Application.Quit, which has no effect when running in the
		// editor.
		Game.PopSubGameState(false);
		Application.Quit();
	}

	void OnClickMoreGamesButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		
		Game.PopSubGameState(false);
		HubManager.MoreGames();
	}
}
