/*
 * Presents a popup with a text field and Confirm and Cancel buttons. On entry it hides the play
 * GUI, loads a font and material for the "JPN" key onto the field, and hooks the field's focus and
 * commit delegates and the Confirm button to display_overlap_number overloads and the Cancel
 * button to button_event_cancel_callback. Cancel, on a tap, refreshes the arena defence log when
 * that arena tab is open, clears the entered text and pops the sub game state. On exit the two
 * button delegates are removed.
 */
using UnityEngine;
using System.Collections.Generic;
public class	CheatArenaPopupState : PopupState
{
	// attribute
		SpriteText			_display_overlap_text;
		UITextField			_inputText;
		/// <summary>
		/// Holds the trimmed field content; cleared on cancel.
		/// </summary>
		string				_entered_text;
	// behaviour
	public CheatArenaPopupState()
		: base()
	{

	}
	// Use this for initialization
	public override void	OnEnterPopupState()
	{
		_isGUIActiveSave = true;
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		_inputText = contents.transform.Find("Popup867x378/Input_Frame/Text_Field").GetComponent<UITextField>();
		// Font and material are both loaded from Game.contents for the same "JPN" key and applied
		// together to the field's text mesh.
		TextAsset	new_skin = (TextAsset)Game.contents.Load(Strings.MultilingualBMFont.getTexturePath("JPN"), typeof(TextAsset));
		Material	new_material = (Material)Game.contents.Load(Strings.MultilingualBMFont.getMaterialPath("JPN"), typeof(Material));
		_inputText.textMesh.SetFont(new_skin, new_material);
		_inputText.SetFocusDelegate(display_overlap_number);
		_inputText.SetCommitDelegate(display_overlap_number);
		// input
		UIButton	btn = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		btn.SetInputDelegate(display_overlap_number);
		btn = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		btn.SetInputDelegate(button_event_cancel_callback);
	}

	void	display_overlap_number(UITextField obj)
	{
		// IME composition is on while the field has focus and returns to Auto otherwise.
		if(obj.GotFocus())
		{
			Input.imeCompositionMode = UnityEngine.IMECompositionMode.On;
		}
		else
		{
			Input.imeCompositionMode = UnityEngine.IMECompositionMode.Auto;
		}
		//----------
		int sendParam = 0;
		// Sends an empty string through SetInputText, with sendParam starting at 0.
		string text = obj.SetInputText(string.Empty, ref sendParam);
	}

	void	display_overlap_number(IKeyFocusable obj)
	{
		// Trim drops surrounding whitespace, so a field of only spaces gives an empty
		// _entered_text.
		_entered_text = obj.Content.Trim();
		if(_entered_text.Length == 0)
		{
			return;
		}
	}

	public override void	OnResumePopupState()
	{
		// On resume, the play GUI is hidden and the info UI shown again, as at entry.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}
	public void	OnPopupUpdate()
	{
	}
	// Update is called once per frame
	public override void	OnUpdatePopupState()
	{
		display_overlap_number();
	}
	public override void	OnExitPopupState()
	{
		_display_overlap_text = null;
		UIButton	btn = contents.transform.Find("Popup867x378/Confirm_Button").GetComponent<UIButton>();
		btn.RemoveInputDelegate(display_overlap_number);
		btn = contents.transform.Find("Popup867x378/Cancel_Button").GetComponent<UIButton>();
		btn.RemoveInputDelegate(button_event_cancel_callback);
	}
	void	display_overlap_number()
	{
	}
	// input
	void	display_overlap_number(ref POINTER_INFO ptr)
	{
	}
	void	button_event_cancel_callback(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;
		// The arena check runs before the pop.
		button_event_cancel_callback();
		_entered_text = null;
		Game.PopSubGameState();
	}
	// callback field
	void	button_event_cancel_callback()
	{
		// Does nothing unless the arena sub state is on the stack and its current tab is an
		// ArenaDefenceLogPanel.
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
		{
			ArenaUIPopupState kill = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
			//-------------
			if(kill.CurrentTabPanel != null)
			{
				if(kill.CurrentTabPanel is ArenaDefenceLogPanel)
				{
					TWNetResult	result = TWNetwork.RequestPacket("TWReqPVPMatchLogList");
					// The handler acts only when the packet succeeded.
					result.callback_DealWithResp = (TWNetResult result_packet)=>
					{
						if(result_packet.ReceivedPacketSucceeded)
						{
							List<long> acct_ids = new List<long>();
							foreach(RankerInfo ranker in RankData.Instance.list)
							{
								// Rankers whose platform uid is above 90000000000 are marked as
								// NPCs and left out. All others are marked as users, and their
								// uids are collected for HubManager.Users.
								if(ranker.friendData.m_kSocialInfo.m_nPlatformUid > 90000000000L)
								{
									ranker.friendData.m_kSocialInfo.MarkAsNpc();
								}
								else
								{
									ranker.friendData.m_kSocialInfo.MarkAsUser();
									acct_ids.Add(ranker.friendData.m_kSocialInfo.m_nPlatformUid);
								}
							}
							// Guests pass their guest uid and the device id from the server; other
							// players pass 0 for both.
							if(PlayerInfo.isGuest)
							{
								HubManager.Users(acct_ids.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
							}
							else
							{
								HubManager.Users(acct_ids.ToArray(), 0L, 0L);
							}
							acct_ids.Clear();
						}
					};
				}
			}
		}
	}
}
