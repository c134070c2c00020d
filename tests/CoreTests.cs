using System;
using GameServerStandIn;
using Xunit;

/// <summary>The screens' shared parts (popup hooks, placeholder rules): a screen opens from the village and closes.</summary>
[Collection("Boot")]
public class CoreTests
{
	[Fact]
	public void HeroPubOpensFromTheVillageWithItsHeroesAndCloses()
	{
		GameServer server = new GameServer(0, 0);
		string[] log = BootTests.Play(server, "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30", "tap 02Hero Button", "wait 30", "show", "tap HeroPubUI/01Top/Close_Button", "wait 30");

		string text = string.Join("\n", log);
		int opened = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_HERO_PUB_UI", StringComparison.Ordinal));
		int closed = Array.IndexOf(log, "popup closed SUBSTATE_HERO_PUB_UI");
		Assert.True(opened >= 0 && closed > opened, text);
		// The start builds the hero list before the on-top hook opens the hero tab on it.
		Assert.True(Array.Exists(log, l => l.Contains("HeroPubUI/05Left/UnitScrollList(Clone): ") && !l.EndsWith(": 0 items", StringComparison.Ordinal)), text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}
}
