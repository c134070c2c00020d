using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GameServerStandIn;
using Xunit;

/// <summary>What the account does from the village: the resume's currency refresh, the maintenance and block gates,
/// the options (push settings, account reset), the nickname and the help.</summary>
[Collection("Boot")]
public class AccountTests
{
	// The village's first notice, the daily check board, is closed first.
	private static readonly string[] Village = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30" };

	[Fact]
	public void ResumeRefreshesTheCurrency()
	{
		GameServer server = new GameServer(0, 0);
		List<string> apis = Apis(server);

		string[] log = BootTests.Play(server, Lines("pause", "wait 30"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", apis);
		Assert.True(Array.IndexOf(log, "pause and resume") >= 0 && !HasException(log), text);
		Assert.Equal(1, Count(apis, "TWReqGoodsState -> 100"));
	}

	[Fact]
	public void MaintenanceShowsItsNoticeAndItsConfirmLeadsBackToTheTitle()
	{
		GameServer server = new GameServer(0, 0);
		server.MaintenanceFrom = "TWReqGoodsState";
		List<string> apis = Apis(server);

		string[] log = BootTests.Play(server, Lines("pause", "wait 30", "tap Popup_NetworkErrorAlert/Popup867x378/Confirm_Button", "wait 60"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", apis);
		Assert.True(Count(apis, "TWReqGoodsState -> 1990") == 1 && apis.Contains("TWReqInspectStateInfo -> 100"), text);
		AssertBackToTheTitle(log, "popup SUBSTATE_NETWORK_ERROR_ALERT", text);
	}

	[Fact]
	public void MaintenanceNoticeStaysOnTopOfAPopupOpenedUnderIt()
	{
		GameServer server = new GameServer(0, 0);
		server.MaintenanceFrom = "TWReqGoodsState";

		// A popup pushed while the notice is open goes under it: the notice stays on top, and its confirm still leads to the title.
		string[] log = BootTests.Play(server, Lines("pause", "wait 30", "tap 04Achievement Button", "wait 30", "show", "tap Popup_NetworkErrorAlert/Popup867x378/Confirm_Button", "wait 60"));

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_ACHIEVEMENT_POPUP", StringComparison.Ordinal)), text);
		Assert.True(Array.Exists(log, l => l.StartsWith("show popup SUBSTATE_NETWORK_ERROR_ALERT", StringComparison.Ordinal)), text);
		AssertBackToTheTitle(log, "popup SUBSTATE_NETWORK_ERROR_ALERT", text);
	}

	[Fact]
	public void BlockShowsItsPopupAndItsConfirmLeadsBackToTheTitle()
	{
		GameServer server = new GameServer(0, 0);
		server.BlockFrom = "TWReqGoodsState";
		Account player = null;
		server.Accounts.NewAccount += a => player = a;
		List<string> apis = Apis(server);

		string[] log = BootTests.Play(server, Lines("pause", "wait 30", "tap Popup_BlockAccountInfo/Popup/Confirm_Button", "wait 60"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", apis);
		Assert.True(Count(apis, "TWReqGoodsState -> 1991") == 1 && apis.Contains("TWReqBlockAccountInfo -> 100") && player.BlockEnd > DateTime.UtcNow, text);
		AssertBackToTheTitle(log, "popup SUBSTATE_BLOCK_ACCOUNT_INFO", text);
	}

	[Fact]
	public void PushSettingsShowTheirStateAndOnlyAChangeIsSent()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;
		List<string> apis = Apis(server);

		// OK with no change, then the first row (every push is on at the start) switched and OK.
		string[] log = BootTests.Play(server, Lines("tap PhotoFrame", "wait 20", "tap 01_PushSetting", "wait 20", "tap Button/Button_Input", "wait 20",
			"tap 01_PushSetting", "wait 20", "tap OptionToggle_ListItem 0", "tap Button/Button_Input", "wait 30"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", apis);
		Assert.True(Count(log, "popup closed SUBSTATE_OPTION_PUSH_SETTING_UI") == 2 && !HasException(log), text);
		Assert.True(Count(apis, "TWReqPushSetting -> 100") == 1, text);
		// The first row, AP recharged (push type 1), is now off, and the others are still on.
		JsonArray pushes = (JsonArray)player.PushSetting["push_setting_data_list"];
		foreach (JsonNode push in pushes)
			Assert.Equal((int)push["push_type"] == 1 ? 0 : 1, (int)push["push_on"]);
	}

	[Fact]
	public void NicknameIsSetInTheNewUserSteps()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		// A new user before the prologue (TW_PROLOGUE=1) hasn't named himself yet: after the prologue, the summon chain opens with the nickname.
		server.Accounts.NewAccount += a => { player = a; TutorialHandlers.BeforePrologue(a); };
		List<string> apis = Apis(server);

		// The prologue and its battle, the explanation closed; OK on the empty field, then on a name.
		string[] log = BootTests.Play(server, "wait 400", "touch", "wait 900", "touch", "wait 30", "tap Popup_NicknameUI/Popup/Confirm_Button", "wait 30",
			"type Input_Nickname Hero", "tap Popup_NicknameUI/Popup/Confirm_Button", "wait 60");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", apis);
		Assert.True(Array.Exists(log, l => l == "popup SUBSTATE_NICKNAME_SETTING_REWARD_POPUP: NicknameSettingRewardPopupState_Title | 50") && !HasException(log), text);
		Assert.True(Count(apis, "TWReqNicknameSetting -> 100") == 1, text);
		Assert.Equal("Hero", player.Nickname);
		Assert.Equal(150, player.CrystalFree);
	}

	[Fact]
	public void AccountResetSignsInAgainToANewAccount()
	{
		GameServer server = new GameServer(0, 0);
		List<Account> made = new List<Account>();
		server.Accounts.NewAccount += made.Add;

		string[] log = BootTests.Play(server, Lines("tap PhotoFrame", "wait 20", "tap 06_Reset", "wait 10", "tap Popup_OptionAccountResetPopup/Popup867x378/Confirm_Button", "wait 300"));

		string text = string.Join("\n", log);
		int reset = Array.FindIndex(log, l => l.StartsWith("tap ", StringComparison.Ordinal) && l.Contains("Popup_OptionAccountResetPopup"));
		int title = Array.IndexOf(log, "state GAMESTATE_TITLE", reset + 1);
		Assert.True(reset > 0 && title > reset && Array.IndexOf(log, "state GAMESTATE_PLAY", title) > title && !HasException(log[..title]), text);
		Assert.True(made.Count == 2 && made[1].PlatformUid == made[0].PlatformUid && server.Accounts.FindByPlatform(made[0].PlatformUid) == made[1], text);
	}

	[Fact]
	public void HelpListsItsCategoriesAndAMenusPagesAndClosesBackToTheScreenUnderIt()
	{
		// The village's help, then the hero screen's skill help closed by the back key and by its close button.
		string[] log = BootTests.Play(new GameServer(0, 0), Lines("tap 02Guide", "wait 20", "show", "item 02_Scroll_Category 1", "wait 20", "show",
			"key back", "wait 10", "tap 02Hero Button", "wait 10", "tap 01Left_SubTab/02", "wait 5", "tap 01Skill/HelpButton", "wait 10", "key back", "wait 10",
			"tap 01Skill/HelpButton", "wait 10", "tap Popup_HelpUI/00_Button_Close", "wait 10", "show"));

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.EndsWith("Popup_HelpList/02_Scroll_Category: 12 items", StringComparison.Ordinal)), text);
		// The hero category's menus, its first menu's page shown.
		Assert.True(Array.Exists(log, l => l.EndsWith("ScrollList_Menu: 4 items", StringComparison.Ordinal)) && Array.Exists(log, l => l.EndsWith("ScrollList_Page/1.Hero_PowerUp/ScrollList_Contents: 0 items", StringComparison.Ordinal)), text);
		Assert.True(Count(log, "popup closed SUBSTATE_HELP_POPUP") == 3 && !Array.Exists(log, l => l == "popup closed SUBSTATE_HERO_PUB_UI") && Array.FindLast(log, l => l.StartsWith("show ", StringComparison.Ordinal)).StartsWith("show popup SUBSTATE_HERO_PUB_UI", StringComparison.Ordinal), text);
		Assert.False(HasException(log), text);
	}

	private static string[] Lines(params string[] lines)
	{
		List<string> all = new List<string>(Village);
		all.AddRange(lines);
		return all.ToArray();
	}

	/// <summary>The server's "API -> RETCODE" lines, as it answers.</summary>
	private static List<string> Apis(GameServer server)
	{
		List<string> apis = new List<string>();
		server.Log = l => { lock (apis) if (l.Contains(" -> ")) apis.Add(l); };
		return apis;
	}

	private static int Count(IEnumerable<string> lines, string line)
	{
		int n = 0;
		foreach (string l in lines)
			if (l == line) n++;
		return n;
	}

	/// <summary>An exception logged once the lines began (the account screens' own; the boot is other tests' matter).</summary>
	private static bool HasException(string[] log)
	{
		int lines = Array.FindIndex(log, l => l.StartsWith("> ", StringComparison.Ordinal));
		return Array.FindIndex(log, Math.Max(lines, 0), l => l.StartsWith("exception ", StringComparison.Ordinal)) >= 0;
	}

	/// <summary>The popup shows after the resume, its confirm is tapped and the title follows, with no exception before it.</summary>
	private static void AssertBackToTheTitle(string[] log, string popup, string text)
	{
		int resume = Array.IndexOf(log, "pause and resume");
		int shown = Array.FindIndex(log, l => l.StartsWith(popup, StringComparison.Ordinal));
		int confirm = Array.FindIndex(log, l => l.StartsWith("tap ", StringComparison.Ordinal) && l.EndsWith("Confirm_Button: OK", StringComparison.Ordinal));
		int title = Array.IndexOf(log, "state GAMESTATE_TITLE", Math.Max(confirm, 0));
		Assert.True(resume >= 0 && shown > resume && confirm > shown && title > confirm, text);
		Assert.False(HasException(log[..title]), text);
	}
}
