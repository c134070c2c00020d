using UnityEngine;

/// <summary>
/// One-button notice (Popup_Notice). GameUI.OpenMessagePopup pushes it, then writes the texts and the confirm
/// callback.
/// </summary>
public class MessagePopupState : PopupState
{
	private System.Action confirm;

	public void SetConfirm(System.Action confirm)
	{
		this.confirm = confirm;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		UIButton button = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		button.SetInputDelegate(OnConfirm);
	}

	public override void OnClosePopupState()
	{
		Confirm();
	}

	private void OnConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Confirm();
	}

	// The popup is closed before the callback runs, so the callback may open another one.
	private void Confirm()
	{
		System.Action action = confirm;
		confirm = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP, false);
		if (action != null)
			action();
	}
}
