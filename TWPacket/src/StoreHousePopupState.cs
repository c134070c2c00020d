/*
 * Runs the store house popup. Setting it up wires the close button, the two category tabs and the
 * item list; the list does the listing itself and gets an update on every call of the per-update
 * method. Tapping a tab refills the list for that category and dims the other tab's sprites. It
 * then picks the NPC speech line and the rate link button again, and both read the list's current
 * category and count. The NPC and bubble animations start on setup, unless the explain popup opens
 * instead. Teardown destroys the list and removes the link button's delegate.
 */
using UnityEngine;
using GarsaTo;
using CJson = JsonFx.Json;

/// <summary>
/// 도깨비 상점 팝업 스테이트.
/// </summary>
public class StoreHousePopupState : PopupState
{
	/// <summary>
	/// Owns the goods listing. Its CATEGORY and LIST_COUNT drive the tab colours, the speech line
	/// and the link button, so most methods here read it and need the setup method to have assigned
	/// it first.
	/// </summary>
	private StoreHouseUIItemList m_lstItemList;
	private Transform m_objBackBlack;
	private UIRadioBtn m_btnCategoryTabScroll;
	private UIRadioBtn m_btnCategoryTabTicket;
	private SpriteText m_lblSpeechBubble;
	private Animation m_animCharacter;
	private Animation m_animSpeechBubble;

	public static void ShowPopup()
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_STORE_HOUSE_UI);
	}

	/// <summary>
	/// Builds the popup in order: it shows both placements, binds the list to this popup, fills the
	/// list for its current category, then colours the tabs to match that category. The speech line
	/// and the link button come after that, because both read the filled list.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_bPopUp = true;
		contents.transform.Find("StoreHouseListPlacement").gameObject.SetActive(true);
		contents.transform.Find("BubblePlacement").gameObject.SetActive(true);

		// The close button is bound by method name through GameUI, not by a delegate on this
		// class.
		IUIObject btnBack = contents.transform.Find("StoreHouseListPlacement/GoodsList/00CloseButton").gameObject.GetComponent<UIButton>();
		GameUI.SetMethodUIControls(btnBack, "ClosePointMarketButton");

		m_lstItemList = contents.transform.Find("StoreHouseListPlacement/GoodsList/02GoodsList").GetComponent<StoreHouseUIItemList>();
		m_lstItemList.BASE_POPUP = this;

		// 탭을 누르면 내용이 갱신되도록.
		SetTabInput();

		m_lstItemList.InitPopupList();

		m_btnCategoryTabScroll = contents.transform.Find("StoreHouseListPlacement/GoodsList/Tap_01Summon").gameObject.GetComponent<UIRadioBtn>();
		m_btnCategoryTabScroll.SetInputDelegate(POPUP_TouchInputControl_Scroll);
		m_btnCategoryTabTicket = contents.transform.Find("StoreHouseListPlacement/GoodsList/Tap_02Fragment").gameObject.GetComponent<UIRadioBtn>();
		m_btnCategoryTabTicket.SetInputDelegate(POPUP_TouchInputControl_Ticket);

		// The tab that matches the list's starting category is set pressed and its icon drawn full
		// white. The other icon gets 0.5 on every channel, which halves both tint and alpha. Only
		// the Icon sprites are tinted here, while the tab handlers also tint the Icon_Text
		// sprites.
		if(m_lstItemList.CATEGORY == StoreHouseUIItemList.Category.Scroll)
		{
			m_btnCategoryTabScroll.Value = true;
			m_btnCategoryTabScroll.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
			m_btnCategoryTabTicket.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			m_btnCategoryTabTicket.Value = true;
			m_btnCategoryTabScroll.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			m_btnCategoryTabTicket.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
		}

		// 뒤에 배경 가리기.
		m_objBackBlack = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK");
		m_objBackBlack.gameObject.SetActive(true);

		// 도깨비 말풍선.
		m_lblSpeechBubble = contents.transform.Find("BubblePlacement/BubbleTalk/Text").GetComponent<SpriteText>();
		// This has to come after the list is filled, because GetSpeechBubbleText picks its key
		// from the list's category and count.
		Util.SetLocalizeText(m_lblSpeechBubble, GetSpeechBubbleText());

		// 애니메이션 클립 교체 순서로 인해서 말풍선을 먼저 찾는다.
		m_animSpeechBubble = contents.transform.Find("BubblePlacement/BubbleTalk").animation;

		m_animCharacter = contents.transform.Find("BubblePlacement/StoreHouse_Npc").animation;

		// Depends on the list's category, so it must run after the list is set up.
		SetLinkButton();

		// 알림 끄기.
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.StoreHouse, 0);

		// 신규획득 초기화.
		Game.newTicketList.Clear();
		Game.newFragementList.Clear();

		// On the first visit the tutorial is marked cleared and the explain popup opens, and the
		// NPC animation is not started. Later visits start it with bTwice false, so it plays even
		// if the entry clip is already set.
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHouse))
		{
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHouse);
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.StoreHouse);
		}
		else
			InputNetworkRequest(true, false);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "StoreHouseListPlacement/GoodsList/01Frame/00Title/Text", "Common_StoreHouse", new object[0]);
		Util.SetLocalize(contents.transform, "Popup01_Info/00Title_Name", "Common_StoreHouse", new object[0]);

		Util.SetLocalize(contents.transform, "Popup01_Info/02Text/02Info", "StoreHousePopupState_Comment", new object[0]);
		Util.SetLocalize(contents.transform, "Popup01_Info/03Button_Ok/Text", "Common_Close", new object[0]);

		Util.SetLocalize(contents.transform, "Popup02_Summon/02Text/01Option", "StoreHousePopupState_UseScroll", new object[0]);
		Util.SetLocalize(contents.transform, "Popup02_Summon/04Button_Cancel/Text", "Common_Close", new object[0]);
		Util.SetLocalize(contents.transform, "Popup02_Summon/03Button_Buy/Text", "Common_Gacha", new object[0]);

		Util.SetLocalize(contents.transform, "Popup03_FragmentInfo/00Title_Name", "Common_FragmentList", new object[0]);
		Util.SetLocalize(contents.transform, "Popup03_FragmentInfo/03Button_Cancel/Text", "Common_Close", new object[0]);

		Util.SetLocalize(contents.transform, "Popup03_FragmentInfo/01Text", "StoreHousePopupState_NoticeFragment", new object[0]);

		Util.SetLocalize(contents.transform, "Popup04_HeroInfo/03Button_Ok/Text", "Common_Gacha", new object[0]);
		Util.SetLocalize(contents.transform, "Popup04_HeroInfo/04Button_Cancel/Text", "Common_Close", new object[0]);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
	}

	/// <summary>
	/// Forwards every call to the list. The null check makes a call before setup do nothing.
	/// </summary>
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// 아이템 리스트 갱신.
		if(m_lstItemList != null)
		{
			m_lstItemList.UpdateProcess();
		}
	}

	/// <summary>
	/// Shows the play-state GUI and the info UI again, and shows the black backdrop again after the
	/// teardown method has hidden it.
	/// </summary>
	public override void __nbeead77994cf573341ec17b5()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(true);
		GameUI.SetVisibleInfoUI(true, false);

		m_objBackBlack.gameObject.SetActive(true);
	}

	/// <summary>
	/// Tears down in reverse of setup: the list is destroyed, the backdrop hidden, the rate link's
	/// delegate removed and the list placement hidden. BubblePlacement is left as it is.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		// 리스트 종료.
		m_lstItemList.Destroy();

		m_objBackBlack.gameObject.SetActive(false);

		UIButton btnSSLink = Util.GetChild<UIButton>(contents.transform, "Button_Link/Button");
		if(btnSSLink != null)
			btnSSLink.RemoveInputDelegate(InputButton_SSLink);

		contents.transform.Find("StoreHouseListPlacement").gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides both placements under the transform it is given, which need not be this popup's
	/// contents.
	/// </summary>
	public void SetDim(Transform tf)
	{
		tf.Find("StoreHouseListPlacement").gameObject.SetActive(false);
		tf.Find("BubblePlacement").gameObject.SetActive(false);
	}

	/// <summary>
	/// On a tap it empties the list and then has GameUI close the store house. Other pointer events
	/// are ignored, as in every handler here.
	/// </summary>
	private void POPUP_TouchInputControl(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		m_lstItemList.UnsetItemList();

		GameUI.Instance.CloseStoreHouseButton();
	}

	public void SetTabInput()
	{
		m_lstItemList.SetItemList(contents.transform, m_lstItemList.CATEGORY);
	}

	/// <summary>
	/// Scroll tab. It refills the list for Scroll first and then restyles the tabs. The bubble and
	/// the link button are updated after Refresh so they see the new category and count.
	/// </summary>
	public void POPUP_TouchInputControl_Scroll(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		m_lstItemList.Refresh(StoreHouseUIItemList.Category.Scroll);

		m_btnCategoryTabScroll.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
		m_btnCategoryTabScroll.transform.Find("Icon_Text").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
		m_btnCategoryTabTicket.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_btnCategoryTabTicket.transform.Find("Icon_Text").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		UpdateSpeechBubble();
		Game.twSound.SE_Play("UI_Button_Click", false);

		SetLinkButton();
	}

	/// <summary>
	/// Works like the Scroll handler with the colours swapped, but it refreshes the list with
	/// Category.Fragment, so this tab's category is Fragment.
	/// </summary>
	public void POPUP_TouchInputControl_Ticket(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		m_lstItemList.Refresh(StoreHouseUIItemList.Category.Fragment);

		m_btnCategoryTabScroll.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_btnCategoryTabScroll.transform.Find("Icon_Text").GetComponent<PackedSprite>().Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_btnCategoryTabTicket.transform.Find("Icon").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);
		m_btnCategoryTabTicket.transform.Find("Icon_Text").GetComponent<PackedSprite>().Color = new Color(1f, 1f, 1f, 1f);

		UpdateSpeechBubble();
		Game.twSound.SE_Play("UI_Button_Click", false);

		SetLinkButton();
	}

	public void InputGetMoreInfo()
	{
		m_lstItemList.Refresh();
	}

	/// <summary>
	/// The link button shows only on the Scroll tab, and only when TWServerManager.IsSuggestSSUse
	/// is true. In every other case Button_Link is hidden.
	/// </summary>
	private void SetLinkButton()
	{
		Transform tfLinkButton = Util.GetChild<Transform>(contents.transform, "Button_Link");
		if(m_lstItemList.CATEGORY == StoreHouseUIItemList.Category.Scroll)
		{
			if(TWServerManager.IsSuggestSSUse)
			{
				tfLinkButton.gameObject.SetActive(true);
				Util.SetLocalize(tfLinkButton, "Button/Text", "Common_SummonRate", new object[0]);

				UIButton btnSSLink = Util.GetChild<UIButton>(tfLinkButton, "Button");
				if(btnSSLink != null)
				{
					btnSSLink.SetInputDelegate(InputButton_SSLink);
				}
			}
			else
			{
				tfLinkButton.gameObject.SetActive(false);
			}
		}
		else
		{
			tfLinkButton.gameObject.SetActive(false);
		}
	}

	private void InputButton_SSLink(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.twSound.SE_Play("UI_Button_Click", false);

		Game.instance.OpenSummonRate();
	}

	/// <summary>
	/// Plays the NPC and bubble animations. isBattle true picks the entry clips and queues
	/// StoreHouseNpc followed by StoreHouseNpc_Idle_default; false switches both objects to their
	/// Off clips. With bTwice true, the call returns early when the character's clip already has
	/// the target name, so two calls with (true) play the entry only once. Nothing happens until
	/// the setup method has assigned both Animation fields.
	/// </summary>
	public void InputNetworkRequest(bool isBattle, bool bTwice = true)
	{
		if (m_animCharacter == null || m_animSpeechBubble == null)
			return;

		if (isBattle)
		{
			if(bTwice)
			{
				if (m_animCharacter.clip.name == "StoreHouseNpc")
					return;
			}

			m_animCharacter.clip = m_animCharacter.GetClip("StoreHouseNpc");
			m_animSpeechBubble.clip = m_animSpeechBubble.GetClip("BubbleTalk");
			m_animCharacter.PlayQueued("StoreHouseNpc");
			m_animCharacter.PlayQueued("StoreHouseNpc_Idle_default");
		}
		else
		{
			if(bTwice)
			{
				if (m_animCharacter.clip.name == "StoreHouseNpc_Off")
					return;
			}

			m_animCharacter.clip = m_animCharacter.GetClip("StoreHouseNpc_Off");
			m_animSpeechBubble.clip = m_animSpeechBubble.GetClip("BubbleTalk_Off");
			m_animCharacter.Play();
		}

		// Each branch above has already set the bubble's clip, so this plays the bubble clip that
		// matches the character's.
		m_animSpeechBubble.Play();
	}

	public void UpdateSpeechBubble()
	{
		if (m_lblSpeechBubble == null)
			return;

		// 대사를 바꾼다.
		Util.SetLocalizeText(m_lblSpeechBubble, GetSpeechBubbleText());
	}

	/// <summary>
	/// Picks the localisation key from the list's category and count. A LIST_COUNT of 0 or 1 gives
	/// the Empty line, so a list with one row still counts as empty; 2 or more gives the Have line.
	/// Any category other than Scroll and Fragment falls through to string.Empty.
	/// </summary>
	private string GetSpeechBubbleText()
	{
		switch(m_lstItemList.CATEGORY)
		{
		case StoreHouseUIItemList.Category.Scroll:
		{
			if (m_lstItemList.LIST_COUNT <= 1)
				return "StoreHousePopupState_SpeakScrollEmpty";
			return "StoreHousePopupState_SpeakScrollHave";
		}
		case StoreHouseUIItemList.Category.Fragment:
		{
			if (m_lstItemList.LIST_COUNT <= 1)
				return "StoreHousePopupState_SpeakFragmentEmpty";
			return "StoreHousePopupState_SpeakFragmentHave";
		}
		}

		return string.Empty;
	}

	/// <summary>
	/// The NPC and its bubble stand beside the plain list; a detail popup of the list hides them.
	/// </summary>
	public void ShowStoreHouseItemList(bool bShow)
	{
		contents.transform.Find("BubblePlacement").gameObject.SetActive(bShow);
	}

	/// <summary>
	/// After a summon the list has changed: the bubble and the link follow the new count.
	/// </summary>
	public void SummonAfterActions()
	{
		UpdateSpeechBubble();
		SetLinkButton();
	}

	/// <summary>
	/// After a ticket change the open tab is filled again.
	/// </summary>
	public void OnCheckSpriteTabIndex()
	{
		m_lstItemList.Refresh(m_lstItemList.CATEGORY);
		UpdateSpeechBubble();
		SetLinkButton();
	}
}
