/*
 * Runs the mail box popup. On setup it shows the info and friendship-point bars, binds the refresh
 * and receive-all buttons, and requests the message list from the server. BuildMailList takes a
 * list of messages and starts a coroutine that adds one list item per unexpired mail per frame;
 * the coroutine is kept in _mailMake so a rebuild or teardown can stop it. Receiving goes through
 * ReceiveButtonCB or ReceiveAllCB, which check expiry, the friendship-point limit and inventory
 * space before sending TWReqMessageReceive, while packetWait blocks a second request.
 * DeleteMessage removes an item by its message id and updates the count label.
 */
using Jurassic;
using JsonFx.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public partial class PostPopupState : PopupState
{
	/// <summary>
	/// Holds the running _CreateMailItems coroutine, or null once it has finished or been stopped.
	/// </summary>
	private IEnumerator _mailMake;

	private UIScrollList _scrollList;

	/// <summary>
	/// Set while a receive request is pending; the single-item and receive-all paths return early
	/// while it is true, and SetPacketWait clears it.
	/// </summary>
	private bool packetWait;

	/// <summary>
	/// Static, so one post text table is shared by all instances; LoadTextTable fills it for a
	/// locale, and the info labels read keys from it.
	/// </summary>
	private static TextTable textTable = new TextTable();

	public static void LoadTextTable(string locale)
	{
		bool flag = textTable.Load("Texts/post_str", locale, true);
	}

	public TextTable TextTable
	{
		get
		{
			return textTable;
		}
	}

	/// <summary>
	/// Clears packetWait so another receive can be sent; the failure callbacks of the receive
	/// requests call it.
	/// </summary>
	public void SetPacketWait()
	{
		packetWait = false;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
		// packetWait is reset on setup as well, so a flag left set by an earlier opening cannot
		// block receiving.
		packetWait = false;
		Transform transform = contents.transform.Find("PostUI");
		_scrollList = transform.transform.Find("Post Scroll List").gameObject.GetComponent<UIScrollList>();
		IUIObject iUIObject = contents.transform.Find("PostUI/Close Button").gameObject.GetComponent<UIButton>();
		GameUI.SetMethodUIControls(iUIObject, "PostUICloseButton");
		UIButton button = null;
		button = contents.transform.Find("PostUI/03TitleBox/02Box").GetComponent<UIButton>();
		button.SetInputDelegate(RefreshCB);
		button = contents.transform.Find("PostUI/05InfoBox/01All/03Button_All").gameObject.GetComponent<UIButton>();
		button.SetInputDelegate(ReceiveAllCB);
		TWNetResult result = TWNetwork.RequestPacket("TWReqMessageList");
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "PostUI/01Title/01Title/01Title/Text", "Common_Mail", new object[0]);
		Util.SetLocalize(contents.transform, "PostUI/03TitleBox/00PointBox/01Text_Title", "PostPopupState_MailBox", new object[0]);
		Util.SetLocalize(contents.transform, "PostUI/03TitleBox/02Box/01Text", "Common_Refresh", new object[0]);
		Util.SetLocalize(contents.transform, "PostUI/05InfoBox/01All/02InfoTEXT", "PostPopupState_GuideAutoDeletePost", new object[0]);
		Util.SetLocalize(contents.transform, "PostUI/05InfoBox/01All/03Button_All_Text_YES", "PostPopupState_ReceiveAll", new object[0]);
		// The count starts at 0 and is rewritten when mail items are built or removed.
		Util.SetLocalize(contents.transform, "PostUI/03TitleBox/01Box/01Text", "PostPopupState_CountOfPost", 0);
	}

	public override void __nbeead77994cf573341ec17b5()
	{
		// Repeats the bar visibility settings of the setup method, so they hold again whenever
		// this method runs.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		GameUI.SetVisibleFPUI(true);
		GameUI.SetVisibleHonorPointUI(false);
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	public override void OnDestroyPopup()
	{
		GameUI.SetVisibleFPUI(false);
		ClearPostList();
		_scrollList = null;
		UIButton button = contents.transform.Find("PostUI/03TitleBox/02Box").GetComponent<UIButton>();
		button.RemoveInputDelegate(RefreshCB);
		Game.isFirstClosePostBox = true;
		// The builder coroutine is stopped so it cannot keep adding items to the released list
		// after teardown.
		if (_mailMake != null)
		{
			Game.Instance.StopCoroutine(_mailMake);
			_mailMake = null;
		}
	}

	private void RefreshCB(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
		// Refresh does not use packetWait; instead the button itself is disabled for three seconds
		// to limit repeated list requests.
		TryPacketWait(ptr.targetObj as UIButton);
		TWNetResult result = TWNetwork.RequestPacket("TWReqMessageList");
	}

	private void TryPacketWait(UIButton _butuon)
	{
		if (_butuon == null)
		{
			return;
		}
		_butuon.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		Action restore = delegate
		{
			// The lambda captures the button, and this check covers a button destroyed during the
			// 3 second delay, for which Unity's overloaded == reports null.
			if (_butuon != null)
			{
				_butuon.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		};
		GameUI.Instance.DelayedAction(restore, 3f);
	}

	private IEnumerator _CreateMailItems(List<PostMessage> _list)
	{
		UnityEngine.Object prefab = Game.contents.Load("Prefabs/ListItems/Post Item Container", typeof(GameObject));
		// The count first shows every message given and is set again after the loop to the items
		// actually added: 5 messages with 2 expired show 5, then 3.
		Util.SetLocalize(contents.transform, "PostUI/03TitleBox/01Box/01Text", "PostPopupState_CountOfPost", _list.Count);
		for (int i = 0; i < _list.Count; i++)
		{
			GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
			UIListItemContainer container = itemObject.GetComponent<UIListItemContainer>();
			PostMessage message = _list[i];
			// Time left in server time units; a mail with 0 or less gets no list item.
			long remainTime = message.m_expireTime - TWNetwork.EstimatedCurrentServerTime;
			UIButton button = container.transform.transform.Find("04Button").GetComponent<UIButton>();
			UIDynamicLabel infoLabel = container.transform.transform.Find("02Info").GetComponent<UIDynamicLabel>();
			SpriteText timeText = container.transform.transform.Find("03Time").GetComponent<SpriteText>();
			SpriteText qtyText = container.transform.transform.Find("RewardQty").GetComponent<SpriteText>();
			if (_list[i].m_itemSOType == TWGoodsType.Type.EQUIP_UPGD_FREE_TICKET || _list[i].m_itemSOType == TWGoodsType.Type.EQUIP_MAKE_FREE_TICKET)
			{
				Util.SetLocalize(container.transform, "04Button_Text", "Common_Use", new object[0]);
			}
			else
			{
				Util.SetLocalize(container.transform, "04Button_Text", "Common_Get", new object[0]);
			}
			// Any earlier delegate is removed, and one is set again only for an unexpired mail, so
			// the button never holds ReceiveButtonCB twice.
			button.RemoveInputDelegate(ReceiveButtonCB);
			infoLabel.Text = string.Empty;
			timeText.Text = string.Empty;
			qtyText.Text = string.Empty;
			if (remainTime > 0)
			{
				// Heroes, gear and exchange items show no quantity; other goods show their amount
				// as a number.
				if (_list[i].m_itemSOType == TWGoodsType.Type.Hero || _list[i].m_itemSOType == TWGoodsType.Type.Post_HeroSummonReward || _list[i].m_itemSOType == TWGoodsType.Type.ExchangeItem || _list[i].m_itemSOType == TWGoodsType.Type.ExchangeItemForPost || _list[i].m_itemSOType == TWGoodsType.Type.Gear || _list[i].m_itemSOType == TWGoodsType.Type.GearSummonReward)
				{
					qtyText.Text = string.Empty;
				}
				else
				{
					qtyText.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, message.m_itemAmount, 0, 0);
				}
				// A z of -2.5 puts the quantity text in front of the item icon, which sits at z
				// -1.
				qtyText.transform.localPosition = new Vector3(qtyText.transform.localPosition.x, qtyText.transform.localPosition.y, -2.5f);
				button.SetInputDelegate(ReceiveButtonCB);
				switch (message.m_message_type)
				{
				case PostMessage.MessageType.HeroPub:
				case PostMessage.MessageType.HeroPubAdvancedLimit:
				case PostMessage.MessageType.ColosseumArenaReward:
				case PostMessage.MessageType.ColosseumChampionReward:
				case PostMessage.MessageType.LepsiusRaidDamageReward:
				case PostMessage.MessageType.LepsiusRaidRankingReward:
				case PostMessage.MessageType.Guild_Relegation:
				case PostMessage.MessageType.LepsiusRaid_Retry_Damage:
				case PostMessage.MessageType.Argent_RaidTermReward:
					// The text table key is the message type's integer value as a string; some
					// types below also pass format arguments.
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString());
					break;
				case PostMessage.MessageType.ColosseumArenaRewardDetail:
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString(), message.m_from);
					break;
				case PostMessage.MessageType.SummonGearReward:
				case PostMessage.MessageType.SummonHeroReward:
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString(), message.nBonusIndex);
					break;
				case PostMessage.MessageType.Summon10Label:
					// nComment_Number is shown one-based: a value of 0 shows as 1.
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString(), message.nComment_Number + 1);
					break;
				case PostMessage.MessageType.ColosseumReward:
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString(), message.nProvideCount, message.nRemainCount);
					break;
				case PostMessage.MessageType.Summon10LabelReward:
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString(), message.nComment_Number + 1, message.nProvideCount, message.nRemainCount);
					break;
				case PostMessage.MessageType.Summon10:
					// Summon10 shows the server-sent RealDesc and falls back to the text with key
					// "100" when it is empty.
					if (message.RealDesc.Length <= 0)
					{
						infoLabel.Text = TextTable.GetTextOrEmptyText(100.ToString());
					}
					else
					{
						infoLabel.Text = message.RealDesc;
					}
					break;
				default:
					infoLabel.Text = TextTable.GetTextOrEmptyText(((int)message.m_message_type).ToString());
					break;
				}
				Util.SetLocalize(timeText, "Common_PreLeft", Util.GetTimeString(remainTime, false) + " ");
				GameObject itemIcon = TWGoodsTypeInstance.CreateGoodsIcon(message.m_itemSOType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM, message.rsc_id, 0f, 0f, true);
				Transform itemBox = container.transform.transform.Find("Itembox");
				if (itemIcon != null)
				{
					itemIcon.transform.parent = itemBox;
					// Icons are shrunk to 0.8. Heroes, skill items and gear sit centred, exchange
					// items are centred with the quantity text raised by 60, and other goods are
					// raised by 8.
					itemIcon.transform.localScale = Vector3.one * 0.8f;
					if (message.m_itemSOType == TWGoodsType.Type.Hero || message.m_itemSOType == TWGoodsType.Type.SkillItem || message.m_itemSOType == TWGoodsType.Type.Gear || message.m_itemSOType == TWGoodsType.Type.Post_HeroSummonReward || message.m_itemSOType == TWGoodsType.Type.GearSummonReward)
					{
						itemIcon.transform.localPosition = new Vector3(0f, 0f, -1f);
					}
					else if (message.m_itemSOType == TWGoodsType.Type.ExchangeItem || message.m_itemSOType == TWGoodsType.Type.ExchangeItemForPost)
					{
						itemIcon.transform.localPosition = new Vector3(0f, 0f, -1f);
						qtyText.transform.localPosition = new Vector3(qtyText.transform.localPosition.x, qtyText.transform.localPosition.y + 60f, qtyText.transform.localPosition.z);
					}
					else
					{
						itemIcon.transform.localPosition = new Vector3(0f, 8f, -1f);
					}
				}
				// The message is stored on the container so ReceiveButtonCB and DeleteMessage can
				// read it back.
				container.Data = message;
				container.ScanChildren();
				_scrollList.AddItem(container);
				// Waiting for the end of the frame after each added item spreads a long mail list
				// over several frames.
				yield return new WaitForEndOfFrame();
			}
		}
		Util.SetLocalize(contents.transform, "PostUI/03TitleBox/01Box/01Text", "PostPopupState_CountOfPost", _scrollList.Count);
		_scrollList.UpdateCamera();
		// When the hero gacha display is the top sub-state, the finished list is hidden under it.
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_POST_HERO_GACHA_DISPLAY)
		{
			HideUnderPubResult();
		}
		_mailMake = null;
	}

	public void BuildMailList(List<PostMessage> _list)
	{
		Transform transform = contents.transform.Find("PostUI");
		if (_scrollList == null)
		{
			// The list reference can be null when a build comes before setup, so it is looked up
			// again; if it is still missing, nothing is built.
			_scrollList = transform.transform.Find("Post Scroll List").GetComponent<UIScrollList>();
		}
		if (_scrollList == null)
		{
			return;
		}
		ClearPostList();
		// A running build is stopped before the new one starts, so items from two lists are not
		// mixed into the cleared list.
		if (_mailMake != null)
		{
			Game.Instance.StopCoroutine(_mailMake);
			_mailMake = null;
		}
		_mailMake = _CreateMailItems(_list);
		Coroutine coroutine = Game.Instance.StartCoroutine(_mailMake);
	}

	public void ClearPostList()
	{
		_scrollList.ClearList(true);
	}

	public void DeleteMessage(long _time)
	{
		UIListItemContainer container = null;
		PostMessage message = null;
		bool found = false;
		// _time is matched against each item's message id and the first match is taken; on an
		// empty list or an unknown id nothing changes.
		for (int i = 0; i < _scrollList.Count; i++)
		{
			container = _scrollList.GetItem(i) as UIListItemContainer;
			message = container.Data as PostMessage;
			if (_time == message.id)
			{
				found = true;
				break;
			}
		}
		if (!found || message == null || container == null)
		{
			return;
		}
		// The item is taken out of the scroll list, destroyed through Util, and then passed to
		// DestroyImmediate 0.1 seconds later.
		_scrollList.RemoveItem(container, false);
		Util.DestroyGameObject(container.gameObject);
		Action destroyLater = delegate
		{
			UnityEngine.Object.DestroyImmediate(container.gameObject);
		};
		GameUI.Instance.DelayedAction(destroyLater, 0.1f);
		Transform postUI = contents.transform.Find("PostUI");
		Util.SetLocalize(postUI, "03TitleBox/01Box/01Text", "PostPopupState_CountOfPost", _scrollList.Count);
	}

	private void ReceiveButtonCB(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// The receive button is a direct child of the list item container, so its parent carries
		// the PostMessage.
		Transform parent = ptr.targetObj.transform.parent;
		UIListItemContainer container = parent.GetComponent<UIListItemContainer>();
		PostMessage message = container.Data as PostMessage;
		if (message == null)
		{
			return;
		}
		// An expired mail is removed from the view and from Game.postList without any request, and
		// the player is told it timed out.
		if (message.m_expireTime < TWNetwork.EstimatedCurrentServerTime)
		{
			DeleteMessage(message.id);
			bool removed = Game.postList.Remove(message);
			GameUI.OpenMessagePopupWithTextID("Common_Notice", "PostPopupState_TimeExpired", null);
			return;
		}
		if (message.m_itemSOType == TWGoodsType.Type.Friendship)
		{
			// overflow is how far receiving would go past the cap: 950 points plus 100 with a
			// limit of 1000 gives 50, which offers the shop instead. At 0 or below, the code falls
			// through to the normal receive.
			int overflow = UserStat.MyStat.FriendshipPoint + message.m_itemAmount - UserStat.MyStat.FPLimit;
			if (overflow > 0)
			{
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "PostPopupState_FriendPointOver", "Common_No", "Common_Yes", SummonButton_CB, null);
				return;
			}
		}
		else
		{
			// A full hero or gear inventory offers the hero pub instead of receiving.
			if ((message.m_itemSOType == TWGoodsType.Type.Hero || message.m_itemSOType == TWGoodsType.Type.Post_HeroSummonReward) && UnitManager.IsInventoryFull())
			{
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_NoSlot", "Common_No", "Common_Yes", OpenHeroPubForSlot_CB, null);
				return;
			}
			if ((message.m_itemSOType == TWGoodsType.Type.Gear || message.m_itemSOType == TWGoodsType.Type.ExchangeItem || message.m_itemSOType == TWGoodsType.Type.GearSummonReward || message.m_itemSOType == TWGoodsType.Type.ExchangeItemForPost) && EquipmentSys.IsInventoryFull())
			{
				Action onYes = OpenHeroPubForGear_CB;
				GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", onYes, null);
				return;
			}
			// Free tickets are confirmed first; on yes, the request is sent from the popup
			// callback with packetWait set, and the flag is cleared only if the reply fails.
			if (message.m_itemSOType == TWGoodsType.Type.EQUIP_UPGD_FREE_TICKET || message.m_itemSOType == TWGoodsType.Type.EQUIP_MAKE_FREE_TICKET)
			{
				Action onReceive = delegate
				{
					packetWait = true;
					TWNetResult ticketResult = TWNetwork.RequestPacket("TWReqMessageReceive", message.id);
					TWNetResult.SuccessCallbackMethod onTicketReceived = delegate(TWNetResult netResult)
					{
						if (!netResult.ReceivedPacketSucceeded)
						{
							SetPacketWait();
						}
					};
					ticketResult.callback_DealWithResp = onTicketReceived;
				};
				GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Notice"), LocalizedText.GetText("PostPopupState_AskReceiveMail", TWGoodsTypeInstance.GetTextItemRscName(message.m_itemSOType, message.rsc_id)), LocalizedText.GetText("Common_No"), LocalizedText.GetText("Common_Yes"), onReceive, null);
				return;
			}
		}
		// One receive at a time: the item's button is disabled and packetWait is set until the
		// reply. On failure both are restored; on success they stay as they are here.
		if (packetWait)
		{
			return;
		}
		packetWait = true;
		UIButton button = container.transform.Find("04Button").GetComponent<UIButton>();
		button.controlIsEnabled = false;
		TWNetResult result = TWNetwork.RequestPacket("TWReqMessageReceive", message.id);
		TWNetResult.SuccessCallbackMethod onReceived = delegate(TWNetResult netResult)
		{
			if (!netResult.ReceivedPacketSucceeded)
			{
				button.controlIsEnabled = true;
				SetPacketWait();
			}
		};
		result.callback_DealWithResp = onReceived;
	}

	private void ReceiveAllCB(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// Every friendship mail in Game.postList is added to the current points. For example, 900
		// + 60 + 50 = 1010 exceeds a limit of 1000 and opens the shop offer instead.
		int num = UserStat.MyStat.FriendshipPoint;
		using (List<PostMessage>.Enumerator _item = Game.postList.GetEnumerator())
		{
			while (_item.MoveNext())
			{
				PostMessage current = _item.Current;
				if (current.m_itemSOType == TWGoodsType.Type.Friendship)
				{
					num += current.m_itemAmount;
				}
			}
		}
		if (num > UserStat.MyStat.FPLimit)
		{
			GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "PostPopupState_FriendPointOver2", "Common_No", "Common_Yes", FriendPointOverAll_CB, null);
			return;
		}
		if (packetWait)
		{
			return;
		}
		packetWait = true;
		Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
		TryPacketWait(ptr.targetObj as UIButton);
		// Id 0 is sent for receiving all mails, unlike the single-item path, which sends the
		// message id.
		TWNetResult result = TWNetwork.RequestPacket("TWReqMessageReceive", 0L);
	}

	private static void SummonButton_CB()
	{
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.GETCHA);
	}

	private static void OpenHeroPubForSlot_CB()
	{
		// An already stacked hero pub state is popped first, and the tab fields are then set
		// before the push.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI, true);
		}
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}

	private static void OpenHeroPubForGear_CB()
	{
		HeroPubUIPopupState.defaultTabIdx = 2;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}

	private static void FriendPointOverAll_CB()
	{
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.GETCHA);
	}

	/// <summary>
	/// A hero gacha result from a mail is on top: the mail list under it is hidden.
	/// </summary>
	private void HideUnderPubResult()
	{
		contents.transform.Find("PostUI").gameObject.SetActive(false);
	}
}
