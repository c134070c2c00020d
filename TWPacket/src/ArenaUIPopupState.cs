/*
 * Runs the four-tab arena popup: a versus list, a ranking, a defence party and a defence log
 * panel, each found under a fixed child path and switched by radio buttons through setMyRankingUI.
 * The setup override wires buttons, panels and labels. It seeds three parties on first use, then
 * starts a coroutine that loads user state and friend ranking before reopening the saved tab.
 * Static helpers reach the live popup through Game.GetSubGSO and mostly act only while the arena
 * sub state is stacked; two self-rescheduling timers refresh the remaining time every 60 seconds
 * and user data every 30. The teardown override saves the tab, destroys panels, returns pooled
 * containers, unhooks delegates and nulls the lists so the next setup rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 3.5		아레나(대전)
/// </summary>
public partial class ArenaUIPopupState : PopupState
{
	/// <summary>
	/// Values are 1-based and line up with the radio button names "01".."04" and with tabPanels
	/// position plus one; SET_DEFENCE is used to rebuild that tab's button path.
	/// </summary>
	public enum TAB_PANEL_TYPE
	{
		VERSUS_LIST = 1,
		RANK = 2,
		SET_DEFENCE = 3,
		DEFENCE_LOG = 4,
	}

	/// <summary>
	/// Zero means no panel is open yet; any open tab is 1..4 and reads tabPanels and radioButtons
	/// at index minus one.
	/// </summary>
	int tabPanelIndex = 0; // 1: versusList, 2: ranking, 3: defence party, 4: defence log
	/// <summary>
	/// Filled in tab order 1..4 by the setup override and nulled by the teardown override, so its
	/// order must match tabPanels.
	/// </summary>
	List<UIRadioBtn> radioButtons;
	/// <summary>
	/// Position 0..3 is set by the order of the four Add calls in setup; CurrentTabPanel and
	/// setMyRankingUI index into it with tabPanelIndex - 1.
	/// </summary>
	List<AbstractTabPanel> tabPanels;

	/// <summary>
	/// 현재 보여지는 탭 패널
	/// </summary>
	public AbstractTabPanel CurrentTabPanel
	{
		// Yields null before any tab is opened, for an out-of-range index, or after teardown
		// nulled the list; otherwise index 3 gives tabPanels[2], the defence party panel.
		get { return this.tabPanelIndex <= 0 || this.tabPanelIndex > 4 ? null : this.tabPanels == null ? null : this.tabPanels[this.tabPanelIndex - 1]; }
	}

	public UIScrollList BattleValueUserList
	{
		get { return this.battleValueUserList; }
	}

	UIScrollList battleValueUserList;
	SpriteText battleValueDescLabel;

	Transform battleValueDescLabelTransform;
	GameObject battleValueButtonBar;

	SpriteText userLevelLabel;
	UIDynamicLabel userNicknameLabel;
	SpriteText userBPLabel;
	SpriteText userRankLabel;

	Transform userRankIconTransform;
	SpriteText accountTimeLabel;
	SpriteText accountLabel;
	SpriteText accountDetailLabel;

	public Vector2 softPointImageFullSize = new Vector2(50.0f, 50.0f);
	public Vector2 softPointImageDefaultScale = new Vector2(0.5f, 0.5f);

	/// <summary>
	/// Reset to false each time the popup is built.
	/// </summary>
	public static bool IsEnableDefenceTabMode = false;

	/// <summary>
	/// Set when the party select leaves for an arena battle.
	/// </summary>
	public static bool gvy = false;

	/// <summary>
	/// Builds the popup once per opening: hides the play-state GUI, wires tabs, panels, labels and
	/// buttons, seeds parties when needed and starts the data refresh and both timers.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Built once an opening: when the arena comes back to the top Game starts it again, and its
		// panels stay as they are (the end hook clears them).
		if (this.tabPanels != null)
			return;
		// The same two GameUI calls are made by the short override further down, so this GUI
		// layout holds however the popup becomes active.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		IsEnableDefenceTabMode = false;

		this.tabPanelIndex = 0;
		radioButtons = new List<UIRadioBtn>();
		// Builds child paths "01".."04"; handler_tabTouchUp later parses these same button names
		// back into tab indices 1..4.
		for (int i = 1; i <= 4; i++)
		{
			var radioButton = this.contents.transform.Find("ArenaUI/02Top_TapMenu/0" + i).GetComponent<UIRadioBtn>();
			radioButton.SetInputDelegate(this.handler_tabTouchUp);
			radioButtons.Add(radioButton);
		}

		this.tabPanels = new List<AbstractTabPanel>();

		// Each panel object reuses a component already on it or gets one added, so building again
		// does not stack duplicates; the order of these four blocks fixes each panel's position in
		// tabPanels.
		if (this.contents.transform.Find("ArenaUI/03Middle_SubPanel/01VersusListPanel").GetComponent<ArenaVersusListPanel>() == null)
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/01VersusListPanel").
			                   gameObject.AddComponent<ArenaVersusListPanel>());
		}
		else
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/01VersusListPanel").
			                   GetComponent<ArenaVersusListPanel>());
		}
		if (this.contents.transform.Find("ArenaUI/03Middle_SubPanel/02RankingPanel").GetComponent<ArenaRankingPanel>() == null)
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/02RankingPanel").
			                   gameObject.AddComponent<ArenaRankingPanel>());
		}
		else
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/02RankingPanel").
			                   GetComponent<ArenaRankingPanel>());
		}
		if (this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel").GetComponent<ArenaDefencePartyPanel>() == null)
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel").
			                   gameObject.AddComponent<ArenaDefencePartyPanel>());
		}
		else
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel").
			                   GetComponent<ArenaDefencePartyPanel>());
		}
		if (this.contents.transform.Find("ArenaUI/03Middle_SubPanel/04DefenceLogPanel").GetComponent<ArenaDefenceLogPanel>() == null)
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/04DefenceLogPanel").
			                   gameObject.AddComponent<ArenaDefenceLogPanel>());
		}
		else
		{
			this.tabPanels.Add(this.contents.transform.Find("ArenaUI/03Middle_SubPanel/04DefenceLogPanel").
			                   GetComponent<ArenaDefenceLogPanel>());
		}
		
		// Every panel receives this popup before any is opened; opening happens later in
		// setMyRankingUI.
		foreach (var e in this.tabPanels)
		{
			e.init(this);
		}

		// The shared scroll list used by the panels is cleared by the static ClearList and by
		// teardown.
		this.battleValueUserList = this.contents.transform.Find("ArenaUI/ArenaScrollList").GetComponent<UIScrollList>();
		this.battleValueButtonBar = this.contents.transform.
			Find("ArenaUI/03Middle_SubPanel/Bar_Left").gameObject;
		this.battleValueDescLabel = this.battleValueButtonBar.transform.
			Find("01Text").GetComponent<SpriteText>();

		this.userLevelLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/01UserInfo/Text_UserLevel").GetComponent<SpriteText>();
		this.userNicknameLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/01UserInfo/Text_UserID").GetComponent<UIDynamicLabel>();
		this.userBPLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/01UserInfo/Text_BattlePoint").GetComponent<SpriteText>();
		this.userRankLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/01UserInfo/Text_UserRank").GetComponent<SpriteText>();

		this.accountTimeLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/02Account/Text_Time").GetComponent<SpriteText>();
		this.accountLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/02Account/Text_Account").GetComponent<SpriteText>();
		this.accountDetailLabel = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/02Account/Text_Total").GetComponent<SpriteText>();

		// The three delegates set here are removed in teardown, which looks up the same buttons
		// again by path.
		UIButton btn = this.contents.transform.Find("ArenaUI/Close_Button").GetComponent<UIButton>();
		btn.SetInputDelegate(this.handler_closeTouchUp);
		btn = this.battleValueButtonBar.transform.Find("00Button").GetComponent<UIButton>();
		btn.SetInputDelegate(this.handler_rankInfoTouchUp);
		btn = this.contents.transform.Find("ArenaUI/05Bottom_Info/03Button_RewardPreview").GetComponent<UIButton>();
		btn.SetInputDelegate(this.handler_rewardPreviewTouchUp);

		this.battleValueDescLabelTransform = this.battleValueButtonBar.transform.Find("02Type");
		this.userRankIconTransform = this.contents.transform.
			Find("ArenaUI/05Bottom_Info/01UserInfo/05Icon");

		// refreshUI is run as a coroutine on the GameUI component found by object name.
		GameUI gui = GameObject.Find("GameUI").GetComponent<GameUI>();

		// 박대결 첫 진입시 파티 1/2/3을 한명만 있는 파티로 설정한다.
		if (Game.partySet.partyList[7].unit_cnt == 0)
		{
			List<Party> parties = new List<Party>();

			// Takes the parties at partyList indices 7, 8 and 9; when GetMyWarShopUnit returns a
			// unit its id goes into slot 0 of each, otherwise the party is sent unchanged.
			for (int i = 0; i < 3; i++)
			{
				var party = Game.partySet.partyList[7 + i];

				if (UnitManager.GetMyWarShopUnit() != null)
				{
					party.party_slot_list[0].uuid = UnitManager.GetMyWarShopUnit().id;
				}
				
				parties.Add(party);
			}

			// All three parties go in one request. On failure the sub state is popped and nothing
			// is loaded; on success refreshUI starts, so rank data loads only after the parties
			// are saved.
			TWNetResult resPartyList = TWNetwork.RequestPacket("TWReqPartyListSetting", parties);
			resPartyList.callback_DealWithResp = delegate(TWNetResult result)
			                   {
			                   	if (result.ReceivedPacketSucceeded == false)
			                   	{
			                   		Game.PopSubGameState(false);
			                   	}
			                   	else
			                   	{
			                   		gui.StartCoroutine(refreshUI());
			                   	}
			                   };
		}
		else
		{
			// Parties already set up, so the data refresh starts at once.
			gui.StartCoroutine(refreshUI());
		}

		HelpPopupState.SetHelpIcon(this.contents.transform,
		                   "ArenaUI/05Bottom_Info/01UserInfo/HelpButton",
		                   HelpPopupState.MenuIndex.Arena_Info);

		// Passing null means no refresh instance is destroyed; both calls run right away and then
		// schedule themselves. refreshUserData's request therefore runs alongside the coroutine.
		refreshTimer(null);
		refreshUserData(null);
	}

	/// <summary>
	/// Only writes localized text to fixed child paths: title, tab labels, bottom info, panel
	/// headers, seven sort labels, three defence deck titles and the empty-log text; Text_Account
	/// and Text_Total keep this text, and updateRestTime only toggles them.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		this.contents.transform.Find("ArenaUI/01Title/01Title/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("Common_TeamFight");

		this.contents.transform.Find("ArenaUI/02Top_TapMenu/01/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaUIPopupState_VersusList");
		this.contents.transform.Find("ArenaUI/02Top_TapMenu/02/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaUIPopupState_Rank");
		this.contents.transform.Find("ArenaUI/02Top_TapMenu/03/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaUIPopupState_SetDefence");
		this.contents.transform.Find("ArenaUI/02Top_TapMenu/04/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaUIPopupState_DefenceLog");

		this.contents.transform.Find("ArenaUI/05Bottom_Info/02Account/Text_Account").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("Common_WeeklyRankingDeadLine");
		this.contents.transform.Find("ArenaUI/05Bottom_Info/02Account/Text_Total").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("Common_Tallying");
		this.contents.transform.Find("ArenaUI/05Bottom_Info/03Button_RewardPreview/Text_Reward").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_ConfirmReward");

		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/01VersusListPanel/Bar_Middle/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaVersusListPanel_WinBonus");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/01VersusListPanel/Bar_Right/01Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("Common_RefreshList");

		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/02RankingPanel/Bar_Middle/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaRankingPanel_WeeklyRanking");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/02RankingPanel/Bar_Right/01Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("Common_TopRanking");

		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/01/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_Quality");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/02/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_AttackPoint");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/03/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_DefencePoint");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/04/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_HelathPoint");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/05/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_AcquireBy");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/06/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_Level");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/01Left/02Sort/07/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_Using");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/02Right/02Right_Party/PartyDeck1/01Title_Party/Party_Text_Frame/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("ArenaDefencePartyPanel_ArenaDefence");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/02Right/02Right_Party/PartyDeck2/01Title_Party/Party_Text_Frame/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("ArenaDefencePartyPanel_ArenaDefence");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/03DefencePartyPanel/02Right/02Right_Party/PartyDeck3/01Title_Party/Party_Text_Frame/Text").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("ArenaDefencePartyPanel_ArenaDefence");

		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/04DefenceLogPanel/Bar_Middle/Text").gameObject.GetComponent<SpriteText>().
			Text = LocalizedText.GetText("ArenaDefenceLogPanel_LogList");
		this.contents.transform.Find("ArenaUI/03Middle_SubPanel/04DefenceLogPanel/Empty_TEXT").
			gameObject.GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_EmptyList");
	}

	IEnumerator refreshUI()
	{
		/*
		 * refreshUI() 내에서는 Packet.RefreshPvpRank를 호출하지 않음.
		 * Packet.PvpUserState, Packet.PvpRankStateFriend에서 갱신된
		 * 값으로 확정 짓기 때문에, pvp 보상 우선 처리
		 */
		var resUserState = TWNetwork.RequestPacket("TWReqPVPUserState");
		// A failed response pops the sub state, but the loop below still waits for the request to
		// finish before moving on.
		resUserState.callback_DealWithResp = delegate(TWNetResult result)
		                   {
		                   	if (result.ReceivedPacketSucceeded == false)
		                   	{
		                   		Game.PopSubGameState(false);
		                   	}
		                   };

		// Polls once per frame so the friend ranking request starts only after user state has been
		// handled.
		while (resUserState.process_finished == false)
			yield return null;

		var resFriend = TWNetwork.RequestPacket("TWReqPVPRankStateFriend");
		resFriend.callback_DealWithResp = delegate(TWNetResult result)
		                {
		                	if (result.ReceivedPacketSucceeded == false)
		                	{
		                		Game.PopSubGameState(false);
		                	}
		                };

		while (resFriend.process_finished == false)
			yield return null;

		// Called even after a failure pop; afterRefreshRankInfo returns early when the arena sub
		// state is no longer stacked.
		this.afterRefreshRankInfo();
	}

	/// <summary>
	/// Restores the GUI layout without rebuilding anything.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}

	/// <summary>
	/// Shows the battle value bar, opens the saved tab and then handles rank rewards, only while
	/// the arena sub state is stacked.
	/// </summary>
	public void afterRefreshRankInfo()
	{
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA) == false)
			return;

		GeneralData data = GeneralData.GetGeneralData();
		RankData rank = RankData.Instance;

		this.refreshBattleValueBar();
		// A saved arenaTabIndex of 0 becomes 1 through Mathf.Max, so a first visit opens the
		// versus list.
		this.setMyRankingUI(Mathf.Max(UserDataManager.GetCurrentUserData.arenaTabIndex, 1));

		// When the ranking reward is not yet taken, a reward request is sent. Otherwise, if the
		// client index is non-zero and above the grade, it is lowered and the class-up popup
		// opens: clientRankIdx 5 with grade 3 sets 3 and opens the popup for 3.
		if (rank.isRankingReward == false)
		{
			// 순위권 보상 수령
			TWNetResult resRankReward = TWNetwork.RequestPacket("TWReqRankRewardPVP");
		}
		else if (rank.clientRankIdx != 0 && rank.clientRankIdx > (int)rank.ArenaGrade)
		{
			rank.clientRankIdx = (int)rank.ArenaGrade;
			ArenaClassUPPopupState.OpenByRank((int)rank.ArenaGrade);
		}
	}

	// 탭 패널 세팅
	public void setMyRankingUI(int index)
	{
		// Choosing the open tab again only calls update() on its panel, with no hide or open.
		if (this.tabPanelIndex == index)
		{
			this.tabPanels[this.tabPanelIndex - 1].update();
			return;
		}

		// Index 0 or anything above 4 leaves the current tab as it is.
		if (index == 0 || index > 4)
			return;

		// The previous panel is hidden only when one was open.
		if (this.tabPanelIndex > 0)
		{
			this.tabPanels[this.tabPanelIndex - 1].hide();
		}

		this.tabPanelIndex = index;
		// Setting the radio value keeps the tab bar in step when the switch comes from code, such
		// as the saved tab or a confirmed dialog, and not from a touch.
		this.radioButtons[this.tabPanelIndex - 1].Value = true;
		this.tabPanels[this.tabPanelIndex - 1].open();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	/// <summary>
	/// Saves the open tab, at least 1, so the next afterRefreshRankInfo reopens it, then hides and
	/// destroys every panel.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		UserDataManager.GetCurrentUserData.arenaTabIndex = Mathf.Max(this.tabPanelIndex, 1);

		foreach (var e in this.tabPanels)
		{
			e.hide();
			e.destroy();
		}

		Transform trans = this.contents.transform.Find("ArenaUI/BattleListContainerPool");
		// Always takes child 0, so the loop ends only once ReturnPoolObject moves each child out
		// of this container.
		while (trans.childCount > 0)
		{
			TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/ListItems/Arena_BattleListItemContainer",
			                                       trans.GetChild(0).gameObject,
			                                       false);
		}

		this.battleValueUserList.ClearList(true);
		this.battleValueUserList = null;

		UIButton btn = this.contents.transform.Find("ArenaUI/Close_Button").GetComponent<UIButton>();
		btn.RemoveInputDelegate(this.handler_closeTouchUp);
		btn = this.contents.transform.Find("ArenaUI/03Middle_SubPanel/Bar_Left/00Button").GetComponent<UIButton>();
		btn.RemoveInputDelegate(this.handler_rankInfoTouchUp);
		btn = this.contents.transform.Find("ArenaUI/05Bottom_Info/03Button_RewardPreview").GetComponent<UIButton>();
		btn.RemoveInputDelegate(this.handler_rewardPreviewTouchUp);

		// Nulling tabPanels lets the setup override's early-return check pass, so the next opening
		// rebuilds everything.
		this.tabPanels.Clear();
		this.tabPanels = null;
		foreach (var e in this.radioButtons)
		{
			e.RemoveInputDelegate(this.handler_tabTouchUp);
		}
		this.radioButtons.Clear();
		this.radioButtons = null;
	}

	/// <summary>
	/// Toggles the bar and the scroll list together; the shown callers use the default true.
	/// </summary>
	public void refreshBattleValueBar(bool enable = true)
	{
		this.battleValueButtonBar.SetActive(enable);

		this.battleValueUserList.gameObject.SetActive(enable);
	}

	/// <summary>
	/// Builds a TAP pointer so handler_closeTouchUp passes its tap check, making a system close
	/// take the same path as the close button.
	/// </summary>
	public override void OnClosePopupState()
	{
		POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);
		this.handler_closeTouchUp(ref ptr);
	}

	/// <summary>
	/// Closing from the defence party tab saves the party first and then pops the arena sub state;
	/// any other tab pops at once.
	/// </summary>
	void handler_closeTouchUp(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		if (this.CurrentTabPanel is ArenaDefencePartyPanel)
		{
			int editPartyMemberCount = (this.CurrentTabPanel as ArenaDefencePartyPanel).EditPartyMemberCount;

			// With fewer than 5 members a two-button message shows the count. The first callback
			// sends the party and closes; the second is null, so that choice leaves the popup
			// open. A full party is sent without asking.
			if (editPartyMemberCount < 5)
			{
				GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Notice"),
				                                 LocalizedText.GetText("ArenaUIPopupState_ConfirmArenaDefenceWithOutFullParty", editPartyMemberCount),
				                                 LocalizedText.GetText("Common_No"),
				                                 LocalizedText.GetText("Common_Yes"),
				                                 delegate
				                                 {
				                                 	(this.CurrentTabPanel as ArenaDefencePartyPanel).SendPartySetting(delegate
				                                 	                                                                  {
				                                 		                                                                  	Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA, false);
				                                 	                                                                  });
				                                 }, null);
			}
			else
			{
				(this.CurrentTabPanel as ArenaDefencePartyPanel).SendPartySetting(delegate
				                                                                  {
				                                                                  	Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA, false);
				                                                                  });
			}

			return;
		}

		Game.PopSubGameState(false);
	}

	void handler_rankInfoTouchUp(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Pushes the rank reward info sub state over the arena on tap.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI);
	}

	void handler_rewardPreviewTouchUp(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Pushes the reward preview sub state over the arena on tap.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_REWARD_PREVIEW_UI);
	}

	/// <summary>
	/// Switches tabs on tap; leaving the defence party tab first saves the party.
	/// </summary>
	void handler_tabTouchUp(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.twSound.SE_Play("UI_Button_Click", false);

		UIRadioBtn radioBtn = ptr.targetObj as UIRadioBtn;
		// The button name gives the tab index: "03" parses to 3.
		int index = int.Parse(radioBtn.name);

		// 현재 탭을 다시 누르면, 동작하지 않음
		if (index == this.tabPanelIndex)
			return;

		// Same save-first rule as closing, except the follow-up action is switching to the tapped
		// index, which the callbacks capture.
		if (this.CurrentTabPanel is ArenaDefencePartyPanel)
		{
			int editPartyMemberCount = (this.CurrentTabPanel as ArenaDefencePartyPanel).EditPartyMemberCount;

			if (editPartyMemberCount < 5)
			{
				GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Notice"),
				                                 LocalizedText.GetText("ArenaUIPopupState_ConfirmArenaDefenceWithOutFullParty", editPartyMemberCount),
				                                 LocalizedText.GetText("Common_No"),
				                                 LocalizedText.GetText("Common_Yes"),
				                                 delegate
				                                 {
				                                 	(this.CurrentTabPanel as ArenaDefencePartyPanel).SendPartySetting(delegate
				                                 	                                                                  {
				                                 		                                                                  	this.setMyRankingUI(index);
				                                 	                                                                  });
				                                 }, delegate
				                                    {
				                                    	// The second callback re-selects button
				                                    	// "ArenaUI/02Top_TapMenu/03" (Util.Concat with 3),
				                                    	// so the tab bar again shows the defence tab that
				                                    	// stays open.
				                                    	UIRadioBtn btn = this.contents.transform.Find(Util.Concat("ArenaUI/02Top_TapMenu/0", (int)TAB_PANEL_TYPE.SET_DEFENCE)).GetComponent<UIRadioBtn>();
				                                    	btn.Value = true;
				                                    });
			}
			else
			{
				(this.CurrentTabPanel as ArenaDefencePartyPanel).SendPartySetting(delegate
				                                                                  {
				                                                                  	this.setMyRankingUI(index);
				                                                                  });
			}

			return;
		}

		this.setMyRankingUI(index);
	}

	/// <summary>
	/// Empties the shared list before a tab refills it. The ARENA_UI sub state must be on the stack.
	/// </summary>
	public static void ClearList()
	{
		// Being static, it reaches the live popup through the sub state stack, so callers need no
		// reference to it.
		ArenaUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
		popup.battleValueUserList.ClearList(true);
	}

	/// <summary>
	/// Reuses the first child of BattleListContainerPool, reactivating it, or instantiates the same
	/// prefab that teardown returns there. Callers must move a reused object out of that container,
	/// or the next call returns the same child.
	/// </summary>
	public static GameObject GetItemContainer()
	{
		GameObject newItem = null;

		ArenaUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
		Transform poolItems = popup.contents.transform.Find("ArenaUI/BattleListContainerPool");
		if (poolItems.childCount > 0)
		{
			newItem = poolItems.GetChild(0).gameObject;
			newItem.SetActive(true);
		}
		else
		{
			newItem = TWObjectPoolManager.GetInstance().Instantiate("Prefabs/ListItems/Arena_BattleListItemContainer");
		}

		return newItem;
	}

	public static GameObject GetWDIconObject(GeneralData.WEEKDAY day, Vector2 size)
	{
		GameObject wdIconObj = null;

		// Each of the five weekday values loads its own PropertyIcon prefab; any other value
		// returns null without instantiating anything.
		switch (day)
		{
			case GeneralData.WEEKDAY.FIRE:
				wdIconObj =
					(GameObject)UnityEngine.Object.Instantiate(
						Game.contents.Load("Prefabs/PropertyIcon/500", typeof(GameObject)));
				break;
			case GeneralData.WEEKDAY.WATER:
				wdIconObj =
					(GameObject)UnityEngine.Object.Instantiate(
						Game.contents.Load("Prefabs/PropertyIcon/100", typeof(GameObject)));
				break;
			case GeneralData.WEEKDAY.WIND:
				wdIconObj =
					(GameObject)UnityEngine.Object.Instantiate(
						Game.contents.Load("Prefabs/PropertyIcon/200", typeof(GameObject)));
				break;
			case GeneralData.WEEKDAY.EARTH:
				wdIconObj =
					(GameObject)UnityEngine.Object.Instantiate(
						Game.contents.Load("Prefabs/PropertyIcon/300", typeof(GameObject)));
				break;
			case GeneralData.WEEKDAY.DARKLIGHT:
				wdIconObj =
					(GameObject)UnityEngine.Object.Instantiate(
						Game.contents.Load("Prefabs/PropertyIcon/400", typeof(GameObject)));
				break;
			default:
				return wdIconObj;
		}

		var packedSprite = wdIconObj.GetComponent<PackedSprite>();
		// Scale is the wanted size divided by the sprite size: size (50, 50) on a 100 by 100
		// sprite gives scale (0.5, 0.5, 1).
		wdIconObj.transform.localScale = new Vector3(size.x / packedSprite.width,
		                                             size.y / packedSprite.height,
		                                             1);

		return wdIconObj;
	}

	/// <summary>
	/// The rank icons are numbered like the grades: Prefabs/RankIcon/1 is ARENA_GRADE_BRONZE_1.
	/// </summary>
	public static int GetTextureIndex(RankerInfo.ArenaGrade arenaGrade)
	{
		return (int)arenaGrade;
	}

	public static GameObject GetRankIconObject(RankerInfo.ArenaGrade arenaGrade, Vector2 size)
	{
		// COPPER_BRONZE has no icon and returns null.
		if (arenaGrade == RankerInfo.ArenaGrade.ARENA_GRADE_COPPER_BRONZE)
			return null;

		int index = GetTextureIndex(arenaGrade);

		// The prefab is chosen by the grade's int value, e.g. a grade of 4 loads
		// "Prefabs/RankIcon/4".
		GameObject rankIconObj =
			(GameObject)UnityEngine.Object.Instantiate(
				Game.contents.Load("Prefabs/RankIcon/" + index, typeof(GameObject)));

		// Unlike the weekday icons, size is used directly as scale, not divided by the sprite
		// size.
		rankIconObj.transform.localScale = new Vector3(size.x, size.y, 1);

		return rankIconObj;
	}

	/// <summary>
	/// Timer callback. When the arena is no longer stacked it destroys the instance that fired it
	/// and stops. Otherwise it updates the rest time and registers itself again under
	/// "PVP_UI_TIMER" 60 seconds of server time ahead.
	/// </summary>
	public static void refreshTimer(RefreshInstanceManager.RefreshInstance refresh)
	{
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA) == false)
		{
			if (refresh != null)
				refresh.Destory();
			return;
		}

		ArenaUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
		popup.updateRestTime();

		RefreshInstanceManager.AddRefreshInstance("PVP_UI_TIMER",
		                                          TWNetwork.EstimatedCurrentServerTime + 60L,
		                                          refreshTimer,
		                                          RefreshInstanceManager.RefreshType.TIMER_SECIENT, 
		                                          RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);
	}

	/// <summary>
	/// Timer callback that requests user state. When the arena is gone it destroys its instance and
	/// sends nothing.
	/// </summary>
	public static void refreshUserData(RefreshInstanceManager.RefreshInstance refresh)
	{
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA) == false)
		{
			if (refresh != null)
				refresh.Destory();
			return;
		}

		var res = TWNetwork.RequestPacket("TWReqPVPUserStateNoti");
		res.callback_DealWithResp = delegate(TWNetResult result)
		          {
		          	// An instance that fired is destroyed on success and restarted at once on
		          	// failure; the first call from setup passes null and skips both.
		          	if (refresh != null)
		          	{
		          		if (result.ReceivedPacketSucceeded)
		          			refresh.Destory();
		          		else
		          			refresh.restartImmediatelyBecauseFailedToCommunicateWithServer();
		          	}

		          	// Rescheduling follows any response while the arena is stacked: at server time
		          	// 1000 the next run is at 1030 under "PVP_RANKINFO_TIMER".
		          	if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA) == true)
		          	{
		          		ArenaUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;

		          		popup.refreshBattleValueBar();

		          		RefreshInstanceManager.AddRefreshInstance("PVP_RANKINFO_TIMER",
		          		                                          TWNetwork.EstimatedCurrentServerTime + 30L,
		          		                                          refreshUserData,
		          		                                          RefreshInstanceManager.RefreshType.TIMER_SECIENT, 
		          		                                          RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);
		          	}
		          };
	}

	/// <summary>
	/// Chooses one of three label layouts from RankData's remaining time fields.
	/// </summary>
	public void updateRestTime()
	{
		// A negative restWeekDay with positive RestDay shows only the detail label, which holds
		// the "Common_Tallying" text.
		if (RankData.Instance.restWeekDay < 0 && RankData.Instance.RestDay > 0)
		{
			this.accountLabel.gameObject.SetActive(false);
			this.accountTimeLabel.gameObject.SetActive(false);
			this.accountDetailLabel.gameObject.SetActive(true);
		}
		else if (RankData.Instance.RestHour > 0 && RankData.Instance.RestDay < 0)
		{
			this.accountLabel.gameObject.SetActive(false);
			this.accountTimeLabel.gameObject.SetActive(false);
			this.accountDetailLabel.gameObject.SetActive(false);
		}
		else
		{
			// In every other case the deadline label shows, and the time label gets
			// "ArenaUIPopupState_PreLeft" filled with TotalTime formatted by Util.GetTimeString.
			this.accountLabel.gameObject.SetActive(true);
			this.accountTimeLabel.gameObject.SetActive(true);
			this.accountDetailLabel.gameObject.SetActive(false);

			this.accountTimeLabel.Text = LocalizedText.GetText("ArenaUIPopupState_PreLeft",
			                                               Util.GetTimeString(RankData.Instance.TotalTime));
		}
	}
}
