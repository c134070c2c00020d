// Stands in for the game's server: friends, friend requests (sent, received, accepted, rejected, withdrawn),
// recommendations, the search by nickname, a friend's hero and the visit of a player's village. Beside the
// helper it holds a few other players (Others): a new player has the first as a friend, is asked by the next
// two, and is recommended the rest.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class FriendHandlers
	{
		/// <summary>The other players' nicknames: one friend, two who ask a new player, then recommendations.</summary>
		public static readonly string[] Others = { "Mina", "Jun", "Sora", "Hana", "Taro" };
		const int Friended = 1;
		const int Asking = 2;
		const int RecommendMax = 10;
		/// <summary>Sent instead of a user id: the request applies to every request of the list.</summary>
		const long All = -1;

		public static void Register(GameServer s)
		{
			Accounts accounts = s.Accounts;
			for (int i = 0; i < Others.Length; i++)
			{
				Account o = accounts.Create("other:" + Others[i], string.Empty);
				o.Nickname = Others[i];
				o.Exp = GameData.UserLevelExp[3 + i];
				o.BossUnitId = o.Units[i % o.Units.Count].Id;
				// The last party is the assist party, the one a visit of its village shows: the leader.
				o.Parties[Account.PartyCount] = new long[Account.PartySize];
				o.Parties[Account.PartyCount][0] = o.BossUnitId;
				o.Friends.Add(accounts.Helper.UserId);
			}
			accounts.NewAccount += a => NewPlayer(accounts, a);

			s.Handlers["TWReqFriendRequestRecvList"] = r => RecvList(r, r.Account);
			s.Handlers["TWReqFriendRequestSendList"] = r => Entries("friend_send_request_list", r, r.Account.FriendRequests);
			s.Handlers["TWReqFriendRecommendListNormal"] = RecommendListNormal;
			s.Handlers["TWReqFriendSearch"] = Search;
			s.Handlers["TWReqFriendVisit"] = Visit;
			s.Handlers["TWReqFriendUnitInfo"] = UnitInfo;
			s.Handlers["TWReqFriendRequest"] = Request;
			s.Handlers["TWReqFriendAccept"] = Accept;
			s.Handlers["TWReqFriendDelete"] = Delete;
			s.Handlers["TWReqFriendRequestRecvDelete"] = RecvDelete;
			s.Handlers["TWReqFriendRequestSendDelete"] = SendDelete;
		}

		static void NewPlayer(Accounts accounts, Account a)
		{
			for (int i = 0; i < Friended + Asking; i++)
			{
				Account o = accounts.FindByPlatform("other:" + Others[i]);
				if (i < Friended)
				{
					a.Friends.Add(o.UserId);
					o.Friends.Add(a.UserId);
				}
				else
					o.FriendRequests.Add(a.UserId);
			}
		}

		static Account Other(ApiRequest r, string name)
		{
			Account o = r.Server.Accounts.Find(r.Long(name));
			if (o == null || o == r.Account)
				throw new ApiError(ApiError.InvalidArgument);
			return o;
		}

		static JsonObject Entries(string name, ApiRequest r, IEnumerable<long> ids)
		{
			JsonArray list = new JsonArray();
			foreach (long id in ids)
			{
				Account o = r.Server.Accounts.Find(id);
				if (o != null)
					list.Add(o.FriendJson());
			}
			JsonObject reply = new JsonObject();
			reply[name] = list;
			return reply;
		}

		static List<long> Askers(ApiRequest r, Account a)
		{
			List<long> ids = new List<long>();
			foreach (Account o in r.Server.Accounts.All)
			{
				if (o.FriendRequests.Contains(a.UserId))
					ids.Add(o.UserId);
			}
			return ids;
		}

		static JsonObject RecvList(ApiRequest r, Account a)
		{
			return Entries("friend_recv_request_list", r, Askers(r, a));
		}

		/// <summary>Players with a leader who are neither friends nor in a request either way.</summary>
		static JsonObject RecommendListNormal(ApiRequest r)
		{
			Account a = r.Account;
			List<long> ids = new List<long>();
			foreach (Account o in r.Server.Accounts.All)
			{
				if (ids.Count < RecommendMax && o != a && o.BossUnit != null && !a.Friends.Contains(o.UserId)
					&& !a.FriendRequests.Contains(o.UserId) && !o.FriendRequests.Contains(a.UserId))
					ids.Add(o.UserId);
			}
			return Entries("friend_recommend_list_normal", r, ids);
		}

		/// <summary>The player of that nickname (not the asker) in friend_info, or an empty friend_info.</summary>
		static JsonObject Search(ApiRequest r)
		{
			Account a = r.Account;
			string nickname = r.Str("frd_nickname");
			if (string.IsNullOrWhiteSpace(nickname))
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject reply = new JsonObject();
			reply["friend_info"] = new JsonObject();
			foreach (Account o in r.Server.Accounts.All)
			{
				if (o != a && o.Nickname == nickname.Trim())
					reply["friend_info"] = o.FriendJson();
			}
			return reply;
		}

		/// <summary>The visited player's exp, leader, heroes and parties; it holds no equipment or jewels.</summary>
		static JsonObject Visit(ApiRequest r)
		{
			Account o = Other(r, "visit_user_id");
			JsonArray units = new JsonArray();
			foreach (AccountUnit u in o.Units)
				units.Add(u.ToJson());
			JsonObject reply = new JsonObject();
			reply["friend_exp"] = o.Exp;
			reply["boss_unit_id"] = o.BossUnit != null ? o.BossUnit.Id : 0;
			reply["jewel_list"] = new JsonArray();
			reply["equipment_list"] = new JsonArray();
			reply["unit_list"] = units;
			reply["party"] = LoadHandlers.PartyList(o)["party"].DeepClone();
			return reply;
		}

		static JsonObject UnitInfo(ApiRequest r)
		{
			Account o = Other(r, "friend_user_id");
			AccountUnit unit = o.FindUnit(r.Long("friend_unit_id"));
			if (unit == null)
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject reply = new JsonObject();
			reply["unit"] = unit.ToJson();
			reply["jewel_list"] = new JsonArray();
			reply["equipment_list"] = new JsonArray();
			return reply;
		}

		/// <summary>Asks a player who is not yet a friend nor asked, while the friend slots have room.</summary>
		static JsonObject Request(ApiRequest r)
		{
			Account a = r.Account;
			Account o = Other(r, "frd_userid");
			if (a.Friends.Contains(o.UserId) || a.FriendRequests.Contains(o.UserId) || a.Friends.Count >= a.FriendSlots)
				throw new ApiError(ApiError.InvalidArgument);
			a.FriendRequests.Add(o.UserId);
			return new JsonObject();
		}

		/// <summary>Takes a request received: both become friends, while both have a free friend slot.</summary>
		static JsonObject Accept(ApiRequest r)
		{
			Account a = r.Account;
			Account o = Other(r, "frd_userid");
			if (!o.FriendRequests.Contains(a.UserId) || a.Friends.Count >= a.FriendSlots || o.Friends.Count >= o.FriendSlots)
				throw new ApiError(ApiError.InvalidArgument);
			o.FriendRequests.Remove(a.UserId);
			a.FriendRequests.Remove(o.UserId);
			a.Friends.Add(o.UserId);
			o.Friends.Add(a.UserId);
			return new JsonObject();
		}

		static JsonObject Delete(ApiRequest r)
		{
			Account a = r.Account;
			Account o = Other(r, "frd_userid");
			if (!a.Friends.Remove(o.UserId))
				throw new ApiError(ApiError.InvalidArgument);
			o.Friends.Remove(a.UserId);
			return new JsonObject();
		}

		/// <summary>Rejects a request received, or all of them (-1).</summary>
		static JsonObject RecvDelete(ApiRequest r)
		{
			Account a = r.Account;
			long id = r.Long("req_userid");
			List<long> askers = Askers(r, a);
			if (id != All && !askers.Contains(id))
				throw new ApiError(ApiError.InvalidArgument);
			foreach (long asker in askers)
			{
				if (id == All || asker == id)
					r.Server.Accounts.Find(asker).FriendRequests.Remove(a.UserId);
			}
			return new JsonObject();
		}

		/// <summary>Withdraws a request sent, or all of them (-1).</summary>
		static JsonObject SendDelete(ApiRequest r)
		{
			Account a = r.Account;
			long id = r.Long("req_userid");
			if (id == All)
				a.FriendRequests.Clear();
			else if (!a.FriendRequests.Remove(id))
				throw new ApiError(ApiError.InvalidArgument);
			return new JsonObject();
		}
	}
}
