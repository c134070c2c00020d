using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The friend menu from the start: a new player has the helper and Mina as friends (one row, the helper
/// first as the higher level), requests from Jun and Sora, and Hana and Taro among its recommendations.
/// </summary>
[Collection("Boot")]
public class FriendTests
{
	private static readonly string[] OpenMenu = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01Friend Button", "wait 60", "touch", "wait 60" };

	/// <summary>Plays the lines in the friend menu, opened from the village (its explanation closed).</summary>
	private static string[] Play(GameServer server, params string[] lines)
	{
		List<string> all = new List<string>(OpenMenu);
		all.AddRange(lines);
		return BootTests.Play(server, all.ToArray());
	}

	private static Account Other(GameServer server, string nickname)
	{
		return server.Accounts.FindByPlatform("other:" + nickname);
	}

	/// <summary>The lines the index-th "show" of the log printed.</summary>
	private static string[] Show(string[] log, int index)
	{
		int at = -1;
		for (int i = 0; i <= index; i++)
			at = Array.IndexOf(log, "> show", at + 1);
		if (at < 0)
			return new string[0];
		int end = Array.FindIndex(log, at + 1, l => l.StartsWith("> ", StringComparison.Ordinal));
		return log[(at + 1)..(end < 0 ? log.Length : end)];
	}

	private static bool Shows(string[] shown, string part)
	{
		return Array.Exists(shown, l => l.EndsWith(part, StringComparison.Ordinal) || l.Contains(part + ":", StringComparison.Ordinal) || l.Contains(part + " (x", StringComparison.Ordinal));
	}

	/// <summary>An exception once the player's lines began.</summary>
	private static bool Exceptions(string[] log)
	{
		int lines = Array.FindIndex(log, l => l.StartsWith("> ", StringComparison.Ordinal));
		return Array.FindIndex(log, Math.Max(lines, 0), l => l.StartsWith("exception ", StringComparison.Ordinal)) >= 0;
	}

	[Fact]
	public void FriendsRequestsAndRecommendationsShow()
	{
		GameServer server = new GameServer(0, 0);
		string[] log = Play(server, "show", "tap TopButton03", "wait 60", "show", "tap TopButton02", "wait 60", "show");

		string text = string.Join("\n", log);
		// Two friends in one row, each with Delete and Visit; two requests in one row, each with Accept;
		// the search tab's field and invite row, then the two recommendations with Send.
		Assert.True(Shows(Show(log, 0), "02ScrollList: 1 items") && Shows(Show(log, 0), "SocialListItemContainer/2/Button/Button_Visit"), text);
		Assert.False(Shows(Show(log, 0), "Button/Button_Send"), text);
		Assert.True(Shows(Show(log, 1), "02ScrollList: 1 items") && Shows(Show(log, 1), "SocialListItemContainer/2/Button/Button_Accept"), text);
		Assert.True(Shows(Show(log, 2), "02ScrollList: 2 items") && Shows(Show(log, 2), "SocialListItemContainer/1/Search/SearchField")
			&& Shows(Show(log, 2), "SocialListItemContainer/2/Button/Button_Send"), text);
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void RequestIsSentWithdrawnReceivedAcceptedAndRejected()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;
		List<long> sent = new List<long>();
		Func<ApiRequest, JsonObject> request = server.Handlers["TWReqFriendRequest"];
		server.Handlers["TWReqFriendRequest"] = r => { sent.Add(r.Long("frd_userid")); return request(r); };

		// Send to the first recommendation, withdraw it on the sent tab; accept Jun's request, reject Sora's.
		string[] log = Play(server, "tap TopButton02", "wait 60", "tap SocialListItemContainer/1/Button/Button_Send", "wait 60",
			"tap TopButton04", "wait 60", "show", "tap SocialListItemContainer/1/Button/Button_Delete", "wait 60", "show",
			"tap TopButton03", "wait 60", "tap SocialListItemContainer/1/Button/Button_Accept", "wait 60",
			"tap SocialListItemContainer/1/Button/Button_Delete", "wait 60", "show", "tap TopButton01", "wait 60", "show");

		string text = string.Join("\n", log);
		Account jun = Other(server, "Jun"), sora = Other(server, "Sora");
		Assert.True(sent.Count == 1 && sent[0] == Other(server, "Hana").UserId, text);
		Assert.True(Shows(Show(log, 0), "02ScrollList: 1 items") && Shows(Show(log, 1), "02ScrollList: 0 items"), text);
		Assert.Empty(player.FriendRequests);
		Assert.True(player.Friends.Contains(jun.UserId) && jun.Friends.Contains(player.UserId) && !jun.FriendRequests.Contains(player.UserId), text);
		Assert.True(!player.Friends.Contains(sora.UserId) && !sora.FriendRequests.Contains(player.UserId), text);
		// The request tab is empty; the friend list has the helper, Mina and Jun.
		Assert.True(Shows(Show(log, 2), "02ScrollList: 0 items") && Shows(Show(log, 3), "02ScrollList: 2 items"), text);
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void SearchByNameFindsAPlayerAndAnEmptyNameIsRefused()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;
		List<string> names = new List<string>();
		Func<ApiRequest, JsonObject> search = server.Handlers["TWReqFriendSearch"];
		server.Handlers["TWReqFriendSearch"] = r => { names.Add(r.Str("frd_nickname")); return search(r); };

		// An empty name first (nothing is asked), then Taro, asked to be a friend from the popup.
		string[] log = Play(server, "tap TopButton02", "wait 60", "type SearchField", "wait 60", "type SearchField Taro", "wait 60",
			"tap Confirm_Button", "wait 60");

		string text = string.Join("\n", log);
		Assert.Equal(new[] { "Taro" }, names.ToArray());
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_2BUTTON_POPUP", StringComparison.Ordinal) && l.Contains("FriendListItemContainer_AskRequestFriend")), text);
		Assert.Equal(new[] { Other(server, "Taro").UserId }, player.FriendRequests.ToArray());
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void AFriendsHeroShows()
	{
		GameServer server = new GameServer(0, 0);
		// The first row's first friend is the helper, who leads with the friend hero.
		string[] log = Play(server, "tap SocialListItemContainer/1/HeroIcon", "wait 60", "tap 03Button_Ok", "wait 10");

		string text = string.Join("\n", log);
		string hero = server.Data.Units[GameData.FriendHero].name;
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_UNIT_INFO_UI", StringComparison.Ordinal) && l.EndsWith("| " + hero, StringComparison.Ordinal)), text);
		Assert.Contains("popup closed SUBSTATE_UNIT_INFO_UI", log);
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void AFriendIsDeletedAfterTheConfirm()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;

		// Mina's Delete: the first confirm is cancelled, the second confirmed.
		string[] log = Play(server, "tap SocialListItemContainer/2/Button/Button_Delete", "wait 60", "tap Cancel_Button", "wait 60",
			"tap SocialListItemContainer/2/Button/Button_Delete", "wait 60", "tap Confirm_Button", "wait 60", "show");

		string text = string.Join("\n", log);
		Account mina = Other(server, "Mina");
		Assert.Equal(2, Array.FindAll(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_2BUTTON_POPUP", StringComparison.Ordinal) && l.Contains("FriendListItemContainer_ConfirmRemoveFriend")).Length);
		Assert.True(!player.Friends.Contains(mina.UserId) && !mina.Friends.Contains(player.UserId) && player.Friends.Count == 1, text);
		Assert.True(Shows(Show(log, 0), "02ScrollList: 1 items") && !Shows(Show(log, 0), "SocialListItemContainer/2/Button/Button_Visit"), text);
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void AVisitKeepsItsHUDAcrossAPopupAndTheFriendIsVisitedAgainAfterComingHome()
	{
		GameServer server = new GameServer(0, 0);
		List<long> visited = new List<long>();
		Func<ApiRequest, JsonObject> visit = server.Handlers["TWReqFriendVisit"];
		server.Handlers["TWReqFriendVisit"] = r => { visited.Add(r.Long("visit_user_id")); return visit(r); };

		// The helper's village: the visit HUD's hero button opens a popup, closed; home; the same row's Visit again.
		string[] log = Play(server, "tap SocialListItemContainer/1/Button/Button_Visit", "wait 60", "tap VisitUIGroup/02Hero Button", "wait 60", "key back", "wait 60",
			"show", "tap VisitUIGroup/01Friend Button", "wait 60", "show", "tap 01Friend Button", "wait 60", "tap SocialListItemContainer/1/Button/Button_Visit", "wait 60", "show",
			"tap VisitUIGroup/01Friend Button", "wait 60", "show");

		string text = string.Join("\n", log);
		Assert.Contains("popup closed SUBSTATE_HERO_PUB_UI", log);
		Assert.Equal(new[] { server.Accounts.Helper.UserId, server.Accounts.Helper.UserId }, visited.ToArray());
		for (int i = 0; i < 4; i += 2)
		{
			// In the friend's village the visit HUD shows, not the player's; at home the player's again.
			Assert.True(Shows(Show(log, i), "VillageHUD/VisitHUD/VisitUIGroup/01Friend Button") && !Shows(Show(log, i), "VillageHUD/MainHUD/MainMenuUIGroup/Group/01Friend Button"), text);
			Assert.True(Shows(Show(log, i + 1), "VillageHUD/MainHUD/MainMenuUIGroup/Group/01Friend Button") && !Shows(Show(log, i + 1), "VillageHUD/VisitHUD/VisitUIGroup/01Friend Button"), text);
		}
	}

	[Fact]
	public void AFriendsHelperIsPickedForABattle()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;

		// The first stage's party select lists the helper and Mina; Mina's row is picked.
		string[] log = BootTests.Play(server, "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 60",
			"tap Normal01/Dungeon", "wait 60", "tap Stages/01Dungeon Normal List(Clone)/DungeonList", "wait 60", "show",
			"tap HelperListContainer(Clone)/Frame 1", "wait 60", "tap Start_Button", "wait 60");

		string text = string.Join("\n", log);
		Assert.True(Shows(Show(log, 0), "05FriendList: 2 items"), text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_PARTY_SELECT_UI", StringComparison.Ordinal) && l.Contains("Lv.4")), text);
		// The pick reached the server, and the stage was started with it.
		Assert.Equal(Other(server, "Mina").UserId, player.BattleFriend);
		Assert.NotEqual(0, player.BattleStage);
	}

	[Fact]
	public void AHelperWhoIsNoLongerAFriendLeavesTheNextStartWithoutOne()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => player = a;
		List<long> friends = new List<long>();
		Func<ApiRequest, JsonObject> select = server.Handlers["TWReqBattleFriendSelect"];
		server.Handlers["TWReqBattleFriendSelect"] = r => { friends.Add(r.Long("friend_user_id")); return select(r); };

		// Mina's hero helps in a battle given up; Mina is deleted from the friends; the stage is started again.
		string[] log = BootTests.Play(server, "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 60",
			"tap Normal01/Dungeon", "wait 60", "tap Stages/01Dungeon Normal List(Clone)/DungeonList", "wait 60", "tap HelperListContainer(Clone)/Frame 1", "wait 60",
			"tap Start_Button", "wait 180", "tap BattleUIBackBT", "wait 30", "tap Button_Stop", "wait 10", "tap Confirm_Button", "wait 300", "key back", "wait 30",
			"tap 01Friend Button", "wait 60", "touch", "wait 60", "tap SocialListItemContainer/2/Button/Button_Delete", "wait 60", "tap Confirm_Button", "wait 60",
			"key back", "wait 60", "tap Normal01/Dungeon", "wait 60", "tap Stages/01Dungeon Normal List(Clone)/DungeonList", "wait 60", "tap Start_Button", "wait 180");

		string text = string.Join("\n", log);
		// The second start asks for no friend, and its battle begins.
		Assert.Equal(new[] { Other(server, "Mina").UserId, 0L }, friends.ToArray());
		Assert.True(!player.Friends.Contains(Other(server, "Mina").UserId) && Array.FindAll(log, l => l == "state GAMESTATE_BATTLE").Length == 2, text);
		Assert.False(Exceptions(log), text);
	}

	[Fact]
	public void AFriendWrittenOutIsReadBackWithItsTimes()
	{
		Friend friend = new Friend();
		friend.GetFriendData(new JSONObject("{\"user_id\":7,\"nickname\":\"Mina\",\"last_login\":\"2024-05-01 10:00:00\",\"last_help\":\"2024-05-01 09:30:00\",\"boss_unit\":{}}"));

		Friend again = new Friend();
		again.GetFriendData(friend.GetFriendJsonObject());

		Assert.Equal((1714557600L, 1714555800L), (friend.m_lLastLogin, friend.m_lastHelp));
		Assert.Equal((friend.m_lLastLogin, friend.m_lastHelp, "Mina"), (again.m_lLastLogin, again.m_lastHelp, again.nickname));
	}
}
