// Stands in for the game's server: explorations (the village's adventure). Heroes set on an exploration's three
// positions (each asks for a class and a level) are sent off for a while for its action points; stopped, they come
// back with nothing; back after the time, their reward (gold for the account, exp for each hero) is collected.
// The game data's Explore rows (AddData) and the account's decks and finish times (AccountExplore).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	/// <summary>One account's explorations: exploration id → the heroes on its positions (0 = empty), and the unix
	/// time an exploration under way comes back (none while idle).</summary>
	public class AccountExplore
	{
		public readonly SortedDictionary<int, long[]> Decks = new SortedDictionary<int, long[]>();
		public readonly SortedDictionary<int, long> Finish = new SortedDictionary<int, long>();
	}

	public static class ExploreHandlers
	{
		/// <summary>An exploration's row: its positions' classes and levels, its time, what it pays.</summary>
		public class Row
		{
			public int Id;
			public int ActionPoint;
			public Unit.ClassType[] Classes;
			public int[] Levels;
			public int Seconds;
			public int Gold;
			public int UnitExp;
		}

		/// <summary>The second is back in 20 seconds; the third asks for more action points than any player holds
		/// (Account.MaxActionPoint), so it stays locked.</summary>
		public static readonly Row[] Rows =
		{
			new Row { Id = 1, ActionPoint = 5, Classes = new[] { Unit.ClassType.Defense, Unit.ClassType.Attack, Unit.ClassType.Support }, Levels = new[] { 1, 1, 1 }, Seconds = 3600, Gold = 500, UnitExp = 60 },
			new Row { Id = 2, ActionPoint = 10, Classes = new[] { Unit.ClassType.Attack, Unit.ClassType.Attack, Unit.ClassType.Defense }, Levels = new[] { 1, 1, 3 }, Seconds = 20, Gold = 1200, UnitExp = 120 },
			new Row { Id = 3, ActionPoint = 40, Classes = new[] { Unit.ClassType.Defense, Unit.ClassType.Attack, Unit.ClassType.Support }, Levels = new[] { 5, 5, 5 }, Seconds = 14400, Gold = 3000, UnitExp = 300 },
		};

		public enum State { PROGRESS, LOCKED, CLEARED, STAGE1 }

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqExploreState"] = r => ExploreState(r.Account, Now(r));
			s.Handlers["TWReqExploreSetting"] = ExploreSetting;
			s.Handlers["TWReqExploreStart"] = ExploreStart;
			s.Handlers["TWReqExploreStop"] = ExploreStop;
			s.Handlers["TWReqExploreReward"] = ExploreReward;
		}

		public static void AddData(WtRSC rsc)
		{
			ExploreProtocol explores = new ExploreProtocol();
			explores.__n4bf5122f344554c53bde2ebb = new Dictionary<int, Explore>();
			foreach (Row row in Rows)
				explores.__n4bf5122f344554c53bde2ebb.Add(row.Id, new Explore { exploreId = row.Id, state = Explore.State.STAGE1, requireStaminaPoint = row.ActionPoint });
			rsc.Protocols.Add(explores);
		}

		/// <summary>The stand-in's clock as a unix time.</summary>
		static long Now(ApiRequest r)
		{
			return ArenaHandlers.Unix(r.Server.UtcNow);
		}

		static Row Find(ApiRequest r)
		{
			Row row = Array.Find(Rows, x => x.Id == r.Int("explore_rsc_id"));
			if (row == null)
				throw new ApiError(ApiError.InvalidArgument);
			return row;
		}

		static long[] Deck(Account a, int id)
		{
			long[] deck;
			if (!a.Explore.Decks.TryGetValue(id, out deck))
				a.Explore.Decks[id] = deck = new long[3];
			return deck;
		}

		public static State StateOf(Account a, Row row, long now)
		{
			long finish;
			if (row.ActionPoint > Account.MaxActionPoint)
				return State.LOCKED;
			if (!a.Explore.Finish.TryGetValue(row.Id, out finish))
				return State.STAGE1;
			return now < finish ? State.PROGRESS : State.CLEARED;
		}

		/// <summary>An exploration as CommonPacket.est reads it: its state, its finish (unix time), its positions.</summary>
		static JsonObject Entry(Account a, Row row, long now)
		{
			long finish;
			a.Explore.Finish.TryGetValue(row.Id, out finish);
			JsonObject o = new JsonObject();
			o["explore_rsc_id"] = row.Id;
			o["state"] = (int)StateOf(a, row, now);
			o["finish_time"] = finish;
			JsonArray positions = new JsonArray();
			for (int i = 0; i < row.Classes.Length; i++)
				positions.Add(new JsonObject { ["class_type"] = (int)row.Classes[i], ["level"] = row.Levels[i] });
			o["position_list"] = positions;
			return o;
		}

		/// <summary>Every exploration's state and the heroes set on each (CombineUserState's req_explore_state).</summary>
		public static JsonObject ExploreState(Account a, long now)
		{
			JsonArray states = new JsonArray();
			JsonArray units = new JsonArray();
			foreach (Row row in Rows)
			{
				states.Add(Entry(a, row, now));
				long[] deck = Deck(a, row.Id);
				for (int i = 0; i < deck.Length; i++)
				{
					if (deck[i] != 0)
						units.Add(new JsonObject { ["explore_rsc_id"] = row.Id, ["unit_index"] = i, ["unit_id"] = deck[i] });
				}
			}
			JsonObject o = new JsonObject();
			o["explore_state_list"] = states;
			o["explore_unit_list"] = units;
			return o;
		}

		/// <summary>Keeps the heroes of each deck sent: each the account's, of its position's class and level, in one
		/// deck only; a deck under way or back with its reward keeps its heroes.</summary>
		static JsonObject ExploreSetting(ApiRequest r)
		{
			Account a = r.Account;
			JsonArray list = r.ReqData["explore_setting_list"] as JsonArray;
			if (list == null)
				throw new ApiError(ApiError.InvalidArgument);
			Dictionary<int, long[]> decks = new Dictionary<int, long[]>(a.Explore.Decks);
			foreach (JsonNode n in list)
			{
				JsonObject setting = n as JsonObject;
				Row row = setting != null ? Array.Find(Rows, x => x.Id == (int)Json.Long(setting, "explore_rsc_id", 0)) : null;
				JsonArray ids = setting != null ? setting["unit_id_list"] as JsonArray : null;
				if (row == null || ids == null || ids.Count != row.Classes.Length)
					throw new ApiError(ApiError.InvalidArgument);
				long[] deck = new long[row.Classes.Length];
				for (int i = 0; i < deck.Length; i++)
				{
					deck[i] = Json.Long(ids[i], 0);
					AccountUnit u = a.FindUnit(deck[i]);
					if (deck[i] != 0 && (u == null || r.Data.Units[u.RscId].class_type != row.Classes[i] || u.Level < row.Levels[i]))
						throw new ApiError(ApiError.InvalidArgument);
				}
				bool busy = StateOf(a, row, Now(r)) == State.PROGRESS || StateOf(a, row, Now(r)) == State.CLEARED;
				if (busy && !deck.SequenceEqual(Deck(a, row.Id)))
					throw new ApiError(ApiError.InvalidArgument);
				decks[row.Id] = deck;
			}
			List<long> seen = new List<long>();
			foreach (long[] deck in decks.Values)
			{
				foreach (long id in deck)
				{
					if (id != 0 && seen.Contains(id))
						throw new ApiError(ApiError.InvalidArgument);
					seen.Add(id);
				}
			}
			foreach (KeyValuePair<int, long[]> d in decks)
				a.Explore.Decks[d.Key] = d.Value;
			JsonObject o = new JsonObject();
			o["explore_setting_list"] = list.DeepClone();
			return o;
		}

		/// <summary>Sends off the heroes set on an idle exploration for its action points.</summary>
		static JsonObject ExploreStart(ApiRequest r)
		{
			Account a = r.Account;
			Row row = Find(r);
			if (StateOf(a, row, Now(r)) != State.STAGE1 || Array.TrueForAll(Deck(a, row.Id), id => id == 0))
				throw new ApiError(ApiError.InvalidArgument);
			a.SpendActionPoint(row.ActionPoint, DateTime.UtcNow);
			a.Explore.Finish[row.Id] = Now(r) + row.Seconds;
			if (r.Server.Log != null)
				r.Server.Log("explore " + row.Id + " started with heroes " + string.Join(", ", Array.FindAll(Deck(a, row.Id), id => id != 0).Select(id => a.FindUnit(id).RscId)));
			JsonObject o = new JsonObject();
			o["explore_state_start"] = Entry(a, row, Now(r));
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Calls back an exploration under way: no reward, and the action points stay spent.</summary>
		static JsonObject ExploreStop(ApiRequest r)
		{
			Account a = r.Account;
			Row row = Find(r);
			if (StateOf(a, row, Now(r)) != State.PROGRESS)
				throw new ApiError(ApiError.InvalidArgument);
			a.Explore.Finish.Remove(row.Id);
			JsonObject o = new JsonObject();
			o["explore_state"] = Entry(a, row, Now(r));
			return o;
		}

		/// <summary>Collects a returned exploration's reward: its gold, and its exp for each hero on it.</summary>
		static JsonObject ExploreReward(ApiRequest r)
		{
			Account a = r.Account;
			Row row = Find(r);
			if (StateOf(a, row, Now(r)) != State.CLEARED)
				throw new ApiError(ApiError.InvalidArgument);
			a.Explore.Finish.Remove(row.Id);
			a.Gold += row.Gold;
			JsonArray units = new JsonArray();
			foreach (long id in Deck(a, row.Id))
			{
				AccountUnit u = a.FindUnit(id);
				if (u == null)
					continue;
				u.Exp += row.UnitExp;
				units.Add(u.ToJson());
			}
			JsonObject o = new JsonObject();
			o["explore_state"] = Entry(a, row, Now(r));
			o["unit_list"] = units;
			o["reward_gold"] = row.Gold;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
