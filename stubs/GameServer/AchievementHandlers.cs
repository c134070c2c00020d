// Stands in for the game's server: the achievements. The account counts the actions the client reports for each row
// of the game data (TWReqAchievementAction, up to the row's amount), gives a finished row's reward once
// (TWReqAchievementReward: its points and its bonus goods), and lists its progress (TWReqAchievementState).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class AchievementHandlers
	{
		public static void Register(GameServer s)
		{
			s.Handlers["TWReqAchievementState"] = r => State(r.Account, r.Data);
			s.Handlers["TWReqAchievementAction"] = Action;
			s.Handlers["TWReqAchievementReward"] = Reward;
		}

		/// <summary>The account's points and its progress on every row, as TWReqAchievementState reads them.</summary>
		public static JsonObject State(Account a, GameData data)
		{
			StartPeriod(a, data);
			JsonArray list = new JsonArray();
			foreach (int id in data.Achievements.Keys)
			{
				JsonObject p = Progress(a, id);
				p["rewarded"] = a.AchievementsRewarded.Contains(id) ? 1 : 0;
				p["lock_state"] = 0;
				list.Add(p);
			}
			JsonObject o = new JsonObject();
			o["achievement_point"] = a.AchievementPoint;
			o["achievement_progress"] = list;
			return o;
		}

		static int Count(Account a, int id)
		{
			int count;
			a.AchievementCounts.TryGetValue(id, out count);
			return count;
		}

		static JsonObject Progress(Account a, int id)
		{
			JsonObject o = new JsonObject();
			o["achievement_rsc_id"] = id;
			o["action_count"] = Count(a, id);
			return o;
		}

		/// <summary>Daily rows start over on each UTC day, weekly rows on each Monday.</summary>
		static void StartPeriod(Account a, GameData data)
		{
			DateTime today = DateTime.UtcNow.Date;
			if (a.AchievementDay == today)
				return;
			bool newWeek = WeekStart(today) != WeekStart(a.AchievementDay);
			foreach (KeyValuePair<int, Achievement> row in data.Achievements)
			{
				if (row.Value.Category == Achievement.CATEGORY.DAY || (newWeek && row.Value.Category == Achievement.CATEGORY.WEEK))
				{
					a.AchievementCounts.Remove(row.Key);
					a.AchievementsRewarded.Remove(row.Key);
				}
			}
			a.AchievementDay = today;
		}

		static DateTime WeekStart(DateTime day)
		{
			return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
		}

		/// <summary>Adds each reported count (achievement_action_list) to its row, up to the row's amount; a row whose
		/// reward was taken counts no more. A row not in the game data refuses the whole report.</summary>
		static JsonObject Action(ApiRequest r)
		{
			Account a = r.Account;
			StartPeriod(a, r.Data);
			JsonArray actions = r.ReqData["achievement_action_list"] as JsonArray;
			if (actions == null)
				throw new ApiError(ApiError.InvalidArgument);
			List<KeyValuePair<int, int>> counted = new List<KeyValuePair<int, int>>();
			foreach (JsonNode n in actions)
			{
				JsonObject action = n as JsonObject;
				int id = action != null ? (int)Json.Long(action, "achievement_rsc_id", 0) : 0;
				int count = action != null ? (int)Json.Long(action, "action_count", 0) : 0;
				if (!r.Data.Achievements.ContainsKey(id) || count < 0)
					throw new ApiError(ApiError.InvalidArgument);
				counted.Add(new KeyValuePair<int, int>(id, count));
			}
			JsonArray states = new JsonArray();
			foreach (KeyValuePair<int, int> c in counted)
			{
				if (!a.AchievementsRewarded.Contains(c.Key))
					a.AchievementCounts[c.Key] = Math.Min(Count(a, c.Key) + c.Value, r.Data.Achievements[c.Key].AmountToFinish);
				states.Add(Progress(a, c.Key));
			}
			JsonObject state = new JsonObject();
			state["achievement_state"] = states;
			JsonObject o = new JsonObject();
			o["achievement_state_list"] = new JsonArray(state);
			return o;
		}

		/// <summary>Gives a finished row's reward once: its gems as achievement points and its bonus goods. An unknown,
		/// unfinished or already rewarded row is refused.</summary>
		static JsonObject Reward(ApiRequest r)
		{
			Account a = r.Account;
			StartPeriod(a, r.Data);
			int id = r.Int("achievement_rsc_id", 0);
			Achievement row;
			if (!r.Data.Achievements.TryGetValue(id, out row) || Count(a, id) < row.AmountToFinish || a.AchievementsRewarded.Contains(id))
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject reward = new JsonObject();
			switch ((TWGoodsType.Type)row.bonus_type)
			{
			case TWGoodsType.Type.GOLD:
				a.Gold += row.bonus_amount;
				reward["reward_gold"] = row.bonus_amount;
				break;
			case TWGoodsType.Type.CRYSTAL:
				a.CrystalFree += row.bonus_amount;
				reward["reward_crystal"] = row.bonus_amount;
				break;
			default:
				throw new ApiError(ApiError.InvalidArgument);
			}
			a.AchievementsRewarded.Add(id);
			a.AchievementPoint += row.gems;
			reward["reward_point"] = row.gems;

			JsonObject now = new JsonObject();
			now["achievement_rsc_id"] = id;
			now["rewarded"] = 1;
			JsonObject o = new JsonObject();
			o["achievement_now"] = new JsonArray(now);
			// No row follows another in this game data.
			o["achievement_next"] = new JsonObject();
			o["achievement_reward"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
