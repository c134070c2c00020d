using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The chat from the village, against the chat stand-in: it opens, a typed line goes out and comes
/// back under the player's name, another user's line shows, an empty line sends nothing, the
/// channel changes, a friend request shows as a notice and the server's notices show.
/// </summary>
[Collection("Boot")]
public class ChatTests
{
	private const string Chat = "CommonUI/Messenger/ChattingUI/Body/";

	// The daily check board closed, the chat opened.
	private static readonly string[] Open = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap ChattingButton", "wait 10" };

	[Fact]
	public void ChatOpensOnItsChannelAndCloses()
	{
		Run run = new Run(new GameServer(0, 0), "show", "tap ChattingUI/Body/Button_Close", "wait 10", "show");

		List<string> open = run.Shown(0);
		Assert.True(open.Contains(Chat + "Button_Close") && open.Contains(Chat + "01Top/Channel_Frame/Text_Field: 1"), run.Text);
		Assert.True(open.Contains("label " + Chat + "ChatHistory/ChatMessage(Clone)/Message: TWChatUI_JoinChattingGroup"), run.Text);
		Assert.True(!run.Shown(1).Exists(l => l.Contains("ChattingUI/")) && !run.Exception, run.Text);
	}

	[Theory]
	[InlineData("hello there")]
	[InlineData("say \"hi\" a\\b")]
	public void TypedLineIsSentAndShownWithThePlayersName(string line)
	{
		// Frames keep to real time for 30 frames after each line: three wait lines give the line 1.5 s to come back from the chat server.
		Run run = new Run(new GameServer(0, 0), "type Chattion_Frame/Text_Field " + line, "wait 30", "wait 30", "wait 30", "item ChatHistory 1");

		Assert.True(run.Has("item " + Chat + "ChatHistory 1: " + run.Player.Nickname + " : " + line) && !run.Exception, run.Text);
		Assert.Equal(1, run.Server("chat 1007"));
	}

	[Fact]
	public void TypedLineWithAnEmoticonIsShown()
	{
		Run run = new Run(new GameServer(0, 0), "type Chattion_Frame/Text_Field hello [emo1]", "wait 60", "item ChatHistory 1");

		// The line is shown whole, its emoticon's tag made blanks for the sprite.
		Assert.True(Array.Exists(run.Log, l => l.StartsWith("item " + Chat + "ChatHistory 1: " + run.Player.Nickname + " : hello ", StringComparison.Ordinal)) && !run.Exception, run.Text);
	}

	[Fact]
	public void LineOfAnotherUserShows()
	{
		GameServer server = new GameServer(0, 0);
		server.ChatLine = "Mina: hello everyone";
		Run run = new Run(server, "item ChatHistory 1");

		Assert.True(run.Has("item " + Chat + "ChatHistory 1: Mina : hello everyone") && !run.Exception, run.Text);
		Assert.Equal(1, run.Server("chat line of Mina to group 1: 1 users"));
	}

	[Fact]
	public void EmptyLineSendsNothing()
	{
		Run run = new Run(new GameServer(0, 0), "type Chattion_Frame/Text_Field", "wait 60", "show", "type Chattion_Frame/Text_Field hi", "wait 60", "show");

		Assert.True(run.Shown(0).Contains("list " + Chat + "ChatHistory: 1 items") && run.Shown(1).Contains("list " + Chat + "ChatHistory: 2 items"), run.Text);
		Assert.Equal(1, run.Server("chat 1007"));
	}

	[Fact]
	public void ChannelChanges()
	{
		Run run = new Run(new GameServer(0, 0), "type Channel_Frame/Text_Field 7", "wait 60", "show", "item ChatHistory 1");

		// The field shows the channel once the chat server has confirmed it, with the join line.
		Assert.True(run.Shown(0).Contains(Chat + "01Top/Channel_Frame/Text_Field: 7") && run.Has("item " + Chat + "ChatHistory 1: TWChatUI_JoinChattingGroup"), run.Text);
		Assert.True(run.Server("chat 1005") == 1 && !run.Exception, run.Text);
	}

	[Fact]
	public void FriendRequestShowsAsANotice()
	{
		GameServer server = new GameServer(0, 0);
		server.ChatFriend = "Hana";
		Run run = new Run(server, "item ChatHistory 1");

		Assert.True(run.Has("item " + Chat + "ChatHistory 1: Hana asked to be your friend.") && !run.Exception, run.Text);
		// The request was made on the game server, and the notice had the client ask for its received requests again.
		Account hana = null;
		foreach (Account a in server.Accounts.All)
			if (a.Nickname == "Hana") hana = a;
		Assert.True(hana.FriendRequests.Contains(run.Player.UserId) && run.Server("TWReqFriendRequestRecvList -> 100") >= 1, run.Text);
	}

	[Fact]
	public void ServerNoticesShowInTheChat()
	{
		GameServer server = new GameServer(0, 0);
		server.ChatNotice = "Maintenance at noon.";
		Run run = new Run(server, "show");

		// The chat server's notice in the system notice bar, the notice list's at the chat's top (both in the login's language).
		Assert.True(run.Shown(0).Contains("label CommonUI/SystemNoticeGroup/Popup_SystemNotice/Text: Maintenance at noon."), run.Text);
		Assert.True(run.Shown(0).Contains("label " + Chat + "Notice: Welcome, " + run.Player.Nickname + ".") && !run.Exception, run.Text);
	}

	/// <summary>One run: the chat opened from the start, then the lines; the client's log and the server's.</summary>
	private sealed class Run
	{
		public readonly string[] Log;
		public readonly List<string> ServerLog = new List<string>();
		public Account Player;

		public Run(GameServer server, params string[] lines)
		{
			server.Accounts.NewAccount += a => Player = a;
			server.Log = l => { lock (ServerLog) ServerLog.Add(l); };
			List<string> all = new List<string>(Open);
			all.AddRange(lines);
			Log = BootTests.Play(server, all.ToArray());
		}

		public string Text { get { return string.Join("\n", Log) + "\nserver:\n" + string.Join("\n", ServerLog); } }

		public bool Has(string line) { return Array.IndexOf(Log, line) >= 0; }

		/// <summary>An exception logged once the lines began (the boot's own are left aside).</summary>
		public bool Exception
		{
			get
			{
				int start = Array.FindIndex(Log, l => l.StartsWith("> ", StringComparison.Ordinal));
				return Array.FindIndex(Log, Math.Max(start, 0), l => l.StartsWith("exception ", StringComparison.Ordinal)) >= 0;
			}
		}

		/// <summary>How many times the server logged line.</summary>
		public int Server(string line) { lock (ServerLog) return ServerLog.FindAll(l => l == line).Count; }

		/// <summary>The lines the n-th show printed, each without its two spaces.</summary>
		public List<string> Shown(int n)
		{
			List<string> shown = new List<string>();
			int at = -1;
			for (int i = 0; i <= n; i++)
				at = Array.IndexOf(Log, "> show", at + 1);
			for (int i = at + 2; at >= 0 && i < Log.Length && Log[i].StartsWith("  ", StringComparison.Ordinal); i++)
				shown.Add(Log[i].Substring(2));
			return shown;
		}
	}
}

/// <summary>The chat's notices over the game, on the chat's own class (no screen built).</summary>
[Collection("Engine")]
public class ChatNoticeTests
{
	[Fact]
	public void FewerChatLinesLeaveTheNewestNotices()
	{
		// The player's settings, read as the boot reads them (on the Android activity's stand-in).
		if (UserDataManager.GetCurrentUserData == null)
		{
			UnityPlayerActivity.Install();
			UserDataManager.Init();
		}
		TWChatUI chat = new UnityEngine.GameObject("ChattingUI").AddComponent<TWChatUI>();
		List<ChatNotifyPopup> shown = new List<ChatNotifyPopup>();
		for (int i = 0; i < 4; i++)
			shown.Add(new UnityEngine.GameObject("NoticePopup" + i).AddComponent<ChatNotifyPopup>());
		chat.notifies.AddRange(shown);
		int lines = UserDataManager.GetCurrentUserData.ChattingNumberofLines;
		try
		{
			// Four notices shown, the chat lines set to one: the newest stays.
			UserDataManager.GetCurrentUserData.ChattingNumberofLines = 1;
			chat.RefreshChatLine();

			Assert.Equal(new[] { shown[3] }, chat.notifies);
		}
		finally
		{
			UserDataManager.GetCurrentUserData.ChattingNumberofLines = lines;
			UnityEngine.Object.DestroyImmediate(chat.gameObject);
			shown.ForEach(n => UnityEngine.Object.DestroyImmediate(n.gameObject));
		}
	}
}
