using UnityEngine;

/// <summary>
/// Alert for network and session errors (Popup_NetworkErrorAlert). Game keeps it above every popup pushed after
/// it. It has a confirm button and, when a cancel text is given, a cancel button.
/// </summary>
public class NetworkErrorAlertPopupState : PopupState
{
	private string title;
	private string message;
	private string okText;
	private string cancelText;
	private System.Action okCallback;
	private System.Action cancelCallback;

	/// <summary>
	/// The arguments are ids of the title string table (txt_error, txt_confirm ...).
	/// </summary>
	public static void ShowConfirmPopup(string titleKey, string messageKey, string confirmKey, System.Action onConfirm = null)
	{
		OpenPopup(TitleText.GetText(titleKey), TitleText.GetText(messageKey), TitleText.GetText(confirmKey), onConfirm);
	}

	/// <summary>
	/// The texts are shown as given. Without cancelText the cancel button is hidden.
	/// </summary>
	public static void OpenPopup(string title, string message, string okText, System.Action okCallback, string cancelText = null, System.Action cancelCallback = null)
	{
		NetworkErrorAlertPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT) as NetworkErrorAlertPopupState;
		state.title = title;
		state.message = message;
		state.okText = okText;
		state.okCallback = okCallback;
		state.cancelText = cancelText;
		state.cancelCallback = cancelCallback;

		// An alert already open takes the new texts and callbacks, since the push below does nothing then.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT))
		{
			state.SetTexts();
			return;
		}
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>().SetInputDelegate(OnConfirm);
		contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>().SetInputDelegate(OnCancel);
		SetTexts();
	}

	private void SetTexts()
	{
		Transform tr = contents.transform;
		Util.SetLocalize(tr, "Popup867x378/Text_Title", title);
		Util.SetLocalize(tr, "Popup867x378/Text_Notice", message);
		Util.SetLocalize(tr, "Popup867x378/Confirm_Button/Text_YES", okText);
		tr.Find("Popup867x378/Cancel_Button").gameObject.SetActive(cancelText != null);
		if (cancelText != null)
			Util.SetLocalize(tr, "Popup867x378/Cancel_Button/Text_NO", cancelText);
	}

	/// <summary>
	/// Confirms the alert, as its confirm button does.
	/// </summary>
	public void YesButton()
	{
		Close(okCallback);
	}

	// The back key answers as the cancel button does, or as confirm when there is none.
	public override void OnClosePopupState()
	{
		if (cancelText != null)
			Close(cancelCallback);
		else
			YesButton();
	}

	private void OnConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		YesButton();
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Close(cancelCallback);
	}

	// The alert is closed before the callback runs, so the callback may open the next alert.
	private void Close(System.Action action)
	{
		okCallback = null;
		cancelCallback = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT, false);
		if (action != null)
			action();
	}
}
