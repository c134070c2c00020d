using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The black market and the point market, played from the village through the input lines, for a
/// player at level 20 (both markets are open by then): each lists its heroes, two are bought one
/// after the other, a third the player can't pay for is refused with the code's own prompt, and
/// the black market's refresh paid in crystals lists new goods.
/// </summary>
[Collection("Boot")]
public class MarketTests
{
	private const int Level = 20;

	/// <summary>Closes the daily check board, opens the market at the village building, and
	/// dismisses the market's first explanation.</summary>
	private static readonly string[] Open = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30", "tap {0}", "wait 60", "touch", "wait 30" };

	[Fact]
	public void BlackMarketBuysTwoHeroesForGoldRefusesAThirdAndRefreshesForCrystals()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = At(server, Level);
		string[] log = BootTests.Play(server, Lines("07DarkStore",
			Buy("02GoodsList/0"), Buy("02GoodsList/1"),
			new[] { "tap 02GoodsList/2", "wait 30", "tap 04Button_Buy", "wait 30", "tap Cancel_Button", "wait 30", "tap 05Button_Cancel", "wait 30" },
			new[] { "tap 02ResetFrame/Button", "wait 30", "tap BT01_Yes", "wait 60", "show" }));

		string all = string.Join("\n", log);
		int refused = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_2BUTTON_POPUP", StringComparison.Ordinal) && l.Contains("Common_GuideNeedGold"));
		int refresh = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_REFRESH_REQUEST_POPUP", StringComparison.Ordinal));
		int shown = Array.FindLastIndex(log, l => l.StartsWith("show popup SUBSTATE_BLACK_MARKET_UI", StringComparison.Ordinal));
		Assert.True(refused > 0 && refresh > refused && shown > refresh && !Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), all);
		// After the refresh the three offers are new: none of them is sold out.
		int rows = 0;
		for (int i = shown + 1; i < log.Length && log[i].StartsWith("  ", StringComparison.Ordinal); i++)
		{
			if (log[i].Contains("/02GoodsList/")) rows++;
			Assert.False(log[i].Contains("(disabled)") || log[i].Contains("Common_SoldOut"), all);
		}
		Assert.True(rows > 0, all);
		lock (server.Accounts)
		{
			Assert.Equal(GameData.StarterHeroes.Length + 2, player[0].Units.Count);
			// The third hero costs 5,000 gold, more than was left; the refresh cost 10 crystals.
			Assert.True(player[0].Gold < 5000, all);
			Assert.Equal(100 - 10, player[0].CrystalFree + player[0].CrystalCash);
		}
	}

	[Fact]
	public void PointMarketBuysTwoHeroesForHonorPointsAndRefusesAThird()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = At(server, Level);
		string[] log = BootTests.Play(server, Lines("09PointStore",
			Buy("02GoodsList/0"), Buy("02GoodsList/1"),
			new[] { "tap 02GoodsList/2", "wait 30", "tap 04Button_Buy", "wait 30" }));

		string all = string.Join("\n", log);
		// The second confirmation shows the honor points the first purchase left.
		int second = Array.FindLastIndex(log, l => l.StartsWith("popup SUBSTATE_BUY_REQUEST_POPUP", StringComparison.Ordinal));
		int refused = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) && l.Contains("Common_NeedHonorPoint"));
		Assert.True(second > 0 && log[second].Contains("| 700 |") && refused > second && !Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), all);
		lock (server.Accounts)
		{
			Assert.Equal(GameData.StarterHeroes.Length + 2, player[0].Units.Count);
			Assert.Equal(1000 - 300 - 400, player[0].HonorsPoint);
		}
	}

	/// <summary>Makes the new player's account at this level; the slot holds it once it is made.</summary>
	private static Account[] At(GameServer server, int level)
	{
		Account[] made = new Account[1];
		server.Accounts.NewAccount += a => { a.Exp = GameData.UserLevelExp[level - 1]; made[0] = a; };
		return made;
	}

	/// <summary>Opens the hero at this row and buys it.</summary>
	private static string[] Buy(string row)
	{
		return new[] { "tap " + row, "wait 30", "tap 04Button_Buy", "wait 30", "tap BT01_Yes", "wait 60" };
	}

	private static string[] Lines(string building, params string[][] steps)
	{
		List<string> lines = new List<string>();
		foreach (string line in Open) lines.Add(string.Format(line, building));
		foreach (string[] step in steps) lines.AddRange(step);
		return lines.ToArray();
	}
}
