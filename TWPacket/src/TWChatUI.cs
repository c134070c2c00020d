/*
 * Runs the chat window. It keeps a scrolling history of chat lines, shows short notice pop-ups
 * over the game, and turns typed text, shared items and social events into JSON for TWMessenger.
 * Incoming JSON arrives through the OnRecv methods, which filter it and write lines into the
 * history with AddMessage or AddMessageEx. Through CommonMsgProcess a line can also go to
 * NotifyMessage for a pop-up. NotifyMessage shows the pop-up at once when IsChatPopupUI allows it
 * and otherwise parks it in a queue that UpdateMessagePool replays later; both the queue and the
 * visible pop-ups are trimmed to the player's ChattingNumberofLines setting. Initialize has to run
 * first, since it finds the history, the text fields, the notice prefab and the notify frame that
 * the later calls depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public sealed partial class TWChatUI : MonoBehaviour
{
	private const int ScrollMinimumCount = 20;

	public static readonly float messageDelayTime = 10.0f;
	
	private string m_lastText;
	
	private UITextField m_textField;
	private UITextField m_chatGroupText;
	private UITextFieldEx m_textFieldEx;
	private UITextFieldEx m_chatGroupTextEx;
	
	private Color m_resultColor;
	
	private UIDynamicLabel m_noticeText;
	private UIScrollList m_history;
	
	public UIScrollList HISTORY{
		get { return m_history; }
	}
	
	private float m_lastChatTime;
	/// <summary>
	/// Channel the server confirmed in OnRecvChangeGroup; channel input falls back to it when the
	/// typed text is empty or not a number.
	/// </summary>
	private int m_lastChannelNum;

	/// <summary>
	/// Blocked user ids, checked against each incoming line's user_id. Adding does not check for
	/// duplicates and Remove drops only one occurrence, so an id added twice stays blocked after a
	/// single RemoveBlockList.
	/// </summary>
	private List<long> blockUserIDList = new List<long>();
	
	public void AddBlockList(long user_id)
	{
		blockUserIDList.Add( user_id );
	}
	public bool IsBlockUser( long user_id)
	{
		return blockUserIDList.Contains( user_id );
	}
	public void RemoveBlockList( long user_id)
	{
		bool ret = blockUserIDList.Remove( user_id );
	}

	/// <summary>
	/// A tap plays the button sound and opens the settings popup that Initialize found or created;
	/// other pointer events are ignored.
	/// </summary>
	public void OnChatSettingPopup(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		if( chatSettingPopup != null )
		{
			chatSettingPopup.OnOpen();
		}
	}
	
	//---------------------------------
	
	public Color NoticeColor;
	public Color SystemMessageColor;
	public Color MyMessageColor;
	public Color MessageColor;
	public Color DisconnectedColor;
	public Color HeroNameColor;
	public Color ItemNameColor;
	public Color LegendNameColor;
	
	private UnityEngine.Object m_noticePrefab;
	private GameObject m_ChatMessagePrefab;
	private UnityEngine.Object m_ChatMessageExPrefab;
	
	//---------------------------------
	public UserInfoChatPopup userInfoChatPopup;
	public UnitInfoChatPopup unitInfoChatPopup;
	public EquipmentInfoChatPopup equipmentInfoChatPopup;
	public EmoticonChatPopup emoticonChatPopup;
	public ChattingSetttingPopupState chatSettingPopup;
	public JewelInfoChatPopup jewelInfoChatPopup;
	
	private PackedSprite chatBackBlack;
	private PackedSprite chatBoxBlack;

    /// <summary>
    /// Layout component on NoticePopupFrame that places the pop-ups; it stays null until
    /// Initialize, and every use below checks for that.
    /// </summary>
    private ChatNotifyFrame notifyFrame;

	//---------------------------------

    private bool m_isInited;
	private static TWChatUI instance;
	private static GameObject m_prevChatMessage = null;
	private static Action m_UserInfoCallback;

	public float ChattingDelayTime = 3;
	public float NotifyHoldDuration = 5f;

    /// <summary>
    /// Size above which AddMessage and AddMessageEx remove the oldest row. Each call removes at
    /// most one row before adding, so with 50 the list goes 51, 50, 51 and never holds more than 51
    /// rows.
    /// </summary>
    public int MaxChatHistoryCount = 50;
    
	/// <summary>
	/// Pop-ups now on screen, oldest at index 0; new ones are appended at the end and eviction
	/// takes index 0.
	/// </summary>
	private List<ChatNotifyPopup> m_notifies = new List<ChatNotifyPopup>();
	/// <summary>
	/// Seconds between the auto-close times of neighbouring pop-ups; see the stagger loop in
	/// NotifyMessage.
	/// </summary>
	private readonly float refreshTime = 1.5f;
	
	/// <summary>
	/// Looks the component up under the common UI at Messenger/ChattingUI on first use and keeps it
	/// in the static field.
	/// </summary>
	public static TWChatUI Instance
	{
		get
		{
			if( instance == null )
			{
				instance = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
			}
			return instance;
		}
	}
	
	public List<ChatNotifyPopup> notifies
	{
		get { return m_notifies; }
	}
	
	/// <summary>
	/// Notices held back while pop-ups may not be shown, replayed by UpdateMessagePool in arrival
	/// order.
	/// </summary>
	private Queue<NotifyInfo> _queNotify = new Queue<NotifyInfo>();
	
	private void AddMessagePool(string message,
	                            object data,
	                            float deltaTime,
	                            string underLineTxt,
	                            Color underLineColor)
	{
		NotifyInfo item= new NotifyInfo(message,
		                                deltaTime,
		                                data,
		                                underLineTxt,
		                                underLineColor
		                                );
		
		// poll 사이즈가 제한을 넘어가면 구버전부터 날려줌 
		if(_queNotify.Count  > UserDataManager.GetCurrentUserData.ChattingNumberofLines)
		{
			// 혹시 모르니 카운트 0일 때 예외처리 
			if(_queNotify.Count > 0)
			{
				NotifyInfo info = _queNotify.Dequeue();
			}
		}
		
		// The oldest entry is dropped only when the pool already exceeds the limit before this
		// add, so with a limit of 5 a sixth entry is kept and a seventh pushes out the first; the
		// pool holds up to one more than the setting.
		_queNotify.Enqueue( item );
	}
	
	public void UpdateMessagePool()
	{
		if( _queNotify != null)
		{
			if(_queNotify.Count > 0)
			{
				int queCount = _queNotify.Count;
				// The count is read once before the loop. NotifyMessage can put an entry back into
				// the pool when pop-ups are not allowed, and the fixed bound keeps those re-added
				// entries out of this pass, so the loop always ends. Entries whose own
				// IsAvailable check fails are dropped.
				for(int i = 0; i < queCount; ++i)
				{
					NotifyInfo info = _queNotify.Dequeue();
					// 채팅 UI가 나오면 
					if(info.IsAvailable())
					{
						// The stored autoCloseTime comes back as deltaTime. refresh is false here,
						// so replayed entries do not call UpdateNotifyPosition one by one.
						NotifyMessage(info.text, info.obj, info.scripttxt, info.scriptcolor, info.autoCloseTime, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Lets the notify frame resize; it does nothing before Initialize has set notifyFrame.
	/// </summary>
	public void UpdateNotifyFrame()
	{
		if(notifyFrame != null)
		{
			notifyFrame.OnUpdateSize();
		}
	}
	
	/// <summary>
	/// Shrinks both the pooled queue and the visible pop-ups to ChattingNumberofLines, then
	/// repositions the frame with the false flag rather than the true one NotifyMessage uses.
	/// </summary>
	public void RefreshChatLine()
	{
		if(_queNotify.Count > 0)
		{
			int orgCount = _queNotify.Count;
			int endPoint = orgCount - 1;
			// Dequeues the count minus the limit, oldest first: with 8 queued and a limit of 5, i
			// runs 7, 6, 5 and three entries go, leaving 5. At or below the limit the body never
			// runs.
			for( int i = endPoint ; i >= UserDataManager.GetCurrentUserData.ChattingNumberofLines; --i )
			{
				NotifyInfo info = _queNotify.Dequeue();
				// 폴 큐에 있는 노티파이가..초과되면 지움. 
			}
		}
		
		if( m_notifies.Count >= UserDataManager.GetCurrentUserData.ChattingNumberofLines)
		{
			int startLine = 0;
			int endPoint = (m_notifies.Count - 1);
			// Always removes at index 0, so the oldest pop-ups go: 7 visible with a limit of 5
			// gives i = 6, 5 and two removals, leaving 5.
			for( int i = endPoint; i >= UserDataManager.GetCurrentUserData.ChattingNumberofLines; --i)
			{
				m_notifies[startLine].DestoryNotify();
				m_notifies.RemoveAt(startLine);
			}
		}
		
		if( notifyFrame != null)
		{
			notifyFrame.UpdateNotifyPosition(false);
		}
	}
	
	/// <summary>
	/// With IsToggleChattingLine set, every visible pop-up has its coroutines cleared; otherwise
	/// they are restarted. The setting is read again for each pop-up.
	/// </summary>
	public void SetDisplayChatLine()
	{
		for( int i = 0; i < m_notifies.Count; ++i)
		{
			if(UserDataManager.GetCurrentUserData.IsToggleChattingLine == true)
			{
				m_notifies[i].ClearCoroutines();
			}
			else
			{
				m_notifies[i].RefreshCoroutines();
			}
		}
	}
	
	public void RefreshNotifies()
	{
		if(m_notifies != null)
		{
			bool noneActive = false;
			// Walks backward so RemoveAt cannot shift entries not yet visited. Each inactive
			// pop-up is destroyed and removed, and the frame is repositioned only if at least one
			// went.
			for( int i = m_notifies.Count - 1 ; i >= 0 ; i-- )
			{
				if( ! m_notifies[i].isActive  )
				{
					GameObject obj = m_notifies[i].gameObject;
					m_notifies[i].DestoryNotify();
					m_notifies.RemoveAt(i);
					noneActive = true;
				}
			}
			
			if(noneActive)
			{
				if(notifyFrame != null)
				{
					notifyFrame.UpdateNotifyPosition(false);
				}
			}
		}
	}
	
	private void NotifyMessage(string message, object data = null, string underLine = null, Color underLineColor = new Color(), float deltaTime = 0, bool refresh = true)
	{
		// When pop-ups are not allowed the notice is only pooled and nothing is created.
		if( false == IsChatPopupUI())
		{
			AddMessagePool(message                              ,
			               data                                 ,
			               deltaTime                            ,
			               underLine                            ,
			               underLineColor
			               );
		}
		else
		{
			// Once the count has reached the limit, one oldest pop-up is destroyed to make room
			// before the new one is added.
			if( m_notifies.Count >= UserDataManager.GetCurrentUserData.ChattingNumberofLines)
			{
				m_notifies[0].GetComponent<ChatNotifyPopup>().DestoryNotify();
				m_notifies.RemoveAt(0);
			}

			GameObject obj1 = UnityEngine.Object.Instantiate( m_noticePrefab ) as GameObject;
			ChatNotifyPopup notify = obj1.AddComponent<ChatNotifyPopup>();
			// Emoticon animations on the pop-ups already shown are stopped before the new one is
			// initialised.
			for (int i = 0; i < m_notifies.Count; ++i)
				m_notifies[i].StopEmoticonAni();
			// OnMsgTouch becomes the tap handler, so tapping a pop-up opens the same detail popups
			// as tapping a history row.
			notify.Init( message , deltaTime , data , OnMsgTouch, underLine, underLineColor );
			m_notifies.Add( notify );
			// Parented under NoticePopupFrame at its origin; the frame later places it through
			// UpdateNotifyPosition.
			obj1.transform.parent = GameUI.uiCommonUI.transform.Find("NoticePopupFrame");
			obj1.transform.localPosition = new Vector3(0, 0 ,0);
			
			// 약간 유동적인 연출을 위해 개별 시간 갱신 
			for (  int i = 0; i < m_notifies.Count; ++i )
			{
				// Each auto-close time becomes 1.5 × count − 1 − 1.5 × index, where the −1 comes
				// after the multiplication. With three pop-ups, index 0 gets 3.5, index 1 gets 2.0
				// and index 2, the new one, gets 0.5. Each call rewrites all of them and restarts
				// their coroutines.
				m_notifies[i].info.autoCloseTime = 0;
				m_notifies[i].info.autoCloseTime += refreshTime * m_notifies.Count - 1;
				m_notifies[i].info.autoCloseTime -= refreshTime * i;
				m_notifies[i].RefreshCoroutines();
		    }

			// Replays from the pool pass false and skip this reposition.
			if( refresh )
			{
				if( notifyFrame != null)
				{
					notifyFrame.UpdateNotifyPosition(true);
				}
			}
		}
	}

	//------------------------------
	
	public void Initialize(TWMessenger messenger)
	{
		// Later calls return at once, so the delegate wiring and lookups below happen only once
		// per component.
		if( m_isInited ) return;
		m_isInited = true;

		blockUserIDList.Clear();
		
		UIButton closeBtn = base.transform.Find("Body/Button_Close").GetComponent<UIButton>();
		closeBtn.SetInputDelegate( OnClose );
		
		UIButton emoticonBtn = base.transform.Find("Body/01Top/Emoticon_Button").GetComponent<UIButton>();
		emoticonBtn.SetInputDelegate( OnEmoticon );
		
		// The detail popups are siblings of the chat window under the same parent. They start
		// hidden, and their static OpenPopup methods show them later.
		userInfoChatPopup = base.transform.parent.Find("Popup_UserInfo").GetComponent<UserInfoChatPopup>();
		userInfoChatPopup.gameObject.SetActive(false);
		
		unitInfoChatPopup = base.transform.parent.Find("Popup_UnitInfoUI").GetComponent<UnitInfoChatPopup>();
		unitInfoChatPopup.gameObject.SetActive(false);
		
		equipmentInfoChatPopup = base.transform.parent.Find("Popup_EquipInfoUI").GetComponent<EquipmentInfoChatPopup>();
		equipmentInfoChatPopup.gameObject.SetActive(false);
		
		emoticonChatPopup = base.transform.parent.Find("Popup_Emoticon").GetComponent<EmoticonChatPopup>();
		emoticonChatPopup.gameObject.SetActive(false);
		
		jewelInfoChatPopup = base.transform.parent.Find("Popup_JewelInfoUI").GetComponent<JewelInfoChatPopup>();
		jewelInfoChatPopup.gameObject.SetActive(false);

		Transform settingPopupRoot = Util.GetChild<Transform>(base.transform.parent, "Popup_Chatting_setting");
		// If the settings object lacks the component, one is added, so chatSettingPopup is set
		// whenever the object exists.
		chatSettingPopup = settingPopupRoot.GetComponent<ChattingSetttingPopupState>();
		if (chatSettingPopup == null)
		{
			chatSettingPopup = settingPopupRoot.gameObject.AddComponent<ChattingSetttingPopupState>();
		}
		settingPopupRoot.gameObject.SetActive(false);
		

		m_noticeText = base.transform.Find("Body/Notice").GetComponent<UIDynamicLabel>();
		m_history = base.transform.Find("Body/ChatHistory").GetComponent<UIScrollList>();
		
		m_textField = base.transform.Find("Body/01Top/Chattion_Frame/Text_Field").GetComponent<UITextField>();
		m_textField.SetFocusDelegate( OnFocus );
		m_textField.SetCommitDelegate( OnMsgCommit );
		
		m_chatGroupText = base.transform.Find("Body/01Top/Channel_Frame/Text_Field").GetComponent<UITextField>();
		m_chatGroupText.SetFocusDelegate( OnFocus );
		m_chatGroupText.SetCommitDelegate( OnChannelCommit );
		// Channel text is clamped by OnCheckChannelValidation while it is typed and acted on by
		// OnChannelCommit.
		m_chatGroupText.SetValidationDelegate( OnCheckChannelValidation );
		
		
		m_textField.type = TouchScreenKeyboardType.Default;
		// The channel field takes only a number, so it gets the number pad.
		m_chatGroupText.type = TouchScreenKeyboardType.NumberPad;
		
		// NotifyMessage instantiates this prefab for every pop-up, so it must be loaded before the
		// first notice can appear.
		m_noticePrefab = Game.contents.Load("Prefabs/NoticePopup", typeof(GameObject)) as GameObject;

		UIButton settingIcon = base.transform.Find("Body/01Top/Setting_Button").GetComponent<UIButton>();
		settingIcon.SetInputDelegate( OnChatSettingPopup );

		// Notify frame 
		Transform notifyFrameRoot = GameUI.uiCommonUI.transform.Find("NoticePopupFrame");
		// As with the settings popup, a missing ChatNotifyFrame component is added before Init is
		// called.
		notifyFrame = notifyFrameRoot.GetComponent<ChatNotifyFrame>();
		if( notifyFrame == null )
		{
			notifyFrame = notifyFrameRoot.gameObject.AddComponent<ChatNotifyFrame>();
		}
		notifyFrame.Init();
		
		// The chat window starts hidden.
		base.gameObject.SetActive(false);
		
		// Same scroll value the add methods set after a new row.
		m_history.ScrollPosition = 1;
		
		Util.SetLocalize( base.transform, "Body/01Top/Channel_Frame/Channel_Button/Channel_Text", "TWChatUI_Channel", new object[0]);
		Util.SetLocalize( base.transform, "Body/00BG/Text_Info", "TWChatUI_GuideChangeChannel", new object[0]);

		chatBoxBlack = Util.GetChild<PackedSprite>(base.transform, "Body/Box_Black");
		chatBackBlack = Util.GetChild<PackedSprite>(base.transform, "BACK_BLACK");
		// The backing alpha is set from the game state at the time of this call.
		SetChatBoxAlpha();

		// The system notice popup starts hidden; the settings component stays in chatSettingPopup.
		GameObject systemNoticePopup = GameUI.uiCommonUI.transform.Find("SystemNoticeGroup/Popup_SystemNotice").gameObject;
		systemNoticePopup.SetActive(false);
	}

	/// <summary>
	/// Sets the translucency of the two dark backing sprites from the game state. Outside play the
	/// chat box gets alpha 0.7 and the full-screen back 0.6; in play both get 0.784. Nothing
	/// changes unless both sprites exist.
	/// </summary>
	public void SetChatBoxAlpha()
	{
		if (chatBoxBlack != null)
		{
			if (chatBackBlack != null)
			{
				if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
				{
					chatBoxBlack.SetColor(new Color(1f, 1f, 1f, 0.7f));
					chatBackBlack.SetColor(new Color(1f, 1f, 1f, 0.6f));
				}
				else
				{
					chatBoxBlack.SetColor(new Color(1f, 1f, 1f, 0.784f));
					chatBackBlack.SetColor(new Color(1f, 1f, 1f, 0.784f));
				}
			}
		}
	}


	private string[] SplitChatLine(string str) 
	{
		// Splits on tags of the form [text] with no brackets inside, and drops the tags
		// themselves. For "[a]x[b]y" the pieces are "", "x" and "y".
		string[] tmpStr = System.Text.RegularExpressions.Regex.Split(str , @"\[[^\[\]]+\]");
		// Without any bracket tag the split gives one piece, so the result is empty and
		// AddMessageEx takes its single-mesh branch. So does a line with text before the first tag,
		// such as a user's "Mina : hi[emo1]": it is shown whole, as one without tags.
		if( tmpStr[0] != string.Empty ) return new string[0];
		// The first piece is empty here, so it is skipped and piece k goes to slot k − 1. The
		// example returns {"x", "y"}, each trimmed.
		string[] ret = new string[tmpStr.Length - 1];
		if(tmpStr.Length > 1)
		{
			for(int k = 0; k < tmpStr.Length; ++k)
			{
				if( tmpStr[k] != string.Empty ) ret[k - 1] = tmpStr[k].Trim();
			}
		}
		return ret;
	} 
	
	/// <summary>
	/// Wraps one colour for AddMessageEx. That is enough for its single-mesh branch, which reads
	/// only colorEx[0].
	/// </summary>
	private Color[] ColorArray(Color color)
	{
		Color[] ret = new Color[1];
		ret[0] = color;
		return ret;
	}

	
	/// <summary>
	/// Adds a history row drawn with Unity TextMesh objects parented to the row. A line without
	/// leading tags goes into one mesh with emoticon markup; a tag-split line gets one mesh per
	/// slice, laid side by side. Returns the row's GameObject, or null when the history, the row or
	/// its SpriteText is missing.
	/// </summary>
	public GameObject AddMessageEx( Color[] colorEx , string msg, ChatType type = ChatType.None, bool bMine = false)
	{
        TextMesh displayText = null;
        GameObject go = null;

        string[] strSlice = SplitChatLine(msg);
        float[] span = new float[strSlice.Length];
		
		if( m_history == null )
			return null;
        if( m_history.Count > MaxChatHistoryCount )
        {
            m_history.RemoveItem(0, true);
        }
        

		// 메세지 프리팹 load		
		if( m_ChatMessagePrefab == null )
		     m_ChatMessagePrefab = (GameObject)Game.contents.Load("Prefabs/ChatMessage", typeof(GameObject));
		
		UIListItemContainer item = m_history.CreateItem( m_ChatMessagePrefab ) as UIListItemContainer;
		
		if( item == null )
			return null;
		
		SpriteText sprite = item.transform.Find("Message").GetComponent<SpriteText>();
	
		if( sprite == null )
			return null;
		
		// The SpriteText gets the raw text first; it is overwritten below only when CropString
		// returns a result.
		sprite.Text = msg;

		if (strSlice.Length == 0)
		{
			if (m_ChatMessageExPrefab == null)
				m_ChatMessageExPrefab = (GameObject)Game.contents.Load("Prefabs/MessageEx", typeof(GameObject));

			GameObject goEx = (GameObject)GameObject.Instantiate(m_ChatMessageExPrefab);
			goEx.transform.parent = item.transform;

			goEx.transform.localPosition = new Vector3(-668f, 5.4f, 0);
			goEx.transform.localRotation = Quaternion.identity;

			TextMesh tmTextMeshEx = goEx.transform.GetComponent<TextMesh>();

			tmTextMeshEx.color = colorEx[0];

			Transform Tranform = goEx.transform.GetComponent<Transform>();

			tmTextMeshEx.characterSize = 11.5f;
			tmTextMeshEx.fontSize = 35;
			tmTextMeshEx.anchor = TextAnchor.MiddleLeft;
			tmTextMeshEx.alignment = TextAlignment.Left;
			tmTextMeshEx.text = Emoticon.markup(Tranform, msg, tmTextMeshEx);

			go = goEx;
			displayText = tmTextMeshEx;
		}
		else
		{
			for (int i = 0; i < strSlice.Length; ++i)
			{
				if (m_ChatMessageExPrefab == null)
					m_ChatMessageExPrefab = (GameObject)Game.contents.Load("Prefabs/MessageEx", typeof(GameObject));

				GameObject goEx = (GameObject)GameObject.Instantiate(m_ChatMessageExPrefab);
				goEx.transform.parent = item.transform;

				TextMesh tmTextMeshEx = goEx.transform.GetComponent<TextMesh>();

				// colorEx needs a colour for each slice, indexed like strSlice.
				tmTextMeshEx.color = colorEx[i];

				Transform Tranform = goEx.transform.GetComponent<Transform>();

				tmTextMeshEx.characterSize = 11.5f;
				tmTextMeshEx.fontSize = 35;
				tmTextMeshEx.anchor = TextAnchor.MiddleLeft;
				tmTextMeshEx.alignment = TextAlignment.Left;
				tmTextMeshEx.text = Emoticon.markup(Tranform, strSlice[i], tmTextMeshEx);


				// The measured width of each slice sets where the following slices start.
				span[i] = Util.GetTextMeshValue(tmTextMeshEx);

				// Slice 0 starts at x −668. Later slices start 12.06 past the sum of the earlier
				// widths, since −655.94 is −668 + 12.06; with a first width of 100 the second
				// slice starts at −555.94. Only the first three slices get a position here.
				if (i == 0)
				{
					goEx.transform.localPosition = new Vector3(-668f, 5.4f, 0);
				}
				else if (i == 1)
				{
					goEx.transform.localPosition = new Vector3(-655.94f + span[0], 5.4f, 0);
				}
				else if (i == 2)
				{
					goEx.transform.localPosition = new Vector3(-655.94f + span[0] + span[1], 5.4f, 0);
				}
			}
		}
		
		// CropString fits the mesh to 1170 units. A non-null result replaces both the mesh text
		// and the SpriteText and sets line spacing to 0.72.
		string processedText = Util.CropString(displayText, 1170f);
		if (processedText != null)
		{
			displayText.lineSpacing = 0.72f;
			sprite.Text = displayText.text = processedText;
		}
		
		// 다 added 시킨 후에 해당 라벨 색상 확인하여 언더라인 사이즈 어데자트,,..
		if (go != null)
		{
			// go is set only in the single-mesh branch, so the underline is adjusted or removed
			// only for rows drawn that way.
			TextMesh txtMesh = go.transform.GetComponent<TextMesh>();

			Transform underLine = item.transform.Find("Underline");
			PackedSprite tmpULSprite = underLine.GetComponent<PackedSprite>();
			if (type == ChatType.Messege)
			{
				string chattingMsg = msg;
				int lineCount = 0;

				string[] customTextMesh = chattingMsg.Split(':');
				// A Messege line must contain ':'. Everything before the first one is the nickname
				// ("Player : hi" gives "Player "), and the underline is sized to that text's
				// width.
				string chatNickName = chattingMsg.Substring(0, chattingMsg.IndexOf(":"));

				float nicknameWidth = Util.GetTextMeshValue(txtMesh, chatNickName);
				tmpULSprite.SetSize(nicknameWidth, tmpULSprite.height);

				if (bMine)
					tmpULSprite.Color = MyMessageColor;
				else
					tmpULSprite.Color = MessageColor;

				// The line count of the cropped text sets the underline height: y −27 for one
				// line, −6 for two and 16 for three or more, always at z −0.5.
				string[] strShared = processedText.Split('\n');
				lineCount = strShared.Length;
				if (lineCount == 1)
				{
					underLine.transform.localPosition = new Vector3(underLine.transform.localPosition.x
						, -27f
						, -0.5f);
				}
				else if (lineCount == 2)
				{
					underLine.transform.localPosition = new Vector3(underLine.transform.localPosition.x
						, -6f
						, -0.5f);
				}
				else
				{
					underLine.transform.localPosition = new Vector3(underLine.transform.localPosition.x
						, 16f
						, -0.5f);
				}
			}
			else
			{
				// DestroyImmediate removes the underline now, before item.ScanChildren runs below,
				// rather than at the end of the frame as Destroy would.
				GameObject.DestroyImmediate(underLine.gameObject);
			}
		}
		
		// Rescans the row so the list sees the new meshes, then lays out all rows again.
		item.ScanChildren();
		m_history.RepositionItems();

		// Snaps the scroll only if the previously added row is still active. m_prevChatMessage is
		// static and shared with AddMessage, so adding the very first row does not scroll.
		if (m_prevChatMessage != null)
		{
			if (m_prevChatMessage.activeSelf)
				m_history.ScrollPosition = 1;
		}
		m_prevChatMessage = item.gameObject;

		return item.gameObject;
	}
	
	/// <summary>
	/// Adds a history row that uses the prefab's UIDynamicLabel. If underLineTxt is given, the
	/// underline marks that substring of the label; otherwise the underline is removed. Returns
	/// null when the history, the row or its label is missing.
	/// </summary>
	public GameObject AddMessage(string msg
								, ChatType type = ChatType.None
								, string underLineTxt = ""
								, Color underLineColor = new Color())
	{
		if( m_history == null )
			return null;
		if( m_history.Count > MaxChatHistoryCount )
		{
			m_history.RemoveItem(0, true);
		}
		
		// 기존에 애니메이션 중인 애들 bulloon 애니메이션 해제 
		for( int i = 0 ; i < m_history.Count ; ++i )
		{
			// Every existing row stops its emoticon animation before the new row is made.
			UIListItemContainer item = m_history.GetItem(i) as UIListItemContainer;
			if( item != null )
			{
				item.StopEmoticonAniFromDynamicLabel();
			}
		}
		
		if( m_ChatMessagePrefab == null )
		     m_ChatMessagePrefab = (GameObject)Game.contents.Load("Prefabs/ChatMessage", typeof(GameObject));
		
		UIListItemContainer item2 = m_history.CreateItem( m_ChatMessagePrefab ) as UIListItemContainer;
		if( item2 == null )
			return null;

		UIDynamicLabel label = item2.transform.Find("Message").GetComponent<UIDynamicLabel>();
		if( label == null )
			return null;
		label.EmoticonText = UIDynamicLabel.IsEmoticonMaxStr(msg); // 이모티콘 max값으로 출력할건지..
		
		PackedSprite underLine = item2.transform.Find("Underline").GetComponent<PackedSprite>();
		if( !string.IsNullOrEmpty(underLineTxt) )
		{
			// The underline moves by the substring's start position in the label, drops by its own
			// height to sit under the text, and goes to z −0.5. Its width is the substring's
			// measured width.
			Vector3 pos = underLine.transform.localPosition;
			pos += label.GetDynamicTextStartPos(underLineTxt);
			pos.z = -0.5f;
			pos.y -= underLine.height;
			underLine.transform.localPosition = pos;
			
			float width = label.GetDynamicTextWidth(underLineTxt);
			underLine.SetSize(width, underLine.height);
			
			underLine.Color = underLineColor;
		}
		else
		{
			GameObject.DestroyImmediate(underLine.gameObject);
		}
		
		
		item2.ScanChildren();
		m_history.RepositionItems();

		// Same scroll rule as AddMessageEx, and the same shared static.
		if (m_prevChatMessage != null)
		{
			if (m_prevChatMessage.activeSelf)
				m_history.ScrollPosition = 1;
		}
		m_prevChatMessage = item2.gameObject;

		return item2.gameObject;
	}
	
	/// <summary>
	/// Clears the notice and gives its space back to the history through UpdateNotice.
	/// </summary>
	public void SetNoticeEmpty()
	{
		m_noticeText.Text = string.Empty;
		
		UpdateNotice();
	}
	
	/// <summary>
	/// Shows the first two notices that pass every filter, joined by a line break. If none pass,
	/// the label keeps its earlier text; clearing it takes SetNoticeEmpty.
	/// </summary>
	public void SetNotice(List<NoticeStruct> param_struct = null)
	{
		string[] strSlice = { string.Empty, string.Empty};
		int sliceCount= 0;
		for (int i = 0; i < param_struct.Count; ++i)
		{
			NoticeStruct tmpStr = param_struct[i];

			// A notice for an app version newer than the installed one is skipped; an empty
			// version passes.
			if (tmpStr.version != string.Empty)
			{
				if (Util.ToResourceVersionInteger(tmpStr.version) > Util.ToResourceVersionInteger(NativeBridgeInterface.GetInstance().GetAppVersion()))
				{
					continue;
				}
			}
			if (!tmpStr.country.Equals(LocalizedText.GetLanguage()))
			{
				continue;
			}

			// The window is inclusive: a notice shows when beginTime ≤ now ≤ endTime on the
			// estimated server clock.
			long curServerTime = TWNetwork.EstimatedCurrentServerTime;
			if (curServerTime - tmpStr.beginTime < 0)
			{
				continue;
			}
			if (curServerTime - tmpStr.endTime > 0)
			{
				continue;
			}

			// Only an empty market or "GO" passes.
			if (tmpStr.market != string.Empty && tmpStr.market != "GO") //마켓이 다르면 계속 돌려서 패스
			{
				continue;
			}

			strSlice[sliceCount++] = tmpStr.noticeMsg;

			// Stops after two, the size of strSlice.
			if (sliceCount == 2)
				break;
		}

		if(!string.IsNullOrEmpty(strSlice[1]))
			m_noticeText.Text = string.Format("{0}\n{1}", strSlice[0], strSlice[1]);
		else if(!string.IsNullOrEmpty(strSlice[0]))
			m_noticeText.Text = string.Format("{0}", strSlice[0]);

		UpdateNotice();
	}
	
	private void UpdateNotice()
	{
		float noticeH = 0;
		
		if( !String.IsNullOrEmpty(m_noticeText.Text) )
		{
			noticeH = m_noticeText.GetHeight;
			
			Vector3 pos = m_history.transform.localPosition;
			// pos.y works out to −noticeH/2 − 30. A 60-high notice puts the history at y −60 and
			// shrinks its viewable height from 700 to 640.
			pos.y = - noticeH + noticeH/2.0f - 30.0f;
			m_history.transform.localPosition = pos;
			
			m_history.viewableArea = new Vector2(1360.0f, 700.0f - noticeH);
		}
		else
		{
			Vector3 pos = m_history.transform.localPosition;
			pos.y = -30.0f;
			m_history.transform.localPosition = pos;
			
			// viewArea 사이즈 다시 조정 
			m_history.viewableArea = new Vector2(1360.0f, 700.0f);
		}
		
		// Recomputes the list camera for the new viewable area.
		m_history.UpdateCamera();
	}
	
	//------------------------------
	private void OnMsgTouch(ref POINTER_INFO info)
	{
		if( info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// The tapped object is cast to UIButton with no type check, and its Data decides which
		// detail popup opens.
		UIButton bt = info.targetObj as UIButton;
		if( bt.Data == null )
			return;
		
		if( bt.Data is Friend )
		{
			Friend f = bt.Data as Friend;
			// Tapping the player's own entry does nothing.
			if( f.id == UserStat.MyStat.Userid  )
				return;
			
			UserInfoChatPopup.OpenPopup(f);
		}
		else if( bt.Data is TWUnitInstance )
		{
			TWUnitInstance instance = bt.Data as TWUnitInstance;
			
			UnitInfoChatPopup.OpenPopup(instance);
		}
		else if( bt.Data is TWEquipmentInstance )
		{
			TWEquipmentInstance instance = bt.Data as TWEquipmentInstance;
			
			EquipmentInfoChatPopup.OpenPopup(instance);
		}
		else if( bt.Data is TWJewelInstance )
		{
			TWJewelInstance instance = bt.Data as TWJewelInstance;
			
			JewelInfoChatPopup.OpenPopup(instance);
		}
	}
	
	/// <summary>
	/// Moves every visible pop-up back into the pool, oldest first, and destroys it. The pool's
	/// limit still applies, so with many pop-ups the earliest ones can be dropped. The frame is
	/// then collapsed by a y scale of 0.
	/// </summary>
	public void RemoveAllNotify()
	{
		for( int i = 0 ; i < m_notifies.Count ; ++i )
		{
			AddMessagePool(m_notifies[i].info.text,
							m_notifies[i].info.obj,
							m_notifies[i].info.autoCloseTime, 
							m_notifies[i].info.scripttxt,
							m_notifies[i].info.scriptcolor);

			m_notifies[i].DestoryNotify();
		}
		
		m_notifies.Clear();
		
		Transform notifyRoot = GameUI.uiCommonUI.transform.Find("NoticePopupFrame");
		notifyRoot.localScale = new Vector3(1.0f, 0.0f, 1.0f);
	}
	
	
	/// <summary>
	/// Pop-ups are allowed only in the play or title state, and only when the sub-state stack is
	/// empty or holds one state. That state must not be a full-closing popup (the main popup is
	/// exempt from this check), a menu, a dialog or a cinema, or one of the gain or result popups
	/// listed below. Two or more stacked sub-states always block them.
	/// </summary>
	public bool IsChatPopupUI()
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY || Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE )
		{
			if( Game.CountSubGameStateStack > 1 )
				return false;
			if( Game.CountSubGameStateStack == 1 )
			{
				if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_MAIN_POPUP)
				{
					PopupState ps = Game.SubGameStateOBJECT as PopupState;
					if( ps != null && ps.IsFullClose() )
						return false;
				}
				if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_MENU
					|| Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_DIALOG
					|| Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_CINEMA
					|| Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ONCECINEMA)
				{
					return false;
				}
				
				if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_GAIN_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_GAINPOPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_GET_ITEM_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_GET_DIAMA_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_GUILD_GET_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BUTTLE_EXP_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BUTTLE_RESULT_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_RAID_RESULT_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ARENAPVP_RESULT_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BossBattleRESULT_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ChallengeBattleRESULT_POPUP
				   || Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_RankDungeonRESULT_POPUP )
				{
					return false;
				}
			}
			
			return true;
		}
		
		return false;
		
	}
	
	//------------------------------
	private void InitTextField(UITextField textfield)
	{
		// Empties a field through SetInputText with the cursor at 0.
		int insertionPoint = 0;
		string newText = textfield.SetInputText( string.Empty, ref insertionPoint );
	}
	
	private void OnClose(ref POINTER_INFO info)
	{
		if( info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		GameUI.Instance.ChattingButton();
	}
	
	private void OnEmoticon(ref POINTER_INFO info)
	{
		if( info.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// Opens the emoticon popup for m_textField on a tap.
		EmoticonChatPopup.OpenPopup(m_textField);
	}
	
	
	private void OnFocus(UITextField field)
	{
		IMECompositionMode alphaMode;
		
		// IME composition is turned on while the field has focus and set back to Auto when it
		// loses it. The text is then set again with the cursor at its end.
		if(field.GotFocus())
		{
			alphaMode = IMECompositionMode.On;
		}
		else
		{
			alphaMode = IMECompositionMode.Auto;
		}
		
		Input.imeCompositionMode = alphaMode;
		
		int insertionPoint = field.Text.Length;
		
		string newText = field.SetInputText( field.Text , ref insertionPoint );
	}
	
	// The typed line goes out as a normal chat message under the player's nickname, with prohibited words
	// masked. An empty line sends nothing.
	private void OnMsgCommit(IKeyFocusable control)
	{
		TWChatClient client = GameUI.uiCommonUI.transform.Find("Messenger").GetComponent<TWChatClient>();
		// Without a connected client a toast is shown and the typed text stays in the field.
		if( !client.IsConnected )
		{
			GameUI.ToastPopupMessegeWithTextID("TWChat_CannotUseChatServer", 0);
			return;
		}
		
		string displayText = control.Content.Trim();
		if( displayText.Length == 0 )
			return;
		
		SendNormalNotify(ChatType.Messege, Game.GetFilteredStringWithChatProhibitedWord(displayText), PlayerInfo.nickname);
		// The field is cleared only after the send was handed to SendNormalNotify.
		m_textField.Text = string.Empty;
	}
	
	//채널 체팅방 
	private void OnChannelCommit(IKeyFocusable control)
	{
		// Asks the messenger to change channel when the typed number differs from
		// m_lastChannelNum. m_lastChannelNum itself changes only in OnRecvChangeGroup, after the
		// server answers. Without a connection a toast is shown instead.
		TWChatClient client = GameUI.uiCommonUI.transform.Find("Messenger").GetComponent<TWChatClient>();
		if( !client.IsConnected )
		{
			GameUI.ToastPopupMessegeWithTextID("TWChat_CannotUseChatServer", 0);
			return;
		}
		
		string displayText = control.Content.Trim();
		if( displayText.Length == 0 )
		{
			// An empty field is refilled with the current channel.
			m_chatGroupText.Text = m_lastChannelNum.ToString();
			return;
		}
		
		int channelNum = m_lastChannelNum;
		
		// Text that is not a number keeps the current channel, so nothing is sent.
		if ( !int.TryParse(displayText, out channelNum))
			channelNum = m_lastChannelNum;
		
		if( m_lastChannelNum != channelNum)
			TWMessenger.Instance.SendChangeGroup(channelNum);
	}
	
	/// <summary>
	/// Runs on each edit. Empty text passes so the field can be cleared. Anything else becomes a
	/// number from 1 to 999999: "0" becomes "1", and text that int.TryParse rejects, such as "abc"
	/// or "99999999999" (beyond int), becomes the current channel.
	/// </summary>
	private string OnCheckChannelValidation(UITextField field, string text, ref int insertionPoint)
	{
		if( text.Length == 0 )
			return text;
		int channelNum = m_lastChannelNum;
		if ( !int.TryParse(text, out channelNum))
			channelNum = m_lastChannelNum;
		
		return Mathf.Clamp(channelNum, 1, 999999).ToString();
	}
	
	public void OnConnected()
	{
	}
	
	public void OnPingFailed()
	{
		// Writes a disconnect line in DisconnectedColor, then drops the messenger connection.
		string result = Util.ColorToString(DisconnectedColor) + LocalizedText.GetText("TWChatUI_ServerDisconnected");
		GameObject emptyGo = AddMessage(result);
		
		TWMessenger.Instance.DisconnectMessenger();
	}

	public void OnRecvLogin(int chatGroupNum)
	{
		// A login reply is handled as a successful join of the given group.
		OnRecvChangeGroup(true, chatGroupNum);
	}
	
	public void OnRecvUserChat( bool result )
	{
		
	}
	
	private void CommonSystemNotify( string result
									, int chatType = (int)ChatType.None
									, object data = null
									, string underLine = ""
									, Color underLineColor = new Color())
	{
		GameObject utem = AddMessage(result
					, (ChatType)chatType
					, underLine
					, underLineColor);
		
		BoxCollider collider = utem.transform.Find("Button").GetComponent<BoxCollider>();

		UIButton btn = utem.transform.Find("Button").GetComponent<UIButton>();
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, btn.transform.localPosition.y, -30.0f);

		UIDynamicLabel label = utem.transform.Find("Message").GetComponent<UIDynamicLabel>();
		// The collider is at least 40 high and its center is set to 20 − height/2, which keeps its
		// top edge at y 20. A 40-high label gives center 0 (−20 to 20); a 100-high one gives
		// center −30 (−80 to 20).
		float height = Mathf.Max(label.GetHeight, 40.0f);

		collider.size = new Vector3(collider.size.x, height, collider.size.z);
		collider.center = new Vector3(collider.center.x, - height * 0.5f + 20.0f, collider.center.z);
		
		
		// Tapping the row passes data to OnMsgTouch, which picks the detail popup from its type.
		btn.SetInputDelegate( OnMsgTouch);
		btn.Data = data;
    }
	
	/// <summary>
	/// Always adds the line to the history. Outside play and title no pop-up is made, not even a
	/// pooled one. A positive delayTime defers the pop-up through GameUI.DelayedAction, and
	/// NotifyMessage then chooses between showing and pooling at that later moment.
	/// </summary>
	public void CommonMsgProcess(string result
		 , int chatType
		 , object data
		 , float delayTime = 0
		 , string underLine = ""
		 , Color underLineColor = new Color())
	{
		CommonSystemNotify( result, chatType, data, underLine, underLineColor);
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY || Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE )
		{
			if( delayTime <= 0 )
				NotifyMessage(result, data, underLine , underLineColor);
			else
				GameUI.Instance.DelayedAction(()=>NotifyMessage(result, data, underLine , underLineColor), delayTime);
		}
	}
	
	/// <summary>
	/// Parsed form of a server system message; messages holds only the non-empty entries of its msg
	/// array.
	/// </summary>
	public struct SystemMessageStruct
	{
		public float			delay;
		public string			market;				// market
		public string			version;			// version	
		public string			language;			// language
		public List<string>		messages;			// messages
	}
	
	/// <summary>
	/// One notice candidate for SetNotice; beginTime and endTime are compared with
	/// TWNetwork.EstimatedCurrentServerTime.
	/// </summary>
	public struct NoticeStruct
	{
		public string			market;				// market
		public string			version;			// version
		public string			country;			// country
		public string			noticeMsg;			// noticeMsg
		public long				beginTime;			// beginTime
		public long				endTime;			// endTime
	}
	
	public void OnRecvServerChatNotify(string jsonSource)
	{
		JSONObject obj = JSONObjectPool.Get(jsonSource);
		
		SystemMessageStruct param_struct = new SystemMessageStruct();
		param_struct.delay		= (float)obj.GetField("delay").n;
		param_struct.market		= obj.GetField("market").str;
		param_struct.version	= obj.GetField("version").str;
		param_struct.language	= obj.GetField("language").str;
		
		// Same version, language and market filters as SetNotice; a message that fails any of them
		// is not passed on.
		if( param_struct.version != string.Empty )
		{
			if( Util.ToResourceVersionInteger(param_struct.version) > Util.ToResourceVersionInteger(NativeBridgeInterface.GetInstance().GetAppVersion()) )
			{
				return;
			}
		}
		if( !param_struct.language.Equals( LocalizedText.GetLanguage() ) )
		{
			return;
		}
		if( param_struct.market != string.Empty )
		{
			if( param_struct.market != "GO" ) //마켓이 다르면 계속 돌려서 패스
			{
				return;
			}
		}
		
		param_struct.messages = new List<string>();
		JSONObject list = obj.GetField("msg");
		// null and empty strings in the msg array are skipped.
		for (int i = 0; i < list.Count; ++i) 
		{
			string tmpMsgStr = list[i].str;
			if( tmpMsgStr != null )
			{
				if( tmpMsgStr != string.Empty )
				{
					param_struct.messages.Add(tmpMsgStr);
				}
			}
		}

        // The messages go to TWMessenger with their delay only in play or title state.
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY || Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
            TWMessenger.Instance.AddSystemNotifyMessageList(param_struct.messages, param_struct.delay);

        JSONObjectPool.Release(obj);
	}
	
	private struct EquipNotify
	{
		private Color m_notfiyColor;
		private string m_notifyTitle;
		
		private Color m_nameColor;
		private string m_nameTitle;
		
		private Color m_iconColor;
		private string m_iconTitle;
	}
	
	/// <summary>
	/// Sent and received as the integer chat_type field, so each value's position is part of the
	/// message format; None is 99.
	/// </summary>
	public enum ChatType
	{
		Messege,//0
		Cheers,
		GuildN,
		GuildV,
		Secreat,
		Parameter,
		Invite,
		ChatLink,
		SNSEvent,
		SecretStageBook,
		ACCEPT_FRIEND,
		DEL_FRIEND,
		None = 99
	}
	
	public void OnRecvUserWideChat(bool success)
	{
	}
	
	public void OnRecvUserListChat( int send_count )
	{
	}
	
	public void OnRecvUserGuildChat( bool success )
	{
		
	}
	
	/// <summary>
	/// Stores each user's guild number as text on the matching friend, then runs the callback from
	/// SendUserInfoList once and clears it.
	/// </summary>
	public void OnRecvUserInfoList(List<TWMessenger.UserChatInfo> userChatInfoList)
	{
		foreach(TWMessenger.UserChatInfo info in userChatInfoList)
		{
			Friend friend = TWSocial.Instance.GetFriend(info.userId);
			friend.userGuildName = info.guildNum.ToString();
		}
		
		if(m_UserInfoCallback != null)
		{
			m_UserInfoCallback();
			m_UserInfoCallback = null;
		}
	}
	
	
	//---------------------------------
	
	public enum GotType
	{
		/// <summary>
		/// Travels as the integer type field. SendNormalNotify leaves None (−1) out, while
		/// SendNotify writes whatever it is given.
		/// </summary>
		None = -1,
		Gacha,
		Event,
		GachaHistory,
		FaceBook,
		Achievement,
		CertifyUser,
		Dungeon,
		Raid,
		BIRTH,
		ENHANCE,
		SUCCESS_MULTIPLE_ENCHANT,
		TICKET,
		Evolution,
		Combine
	}
	
	public void OnRecvChangeGroup(bool success , int chatGroupNum)
	{
		// A failed change is ignored. On success the channel is recorded, announced in the history
		// and shown in the channel field.
		if( !success ) return;
		m_lastChannelNum = chatGroupNum;
		
		string result =  Util.ColorToString(SystemMessageColor) + LocalizedText.GetText("TWChatUI_JoinChattingGroup", chatGroupNum);
		GameObject emptyGo = AddMessage(result);
		m_chatGroupText.Text = chatGroupNum.ToString();
	}
	

	
	public void OnRecvError( TWMessenger.ERROR error )
	{
		// Five known errors get a localized line. Any error, known or not, then sets
		// PingFailedCount to 4 and disconnects.
		string result = Util.ColorToString(SystemMessageColor);
		switch( error )
		{
		case TWMessenger.ERROR.MESSENGER_AUTH_FAILED:
			result += LocalizedText.GetText("TWChatUI_Error_InvalidUser");
			GameObject o0 = AddMessage(result);
			break;
		case TWMessenger.ERROR.MESSENGER_INVALID_USER_SEQUENCE:
			result += LocalizedText.GetText("TWChatUI_Error_MaxUser");
			GameObject o1 = AddMessage(result);
			break;
		case TWMessenger.ERROR.MESSENGER_INVALID_GROUP:
			result += LocalizedText.GetText("TWChatUI_Error_InvalidServerId");
			GameObject o2 = AddMessage(result);
			break;
		case TWMessenger.ERROR.MESSENGER_INVALID_PACKET:
			result += LocalizedText.GetText("TWChatUI_Error_SameUserConnect");
			GameObject o3 = AddMessage(result);
			break;
		case TWMessenger.ERROR.MESSENGER_SEND_PACKET:
			result += LocalizedText.GetText("TWChatUI_Error_ManyChatMsg");
			GameObject o4 = AddMessage(result);
			break;
		default:
			break;
		}

		TWMessenger.PingFailedCount = 4;
		TWMessenger.Instance.DisconnectMessenger();
	}
	
	/// <summary>
	/// Builds the chat JSON (language_code, chat_type, an optional type and user_name, and the
	/// escaped msg) and sends its string form. With no messenger or an empty msg nothing is sent.
	/// The pooled object is released after ToString, since only the string goes on.
	/// </summary>
	public void SendNormalNotify(ChatType type,
									string msg,
									string userName = "",
									GotType gotType = GotType.None)
	{
		if( TWMessenger.Instance == null )
			return;
		
		if( string.IsNullOrEmpty(msg) )
			return;

		JSONObject obj = JSONObjectPool.Get();

		obj.AddField("language_code", LocalizedText.GetLanguage());
		obj.AddField("chat_type", (int)type);
		
		if(gotType != GotType.None)
			obj.AddField("type", (int)gotType);
		
		if( !string.IsNullOrEmpty(userName) )
			obj.AddField("user_name", userName);
		
		obj.AddField("msg", Util.GetEscapeConvertString(msg));
		
		TWMessenger.Instance.SendUserChat(obj.ToString());
		
		JSONObjectPool.Release(obj);
	}

	/// <summary>
	/// Shares a unit, a piece of equipment or a jewel as item_data JSON text, with chat_type chosen
	/// by its class: a unit gets Cheers, a jewel Secreat, and equipment GuildV for Achievement or
	/// GuildN otherwise. Any other element type is sent without chat_type or item_data.
	/// </summary>
	public void SendNotify(TWElementSO item, GotType type)
	{
		if(item == null)
			return;
		
		if( TWMessenger.Instance == null )
			return;
		
		JSONObject obj = JSONObjectPool.Get();

		obj.AddField("language_code", LocalizedText.GetLanguage());
		obj.AddField("user_name", PlayerInfo.nickname);
		obj.AddField("type", (int)type);
		
		if(item is TWUnitInstance)
		{
			obj.AddField("chat_type", (int)(ChatType.Cheers));
			obj.AddField("item_data", ((item as TWUnitInstance).ToJson()).ToString());
		}
		else if(item is TWEquipmentInstance)
		{
			if((int)type == (int)GotType.Achievement)
				obj.AddField("chat_type", (int)(ChatType.GuildV));
			else
				obj.AddField("chat_type", (int)(ChatType.GuildN));

			obj.AddField("item_data", ((item as TWEquipmentInstance).CreateJSONObject()).ToString());
			
			JSONObject source = (item as TWEquipmentInstance).CreateJSONObject();
			JSONObject socketObj = JSONObjectPool.Get();
			// Each filled socket is written under a 1-based key, so a jewel at index 0 becomes
			// socket1. Empty sockets are left out, and socket_data is sent as the text of this
			// object.
			for(int i = 0; i < (item as TWEquipmentInstance).socketCount; ++i)
			{
				TWJewelInstance socketItem = (item as TWEquipmentInstance).GetJewelInstance(i);
				if( socketItem != null ) 
				{
					socketObj.AddField(string.Format("socket{0}", (i+1).ToString()),
						socketItem.CreateJSONObject());
				}
			}
			obj.AddField("socket_data", string.Format("{0}", socketObj));
		}
		else if(item is TWJewelInstance)
		{
			obj.AddField("chat_type", (int)(ChatType.Secreat));
			
			obj.AddField("item_data", (item as TWJewelInstance).CreateJSONObject().ToString());
		}

		TWMessenger.Instance.SendUserChat(obj.ToString());

		JSONObjectPool.Release(obj);
	}

	/// <summary>
	/// Sends a social notice to the listed users; the ids go both into recv_list and to
	/// SendUserListChat. The message has no msg field, so receivers route it to OnRecvSocialNotify.
	/// </summary>
	public void SendSocialNotify(long[] recv_id_list, ChatType type)
	{
		if(recv_id_list == null || recv_id_list.Length == 0)
			return;
		
		if( TWMessenger.Instance == null )
			return;
		
		JSONObject obj = JSONObjectPool.Get();

		obj.AddField("language_code", LocalizedText.GetLanguage());
		obj.AddField("user_name", PlayerInfo.nickname);
		obj.AddField("chat_type", (int)type);
		
		JSONObject arrayObj = JSONObjectPool.Get();
		for (int ii = 0; ii < recv_id_list.Length; ++ii)
		{
			arrayObj.Add(recv_id_list[ii]);
		}
		
		obj.AddField("recv_list", arrayObj);
		
		TWMessenger.Instance.SendUserListChat(obj.ToString(), recv_id_list);
		
		JSONObjectPool.Release(obj);
	}
	
	public void SendUserInfoList(long[] recv_id_list, Action callback = null)
	{
		if(recv_id_list == null || recv_id_list.Length == 0)
			return;
		
		if( TWMessenger.Instance == null )
			return;

		// Only the latest callback is kept: a second request before the reply replaces the first,
		// and OnRecvUserInfoList runs whichever is stored.
		m_UserInfoCallback = callback;
		
		TWMessenger.Instance.SendUserInfoList(recv_id_list);
	}
	
	
	//------------------------------------------------------
	// Chat 알림용 Fn
	//------------------------------

	private static TWSocial.CallbackAction requestListCallback;

	/// <summary>
	/// Runs when the friend request list comes back and acts only while the social home UI is in
	/// the sub-state stack. If that UI shows another tab, CallTopButton is called instead of
	/// passing the data on. Whenever the UI is stacked, the friend list is also flagged for
	/// refresh.
	/// </summary>
	private static void OnRequestListNetworkCallback(object param)
	{
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) == false )
		{
			return;
		}
		
		SocialPopupState ps = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		
		RequestListTabPanel activeTab = ps.getCurrentPanel() as RequestListTabPanel;
		if( activeTab == null )
		{
			ps.CallTopButton();
		}
		else
		{
			activeTab.OnNetworkCallback( param );
		}
		UserStat.MyStat.NeedRefreshFriendList = true;
	}
	
	private static TWSocial.CallbackAction friendListCallback;

	/// <summary>
	/// Same pattern for the friend list, without the refresh flag.
	/// </summary>
	private static void OnFriendListNetworkCallback(object param)
	{
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) == false )
		{
			return;
		}
		
		SocialPopupState ps = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
		
		FriendListTabPanel activeTab = ps.getCurrentPanel() as FriendListTabPanel;
		if( activeTab == null )
		{
			ps.CallTopButton();
		}
		else
		{
			activeTab.OnNetworkCallback( param );
		}
	}

	/// <summary>
	/// A chat line another user sent (the shape SendNormalNotify builds). Lines from blocked users
	/// are dropped; the player's own lines take MyMessageColor. A line without text is a social
	/// notice (SendSocialNotify's shape).
	/// </summary>
	public void OnRecvUserChatNotify(string jsonSource)
	{
		JSONObject obj = JSONObjectPool.Get(jsonSource);

		// A line from a blocked user_id is dropped before anything is shown.
		if( obj.HasField("user_id") && IsBlockUser(obj.GetField("user_id").n) )
		{
			JSONObjectPool.Release(obj);
			return;
		}

		string userName = obj.HasField("user_name") ? obj.GetField("user_name").str : string.Empty;
		string msg = obj.HasField("msg") ? obj.GetField("msg").str : string.Empty;
		int chatType = obj.HasField("chat_type") ? (int)obj.GetField("chat_type").n : (int)ChatType.None;

		if( !string.IsNullOrEmpty(msg) )
		{
			// The player's own lines are recognised by nickname, not by id.
			bool bMine = (userName == PlayerInfo.nickname);
			// The "name : msg" form starts with plain text, so SplitChatLine returns nothing and
			// AddMessageEx draws one mesh. Its Messege underline then measures the name before the
			// first ':'.
			string line = string.IsNullOrEmpty(userName) ? msg : Util.Concat(new object[] { userName, " : ", msg });
			AddMessageEx(ColorArray(bMine ? MyMessageColor : MessageColor), line, (ChatType)chatType, bMine);
		}
		else
			OnRecvSocialNotify(chatType, userName);

		JSONObjectPool.Release(obj);
	}

	/// <summary>
	/// A player asked to be friends, accepted or deleted the player: a system line in the chat and a
	/// notice over the game (CommonMsgProcess), and the list it changed is asked for again, which the
	/// open friend menu then shows. Other social notices show nothing.
	/// </summary>
	private void OnRecvSocialNotify(int chatType, string userName)
	{
		string key;
		if( chatType == (int)ChatType.Invite )
		{
			key = "TWChatUI_FriendRequest";
			// The delegate is created on first use and kept in the static field, so later notices
			// pass the same instance.
			TWSocial.GetInvitedFriend(requestListCallback ?? (requestListCallback = OnRequestListNetworkCallback));
		}
		else if( chatType == (int)ChatType.ACCEPT_FRIEND || chatType == (int)ChatType.DEL_FRIEND )
		{
			key = chatType == (int)ChatType.ACCEPT_FRIEND ? "TWChatUI_FriendAccept" : "TWChatUI_FriendDelete";
			TWSocial.Instance.GetFriendList(friendListCallback ?? (friendListCallback = OnFriendListNetworkCallback));
		}
		else
			return;

		// The system line, in SystemMessageColor with the sender's name filled in, goes to the
		// history and, in play or title state, to a pop-up.
		CommonMsgProcess(Util.ColorToString(SystemMessageColor) + LocalizedText.GetText(key, userName), chatType, null);
	}
}
