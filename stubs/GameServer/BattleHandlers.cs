// Stands in for the game's server: a normal stage's battle (friend pick, start with the stage's waves and
// the action-point cost, finish with stars, exp, gold and the next stage opened, a continue for crystals)
// and the world map's dungeons (AddData).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class BattleHandlers
	{
		const int Win = 1;
		const int MaxStar = 3;
		/// <summary>winner of a give-up's reply: TWReqBattleFinishNormal leaves the battle on it.</summary>
		const int GaveUp = 2;
		/// <summary>Crystals a continue costs, as the client's GeneralData.BattleContinueCost.</summary>
		public const int ContinueCost = 30;
		/// <summary>An enemy no starting party beats: stage 107, the first dungeon's last (after the beginner tutorials' six), holds it.</summary>
		public const int Ogre = 30004;
		public const int StrongStage = 107;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqBattleFriendSelect"] = BattleFriendSelect;
			s.Handlers["TWReqBattleStartNormal"] = BattleStartNormal;
			s.Handlers["TWReqBattleFinishNormal"] = BattleFinishNormal;
			s.Handlers["TWReqBattleContinue"] = BattleContinue;
		}

		/// <summary>
		/// The world map's dungeons: normal, hard and hell acts 1-7 (actIdx 1-7, 11-17, 21-27; the dungeon id is
		/// the act, and dungeon 1 is GameData's), three stages each (id act*100 + 1..3) whose last holds a boss,
		/// harder with the act, each stage's row showing its last enemy (boss icon); and one dungeon of each other kind the map shows.
		/// </summary>
		public static void AddData(GameData data)
		{
			Unit ogre = GameData.NewUnit(Ogre, "Ogre", Unit.PurposeType.MONSTER);
			ogre.hp = 900;
			ogre.attack = 70;
			ogre.defense = 30;
			ogre.speed = 12;
			ogre.rarity = 3;
			ogre.Tribe = 5;
			data.Units.Add(Ogre, ogre);
			for (int act = 2; act <= 27; act++)
			{
				if (act % 10 == 0 || act % 10 > 7)
					continue;
				Dungeon d = new Dungeon { dungeonId = act, category = Dungeon.DUNGEON_CATEGORY.NORMAL, actIdx = act, stages = new List<Stage>() };
				for (int index = 1; index <= 3; index++)
				{
					int stageId = act * 100 + index;
					int boss = index == 3 ? 30003 : 0;
					int[][] waves = new[] { new[] { 30001, 30002 }, boss != 0 ? new[] { 30002, boss } : new[] { 30002, 30002 } };
					Stage s = new Stage { stageId = stageId, stage_idx = act / 10 * 3 + index, category = d.category, NewStage = index == 1, adventure_point = 3, BossUnit = boss, rewardType = (int)TWGoodsType.Type.GOLD, rewardAmount = 100 * act, GAMEDATA_IDX = stageId, squadNum = waves.Length };
					d.stages.Add(s);
					data.StageWaves.Add(stageId, waves);
				}
				data.Dungeons.Add(act, d);
			}
			// The heroes' skills target as TargetingPattern's ids name them: the nearest enemy, a random
			// enemy, an enemy column; the heal (a recovery pattern) three of the own squad for 40 HP.
			data.Skills[20001].scopeId = 2000;
			data.Skills[20002].scopeId = 2011;
			data.Skills[20003].scopeId = 2002;
			data.Skills[20004].scopeId = 1013;
			data.Skills[20004].__n4bf5122f344554c53bde2ebb = (int)Pattern.PATTERN.XFIELD_HP_CHANGE;
			data.Skills[20004].effectValue = 40;
			// Speeds as the client's turn order counts them (about 100: a turn in some 34 frames).
			foreach (Unit u in data.Units.Values)
				u.speed *= 10;
			data.StageWaves[StrongStage] = new[] { new[] { Ogre } };
			// A stage's row shows the strongest enemy of its last wave (its boss, when it has one).
			foreach (Dungeon d in data.Dungeons.Values)
			{
				foreach (Stage s in d.stages)
				{
					int[] last = data.StageWaves[s.stageId][data.StageWaves[s.stageId].Length - 1];
					s.boss_icon_rsc = last[last.Length - 1];
				}
			}
			Dungeon.DUNGEON_CATEGORY[] kinds = { Dungeon.DUNGEON_CATEGORY.TOWER, Dungeon.DUNGEON_CATEGORY.PVP, Dungeon.DUNGEON_CATEGORY.SECRET, Dungeon.DUNGEON_CATEGORY.WORLD_BOSS, Dungeon.DUNGEON_CATEGORY.EQUIP, Dungeon.DUNGEON_CATEGORY.JEWEL };
			foreach (Dungeon.DUNGEON_CATEGORY kind in kinds)
			{
				int id = 900 + (int)kind;
				data.Dungeons.Add(id, new Dungeon { dungeonId = id, category = kind, actIdx = id, opened = true, stages = new List<Stage>() });
			}
		}

		/// <summary>The battle begun goes on after a loss: the continue's crystals are taken, free ones first.</summary>
		static JsonObject BattleContinue(ApiRequest r)
		{
			Account a = r.Account;
			if (a.BattleStage == 0 || r.Int("stage_id") != a.BattleStage)
				throw new ApiError(ApiError.InvalidArgument);
			if (a.CrystalFree + a.CrystalCash < ContinueCost)
				throw new ApiError(ApiError.NotEnoughGoods);
			int free = Math.Min(a.CrystalFree, ContinueCost);
			a.CrystalFree -= free;
			a.CrystalCash -= ContinueCost - free;
			if (r.Server.Log != null)
				r.Server.Log("battle " + a.BattleStage + ": continued for " + ContinueCost + " crystals, " + (a.CrystalFree + a.CrystalCash) + " left");
			JsonObject o = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>
		/// A dungeon of the map is open once every stage of the one before it in its difficulty is cleared; hard
		/// act 1 (11) opens with normal act 7, hell act 1 (21) with hard act 7 (17), as the client's map unlocks the
		/// hard and hell menus once act 7 and 17 are open. Act 1 and the other kinds are open.
		/// </summary>
		public static bool IsOpen(GameData data, Account a, Dungeon d)
		{
			int before = d.actIdx % 10 != 1 ? d.actIdx - 1 : d.actIdx - 4;
			Dungeon prev;
			if (d.category != Dungeon.DUNGEON_CATEGORY.NORMAL || !data.Dungeons.TryGetValue(before, out prev))
				return true;
			return d.actIdx % 10 == 1 ? IsOpen(data, a, prev) : prev.stages.TrueForAll(s => a.StageStars.ContainsKey(s.stageId));
		}

		/// <summary>The stage, if it is open for this account: the first of its open dungeon, or one after a cleared stage.</summary>
		static Stage OpenStage(ApiRequest r, Account a)
		{
			Dungeon d;
			Stage s = r.Data.FindStage(r.Int("stage_id"), out d);
			if (s == null || !IsOpen(r.Data, a, d))
				throw new ApiError(ApiError.InvalidArgument);
			int index = d.stages.IndexOf(s);
			if (index > 0 && !a.StageStars.ContainsKey(d.stages[index - 1].stageId))
				throw new ApiError(ApiError.InvalidArgument);
			return s;
		}

		/// <summary>The friend's hero the client picked; user 0 means no friend.</summary>
		static JsonObject BattleFriendSelect(ApiRequest r)
		{
			Account a = r.Account;
			OpenStage(r, a);
			long friendId = r.Long("friend_user_id");
			JsonObject o = new JsonObject();
			a.BattleFriend = 0;
			if (friendId != 0)
			{
				Account friend = a.Friends.Contains(friendId) ? r.Server.Accounts.Find(friendId) : null;
				AccountUnit unit = friend != null ? friend.FindUnit(r.Long("friend_unit_id")) : null;
				if (unit == null)
					throw new ApiError(ApiError.InvalidArgument);
				if (DateTime.UtcNow - friend.LastHelped < HelperCooldown)
					throw new ApiError(ApiError.InvalidArgument);
				a.BattleFriend = friendId;
				o["unit"] = unit.ToJson();
			}
			o["jewel_list"] = new JsonArray();
			o["equipment_list"] = new JsonArray();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>A friend's hero helps once in this time (the client's GeneralData.frd_reuse_term).</summary>
		static readonly TimeSpan HelperCooldown = TimeSpan.FromHours(12);

		/// <summary>Takes the stage's action points and gives its waves (positions 1-based); the gold the enemies
		/// drop is kept for the finish; the friend's hero picked before is lent now.</summary>
		static JsonObject BattleStartNormal(ApiRequest r)
		{
			Account a = r.Account;
			Stage s = OpenStage(r, a);
			a.SpendActionPoint(s.adventure_point, DateTime.UtcNow);
			Account friend = a.BattleFriend != 0 ? r.Server.Accounts.Find(a.BattleFriend) : null;
			if (friend != null)
				friend.LastHelped = DateTime.UtcNow;

			int[][] waves = r.Data.StageWaves[s.stageId];
			JsonArray enemy = new JsonArray();
			int enemies = 0;
			for (int w = 0; w < waves.Length; w++)
			{
				JsonArray states = new JsonArray();
				JsonArray infos = new JsonArray();
				for (int pos = 0; pos < waves[w].Length; pos++)
				{
					AccountUnit unit = new AccountUnit();
					unit.Id = s.stageId * 100 + (w + 1) * 10 + pos + 1;
					unit.RscId = waves[w][pos];
					unit.Exp = GameData.UnitLevelExp[Math.Min(s.stage_idx, GameData.UnitLevelExp.Length) - 1];
					states.Add(unit.ToJson());
					JsonObject info = new JsonObject();
					info["unit_id"] = unit.Id;
					info["size"] = 1;
					info["pos"] = pos + 1;
					info["bonus_num"] = 0;
					info["bonus_type"] = 0;
					infos.Add(info);
					enemies++;
				}
				JsonObject wave = new JsonObject();
				wave["wave_id"] = s.stageId * 10 + w + 1;
				wave["jewel_list"] = new JsonArray();
				wave["equipment_list"] = new JsonArray();
				wave["unit_state_list"] = states;
				wave["unit_info_list"] = infos;
				enemy.Add(wave);
			}

			a.BattleStage = s.stageId;
			a.BattleDropGold = 10 * enemies * s.stage_idx;
			JsonObject reward = new JsonObject();
			reward["drop_gold"] = new JsonArray { new JsonObject { ["qty"] = a.BattleDropGold } };

			JsonObject o = new JsonObject();
			o["battle_enemy"] = enemy;
			o["battle_reward"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Ends the battle begun on this stage. A win pays exp and gold, keeps the best stars
		/// (three less one per fallen hero) and opens the next stage; a loss or give-up pays nothing.</summary>
		static JsonObject BattleFinishNormal(ApiRequest r)
		{
			Account a = r.Account;
			Dungeon d;
			Stage s = r.Data.FindStage(r.Int("stage_id"), out d);
			if (s == null || a.BattleStage != s.stageId)
				throw new ApiError(ApiError.InvalidArgument);
			a.BattleStage = 0;

			bool gaveUp = r.Int("giveup") != 0;
			int winner = gaveUp ? GaveUp : r.Int("winner");
			bool won = winner == Win;
			JsonArray dead = r.ReqData["unit_list_dead"] as JsonArray;
			int star = won ? Math.Max(1, MaxStar - (dead != null ? dead.Count : 0)) : 0;
			int levelBefore = a.Level;

			JsonObject reward = new JsonObject();
			int userExp = won ? 10 * s.adventure_point : 0;
			int unitExp = won ? 15 * s.stage_idx : 0;
			int gold = won ? s.rewardAmount : 0;
			reward["user_exp"] = userExp;
			reward["unit_exp"] = unitExp;
			reward["user_gold"] = gold;
			reward["drop_gold"] = new JsonArray();
			if (won)
			{
				((JsonArray)reward["drop_gold"]).Add(new JsonObject { ["qty"] = a.BattleDropGold });
				a.Exp += userExp;
				a.Gold += gold + a.BattleDropGold;
				foreach (AccountUnit u in Fighters(a, r.ReqData["unit_list_live"] as JsonArray))
					u.Exp += unitExp;
				int best;
				a.StageStars.TryGetValue(s.stageId, out best);
				a.StageStars[s.stageId] = Math.Max(best, star);
			}
			a.BattleDropGold = 0;
			if (r.Server.Log != null)
				r.Server.Log("battle " + s.stageId + ": winner " + winner + ", star " + star + ", live " + (r.ReqData["unit_list_live"] ?? new JsonArray()).ToJsonString() + ", dead " + (dead ?? new JsonArray()).ToJsonString());

			JsonObject o = new JsonObject();
			o["winner"] = winner;
			o["star"] = star;
			o["master"] = new JsonArray();
			o["reward"] = reward;
			o["secret_stage_info"] = FarmingHandlers.NormalWin(r, a, won);
			o["level_up"] = a.Level > levelBefore ? 1 : 0;
			o["level"] = a.Level;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The account's heroes named in the list (ids, or objects with unit_id); party 1 when none is named.</summary>
		static List<AccountUnit> Fighters(Account a, JsonArray list)
		{
			List<AccountUnit> units = new List<AccountUnit>();
			if (list != null)
			{
				foreach (JsonNode n in list)
				{
					long id = n is JsonObject ? Json.Long((JsonObject)n, "unit_id", 0) : Json.Long(n, 0);
					AccountUnit u = a.FindUnit(id);
					if (u != null && !units.Contains(u))
						units.Add(u);
				}
			}
			if (units.Count == 0)
			{
				foreach (long id in a.Parties[1])
				{
					AccountUnit u = a.FindUnit(id);
					if (u != null)
						units.Add(u);
				}
			}
			return units;
		}
	}
}
