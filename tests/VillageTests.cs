using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>The village from the start: its first notice, its entry round's badges and its buttons, also back from a battle.</summary>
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

	[Fact]
	public void BackFromAWonBattleTheSideIconsShowAndTheMailOpens()
	{
		GameServer server = new GameServer(0, 0);
		server.Accounts.NewAccount += a => { foreach (int id in server.Data.Tutorials.Keys) a.Tutorials[id] = 1; };
		// Stage 101 won with auto play; OK goes back to the village, where the world map opens again and is closed.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30",
			"tap Normal01/Dungeon", "wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900",
			"tap Button_OK", "wait 200", "tap WorldMapCloseButton", "wait 60", "show", "tap PostIcon/Button", "wait 60");

		string text = string.Join("\n", log);
		int back = Array.IndexOf(log, "> tap WorldMapCloseButton");
		Assert.True(back > Array.IndexOf(log, "> tap Button_OK") && Array.IndexOf(log, "> tap Button_OK") > 0, text);
		string[] shown = log[back..];
		// The notice and event icons, and the post box with the new player's four mails, which opens.
		Assert.True(Array.Exists(shown, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/NoticeIcon/")) && Array.Exists(shown, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/EventNoticeIcon/Button")), text);
		Assert.True(Array.Exists(shown, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/PostIcon/Button") && l.EndsWith("| 4", StringComparison.Ordinal)), text);
		Assert.True(Array.Exists(shown, l => l.StartsWith("popup SUBSTATE_POST_POPUP", StringComparison.Ordinal)), text);
	}

	[Fact]
	public void AchievementRowsStayThroughManyTabSwitches()
	{
		GameServer server = new GameServer(0, 0);
		// The daily and normal tabs each show a row; every switch rebuilds the list from the pooled
		// containers, twenty times over: more than the thirty the pool starts with last.
		List<string> lines = new List<string> { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 04Achievement Button", "wait 30", "show" };
		for (int i = 0; i < 20; i++)
			lines.AddRange(new[] { "tap 03Button_Normal", "wait 5", "show", "tap 01Button__Day", "wait 5", "show" });
		string[] log = BootTests.Play(server, lines.ToArray());

		string text = string.Join("\n", log);
		string[] counts = Array.FindAll(log, l => l.Contains("AchievementUI/Achievement Scroll List: ", StringComparison.Ordinal));
		Assert.True(counts.Length == 41 && Array.TrueForAll(counts, l => l.EndsWith(": 1 items", StringComparison.Ordinal)), text);
	}
}

/// <summary>The village's walkers, on a hero object as the village builds it (a placeholder, blank parts).</summary>
[Collection("Engine")]
public class VillageWalkTests
{
	[Fact]
	public void ForcedWalkOrderedDuringARandomWalkGivesItsWalkingSlotBack()
	{
		Assert.Equal(0, WalkingSlotsAfter(ct => ct.SetForcedCharWalkAction(new UnityEngine.Vector3(10f, 0f, 0f), 1f)));
	}

	[Fact]
	public void StepAsideOrderedDuringARandomWalkGivesItsWalkingSlotBack()
	{
		UnityEngine.GameObject layer = new UnityEngine.GameObject("UnitsLayer");
		try
		{
			Assert.Equal(0, WalkingSlotsAfter(ct => ct.SetCharWalkAsideAction()));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(layer);
		}
	}

	/// <summary>The walking slots taken once order is given to a hero on a random walk, which holds the one slot taken.</summary>
	private static int WalkingSlotsAfter(Action<CharTransition> order)
	{
		UnityEngine.GameObject copy = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/WalkTest", typeof(UnityEngine.GameObject)));
		UnityEngine.GameObject core = copy.transform.Find("core").gameObject;
		try
		{
			CharTransition.walkingCharCnt = 1;
			core.GetComponent<TPOCharAnimation>().AniState = TPOCharAnimation.CHAR_ANI_STATE.WALK;
			order(core.GetComponent<CharTransition>());
			return CharTransition.walkingCharCnt;
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(copy);
		}
	}
}
