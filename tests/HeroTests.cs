/*
 * Drives the client through scripted input lines against an in-process GameServer and then checks
 * both the client's log and the account the server holds. Each test subscribes to the server's
 * NewAccount event before calling BootTests.Play, so its setup runs on the account the client
 * creates, and Made keeps that account for the asserts. The client's log is searched for popups in
 * the order they appeared, and only exceptions after the village state is reached count. Reads of
 * server state take the lock on server.Accounts.
 */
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
	public void SummonShowsOneAndElevenHeroesAndAnEquipmentAndRefusesOneWithoutFriendPoints()
	{
		GameServer server = new GameServer(0, 0);
		// Made subscribes before the crystal hook below, and event handlers run in subscription
		// order, so made[0] is set before the crystals are granted.
		Account[] player = Made(server);
		int equipmentBefore = 0;
		server.Accounts.NewAccount += a =>
		{
			// Exactly enough crystals for the three paid summons and no more, which is why the
			// crystal total must be zero at the end.
			a.CrystalFree = HeroHandlers.HeroSummonPrice + HeroHandlers.HeroSummon11Price + HeroHandlers.EquipmentSummonPrice;
			equipmentBefore = a.Items.Equipments.Count;
		};
		// The collection initializer appends the shop lines after the copied CloseBoard lines.
		List<string> lines = new List<string>(CloseBoard) { "tap 54Shop Button", "wait 10", "touch", "wait 10" };
		lines.AddRange(Buy(HeroHandlers.HeroSummon));
		lines.AddRange(new[] { "tap 00Close_Button", "wait 5" });
		lines.AddRange(Buy(HeroHandlers.HeroSummon11));
		// One Next tap for each of the eleven heroes revealed, before OK closes the result.
		for (int i = 0; i < 11; i++)
			lines.AddRange(new[] { "tap 00Next_Button", "wait 5" });
		lines.AddRange(new[] { "tap Button_OK", "wait 5" });
		lines.AddRange(Buy(HeroHandlers.FriendSummon));
		lines.AddRange(new[] { "tap Confirm_Button", "wait 5" });
		lines.AddRange(Buy(HeroHandlers.EquipmentSummon));
		string[] log = BootTests.Play(server, lines.ToArray());

		string all = string.Join("\n", log);
		// Counted rather than located, because the single summon and the eleven-summon each reveal
		// through this popup.
		int reveals = log.Count(l => l.StartsWith("popup SUBSTATE_CLASS_UP_UI", StringComparison.Ordinal));
		int result = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_11_GACHA_POPUP", StringComparison.Ordinal));
		int refused = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal));
		int equipment = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_EQUIP_GACHA_DISPLAY_UI", StringComparison.Ordinal));
		// The indexes must rise in script order: eleven-summon result, then the friend-summon
		// refusal, then the equipment result. A split into 12 pieces means the result line holds
		// "***" eleven times.
		Assert.True(reveals >= 2 && result > 0 && refused > result && equipment > refused && log[result].Split("***").Length == 12 && NoException(log), all);
		lock (server.Accounts)
		{
			// Three starting heroes, one from the single summon and eleven from the eleven-summon.
			// The refused friend summon adds none.
			Assert.Equal(3 + 1 + 11, player[0].Units.Count);
			Assert.Equal(0, player[0].CrystalFree + player[0].CrystalCash);
			Assert.Equal(equipmentBefore + 1, player[0].Items.Equipments.Count);
		}
	}

	[Fact]
	public void HeroIsLockedMadeLeaderAndMovedInTheParty()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		long[] before = null;
		// The party is cloned before play, so before keeps the starting order while the server
		// changes Parties[1].
		server.Accounts.NewAccount += a => before = (long[])a.Parties[1].Clone();
		// The list sorted by id (a second tap on a sort button sorts), then the first two heroes taken out
		// of the party and put back the other way round; back on the Hero tab, a tap selects the third
		// hero (not the Team tab's party tap), which is locked.
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 02Hero Button", "wait 10",
			"tap 04Right_Controls/Lock_Button", "wait 10", "tap 04Right_Controls/Represent_Button", "wait 10",
			"tap TopMenu01", "wait 5", "tap 02Sort/05", "wait 5", "tap 02Sort/05", "wait 5",
			"tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 1", "wait 5",
			"tap UnitSlot(Clone) 0", "wait 5", "tap TopMenu02", "wait 10",
			"tap UnitSlot(Clone) 2", "wait 5", "tap 04Right_Controls/Lock_Button", "wait 10" }));

		string all = string.Join("\n", log);
		Assert.True(NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			// The leader was locked by the first Lock tap, and before[2] by the last one. Exactly
			// two locked heroes shows the Represent and party taps locked nothing else.
			Assert.True(a.FindUnit(a.BossUnitId).Locked && a.FindUnit(before[2]).Locked && a.Units.Count(u => u.Locked) == 2, all);
			// The first two are swapped by the take-out and put-back taps, and the third keeps its
			// place.
			Assert.Equal(new[] { before[1], before[0], before[2] }, a.Parties[1].Take(3));
		}
	}

	[Fact]
	public void PartyHeroDraggedToAnotherPositionMovesWithoutOpeningItsInfo()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		long[] before = null;
		server.Accounts.NewAccount += a => before = (long[])a.Parties[1].Clone();
		// The drag holds the first hero longer than a long press takes (0.8 s) before the next line.
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 02Hero Button", "wait 10", "tap TopMenu01", "wait 10",
			"drag 02PartySlot/1/HeroIcon 02PartySlot/2/HeroIcon", "wait 60", "tap TopMenu02", "wait 10" }));

		string all = string.Join("\n", log);
		// No unit info popup shows the held drag was not read as a tap on the hero.
		Assert.True(!Shown(log, "SUBSTATE_UNIT_INFO_UI") && NoException(log), all);
		lock (server.Accounts)
			Assert.Equal(new[] { before[1], before[0] }, player[0].Parties[1].Take(2));
	}

	[Fact]
	public void HeroListPastThePaidSlotsEndsInItsAddRow()
	{
		GameServer server = new GameServer(0, 0);
		// 55 heroes in 50 slots: eleven full rows, then the row of add tiles.
		server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, string.Join(",", Enumerable.Repeat("10001:1", HeroHandlers.BasicSlots + 2)));
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 02Hero Button", "wait 10", "show" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.EndsWith("05Left/UnitScrollList(Clone): 12 items", StringComparison.Ordinal)) && NoException(log), all);
	}

	[Fact]
	public void LockedHeroIsNotSoldAndAnUnlockedOneIs()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		long[] party = null;
		server.Accounts.NewAccount += a => party = (long[])a.Parties[1].Clone();
		// HeroPub leaves the first hero, by id, selected. It is locked and a sale is tried, then
		// the second hero is selected and sold.
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] {
			"tap 04Right_Controls/Lock_Button", "wait 10", "tap 04Right_Controls/Sell_Button", "wait 5", "tap Confirm_Button", "wait 5",
			"tap UnitSlot(Clone) 1", "wait 5", "tap 04Right_Controls/Sell_Button", "wait 5", "tap BT02_Sale", "wait 20", "show" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) && l.Contains("Common_IsLockUnit_Sell")) && NoException(log), all);
		// The sold hero has left the list.
		Assert.True(Array.Exists(log, l => l.EndsWith("05Left/UnitScrollList(Clone): 1 | *** | 1 | ***", StringComparison.Ordinal)), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			// The locked hero (the first) stays; the second is sold for its price and leaves the party.
			Assert.Equal(2, a.Units.Count);
			Assert.True(a.Units.Single(u => u.Locked).Id == party[0] && a.FindUnit(party[1]) == null && !a.Parties[1].Contains(party[1]), all);
			// The check uses >=, so gold earned elsewhere during the run does not fail it. The
			// price is read for resource 10002, the hero this test sells.
			Assert.True(a.Gold >= 10000 + server.Data.Units[10002].sell_price, all);
		}
	}

	[Fact]
	public void PowerUpReachesTheServerAndShowsItsResult()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		// The added hero is the material the power-up uses up, so three heroes remain afterwards
		// (three plus one, minus one).
		server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, "10002:30:10");
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] { "tap TopMenu03", "wait 5",
			"tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 3", "wait 5", "tap 03Powerup/Powerup_Button", "wait 5",
			"tap BT02_YES", "wait 20" }));

		string all = string.Join("\n", log);
		Assert.True(Shown(log, "SUBSTATE_POWERUP_UI", "SUBSTATE_VILLAGE_UNITINFO") && NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			// The lowest id is the first slot of the id-sorted list, the hero tapped as the
			// power-up target.
			AccountUnit target = a.Units.Single(u => u.Id == a.Units.Min(x => x.Id));
			Assert.Equal(3, a.Units.Count);
			// The test passes if either the level rose or the bonus reads 10.
			Assert.True(target.PowerupLv == 1 || target.PowerupBonus == 10, all);
		}
	}

	[Fact]
	public void EvolutionReachesTheServerAndShowsTheNewHero()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		// Two heroes are added and the evolution uses one, giving four (three plus two, minus
		// one).
		server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, "10001:30,10001:1");
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] { "tap TopMenu03", "wait 5", "tap 01Left_SubTab/02", "wait 5",
			"tap UnitSlot(Clone) 3", "wait 5", "tap UnitSlot(Clone) 4", "wait 5", "tap 03Mix/Mix_Button", "wait 5",
			"tap Popup/BT01_Yes", "wait 20" }));

		string all = string.Join("\n", log);
		Assert.True(Shown(log, "SUBSTATE_CLASS_UP_UI", "SUBSTATE_VILLAGE_UNITINFO") && Array.Exists(log, l => l.Contains("Common_FixedEvolution")) && NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			Assert.Equal(4, a.Units.Count);
			// Exactly one hero may have a quality above zero, and it must be quality 1 of resource
			// 10001.
			Assert.Equal(1, a.Units.Single(u => u.Quality > 0).Quality);
			Assert.Equal(10001, a.Units.Single(u => u.Quality > 0).RscId);
		}
	}

	[Fact]
	public void TranscendReachesTheServerAndShowsItsResult()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		// As with evolution, two are added and one is used, giving four.
		server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, "10001:1,10001:1");
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] { "tap TopMenu03", "wait 5", "tap 01Left_SubTab/04", "wait 5",
			"tap UnitSlot(Clone) 3", "wait 5", "tap UnitSlot(Clone) 4", "wait 5", "tap 03Transcend/Transcend_Button", "wait 5",
			"tap Popup867x428/BT02_YES", "wait 20" }));

		string all = string.Join("\n", log);
		Assert.True(Shown(log, "SUBSTATE_EVOLITION_UI", "SUBSTATE_VILLAGE_UNITINFO") && NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			Assert.Equal(4, a.Units.Count);
			// The hero stands at its new maximum level, as the client shows it.
			AccountUnit transcended = a.Units.Single(u => u.BreakoutCnt == 1);
			// The new maximum is UnitMaxLevel raised by BreakoutLevels, and the level is set equal
			// to that maximum.
			Assert.True(transcended.LevelMax == GameData.UnitMaxLevel + HeroHandlers.BreakoutLevels && transcended.Level == transcended.LevelMax, all);
		}
	}

	[Fact]
	public void AwakenReachesTheServerAndShowsItsResult()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, "10001:1,10001:1");
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] { "tap TopMenu03", "wait 5", "tap 01Left_SubTab/05", "wait 5",
			"tap UnitSlot(Clone) 3", "wait 5", "tap UnitSlot(Clone) 4", "wait 5", "tap 03Powerup/Powerup_Button", "wait 5",
			"tap Popup/BT01_Yes", "wait 20" }));

		string all = string.Join("\n", log);
		Assert.True(Shown(log, "SUBSTATE_SKILL_UPGRADE_POPUP", "SUBSTATE_SKILL_UPGRADE_DISPLAY_POPUP") && NoException(log), all);
		lock (server.Accounts)
		{
			Account a = player[0];
			Assert.Equal(4, a.Units.Count);
			// Single fails if no hero or more than one hero came out awakened.
			Assert.Equal(10001, a.Units.Single(u => u.Awaken).RscId);
		}
	}

	[Fact]
	public void SkillPreviewPlaysTheSkillAndClosesBackToTheHeroInfo()
	{
		GameServer server = new GameServer(0, 0);
		// The preview plays the skill on its enemy slots twice (a pass and its replay), then closes.
		string[] log = BootTests.Play(server, Lines(CloseBoard, HeroPub, new[] { "tap 01Left_SubTab/02", "wait 5",
			"tap 01Skill/SkillIcons/1", "wait 5", "tap InfoBox/SkillPreview", "wait 200", "tap Popup/Button_Close", "wait 5", "show" }));

		string all = string.Join("\n", log);
		// Shown prefixes "popup ", so the second entry matches the "popup closed" line for the
		// preview. Because the search is ordered, the close must come after the open.
		Assert.True(Shown(log, "SUBSTATE_SKILL_PREVIEW_UI", "closed SUBSTATE_SKILL_PREVIEW_UI") && NoException(log), all);
		// A "show popup" line comes from the final show, proving the hero pub popup is up again
		// after the preview closed.
		Assert.Contains(log, l => l.StartsWith("show popup SUBSTATE_HERO_PUB_UI", StringComparison.Ordinal));
	}

	[Fact]
	public void UnitSlotsExpandForCrystals()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 02Hero Button", "wait 10",
			"tap 01Slot_Number/Frame", "wait 5", "tap Popup867x428/BT02_UP", "wait 20", "show" }));

		string all = string.Join("\n", log);
		// After the expansion the hero list reaches twelve rows, the same count the add-row test
		// gets with two heroes past the slots.
		Assert.True(Shown(log, "SUBSTATE_SLOT_EXPAND_POPUP") && Array.Exists(log, l => l.EndsWith("05Left/UnitScrollList(Clone): 12 items", StringComparison.Ordinal)) && NoException(log), all);
		lock (server.Accounts)
		{
			// One expansion adds SlotExpandQty to BasicSlots.
			Assert.Equal(HeroHandlers.BasicSlots + HeroHandlers.SlotExpandQty, player[0].UnitSlots);
			// The test counts the new account as starting with 100 crystals, free and cash
			// together, minus one expansion's cost.
			Assert.Equal(100 - HeroHandlers.SlotExpandCost, player[0].CrystalFree + player[0].CrystalCash);
		}
	}

	[Fact]
	public void CollectionListsTheHeroesAndAReviewIsWrittenVotedAndDeleted()
	{
		GameServer server = new GameServer(0, 0);
		// The collection is shown on its first tab, then on the second. The review is written on
		// the first hero of the first tab, then voted on and deleted.
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 03HeroBook Button", "wait 10", "show",
			"tap TopMenu02", "wait 5", "show", "tap TopMenu01", "wait 5", "tap UnitSlot(Clone) 0", "wait 5", "tap 06Review_Button", "wait 10",
			"type Input_Review Good tank.", "wait 60", "tap ReviewListItemContainer(Clone)/02Button/01Good 0", "wait 60", "show",
			"tap 03Contents/ButtonDelete", "wait 5", "tap Confirm_Button", "wait 60", "show" }));

		string all = string.Join("\n", log);
		// The fire and the water tab each list their hero. The helper's review gets the vote; once the
		// player's own is deleted, the list holds the helper's alone, as the best and as the newest.
		Assert.Equal(2, log.Count(l => l.EndsWith("03Left/UnitScrollList(Clone): ***", StringComparison.Ordinal)));
		Assert.True(Array.Exists(log, l => l.EndsWith("ReviewListItemContainer(Clone)/02Button/01Good: UnitReviewPopupState_Good | 1", StringComparison.Ordinal)), all);
		// LastIndexOf finds the final show, so end holds only what that last show printed plus
		// anything after it.
		string[] end = log.Skip(Array.LastIndexOf(log, "> show")).ToArray();
		Assert.True(end.Any(l => l.EndsWith("Popup_Review/ReviewList: 2 items", StringComparison.Ordinal)) && !end.Any(l => l.Contains("ButtonDelete")) && NoException(log), all);
	}

	[Fact]
	public void ReviewVotedAndClosedWithinASecondTakesAVoteWhenOpenedAgain()
	{
		GameServer server = new GameServer(0, 0);
		List<string> serverLog = new List<string>();
		// Both the server's writes and the test's read at the end lock the same list.
		server.Log = l => { lock (serverLog) serverLog.Add(l); };
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "tap 03HeroBook Button", "wait 10", "tap UnitSlot(Clone) 0", "wait 5",
			"tap 06Review_Button", "wait 10", "tap ReviewListItemContainer(Clone)/02Button/02Bad 0", "wait 5", "tap 00Button_Close", "wait 120",
			"tap 06Review_Button", "wait 10", "tap ReviewListItemContainer(Clone)/02Button/01Good 0", "wait 60" }));

		string all = string.Join("\n", log);
		// Both the Bad vote and, after closing and reopening the reviews, the Good vote must reach
		// the server and be answered with 100.
		lock (serverLog) Assert.True(serverLog.FindAll(l => l == "TWReqBoardUnitReviewRecommend -> 100").Count == 2 && NoException(log), all);
	}

	/// <summary>Opens the hero pub with its list sorted by id (a second tap on a sort button sorts): the
	/// starter heroes come first, then those a test added.</summary>
	private static readonly string[] HeroPub = { "tap 02Hero Button", "wait 10", "tap 02Sort/05", "wait 5", "tap 02Sort/05", "wait 5", "tap UnitSlot(Clone) 0", "wait 5" };

	/// <summary>Each popup was shown, in this order.</summary>
	private static bool Shown(string[] log, params string[] popups)
	{
		// Each search resumes at the line of the previous match, so the popups must appear in the
		// order given. An empty list returns true.
		int at = 0;
		foreach (string popup in popups)
		{
			at = Array.FindIndex(log, at, l => l.StartsWith("popup " + popup, StringComparison.Ordinal));
			if (at < 0) return false;
		}
		return true;
	}

	/// <summary>Opens the summon of this shop row and confirms it.</summary>
	private static string[] Buy(int shopId)
	{
		// Taps the shop row's frame, confirms with BT01_Yes, then waits for the server's answer.
		return new[] { "tap ShopItemList/" + shopId + "/FrameButton", "wait 5", "tap BT01_Yes", "wait 60" };
	}

	private static string[] Lines(params string[][] parts)
	{
		// Concatenates the parts in the order given.
		return parts.SelectMany(p => p).ToArray();
	}

	private static Account[] Made(GameServer server)
	{
		// The one-element array lets the handler fill the account after Made has returned. Callers
		// read player[0] only once Play has made the account.
		Account[] made = new Account[1];
		server.Accounts.NewAccount += a => made[0] = a;
		return made;
	}

	/// <summary>No exception in the village (the boot's own are other screens').</summary>
	private static bool NoException(string[] log)
	{
		// Exceptions logged before GAMESTATE_PLAY are ignored. If the village state never appears,
		// the result is false.
		int village = Array.IndexOf(log, "state GAMESTATE_PLAY");
		return village >= 0 && Array.FindIndex(log, village, l => l.StartsWith("exception ", StringComparison.Ordinal)) < 0;
	}
}
