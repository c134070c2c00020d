// Stands in for the game's server: what the tower, the arena and the boss raid's battles share. The enemy waves of a
// start reply as CommonPacket.ParseWaveList reads them (positions 1-based), and the finish's winner and heroes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class ModeBattle
	{
		public const int Win = 1;
		/// <summary>winner of a give-up's reply, as BattleHandlers answers it.</summary>
		public const int GaveUp = 2;

		/// <summary>One wave a list of units: ids from the battle's base id, each unit with the exp of the given level.</summary>
		public static JsonArray Waves(long baseId, int[][] waves, int level)
		{
			List<AccountUnit[]> units = new List<AccountUnit[]>();
			for (int w = 0; w < waves.Length; w++)
			{
				AccountUnit[] wave = new AccountUnit[waves[w].Length];
				for (int pos = 0; pos < wave.Length; pos++)
					wave[pos] = new AccountUnit { Id = baseId * 100 + (w + 1) * 10 + pos + 1, RscId = waves[w][pos], Exp = GameData.UnitLevelExp[Math.Min(level, GameData.UnitLevelExp.Length) - 1] };
				units.Add(wave);
			}
			return Waves(baseId, units);
		}

		/// <summary>Waves of units as they are (an opponent's heroes keep their ids and exp).</summary>
		public static JsonArray Waves(long baseId, List<AccountUnit[]> waves)
		{
			JsonArray enemy = new JsonArray();
			for (int w = 0; w < waves.Count; w++)
			{
				JsonArray states = new JsonArray();
				JsonArray infos = new JsonArray();
				for (int pos = 0; pos < waves[w].Length; pos++)
				{
					AccountUnit unit = waves[w][pos];
					if (unit == null)
						continue;
					states.Add(unit.ToJson());
					infos.Add(new JsonObject { ["unit_id"] = unit.Id, ["size"] = 1, ["pos"] = pos + 1, ["bonus_num"] = 0, ["bonus_type"] = 0 });
				}
				JsonObject wave = new JsonObject();
				wave["wave_id"] = baseId * 10 + w + 1;
				wave["jewel_list"] = new JsonArray();
				wave["equipment_list"] = new JsonArray();
				wave["unit_state_list"] = states;
				wave["unit_info_list"] = infos;
				enemy.Add(wave);
			}
			return enemy;
		}

		/// <summary>The finish's winner: 2 for a give-up, else the one the client reports.</summary>
		public static int Winner(ApiRequest r)
		{
			return r.Int("giveup") != 0 ? GaveUp : r.Int("winner");
		}

		/// <summary>The account's heroes that fought (unit_list_live and unit_list_dead), each once.</summary>
		public static List<AccountUnit> Fighters(Account a, JsonObject reqData)
		{
			List<AccountUnit> units = new List<AccountUnit>();
			foreach (string list in new[] { "unit_list_live", "unit_list_dead" })
			{
				JsonArray ids = reqData[list] as JsonArray;
				if (ids == null)
					continue;
				foreach (JsonNode n in ids)
				{
					AccountUnit u = a.FindUnit(n is JsonObject ? Json.Long((JsonObject)n, "unit_id", 0) : Json.Long(n, 0));
					if (u != null && !units.Contains(u))
						units.Add(u);
				}
			}
			return units;
		}

		/// <summary>A win's exp for the account and for each hero that fought.</summary>
		public static void GiveExp(Account a, JsonObject reqData, int userExp, int unitExp)
		{
			a.Exp += userExp;
			foreach (AccountUnit u in Fighters(a, reqData))
				u.Exp += unitExp;
		}
	}
}
