using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The heroes, played from the village through the input lines: summons from the shop, the roster
/// (lock, leader, party), selling, the workshop (power-up, evolution, transcend, awaken), the slots,
/// the collection and the reviews. Each checks the client's log and what the server holds.
/// </summary>
[Collection("Boot")]
public class HeroTests
{
	/// <summary>Closes the daily check board, the village's first notice.</summary>
	private static readonly string[] CloseBoard = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10" };

	[Fact]
	public void SummonShowsOneAndElevenHeroesAndRefusesOneWithoutFriendPoints()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		List<string> lines = new List<string>(CloseBoard) { "tap 54Shop Button", "wait 10", "touch", "wait 10" };
		lines.AddRange(Buy(HeroHandlers.HeroSummon));
		lines.AddRange(new[] { "tap 00Close_Button", "wait 5" });
		lines.AddRange(Buy(HeroHandlers.HeroSummon11));
		for (int i = 0; i < 11; i++)
			lines.AddRange(new[] { "tap 00Next_Button", "wait 5" });
		lines.AddRange(new[] { "tap Button_OK", "wait 5" });
		lines.AddRange(Buy(HeroHandlers.FriendSummon));
		string[] log = BootTests.Play(server, lines.ToArray());

		string all = string.Join("\n", log);
		int reveals = log.Count(l => l.StartsWith("popup SUBSTATE_CLASS_UP_UI", StringComparison.Ordinal));
		int result = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_11_GACHA_POPUP", StringComparison.Ordinal));
		int refused = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal));
		Assert.True(reveals >= 2 && result > 0 && refused > result && log[result].Split("***").Length == 12 && NoException(log), all);
		lock (server.Accounts)
		{
			Assert.Equal(3 + 1 + 11, player[0].Units.Count);
			Assert.Equal(100 - HeroHandlers.HeroSummonPrice - HeroHandlers.HeroSummon11Price, player[0].CrystalFree + player[0].CrystalCash);
		}
	}

	[Fact]
	public void HeroIsLockedMadeLeaderAndMovedInTheParty()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		long[] before = null;
		server.Accounts.NewAccount += a => before = (long[])a.Parties[1].Clone();
		// The list sorted by id (a second tap on a sort button sorts), then the first two heroes taken out
		// of the party and put back the other way round.
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 02Hero Button", "wait 10",
			"tap 04Right_Controls/Lock_Button", "wait 10", "tap 04Right_Controls/Represent_Button", "wait 10",
			"tap TopMenu01", "wait 5", "tap 02Sort/05", "wait 5", "tap 02Sort/05", "wait 5",
			"tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 1", "wait 5",
			"tap UnitSlot(Clone) 0", "wait 5", "tap TopMenu02", "wait 10" }));

		string all = string.Join("\n", log);
		Assert.True(NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			AccountUnit locked = a.Units.Single(u => u.Locked);
			Assert.Equal(locked.Id, a.BossUnitId);
			Assert.Equal(new[] { before[1], before[0], before[2] }, a.Parties[1].Take(3));
		}
	}

	/// <summary>Opens the summon of this shop row and confirms it.</summary>
	private static string[] Buy(int shopId)
	{
		return new[] { "tap ShopItemList/" + shopId + "/FrameButton", "wait 5", "tap BT01_Yes", "wait 20" };
	}

	private static string[] Lines(params string[][] parts)
	{
		return parts.SelectMany(p => p).ToArray();
	}

	private static Account[] Made(GameServer server)
	{
		Account[] made = new Account[1];
		server.Accounts.NewAccount += a => made[0] = a;
		return made;
	}

	/// <summary>No exception in the village (the boot's own are other screens').</summary>
	private static bool NoException(string[] log)
	{
		int village = Array.IndexOf(log, "state GAMESTATE_PLAY");
		return village >= 0 && Array.FindIndex(log, village, l => l.StartsWith("exception ", StringComparison.Ordinal)) < 0;
	}
}
