using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The secret, equipment and jewel dungeons, played from the village through the world map and the
/// input lines, for a player above each dungeon's level.
/// </summary>
[Collection("Boot")]
public class FarmingTests
{
	private const int Level = 20;

	private static readonly string[] ToMap = { "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 60" };
	private static readonly string[] Party = { "tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 2", "wait 5" };

	private static GameServer Server(List<string> serverLog, Action<Account> setUp)
	{
		GameServer server = new GameServer(0, 0);
		server.Log = line => { lock (serverLog) serverLog.Add(line); };
		server.Accounts.NewAccount += a => { a.Exp = GameData.UserLevelExp[Level - 1]; setUp(a); };
		return server;
	}

	private static string Text(string[] log, List<string> serverLog)
	{
		lock (serverLog) return string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
	}

	private static int Index(string[] log, int from, string start)
	{
		return Array.FindIndex(log, from, l => l.StartsWith(start, StringComparison.Ordinal));
	}

	[Fact]
	public void SecretDungeonOpensOnANormalWinAndItsStageAndAFriendsStageAreWon()
	{
		List<string> serverLog = new List<string>();
		Account player = null;
		GameServer server = Server(serverLog, a => player = a);
		string[] rows = { "tap Stages/02Dungeon Secret List(Clone)/DungeonList 0", "wait 30" };
		string[] log = BootTests.Play(server, ToMap.Concat(new[] {
			// Locked before a normal win: no stage list.
			"tap Secret/Dungeon", "wait 30", "show",
			"tap Normal01/Dungeon", "wait 30", "tap Stages/01Dungeon Normal List(Clone)/DungeonList 0", "wait 30",
			"tap Start_Button", "wait 90", "tap BattleUIAutoBT/OFF", "wait 900", "tap Button_OK", "wait 200",
			// The map shown back from a battle is closed, and the map is opened anew from the village.
			"tap WorldMapCloseButton", "wait 30", "tap 01NormalDungeonButton", "wait 60", "tap Secret/Dungeon", "wait 30", "show" })
			// The player's stage: OK with no level chosen is refused, then the beginner level is opened and won.
			.Concat(rows).Concat(new[] { "tap 07Button_Ok", "wait 10", "show", "tap BT_Beginner", "wait 10", "tap 07Button_Ok", "wait 60" })
			.Concat(Party).Concat(new[] { "tap Start_Button", "wait 400", "tap Button_OK", "wait 200" })
			// The helper friend's stage, first of the list once the player's is won.
			.Concat(rows).Concat(new[] { "tap Start_Button", "wait 400", "tap Button_OK", "wait 200", "show" })
			// Both won: neither offers to be opened or fought.
			.Concat(rows).Concat(new[] { "tap Stages/02Dungeon Secret List(Clone)/DungeonList 1", "wait 30" }).ToArray());

		string all = Text(log, serverLog);
		string[] lists = log.Where(l => l.Contains("list ModelessPopupUIs/Popup_WorldMapUI/CommonUI/00StageListPlacement/StageList/Stages:")).ToArray();
		Assert.True(lists.Length == 3 && lists[0].EndsWith(": 0 items") && lists[1].EndsWith(": 2 items") && lists[2].EndsWith(": 2 items"), all);
		// The first OK left the popup up and sent nothing; the second opened the stage.
		int noLevel = Index(log, 0, "tap ModelessPopupUIs/Popup_SecretDungeon/07Button_Ok");
		Assert.True(Index(log, noLevel, "show popup SUBSTATE_SECRET_DUNGEON_UI") < Index(log, noLevel, "popup closed SUBSTATE_SECRET_DUNGEON_UI"), all);
		lock (serverLog) Assert.Single(serverLog, l => l == "TWReqSecretStageOpen -> 100");
		Assert.Equal(1, log.Count(l => l.StartsWith("popup SUBSTATE_SECRET_DUNGEON_UI", StringComparison.Ordinal)));
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && l.Contains("Secret")), all);
		lock (server.Accounts)
		{
			SecretStage own = player.Farming.Opened;
			Assert.True(own != null && own.Level == 1 && player.Farming.SecretLevelWon == 1, all);
			Assert.Equal(new[] { server.Accounts.Helper.Farming.Opened.Id, own.Id }.OrderBy(id => id), player.Farming.SecretCleared);
		}
		Assert.Contains("secret stage " + server.Accounts.Helper.Farming.Opened.Id + " of user " + server.Accounts.Helper.UserId + ": winner 1", all);
	}

	[Fact]
	public void EquipmentDungeonWinsTwoFloorsWithTheirRewardsAndRefusesAThirdWithNoPointLeft()
	{
		FarmTwoFloors("Equipment", a => a.EFarmingPoint = 2, a => a.Farming.EquipFloor, a => a.Items.Equipments.Count);
	}

	[Fact]
	public void JewelDungeonWinsTwoFloorsWithTheirRewardsAndRefusesAThirdWithNoPointLeft()
	{
		FarmTwoFloors("Jewel", a => a.JFarmingPoint = 2, a => a.Farming.JewelFloor, a => a.Items.Jewels.Count);
	}

	/// <summary>
	/// The dungeon's first floor and then the second (chosen when the popup shows again) are won, each
	/// result showing its gold and item; with the two points spent, the third start is refused.
	/// </summary>
	private static void FarmTwoFloors(string dungeon, Action<Account> twoPoints, Func<Account, int> floorWon, Func<Account, int> items)
	{
		List<string> serverLog = new List<string>();
		Account player = null;
		int itemsBefore = 0;
		GameServer server = Server(serverLog, a => { twoPoints(a); player = a; itemsBefore = items(a); });
		string[] floor = { "tap 04Start_Button", "wait 30", "tap Start_Button", "wait 400", "show", "tap Button_Exit", "wait 200" };
		string[] log = BootTests.Play(server, ToMap.Concat(new[] { "tap " + dungeon + "/Dungeon", "wait 30", "tap 04Start_Button", "wait 30" })
			.Concat(Party).Concat(new[] { "tap Start_Button", "wait 400", "show", "tap Button_Exit", "wait 200" })
			.Concat(floor).Concat(new[] { "tap 04Start_Button", "wait 30", "tap Start_Button", "wait 30" }).ToArray());

		string all = Text(log, serverLog);
		string kind = dungeon.ToLowerInvariant();
		Assert.Contains(kind + " floor 1: winner 1", all);
		Assert.Contains(kind + " floor 2: winner 1", all);
		// Each result shows the gold and the item won.
		Assert.Equal(2, log.Count(l => l.Contains("EquipJewel/BattleResult/01Reward/Item/anchor/RewardItemForEquipJewel(Clone)/Item/sprite/button (x2)")));
		// The third start: the notice, and no battle.
		int third = Array.FindLastIndex(log, l => l.StartsWith("tap ModelessPopupUIs/Popup_PartySelectUI/PartySelectUI/Start_Button", StringComparison.Ordinal));
		Assert.True(Array.FindIndex(log, third, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) && l.Contains("PartySelectUIPopupState_BossCannotPlay")) > 0, all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && (l.Contains(dungeon) || l.Contains("WorldMap"))), all);
		lock (serverLog) Assert.Equal(2, serverLog.Count(l => l.StartsWith(kind + " floor ") && l.Contains(" begun")));
		lock (server.Accounts)
		{
			Assert.Equal(2, floorWon(player));
			Assert.Equal(itemsBefore + 2, items(player));
		}
	}
}
