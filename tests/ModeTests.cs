using System;
using System.Linq;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The tower of treasure, the arena, the boss raid and explore, played from the village through
/// the input lines, for a player at each mode's level.
/// </summary>
[Collection("Boot")]
public class ModeTests
{
	private const int Level = 20;

	private static readonly string[] CloseBoard = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30" };

	[Fact]
	public void TowerClimbsTwoFloorsOneAfterTheOtherAndALockedFloorCantBeChosen()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => { a.Exp = GameData.UserLevelExp[Level - 1]; player = a; };
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] {
			"tap 01NormalDungeonButton", "wait 40", "tap TowerOfTreasure/Dungeon", "wait 40",
			// Rows run from the top floor (10) down: row 7 is the third floor, locked; the start stays on the first.
			"tap Frame/Frame01 7", "wait 10", "tap 04Start_Button", "wait 30",
			"tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 2", "wait 5",
			"tap Start_Button", "wait 900", "tap Button_Next", "wait 30", "tap Start_Button", "wait 900",
			"tap TwoButton/Button", "wait 200", "show" }).ToArray());

		string all = string.Join("\n", log);
		// The first and the second floor's rewards show, one after the other.
		string[] rewards = log.Where(l => l.StartsWith("popup SUBSTATE_TOWER_REWARD_POPUP", StringComparison.Ordinal)).ToArray();
		Assert.True(rewards.Length == 2 && rewards[0].EndsWith("| 500") && rewards[1].EndsWith("| 200"), all);
		Assert.True(log.Last(l => l.StartsWith("show popup", StringComparison.Ordinal)).Contains("SUBSTATE_TOWER_OF_TREASURE_UI"), all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && l.Contains("Tower")), all);
		lock (server.Accounts)
			Assert.Equal(3, player.Tower.Floor);
	}

	[Fact]
	public void ArenaListsOpponentsRanksAndLogWinsAFightAndRefusesOneWithNoBattlePointLeft()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a =>
		{
			a.Exp = GameData.UserLevelExp[Level - 1];
			player = a;
			// One battle point left; a rival beat the player's defence earlier.
			a.BattlePoint = 1;
			ArenaHandlers.Rival rival = ArenaHandlers.Rivals[0];
			a.Arena.Log.Add(new ArenaLogEntry { EnemyId = rival.Id, EnemyName = rival.Name, EnemyLevel = rival.Level, EnemyUnits = rival.Party, Winner = 2, Time = DateTime.UtcNow });
		};
		string[] fight = { "wait 30", "tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 2", "wait 5", "tap Start_Button", "wait 20", "tap Confirm_Button" };
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] {
			"tap 01NormalDungeonButton", "wait 40", "tap PVP/Dungeon", "wait 60",
			// The week's ranking reward (none yet) is shown first.
			"touch", "wait 10", "show",
			"tap 02Top_TapMenu/02", "wait 30", "show", "tap 02Top_TapMenu/04", "wait 30", "show", "tap 02Top_TapMenu/01", "wait 30",
			"tap 03Button 0" }).Concat(fight).Concat(new[] { "wait 1000", "touch", "wait 200", "tap 03Button 1",
			// The arena party is kept from the first fight.
			"wait 30", "tap Start_Button", "wait 20", "tap Confirm_Button", "wait 60" }).ToArray());

		string all = string.Join("\n", log);
		string[] lists = log.Where(l => l.Contains("list ModelessPopupUIs/Popup_Arena/ArenaUI/ArenaScrollList:")).ToArray();
		// Three opponents, three ranked rivals, one attack in the defence log.
		Assert.True(lists.Length == 3 && lists[0].EndsWith(": 3 items") && lists[1].EndsWith(": 3 items") && lists[2].EndsWith(": 1 items"), all);
		Assert.True(all.Contains("Arena_RankListItemContainer"), all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && (l.Contains("Arena") || l.Contains("PVP") || l.Contains("PvP"))), all);
		lock (server.Accounts)
		{
			Assert.Equal(ArenaHandlers.StartScore + ArenaHandlers.WinScore, player.Arena.Score);
			Assert.Equal(1000 + ArenaHandlers.WinHonor, player.HonorsPoint);
			Assert.Equal(0, player.BattlePoint);
		}
		// The second start is refused: the error popup, and no second battle.
		int second = Array.FindLastIndex(log, l => l.StartsWith("tap ", StringComparison.Ordinal) && l.Contains("Confirm_Button"));
		Assert.True(Array.FindIndex(log, second, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) || l.StartsWith("popup SUBSTATE_NETWORK_ERROR_ALERT", StringComparison.Ordinal)) > 0, all);
	}

	[Fact]
	public void BossRaidOfTheDayIsFoughtRankedItsRewardTakenAndRefusedWithNoTriesLeft()
	{
		GameServer server = new GameServer(0, 0);
		// The stand-in's clock runs to a Wednesday: raid 3 is the day's.
		server.ClockDays = BossHandlers.DaysUntil(DayOfWeek.Wednesday);
		Account player = null;
		server.Accounts.NewAccount += a =>
		{
			a.Exp = GameData.UserLevelExp[Level - 1];
			player = a;
			// Ranked last week, and two of the day's three tries used.
			a.Boss.Best[ArenaHandlers.WeekStart(server.UtcNow).AddDays(-7)] = new System.Collections.Generic.SortedDictionary<int, int> { { 1, 500 } };
			a.Boss.TryDay = BossHandlers.LocalDay(server);
			a.Boss.Tries = 2;
		};
		int crystals = 0;
		server.Accounts.NewAccount += a => crystals = a.CrystalFree;
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] {
			// Opening the raid takes last week's ranking reward; its popup closes on a touch.
			"tap 01NormalDungeonButton", "wait 40", "tap WorldBoss/Dungeon", "wait 150", "touch", "wait 20", "show",
			"tap Button_On", "wait 30", "tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap UnitSlot(Clone) 2", "wait 5",
			"tap Start_Button", "wait 1300", "tap Button_Exit", "wait 200", "tap 02Top_TapMenu/02", "wait 30", "show",
			"tap 02Top_TapMenu/01", "wait 10", "tap Button_On", "wait 30", "tap Start_Button", "wait 30" }).ToArray());

		string all = string.Join("\n", log);
		int closed = Array.IndexOf(log, "popup closed SUBSTATE_BOSS_RAID_REWARD_UI");
		Assert.True(Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_BOSS_RAID_REWARD_UI", StringComparison.Ordinal)) > 0 && closed > 0 && closed < Array.IndexOf(log, "> tap Button_On"), all);
		// The boss list leads with the day's raid, the only one to enter.
		Assert.True(all.Contains("BossRaid_BossListItemContainer_2(Clone)/04Button/Button_Off: Common_NotEnter (x4)"), all);
		// The ranking: the three rivals and the player.
		Assert.True(all.Contains("list ModelessPopupUIs/Popup_BossRaid/BossUI/BossRankScrollList: 4 items"), all);
		int refused = Array.FindLastIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) && l.Contains("PartySelectUIPopupState_BossCannotPlay"));
		Assert.True(refused > Array.FindLastIndex(log, l => l.Contains("tap 02Top_TapMenu/02")), all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && l.Contains("Boss")), all);
		lock (server.Accounts)
		{
			// The raid's score is the damage dealt, kept as the day's raid's best this week.
			Assert.True(player.Boss.Best[ArenaHandlers.WeekStart(server.UtcNow)][3] > 0, all);
			Assert.Equal(3, player.Boss.Tries);
			Assert.True(player.CrystalFree > crystals, all);
		}
	}

	[Fact]
	public void BossRaidRewardOpenedASecondTimeWaitsItsEffectBeforeATapClosesIt()
	{
		GameServer server = RankedLastWeek();
		// Last week's reward waits again at each opening of the raid.
		Func<ApiRequest, System.Text.Json.Nodes.JsonObject> reward = server.Handlers["TWReqRankRewardBoss"];
		server.Handlers["TWReqRankRewardBoss"] = r => { System.Text.Json.Nodes.JsonObject o = reward(r); r.Account.Boss.RewardWeek = default(DateTime); return o; };
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] {
			"tap 01NormalDungeonButton", "wait 40", "tap WorldBoss/Dungeon", "wait 150", "touch", "wait 20", "tap BossUI/Close_Button", "wait 30",
			// Half a second into the second reward's effect a touch doesn't close it; once the effect is over one does.
			"tap WorldBoss/Dungeon", "wait 30", "touch", "wait 150", "touch", "wait 20" }).ToArray());

		string all = string.Join("\n", log);
		Assert.Equal(2, log.Count(l => l.StartsWith("popup SUBSTATE_BOSS_RAID_REWARD_UI", StringComparison.Ordinal)));
		int closed = Array.LastIndexOf(log, "popup closed SUBSTATE_BOSS_RAID_REWARD_UI");
		Assert.True(closed > Array.LastIndexOf(log, "> touch"), all);
	}

	[Fact]
	public void BossRaidRewardClosedByTheBackKeyBeforeItsEffectEndsLeavesTheEffectQuiet()
	{
		GameServer server = RankedLastWeek();
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] { "tap 01NormalDungeonButton", "wait 40", "tap WorldBoss/Dungeon", "wait 20", "key back", "wait 150" }).ToArray());

		string all = string.Join("\n", log);
		Assert.True(Array.IndexOf(log, "popup closed SUBSTATE_BOSS_RAID_REWARD_UI") > Array.IndexOf(log, "key back"), all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && l.Contains("Boss")), all);
	}

	/// <summary>A server whose new player, at the raid's level, was ranked last week, so a raid reward waits.</summary>
	private static GameServer RankedLastWeek()
	{
		GameServer server = new GameServer(0, 0);
		server.Accounts.NewAccount += a =>
		{
			a.Exp = GameData.UserLevelExp[Level - 1];
			a.Boss.Best[ArenaHandlers.WeekStart(server.UtcNow).AddDays(-7)] = new System.Collections.Generic.SortedDictionary<int, int> { { 1, 500 } };
		};
		return server;
	}

	[Fact]
	public void ExploreStartsWithTwoHeroesStopsAndCollectsAnotherOnesReward()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		long mage = 0;
		server.Accounts.NewAccount += a =>
		{
			a.Exp = GameData.UserLevelExp[Level - 1];
			player = a;
			// The Mage went on the second exploration and is back.
			mage = a.Units.First(u => u.RscId == GameData.StarterHeroes[2]).Id;
			a.Explore.Decks[2] = new long[] { mage, 0, 0 };
			a.Explore.Finish[2] = GameServer.Now() - 1;
		};
		string[] log = BootTests.Play(server, CloseBoard.Concat(new[] {
			"tap 02Dungeon", "wait 30",
			// The first exploration is chosen: the Knight and the Archer take its defence and attack positions.
			"tap UnitSlot(Clone) 0", "wait 5", "tap UnitSlot(Clone) 1", "wait 5", "tap Start_Btn", "wait 30",
			"tap Stop_Btn", "wait 10", "tap Confirm_Button", "wait 30",
			"tap Reward_Btn", "wait 30", "show", "tap 02Cancel_Button", "wait 10" }).ToArray());

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_EXPLORE_EXP_POPUP", StringComparison.Ordinal)), all);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && l.Contains("Explore")), all);
		lock (server.Accounts)
		{
			long[] first = player.Explore.Decks[1];
			Assert.Equal(2, first.Count(id => id != 0));
			// Stopped: idle again, its action points spent.
			Assert.False(player.Explore.Finish.ContainsKey(1), all);
			Assert.Equal(Account.MaxActionPoint - ExploreHandlers.Rows[0].ActionPoint, player.ActionPoint);
			// The second's reward taken: its gold, and its exp for the Mage.
			Assert.False(player.Explore.Finish.ContainsKey(2), all);
			Assert.Equal(ExploreHandlers.Rows[1].UnitExp, player.FindUnit(mage).Exp);
		}
	}
}
