/*
 * Shows a popup that compares the current game data with a previous account's data and lets the
 * player keep one of them. OpenAccountChangePopupState stores both AccountInfo values and the
 * achieveUser flag on the shared sub-state object before pushing it, so
 * __n4bf5122f344554c53bde2ebb can read them when it fills the two frames and wires the buttons.
 * The two frame buttons set selectedAccount (0 none, 1 current, 2 previous), which
 * DataSelect_control reads to pick the uid sent in the TWReqHubGTPRegist request.
 * __ne52d9c508c502347344d8c07 unhooks the delegates that setup attached.
 */
using System;
using UnityEngine;

public class AccountChangePopupState : PopupState
{
	private AccountInfo prevAccountInfo;
	private AccountInfo currentAccountInfo;
	private Transform mortgageAccountGUIPopup;
	private bool achieveUser;
	private UIButton currentGameUserButton;
	private UIButton prevGameUserButton;
	private UIButton inputButton;
	/// <summary>
	/// 0 means nothing is chosen yet, 1 the current data on the left frame, 2 the previous data on
	/// the right frame.
	/// </summary>
	private int selectedAccount;

	public AccountChangePopupState()
	{
	}

	public static void OpenAccountChangePopupState(AccountInfo current, AccountInfo prev, bool achieveUser)
	{
		// Fields are set on the instance Game returns for this sub-state, not on a new object, and
		// they must be in place before the push below because setup reads them.
		AccountChangePopupState accountChangePopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACCOUNT_CHANGE_UI) as AccountChangePopupState;
		accountChangePopupState.prevAccountInfo = prev;
		accountChangePopupState.currentAccountInfo = current;
		accountChangePopupState.achieveUser = achieveUser;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACCOUNT_CHANGE_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		this.isInputBlocked = true;
		this.selectedAccount = 0;
		this.mortgageAccountGUIPopup = this.contents.transform.transform.Find("Popup867x428");
		// The loop runs twice: pass 0 fills the left frame from currentAccountInfo and pass 1
		// fills the right frame from prevAccountInfo, each with level, paid green pass, max speed
		// and max round.
		for (int i = 0; i < 2; i++)
		{
			SpriteText component;
			if (i == 0)
			{
				component = this.mortgageAccountGUIPopup.Find("02Button_Left/Frame/01/Text_Number").GetComponent<SpriteText>();
				component.Text = this.currentAccountInfo.Lv.ToString();
				component = this.mortgageAccountGUIPopup.Find("02Button_Left/Frame/02/Text_Number").GetComponent<SpriteText>();
				component.Text = this.currentAccountInfo.PaidGreenPass.ToString();
				component = this.mortgageAccountGUIPopup.Find("02Button_Left/Frame/03/Text_Number").GetComponent<SpriteText>();
				component.Text = this.currentAccountInfo.MaxSpeed.ToString();
				component = this.mortgageAccountGUIPopup.Find("02Button_Left/Frame/04/Text_Number").GetComponent<SpriteText>();
				component.Text = this.currentAccountInfo.MaxRound.ToString();
			}
			else
			{
				component = this.mortgageAccountGUIPopup.Find("03Button_Right/Frame/01/Text_Number").GetComponent<SpriteText>();
				component.Text = this.prevAccountInfo.Lv.ToString();
				component = this.mortgageAccountGUIPopup.Find("03Button_Right/Frame/02/Text_Number").GetComponent<SpriteText>();
				component.Text = this.prevAccountInfo.PaidGreenPass.ToString();
				component = this.mortgageAccountGUIPopup.Find("03Button_Right/Frame/03/Text_Number").GetComponent<SpriteText>();
				component.Text = this.prevAccountInfo.MaxSpeed.ToString();
				component = this.mortgageAccountGUIPopup.Find("03Button_Right/Frame/04/Text_Number").GetComponent<SpriteText>();
				component.Text = this.prevAccountInfo.MaxRound.ToString();
			}
		}
		this.currentGameUserButton = this.mortgageAccountGUIPopup.Find("02Button_Left/Frame").gameObject.GetComponent<UIButton>();
		this.currentGameUserButton.SetInputDelegate(Control_InputDelegate);
		this.prevGameUserButton = this.mortgageAccountGUIPopup.Find("03Button_Right/Frame").gameObject.GetComponent<UIButton>();
		this.prevGameUserButton.SetInputDelegate(Control_InputDelegate);
		this.inputButton = this.mortgageAccountGUIPopup.Find("04Button/Button_Input").gameObject.GetComponent<UIButton>();
		this.inputButton.SetInputDelegate(DataSelect_control);
		// Select stays disabled until Control_InputDelegate records a choice, and
		// DataSelect_control still guards against selectedAccount 0.
		this.inputButton.controlIsEnabled = false;
		UIButton cancelButton = this.mortgageAccountGUIPopup.Find("04Button/Button_Cancel").gameObject.GetComponent<UIButton>();
		cancelButton.SetInputDelegate(Cancel_control);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/01Title/Text_Title", TitleText.GetText("AccountChangePopupState_AccountChange"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/01Title/Text_Time", TitleText.GetText("AccountChangePopupState_AlreadyData"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/02Button_Left/Frame/TextFrame/ButtonText", TitleText.GetText("AccountChangePopupState_CurrentGameData"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/03Button_Right/Frame/TextFrame/ButtonText", TitleText.GetText("AccountChangePopupState_PrevGameData"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/04Button/Button_Cancel/ButtonText_Cancel", TitleText.GetText("txt_cancel"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/04Button/Button_Input/ButtonText_YES", TitleText.GetText("txt_select"));
		Util.SetLocalize(this.contents.transform.transform, "Popup867x428/04Button/Text_Time", TitleText.GetText("AccountChangePopupState_GuideDataSelectedForGTP"));
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
	}

	public override void OnClosePopupState()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		this.currentGameUserButton.RemoveInputDelegate(Control_InputDelegate);
		this.prevGameUserButton.RemoveInputDelegate(Control_InputDelegate);
		this.inputButton.RemoveInputDelegate(DataSelect_control);
		// Found again by path because setup kept no field for it, so this path must match the one
		// in setup or the delegate stays attached.
		UIButton cancelButton = this.mortgageAccountGUIPopup.Find("04Button/Button_Cancel").gameObject.GetComponent<UIButton>();
		cancelButton.RemoveInputDelegate(Cancel_control);
	}

	private void Control_InputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Any tapped object other than the left frame counts as the right frame, giving selection
		// 2.
		UIButton sender = ptr.targetObj as UIButton;
		if (sender == this.currentGameUserButton)
		{
			// Tapping the frame that is already selected returns early and leaves the highlight as
			// it is.
			if (this.selectedAccount == 1)
			{
				return;
			}
			this.selectedAccount = 1;
		}
		else
		{
			if (this.selectedAccount == 2)
			{
				return;
			}
			this.selectedAccount = 2;
		}
		// Each frame shows its Select overlay when chosen and its Frame_Black overlay otherwise;
		// for example, selection 2 lights the right frame and darkens the left.
		this.currentGameUserButton.transform.Find("Select").gameObject.SetActive(this.selectedAccount == 1);
		this.currentGameUserButton.transform.Find("Frame_Black").gameObject.SetActive(this.selectedAccount != 1);
		this.prevGameUserButton.transform.Find("Select").gameObject.SetActive(this.selectedAccount == 2);
		this.prevGameUserButton.transform.Find("Frame_Black").gameObject.SetActive(this.selectedAccount != 2);
		this.inputButton.controlIsEnabled = true;
	}

	private void DataSelect_control(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Requires a choice before any confirmation popup opens; with none, only a toast is shown.
		if (this.selectedAccount <= 0)
		{
			GameUI.ToastPopupMessege(TitleText.GetText("txt_GuideSelctedGameData"), 0);
			return;
		}
		Action onOk = delegate
		{
			// Keeping the previous data (2) sends the candidate (member) uid, and keeping the current
			// data (1) sends the guest uid. The id is the only argument of the request.
			long uid = PlayerInfo.candidateUid;
			if (this.selectedAccount == 1)
			{
				uid = PlayerInfo.guestUid;
			}
			TWNetResult twnetResult = TWNetwork.RequestPacket("TWReqHubGTPRegist", new object[]
			{
				uid
			});
			// The popup closes right after the request call, whatever its result.
			Game.PopSubGameState(false);
		};
		// When achieveUser is set and the previous data is chosen, a reward notice popup comes
		// first and its confirm opens the usual confirmation, so both must be confirmed before
		// onOk runs; otherwise only the confirmation is shown.
		if (this.achieveUser && this.selectedAccount == 2)
		{
			GameUI.OpenMessageTwoButtonPopup(TitleText.GetText("txt_notice"), TitleText.GetText("AccountChangePopupState_AlreadtRecevedGTPReward"), TitleText.GetText("txt_cancel"), TitleText.GetText("txt_confirm"), delegate
			{
				GameUI.OpenMessageTwoButtonPopup(TitleText.GetText("txt_notice"), TitleText.GetText("AccountChangePopupState_ConfirmAccountChange"), TitleText.GetText("txt_cancel"), TitleText.GetText("txt_confirm"), onOk, null);
			}, null);
		}
		else
		{
			GameUI.OpenMessageTwoButtonPopup(TitleText.GetText("txt_notice"), TitleText.GetText("AccountChangePopupState_ConfirmAccountChange"), TitleText.GetText("txt_cancel"), TitleText.GetText("txt_confirm"), onOk, null);
		}
	}

	private void Cancel_control(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// After closing, the title music is restarted only if the title state is both flagged
		// active and the current game state.
		Game.PopSubGameState(false);
		if (TitleState.IsInTitleState && Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
		{
			TitleState titleState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
			titleState.SetTitleBGM();
		}
	}
}
