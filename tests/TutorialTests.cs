using System;
using GameServerStandIn;
using Xunit;

/// <summary>The tutorials from the start: a new player's prologue, and a quest that opens at its level.</summary>
[Collection("Boot")]
public class TutorialTests
{
	private const int PointMarket = 1001;
	private const int SecretDungeon = 1301;
	private const int Arena = 1501;
	private const int Explore = 1602;
	private const int TreasureTower = 1401;
	private const int UnitPowerup = 1204;

	[Fact]
	public void NewPlayerPlaysThePrologueToTheTutorialBossBattleAndItsClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => { player = a; TutorialHandlers.BeforePrologue(a); };

		// The movie ends and asks for a touch; the boss battle is fought to its end, and the village follows.
		string[] log = BootTests.Play(server, "wait 400", "touch", "wait 900");

		string text = string.Join("\n", log);
		int prologue = Array.IndexOf(log, "state GAMESTATE_PROLOGUE");
		int battle = Array.IndexOf(log, "state GAMESTATE_BATTLE");
		int init = Array.LastIndexOf(log, "state GAMESTATE_GAMEINIT");
		Assert.True(prologue >= 0 && battle > prologue && init > battle && log[log.Length - 1].StartsWith("end GAMESTATE_PLAY", StringComparison.Ordinal), text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		// The prologue, the tutorial boss battle and what follows it are cleared on the server.
		for (int id = 1; id <= 4; id++)
			Assert.Equal(1, player.Tutorials[id]);
	}

	[Fact]
	public void PointMarketQuestRunsFromItsNoticeToItsClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		int level = server.Data.Tutorials[PointMarket].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The notice, the daily board, the quest's side icon (it opens the market and its explanation), the explanation closed.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_Tutorial/Button/Button_Input", "wait 30", "tap Popup_DailyBonus/Button_Close", "wait 30",
			"tap PointmarketTutorialIcon/Button", "wait 30", "touch", "wait 30");

		string text = string.Join("\n", log);
		int notice = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI", StringComparison.Ordinal));
		int icon = Array.FindIndex(log, l => l.StartsWith("tap ", StringComparison.Ordinal) && l.Contains("PointmarketTutorialIcon/Button"));
		int market = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_POINT_MARKET_UI", StringComparison.Ordinal));
		int explained = Array.IndexOf(log, "popup closed SUBSTATE_EXPLAIN_POPUP");
		Assert.True(notice >= 0 && icon > notice && market > icon && explained > market, text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_EXPLAIN_POPUP", StringComparison.Ordinal)), text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		// The clear reached the server.
		Assert.Equal(1, player.Tutorials[PointMarket]);
	}

	[Fact]
	public void SecretDungeonTutorialAtItsLevelEndsAndTheBattleStarts()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		int level = server.Data.Tutorials[SecretDungeon].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The tutorial finds the village's dungeon building; the secret dungeon is not open yet, so it is cleared and the fight starts.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30", "tap Normal01/Dungeon",
			"wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.Equal(1, player.Tutorials[SecretDungeon]);
		Assert.True(serverLog.Exists(l => l.StartsWith("battle 101: winner 1", StringComparison.Ordinal)), text);
	}

	[Fact]
	public void NewPlayerSummonsByFriendPointsAndCrystalsToTheSummonTutorialsClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		server.Accounts.NewAccount += a => { player = a; TutorialHandlers.BeforePrologue(a); };

		// After the prologue: the nickname (its explanation, the name, its reward closed), the three-day bonus (its explanation, closed) and the
		// summon's explanation, the shop's guide, the friend summon (guide, item, Yes), its result closed, the crystal summon, the shop closed, the party explained.
		string[] log = BootTests.Play(server, "wait 400", "touch", "wait 900", "touch", "wait 30", "type Input_Nickname Hero", "tap Popup_NicknameUI/Popup/Confirm_Button",
			"wait 60", "touch", "wait 60", "touch", "wait 60", "tap Popup_3DaysBonus/Popup/Close_Button", "wait 60", "touch", "wait 60",
			"tap Popup_DungeonGuide/TargetButton", "wait 60", "touch", "wait 30",
			"tap Popup_DungeonGuide/TargetButton", "wait 30", "tap ShopItemList/13/FrameButton", "wait 30", "tap BT01_Yes", "wait 120", "touch", "wait 30",
			"tap Popup_DungeonGuide/TargetButton", "wait 30", "tap Popup_DungeonGuide/TargetButton", "wait 30", "tap ShopItemList/11/FrameButton", "wait 30",
			"tap BT01_Yes", "wait 120", "touch", "wait 30", "tap Popup_DungeonGuide/TargetButton", "wait 30", "tap Popup_DungeonGuide/TargetButton", "wait 60",
			"touch", "wait 30");

		string text = string.Join("\n", log);
		Assert.Equal(2, Array.FindAll(log, l => l.StartsWith("popup SUBSTATE_VILLAGE_UNITINFO", StringComparison.Ordinal)).Length);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		// The friend summon, the crystal summon and the summon tutorial are cleared on the server.
		foreach (int id in new[] { 111, 112, 113 })
			Assert.True(player.Tutorials.ContainsKey(id) && player.Tutorials[id] == 1, text);
	}

	[Fact]
	public void ArenaTutorialRunsFromItsNoticeThroughItsGuidesToItsClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		int level = server.Data.Tutorials[Arena].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The notice, the guide to the arena icon, its explanation, the guide to the arena on the map, an opponent, the party's explanation.
		string[] log = BootTests.Play(server, "wait 30", "tap Popup_Tutorial/Button/Button_Input", "wait 30", "tap Popup_DailyBonus/Button_Close", "wait 10",
			"tap Popup_DungeonGuide/TargetButton", "wait 30", "touch", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 30", "touch", "wait 30",
			"tap 03Button 0", "wait 30", "touch", "wait 30");

		string text = string.Join("\n", log);
		// Each guide closes when its step is done: none is left stacked under the next.
		int guides = Array.FindAll(log, l => l == "popup SUBSTATE_DUNGEON_GUIDE_POPUP").Length;
		Assert.True(guides == 2 && Array.FindAll(log, l => l == "popup closed SUBSTATE_DUNGEON_GUIDE_POPUP").Length == guides, text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_PARTY_SELECT_UI", StringComparison.Ordinal)), text);
		Assert.Equal(1, player.Tutorials[Arena]);
	}

	[Fact]
	public void ExploreTutorialAfterTheLevelUpBattleRunsToItsClearAndABattleStartsAfter()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		int level = server.Data.Tutorials[Explore].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1] - 1; };

		// A win levels the player up; the notice, the guide to the adventure building, two explanations, the guides to the
		// exploration, its explanation, the rewarded hero and the start; the list closed, a battle started.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30",
			"tap Normal01/Dungeon", "wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900",
			"tap Button_OK", "wait 100", "tap Popup_Tutorial/Button/Button_Input", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "touch",
			"wait 60", "touch", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "touch", "wait 60", "tap Popup_DungeonGuide/TargetButton",
			"wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "tap Close_Button", "wait 30",
			"tap 01NormalDungeonButton", "wait 30", "tap Normal01/Dungeon", "wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 30");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		// The tutorial's hero went exploring, the tutorial was cleared, and the next battle started.
		int cleared = serverLog.IndexOf("tutorial " + Explore + " cleared");
		Assert.True(cleared >= 0 && serverLog.LastIndexOf("TWReqBattleStartNormal -> 100") > cleared, text);
		Assert.Contains("explore 1 started with heroes " + GameData.FriendHero, serverLog);
		Assert.Equal(1, player.Tutorials[Explore]);
	}

	[Fact]
	public void TowerTutorialAtItsLevelRunsFromTheMapButtonToItsClearAndATowerBattleStarts()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		int level = server.Data.Tutorials[TreasureTower].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The guide to the HUD's map button, its explanation, the guide to the tower on the map, the tower's explanation; a floor fought.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "touch", "wait 90",
			"tap Popup_DungeonGuide/TargetButton", "wait 60", "touch", "wait 60", "tap 04Start_Button", "wait 30", "tap UnitSlot(Clone) 0", "wait 5",
			"tap Start_Button", "wait 30");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_TOWER_OF_TREASURE_UI", StringComparison.Ordinal)), text);
		int cleared = serverLog.IndexOf("tutorial " + TreasureTower + " cleared");
		Assert.True(cleared >= 0 && serverLog.LastIndexOf("TWReqBattleStartTower -> 100") > cleared, text);
		Assert.Equal(1, player.Tutorials[TreasureTower]);
	}

	[Fact]
	public void UnitPowerupTutorialAtItsLevelRunsFromTheHeroButtonThroughThePowerupToItsClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		int level = server.Data.Tutorials[UnitPowerup].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The guide to the hero button, two explanations, the guides to the target, the material, the power-up button and its Yes; the result explained.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "touch", "wait 60", "touch", "wait 60",
			"tap Popup_DungeonGuide/TargetButton", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60",
			"tap Popup_DungeonGuide/TargetButton", "wait 90", "touch");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_EXPLAIN_POPUP: ExplainPopupState_POWERUP_RESULT", StringComparison.Ordinal)), text);
		int powerup = serverLog.IndexOf("TWReqUnitPowerup -> 100");
		Assert.True(powerup >= 0 && serverLog.IndexOf("tutorial " + UnitPowerup + " cleared") > powerup, text);
		Assert.True(player.Units.Exists(u => u.PowerupLv == 1), text);
		Assert.Equal(1, player.Tutorials[UnitPowerup]);
	}
}
