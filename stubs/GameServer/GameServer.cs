// Stands in for the game's server: the HTTP side on 127.0.0.1. POSTs to the gateway carry the client's request
// JSON {api, apiver, sid, seq, timestamp, user_id, reqdata} and get {api, retcode, apiver, timestamp, retdata};
// GETs under /cdn/ serve the game data (WtRSC.dat) and the content index (filesinfo.dat).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
	public class GameServer
	{
		public const string HttpPortSetting = "TW_SERVER_PORT";
		public const string ChatPortSetting = "TW_CHAT_PORT";
		public const int DefaultHttpPort = 8080;
		public const int DefaultChatPort = 8081;
		public const string GatewayPath = "/nordaza/gateway.php";
		public const string ContentsPath = "/cdn/contents/";
		public const string RscPath = "/cdn/rsc";
		public const string FilesInfoName = "filesinfo.dat";
		public const string RscFileName = "WtRSC.dat";
		public const int Success = 100;

		public readonly GameData Data = new GameData();
		public readonly Accounts Accounts;
		public readonly Dictionary<string, Func<ApiRequest, JsonObject>> Handlers = new Dictionary<string, Func<ApiRequest, JsonObject>>();
		/// <summary>Apis answered with the given error retcode instead of being handled (for error-path runs).</summary>
		public readonly Dictionary<string, int> FailApis = new Dictionary<string, int>();
		public Action<string> Log;
		/// <summary>Whole days the stand-in's clock runs ahead of this machine's (TW_SERVER_DAY): the replies'
		/// timestamps, and so the client's clock and weekday, and the league, raid and explore times follow it.</summary>
		public int ClockDays;
		public DateTime UtcNow { get { return DateTime.UtcNow.AddDays(ClockDays); } }
		/// <summary>What the chat stand-in's own side sends a player at each chat login (ChatServer): the server's notice, another
		/// user's line ("name: line") and a friend request from the player of that nickname.</summary>
		public string ChatNotice = Environment.GetEnvironmentVariable(ChatServer.NoticeSetting), ChatLine = Environment.GetEnvironmentVariable(ChatServer.LineSetting), ChatFriend = Environment.GetEnvironmentVariable(ChatServer.FriendSetting);
		/// <summary>The apis from whose first request on the server is under maintenance, and the account asking is
		/// blocked (TW_SERVER_MAINTENANCE, TW_ACCOUNT_BLOCK; null: never); the maintenance's end once begun.</summary>
		public string MaintenanceFrom, BlockFrom;
		public DateTime MaintenanceEnd = DateTime.MinValue;
		/// <summary>The servers (TWServerManager.SERVER_TYPE numbers) the country check lists for the player to pick (TW_SERVER_LIST).</summary>
		public readonly List<int> ServerList = new List<int>();

		public int HttpPort { get; private set; }
		public int ChatPort { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + HttpPort; } }
		public string GatewayUrl { get { return BaseUrl + GatewayPath; } }
		public string ContentsUrl { get { return BaseUrl + ContentsPath; } }
		public string RscUrl { get { return BaseUrl + RscPath; } }

		HttpListener listener;
		Thread acceptThread;
		ChatServer chat;

		/// <summary>Port 0 takes a free port on 127.0.0.1.</summary>
		public GameServer(int httpPort, int chatPort)
		{
			HttpPort = httpPort == 0 ? FreePort() : httpPort;
			ChatPort = chatPort;
			Accounts = new Accounts(Data);
			BootHandlers.Register(this);
			LoadHandlers.Register(this);
			VillageHandlers.Register(this);
			ShopHandlers.Register(this);
			BattleHandlers.Register(this);
			FarmingHandlers.Register(this);
			PostHandlers.Register(this);
			AchievementHandlers.Register(this);
			EquipmentHandlers.Register(this);
			HeroHandlers.Register(this);
			MarketHandlers.Register(this);
			TutorialHandlers.Register(this);
			ExploreHandlers.Register(this);
			TowerHandlers.Register(this);
			ArenaHandlers.Register(this);
			BossHandlers.Register(this);
			HubHandlers.Register(this);
			AccountHandlers.Register(this);
			FriendHandlers.Register(this);
		}

		public void Start()
		{
			chat = new ChatServer(ChatPort);
			chat.Log = Log;
			chat.Server = this;
			chat.CheckLogin = delegate (long channelUserId, int loginKey)
			{
				lock (Accounts)
				{
					Account a = Accounts.FindByPlatform(channelUserId.ToString());
					return a != null && a.Sid != null && ChatServer.LoginKey(a.PlatformUid, a.Sid) == loginKey;
				}
			};
			chat.Start();
			ChatPort = chat.Port;

			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.http" };
			acceptThread.Start();
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
			if (chat != null)
			{
				chat.Stop();
				chat = null;
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void AcceptLoop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = l.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
			}
		}

		void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath;
			byte[] body;
			int status = 200;
			string type = "application/json";
			try
			{
				if (request.HttpMethod == "POST" && path == GatewayPath)
				{
					string text;
					using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
						text = reader.ReadToEnd();
					body = Encoding.UTF8.GetBytes(Handle(text));
				}
				else if (request.HttpMethod == "POST" && path == PostHandlers.CouponPath)
				{
					using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
						body = Encoding.UTF8.GetBytes(PostHandlers.Coupon(this, reader.ReadToEnd()));
				}
				else if (request.HttpMethod == "GET" && path.StartsWith(ContentsPath) && path.EndsWith("/" + FilesInfoName))
				{
					// The content index lists no bundle, so the client's download step finds nothing to fetch.
					body = Encoding.UTF8.GetBytes("[]");
				}
				else if (request.HttpMethod == "GET" && path == RscPath + "/" + GameData.Version + "/" + RscFileName)
				{
					body = Data.RscBytes;
					type = "application/octet-stream";
				}
				else
				{
					status = 404;
					body = Encoding.UTF8.GetBytes("not found");
					type = "text/plain";
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
				type = "text/plain";
			}
			if (Log != null)
				Log(request.HttpMethod + " " + path + " " + status);
			try
			{
				response.StatusCode = status;
				response.ContentType = type;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
				response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>Answers one request JSON with the reply JSON. Usable in-process without HTTP.</summary>
		public string Handle(string requestJson)
		{
			JsonObject packet;
			try
			{
				packet = JsonNode.Parse(requestJson) as JsonObject;
			}
			catch (Exception)
			{
				packet = null;
			}
			if (packet == null || Json.Str(packet, "api") == null)
			{
				// Without an api the client cannot read the reply either; it reports 444 itself.
				JsonObject bad = new JsonObject();
				bad["retcode"] = ApiError.BadRequest;
				return bad.ToJsonString();
			}

			ApiRequest req = new ApiRequest(this, packet);
			int retcode = Success;
			JsonObject retdata = null;
			Func<ApiRequest, JsonObject> handler;
			lock (Accounts)
			{
				int forced;
				if (FailApis.TryGetValue(req.Api, out forced))
				{
					retcode = forced;
				}
				else if ((forced = AccountHandlers.Gate(req)) != Success)
				{
					retcode = forced;
				}
				else if (!Handlers.TryGetValue(req.Api, out handler))
				{
					retcode = ApiError.UnknownApi;
				}
				else
				{
					try
					{
						retdata = handler(req);
					}
					catch (ApiError e)
					{
						retcode = e.Retcode;
					}
				}
			}

			JsonObject reply = new JsonObject();
			reply["api"] = req.Api;
			reply["retcode"] = retcode;
			reply["apiver"] = packet["apiver"] != null ? packet["apiver"].DeepClone() : null;
			reply["timestamp"] = Now() + ClockDays * 86400L;
			reply["retdata"] = retdata ?? new JsonObject();
			if (Log != null)
				Log(req.Api + " -> " + retcode);
			return reply.ToJsonString();
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Date-time text as the client's Util.ConvertDateTimeStringToUnixTime reads it.</summary>
		public static string DateText(DateTime utc)
		{
			return utc.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
