/*
 * Shows a yes/no popup and runs the callback given to openPopup only when the player taps Confirm.
 * openPopup stores the callback on the shared sub-state object before it pushes that state. Both
 * buttons pop the state and clear the callback.
 */
using UnityEngine;

/// <summary>
/// Confirmation before the account is reset (Popup_OptionAccountResetPopup). The options popup passes what
/// runs on confirm.
/// </summary>
public class OptionAccountResetPopupState : PopupState
{
	private System.Action onReset;

	public static void openPopup(System.Action onReset)
	{
		// The as cast gives null if the registered object has another type, and the next line
		// would then throw.
		OptionAccountResetPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ACCOUNT_RESET_UI) as OptionAccountResetPopupState;
		state.onReset = onReset;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ACCOUNT_RESET_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>().SetInputDelegate(OnConfirm);
		contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>().SetInputDelegate(OnCancel);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "OptionAccountResetPopupState_Title", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Notice", "OptionAccountResetPopupState_Notice", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Confirm_Button/Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Cancel_Button/Text_NO", "Common_Cancel", new object[0]);
	}

	private void OnConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// The callback is taken and cleared before the pop. A second tap therefore cannot run it
		// twice, and it runs only after the popup is gone.
		System.Action action = onReset;
		onReset = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ACCOUNT_RESET_UI, false);
		if (action != null)
			action();
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Clearing the callback here stops a cancelled callback from carrying over to the next
		// opening.
		onReset = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ACCOUNT_RESET_UI, false);
	}
}
