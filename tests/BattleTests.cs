using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>
/// Battles from the village through the world map and the party select, with auto play: a normal stage won and the
/// next one opened, the stronger stage lost and continued, a pause and a give-up, the next act opened in the launch that
/// wins the act before it (and the hard mode's first act with normal act 7), a friend's helper.
/// </summary>
[Collection("Boot")]
public class BattleTests
{
	// Into the first normal dungeon's stage list (the daily board closed first).
	private static readonly string[] ToStages = { "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30", "tap Normal01/Dungeon", "wait 30" };

	private static string[] Lines(params string[] more)
	{
		List<string> lines = new List<string>(ToStages);
		lines.AddRange(more);
		return lines.ToArray();
	}

	/// <summary>A server whose new player has every tutorial behind it; the player's account and the server's lines come back.</summary>
	private static GameServer Server(List<string> serverLog, Action<Account> setUp, Account[] player)
	{
		GameServer server = new GameServer(0, 0);
		server.Log = serverLog.Add;
		server.Accounts.NewAccount += a =>
		{
			foreach (int id in server.Data.Tutorials.Keys) a.Tutorials[id] = 1;
			if (setUp != null) setUp(a);
			player[0] = a;
		};
		return server;
	}

	private static bool Has(IEnumerable<string> log, string start)
	{
		foreach (string line in log) if (line.StartsWith(start, StringComparison.Ordinal)) return true;
		return false;
	}

	[Fact]
	public void NormalStageIsWonWithASkillAndTheNextStageOpens()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = Server(serverLog, null, player);
		int gold = 0;
		server.Accounts.NewAccount += a => gold = a.Gold;

		string[] log = BootTests.Play(server, Lines("tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180",
			"tap SkillIconFrame_001/03SkillIcon/01", "wait 10", "tap BattleUIAutoBT/OFF", "wait 900", "show", "tap Button_NextStage", "wait 30", "tap Start_Button", "wait 300"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.True(Has(log, "tap Battle/BattleHUD/Common/BattleSkillIconUI/SkillIconFrame_001/03SkillIcon/01"), text);
		// The enemies of both waves fell: the finish reports the win, and the result shows its reward.
		Assert.True(Has(serverLog, "battle 101: winner 1"), text);
		Assert.True(Array.Exists(log, l => l.Contains("BattleResult/ItemGroup/anchor/RewardItem")), text);
		Assert.True(player[0].StageStars.ContainsKey(101) && player[0].Gold > gold, text);
		// The next stage opened: its start is answered.
		Assert.Equal(2, serverLog.FindAll(l => l == "TWReqBattleStartNormal -> 100").Count);
	}

	[Fact]
	public void StrongerStageIsLostContinuedOnceForCrystalsAndThenRefused()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = Server(serverLog, a => { for (int id = 101; id < BattleHandlers.StrongStage; id++) a.StageStars[id] = 3; a.CrystalFree = 40; }, player);

		// The ogre beats the party; the continue is paid once; the second is refused (the crystals' notice, No, OK).
		string[] log = BootTests.Play(server, Lines("tap DungeonList 6", "wait 30", "tap Start_Button", "wait 900", "tap Confirm_Button", "wait 900",
			"tap Confirm_Button", "wait 10", "tap Cancel_Button", "wait 10", "tap Confirm_Button", "wait 300"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.Equal(2, Array.FindAll(log, l => l.StartsWith("popup SUBSTATE_BATTLE_CONTINUE_POPUP", StringComparison.Ordinal)).Length);
		Assert.True(Has(serverLog, "battle 107: continued for 30 crystals, 10 left"), text);
		Assert.Equal(10, player[0].CrystalFree + player[0].CrystalCash);
		// The loss reaches the server with the fallen heroes.
		Assert.True(Has(serverLog, "battle 107: winner 0, star 0") && !Has(serverLog, "battle 107: winner 0, star 0, live [], dead []"), text);
	}

	[Fact]
	public void FightIsPausedResumedAndGivenUp()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = Server(serverLog, null, player);

		string[] log = BootTests.Play(server, Lines("tap DungeonList 0", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIBackBT", "wait 30", "tap Button_Play",
			"wait 30", "tap BattleUIBackBT", "wait 30", "tap Button_Stop", "wait 10", "tap Confirm_Button", "wait 300"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.Equal(2, Array.FindAll(log, l => l.StartsWith("popup SUBSTATE_BATTLE_PAUSE_POPUP", StringComparison.Ordinal)).Length);
		// The give-up is answered with winner 2, and the player is back in the village with the stage uncleared.
		Assert.True(Has(serverLog, "battle 101: winner 2"), text);
		Assert.True(log[log.Length - 1].StartsWith("end GAMESTATE_PLAY", StringComparison.Ordinal) && !player[0].StageStars.ContainsKey(101), text);
	}

	[Fact]
	public void ActIsOpenedInTheLaunchThatWinsTheActBefore()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = null;
		server = Server(serverLog, a =>
		{
			foreach (GarsaTo.Stage s in server.Data.Dungeons[1].stages) a.StageStars[s.stageId] = 3;
			a.StageStars[201] = 3;
			a.StageStars[202] = 3;
		}, player);

		// Act 2's last stage won: back on the map, act 3's notice, then act 3's first stage.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30",
			"tap Normal02/Dungeon", "wait 30", "tap DungeonList 2", "wait 30", "tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900",
			"tap Button_OK", "wait 200", "touch", "wait 60", "tap Normal03/Dungeon", "wait 30", "tap DungeonList 0", "wait 30", "tap Start_Button", "wait 900");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.True(Has(serverLog, "battle 203: winner 1"), text);
		Assert.True(Has(log, "popup SUBSTATE_DUNGEON_MODE_OPEN_DISPLAY_UI"), text);
		Assert.True(Has(serverLog, "battle 301: winner "), text);
	}

	[Fact]
	public void HardModeOpensWithNormalAct7AndItsFirstStageIsFought()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = null;
		server = Server(serverLog, a =>
		{
			foreach (GarsaTo.Dungeon d in server.Data.Dungeons.Values)
				if (d.actIdx <= 6)
					foreach (GarsaTo.Stage s in d.stages)
						if (s.stageId != 603) a.StageStars[s.stageId] = 3;
		}, player);

		// Act 6's last stage won in this launch opens act 7 (its notice, closed), and with it the hard menu and the hard
		// mode's first act, whose first stage is fought.
		string[] log = BootTests.Play(server, "wait 60", "tap Popup_DailyBonus/Button_Close", "wait 10", "tap 01NormalDungeonButton", "wait 30",
			"tap Normal06/Dungeon", "wait 30", "tap DungeonList 2", "wait 30",
			"tap Start_Button", "wait 180", "tap BattleUIAutoBT/OFF", "wait 900", "tap Button_OK", "wait 200", "touch", "wait 60",
			"tap DifficultButton/Normal", "wait 10", "tap Button_Difficult/Button/02", "wait 60", "tap Normal01/Dungeon", "wait 30", "tap DungeonList 0", "wait 30",
			"tap Start_Button", "wait 900");

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.True(Has(serverLog, "battle 603: winner 1"), text);
		Assert.True(Has(serverLog, "battle 1101: winner "), text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}

	[Fact]
	public void FriendsHelperFights()
	{
		List<string> serverLog = new List<string>();
		Account[] player = new Account[1];
		GameServer server = Server(serverLog, null, player);

		string[] log = BootTests.Play(server, Lines("tap DungeonList 0", "wait 30", "tap HelperListContainer(Clone)/Frame", "wait 10", "tap Start_Button", "wait 180",
			"tap BattleUIAutoBT/OFF", "wait 900"));

		string text = string.Join("\n", log) + "\n" + string.Join("\n", serverLog);
		Assert.True(Has(serverLog, "TWReqBattleFriendSelect -> 100") && Has(serverLog, "battle 101: winner 1"), text);
		// The helper lent its hero now, and waits out its cooldown.
		Assert.True(DateTime.UtcNow - server.Accounts.Helper.LastHelped < TimeSpan.FromMinutes(5), text);
	}

	[Fact]
	public void FormulaSubtractsBeforeItAddsTheTermsThatFollow()
	{
		// Left to right: (10 - 2) + 3, and (5 - 2) + 1.
		FormulaEvaluator evaluator = new FormulaEvaluator();
		Assert.Equal(11.0, evaluator.Evaluate("10 - 2 + 3"));
		Assert.Equal(4.0, evaluator.Evaluate("5 - 2 + 1"));
	}

	/// <summary>
	/// A pattern counts as its targets only the units it takes: the caster's column holds two standing heroes and a fallen
	/// one, the enemies two standing units, none a tanker or dying.
	/// </summary>
	[Theory]
	[InlineData(2145, 0)] // the enemy tankers in the cross
	[InlineData(2147, 0)] // the enemy tankers
	[InlineData(1156, 0)] // the dying heroes in the caster's column and row
	[InlineData(1157, 0)] // the dying heroes
	[InlineData(1167, 1)] // the fallen heroes
	public void SquadPatternCountsOnlyTheUnitsItTakes(int targeting, int targets)
	{
		Battle saved = Battle.Instance;
		try
		{
			BattleSquadSlot[] slots = StandingUnits(new[] { 0, 3, 6 }, new[] { 1, 4 });
			slots[2].battleHealthPoint = 0;

			BattleTargetSet bts = Targets(slots[0], targeting);

			Assert.Equal(targets, bts.m_dicTargetSquad.Count);
			Assert.Equal(targets, bts.target_count);
		}
		finally
		{
			Battle.Instance = saved;
		}
	}

	/// <summary>
	/// The column of a random standing enemy (2017) is picked among the standing enemies only, also when the draw comes at
	/// its top: seed 24917099's first float draw is exactly 1. The two standing enemies share one column.
	/// </summary>
	[Fact]
	public void RandomEnemyColumnIsPickedAmongTheStandingEnemiesAtTheTopDraw()
	{
		Battle saved = Battle.Instance;
		try
		{
			BattleSquadSlot[] slots = StandingUnits(new[] { 0 }, new[] { 1, 4 });

			UnityEngine.Random.seed = 24917099;
			Assert.Equal(2, Targets(slots[0], 2017).target_count);
		}
		finally
		{
			Battle.Instance = saved;
		}
	}

	/// <summary>A new battle (it becomes Battle.Instance) with a standing unit in each hero and enemy slot given, ids from 1; their slots, heroes first.</summary>
	private static BattleSquadSlot[] StandingUnits(int[] heroSlots, int[] enemySlots)
	{
		Battle battle = new Battle();
		battle.heroSquad = new BattleSquad(BattleSquad.TYPE.HERO, BattleSquad.USE_TYPE.BATTLE);
		battle.enemySquad = new BattleSquad(BattleSquad.TYPE.ENEMY, BattleSquad.USE_TYPE.BATTLE);
		List<BattleSquadSlot> slots = new List<BattleSquadSlot>();
		foreach (int i in heroSlots) slots.Add(battle.heroSquad.squadSlots[i]);
		foreach (int i in enemySlots) slots.Add(battle.enemySquad.squadSlots[i]);
		for (int i = 0; i < slots.Count; i++)
		{
			slots[i].unitInstanceId = i + 1;
			slots[i].status = BattleSquadSlot.STATUS_TYPE.WAIT;
			slots[i].battleHealthPoint = 100;
		}
		return slots.ToArray();
	}

	/// <summary>The targets the caster's attack takes with the given targeting pattern.</summary>
	private static BattleTargetSet Targets(BattleSquadSlot caster, int targeting)
	{
		BattleTargetSet bts = new BattleTargetSet();
		TargetingPattern.AttackTargeting(caster, ref bts, null, new GarsaTo.ActiveSkillPatternInfo { n_Targeting = targeting, n_SkillAttackPattern = (int)SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_MULTI_3RD });
		return bts;
	}

	/// <summary>A dropped item's animation is picked among the 16 when the draw comes at its top (seed 24917099: exactly 1).</summary>
	[Fact]
	public void DropItemAnimationIsPickedAmongTheSixteenAtTheTopDraw()
	{
		UnitActor actor = new UnityEngine.GameObject("UnitActor").AddComponent<UnitActor>();
		try
		{
			UnityEngine.Random.seed = 24917099;
			Assert.InRange(actor.CreateDropItemAniNumber(), 1, 16);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(actor.gameObject);
		}
	}

}

/// <summary>A unit's stats as UnitAbility reads them, on game data of the test's own.</summary>
[Collection("Engine")]
public class UnitAbilityTests
{
	[Fact]
	public void DefenseOfAUnitOutsideTheSquadsIsReadInABattleDungeon()
	{
		UnityEngine.GameObject made = Game.Instance ? null : new UnityEngine.GameObject("Game");
		Game game = made ? made.AddComponent<Game>() : Game.Instance;
		GarsaTo.WtRSC data = game.wtRSC;
		Battle battle = Battle.Instance;
		Game.GAME_STATE state = Game.GameState;
		try
		{
			GarsaTo.Unit knight = new GarsaTo.Unit { rsc_id = 7, defense = 100, defense_growth = 10 };
			game.wtRSC = new GarsaTo.WtRSC { Protocols = new List<GarsaTo.MetaInfo> { new GarsaTo.UnitProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, GarsaTo.Unit> { { 7, knight } } } } };
			TWUnitInstance unit = new TWUnitInstance();
			unit.rsc_id = 7;
			int def = unit.Ability.MidEnv.def, defEx = unit.Ability.MidEnv.defEx;

			// In a battle dungeon's fight no squad slot holds the unit, so no flag squad adds to its defense.
			new Battle().CurrentDungeon = new GarsaTo.Dungeon { category = GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE };
			Game.GameState = Game.GAME_STATE.GAMESTATE_BATTLE;
			Assert.Equal(def, unit.Ability.MidEnv.def);
			Assert.Equal(defEx, unit.Ability.MidEnv.defEx);
		}
		finally
		{
			Game.GameState = state;
			Battle.Instance = battle;
			game.wtRSC = data;
			if (made) UnityEngine.Object.DestroyImmediate(made);
		}
	}
}
