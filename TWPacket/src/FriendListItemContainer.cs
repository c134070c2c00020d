/*
 * Drives one slot of a multi-column social list. The slot index picks its role: a friend, a
 * pending request, an invitation or a search result, or one of two fixed slots that hold a
 * nickname search field or an invite button. init sets up the fixed slots once. update fills every
 * other slot with a Friend or hides it, shows only the buttons its role allows and wires their tap
 * handlers. Most action taps disable their own button and send a TWSocial or TWNetwork request;
 * where a callback exists, it passes the Friend to the social popup's current tab panel if that
 * panel is of the expected type, then re-enables the button.
 */
using UnityEngine;

public class FriendListItemContainer : AbstractListItemContainer
{
	private UnitIcon thumbnail = null;
	private UIDynamicLabel nickname = null;
	private SpriteText lastTime = null;
	private SpriteText level = null;

	/// <summary>
	/// Friend shown in this slot, or null while the slot is hidden or is a fixed slot; every action
	/// handler reads its id as the target.
	/// </summary>
	private Friend m_data = null;

	private GameObject newFlagObj = null;

	private Transform arenaGradeTrans = null;
	private GameObject profileObj = null;
	/// <summary>
	/// Roots of the search field and the invite button: a fixed slot shows only its own, and a user
	/// row hides both.
	/// </summary>
	private GameObject searchObj = null;
	private GameObject facebookObj = null;

	/// <summary>
	/// Values are compared directly with the slot index, so FRIEND is 0, REQUEST 1 and so on in
	/// declared order.
	/// </summary>
	public enum ContainerType
	{
		FRIEND,
		REQUEST,
		INVITATION,
		SEARCH,
		FACEBOOK_UNAUTHED_FREIND,
		FACEBOOK_LEVEL_UNDER_30_FRIEND,
		// Fixed entries of the search list that show a notice instead of a user.
		KOREA_INFO,
		REKO_EVENT,
	}

	/// <summary>
	/// Detaches the handlers that init and update attach, finding the controls by the same child
	/// paths. It then clears the icon and drops the cached references before the base teardown.
	/// </summary>
	public override void destroy()
	{
		UIButton button1 = transform.Find("Button/Button_Delete").GetComponent<UIButton>();
		button1.RemoveInputDelegate(OnDelete);
		button1 = null;
		
		UIButton button2 = transform.Find("Button/Button_Visit").GetComponent<UIButton>();
		button2.RemoveInputDelegate(OnVisit);
		button2 = null;
		
		UIButton button3 = transform.Find("Button/Button_Send").GetComponent<UIButton>();
		button3.RemoveInputDelegate(OnSend);
		button3 = null;
		
		UIButton button4 = transform.Find("Button/Button_Accept").GetComponent<UIButton>();
		button4.RemoveInputDelegate(OnAccept);
		button4 = null;
		
		UITextField tf = transform.Find("Search/SearchField").GetComponent<UITextField>();
		tf.RemoveFocusDelegate(OnFocus);
		tf.RemoveCommitDelegate(OnCommit);
		
		tf = null;

		UIButton button5 = transform.Find("Facebook/FriendButton").GetComponent<UIButton>();
		button5.RemoveInputDelegate(OnFBInviteDialog);
		button5 = null;
		
		UIButton button6 = thumbnail.GetComponent<UIButton>();
		button6.RemoveInputDelegate(OnUnitInfo);
		button6 = null;
		
		thumbnail.Clear();
		thumbnail = null;
		
		nickname = null;
		lastTime = null;
		level = null;

		m_data = null;

		newFlagObj = null;

		base.destroy();
	}

	/// <summary>
	/// Polls each physics step until the Friend's boss unit has loaded. Once GetBossUnit returns a
	/// unit while the icon is still empty, it fills the icon and refreshes the parent list's
	/// camera, so later steps do nothing. It skips both Facebook roles and any id of zero or below.
	/// </summary>
	void FixedUpdate()
	{
		if ( idx == (int)ContainerType.FACEBOOK_UNAUTHED_FREIND || idx == (int)ContainerType.FACEBOOK_LEVEL_UNDER_30_FRIEND )
			return;

		if ( m_data != null && m_data.id > 0 )
		{
			if ( m_data.GetBossUnit() != null )
			{
				if ( thumbnail.GetUnit() == null )
				{
					SetIcon();
                    
                    if ( ParentList != null )
                    {
                        ParentList.UpdateCamera();
                    }
				}
			}
		}
	}

	/// <summary>
	/// Puts the boss unit on the icon and then rescans the parent container's children. The unit
	/// can still be null here, in which case FixedUpdate sets it again once it arrives.
	/// </summary>
	void SetIcon()
	{
		// the unit !
		TWUnitInstance unit = m_data.GetBossUnit();


		thumbnail.SetUnit( unit );

		ParentContainer.ScanChildren();
	}

	/// <summary>
	/// Empties the field's text; SetInputText takes a ref int that is not used afterwards.
	/// </summary>
	void initInputField( UITextField field )
	{
		int foo = 0; field.SetInputText( string.Empty, ref foo );
	}

	/// <summary>
	/// Turns IME composition on while the field has focus and back to Auto when focus leaves. On
	/// both transitions it clears the text and sizes the child sprite to the field's caretSize.
	/// </summary>
	void OnFocus( UITextField field )
	{
		if (field.GotFocus() == true)
		{
			Input.imeCompositionMode = IMECompositionMode.On;
		}
		else
		{
			Input.imeCompositionMode = IMECompositionMode.Auto;
		}

		initInputField( field );
		
		AutoSprite sprite = field.transform.GetComponentInChildren<AutoSprite>();
		
		if (sprite != null)
		{
			sprite.SetSize( field.caretSize.x, field.caretSize.y );
		}
	}

	/// <summary>
	/// Checks a committed nickname in order. Blank after trimming ends silently; unsupported
	/// characters, the player's own nickname and an existing friend each end with a toast. Only a
	/// name that passes all four checks reaches SearchUser, which answers in OnSearchCallback. The
	/// field is cleared as soon as the text is non-blank, even if a later check rejects it.
	/// </summary>
	void OnCommit( IKeyFocusable control )
	{
		string text = ( control as UITextField ).Text.Trim();

		if ( text.Length == 0 )
		{
			return;
		}

		initInputField( control as UITextField );

		if ( UIDynamicLabel.IsUnSupportCharacter( text ) == true )
		{
			GameUI.ToastPopupMessegeWithTextID("Common_InculdeUnsupportedCharacter");

			return;
		}

		if( text == PlayerInfo.nickname )
		{
			GameUI.ToastPopupMessegeWithTextID( "FriendListItemContainer_CannotRemoveMyNickName" );

			return;
		}

		if( TWSocial.Instance.FindFriend(text) != null )
		{
			GameUI.ToastPopupMessegeWithTextID( "Common_CannotSearchAlreadyFriend" );
			return;
		}

		TWSocial.Instance.SearchUser( OnSearchCallback, text );
	}

	/// <summary>
	/// On tap, asks the server for the friend's boss unit info and opens the unit popup from the
	/// response callback, using whatever GetBossUnit returns at that point.
	/// </summary>
	void OnUnitInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            TWNetwork.RequestPacket("TWReqFriendUnitInfo", m_data.id, m_data.GetBossUnit().id).callback_DealWithResp = delegate(TWNetResult result) {
                UnitInfoPopupState.ShowDisplay(m_data.GetBossUnit(), PopupState.PopupPosition.Center, false, null);
            };
		}
	}
	
	/// <summary>
	/// Without Facebook auth it starts a login and goes back to the hub screen afterwards, whether
	/// or not the login succeeded. With auth it asks for the invite and disables the button until
	/// OnFacebookInviteReady or OnFBDialogCallback enables it again.
	/// </summary>
	void OnFBInviteDialog(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if ( PlayerInfo.isFacebookAuthed == false )
			{
				TWSocial.Instance.FacebookLogin(delegate(bool sucess) {
					GameUI.Instance.HubButton();
				});
			}
			else
			{			
				TWSocial.Instance.FacebookInvite( OnFacebookInviteReady );
				
				((UIButton)ptr.targetObj).controlIsEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Chooses the delete request from the social popup's open tab, not from this slot's role.
	/// Friends need a confirm popup first, while requests and invitations are sent straight away.
	/// The button is disabled after the switch, and the matching callback or OnDeleteCanceled
	/// enables it again.
	/// </summary>
	void OnDelete(ref POINTER_INFO ptr)
	{

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
			switch (popup.getPanelType())
			{
			case SocialPopupState.TAB_PANEL_TYPE.FRIENDLIST:
				GameUI.OpenMessageTwoButtonPopupWithTextID(
					"Common_Notice", 
					"FriendListItemContainer_ConfirmRemoveFriend", 
					"Common_Cancel",
					"Common_Confirm",
					delegate () {
						TWSocial.Instance.DeleteFriend(
							m_data.id,
							new TWSocial.CallbackAction( OnDeleteFriendCallback ), 
							m_data
							);
					},
					OnDeleteCanceled
					);
				break;
			case SocialPopupState.TAB_PANEL_TYPE.REQUESTLIST:
				TWSocial.Instance.DeleteRequest(
					m_data.id,
					new TWSocial.CallbackAction( OnDeleteRequestCallback ), 
					m_data
					);
				break;
			case SocialPopupState.TAB_PANEL_TYPE.INVITED_LIST:
				TWSocial.Instance.DeleteInvite(
					m_data.id,
					new TWSocial.CallbackAction( OnDeleteInvitationCallback ), 
					m_data
					);
				break;
			}

			((UIButton)ptr.targetObj).controlIsEnabled = false;
		}
	}

	/// <summary>
	/// Stores the friend on the friend-list panel and then sends the visit request; nothing happens
	/// unless the open tab is a FriendListTabPanel. The button stays disabled here until SetButton
	/// shows the row again.
	/// </summary>
	void OnVisit(ref POINTER_INFO ptr)
	{

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
			FriendListTabPanel panel = popup.getCurrentPanel() as FriendListTabPanel;
			if ( panel == null ) return;

			panel.m_selectedFriend = m_data;

			TWNetResult result = TWNetwork.RequestPacket("TWReqFriendVisit", m_data.id);
			((UIButton)ptr.targetObj).controlIsEnabled = false;
		}
	}
	
	/// <summary>
	/// Refuses with a toast once friendsCount has reached friendSlotsLimit (30 of 30, say).
	/// Otherwise it sends the request and disables the button until OnRequestCompleted runs.
	/// </summary>
	void OnSend(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (TWSocial.friendsCount >= TWSocial.friendSlotsLimit)
				GameUI.ToastPopupMessegeWithTextID("Common_GuideRequestFriendSlotIsFull");
			else
			{
				TWSocial.Instance.RequestFriend(
					m_data.id,
					new TWSocial.CallbackAction( OnRequestCompleted ), 
					m_data
					);	
				((UIButton)ptr.targetObj).controlIsEnabled = false;			
			}


		}
	}
	
	/// <summary>
	/// Same slot-limit check as OnSend, with its own message; accepting goes through AcceptRequest
	/// and then OnAcceptCallback.
	/// </summary>
	void OnAccept(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (TWSocial.friendsCount >= TWSocial.friendSlotsLimit)
				GameUI.ToastPopupMessegeWithTextID("FriendListItemContainer_GuideAcceptFriendSlotIsFull");
			else
			{
				TWSocial.Instance.AcceptRequest(
					m_data.id,
					new TWSocial.CallbackAction( OnAcceptCallback ), 
					m_data
					);	
				((UIButton)ptr.targetObj).controlIsEnabled = false;			
			}
		}
	}
		
	/// <summary>
	/// A null result means no user matched. Otherwise a confirm popup names the user and, on
	/// confirm, checks the slot limit again at that moment before sending the request.
	/// </summary>
	void OnSearchCallback( object param )
	{
		Friend friend = param as Friend;
		
		if ( param == null )
		{
			GameUI.ToastPopupMessegeWithTextID("Common_DoseNotExistUser");
		}
		else 
		{
			GameUI.OpenMessageTwoButtonPopupFromDynamic (
				LocalizedText.GetText("Common_Notice"),
				LocalizedText.GetText("FriendListItemContainer_AskRequestFriend", friend.nickname),				
				LocalizedText.GetText("Common_Cancel"),
				LocalizedText.GetText("Common_Confirm"),
				delegate() {
					if (TWSocial.friendsCount >= TWSocial.friendSlotsLimit)
                        GameUI.ToastPopupMessegeWithTextID("Common_GuideRequestFriendSlotIsFull" );
					else
						TWSocial.Instance.RequestFriend(
							friend.id,
							new TWSocial.CallbackAction( OnRequestCompleted ), 
							friend
							);	
				},
				null
			);
		}
	}

	// 당신이 친구를 수락했다는 얘기를 하자
	void OnAcceptCallback( object param )
	{
		// Passes the accepted Friend to the request tab if that tab is still open, then enables
		// the accept button again.
		Friend friend = param as Friend;

		SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		RequestListTabPanel panel = popup.getCurrentPanel() as RequestListTabPanel;

		if ( panel != null )
		{
			panel.OnAccept( friend );
		}

		UIButton btn = transform.Find("Button/Button_Accept").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
		
	/// <summary>
	/// A null result is taken as the user closing the dialog; in either case the invite button is
	/// enabled again.
	/// </summary>
	void OnFBDialogCallback( object param )
	{
		if ( param == null )
        {
			GameUI.ToastPopupMessegeWithTextID("FriendListItemContainer_CancelInviteByUser");
        }
		else
		{
			GameUI.ToastPopupMessegeWithTextID("FriendListItemContainer_InviteSuccess");
		}
		
		UIButton btn = facebookObj.transform.Find("FriendButton").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
	
	/// <summary>
	/// Lets an open search tab mark the user as requested, then enables the send button again.
	/// </summary>
	void OnRequestCompleted( object param )
	{
		Friend friend = param as Friend;
		
		SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		SearchFriendTabPanel panel = popup.getCurrentPanel() as SearchFriendTabPanel;

		if ( panel != null )
		{
			panel.OnRequested( friend );
		}

		UIButton btn = transform.Find("Button/Button_Send").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
	
	void OnDeleteRequestCallback( object param )
	{
		Friend friend = param as Friend;
		
		SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		RequestListTabPanel panel = popup.getCurrentPanel() as RequestListTabPanel;

		if ( panel != null )
		{
			panel.OnDelete( friend );
		}

		UIButton btn = transform.Find("Button/Button_Delete").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
	
	void OnDeleteInvitationCallback( object param )
	{
		Friend friend = param as Friend;
		
		SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		InvitedListTabPanel panel = popup.getCurrentPanel() as InvitedListTabPanel;

		if ( panel != null )
		{
			panel.OnDelete( friend );
		}
		
		UIButton btn = transform.Find("Button/Button_Delete").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
	
	/// <summary>
	/// Unlike the request and invitation callbacks, this one also refreshes the whole tab after
	/// removing the friend.
	/// </summary>
	void OnDeleteFriendCallback( object param )
	{
		Friend friend = param as Friend;

		SocialPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		FriendListTabPanel panel = popup.getCurrentPanel() as FriendListTabPanel;

		if ( panel != null )
		{
			panel.OnDelete( friend );
			popup.RefreshCurrentTabPanel();
		}
		
		UIButton btn = transform.Find("Button/Button_Delete").GetComponent<UIButton>();
		btn.controlIsEnabled = true;
	}
	
	/// <summary>
	/// Runs once FacebookInvite is ready. No auth, missing Facebook info or an FBId of 0 fails with
	/// a toast, and so does canFBInvite being false; each failure enables the button again. Only
	/// the success path opens the invite dialog, which leaves the button disabled for
	/// OnFBDialogCallback.
	/// </summary>
	private void OnFacebookInviteReady()
	{
		UIButton btn = facebookObj.transform.Find("FriendButton").GetComponent<UIButton>();
		
		if ( PlayerInfo.isFacebookAuthed == false || PlayerInfo.facebookInfo == null || PlayerInfo.facebookInfo.FBId == 0 )
		{
			GameUI.ToastPopupMessegeWithTextID("Common_FailFacebookAutth");
			btn.controlIsEnabled = true;
			return;
		}
		
		if ( PlayerInfo.facebookInfo.canFBInvite == false )
		{
			
			GameUI.ToastPopupMessegeWithTextID( "FriendListItemContainer_CannotInviteFBRewardCountOver" );
			btn.controlIsEnabled = true;
			return;
		}
		
		TWSocial.Instance.FacebookInviteDialog( OnFBDialogCallback, true );
	}
	
	private void DeleteFriendConfirmed()
	{
		TWSocial.Instance.DeleteFriend(
			m_data.id,
			new TWSocial.CallbackAction( OnDeleteFriendCallback ), 
			m_data
			);
	}
	
	/// <summary>
	/// Cancel path of the remove-friend popup: enables the delete button that OnDelete disabled.
	/// </summary>
	private void OnDeleteCanceled()
	{
		UIButton btn = transform.Find("Button/Button_Delete").GetComponent<UIButton>();

		if ( btn.controlIsEnabled == false )
		{
			btn.controlIsEnabled = true;
		}
	}

	/// <summary>
	/// The search list's fixed rows show no user but their own part: KOREA_INFO the name search
	/// field, REKO_EVENT the invite button.
	/// </summary>
	public override void init(int id)
	{
		base.init(id);
		// Every other slot gets only the base init here; its parts are set up in update.
		if (id != (int)ContainerType.KOREA_INFO && id != (int)ContainerType.REKO_EVENT)
			return;

		m_data = null;
		searchObj = transform.Find("Search").gameObject;
		facebookObj = transform.Find("Facebook").gameObject;
		searchObj.SetActive(id == (int)ContainerType.KOREA_INFO);
		facebookObj.SetActive(id == (int)ContainerType.REKO_EVENT);
		transform.Find("HeroIcon").gameObject.SetActive(false);
		// All four action buttons are hidden here, and SetButton installs no handler on a hidden
		// button.
		foreach (string button in new string[] { "Button_Delete", "Button_Visit", "Button_Send", "Button_Accept" })
			SetButton("Button/" + button, null, false);

		// Only the two fixed slots attach the search field and invite button handlers.
		UITextField tf = searchObj.transform.Find("SearchField").GetComponent<UITextField>();
		tf.SetFocusDelegate(OnFocus);
		tf.SetCommitDelegate(OnCommit);
		facebookObj.transform.Find("FriendButton").GetComponent<UIButton>().SetInputDelegate(OnFBInviteDialog);
	}

	/// <summary>
	/// Shows one user in this slot, or hides the slot for null. The buttons follow the list type
	/// init gave: friends get delete and visit, requests accept and delete, invitations delete,
	/// and a search result send.
	/// </summary>
	public override void update(IListData data = null)
	{
		m_data = data as Friend;
		if (m_data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// The children are looked up again on every call with data, so these fields hold nothing
		// until the first such update.
		thumbnail = Util.GetChild<UnitIcon>(transform, "HeroIcon");
		nickname = Util.GetChild<UIDynamicLabel>(transform, "Text_UserID");
		level = Util.GetChild<SpriteText>(transform, "Text_UserLevel");
		lastTime = Util.GetChild<SpriteText>(transform, "Text_LastLogin");
		searchObj = transform.Find("Search").gameObject;
		facebookObj = transform.Find("Facebook").gameObject;
		searchObj.SetActive(false);
		facebookObj.SetActive(false);

		if (nickname != null)
			nickname.Text = m_data.nickname;
		if (level != null)
			level.Text = "Lv." + m_data.m_nLevel;
		if (lastTime != null)
			lastTime.Text = Util.GetTimeString(TWNetwork.EstimatedCurrentServerTime - m_data.m_lLastLogin);
		if (thumbnail != null)
		{
			thumbnail.gameObject.SetActive(true);
			thumbnail.GetComponent<UIButton>().SetInputDelegate(OnUnitInfo);
			SetIcon();
		}

		bool isFriend = (idx == (int)ContainerType.FRIEND);
		bool isRequest = (idx == (int)ContainerType.REQUEST);
		bool isInvitation = (idx == (int)ContainerType.INVITATION);
		// Delete shows for three roles and send only for SEARCH. The Facebook and fixed roles show
		// none of the four buttons.
		SetButton("Button/Button_Delete", OnDelete, isFriend || isRequest || isInvitation);
		SetButton("Button/Button_Visit", OnVisit, isFriend);
		SetButton("Button/Button_Send", OnSend, idx == (int)ContainerType.SEARCH);
		SetButton("Button/Button_Accept", OnAccept, isRequest);
	}

	/// <summary>
	/// Finds the button by child path and shows or hides it. A hidden button keeps whatever handler
	/// it already had, so del is used only when show is true.
	/// </summary>
	void SetButton(string path, EZInputDelegate del, bool show)
	{
		UIButton button = transform.Find(path).GetComponent<UIButton>();
		button.gameObject.SetActive(show);
		if (show)
		{
			button.SetInputDelegate(del);
			// A row shown again takes its buttons enabled: the visit disables its own, and its reply closes the menu.
			button.controlIsEnabled = true;
		}
	}
}
