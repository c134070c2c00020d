/*
 * Runs the world boss raid screens: a reward preview popup with fixed labels, and the main raid
 * popup with a boss list tab and a ranking tab. The main popup's start hook looks up its widgets
 * under BossUI, wires their tap handlers and hands UpdateTimer and RequestBossList to the
 * BossRaidTimer as repeat callbacks. OpenBossRaid is the entry point: a coroutine that waits on
 * server replies before pushing the popup. OnRankInfoRefresh re-registers itself about every 30
 * server-time units while the popup is stacked, refreshing the user info each time. Ranking rows
 * are queued in pendingRankItems, and LoadRankPhotos drains that queue one fixed update at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Popup opened by the main raid popup's reward preview button; it keeps no state of its own and
/// only sets texts and closes on tap.
/// </summary>
public class BossRaidRewardPreviewPopupState : PopupState
{
	public BossRaidRewardPreviewPopupState() : base()
	{
		return;
	}

	/// <summary>
	/// The number is passed as the format argument of a localized key chosen by rank: 1, 2 and 3
	/// each have their own key, and every other value (0, negatives, 4 and up) uses the TH key. For
	/// example, 5 becomes GetText("Common_RankTH", "5").
	/// </summary>
	public static string GetRankText(int rank)
	{
		var text = rank.ToString();
		switch (rank)
		{
			case 1:
			{
				text = LocalizedText.GetText("Common_RankST", new object[] { text });
				break;
			}
			case 2:
			{
				text = LocalizedText.GetText("Common_RankND", new object[] { text });
				break;
			}
			case 3:
			{
				text = LocalizedText.GetText("Common_RankRD", new object[] { text });
				break;
			}
			default:
			{
				text = LocalizedText.GetText("Common_RankTH", new object[] { text });
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// The six labels are found by paths relative to contents, so these strings must match the
	/// prefab hierarchy.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2 () {
		Util.SetLocalize(this.contents.transform, "01Title/Text_Title", "BossRaidRewardPreviewPopupState_BossraidReward", new object[0]);
		Util.SetLocalize(this.contents.transform, "01Title/Text_Info", "BossRaidRewardPreviewPopupState_BossraidRewardTip", new object[0]);
		Util.SetLocalize(this.contents.transform, "02Line_L/Title_NO", "Common_PopupRanking", new object[0]);
		Util.SetLocalize(this.contents.transform, "02Line_L/Title_Reward", "Common_Reward", new object[0]);
		Util.SetLocalize(this.contents.transform, "03Line_R/Text_NO", "Common_PopupRanking", new object[0]);
		Util.SetLocalize(this.contents.transform, "03Line_R/Text_Reward", "Common_Reward", new object[0]);
		return;
	}

	public override void __n084fed08b978af4d7d196a74 () {
		return;
	}

	public override void __ne52d9c508c502347344d8c07 () {
		return;
	}

	/// <summary>
	/// Only a tap closes the popup; any other pointer event is ignored.
	/// </summary>
	private void OnCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PopSubGameState(false);
	}
}
public class BossRaidUIPopupState : PopupState
{
	private Transform bossUI;
	public UIRadioBtn[] tabButtons;
	public bool needRankRefresh;
	private UIButton closeButton;
	private UIButton rewardPreviewButton;
	private SpriteText userLevelText;
	private UIDynamicLabel userIdLabel;
	private SpriteText pointText;
	private SpriteText userRankText;
	private SpriteText userRankPercentText;
	private SpriteText accountTimeText;
	private SpriteText accountText;
	private SpriteText tallyingText;
	private SpriteText energyText;
	/// <summary>
	/// Rank rows whose photo is not resolved yet. ShowTopRanking and ShowFriendRanking fill it,
	/// LoadRankPhotos removes entries, and the end hook clears it.
	/// </summary>
	private List<GameObject> pendingRankItems;
	private UIScrollList bossScrollList;
	private UIScrollList rankScrollList;
	private GameObject bossListPanel;
	private GameObject rankingPanel;
	private BossRaidTimer timer;
	private UIBtnChangePanel rankTypeButton;
	private SpriteText rankTypeText;
	/// <summary>
	/// Picks which ranking RefreshRankList shows. The start hook sets Top, and OnRankTypeButton
	/// flips it.
	/// </summary>
	private BossRaidUIPopupState.RankType rankType;
	/// <summary>
	/// The weekDay value last pushed to the boss rows. ResetPanels sets it to 0, so the next
	/// UpdateDay pass refreshes the rows unless weekDay is itself 0.
	/// </summary>
	private int lastDay;
	public BossRaidUIPopupState() : base()
	{
		// Created here rather than in the start hook, so that the end hook and both ranking
		// builders always have a list to clear.
		this.pendingRankItems = new List<GameObject>();
		return;
	}

	public override void __n4bf5122f344554c53bde2ebb () {
		// Built once an opening: when the raid comes back to the top Game starts it again, and its
		// lists and timer stay as they are (the end hook lets go of them).
		if (this.bossUI != null)
		{
			return;
		}
		// Every later lookup is relative to BossUI. This field also acts as the built-once guard
		// above, and the end hook sets it to null.
		this.bossUI = this.contents.transform.Find("BossUI");
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		this.closeButton = this.bossUI.Find("Close_Button").GetComponent<UIButton>();
		this.closeButton.SetInputDelegate(new EZInputDelegate(this.OnCloseButton));
		this.rewardPreviewButton = this.bossUI.Find("05Bottom_Info/03Button_RewardPreview").GetComponent<UIButton>();
		this.rewardPreviewButton.SetInputDelegate(new EZInputDelegate(this.OnRewardPreviewButton));
		this.energyText = this.bossUI.Find("02Top_TapMenu/EnergyGroup/Text_Energy").GetComponent<SpriteText>();
		this.userLevelText = this.bossUI.Find("05Bottom_Info/01UserInfo/Text_UserLevel").GetComponent<SpriteText>();
		this.userIdLabel = this.bossUI.Find("05Bottom_Info/01UserInfo/Text_UserID").GetComponent<UIDynamicLabel>();
		this.pointText = this.bossUI.Find("05Bottom_Info/01UserInfo/Text_Point").GetComponent<SpriteText>();
		this.userRankText = this.bossUI.Find("05Bottom_Info/01UserInfo/Text_UserRank").GetComponent<SpriteText>();
		this.userRankPercentText = this.bossUI.Find("05Bottom_Info/01UserInfo/Text_UserRank_Per").GetComponent<SpriteText>();
		// The percent label is hidden at build time, and nothing in this class turns it back on.
		this.userRankPercentText.gameObject.SetActive(false);
		this.accountText = this.bossUI.Find("05Bottom_Info/02Account/Text_Account").GetComponent<SpriteText>();
		this.tallyingText = this.bossUI.Find("05Bottom_Info/02Account/Text_Total").GetComponent<SpriteText>();
		this.accountTimeText = this.bossUI.Find("05Bottom_Info/02Account/Text_Time").GetComponent<SpriteText>();
		this.bossScrollList = this.bossUI.Find("BossScrollList").GetComponent<UIScrollList>();
		this.rankScrollList = this.bossUI.Find("BossRankScrollList").GetComponent<UIScrollList>();
		this.bossListPanel = this.bossUI.Find("03Middle_SubPanel/01BossListPanel").gameObject;
		this.rankingPanel = this.bossUI.Find("03Middle_SubPanel/02RankingPanel").gameObject;
		this.timer = this.bossUI.GetComponent<BossRaidTimer>();
		this.tabButtons = new UIRadioBtn[] { this.bossUI.Find("02Top_TapMenu/01").GetComponent<UIRadioBtn>(), this.bossUI.Find("02Top_TapMenu/02").GetComponent<UIRadioBtn>() };
		this.rankTypeButton = this.bossUI.Find("03Middle_SubPanel/02RankingPanel/Bar_Right/00Button_Rank").GetComponent<UIBtnChangePanel>();
		this.rankTypeButton.SetInputDelegate(new EZInputDelegate(this.OnRankTypeButton));
		this.rankTypeText = this.bossUI.Find("03Middle_SubPanel/02RankingPanel/Bar_Right/01Text").GetComponent<SpriteText>();
		this.rankType = RankType.Top;
		// The boss list tab (01) and the ranking tab (02), found by the names their texts are found by.
		this.tabButtons[0].SetInputDelegate(new EZInputDelegate(this.OnBossListTab));
		this.tabButtons[1].SetInputDelegate(new EZInputDelegate(this.OnRankingTab));
		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1f);
		// ResetPanels needs the panel and list fields, so it must run after the lookups. It shows
		// the boss list and zeroes lastDay, so the UpdateTimer call below records the current
		// weekDay.
		this.ResetPanels();
		this.RefreshUserInfo();
		this.UpdateTimer();
		// The rank reward request needs both the boolRankReward flag and an open raid. It is sent
		// without waiting for the reply.
		if (Game.bossRaid.boolRankReward)
		{
			if (WorldBossInfo.IsOpen())
			{
				TWNetResult rewardResult = TWNetwork.RequestPacket("TWReqRankRewardBoss");
			}
		}
		// Registered only after every field that UpdateTimer and RequestBossList touch has been
		// assigned. The 1f argument is passed to the timer as it is.
		this.timer.InitTimer(new BossRaidTimer.Repeat(this.UpdateTimer), new BossRaidTimer.Repeat(this.RequestBossList), 1f);
		HelpPopupState.SetHelpIcon(this.contents.transform, "BossUI/05Bottom_Info/01UserInfo/HelpButton", HelpPopupState.MenuIndex.BossRaid_Info, null);
		// Starts the rank info cycle. A null instance means there is nothing to resolve, and the
		// request goes out only if the raid popup is already stacked.
		OnRankInfoRefresh(null);
		return;
	}

	/// <summary>
	/// The paths carry the BossUI prefix because they are resolved from contents, not from bossUI.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2 () {
		Util.SetLocalize(this.contents.transform, "BossUI/01Title/01Title/Text", "Common_WorldBoss", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/02Top_TapMenu/01/Text", "BossRaidUIPopupState_BossList", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/02Top_TapMenu/02/Text", "Common_Ranking", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/03Middle_SubPanel/01BossListPanel/01Left_BossList/Text", "BossRaidUIPopupState_BossList", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/03Middle_SubPanel/02RankingPanel/Bar_Middle/Text", "Common_RankingList", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/03Middle_SubPanel/02RankingPanel/Bar_Right/01Text", "Common_TopRanking", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/05Bottom_Info/03Button_RewardPreview/Text_Reward", "Common_RewardCheck", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/05Bottom_Info/02Account/Text_Account", "BossRaidRewardPreviewPopupState_RewardTime", new object[0]);
		Util.SetLocalize(this.contents.transform, "BossUI/05Bottom_Info/02Account/Text_Total", "Common_Tallying", new object[0]);
		return;
	}

	/// <summary>
	/// Repeats the two GameUI calls from the start hook without rebuilding anything.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832 () {
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		return;
	}

	public override void __ndbc1b4c900ffe48d575b5da5 () {
		return;
	}

	public override void __n084fed08b978af4d7d196a74 () {
		return;
	}

	/// <summary>
	/// Clearing the queue leaves LoadRankPhotos nothing to process. Setting bossUI to null makes
	/// the next start hook build again.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07 () {
		this.pendingRankItems.Clear();
		Game.Instance.StopCoroutine(this.LoadRankPhotos());
		this.bossUI = null;
		return;
	}

	/// <summary>
	/// Gives the same visibility as OnBossListTab, and also re-arms the ranking request and the day
	/// check.
	/// </summary>
	public void ResetPanels()
	{
		this.bossListPanel.SetActive(true);
		this.rankingPanel.SetActive(false);
		this.bossScrollList.gameObject.SetActive(true);
		this.rankScrollList.gameObject.SetActive(false);
		this.needRankRefresh = true;
		this.lastDay = 0;
		return;
	}

	/// <summary>
	/// Must be run as a coroutine. Each request is polled once per frame until process_finished is
	/// set.
	/// </summary>
	public static IEnumerator OpenBossRaid()
	{
		// Account time info is fetched when BOSS_ACCOUNT_FINISH is not registered or its deadline has
		// passed. The coroutine waits for the reply before going on.
		if (!RefreshInstanceManager.RefreshInstance_IsEnable("BOSS_ACCOUNT_FINISH") || RefreshInstanceManager.RefreshInstance_IsRun("BOSS_ACCOUNT_FINISH"))
		{
			TWNetResult accountResult = TWNetwork.RequestPacket("TWReqAccountTimeInfo");
			while (!accountResult.process_finished)
			{
				yield return null;
			}
		}
		if (WorldBossInfo.IsOpen())
		{
			TWNetResult stateResult = TWNetwork.RequestPacket("TWReqBossUserState");
			while (!stateResult.process_finished)
			{
				yield return null;
			}
			// If the user state request fails, nothing is pushed and no message is shown.
			if (stateResult.ReceivedPacketSucceeded)
			{
				// The popup is pushed before the boss list request is sent. The coroutine then
				// waits for that reply without checking whether it succeeded.
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI);
				stateResult = TWNetwork.RequestPacket("TWReqBossMatchBossList");
				while (!stateResult.process_finished)
				{
					yield return null;
				}
			}
		}
		else
		{
			// When efm is false, no popup opens. A toast shows play_timesec formatted through Util.GetTimeString
			// instead.
			GameUI.ToastPopupMessege(LocalizedText.GetText("Common_NoticeWeeklyRankingDeadLine", new object[] { Util.GetTimeString(Game.bossRaid.play_timesec, false) }), 0);
		}
	}

	/// <summary>
	/// Plays the given boss: it becomes the battle's raid boss, its stage of the world boss dungeon
	/// (one a raid, in raid order) the battle's stage, and the party select popup opens.
	/// </summary>
	public static void Show(BossRaidItem item)
	{
		Battle.Instance.CurrentBossRaidItem = item;
		// bossNo is 1-based: bossNo 3 selects stages[2] of the first world boss dungeon. A bossNo
		// of 0, or one past the stage count, falls outside the stage list.
		Battle.stTempBattleInfo.Init(Game.dungeonSet.categoryList[(int)GarsaTo.Dungeon.DUNGEON_CATEGORY.WORLD_BOSS].dungeons[0].stages[item.bossNo - 1], 0L, 0);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	/// <summary>
	/// Sends the top request, then the friend request, waiting for each in turn; the top result is
	/// not checked. Photo lookups are made only if the friend request succeeds. Rows are not
	/// rebuilt here; RefreshRankList does that.
	/// </summary>
	public IEnumerator RequestRanking()
	{
		TWNetResult rankResult = TWNetwork.RequestPacket("TWReqBossRankStateTop");
		while (!rankResult.process_finished)
		{
			yield return null;
		}
		rankResult = TWNetwork.RequestPacket("TWReqBossRankStateFriend");
		while (!rankResult.process_finished)
		{
			yield return null;
		}
		if (rankResult.ReceivedPacketSucceeded)
		{
			List<long> userIds = new List<long>();
			foreach (BossRaidUserInfo info in Game.bossRaid.friendRankList)
			{
				// Entries above this uid are marked resolved with an empty URL, so LoadRankPhotos
				// shows their default photo. All other uids are collected for one HubManager.Users
				// call.
				if (info.platformUid > 90000000000L)
				{
					info.isPictureSet = true;
					info.pictureUrl = string.Empty;
				}
				else
				{
					userIds.Add(info.platformUid);
				}
			}
			foreach (BossRaidUserInfo info in Game.bossRaid.topRankList)
			{
				if (info.platformUid > 90000000000L)
				{
					info.isPictureSet = true;
					info.pictureUrl = string.Empty;
				}
				else
				{
					userIds.Add(info.platformUid);
				}
			}
			// Guests send their guest uid and the server-issued device id; everyone else sends two
			// zeros.
			if (PlayerInfo.isGuest)
			{
				HubManager.Users(userIds.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
			}
			else
			{
				HubManager.Users(userIds.ToArray(), 0L, 0L);
			}
			userIds.Clear();
		}
	}

	/// <summary>
	/// Rebuilds the boss rows from scratch, ordered against weekDay using each item's bossNo, not
	/// its slot number. With weekDay 0 and bosses 1..5, the first pass adds nothing and the second
	/// adds all five in slot order.
	/// </summary>
	public void RefreshBossList()
	{
		this.bossScrollList.ClearList(true);
		// Three passes over slots 1..5 set the order: bossNo equal to qak first, then greater, then
		// smaller. With bossNo 1..5 and qak 3 the list reads 3, 4, 5, 1, 2. Empty slots are skipped.
		for (int i = 0; i < 5; i++)
		{
			BossRaidItem bossRaidItem = Game.bossRaid.GetRaidItem(i + 1);
			if (bossRaidItem == null)
			{
				continue;
			}
			if (bossRaidItem.bossNo == Game.bossRaid.weekDay)
			{
				BossRaidBossListItemContainer container = this.bossScrollList.CreateItem((GameObject)Game.contents.Load("Prefabs/ListItems/BossRaid_BossListItemContainer_2", typeof(GameObject))) as BossRaidBossListItemContainer;
				container.Init(bossRaidItem);
				container.UpdateCamera();
				container.ScanChildren();
			}
		}
		for (int i = 0; i < 5; i++)
		{
			BossRaidItem bossRaidItem = Game.bossRaid.GetRaidItem(i + 1);
			if (bossRaidItem == null)
			{
				continue;
			}
			if (bossRaidItem.bossNo > Game.bossRaid.weekDay)
			{
				BossRaidBossListItemContainer container = this.bossScrollList.CreateItem((GameObject)Game.contents.Load("Prefabs/ListItems/BossRaid_BossListItemContainer_2", typeof(GameObject))) as BossRaidBossListItemContainer;
				container.Init(bossRaidItem);
				container.UpdateCamera();
				container.ScanChildren();
			}
		}
		for (int i = 0; i < 5; i++)
		{
			BossRaidItem bossRaidItem = Game.bossRaid.GetRaidItem(i + 1);
			if (bossRaidItem == null)
			{
				continue;
			}
			if (bossRaidItem.bossNo < Game.bossRaid.weekDay)
			{
				BossRaidBossListItemContainer container = this.bossScrollList.CreateItem((GameObject)Game.contents.Load("Prefabs/ListItems/BossRaid_BossListItemContainer_2", typeof(GameObject))) as BossRaidBossListItemContainer;
				container.Init(bossRaidItem);
				container.UpdateCamera();
				container.ScanChildren();
			}
		}
		this.isa();
		return;
	}

	/// <summary>
	/// Called once at build time and after each rank info reply. It reads the level, the rank score
	/// and position, and the remaining and maximum try counts.
	/// </summary>
	public void RefreshUserInfo()
	{
		UserStat stat = UserStat.MyStat;
		this.userLevelText.Text = Util.Concat(new object[] { "LV.", stat.Level.ToString() });
		this.userIdLabel.Text = PlayerInfo.nickname;
		this.pointText.Text = LocalizedText.GetText("Common_ScoreFormat", new object[] { Game.bossRaid.myRankInfo.score });
		this.userRankText.Text = LocalizedText.GetText("Common_PreRanking", new object[] { Game.bossRaid.myRankInfo.rank });
		this.energyText.Text = LocalizedText.GetText("BossRaidUIPopupState_ChallengeCount", new object[] { GeneralData.GetGeneralData().worldbossInfo.tryRemaining, GeneralData.GetGeneralData().world_boss_max_try_count });
		return;
	}

	/// <summary>
	/// Runs on every timer tick, but touches the rows only when weekDay has changed since the last
	/// pass.
	/// </summary>
	private void UpdateDay()
	{
		if (this.lastDay == Game.bossRaid.weekDay)
		{
			return;
		}
		this.lastDay = Game.bossRaid.weekDay;
		// Each row is cast to BossRaidBossListItemContainer, so the list is expected to hold only
		// rows made by RefreshBossList.
		for (int i = 0; i < this.bossScrollList.Count; i++)
		{
			BossRaidBossListItemContainer bossRaidBossListItemContainer = this.bossScrollList.GetItem(i) as BossRaidBossListItemContainer;
			bossRaidBossListItemContainer.UpdateDay();
		}
	}

	/// <summary>
	/// The request is sent without waiting, and its result is not read here.
	/// </summary>
	public void RequestBossList()
	{
		TWNetResult bossListResult = TWNetwork.RequestPacket("TWReqBossMatchBossList");
		return;
	}

	/// <summary>
	/// Called by the timer's repeat callback and once at build time. The null check covers calls
	/// made before the lists are found.
	/// </summary>
	public void UpdateTimer()
	{
		this.UpdateDay();
		if (this.bossScrollList != null)
		{
			for (int i = 0; i < this.bossScrollList.Count; i++)
			{
				BossRaidBossListItemContainer bossRaidBossListItemContainer = this.bossScrollList.GetItem(i) as BossRaidBossListItemContainer;
				bossRaidBossListItemContainer.UpdateTimer();
			}
		}
		// The first matching case wins. qah < 0 with play_timesec > 0 shows only the tallying label. qai >
		// 0 with play_timesec < 0 hides all three. Any other combination shows the countdown built from
		// cqe.
		if (Game.bossRaid.qah < 0 && Game.bossRaid.play_timesec > 0)
		{
			this.accountTimeText.gameObject.SetActive(false);
			this.accountText.gameObject.SetActive(false);
			this.tallyingText.gameObject.SetActive(true);
			return;
		}
		// Worked cases: qah -1 with play_timesec 10 shows tallying. qah 0, qai 5 and play_timesec
		// -1 hides all three. qah -1 with play_timesec 0 matches neither case and shows the
		// countdown.
		if (Game.bossRaid.qai > 0 && Game.bossRaid.play_timesec < 0)
		{
			this.accountTimeText.gameObject.SetActive(false);
			this.accountText.gameObject.SetActive(false);
			this.tallyingText.gameObject.SetActive(false);
			return;
		}
		this.accountTimeText.gameObject.SetActive(true);
		this.accountText.gameObject.SetActive(true);
		this.tallyingText.gameObject.SetActive(false);
		// The countdown text is refreshRemainTime, formatted by Util.GetTimeString and passed as
		// the PreLeft argument.
		Util.SetLocalize(this.accountTimeText, "BossRaidUIPopupState_PreLeft", new object[] { Util.GetTimeString(Game.bossRaid.refreshRemainTime, false) });
		return;
	}

	private void OnCloseButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PopSubGameState(false);
	}

	/// <summary>
	/// Pushes the reward preview on top of this popup, which stays stacked underneath.
	/// </summary>
	private void OnRewardPreviewButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_PREVIEW_UI);
	}

	/// <summary>
	/// Walks the queue backwards so that Remove does not shift entries it has not visited yet. A
	/// row stays queued if its button carries no BossRaidUserInfo or its isPictureSet is still
	/// false. After one fixed update, a fresh run is started whenever anything is left, so rows are
	/// retried until every queued one is resolved.
	/// </summary>
	private IEnumerator LoadRankPhotos()
	{
		for (int i = this.pendingRankItems.Count - 1; i >= 0; i--)
		{
			GameObject item = this.pendingRankItems[i];
			PackedSprite photo = item.transform.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
			GameObject defaultPhoto = item.transform.Find("01UserInfo/DefaultPhoto").gameObject;
			BossRaidUserInfo info = item.transform.Find("04Button").GetComponent<UIButton>().Data as BossRaidUserInfo;
			if (info == null)
			{
				continue;
			}
			if (!info.isPictureSet)
			{
				continue;
			}
			// A non-empty URL loads the photo, keyed by the platformUid string. An empty URL shows
			// the default photo instead.
			if (info.pictureUrl != string.Empty)
			{
				photo.gameObject.SetActive(true);
				defaultPhoto.SetActive(false);
				TextureFileManager.LoadImage(photo.transform, defaultPhoto.transform, info.pictureUrl, info.platformUid.ToString(), false, null);
			}
			else
			{
				photo.gameObject.SetActive(false);
				defaultPhoto.SetActive(true);
			}
			this.pendingRankItems.Remove(item);
		}
		yield return new WaitForFixedUpdate();
		if (this.pendingRankItems.Count > 0)
		{
			GameUI.Instance.StartCoroutine(this.LoadRankPhotos());
		}
		else
		{
			Game.Instance.StopCoroutine(this.LoadRankPhotos());
		}
	}

	/// <summary>
	/// Rebuilds the list from the top ranking. Every row is queued in pendingRankItems before the photo
	/// coroutine starts, and null entries get no row.
	/// </summary>
	private void ShowTopRanking()
	{
		// Clearing both the rows and the queue first keeps stale rows from an earlier build out of
		// LoadRankPhotos.
		this.rankScrollList.ClearList(true);
		this.pendingRankItems.Clear();
		for (int i = 0; i < Game.bossRaid.topRankList.Count; i++)
		{
			BossRaidUserInfo bUserInfo = Game.bossRaid.topRankList[i];
			if (bUserInfo == null)
			{
				continue;
			}
			UnityEngine.Object prefab = Game.contents.Load("Prefabs/ListItems/BossRaid_RankListItemContainer", typeof(GameObject));
			// Instantiated and added with AddItem rather than CreateItem. LoadRankPhotos later
			// reads the row's BossRaidUserInfo from its 04Button data.
			BossRaidRankListItemContainer component = (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<BossRaidRankListItemContainer>();
			this.pendingRankItems.Add(component.gameObject);
			component.Init(bUserInfo);
			component.ScanChildren();
			this.rankScrollList.AddItem(component);
		}
		// The camera is updated once, after all rows have been added.
		this.rankScrollList.UpdateCamera();
		GameUI.Instance.StartCoroutine(this.LoadRankPhotos());
		return;
	}

	/// <summary>
	/// Same as ShowTopRanking but from the friend ranking. The two lists share the pending queue, which is cleared
	/// first.
	/// </summary>
	private void ShowFriendRanking()
	{
		// Clearing the shared queue here drops any rows still pending from a top ranking build.
		this.rankScrollList.ClearList(true);
		this.pendingRankItems.Clear();
		for (int i = 0; i < Game.bossRaid.friendRankList.Count; i++)
		{
			BossRaidUserInfo bUserInfo = Game.bossRaid.friendRankList[i];
			if (bUserInfo == null)
			{
				continue;
			}
			UnityEngine.Object prefab = Game.contents.Load("Prefabs/ListItems/BossRaid_RankListItemContainer", typeof(GameObject));
			BossRaidRankListItemContainer component = (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<BossRaidRankListItemContainer>();
			this.pendingRankItems.Add(component.gameObject);
			component.Init(bUserInfo);
			component.ScanChildren();
			this.rankScrollList.AddItem(component);
		}
		this.rankScrollList.UpdateCamera();
		GameUI.Instance.StartCoroutine(this.LoadRankPhotos());
		return;
	}

	/// <summary>
	/// Only switches visibility; the boss list is not refreshed.
	/// </summary>
	private void OnBossListTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		this.bossListPanel.SetActive(true);
		this.rankingPanel.SetActive(false);
		this.bossScrollList.gameObject.SetActive(true);
		this.rankScrollList.gameObject.SetActive(false);
	}

	private void OnRankingTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		this.bossListPanel.SetActive(false);
		this.rankingPanel.SetActive(true);
		this.bossScrollList.gameObject.SetActive(false);
		this.rankScrollList.gameObject.SetActive(true);
		// RequestRanking updates the ranking data and picture info, but the rows are only rebuilt
		// when RefreshRankList runs.
		if (this.needRankRefresh)
		{
			Game.Instance.StartCoroutine(this.RequestRanking());
		}
	}

	/// <summary>
	/// Toggles between the two types and rebuilds at once from the lists already held, without any
	/// network request.
	/// </summary>
	private void OnRankTypeButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (this.rankType == RankType.Top)
		{
			this.rankType = RankType.Friend;
		}
		else
		{
			this.rankType = RankType.Top;
		}
		this.RefreshRankList();
	}

	public void RefreshRankList()
	{
		if (this.rankType == RankType.Top)
		{
			this.rankTypeText.Text = LocalizedText.GetText("Common_TopRanking", new object[0]);
			this.ShowTopRanking();
		}
		else
		{
			this.rankTypeText.Text = LocalizedText.GetText("Common_FriendRanking", new object[0]);
			this.ShowFriendRanking();
		}
		return;
	}

	/// <summary>
	/// All sub states are cleared first, including this popup, and gok is set false before the
	/// search. If no entry matches, the method returns with those changes already made.
	/// </summary>
	public void ShowUserInfo(long userId, int state)
	{
		Game.ClearSubGameState(false);
		TWSocial.gok = false;
		BossRaidUserInfo bUserInfo = null;
		// Only the list for the current rankType is searched, so a user present only in the other
		// list is not found. The first matching userIdx wins.
		if (this.rankType == RankType.Friend)
		{
			for (int i = 0; i < Game.bossRaid.friendRankList.Count; i++)
			{
				BossRaidUserInfo bUserInfo2 = Game.bossRaid.friendRankList[i];
				if (bUserInfo2 != null && bUserInfo2.userIdx == userId)
				{
					bUserInfo = bUserInfo2;
					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < Game.bossRaid.topRankList.Count; i++)
			{
				BossRaidUserInfo bUserInfo3 = Game.bossRaid.topRankList[i];
				if (bUserInfo3 != null && bUserInfo3.userIdx == userId)
				{
					bUserInfo = bUserInfo3;
					break;
				}
			}
		}
		if (bUserInfo == null)
		{
			return;
		}
		GameUI.SetActiveToggleVisitFriendMenu();
		// state is written onto the found entry itself, together with the value Util.GetLevelFromExperience derives
		// from it.
		bUserInfo.exp = state;
		bUserInfo.m_nLevel = Util.GetLevelFromExperience(state);
		GameUI.SetFriendUserInfoUI(bUserInfo);
		Game.partySet.unitEntry(PartySet.PARTY_TYPE.FRIEND, false);
		return;
	}

	/// <summary>
	/// If the raid popup is not stacked, the instance (if given) is destroyed and the cycle stops.
	/// Otherwise the request is sent and everything else happens in its callback.
	/// </summary>
	public static void OnRankInfoRefresh(RefreshInstanceManager.RefreshInstance instance)
	{
		if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI))
		{
			if (instance != null)
			{
				instance.Destory();
			}
			return;
		}
		TWNetwork.RequestPacket("TWReqBossUserStateNoti").callback_DealWithResp = delegate(TWNetResult result)
		{
			if (instance != null)
			{
				// The refresh instance is resolved either way. Destory is called on success and a restart on
				// failure.
				if (result.ReceivedPacketSucceeded)
				{
					instance.Destory();
				}
				else
				{
					instance.restartImmediatelyBecauseFailedToCommunicateWithServer();
				}
			}
			// Checked again because the popup may have closed before the reply arrived. If it is
			// still stacked, the timer is re-registered whether the request succeeded or not, at
			// EstimatedCurrentServerTime plus 30: a server time of 1000 schedules the next run at
			// 1030.
			if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI))
			{
				BossRaidUIPopupState bossRaidUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) as BossRaidUIPopupState;
				bossRaidUIPopupState.RefreshUserInfo();
				RefreshInstanceManager.AddRefreshInstance("BOSS_RANKINFO_TIMER", TWNetwork.EstimatedCurrentServerTime + 30L, new RefreshInstanceManager.RefreshCallback(BossRaidUIPopupState.OnRankInfoRefresh), RefreshInstanceManager.RefreshType.TIMER_SECIENT, RefreshInstanceManager.RefreshTimeZone.SERVER_UNIXTIME);
			}
		};
	}

	/// <summary>
	/// Pops the top sub state first, so the hero pub opens in its place. The tab values are set
	/// before the push so the new state can read them.
	/// </summary>
	private static void OpenHeroPubFromBossRaid()
	{
		Game.PopSubGameState();
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
		return;
	}

	/// <summary>
	/// Pushes the hero pub on top without popping, using a different pair of tab values.
	/// </summary>
	private static void OpenHeroPub()
	{
		HeroPubUIPopupState.defaultTabIdx = 2;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
		return;
	}

	/// <summary>
	/// Top is 0, the default value, which the start hook also sets explicitly.
	/// </summary>
	public enum RankType
	{
		Top = 0,
		Friend = 1,
	}
}
