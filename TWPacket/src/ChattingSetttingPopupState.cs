/*
 * Runs the chat settings panel. OnOpen shows the object, loads the line count and the chat display
 * flag from the current user data into two toggles, hooks their change handlers and the close
 * button, and sets the localized labels. Each toggle change writes straight back to the user data
 * and, if a TWChatUI instance exists, asks it to refresh. OnCloseBtn removes the handlers OnOpen
 * set and then hides the object.
 */
using UnityEngine;

public sealed class ChattingSetttingPopupState : MonoBehaviour 
{
	private	const	string			_lineTogglePath = "Popup/Setting_Obj/Line_State";
	private	const	string			_lineTextPath = "Popup/Setting_Obj/Line_Title";
	private	const	string			_chatOnOffPath = "Popup/Setting_Obj/ChattingMessgeOnOff";
	private	const	string			_chatOnOffTextPath = "Popup/Setting_Obj/ChattingMessgeOnOff_Title";
	private	const	string			_closeBtnPath = "Popup/01Button_Cancel";
	private	UIStateToggleBtn		_lineToggle;
	private	UIStateToggleBtn		_chatOnOff;
	private	UIButton				_closeBtn;
	private	int						_initLineCnt = 0;
	private	bool					_isRemoveChat = true;

	//---------------------------------------------------------------
	public	void	OnOpen()
	{
		gameObject.SetActive(true);

		// 채팅라인
		_lineToggle = Util.GetChild<UIStateToggleBtn>(transform, _lineTogglePath);
		// Toggle states start at zero but the stored line count starts at one, so 3 lines maps to
		// state 2; OnChangeLineToggle adds the 1 back.
		_lineToggle.SetToggleState(UserDataManager.GetCurrentUserData.ChattingNumberofLines - 1);
		_lineToggle.SetValueChangedDelegate(OnChangeLineToggle);

		// 채팅표시
		_chatOnOff = Util.GetChild<UIStateToggleBtn>(transform, _chatOnOffPath);
		_chatOnOff.SetValueChangedDelegate(OnChangeChatOnOffToggle);
		// The stored flag is the inverse of the toggle: true shows the OFF state.
		if (UserDataManager.GetCurrentUserData.IsToggleChattingLine == true)
		{
			_chatOnOff.SetToggleState((int)TOGGLE_STATE.OFF);
		}
		else
		{
			_chatOnOff.SetToggleState((int)TOGGLE_STATE.ON);
		}
		_closeBtn = Util.GetChild<UIButton>(transform, _closeBtnPath);
		_closeBtn.SetInputDelegate(OnCloseBtn);

		Util.SetLocalize(transform, "Popup/00Title_Name", "ChattingSetttingPopupState_ChatSetting", new object[0]);

		SpriteText	labelText = Util.GetChild<SpriteText>(transform, _lineTextPath); 
		labelText.Text = LocalizedText.GetText("ChattingSetttingPopupState_SettingLine");
		labelText = Util.GetChild<SpriteText>(transform, _chatOnOffTextPath); 
		labelText.Text = LocalizedText.GetText("ChattingSetttingPopupState_Display");
		_closeBtn.Text = LocalizedText.GetText("Common_Confirm");
	}

	//---------------------------------------------------------------
	public	void	OnCloseBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;

		Game.twSound.SE_Play("UI_Button_Click", false);

		_lineToggle.RemoveValueChangedDelegate(OnChangeLineToggle);
		_chatOnOff.RemoveValueChangedDelegate(OnChangeChatOnOffToggle);
		_closeBtn.RemoveInputDelegate(OnCloseBtn);
		gameObject.SetActive(false);
	}

	//---------------------------------------------------------------
	public	void	OnChangeLineToggle(IUIObject obj)
	{
		UIStateToggleBtn target = obj as UIStateToggleBtn;

		Game.twSound.SE_Play("UI_Button_Click", false);
		// For example, state 0 stores 1 line.
		UserDataManager.GetCurrentUserData.ChattingNumberofLines = target.StateNum + 1;
		if (TWChatUI.Instance != null)
		{
			TWChatUI.Instance.RefreshChatLine();
		}
	}

	//---------------------------------------------------------------
	public	void	OnChangeChatOnOffToggle(IUIObject obj)
	{
		UIStateToggleBtn target = obj as UIStateToggleBtn;

		if (target != null)
		{
			// OFF stores true, matching the inversion in OnOpen.
			if (target.StateNum == (int)TOGGLE_STATE.OFF)
			{
				UserDataManager.GetCurrentUserData.IsToggleChattingLine = true;
			}
			else
			{
				UserDataManager.GetCurrentUserData.IsToggleChattingLine = false;
			}
			if (TWChatUI.Instance != null)
			{
				TWChatUI.Instance.SetDisplayChatLine();
			}
		}
	}

	/// <summary>
	/// Values match the toggle's StateNum indices.
	/// </summary>
	private	enum	TOGGLE_STATE
	{
		OFF = 0,
		ON = 1,
	}
}
