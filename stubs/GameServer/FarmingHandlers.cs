// Stands in for the game's server: the secret dungeon (a normal win at its level opens it to the player for a day;
// the player opens one stage in that time at a level already reached, and it and the stages the player's friends
// opened are fought for energy, each once, for exp and gold) and the equipment and jewel
// dungeons (six floors each, won one after another, each battle taking a farming point (EF, JF) that refills in
// time, each win giving an item); their dungeons' stages in the game data (AddData).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class FarmingHandlers
	{
		/// <summary>The dungeons BattleHandlers.AddData makes for these kinds (900 + the category).</summary>
		public const int SecretDungeon = 903;
		public const int EquipmentDungeon = 905;
		public const int JewelDungeon = 906;
		/// <summary>Beginner, intermediate and advanced.</summary>
		public const int SecretLevels = 3;
		public const int Floors = 6;
		/// <summary>How long a normal win opens the secret dungeon.</summary>
		public static readonly TimeSpan SecretOpenTime = TimeSpan.FromDays(1);
		/// <summary>The secret dungeon's tutorial: its start level is the level the dungeon opens at.</summary>
		public const int SecretTutorial = 1301;
		/// <summary>Farming points: at most five, one back every 300 seconds (the client's UserStat limits and periods).</summary>
		public const int MaxPoints = 5;
		public const int PointSeconds = 300;

		static readonly int[] EquipmentRewards = { EquipmentHandlers.Weapon, EquipmentHandlers.Ring, EquipmentHandlers.Amulet };
		static readonly int[] JewelRewards = { EquipmentHandlers.RedJewel, EquipmentHandlers.YellowJewel };

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqSecretStageList"] = SecretStageList;
			s.Handlers["TWReqSecretStageOpen"] = SecretStageOpen;
			s.Handlers["TWReqBattleStartSecret"] = BattleStartSecret;
			s.Handlers["TWReqBattleFinishSecret"] = BattleFinishSecret;
			s.Handlers["TWReqFarmingEquipmentState"] = r => FarmingState(r, EquipmentDungeon);
			s.Handlers["TWReqFarmingJewelState"] = r => FarmingState(r, JewelDungeon);
			s.Handlers["TWReqBattleStartEquipment"] = r => BattleStartFarming(r, EquipmentDungeon);
			s.Handlers["TWReqBattleStartJewel"] = r => BattleStartFarming(r, JewelDungeon);
			s.Handlers["TWReqBattleFinishEquipment"] = r => BattleFinishFarming(r, EquipmentDungeon);
			s.Handlers["TWReqBattleFinishJewel"] = r => BattleFinishFarming(r, JewelDungeon);
		}

		/// <summary>
		/// The secret dungeon's stages, one a level (id 9031-9033), and the six floors of the equipment (9051-9056)
		/// and jewel (9061-9066) dungeons, harder as they go (enemies of level 1 to 3); the first floor is open.
		/// </summary>
		public static void AddData(GameData data)
		{
			for (int level = 1; level <= SecretLevels; level++)
			{
				int[] wave = level == 1 ? new[] { 30001, 30002 } : level == 2 ? new[] { 30002, 30002, 30001 } : new[] { 30002, 30003, 30002 };
				AddStage(data, SecretDungeon, 9030 + level, 30 + level, level, 2 + level, new[] { wave });
			}
			for (int floor = 1; floor <= Floors; floor++)
			{
				int[] wave = floor <= 2 ? new[] { 30001 } : floor <= 4 ? new[] { 30001, 30001 } : new[] { 30002, 30001 };
				AddStage(data, EquipmentDungeon, 9050 + floor, 50 + floor, floor, 1, new[] { wave });
				AddStage(data, JewelDungeon, 9060 + floor, 60 + floor, floor, 1, new[] { wave });
			}
		}

		static void AddStage(GameData data, int dungeonId, int stageId, int index, int level, int cost, int[][] waves)
		{
			Dungeon d = data.Dungeons[dungeonId];
			int[] last = waves[waves.Length - 1];
			Stage s = new Stage { stageId = stageId, stage_idx = index, category = d.category, Opened = level == 1, NewStage = level == 1, adventure_point = cost, boss_icon_rsc = last[last.Length - 1], rewardType = (int)TWGoodsType.Type.GOLD, rewardAmount = 100 * level, GAMEDATA_IDX = stageId, squadNum = waves.Length };
			d.stages.Add(s);
			data.StageWaves.Add(stageId, waves);
		}

		/// <summary>The stage's level in its dungeon (a secret stage's level, a floor), from 1.</summary>
		static int Level(GameData data, int dungeonId, Stage s)
		{
			return data.Dungeons[dungeonId].stages.IndexOf(s) + 1;
		}

		// ---------------------------------------------------------------- the secret dungeon

		/// <summary>
		/// The normal finish's secret_stage_info: a win at the secret dungeon's level, while it is closed, opens it
		/// for a day (open = 1, the client then asks for the stage list again); a stage opened before is gone.
		/// </summary>
		public static JsonObject NormalWin(ApiRequest r, Account a, bool won)
		{
			DateTime now = r.Server.UtcNow;
			bool opens = won && now >= a.Farming.SecretOpenUntil && a.Level >= r.Data.Tutorials[SecretTutorial].StartLevel;
			if (opens)
			{
				a.Farming.SecretOpenUntil = now + SecretOpenTime;
				a.Farming.Opened = null;
			}
			return new JsonObject { ["open"] = opens ? 1 : 0 };
		}

		static bool IsOpen(ApiRequest r, Account a)
		{
			return r.Server.UtcNow < a.Farming.SecretOpenUntil;
		}

		static SecretStage NewSecretStage(GameData data, Account owner, int level)
		{
			SecretStage s = new SecretStage();
			s.Id = owner.UserId * 100 + ++owner.Farming.SecretOpenings;
			s.Owner = owner.UserId;
			s.Level = level;
			s.StageId = data.Dungeons[SecretDungeon].stages[level - 1].stageId;
			s.Close = owner.Farming.SecretOpenUntil;
			return s;
		}

		/// <summary>A stage as the stage list reads it: cleared and fought as the player asking sees it.</summary>
		static JsonObject SecretStageJson(SecretStage s, Account viewer)
		{
			JsonObject o = new JsonObject();
			o["secret_stage_id"] = s.Id;
			o["fragment_rsc_id"] = EquipmentHandlers.FragmentHero;
			o["stage_id"] = s.StageId;
			o["open_level"] = s.Level;
			o["stage_state"] = 1;
			o["close_time"] = GameServer.DateText(s.Close);
			o["stage_cleared"] = viewer.Farming.SecretCleared.Contains(s.Id) ? 1 : 0;
			o["attend_state"] = viewer.Farming.SecretAttended.Contains(s.Id) ? 1 : 0;
			o["user_id"] = s.Owner;
			return o;
		}

		/// <summary>The stage the owner opened, while it is open.</summary>
		static SecretStage OpenStage(ApiRequest r, Account owner)
		{
			return owner != null && owner.Farming.Opened != null && r.Server.UtcNow < owner.Farming.Opened.Close ? owner.Farming.Opened : null;
		}

		/// <summary>The helper friend keeps a beginner stage open for its friends: a new one once the last has closed.</summary>
		static void HelperOpens(ApiRequest r)
		{
			Account helper = r.Server.Accounts.Helper;
			if (OpenStage(r, helper) != null)
				return;
			helper.Farming.SecretOpenUntil = r.Server.UtcNow + SecretOpenTime;
			helper.Farming.Opened = NewSecretStage(r.Data, helper, 1);
		}

		/// <summary>
		/// stage_level: the highest level the player may open (one past the highest won, up to three); whether the
		/// dungeon is open and until when; the player's stage; the stages the player's friends opened.
		/// </summary>
		static JsonObject SecretStageList(ApiRequest r)
		{
			Account a = r.Account;
			HelperOpens(r);
			JsonObject info = new JsonObject();
			info["open"] = IsOpen(r, a) ? 1 : 0;
			info["close_time"] = GameServer.DateText(IsOpen(r, a) ? a.Farming.SecretOpenUntil : r.Server.UtcNow);
			JsonArray own = new JsonArray();
			if (OpenStage(r, a) != null)
				own.Add(SecretStageJson(a.Farming.Opened, a));
			JsonArray friends = new JsonArray();
			foreach (long id in a.Friends)
			{
				SecretStage s = OpenStage(r, r.Server.Accounts.Find(id));
				if (s != null)
					friends.Add(SecretStageJson(s, a));
			}
			JsonObject o = new JsonObject();
			o["stage_level"] = Math.Min(SecretLevels, a.Farming.SecretLevelWon + 1);
			o["secret_stage_info"] = info;
			o["secret_stage_list"] = own;
			o["secret_stage_list_friend"] = friends;
			return o;
		}

		/// <summary>Opens the player's stage at open_level (1 to stage_level) while the dungeon is open, once an opening.</summary>
		static JsonObject SecretStageOpen(ApiRequest r)
		{
			Account a = r.Account;
			int level = r.Int("open_level");
			if (!IsOpen(r, a) || a.Farming.Opened != null || level < 1 || level > Math.Min(SecretLevels, a.Farming.SecretLevelWon + 1))
				throw new ApiError(ApiError.InvalidArgument);
			a.Farming.Opened = NewSecretStage(r.Data, a, level);
			if (r.Server.Log != null)
				r.Server.Log("secret stage " + a.Farming.Opened.Id + " opened at level " + level);
			JsonObject o = new JsonObject();
			o["open_secret_stage"] = SecretStageJson(a.Farming.Opened, a);
			return o;
		}

		/// <summary>
		/// Begins the battle of a secret stage (ss_stage_id) that its owner (ss_user_id: the player or a friend) has
		/// open, which the player has not won: takes its energy and gives its waves.
		/// </summary>
		static JsonObject BattleStartSecret(ApiRequest r)
		{
			Account a = r.Account;
			long ownerId = r.Long("ss_user_id");
			Account owner = ownerId == a.UserId || a.Friends.Contains(ownerId) ? r.Server.Accounts.Find(ownerId) : null;
			SecretStage s = OpenStage(r, owner);
			Dungeon d;
			Stage stage = r.Data.FindStage(r.Int("stage_id"), out d);
			if (s == null || s.Id != r.Long("ss_stage_id") || stage == null || stage.stageId != s.StageId || a.Farming.SecretCleared.Contains(s.Id))
				throw new ApiError(ApiError.InvalidArgument);
			a.SpendActionPoint(stage.adventure_point, r.Server.UtcNow);
			a.Farming.Battle = s;
			a.BattleStage = stage.stageId;
			JsonObject o = StartReply(r.Data, a, stage, s.Level);
			o["stage_id"] = stage.stageId;
			return o;
		}

		/// <summary>
		/// Ends the secret battle begun. A win pays exp and gold, and marks the stage won for the player (the
		/// player's own stage raises the level they may open next); a loss or give-up pays nothing.
		/// </summary>
		static JsonObject BattleFinishSecret(ApiRequest r)
		{
			Account a = r.Account;
			SecretStage s = a.Farming.Battle;
			if (s == null || a.BattleStage != r.Int("stage_id"))
				throw new ApiError(ApiError.InvalidArgument);
			a.Farming.Battle = null;
			a.BattleStage = 0;
			int winner = ModeBattle.Winner(r);
			int levelBefore = a.Level;
			a.Farming.SecretAttended.Add(s.Id);
			JsonObject reward = Reward(a, r, winner == ModeBattle.Win, 20 * s.Level, 20 * s.Level, 200 * s.Level);
			if (winner == ModeBattle.Win)
			{
				a.Farming.SecretCleared.Add(s.Id);
				if (s.Owner == a.UserId)
					a.Farming.SecretLevelWon = Math.Max(a.Farming.SecretLevelWon, s.Level);
			}
			if (r.Server.Log != null)
				r.Server.Log("secret stage " + s.Id + " of user " + s.Owner + ": winner " + winner);
			JsonObject o = new JsonObject();
			o["winner"] = winner;
			o["master"] = new JsonArray();
			o["reward"] = reward;
			o["level_up"] = a.Level > levelBefore ? 1 : 0;
			o["level"] = a.Level;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		// ---------------------------------------------------------------- the equipment and jewel dungeons

		/// <summary>The dungeon's farming points, refilled up to the time asked.</summary>
		static int Points(ApiRequest r, Account a, int dungeonId)
		{
			DateTime now = r.Server.UtcNow;
			if (dungeonId == EquipmentDungeon)
				a.EFarmingPoint = Refill(a.EFarmingPoint, ref a.Farming.EfpUpdate, now);
			else
				a.JFarmingPoint = Refill(a.JFarmingPoint, ref a.Farming.JfpUpdate, now);
			return dungeonId == EquipmentDungeon ? a.EFarmingPoint : a.JFarmingPoint;
		}

		/// <summary>Points back for each period past since the stamp, up to the maximum; the stamp keeps the partial period.</summary>
		static int Refill(int points, ref DateTime stamp, DateTime now)
		{
			if (points >= MaxPoints)
				return points;
			int past = (int)(now - stamp).TotalSeconds;
			int add = Math.Min(past / PointSeconds, MaxPoints - points);
			if (add > 0)
				stamp = now.AddSeconds(-(past % PointSeconds));
			return points + Math.Max(add, 0);
		}

		/// <summary>Takes a point; the refill counts from now when they were full.</summary>
		static void SpendPoint(ApiRequest r, Account a, int dungeonId)
		{
			int points = Points(r, a, dungeonId);
			if (points <= 0)
				throw new ApiError(ApiError.NotEnoughGoods);
			if (dungeonId == EquipmentDungeon)
			{
				if (points >= MaxPoints)
					a.Farming.EfpUpdate = r.Server.UtcNow;
				a.EFarmingPoint--;
			}
			else
			{
				if (points >= MaxPoints)
					a.Farming.JfpUpdate = r.Server.UtcNow;
				a.JFarmingPoint--;
			}
		}

		static int FloorWon(Account a, int dungeonId)
		{
			return dungeonId == EquipmentDungeon ? a.Farming.EquipFloor : a.Farming.JewelFloor;
		}

		/// <summary>stage_id: the highest floor won (0 while none); the client opens the floors before it.</summary>
		static JsonObject FarmingState(ApiRequest r, int dungeonId)
		{
			Account a = r.Account;
			Points(r, a, dungeonId);
			int won = FloorWon(a, dungeonId);
			JsonObject o = new JsonObject();
			o["stage_id"] = won > 0 ? r.Data.Dungeons[dungeonId].stages[won - 1].stageId : 0;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Begins a floor (stage_id and its floor) up to the one after the highest won, for one point.</summary>
		static JsonObject BattleStartFarming(ApiRequest r, int dungeonId)
		{
			Account a = r.Account;
			Dungeon d;
			Stage stage = r.Data.FindStage(r.Int("stage_id"), out d);
			int floor = r.Int("floor");
			if (stage == null || d.dungeonId != dungeonId || Level(r.Data, dungeonId, stage) != floor || floor > FloorWon(a, dungeonId) + 1)
				throw new ApiError(ApiError.InvalidArgument);
			SpendPoint(r, a, dungeonId);
			a.Farming.BattleFloor = floor;
			a.BattleStage = stage.stageId;
			if (r.Server.Log != null)
				r.Server.Log((dungeonId == EquipmentDungeon ? "equipment" : "jewel") + " floor " + floor + " begun, points left " + Points(r, a, dungeonId));
			return StartReply(r.Data, a, stage, (floor + 1) / 2);
		}

		/// <summary>
		/// Ends the floor begun. A win pays exp and gold and an item (equipment or a jewel), and marks the floor won;
		/// a loss or give-up pays nothing (the point stays spent).
		/// </summary>
		static JsonObject BattleFinishFarming(ApiRequest r, int dungeonId)
		{
			Account a = r.Account;
			int floor = a.Farming.BattleFloor;
			if (floor == 0 || a.BattleStage != r.Int("stage_id") || r.Int("floor") != floor)
				throw new ApiError(ApiError.InvalidArgument);
			a.Farming.BattleFloor = 0;
			a.BattleStage = 0;
			int winner = ModeBattle.Winner(r);
			JsonObject reward = Reward(a, r, winner == ModeBattle.Win, 10 * floor, 0, 100 * floor);
			if (winner == ModeBattle.Win)
			{
				if (dungeonId == EquipmentDungeon)
				{
					a.Farming.EquipFloor = Math.Max(a.Farming.EquipFloor, floor);
					AccountEquipment e = EquipmentHandlers.AddEquipment(a, EquipmentRewards[(floor - 1) % EquipmentRewards.Length]);
					reward["equipment"] = new JsonArray { EquipmentHandlers.EquipmentJson(e) };
				}
				else
				{
					a.Farming.JewelFloor = Math.Max(a.Farming.JewelFloor, floor);
					AccountJewel j = EquipmentHandlers.AddJewel(a, JewelRewards[(floor - 1) % JewelRewards.Length]);
					reward["jewel"] = new JsonArray { EquipmentHandlers.JewelJson(j) };
				}
				a.StageStars[r.Int("stage_id")] = 1;
			}
			if (r.Server.Log != null)
				r.Server.Log((dungeonId == EquipmentDungeon ? "equipment" : "jewel") + " floor " + floor + ": winner " + winner);
			JsonObject o = new JsonObject();
			o["winner"] = winner;
			o["reward"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		// ---------------------------------------------------------------- battles

		/// <summary>The start's reply: the stage's waves (enemies at the given level), no drops.</summary>
		static JsonObject StartReply(GameData data, Account a, Stage s, int level)
		{
			JsonObject o = new JsonObject();
			o["battle_enemy"] = ModeBattle.Waves(s.stageId, data.StageWaves[s.stageId], level);
			o["battle_reward"] = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>A finish's reward: on a win the exp and gold given (the heroes still standing get the unit exp).</summary>
		static JsonObject Reward(Account a, ApiRequest r, bool won, int unitExp, int userExp, int gold)
		{
			JsonObject reward = new JsonObject();
			reward["user_exp"] = won ? userExp : 0;
			reward["unit_exp"] = won ? unitExp : 0;
			reward["user_gold"] = won ? gold : 0;
			reward["drop_gold"] = new JsonArray();
			if (won)
			{
				a.Exp += userExp;
				a.Gold += gold;
				JsonArray live = r.ReqData["unit_list_live"] as JsonArray;
				foreach (JsonNode n in live ?? new JsonArray())
				{
					AccountUnit u = a.FindUnit(Json.Long(n, 0));
					if (u != null)
						u.Exp += unitExp;
				}
			}
			return reward;
		}
	}

	/// <summary>A player's secret, equipment and jewel dungeon progress.</summary>
	public class AccountFarming
	{
		/// <summary>Until when the secret dungeon is open to the player (a normal win opens it); MinValue: never opened.</summary>
		public DateTime SecretOpenUntil = DateTime.MinValue;
		/// <summary>The stage the player opened in this opening (null while none), and how many the player opened.</summary>
		public SecretStage Opened;
		public int SecretOpenings;
		/// <summary>The highest level of the player's own stages won (0 while none).</summary>
		public int SecretLevelWon;
		/// <summary>Secret stages (the player's and friends') the player fought, and won.</summary>
		public readonly SortedSet<long> SecretAttended = new SortedSet<long>();
		public readonly SortedSet<long> SecretCleared = new SortedSet<long>();
		/// <summary>The secret stage of the battle begun.</summary>
		public SecretStage Battle;
		/// <summary>The highest floor won in the equipment and in the jewel dungeon, and the floor of the battle begun.</summary>
		public int EquipFloor, JewelFloor, BattleFloor;
		/// <summary>When the EF and JF points last refilled.</summary>
		public DateTime EfpUpdate = DateTime.UtcNow, JfpUpdate = DateTime.UtcNow;
	}

	/// <summary>A secret stage a player opened: its owner, level, stage and close time.</summary>
	public class SecretStage
	{
		public long Id;
		public long Owner;
		public int Level;
		public int StageId;
		public DateTime Close;
	}
}
