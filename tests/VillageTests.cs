using System;
using GameServerStandIn;
using Xunit;

/// <summary>The village from the start: its first notice, its entry round's badges and its buttons.</summary>
[Collection("Boot")]
public class VillageTests
{
	[Fact]
	public void FirstNoticeClosesForGoodAndTheStoreHouseOpens()
	{
		GameServer server = new GameServer(0, 0);
		// The first notice of the day is the daily check board, which the entry round schedules; the
		// store house shows once the first start is over.
		string[] log = BootTests.Play(server, "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 60", "show", "tap MainBackground/08StoreHouse", "wait 30");

		string text = string.Join("\n", log);
		int closed = Array.IndexOf(log, "popup closed SUBSTATE_DAILY_BONUS_UI");
		int storeHouse = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_STORE_HOUSE_UI", StringComparison.Ordinal));
		Assert.True(closed >= 0 && storeHouse > closed, text);
		Assert.True(Array.FindAll(log, l => l.StartsWith("popup SUBSTATE_DAILY_BONUS_UI", StringComparison.Ordinal)).Length == 1, text);
		// The entry round's mail list counts the new player's four mails on the post box badge.
		Assert.True(Array.Exists(log, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/PostIcon/Button") && l.EndsWith("| 4", StringComparison.Ordinal)), text);
	}
}
