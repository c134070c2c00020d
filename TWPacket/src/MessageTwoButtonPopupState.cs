using UnityEngine;

/// <summary>
/// Two-button question (Popup_NoticeTwoButton). GameUI pushes it, then sets the callbacks and the texts.
/// </summary>
public class MessageTwoButtonPopupState : PopupState
{
	private System.Action confirm;
	private System.Action cancel;

	public void SetConfirm(System.Action confirm)
	{
		this.confirm = confirm;
	}

	public void SetCancel(System.Action cancel)
	{
		this.cancel = cancel;
	}

	/// <summary>
	/// The texts are already localized by the caller.
	/// </summary>
	public void SetMessageTwoButtonPopup(string title, string text, string cancelText, string confirmText)
	{
		Transform tr = contents.transform;
		Util.SetLocalize(tr, "Popup867x378/Text_Title", title);
		Util.SetLocalize(tr, "Popup867x378/Text_Notice", text);
		Util.SetLocalize(tr, "Popup867x378/Cancel_Button/Text_NO", cancelText);
		Util.SetLocalize(tr, "Popup867x378/Confirm_Button/Text_YES", confirmText);
	}

	/// <summary>
	/// The texts come from the server as they are, so they are written to the labels unchanged.
	/// </summary>
	public void SetMessageTwoButtonPopupFromDynamic(string title, string text, string cancelText, string confirmText)
	{
		Transform tr = contents.transform;
		tr.Find("Popup867x378/Text_Title").GetComponent<SpriteText>().Text = title;
		tr.Find("Popup867x378/Text_Notice").GetComponent<SpriteText>().Text = text;
		tr.Find("Popup867x378/Cancel_Button/Text_NO").GetComponent<SpriteText>().Text = cancelText;
		tr.Find("Popup867x378/Confirm_Button/Text_YES").GetComponent<SpriteText>().Text = confirmText;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>().SetInputDelegate(OnConfirm);
		contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>().SetInputDelegate(OnCancel);
	}

	public override void OnClosePopupState()
	{
		Close(cancel);
	}

	private void OnConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Close(confirm);
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Close(cancel);
	}

	// Both callbacks are dropped on closing; only the chosen one runs, after the popup is gone.
	private void Close(System.Action action)
	{
		confirm = null;
		cancel = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP, false);
		if (action != null)
			action();
	}
}
