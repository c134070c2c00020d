// Stands in for the game's server: the boss raid (world boss). Five raids, each a boss of the game data's
// BossRaidProtocol and a stage of the world map's world boss dungeon; raid 1 to 5 are open Monday to Friday, any
// raid on Saturday, none on Sunday, by the day of the stand-in's clock (GameServer.UtcNow in this machine's time
// zone, as the client reads its weekday). Three tries a day. A raid's score is the damage dealt to its enemies;
// the week's score, the sum of each raid's best, ranks the player in the league beside three rivals. The ranking
// reward of the week before is taken once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	/// <summary>One account's raids: each raid's best score by week start, the tries of the day, the raid of the
	/// battle begun, the week whose ranking reward was taken.</summary>
	public class AccountBoss
	{
		public readonly SortedDictionary<DateTime, SortedDictionary<int, int>> Best = new SortedDictionary<DateTime, SortedDictionary<int, int>>();
		public DateTime TryDay;
		public int Tries;
		public int BattleRaid;
		public DateTime RewardWeek;

		/// <summary>The week's score: the sum of each raid's best.</summary>
		public int Score(DateTime week)
		{
			SortedDictionary<int, int> best;
			return Best.TryGetValue(week, out best) ? best.Values.Sum() : 0;
		}
	}

	public static class BossHandlers
	{
		public const int Raids = 5;
		public const int MaxTries = 3;
		/// <summary>The world map's world boss dungeon (one dungeon of each kind, id 900 + kind): stage 90400 + raid.</summary>
		public const int BossDungeon = 900 + (int)Dungeon.DUNGEON_CATEGORY.WORLD_BOSS;
		/// <summary>The raids' bosses: unit rsc ids 30011-30015.</summary>
		public const int FirstBoss = 30011;
		static readonly string[] BossNames = { "Fire Drake", "Ice Golem", "Storm Harpy", "Stone Titan", "Shadow Lich" };
		/// <summary>The league's rivals' week scores (ArenaHandlers' rivals).</summary>
		static readonly int[] RivalScores = { 900, 450, 200 };

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqBossUserState"] = BossUserState;
			s.Handlers["TWReqBossUserStateNoti"] = r => RankUser(r);
			s.Handlers["TWReqBossMatchBossList"] = BossMatchBossList;
			s.Handlers["TWReqBossRankStateTop"] = r => RankList(r, "boss_rank_info_top", Ranking(r.Server));
			s.Handlers["TWReqBossRankStateFriend"] = r => RankList(r, "boss_rank_info_friend", Ranking(r.Server).Where(e => e.Id == r.Account.UserId || r.Account.Friends.Contains(e.Id)));
			s.Handlers["TWReqRankRewardBoss"] = RankRewardBoss;
			s.Handlers["TWReqBattleStartBoss"] = BattleStartBoss;
			s.Handlers["TWReqBattleFinishBoss"] = BattleFinishBoss;
		}

		/// <summary>The bosses (one wave: the boss and two orcs), the raid table and the dungeon's stages.</summary>
		public static void AddData(GameData data, WtRSC rsc)
		{
			BossRaidProtocol raids = new BossRaidProtocol();
			raids.__n4bf5122f344554c53bde2ebb = new List<BossRaid>();
			Dungeon dungeon = data.Dungeons[BossDungeon];
			for (int raid = 1; raid <= Raids; raid++)
			{
				int boss = FirstBoss + raid - 1;
				Unit u = GameData.NewUnit(boss, BossNames[raid - 1], Unit.PurposeType.MONSTER);
				u.hp = 300;
				u.attack = 16;
				u.defense = 6;
				u.speed = 80;
				u.rarity = 4;
				u.Tribe = 5;
				data.Units.Add(boss, u);
				raids.__n4bf5122f344554c53bde2ebb.Add(new BossRaid { __n4bf5122f344554c53bde2ebb = raid, __ndbc1b4c900ffe48d575b5da5 = boss });
				int stageId = BossDungeon * 100 + raid;
				dungeon.stages.Add(new Stage { stageId = stageId, currentBossId = stageId, spotUid = boss, BossUnit = boss, boss_icon_rsc = boss, stage_idx = raid, category = dungeon.category, GAMEDATA_IDX = stageId, squadNum = 1 });
				data.StageWaves.Add(stageId, new[] { new[] { 30002, boss, 30002 } });
			}
			rsc.Protocols.Add(raids);
		}

		/// <summary>The stand-in's day in this machine's time zone.</summary>
		public static DateTime LocalDay(GameServer server)
		{
			return TimeZoneInfo.ConvertTimeFromUtc(server.UtcNow, TimeZoneInfo.Local).Date;
		}

		/// <summary>Whole days from this machine's day to the next named weekday (0 = today): the TW_SERVER_DAY setting.</summary>
		public static int DaysUntil(DayOfWeek day)
		{
			return ((int)day - (int)DateTime.Now.DayOfWeek + 7) % 7;
		}

		/// <summary>Raids 1-5 Monday to Friday, any on Saturday, none on Sunday.</summary>
		public static bool IsOpenToday(GameServer server, int raid)
		{
			DayOfWeek day = LocalDay(server).DayOfWeek;
			return raid >= 1 && raid <= Raids && (day == DayOfWeek.Saturday || (int)day == raid);
		}

		static int TriesToday(GameServer server, Account a)
		{
			if (a.Boss.TryDay != LocalDay(server))
			{
				a.Boss.TryDay = LocalDay(server);
				a.Boss.Tries = 0;
			}
			return a.Boss.Tries;
		}

		class Entry
		{
			public long Id;
			public string Name;
			public int Exp;
			public int Score;
		}

		static List<Entry> Ranking(GameServer server, DateTime week)
		{
			List<Entry> all = new List<Entry>();
			for (int i = 0; i < ArenaHandlers.Rivals.Length; i++)
			{
				ArenaHandlers.Rival rival = ArenaHandlers.Rivals[i];
				all.Add(new Entry { Id = rival.Id, Name = rival.Name, Exp = GameData.UserLevelExp[rival.Level - 1], Score = RivalScores[i] });
			}
			foreach (Account a in server.Accounts.All)
			{
				if (a.Boss.Score(week) > 0)
					all.Add(new Entry { Id = a.UserId, Name = a.Nickname, Exp = a.Exp, Score = a.Boss.Score(week) });
			}
			return all.OrderByDescending(e => e.Score).ThenBy(e => e.Id).ToList();
		}

		static List<Entry> Ranking(GameServer server)
		{
			return Ranking(server, ArenaHandlers.WeekStart(server.UtcNow));
		}

		/// <summary>A rank's group: 1 for the first three, 2 up to ten, else 3; 0 unranked.</summary>
		static int Group(int rank)
		{
			return rank == 0 ? 0 : rank <= 3 ? 1 : rank <= 10 ? 2 : 3;
		}

		static JsonObject RankInfo(Entry e, int rank, int count)
		{
			JsonObject o = new JsonObject();
			o["rank"] = rank;
			o["rate"] = rank == 0 ? 0 : 100 * rank / count;
			o["score"] = e != null ? e.Score : 0;
			o["group"] = Group(rank);
			if (e != null)
			{
				o["user_id"] = e.Id;
				o["nickname"] = e.Name;
				o["platform_uid"] = ArenaHandlers.PlatformUid(e.Id);
				o["experience"] = e.Exp;
			}
			return o;
		}

		static JsonObject RankList(ApiRequest r, string name, IEnumerable<Entry> entries)
		{
			List<Entry> ranking = Ranking(r.Server);
			JsonArray list = new JsonArray();
			foreach (Entry e in entries)
				list.Add(RankInfo(e, ranking.IndexOf(e) + 1, ranking.Count));
			JsonObject o = new JsonObject();
			o[name] = list;
			return o;
		}

		/// <summary>The player's rank this week (rank 0 before a raid is fought).</summary>
		static JsonObject RankUser(ApiRequest r)
		{
			List<Entry> ranking = Ranking(r.Server);
			Entry me = ranking.Find(e => e.Id == r.Account.UserId);
			JsonObject o = new JsonObject();
			o["rank_user_info"] = RankInfo(me, ranking.IndexOf(me) + 1, ranking.Count);
			return o;
		}

		/// <summary>The league times (as TWReqAccountTimeInfo's boss fields), whether last week's ranking reward
		/// waits, the player's rank and the tries used today.</summary>
		static JsonObject BossUserState(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject league = ArenaHandlers.AccountTimeInfo(r.Server);
			JsonObject o = RankUser(r);
			o["refresh_remain_time"] = league["refresh_remain_time_boss"].DeepClone();
			o["refresh_block_time"] = league["refresh_block_time_boss"].DeepClone();
			o["league_start_time"] = league["league_start_time_boss"].DeepClone();
			o["account_finish_time"] = league["account_finish_time_boss"].DeepClone();
			o["rank_reward_rsc_id"] = LastWeekRank(r) > 0 && a.Boss.RewardWeek != ArenaHandlers.WeekStart(r.Server.UtcNow) ? 1 : 0;
			o["try_count"] = TriesToday(r.Server, a);
			return o;
		}

		/// <summary>The player's rank in last week's ranking, 0 when unranked.</summary>
		static int LastWeekRank(ApiRequest r)
		{
			List<Entry> ranking = Ranking(r.Server, ArenaHandlers.WeekStart(r.Server.UtcNow).AddDays(-7));
			return ranking.FindIndex(e => e.Id == r.Account.UserId) + 1;
		}

		/// <summary>Each raid's state (1 while open today) and the player's best score on it this week.</summary>
		static JsonObject BossMatchBossList(ApiRequest r)
		{
			Account a = r.Account;
			SortedDictionary<int, int> best;
			a.Boss.Best.TryGetValue(ArenaHandlers.WeekStart(r.Server.UtcNow), out best);
			JsonObject states = new JsonObject();
			for (int raid = 1; raid <= Raids; raid++)
			{
				int score = 0;
				if (best != null)
					best.TryGetValue(raid, out score);
				states[raid.ToString()] = new JsonObject { ["index"] = raid, ["state"] = IsOpenToday(r.Server, raid) ? 1 : 0, ["high_score"] = score };
			}
			JsonObject o = new JsonObject();
			o["try_count"] = TriesToday(r.Server, a);
			o["boss_state"] = states;
			return o;
		}

		/// <summary>Last week's ranking reward, once: crystals by the group of last week's rank.</summary>
		static JsonObject RankRewardBoss(ApiRequest r)
		{
			Account a = r.Account;
			int rank = LastWeekRank(r);
			DateTime week = ArenaHandlers.WeekStart(r.Server.UtcNow);
			if (rank == 0 || a.Boss.RewardWeek == week)
				throw new ApiError(ApiError.InvalidArgument);
			a.Boss.RewardWeek = week;
			int crystals = 40 - 10 * Group(rank);
			a.CrystalFree += crystals;
			if (r.Server.Log != null)
				r.Server.Log("boss raid: last week's rank " + rank + ", reward " + crystals + " crystals");
			JsonObject o = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			o["rank_reward_type"] = (int)TWGoodsType.Type.CRYSTAL;
			o["rank_reward_quantity"] = crystals;
			o["rank_group"] = Group(rank);
			o["rank_reward_bonus"] = new JsonArray();
			return o;
		}

		/// <summary>Today's raid while the week's league runs, for one of the day's tries.</summary>
		static JsonObject BattleStartBoss(ApiRequest r)
		{
			Account a = r.Account;
			int raid = r.Int("boss_index");
			int stageId = BossDungeon * 100 + raid;
			if (r.Int("stage_id") != stageId || !IsOpenToday(r.Server, raid))
				throw new ApiError(ApiError.InvalidArgument);
			if (TriesToday(r.Server, a) >= MaxTries)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.Boss.Tries++;
			a.Boss.BattleRaid = raid;
			JsonObject o = new JsonObject();
			o["battle_enemy"] = ModeBattle.Waves(stageId, r.Data.StageWaves[stageId], 1);
			o["battle_reward"] = new JsonObject();
			return o;
		}

		/// <summary>Ends the raid begun: its score (no more than its enemies' health) is kept when it is the raid's
		/// best this week; a win pays gold.</summary>
		static JsonObject BattleFinishBoss(ApiRequest r)
		{
			Account a = r.Account;
			int raid = a.Boss.BattleRaid;
			int stageId = BossDungeon * 100 + raid;
			if (raid == 0 || r.Int("stage_id") != stageId)
				throw new ApiError(ApiError.InvalidArgument);
			a.Boss.BattleRaid = 0;
			int health = r.Data.StageWaves[stageId].SelectMany(w => w).Sum(id => r.Data.Units[id].hp);
			int score = r.Int("giveup") != 0 ? 0 : Math.Max(0, Math.Min(r.Int("score"), health));
			DateTime week = ArenaHandlers.WeekStart(r.Server.UtcNow);
			SortedDictionary<int, int> best;
			if (!a.Boss.Best.TryGetValue(week, out best))
				a.Boss.Best[week] = best = new SortedDictionary<int, int>();
			int before;
			best.TryGetValue(raid, out before);
			best[raid] = Math.Max(before, score);
			bool won = ModeBattle.Winner(r) == ModeBattle.Win;
			int gold = won ? 300 * raid : 0;
			a.Gold += gold;
			if (r.Server.Log != null)
				r.Server.Log("boss raid " + raid + ": winner " + ModeBattle.Winner(r) + ", score " + score + ", week score " + a.Boss.Score(week));
			JsonObject reward = new JsonObject();
			reward["drop_gold"] = won ? new JsonArray { new JsonObject { ["qty"] = gold } } : new JsonArray();
			JsonObject o = new JsonObject();
			o["reward"] = reward;
			o["winner"] = ModeBattle.Winner(r);
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
