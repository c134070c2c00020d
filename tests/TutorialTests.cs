using System;
using System.Linq;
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
	private const int EquipmentDungeon = 1801;
	private const int JewelDungeon = 1701;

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
	public void NewPlayerPlaysTheBeginnerTutorialsFromThePrologueToTheSixthBattlesClear()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		server.Accounts.NewAccount += a => { player = a; TutorialHandlers.BeforePrologue(a); };
		string guide = "tap Popup_DungeonGuide/TargetButton", box = "tap TouchBoxes/Button1";
		// A stage's guides: the map (or the story icon, its popup and the map), the dungeon or stage, Start.
		string[] toStage = { guide, "wait 60", guide, "wait 60", guide, "wait 60", guide, "wait 200" };

		string[] log = BootTests.Play(server, 24000, new[] {
			// The prologue and the summon tutorial (as NewPlayerSummonsByFriendPointsAndCrystalsToTheSummonTutorialsClear).
			"wait 400", "touch", "wait 900", "touch", "wait 30", "type Input_Nickname Hero", "tap Popup_NicknameUI/Popup/Confirm_Button", "wait 60", "touch", "wait 60",
			"touch", "wait 60", "tap Popup_3DaysBonus/Popup/Close_Button", "wait 60", "touch", "wait 60", guide, "wait 60", "touch", "wait 30", guide, "wait 30", "tap ShopItemList/13/FrameButton", "wait 30",
			"tap BT01_Yes", "wait 120", "touch", "wait 30", guide, "wait 30", guide, "wait 30", "tap ShopItemList/11/FrameButton", "wait 30", "tap BT01_Yes",
			"wait 120", "touch", "wait 30", guide, "wait 30", guide, "wait 60", "touch", "wait 120" }
			// The first battle: to stage 1; its explanations, the focus on the story slots, the two skill guides; the result's OK.
			.Concat(toStage).Concat(new[] { "touch", "wait 60", "tap Popup_DungeonGuide/AnywhereButton", "wait 60", "touch", "wait 60", guide, "wait 60",
			"touch", "wait 300", "touch", "wait 60", guide, "wait 1500", "touch", "wait 60", guide, "wait 200",
			// The party setting: the hero button, the first battle's hero, the leader dragged to position 2, that hero to position 8, the close.
			guide, "wait 60", "touch", "wait 60", guide, "wait 60", "touch", "wait 300", "drag 02PartySlot/4/HeroIcon 02PartySlot/2/HeroIcon", "wait 60",
			"touch", "wait 300", "drag 02PartySlot/1/HeroIcon 02PartySlot/8/HeroIcon", "wait 60", "touch", "wait 60", guide, "wait 180",
			// The second battle (stage 2), its result's next stage and Start: the third battle (stage 3).
			"touch", "wait 60" }).Concat(toStage).Concat(new[] { "touch", "wait 1500", "touch", "wait 60", guide, "wait 60", guide, "wait 200",
			"touch", "wait 1500",
			// The equipment tutorial ends on its own; the fourth battle (stage 4) from its result; the awakened skill tutorial's explanation, the OK.
			"touch", "wait 60" }).Concat(toStage).Concat(new[] { "touch", "wait 1500", "touch", "wait 60", "tap Button_OK", "wait 200",
			// The awakened skill tutorial in the village: the hero, the skill, the jewel, the equipment and its socket, the close.
			box, "wait 60", box, "wait 60", box, "wait 60", "touch", "wait 60", guide, "wait 60", "touch", "wait 60", box, "wait 60", box, "wait 60",
			box, "wait 60", box, "wait 60", box, "wait 60", "touch", "wait 60", box, "wait 100",
			// The fifth battle (stage 5), its result's next stage and Start: the sixth battle (stage 6), its result's OK.
			"touch", "wait 60" }).Concat(toStage).Concat(new[] { "touch", "wait 1500", "touch", "wait 60", guide, "wait 60", guide, "wait 200",
			"touch", "wait 60", "touch", "wait 1500", guide, "wait 200",
			// The map back at the first dungeon: stage 1 fought again, the map closed.
			box, "wait 60", box, "wait 200", "tap BattleUIAutoBT/OFF", "wait 1500", "tap Button_OK", "wait 200", "tap WorldMapCloseButton", "wait 60" }).ToArray());

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
		// Each beginner tutorial is cleared, in the chain's order, its battles won; the player ends in the village.
		int at = 0;
		foreach (int id in new[] { 121, 201, 211, 301, 401, 402, 403, 411, 501, 502, 511, 601 })
		{
			int next = serverLog.IndexOf("tutorial " + id + " cleared");
			Assert.True(next > at, "tutorial " + id + "\n" + text);
			at = next;
		}
		for (int stage = 101; stage <= 106; stage++)
			Assert.Contains(serverLog, l => l.StartsWith("battle " + stage + ": winner 1", StringComparison.Ordinal));
		Assert.StartsWith("end GAMESTATE_PLAY", log[log.Length - 1]);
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
		// The notice shows the point market's own text, not the new quest's.
		Assert.DoesNotContain("A new quest has arrived.", log[notice]);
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
	public void ArenaTutorialRunsFromItsNoticeThroughItsGuidesToItsClearAndABattleAfterFinishes()
	{
		GameServer server = new GameServer(0, 0);
		Account player = null;
		System.Collections.Generic.List<string> serverLog = new System.Collections.Generic.List<string>();
		server.Log = serverLog.Add;
		int level = server.Data.Tutorials[Arena].StartLevel;
		server.Accounts.NewAccount += a => { player = a; a.Exp = GameData.UserLevelExp[level - 1]; };

		// The notice, the guide to the arena icon, its explanation, the guide to the arena on the map, an opponent, the party's explanation;
		// the party and the arena closed, a normal battle fought.
		string[] log = BootTests.Play(server, "wait 30", "tap Popup_Tutorial/Button/Button_Input", "wait 30", "tap Popup_DailyBonus/Button_Close", "wait 10",
			"tap Popup_DungeonGuide/TargetButton", "wait 30", "touch", "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 30", "touch", "wait 30",
			"tap 03Button 0", "wait 30", "touch", "wait 30", "tap Close_Button", "wait 30", "key back", "wait 30", "tap Normal01/Dungeon", "wait 30",
			"tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		// Each guide closes when its step is done: none is left stacked under the next.
		int guides = Array.FindAll(log, l => l == "popup SUBSTATE_DUNGEON_GUIDE_POPUP").Length;
		Assert.True(guides == 2 && Array.FindAll(log, l => l == "popup closed SUBSTATE_DUNGEON_GUIDE_POPUP").Length == guides, text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_PARTY_SELECT_UI", StringComparison.Ordinal)), text);
		Assert.Equal(1, player.Tutorials[Arena]);
		// The tutorial ended: the battle after it was fought to its finish.
		int cleared = serverLog.IndexOf("tutorial " + Arena + " cleared");
		Assert.True(cleared >= 0 && serverLog.FindIndex(l => l.StartsWith("battle 101: winner 1", StringComparison.Ordinal)) > cleared, text);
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

	[Fact]
	public void EquipmentDungeonTutorialAfterTheLevelUpBattleGuidesFromTheVillageToItsExplanation()
	{
		GameServer server = new GameServer(0, 0);
		int level = server.Data.Tutorials[EquipmentDungeon].StartLevel;
		// The level guides before it in the village's chain are cleared; a win levels the player up to it.
		server.Accounts.NewAccount += a => { a.Exp = GameData.UserLevelExp[level - 1] - 1; a.Tutorials[UnitPowerup] = 1; a.Tutorials[SecretDungeon] = 1; };

		// Back in the village from the battle: the guide to the map button, its explanation.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30",
			"tap Normal01/Dungeon", "wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900",
			"tap Button_OK", "wait 100", "tap Popup_DungeonGuide/TargetButton", "wait 60");

		string text = string.Join("\n", log);
		int village = Array.LastIndexOf(log, "state GAMESTATE_PLAY");
		int guide = Array.FindIndex(log, village, l => l.StartsWith("tap ModelessPopupUIs/Popup_DungeonGuide/TargetButton", StringComparison.Ordinal));
		Assert.True(village >= 0 && guide > village && Array.IndexOf(log, "popup SUBSTATE_EXPLAIN_POPUP: ExplainPopupState_EXPLAIN_60_STATE") > guide, text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}

	[Fact]
	public void JewelDungeonTutorialAtItsLevelGuidesFromTheVillageToItsExplanation()
	{
		GameServer server = new GameServer(0, 0);
		int level = server.Data.Tutorials[JewelDungeon].StartLevel;
		server.Accounts.NewAccount += a => a.Exp = GameData.UserLevelExp[level - 1];

		// The guide to the map button in the village, its explanation.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DungeonGuide/TargetButton", "wait 60");

		string text = string.Join("\n", log);
		int village = Array.IndexOf(log, "state GAMESTATE_PLAY");
		int guide = Array.FindIndex(log, l => l.StartsWith("tap ModelessPopupUIs/Popup_DungeonGuide/TargetButton", StringComparison.Ordinal));
		Assert.True(village >= 0 && guide > village && Array.IndexOf(log, "popup SUBSTATE_EXPLAIN_POPUP: ExplainPopupState_DUNGEON_EXPLAIN_08") > guide, text);
		// The village was not left and loaded again on the way.
		Assert.Equal(village, Array.LastIndexOf(log, "state GAMESTATE_PLAY"));
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}
}
