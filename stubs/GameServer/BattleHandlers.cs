// Stands in for the game's server: a normal stage's battle (friend pick, start with the stage's waves and
// the action-point cost, finish with stars, exp, gold and the next stage opened).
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

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqBattleFriendSelect"] = BattleFriendSelect;
			s.Handlers["TWReqBattleStartNormal"] = BattleStartNormal;
			s.Handlers["TWReqBattleFinishNormal"] = BattleFinishNormal;
		}

		/// <summary>The stage, if it is open for this account: the first of its dungeon, or one after a cleared stage.</summary>
		static Stage OpenStage(ApiRequest r, Account a)
		{
			Dungeon d;
			Stage s = r.Data.FindStage(r.Int("stage_id"), out d);
			if (s == null)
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
				a.BattleFriend = friendId;
				o["unit"] = unit.ToJson();
			}
			o["jewel_list"] = new JsonArray();
			o["equipment_list"] = new JsonArray();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Takes the stage's action points and gives its waves; the gold the enemies drop is kept for the finish.</summary>
		static JsonObject BattleStartNormal(ApiRequest r)
		{
			Account a = r.Account;
			Stage s = OpenStage(r, a);
			a.SpendActionPoint(s.adventure_point, DateTime.UtcNow);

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
					info["pos"] = pos;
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

			int winner = r.Int("winner");
			bool won = winner == Win && r.Int("giveup") == 0;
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

			JsonObject o = new JsonObject();
			o["winner"] = winner;
			o["star"] = star;
			o["master"] = new JsonArray();
			o["reward"] = reward;
			o["secret_stage_info"] = new JsonObject { ["open"] = 0 };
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
