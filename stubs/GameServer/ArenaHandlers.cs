// Stands in for the game's server: the arena (PvP) and the league weeks the arena and the boss raid share. A week
// runs from Monday 00:00 UTC on the stand-in's clock (GameServer.UtcNow); its last hour settles the ranking. The
// arena's opponents are three rivals of the league (their parties fixed here) and the other players who set a
// defence party; a fight costs a battle point; a win adds score and honor points, a loss takes some score; a
// fight against a player goes into that player's defence log. The league's ranking reward is taken once a week.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	/// <summary>One attack on a player's defence, as the defence log shows it.</summary>
	public class ArenaLogEntry
	{
		public long EnemyId;
		public string EnemyName;
		public int EnemyLevel;
		public int[] EnemyUnits;
		/// <summary>winner_battle: 1 the defence won, 2 it lost, 3 a draw.</summary>
		public int Winner;
		public DateTime Time;
	}

	/// <summary>One account's arena: its score (0 until its first fight), its opponents' results this list, its
	/// defence log, the opponent of the fight begun, the week whose ranking reward was taken.</summary>
	public class AccountArena
	{
		public int Score;
		public readonly SortedDictionary<long, int> Results = new SortedDictionary<long, int>();
		public readonly List<ArenaLogEntry> Log = new List<ArenaLogEntry>();
		public long BattleEnemy;
		public DateTime RewardWeek;
	}

	public static class ArenaHandlers
	{
		/// <summary>Score a player starts the league with; a win adds WinScore, a loss takes LossScore.</summary>
		public const int StartScore = 1000;
		public const int WinScore = 30;
		public const int LossScore = 15;
		public const int WinHonor = 20;
		public const int LossHonor = 5;
		/// <summary>The defence party (PartySet's first arena party, party id 8).</summary>
		public const int DefenceParty = 8;
		/// <summary>The party the player attacks with (PartySet's arena party, party id 3).</summary>
		public const int AttackParty = 3;
		/// <summary>The world map's arena dungeon (one dungeon of each kind, id 900 + kind) and its one stage.</summary>
		public const int ArenaDungeon = 900 + (int)Dungeon.DUNGEON_CATEGORY.PVP;
		public const int ArenaStage = ArenaDungeon * 100 + 1;
		/// <summary>The settling at the end of a week.</summary>
		const int BlockSeconds = 3600;

		/// <summary>The league's rivals: id, name, level, score and party (unit rsc ids, all at level 1).</summary>
		public class Rival
		{
			public long Id;
			public string Name;
			public int Level;
			public int Score;
			public int[] Party;
		}

		/// <summary>The platform uid the client asks profiles for: none for players (guests), and a rival's one
		/// above 90,000,000,000, which the client takes for a player with no profile to ask for.</summary>
		public static long PlatformUid(long id)
		{
			return Array.Exists(Rivals, x => x.Id == id) ? 90000000000L + id : 0;
		}

		public static readonly Rival[] Rivals =
		{
			new Rival { Id = 900001, Name = "Garo", Level = 12, Score = 1150, Party = new[] { 30001, 30001 } },
			new Rival { Id = 900002, Name = "Mira", Level = 14, Score = 1080, Party = new[] { 30001, 30002 } },
			new Rival { Id = 900003, Name = "Dusk", Level = 18, Score = 1300, Party = new[] { 30002, 30003, 30002 } },
		};

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqAccountTimeInfo"] = r => AccountTimeInfo(r.Server);
			s.Handlers["TWReqPVPUserState"] = PVPUserState;
			s.Handlers["TWReqPVPUserStateNoti"] = PVPUserState;
			s.Handlers["TWReqPVPRankStateTop"] = r => RankList(r, "pvp_rank_info_top", Ranking(r.Server).Take(50));
			s.Handlers["TWReqPVPRankStateFriend"] = r => RankList(r, "pvp_rank_info_friend", Ranking(r.Server).Where(e => e.Id == r.Account.UserId || r.Account.Friends.Contains(e.Id)));
			s.Handlers["TWReqPVPMatchUserList"] = PVPMatchUserList;
			s.Handlers["TWReqPVPMatchLogList"] = PVPMatchLogList;
			s.Handlers["TWReqRankRewardPVP"] = RankRewardPVP;
			s.Handlers["TWReqBattleStartPVP"] = BattleStartPVP;
			s.Handlers["TWReqBattleFinishPVP"] = BattleFinishPVP;
		}

		/// <summary>The arena dungeon's one stage: a fight costs one battle point.</summary>
		public static void AddData(GameData data)
		{
			Dungeon arena = data.Dungeons[ArenaDungeon];
			arena.stages.Add(new Stage { stageId = ArenaStage, stage_idx = 1, category = arena.category, adventure_point = 1, GAMEDATA_IDX = ArenaStage, squadNum = 1 });
		}

		public static DateTime WeekStart(DateTime utc)
		{
			return utc.Date.AddDays(-(((int)utc.DayOfWeek + 6) % 7));
		}

		/// <summary>The league times as the client reads them: the seconds left in the week (refresh_remain_time),
		/// the unix times the settling begins (refresh_block_time) and the week began (league_start_time); the
		/// arena's account_finish_time is the seconds until the settling (RankData, TWReqAccountTimeInfo), the boss
		/// raid's the unix time of it (BossRaidInfo).</summary>
		public static JsonObject AccountTimeInfo(GameServer server)
		{
			DateTime now = server.UtcNow;
			DateTime start = WeekStart(now);
			DateTime block = start.AddDays(7).AddSeconds(-BlockSeconds);
			JsonObject o = new JsonObject();
			foreach (string kind in new[] { "pvp", "boss" })
			{
				o["refresh_remain_time_" + kind] = (int)(start.AddDays(7) - now).TotalSeconds;
				o["refresh_block_time_" + kind] = Unix(block);
				o["league_start_time_" + kind] = Unix(start);
			}
			o["account_finish_time_pvp"] = Math.Max(0, (int)(block - now).TotalSeconds);
			o["account_finish_time_boss"] = Unix(block);
			return o;
		}

		public static long Unix(DateTime utc)
		{
			return new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeSeconds();
		}

		/// <summary>One entry of the league: a player who fought this week, or a rival.</summary>
		class Entry
		{
			public long Id;
			public string Name;
			public int Exp;
			public int Score;
			public int[] Party;
			public Account Account;
		}

		static IEnumerable<Entry> Ranking(GameServer server)
		{
			List<Entry> all = new List<Entry>();
			foreach (Rival rival in Rivals)
				all.Add(new Entry { Id = rival.Id, Name = rival.Name, Exp = GameData.UserLevelExp[rival.Level - 1], Score = rival.Score, Party = rival.Party });
			foreach (Account a in server.Accounts.All)
			{
				if (a.Arena.Score > 0)
					all.Add(new Entry { Id = a.UserId, Name = a.Nickname, Exp = a.Exp, Score = a.Arena.Score, Account = a });
			}
			return all.OrderByDescending(e => e.Score).ThenBy(e => e.Id);
		}

		static int Group(int score)
		{
			return score <= 0 ? 0 : Math.Min(16, 1 + Math.Max(0, score - StartScore) / 100);
		}

		static JsonObject RankInfo(Entry e, int rank)
		{
			JsonObject o = new JsonObject();
			o["rank"] = rank;
			o["user_id"] = e.Id;
			o["group"] = Group(e.Score);
			o["score"] = e.Score;
			o["nickname"] = e.Name;
			o["platform_uid"] = PlatformUid(e.Id);
			o["experience"] = e.Exp;
			return o;
		}

		static JsonObject RankList(ApiRequest r, string name, IEnumerable<Entry> entries)
		{
			List<Entry> ranking = Ranking(r.Server).ToList();
			JsonArray list = new JsonArray();
			foreach (Entry e in entries)
				list.Add(RankInfo(e, ranking.FindIndex(x => x.Id == e.Id) + 1));
			JsonObject o = new JsonObject();
			o[name] = list;
			return o;
		}

		/// <summary>The player's rank, group and score (rank 0 before the first fight).</summary>
		static JsonObject PVPUserState(ApiRequest r)
		{
			Account a = r.Account;
			List<Entry> ranking = Ranking(r.Server).ToList();
			JsonObject rank = new JsonObject();
			rank["rank"] = ranking.FindIndex(x => x.Id == a.UserId) + 1;
			rank["group"] = Group(a.Arena.Score);
			rank["score"] = a.Arena.Score;
			JsonObject o = new JsonObject();
			o["rank_user_info"] = rank;
			return o;
		}

		/// <summary>The defence party of a player: its heroes, as units of the account.</summary>
		static List<AccountUnit> Defence(Account a)
		{
			long[] party;
			List<AccountUnit> units = new List<AccountUnit>();
			if (a.Parties.TryGetValue(DefenceParty, out party))
			{
				foreach (long id in party)
				{
					AccountUnit u = a.FindUnit(id);
					if (u != null)
						units.Add(u);
				}
			}
			return units;
		}

		/// <summary>The opponents: the rivals and each other player with a defence party.</summary>
		static List<Entry> Opponents(ApiRequest r)
		{
			List<Entry> list = new List<Entry>();
			foreach (Rival rival in Rivals)
				list.Add(new Entry { Id = rival.Id, Name = rival.Name, Exp = GameData.UserLevelExp[rival.Level - 1], Score = rival.Score, Party = rival.Party });
			foreach (Account a in r.Server.Accounts.All)
			{
				if (a.UserId != r.Account.UserId && Defence(a).Count > 0)
					list.Add(new Entry { Id = a.UserId, Name = a.Nickname, Exp = a.Exp, Score = Math.Max(a.Arena.Score, StartScore), Account = a, Party = Defence(a).Select(u => u.RscId).ToArray() });
			}
			return list;
		}

		/// <summary>The opponents with their parties and this list's result against each; refresh_type 1 asks for a
		/// new list, which clears the results.</summary>
		static JsonObject PVPMatchUserList(ApiRequest r)
		{
			Account a = r.Account;
			if (r.Int("refresh_type") == 1)
				a.Arena.Results.Clear();
			List<Entry> ranking = Ranking(r.Server).ToList();
			JsonArray details = new JsonArray();
			JsonArray states = new JsonArray();
			foreach (Entry e in Opponents(r))
			{
				JsonArray party = new JsonArray();
				foreach (int rsc in e.Party)
					party.Add(new JsonObject { ["unit_rsc_id"] = rsc, ["unit_quality"] = 0 });
				details.Add(new JsonObject { ["user_info"] = RankInfo(e, ranking.FindIndex(x => x.Id == e.Id) + 1), ["party_info"] = party });
				int result;
				a.Arena.Results.TryGetValue(e.Id, out result);
				states.Add(new JsonObject { ["state"] = result });
			}
			JsonObject o = new JsonObject();
			o["refresh_time"] = GameServer.DateText(WeekStart(r.Server.UtcNow).AddDays(7));
			o["user_goods_state"] = a.GoodsJson();
			o["match_user_detail_list"] = details;
			o["match_user_list"] = states;
			return o;
		}

		/// <summary>The attacks on the player's defence, newest first.</summary>
		static JsonObject PVPMatchLogList(ApiRequest r)
		{
			JsonArray list = new JsonArray();
			List<ArenaLogEntry> log = r.Account.Arena.Log;
			for (int i = log.Count - 1; i >= 0; i--)
			{
				ArenaLogEntry e = log[i];
				JsonArray units = new JsonArray();
				foreach (int rsc in e.EnemyUnits)
					units.Add(new JsonObject { ["unit_rsc_id"] = rsc, ["unit_quality"] = 0 });
				JsonObject o1 = new JsonObject();
				o1["log_index"] = i + 1;
				o1["enemy_user_id"] = e.EnemyId;
				o1["winner_battle"] = e.Winner;
				o1["winner_revenge"] = 0;
				o1["log_time"] = GameServer.DateText(e.Time);
				o1["enemy_nickname"] = e.EnemyName;
				o1["enemy_platform_uid"] = PlatformUid(e.EnemyId);
				o1["enemy_experience"] = GameData.UserLevelExp[Math.Max(1, e.EnemyLevel) - 1];
				o1["enemy_unit_info"] = units;
				list.Add(o1);
			}
			JsonObject o = new JsonObject();
			o["pvp_log_list"] = list;
			return o;
		}

		/// <summary>Last week's ranking reward, once a week: honor points by the group the player holds (nothing for
		/// one who has not fought).</summary>
		static JsonObject RankRewardPVP(ApiRequest r)
		{
			Account a = r.Account;
			DateTime week = WeekStart(r.Server.UtcNow);
			int group = Group(a.Arena.Score);
			JsonArray bonus = new JsonArray();
			if (a.Arena.RewardWeek != week && group > 0)
			{
				a.HonorsPoint += 50 * group;
				bonus.Add(new JsonObject { ["type"] = (int)TWGoodsType.Type.HONORS_POINT, ["rsc_id"] = 0, ["qty"] = 50 * group });
			}
			a.Arena.RewardWeek = week;
			JsonObject o = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			o["rank_group"] = group;
			o["rank_reward_bonus"] = bonus;
			return o;
		}

		/// <summary>Takes a battle point and gives the opponent's party as one wave, which carries the opponent's
		/// name (TWReqBattleStartPVP reads it from the first entry). With no battle point left the start is refused.</summary>
		static JsonObject BattleStartPVP(ApiRequest r)
		{
			Account a = r.Account;
			Entry enemy = Opponents(r).Find(e => e.Id == r.Long("pvp_user_id"));
			if (r.Int("stage_id") != ArenaStage || enemy == null)
				throw new ApiError(ApiError.InvalidArgument);
			if (a.BattlePoint < 1)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.BattlePoint--;
			a.Arena.BattleEnemy = enemy.Id;
			JsonArray waves;
			if (enemy.Account != null)
				waves = ModeBattle.Waves(ArenaStage, new List<AccountUnit[]> { Defence(enemy.Account).ToArray() });
			else
				waves = ModeBattle.Waves(ArenaStage, new[] { enemy.Party }, 1);
			waves[0]["name"] = enemy.Name;
			JsonObject o = new JsonObject();
			o["battle_enemy"] = waves;
			o["battle_enemy_artifact"] = new JsonArray();
			o["battle_reward"] = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Ends the fight begun: a win adds score and honor points, a loss takes score; a player's defence
		/// keeps the fight in its log.</summary>
		static JsonObject BattleFinishPVP(ApiRequest r)
		{
			Account a = r.Account;
			if (a.Arena.BattleEnemy == 0 || r.Int("stage_id") != ArenaStage)
				throw new ApiError(ApiError.InvalidArgument);
			Entry enemy = Opponents(r).Find(e => e.Id == a.Arena.BattleEnemy);
			a.Arena.BattleEnemy = 0;
			int winner = r.Int("winner");
			if (a.Arena.Score == 0)
				a.Arena.Score = StartScore;
			int score = winner == ModeBattle.Win ? WinScore : winner == 2 ? -LossScore : 0;
			int honor = winner == ModeBattle.Win ? WinHonor : LossHonor;
			a.Arena.Score = Math.Max(1, a.Arena.Score + score);
			a.HonorsPoint += honor;
			if (enemy != null)
			{
				a.Arena.Results[enemy.Id] = winner;
				if (enemy.Account != null)
					enemy.Account.Arena.Log.Add(new ArenaLogEntry { EnemyId = a.UserId, EnemyName = a.Nickname, EnemyLevel = a.Level, EnemyUnits = a.Parties[AttackParty].Where(id => a.FindUnit(id) != null).Select(id => a.FindUnit(id).RscId).ToArray(), Winner = winner == ModeBattle.Win ? 2 : winner == 2 ? 1 : 3, Time = r.Server.UtcNow });
			}
			if (r.Server.Log != null)
				r.Server.Log("arena: winner " + winner + ", score " + a.Arena.Score + ", honor " + a.HonorsPoint);
			JsonObject o = new JsonObject();
			o["winner"] = winner;
			o["add_pvp_score"] = score;
			o["add_honor_point"] = honor;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
