// Stands in for the game's server: the account loads after login (the TWReqCombine* requests of the game-data
// step and the single lists they combine: units, parties, friends, dungeon and tutorial state; the league times are ArenaHandlers').
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class LoadHandlers
	{
		public static void Register(GameServer s)
		{
			s.Handlers["TWReqCombineUserInfo"] = CombineUserInfo;
			s.Handlers["TWReqCombineUserList"] = CombineUserList;
			s.Handlers["TWReqCombineObjectList"] = CombineObjectList;
			s.Handlers["TWReqCombineUserState"] = CombineUserState;
			s.Handlers["TWReqAdvanceInfo"] = r => AdvanceInfo(r.Account);
			s.Handlers["TWReqPartyList"] = r => PartyList(r.Account);
			s.Handlers["TWReqFriendList"] = r => FriendList(r);
			s.Handlers["TWReqUnitList"] = r => UnitList(r.Account);
			s.Handlers["TWReqUnitCollectionList"] = r => UnitCollectionList(r.Account);
			s.Handlers["TWReqUnitCollectionSetting"] = UnitCollectionSetting;
			s.Handlers["TWReqPartyListSetting"] = PartyListSetting;
			s.Handlers["TWReqUnitBossSetting"] = UnitBossSetting;
			s.Handlers["TWReqDungeonState"] = r => DungeonState(r.Data, r.Account);
		}

		static JsonObject CombineUserInfo(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject o = new JsonObject();
			o["req_push_setting_info"] = BootHandlers.PushSettingInfo(a);
			o["req_account_time_info"] = ArenaHandlers.AccountTimeInfo(r.Server);
			o["req_advance_info"] = AdvanceInfo(a);
			return o;
		}

		static JsonObject CombineUserList(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject o = new JsonObject();
			o["req_party_list"] = PartyList(a);
			o["req_unit_collection_list"] = UnitCollectionList(a);
			o["req_friend_list"] = FriendList(r);
			return o;
		}

		static JsonObject CombineObjectList(ApiRequest r)
		{
			JsonObject o = new JsonObject();
			EquipmentHandlers.AddObjectLists(r.Account, o);
			o["req_unit_list"] = UnitList(r.Account);
			return o;
		}

		static JsonObject CombineUserState(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject o = new JsonObject();
			o["req_tutorial_state"] = TutorialHandlers.TutorialState(r.Data, a);
			o["req_dungeon_state"] = DungeonState(r.Data, a);
			o["req_booster_state"] = ShopHandlers.BoosterState(r.Account);
			o["req_support_beginner_pack_state"] = ShopHandlers.BeginnerPackState(a);
			o["req_artifact_state"] = EquipmentHandlers.ArtifactState(a);
			o["req_explore_state"] = ExploreHandlers.ExploreState(a, ArenaHandlers.Unix(r.Server.UtcNow));
			return o;
		}

		/// <summary>A player who has not fought in the arena is unranked in the lowest group.</summary>
		public static JsonObject AdvanceInfo(Account a)
		{
			JsonObject pvp = new JsonObject();
			pvp["rank"] = 0;
			pvp["group"] = 0;
			JsonObject o = new JsonObject();
			o["advance_info_pvp"] = pvp;
			return o;
		}

		public static JsonObject PartyList(Account a)
		{
			JsonArray parties = new JsonArray();
			foreach (KeyValuePair<int, long[]> p in a.Parties)
			{
				JsonArray member = new JsonArray();
				foreach (long id in p.Value)
					member.Add(id);
				JsonObject party = new JsonObject();
				party["partyid"] = p.Key;
				party["member"] = member;
				parties.Add(party);
			}
			JsonObject o = new JsonObject();
			o["party"] = parties;
			return o;
		}

		/// <summary>Keeps the parties the client sent (party id → members); a party id out of range is refused.</summary>
		static JsonObject PartyListSetting(ApiRequest r)
		{
			Account a = r.Account;
			JsonArray parties = r.ReqData["party"] as JsonArray;
			if (parties == null)
				throw new ApiError(ApiError.InvalidArgument);
			foreach (JsonNode n in parties)
			{
				JsonObject party = n as JsonObject;
				int id = party != null ? (int)Json.Long(party, "partyid", 0) : 0;
				if (id < 1 || id > Account.PartyCount)
					throw new ApiError(ApiError.InvalidArgument);
				long[] members = new long[Account.PartySize];
				JsonArray list = party["member"] as JsonArray;
				for (int i = 0; list != null && i < list.Count && i < members.Length; i++)
					members[i] = Json.Long(list[i], 0);
				a.Parties[id] = members;
			}
			return new JsonObject();
		}

		/// <summary>The leader must be one of the account's units.</summary>
		static JsonObject UnitBossSetting(ApiRequest r)
		{
			Account a = r.Account;
			long id = r.Long("boss_unit_id");
			if (a.FindUnit(id) == null)
				throw new ApiError(ApiError.InvalidArgument);
			a.BossUnitId = id;
			return new JsonObject();
		}

		public static JsonObject UnitCollectionList(Account a)
		{
			JsonArray collection = new JsonArray();
			foreach (int id in a.Collection)
				collection.Add(id);
			JsonObject o = new JsonObject();
			o["unit_collection"] = collection;
			o["unit_master"] = new JsonArray();
			return o;
		}

		/// <summary>Records in the collection the heroes the client names that the account holds; the reply lists those newly recorded.</summary>
		static JsonObject UnitCollectionSetting(ApiRequest r)
		{
			Account a = r.Account;
			JsonArray added = new JsonArray();
			JsonArray ids = r.ReqData["unit_rsc_id"] as JsonArray;
			if (ids != null)
			{
				foreach (JsonNode n in ids)
				{
					int id = (int)Json.Long(n, 0);
					if (a.Units.Exists(u => u.RscId == id) && a.Collection.Add(id))
						added.Add(id);
				}
			}
			JsonObject o = new JsonObject();
			o["unit_rsc_id"] = added;
			return o;
		}

		public static JsonObject FriendList(ApiRequest r)
		{
			JsonArray list = new JsonArray();
			foreach (long id in r.Account.Friends)
			{
				Account f = r.Server.Accounts.Find(id);
				if (f != null)
					list.Add(f.FriendJson());
			}
			JsonObject o = new JsonObject();
			o["friend_list"] = list;
			return o;
		}

		public static JsonObject UnitList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (AccountUnit u in a.Units)
				list.Add(u.ToJson());
			JsonObject o = new JsonObject();
			o["unit_list"] = list;
			return o;
		}

		/// <summary>Cleared dungeons (every stage cleared) and, per dungeon with an open stage, each stage's state.</summary>
		public static JsonObject DungeonState(GameData data, Account a)
		{
			JsonArray clear = new JsonArray();
			JsonArray progress = new JsonArray();
			foreach (GarsaTo.Dungeon d in data.Dungeons.Values)
			{
				JsonArray stages = new JsonArray();
				bool all = true;
				bool open = BattleHandlers.IsOpen(data, a, d);
				foreach (GarsaTo.Stage s in d.stages)
				{
					int star;
					bool cleared = a.StageStars.TryGetValue(s.stageId, out star);
					if (!open)
						break;
					JsonObject st = new JsonObject();
					st["stage_id"] = s.stageId;
					st["clear"] = cleared ? 1 : 0;
					st["star"] = cleared ? star : 0;
					stages.Add(st);
					all &= cleared;
					// The next stage opens once this one is cleared.
					open = cleared;
				}
				if (all && stages.Count == d.stages.Count)
					clear.Add(d.dungeonId);
				JsonObject dp = new JsonObject();
				dp["dungeon_id"] = d.dungeonId;
				dp["stage"] = stages;
				progress.Add(dp);
			}
			JsonObject o = new JsonObject();
			o["dungeon_clear"] = clear;
			o["dungeon_progress"] = progress;
			return o;
		}
	}
}
