using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// The game-table accessor: the general values of the game data and the account state that goes
/// with them (collection, world boss, tower, secret dungeon, short-cut flags). One instance per
/// run, reached through GetGeneralData().
/// </summary>
public class GeneralData
{
	public enum WEEKDAY
	{
		FIRE,
		WATER,
		WIND,
		EARTH,
		DARKLIGHT,
	}

	private static GeneralData ms_generalData;

	// 강화 한도
	public static int equipment_powerup_lv_max = 15;
	public static int jewel_powerup_lv_max = 10;

	// 슬롯
	public int max_hero_total_slot = 300;
	public int max_equip_total_slot = 300;
	public int hero_total_slot_expand_qty = 5;
	public int equip_total_slot_expand_qty = 5;
	public int hero_slot_expand_cost = 50;
	public int equip_slot_expand_cost = 50;
	public int equip_powerup_cost_per_level = 500;
	public int hero_basic_slot = 50;
	public int equip_basic_slot = 50;

	// 유닛
	public int unit_basic_max_lv = 30;
	public int powerup_master_lv = 10;
	public int unit_powerup_cost_per_level = 100;
	public int unit_breakout_cost_per_grade = 10000;
	public int unit_evolution_fix_cost_per_rank = 5000;
	public int unit_evolution_random_cost_per_grade = 3000;
	public int tutorial_unit_fire;
	public int tutorial_unit_water;
	public int tutorial_unit_wood;
	public int tutorial_unit_dark;
	public int tutorial_unit_light;

	// 컨텐츠
	public int world_boss_max_try_count = 3;
	public int FriendshipPointLimit = 1000;
	public long frd_reuse_term = DEF.SEC_PER_HOUR * 12;
	public int BattleContinueCost = 30;
	public int ArtifactMaxLevel = 30;
	public float BATTLE_GLOBAL_DELAY_TIME = 0.5f;
	// The turn order's own defaults (BattleATB): a gauge tick each frame, speed x 300 a tick.
	public float BATTLE_TURN_DELAY_TIME = 0.002f;
	public float BATTLE_TURN_DELAY_VALUE = 300f;

	public WorldBossInfo worldbossInfo = new WorldBossInfo();
	public ArenaInfo arenaInfo = new ArenaInfo();

	public long towerResetTime;
	public List<UserFloorPositionData> towerUserPosDataList = new List<UserFloorPositionData>();

	public long secret_stage_close_time;
	private bool isOpenableSecretDungeon;

	public bool isSecretDungeonShortCut;
	public bool isHeroPubShortCut;
	public bool isVillageShortCut;

	public List<SpecialDungeonListData> equipmentStageDataList = new List<SpecialDungeonListData>();
	public List<SpecialDungeonListData> jewelStageDataList = new List<SpecialDungeonListData>();

	/// <summary>
	/// Fills an equipment or jewel dungeon's list with the floors of the game data's dungeons of
	/// that kind, in order (idx: the floor, from 1).
	/// </summary>
	public void FillStageDataList(List<SpecialDungeonListData> list, Dungeon.DUNGEON_CATEGORY category)
	{
		list.Clear();
		foreach (Dungeon dungeon in Game.dungeonSet.categoryList[(int)category].dungeons)
		{
			foreach (Stage stage in dungeon.stages ?? new List<Stage>())
			{
				SpecialDungeonListData data = new SpecialDungeonListData();
				data.stage = stage;
				data.idx = list.Count + 1;
				list.Add(data);
			}
		}
	}

	// 도감
	public HashSet<int> CollectedRscIDs = new HashSet<int>();
	public HashSet<int> NewCollectedRscIDs = new HashSet<int>();
	public HashSet<int> MasteredRscIDs = new HashSet<int>();

	public static GeneralData GetGeneralData()
	{
		if (ms_generalData == null)
		{
			ms_generalData = new GeneralData();
		}
		return ms_generalData;
	}

	/// <summary>
	/// The black market's state; the reset cost is held there.
	/// </summary>
	public BalckMarketInfoList blackMarketInfo
	{
		get { return Game.balckMarketInfoList; }
	}

	public bool IsOpenableSecretDungeon
	{
		get { return isOpenableSecretDungeon; }
	}

	/// <summary>
	/// With a closed dungeon the close time is cleared when clearTime is set.
	/// </summary>
	public void SetIsOpenableSecretDungeon(bool isOpenable, bool clearTime)
	{
		isOpenableSecretDungeon = isOpenable;
		if (!isOpenable && clearTime)
		{
			secret_stage_close_time = 0;
		}
	}

	/// <summary>
	/// Collected units whose game data has this attribute.
	/// </summary>
	public int GetCollectionCountByAttribute(Unit.AttributeType attribute)
	{
		int count = 0;
		foreach (int rscID in CollectedRscIDs)
		{
			Unit unit = UnitSys.GetUnit(rscID);
			if (unit != null && unit.type == attribute)
			{
				count++;
			}
		}
		return count;
	}

	//----------------------------------------------------------
	// 비용
	//----------------------------------------------------------
	/// <summary>
	/// Gold to power a unit up: the cost per level times the grade (the rarity of the unit's game
	/// data) and the level.
	/// </summary>
	public static int GetUnitPowerupCost(int rscID, int level)
	{
		GeneralData data = GetGeneralData();
		Unit unit = UnitSys.GetUnit(rscID);
		return data.unit_powerup_cost_per_level * Mathf.Max(1, (unit != null) ? unit.rarity : 0) * Mathf.Max(1, level);
	}

	/// <summary>
	/// Gold to power an equipment up from this level: the cost per level times the grade and the
	/// level it reaches.
	/// </summary>
	public static int GetEquipmentPowerupCost(int grade, int level)
	{
		return GetGeneralData().equip_powerup_cost_per_level * Mathf.Max(1, grade) * (level + 1);
	}

	/// <summary>
	/// Gold of a breakout: the cost per grade times the breakouts the unit has taken.
	/// </summary>
	public static int GetUnitBreakoutCost(int breakoutCount)
	{
		return GetGeneralData().unit_breakout_cost_per_grade * Mathf.Max(1, breakoutCount);
	}

	public static int GetUnitEvolutionFixCost(int rank)
	{
		return GetGeneralData().unit_evolution_fix_cost_per_rank * Mathf.Max(1, rank);
	}

	public static int GetUnitEvolutionRandomCost(int gradeInfoID)
	{
		return GetGeneralData().unit_evolution_random_cost_per_grade * Mathf.Max(1, gradeInfoID);
	}

	/// <summary>
	/// Gems for the next hero-slot expansion: the cost rises by one step for every expansion
	/// already bought.
	/// </summary>
	public static int calcSlotExpandCost()
	{
		GeneralData data = GetGeneralData();
		int bought = Mathf.Max(0, UserStat.MyStat.PaidSlotCount - data.hero_basic_slot) / Mathf.Max(1, data.hero_total_slot_expand_qty);
		return data.hero_slot_expand_cost * (bought + 1);
	}

	public static int calcEquipmentSlotExpandCost()
	{
		GeneralData data = GetGeneralData();
		int bought = Mathf.Max(0, UserStat.MyStat.PaidEquipmentSlotCount - data.equip_basic_slot) / Mathf.Max(1, data.equip_total_slot_expand_qty);
		return data.equip_slot_expand_cost * (bought + 1);
	}
}
