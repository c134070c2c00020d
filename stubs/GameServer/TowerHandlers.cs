// Stands in for the game's server: the tower of treasure. Ten floors climbed one after the other (each a stage of
// the world map's tower dungeon with its boss); the floor reached goes back to the first each Monday 00:00 UTC. The
// floor being climbed costs its action points and pays its reward once; a floor below it is fought again for free.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	/// <summary>One account's climb: the floor to fight next (1-based), the week it belongs to, the floor of the battle begun.</summary>
	public class AccountTower
	{
		public int Floor = 1;
		public DateTime Week;
		public int BattleFloor;
	}

	public static class TowerHandlers
	{
		public const int Floors = 10;
		/// <summary>The world map's tower dungeon (BattleHandlers.AddData makes one dungeon of each other kind, id 900 + kind).</summary>
		public const int TowerDungeon = 900 + (int)Dungeon.DUNGEON_CATEGORY.TOWER;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqTowerState"] = TowerState;
			s.Handlers["TWReqBattleStartTower"] = BattleStartTower;
			s.Handlers["TWReqBattleFinishTower"] = BattleFinishTower;
		}

		/// <summary>The floors: stage id 90100 + floor, two waves each, the second led by the floor's boss (BossUnit),
		/// enemies a level higher every two floors; every fifth floor pays more.</summary>
		public static void AddData(GameData data)
		{
			Dungeon tower = data.Dungeons[TowerDungeon];
			int[] bosses = { 30003, 30002, 30003, 30002, 30003, 30002, 30003, 30002, 30003, 30003 };
			for (int floor = 1; floor <= Floors; floor++)
			{
				int stageId = TowerDungeon * 100 + floor;
				Stage s = new Stage { stageId = stageId, currentTowerId = stageId, stage_idx = floor, category = tower.category, adventure_point = 2, BossUnit = bosses[floor - 1], boss_icon_rsc = bosses[floor - 1], rewardType = (int)TWGoodsType.Type.GOLD, rewardAmount = floor % 5 == 1 ? 500 * floor : 100 * floor, GAMEDATA_IDX = stageId, squadNum = 2 };
				tower.stages.Add(s);
				data.StageWaves.Add(stageId, new[] { new[] { 30001, 30001 }, new[] { 30001, bosses[floor - 1] } });
			}
		}

		static DateTime WeekStart(DateTime now)
		{
			return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
		}

		/// <summary>The account's climb, back at the first floor once a new week began.</summary>
		static AccountTower Climb(Account a)
		{
			DateTime week = WeekStart(DateTime.UtcNow);
			if (a.Tower.Week != week)
			{
				a.Tower.Week = week;
				a.Tower.Floor = 1;
			}
			return a.Tower;
		}

		static Stage FloorStage(GameData data, int floor)
		{
			return floor >= 1 && floor <= Floors ? data.Dungeons[TowerDungeon].stages[floor - 1] : null;
		}

		/// <summary>The floor to climb and its stage (0 once all are climbed), the next reset, the friends' floors.</summary>
		static JsonObject TowerState(ApiRequest r)
		{
			Account a = r.Account;
			AccountTower t = Climb(a);
			Stage s = FloorStage(r.Data, t.Floor);
			JsonArray friends = new JsonArray();
			foreach (long id in a.Friends)
			{
				Account f = r.Server.Accounts.Find(id);
				if (f != null)
					friends.Add(new JsonObject { ["friend_user_id"] = f.UserId, ["floor"] = Climb(f).Floor });
			}
			JsonObject o = new JsonObject();
			o["stage_id"] = s != null ? s.stageId : 0;
			o["floor"] = t.Floor;
			o["next_update_time"] = GameServer.DateText(t.Week.AddDays(7));
			o["friend_tower_state"] = friends;
			return o;
		}

		/// <summary>A floor up to the one being climbed: that one takes its action points, one below is free.</summary>
		static JsonObject BattleStartTower(ApiRequest r)
		{
			Account a = r.Account;
			AccountTower t = Climb(a);
			int floor = r.Int("floor");
			Stage s = FloorStage(r.Data, floor);
			if (s == null || s.stageId != r.Int("stage_id") || floor > t.Floor)
				throw new ApiError(ApiError.InvalidArgument);
			if (floor == t.Floor)
				a.SpendActionPoint(s.adventure_point, DateTime.UtcNow);
			t.BattleFloor = floor;
			JsonObject o = new JsonObject();
			o["battle_enemy"] = ModeBattle.Waves(s.stageId, r.Data.StageWaves[s.stageId], (floor + 1) / 2);
			o["battle_reward"] = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Ends the floor's battle. A win pays exp, and on the floor being climbed its reward, and opens the next floor.</summary>
		static JsonObject BattleFinishTower(ApiRequest r)
		{
			Account a = r.Account;
			AccountTower t = Climb(a);
			int floor = r.Int("floor");
			Stage s = FloorStage(r.Data, floor);
			if (s == null || s.stageId != r.Int("stage_id") || t.BattleFloor != floor)
				throw new ApiError(ApiError.InvalidArgument);
			t.BattleFloor = 0;
			int winner = ModeBattle.Winner(r);
			bool won = winner == ModeBattle.Win;
			bool first = won && floor == t.Floor;
			int levelBefore = a.Level;
			JsonObject reward = new JsonObject();
			reward["user_exp"] = won ? 10 : 0;
			reward["unit_exp"] = won ? 15 * floor : 0;
			reward["user_gold"] = 0;
			reward["drop_gold"] = first ? new JsonArray { new JsonObject { ["qty"] = s.rewardAmount } } : new JsonArray();
			if (won)
				ModeBattle.GiveExp(a, r.ReqData, 10, 15 * floor);
			if (first)
			{
				a.Gold += s.rewardAmount;
				t.Floor++;
			}
			if (r.Server.Log != null)
				r.Server.Log("tower floor " + floor + ": winner " + winner + ", next floor " + t.Floor);
			JsonObject o = new JsonObject();
			o["reward"] = reward;
			o["next_floor"] = t.Floor;
			o["winner"] = winner;
			o["level_up"] = a.Level > levelBefore ? 1 : 0;
			o["level"] = a.Level;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
