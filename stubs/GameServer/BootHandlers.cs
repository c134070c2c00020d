// Stands in for the game's server: the boot's requests (security handshake, guest check, login, resource
// versions, chat address, notices, push settings).
using System;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class BootHandlers
	{
		/// <summary>TWServerManager.COUNTRY_TYPE.Global.</summary>
		const int CountryGlobal = 4;
		const string TimeZone = "UTC";

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqCheckCountry"] = CheckCountry;
			s.Handlers["TWReqGetXigncodeSeed"] = GetXigncodeSeed;
			s.Handlers["TWReqCheckVersion"] = CheckVersion;
			s.Handlers["TWReqHubGuestExistCheck"] = HubGuestExistCheck;
			s.Handlers["TWReqLogin"] = Login;
			s.Handlers["TWReqGetRscVersion"] = GetRscVersion;
			// The client applies these from the downloaded WtRSC; asked over the gateway they carry nothing more.
			s.Handlers["TWReqGetRscGeneral"] = r => new JsonObject();
			s.Handlers["TWReqGetRscDungeon"] = r => new JsonObject();
			s.Handlers["TWReqGetRscJewel"] = r => new JsonObject();
			s.Handlers["TWReqChatServerList"] = ChatServerList;
			s.Handlers["TWReqNoticeList"] = NoticeList;
			s.Handlers["TWReqPushSetting"] = PushSetting;
			s.Handlers["TWReqPushSettingInfo"] = r => PushSettingInfo(r.Account);
		}

		static JsonObject CheckCountry(ApiRequest r)
		{
			JsonObject o = new JsonObject();
			o["country_code"] = CountryGlobal;
			o["local_timezone"] = TimeZone;
			o["interface"] = 0;
			return o;
		}

		/// <summary>A fresh seed per request; the client turns it into the cookie it sends with CheckVersion.</summary>
		static JsonObject GetXigncodeSeed(ApiRequest r)
		{
			JsonObject o = new JsonObject();
			o["seed"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
			return o;
		}

		/// <summary>No update is forced; the CDN addresses point at this server.</summary>
		static JsonObject CheckVersion(ApiRequest r)
		{
			JsonObject o = new JsonObject();
			o["update_code"] = 0;
			o["latest_version_url"] = r.Server.BaseUrl + "/";
			JsonArray cdn = new JsonArray();
			cdn.Add(Cdn("contents", r.Server.ContentsUrl));
			cdn.Add(Cdn("csv", r.Server.RscUrl));
			o["cdn_info"] = cdn;
			return o;
		}

		static JsonObject Cdn(string type, string url)
		{
			JsonObject o = new JsonObject();
			o["type"] = type;
			o["url"] = url;
			return o;
		}

		static JsonObject HubGuestExistCheck(ApiRequest r)
		{
			string guest = r.Str("guest_uid");
			JsonObject o = new JsonObject();
			o["guest_exist"] = !string.IsNullOrEmpty(guest) && guest != "0" && r.Server.Accounts.FindByPlatform(guest) != null ? 1 : 0;
			return o;
		}

		static JsonObject Login(ApiRequest r)
		{
			string platformUid = r.Str("platform_uid");
			if (string.IsNullOrEmpty(platformUid))
				throw new ApiError(ApiError.InvalidArgument);
			Account a = r.Server.Accounts.Login(platformUid, r.Str("did"));
			a.Country = r.Str("country");
			a.Language = r.Str("language");

			JsonObject o = new JsonObject();
			o["sid"] = a.Sid;
			// A login starts the session's packet sequence over: the client numbers its next packets from here.
			o["seq"] = 0;
			o["user"] = a.UserJson();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The version list names the game data ("version") and the three resource parts the client applies.</summary>
		static JsonObject GetRscVersion(ApiRequest r)
		{
			JsonArray list = new JsonArray();
			list.Add(Version("version"));
			foreach (string name in GameData.ResourceNames)
				list.Add(Version(name));
			JsonObject o = new JsonObject();
			o["version"] = list;
			return o;
		}

		static JsonObject Version(string name)
		{
			JsonObject o = new JsonObject();
			o["name"] = name;
			o["ver"] = GameData.Version;
			return o;
		}

		static JsonObject ChatServerList(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject o = new JsonObject();
			o["server_ip"] = "127.0.0.1";
			o["server_port"] = r.Server.ChatPort;
			o["game_server_id"] = 1;
			o["login_key"] = ChatServer.LoginKey(a.PlatformUid, a.Sid);
			o["chat_group_num"] = 1;
			o["lang_code"] = 0;
			return o;
		}

		/// <summary>One welcome notice for the player's language, running for a week from the account's creation.</summary>
		static JsonObject NoticeList(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject notice = new JsonObject();
			notice["market"] = string.Empty;
			notice["version"] = string.Empty;
			notice["language"] = a.Language ?? string.Empty;
			notice["contents"] = "Welcome, " + a.Nickname + ".";
			notice["post_start_date_time"] = GameServer.DateText(a.Created);
			notice["post_end_date_time"] = GameServer.DateText(a.Created.AddDays(7));
			JsonArray list = new JsonArray();
			list.Add(notice);
			JsonObject o = new JsonObject();
			o["notice_list"] = list;
			return o;
		}

		/// <summary>Keeps the settings the client sent; PushSettingInfo gives them back.</summary>
		static JsonObject PushSetting(ApiRequest r)
		{
			Account a = r.Account;
			a.PushSetting = (JsonObject)r.ReqData.DeepClone();
			return new JsonObject();
		}

		public static JsonObject PushSettingInfo(Account a)
		{
			JsonObject o = new JsonObject();
			if (a.PushSetting != null && a.PushSetting["push_do_not_disturb"] != null)
				o["push_do_not_disturb"] = a.PushSetting["push_do_not_disturb"].DeepClone();
			else
				o["push_do_not_disturb"] = new JsonObject { ["dnd_on"] = 0, ["start_time"] = 0, ["interval"] = 0 };
			if (a.PushSetting != null && a.PushSetting["push_setting_data_list"] != null)
				o["push_setting_data_list"] = a.PushSetting["push_setting_data_list"].DeepClone();
			else
				o["push_setting_data_list"] = new JsonArray();
			return o;
		}
	}
}
