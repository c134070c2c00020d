using UnityEngine;

/// <summary>
/// Nickname entry (Popup_NicknameUI). TWReqNicknameSetting's reply pops it and shows the reward.
/// </summary>
public class NicknamePopupState : PopupState
{
	private UITextField nicknameField;

	/// <summary>
	/// Called by GameUI right after the push: clears the field and binds the buttons.
	/// </summary>
	public void SetList_n_Init()
	{
		Transform tr = contents.transform;
		nicknameField = tr.Find("Popup/Input_Nickname").GetComponent<UITextField>();
		nicknameField.Text = string.Empty;
		tr.Find("Popup/Confirm_Button").GetComponent<UIButton>().SetInputDelegate(OnConfirm);
		tr.Find("Popup/Cancel_Button").GetComponent<UIButton>().SetInputDelegate(OnCancel);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup/Text_Title", "NicknamePopupState_Title", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Confirm_Button/Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Cancel_Button/Text_NO", "Common_Cancel", new object[0]);
	}

	private void OnConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		string nickname = nicknameField.Text.Trim();
		if (string.IsNullOrEmpty(nickname))
			return;

		// A name with a prohibited word is refused here and never sent.
		if (Game.hasNickProhibitedWord(nickname))
		{
			GameUI.OpenMessagePopupWithTextID("Common_Notice", "NicknamePopupState_ProhibitedWord");
			return;
		}

		TWNetwork.RequestPacket("TWReqNicknameSetting", nickname);
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_UI, false);
	}
}
