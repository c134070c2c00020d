// Stands in for the game's server: one request as the handlers see it (the api, its reqdata and the
// account named by user_id).
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class ApiRequest
	{
		public readonly GameServer Server;
		public readonly string Api;
		public readonly JsonObject Packet;
		public readonly JsonObject ReqData;
		public readonly long UserId;
		public readonly long Seq;

		public ApiRequest(GameServer server, JsonObject packet)
		{
			Server = server;
			Packet = packet;
			Api = Json.Str(packet, "api");
			// A reqdata the client left empty arrives as an empty string.
			ReqData = packet["reqdata"] as JsonObject ?? new JsonObject();
			UserId = Json.Long(packet, "user_id", 0);
			Seq = Json.Long(packet, "seq", 0);
		}

		public GameData Data { get { return Server.Data; } }

		/// <summary>The logged-in account of user_id with the sid of its current session; any other request is refused.</summary>
		public Account Account
		{
			get
			{
				Account account = Server.Accounts.Find(UserId);
				if (account == null || account.Sid != Json.Str(Packet, "sid"))
					throw new ApiError(ApiError.NoSession);
				account.Refill(DateTime.UtcNow);
				return account;
			}
		}

		public int Int(string name, int fallback = 0) { return (int)Json.Long(ReqData, name, fallback); }
		public long Long(string name, long fallback = 0) { return Json.Long(ReqData, name, fallback); }
		public string Str(string name) { return Json.Str(ReqData, name); }
	}
}
