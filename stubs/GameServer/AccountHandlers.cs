// Stands in for the game's server: the account's own requests. The maintenance and block gates (from the first
// request of the api named by TW_SERVER_MAINTENANCE / TW_ACCOUNT_BLOCK on, as an operator would start them while
// a player is in the village) and their details, the per-type push list a new account starts with (all on;
// BootHandlers keeps what the client sends), the nickname, and the reset that makes the account anew.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class AccountHandlers
	{
		/// <summary>The client's PushSettingData.PUSH_TYPE values.</summary>
		static readonly int[] PushTypes = { 1, 2, 3, 4, 5, 6, 51, 52 };
		/// <summary>The client's TutorialManager.TutorialType.Nickname: its reward is given once, before it is done.</summary>
		const int NicknameTutorial = 101;
		const int NicknameReward = 50;
		static readonly TimeSpan MaintenanceLength = TimeSpan.FromHours(1);
		static readonly TimeSpan BlockLength = TimeSpan.FromDays(7);
		// BlockAccountInfo.BLOCK_TYPE.LOGIN and BLOCK_REASON.ETC.
		const int BlockTypeLogin = 1;
		const int BlockReasonEtc = 5;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqInspectStateInfo"] = r => InspectStateInfo(r.Server);
			s.Handlers["TWReqBlockAccountInfo"] = r => BlockAccountInfo(r.Account);
			s.Handlers["TWReqNicknameSetting"] = NicknameSetting;
			s.Handlers["TWReqInitializeUser"] = InitializeUser;
		}

		/// <summary>A new account's push settings: every type on, do-not-disturb off.</summary>
		public static void NewAccount(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (int type in PushTypes)
				list.Add(new JsonObject { ["push_type"] = type, ["push_on"] = 1 });
			a.PushSetting = new JsonObject
			{
				["push_do_not_disturb"] = new JsonObject { ["dnd_on"] = 0, ["start_time"] = 0, ["interval"] = 0 },
				["push_setting_data_list"] = list,
			};
		}

		/// <summary>
		/// The gate before each request: the retcode the server answers it with instead of handling it (100: none).
		/// The maintenance begins with the first request of the api GameServer.MaintenanceFrom names and lasts an
		/// hour; only the inspect state is answered meanwhile. An account is blocked for a week from its first
		/// request of the api GameServer.BlockFrom names; it may still sign in and ask its blocks.
		/// </summary>
		public static int Gate(ApiRequest r)
		{
			GameServer s = r.Server;
			DateTime now = DateTime.UtcNow;
			if (r.Api == s.MaintenanceFrom && s.MaintenanceEnd == DateTime.MinValue)
				s.MaintenanceEnd = now + MaintenanceLength;
			if (s.MaintenanceEnd > now && r.Api != "TWReqInspectStateInfo")
				return ApiError.Maintenance;
			Account a = s.Accounts.Find(r.UserId);
			if (a == null)
				return GameServer.Success;
			if (r.Api == s.BlockFrom && a.BlockEnd == DateTime.MinValue)
			{
				a.BlockStart = now;
				a.BlockEnd = now + BlockLength;
			}
			if (a.BlockEnd > now && r.Api != "TWReqLogin" && r.Api != "TWReqBlockAccountInfo")
				return ApiError.Blocked;
			return GameServer.Success;
		}

		/// <summary>The maintenance under way, if any, with its end.</summary>
		static JsonObject InspectStateInfo(GameServer s)
		{
			JsonArray list = new JsonArray();
			if (s.MaintenanceEnd > DateTime.UtcNow)
				list.Add(new JsonObject { ["inspect_type"] = 0, ["inspect_finish"] = GameServer.DateText(s.MaintenanceEnd) });
			return new JsonObject { ["inspect_state_info"] = list };
		}

		/// <summary>The account's block under way, if any (dates in unix seconds).</summary>
		static JsonObject BlockAccountInfo(Account a)
		{
			JsonArray list = new JsonArray();
			if (a.BlockEnd > DateTime.UtcNow)
			{
				list.Add(new JsonObject
				{
					["block_type"] = BlockTypeLogin,
					["block_reason"] = BlockReasonEtc,
					["start_date"] = new DateTimeOffset(a.BlockStart).ToUnixTimeSeconds(),
					["end_date"] = new DateTimeOffset(a.BlockEnd).ToUnixTimeSeconds(),
				});
			}
			return new JsonObject { ["block_account_list"] = list };
		}

		/// <summary>Sets the nickname asked for (an empty one is refused); the first time, before the
		/// nickname tutorial is done, it comes with a crystal reward.</summary>
		static JsonObject NicknameSetting(ApiRequest r)
		{
			Account a = r.Account;
			string nickname = (r.Str("nickname") ?? string.Empty).Trim();
			if (nickname.Length == 0)
				throw new ApiError(ApiError.InvalidArgument);
			int done;
			a.Tutorials.TryGetValue(NicknameTutorial, out done);
			int reward = done == 0 ? NicknameReward : 0;
			a.Nickname = nickname;
			a.CrystalFree += reward;
			JsonObject o = new JsonObject();
			o["nickname"] = a.Nickname;
			o["reward_crystal"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The account is made anew: a new player under the same sign-in, which the client signs in again to.</summary>
		static JsonObject InitializeUser(ApiRequest r)
		{
			r.Server.Accounts.Renew(r.Account);
			return new JsonObject();
		}
	}
}
