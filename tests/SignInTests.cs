using System;
using System.Collections.Generic;
using System.Globalization;
using C2SHub2Plugin;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The title's sign-in: a guest made at the first launch and signed in again at the next, the login button
/// binding the guest to this machine's member account (through the account-change popup when the member
/// already has an account), and the server-select panel.
/// </summary>
[Collection("Boot")]
public class SignInTests
{
	private static readonly string Member = C2SHub.MemberUid.ToString();

	// Lines on the title, for the second launch: the login button, with the time the bind's round trip takes.
	private static readonly string[] Login = { "title", "tap 05HiveLogin/Button", "wait 30" };

	[Fact]
	public void AGuestIsMadeAtTheFirstLaunchAndSignedInAgainAtTheSecond()
	{
		GameServer server = new GameServer(0, 0);
		List<Account> made = new List<Account>();
		server.Accounts.NewAccount += made.Add;
		List<string> apis = Apis(server);

		string[][] logs = BootTests.Launches(server, new string[0], new string[0]);

		string text = string.Join("\n", logs[0]) + "\n" + string.Join("\n", logs[1]) + "\n" + string.Join("\n", apis);
		Assert.True(End(logs[0]) == "end GAMESTATE_PLAY" && End(logs[1]) == "end GAMESTATE_PLAY", text);
		// One account, a guest's (not the member's), which both launches signed in to.
		Assert.True(made.Count == 1 && made[0].PlatformUid != Member && apis.FindAll(a => a == "TWReqLogin -> 100").Count == 2, text);
		Assert.False(Array.Exists(logs[1], l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}

	[Fact]
	public void TheLoginButtonBindsTheGuestToTheMemberWhoKeepsTheGuestsAccount()
	{
		GameServer server = new GameServer(0, 0);
		List<Account> made = new List<Account>();
		server.Accounts.NewAccount += made.Add;
		List<string> apis = Apis(server);

		// A third launch signs in as the member, with no bind again.
		string[][] logs = BootTests.Launches(server, new string[0], Join(Login, "wait 200"), new string[0]);

		string text = string.Join("\n", logs[1]) + "\n" + string.Join("\n", apis);
		Assert.True(apis.Contains("TWReqHubGuestExistCheck -> 100") && apis.FindAll(a => a == "TWReqHubGTPRegist -> 100").Count == 1, text);
		Assert.True(End(logs[1]) == "end GAMESTATE_PLAY" && End(logs[2]) == "end GAMESTATE_PLAY", text);
		// The member now signs in to the guest's account, which got the join gift.
		Account guest = made[0];
		Assert.True(made.Count == 1 && server.Accounts.FindByPlatform(Member) == guest && guest.HubJoined
			&& guest.Mails.Exists(m => m.Type == GarsaTo.TWGoodsType.Type.CRYSTAL && m.Qty == HubHandlers.JoinGiftCrystals), text);
	}

	[Fact]
	public void TheLoginButtonOffersTheMembersOwnAccountWhichTheMemberKeeps()
	{
		GameServer server = new GameServer(0, 0);
		Account member = server.Accounts.Login(Member, "0");
		member.Gold = 12345;
		List<string> apis = Apis(server);

		string[][] logs = BootTests.Launches(server, new string[0],
			Join(Login, "tap 03Button_Right/Frame", "tap Button_Input", "wait 10", "tap Popup_NoticeTwoButton/Popup867x378/Confirm_Button", "wait 200"));

		string text = string.Join("\n", logs[1]) + "\n" + string.Join("\n", apis);
		Assert.True(Array.Exists(logs[1], l => l.StartsWith("popup SUBSTATE_ACCOUNT_CHANGE_UI", StringComparison.Ordinal) && l.Contains("| 12345 |")), text);
		Assert.True(apis.Contains("TWReqHubGTPRegist -> 100") && End(logs[1]) == "end GAMESTATE_PLAY", text);
		Assert.True(server.Accounts.FindByPlatform(Member) == member && member.HubJoined, text);
	}

	[Fact]
	public void TheServerSelectListsTheServersAndThePickedOneIsPlayedOn()
	{
		// In English the panel suggests the global server (95) first; Korea (96) is the second option.
		List<Account> made = new List<Account>();
		string[] log = PlayServerSelect(new[] { 95, 96, 100 }, 96, 2, made);

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.Contains("ServerList/ServerOption2: Server_Korea |")) && Array.Exists(log, l => l.Contains("ServerList/ServerOption3: Server_GlobalZ |")), text);
		Assert.True(Array.IndexOf(log, "popup closed SUBSTATE_SERVER_SELECT_UI") >= 0 && End(log) == "end GAMESTATE_PLAY", text);
		Assert.Single(made);
	}

	[Fact]
	public void WithTheSuggestedServerNotListedTheLastListedOneShowsAndIsPlayedOn()
	{
		// In English the panel suggests the global server (95), not listed here: Korea (96) and GlobalZ (100) take slots 2 and 3.
		List<Account> made = new List<Account>();
		string[] log = PlayServerSelect(new[] { 96, 100 }, 100, 3, made);

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.Contains("ServerList/ServerOption3: Server_GlobalZ |")) && End(log) == "end GAMESTATE_PLAY", text);
		Assert.Single(made);
	}

	/// <summary>
	/// The title's server select in English on the listed servers: the slot ServerOption{option} is picked and played on; the picked server
	/// stands apart, and the accounts it makes go into made.
	/// </summary>
	private static string[] PlayServerSelect(int[] listed, int picked, int option, List<Account> made)
	{
		GameServer server = new GameServer(0, 0);
		server.ServerList.AddRange(listed);
		GameServer pickedServer = new GameServer(0, 0);
		pickedServer.Accounts.NewAccount += made.Add;
		pickedServer.Start();
		Environment.SetEnvironmentVariable("TW_SERVER_URL_" + picked, pickedServer.GatewayUrl);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			return BootTests.Play(server, "title", "show", "tap ServerOption" + option, "tap Button_Select", "wait 60", "tap 02TitleBackground", "wait 200");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			Environment.SetEnvironmentVariable("TW_SERVER_URL_" + picked, null);
			pickedServer.Stop();
		}
	}

	private static string[] Join(string[] first, params string[] more)
	{
		List<string> all = new List<string>(first);
		all.AddRange(more);
		return all.ToArray();
	}

	private static string End(string[] log)
	{
		string end = log[log.Length - 1];
		return end.Substring(0, end.IndexOf(" frames", StringComparison.Ordinal));
	}

	/// <summary>The server's "API -> RETCODE" lines, as it answers.</summary>
	private static List<string> Apis(GameServer server)
	{
		List<string> apis = new List<string>();
		server.Log = l => { lock (apis) if (l.Contains(" -> ")) apis.Add(l); };
		return apis;
	}
}
