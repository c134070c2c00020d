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
		button = rootPopup.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickCancelButton);
		
		button = rootPopup.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickOkButton);
		
		button = rootPopup.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnClickMoreGamesButton);
	}
	
	public override void Localize ()
	{
		Util.SetLocalizeText(rootPopup.transform, "Popup867x378/Text_Title", TitleText.Get("txt_notice"));
		Util.SetLocalizeText(rootPopup.transform, "Popup867x378/Text_Notice", TitleText.Get("QuitPopupState_AskGameQuit"));
		Util.SetLocalizeText(rootPopup.transform, "Popup867x378/Quit_Button/Text_MoreGames", TitleText.Get("Common_MoreGames"));
		Util.SetLocalizeText(rootPopup.transform, "Popup867x378/Cancel_Button/Text_NO", TitleText.Get("txt_no"));
		Util.SetLocalizeText(rootPopup.transform, "Popup867x378/Confirm_Button/Text_YES", TitleText.Get("txt_yes"));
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
		button = rootPopup.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickCancelButton);
		
		button = rootPopup.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnClickOkButton);
		
		button = rootPopup.transform.Find("Popup867x378/Quit_Button").GetComponent<UIButton>();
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
