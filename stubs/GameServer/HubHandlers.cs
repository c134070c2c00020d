// Stands in for the game's server: its side of the sign-in hub. A guest joins the hub by binding to a member
// account: the check (TWReqHubGTPCheck) tells whether the member already has an account here and shows both,
// the registration (TWReqHubGTPRegist) makes the member sign in to the account kept, which gets the join gift
// once. The country check lists the servers to pick from (GameServer.ServerList, TW_SERVER_LIST).
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class HubHandlers
	{
		/// <summary>Crystals sent by mail to the account kept at its first hub join.</summary>
		public const int JoinGiftCrystals = 100;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqHubGTPCheck"] = GTPCheck;
			s.Handlers["TWReqHubGTPRegist"] = GTPRegist;
			Func<ApiRequest, JsonObject> country = s.Handlers["TWReqCheckCountry"];
			s.Handlers["TWReqCheckCountry"] = r => ServerList(r, country(r));
		}

		/// <summary>exist 1 when the member (candidate_uid) has an account other than the guest's: then both accounts, and whether the member's got the join gift.</summary>
		static JsonObject GTPCheck(ApiRequest r)
		{
			Account guest = r.Account;
			Account member = r.Server.Accounts.FindByPlatform(r.Str("candidate_uid"));
			JsonObject o = new JsonObject();
			o["exist"] = member != null && member != guest ? 1 : 0;
			if (member == null || member == guest)
				return o;
			o["guest_user_data"] = UserData(guest);
			o["hive_user_data"] = UserData(member);
			o["is_rewarded"] = member.HubJoined ? 1 : 0;
			return o;
		}

		static JsonObject UserData(Account a)
		{
			JsonObject o = new JsonObject();
			o["user_level"] = a.Level;
			o["crystal_free"] = a.CrystalFree;
			o["crystal_cash"] = a.CrystalCash;
			o["gold"] = a.Gold;
			o["total_unit_count"] = a.Units.Count;
			return o;
		}

		/// <summary>The member signs in from now on to the account use_uid names, the guest's or the member's own; a first join's gift goes to its mail.</summary>
		static JsonObject GTPRegist(ApiRequest r)
		{
			Account guest = r.Account;
			string memberUid = r.Str("candidate_uid");
			string useUid = r.Str("use_uid");
			if (string.IsNullOrEmpty(memberUid) || memberUid == "0" || (useUid != r.Str("guest_uid") && useUid != memberUid))
				throw new ApiError(ApiError.InvalidArgument);
			Account kept = useUid == memberUid ? r.Server.Accounts.FindByPlatform(memberUid) : guest;
			if (kept == null)
				throw new ApiError(ApiError.InvalidArgument);
			r.Server.Accounts.Link(memberUid, kept);
			if (!kept.HubJoined)
			{
				kept.HubJoined = true;
				kept.AddMail(GarsaTo.TWGoodsType.Type.CRYSTAL, JoinGiftCrystals, 0);
			}
			return new JsonObject();
		}

		static JsonObject ServerList(ApiRequest r, JsonObject o)
		{
			if (r.Server.ServerList.Count > 0)
			{
				JsonArray list = new JsonArray();
				foreach (int server in r.Server.ServerList)
					list.Add(server);
				o["server_list"] = list;
			}
			return o;
		}
	}
}
