// Stands in for the game's server: the console entry. It reads the ports from the arguments or the
// environment (TW_SERVER_PORT, TW_CHAT_PORT) and runs the server on 127.0.0.1 until Enter or Ctrl+C.
// TW_SERVER_FAIL="TWReqLogin=1001,..." makes the named apis answer with that error retcode; TW_ACCOUNT_LEVEL
// sets the level a new player starts at; TW_ACCOUNT_HEROES="10001:30:10,10001:30" gives a new player more heroes
// (rsc id, level, power-up level); TW_ACCOUNT_BOOSTER=12 starts a new player with the gold and exp boosters running
// for that many hours; TW_PROLOGUE=1 starts a new player before the prologue, with no nickname yet;
// TW_SERVER_MAINTENANCE=api / TW_ACCOUNT_BLOCK=api start the maintenance / a block at the first request of that api;
// TW_SERVER_LIST="95,96" lists those servers (TWServerManager.SERVER_TYPE numbers) in the country check's reply;
// TW_SERVER_DAY=Monday runs the stand-in's clock ahead to the next Monday (today when it is one), the day the boss raids follow.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public const string FailSetting = "TW_SERVER_FAIL";
		/// <summary>The level a new player's account starts at (default 1).</summary>
		public const string LevelSetting = "TW_ACCOUNT_LEVEL";
		/// <summary>Heroes a new player's account gets beside the starter heroes (HeroHandlers.AddHeroes).</summary>
		public const string HeroesSetting = "TW_ACCOUNT_HEROES";
		/// <summary>Hours the gold and exp boosters of a new player's account run (ShopHandlers.StartBoosters).</summary>
		public const string BoosterSetting = "TW_ACCOUNT_BOOSTER";
		/// <summary>Set to 1: a new player starts before the prologue, with the boot tutorials 1-4 not done.</summary>
		public const string PrologueSetting = "TW_PROLOGUE";
		public const string MaintenanceSetting = "TW_SERVER_MAINTENANCE";
		public const string BlockSetting = "TW_ACCOUNT_BLOCK";
		public const string ServerListSetting = "TW_SERVER_LIST";
		/// <summary>A weekday name: the stand-in's clock runs ahead to that day (GameServer.ClockDays).</summary>
		public const string DaySetting = "TW_SERVER_DAY";

		public static int Main(string[] args)
		{
			int httpPort = Setting(args, 0, GameServer.HttpPortSetting, GameServer.DefaultHttpPort);
			int chatPort = Setting(args, 1, GameServer.ChatPortSetting, GameServer.DefaultChatPort);
			if (httpPort < 0 || chatPort < 0)
			{
				Console.Error.WriteLine("usage: GameServer [http_port [chat_port]]  (or TW_SERVER_PORT / TW_CHAT_PORT)");
				return 2;
			}

			GameServer server = new GameServer(httpPort, chatPort);
			string fail = Environment.GetEnvironmentVariable(FailSetting);
			if (!string.IsNullOrEmpty(fail))
			{
				foreach (string item in fail.Split(','))
				{
					string[] pair = item.Split('=');
					int code;
					if (pair.Length != 2 || !int.TryParse(pair[1], out code))
					{
						Console.Error.WriteLine(FailSetting + ": expected api=retcode[,api=retcode]");
						return 2;
					}
					server.FailApis[pair[0].Trim()] = code;
				}
			}
			string levelText = Environment.GetEnvironmentVariable(LevelSetting);
			if (!string.IsNullOrEmpty(levelText))
			{
				int level;
				if (!int.TryParse(levelText, out level) || level < 1 || level > GameData.MaxLevel)
				{
					Console.Error.WriteLine(LevelSetting + ": expected a level from 1 to " + GameData.MaxLevel);
					return 2;
				}
				server.Accounts.NewAccount += a => a.Exp = GameData.UserLevelExp[level - 1];
			}
			string heroes = Environment.GetEnvironmentVariable(HeroesSetting);
			if (!string.IsNullOrEmpty(heroes))
				server.Accounts.NewAccount += a => HeroHandlers.AddHeroes(a, heroes);
			string boosterText = Environment.GetEnvironmentVariable(BoosterSetting);
			if (!string.IsNullOrEmpty(boosterText))
			{
				int hours;
				if (!int.TryParse(boosterText, out hours) || hours < 1)
				{
					Console.Error.WriteLine(BoosterSetting + ": expected the hours the boosters run, 1 or more");
					return 2;
				}
				server.Accounts.NewAccount += a => ShopHandlers.StartBoosters(a, hours);
			}
			if (Environment.GetEnvironmentVariable(PrologueSetting) == "1")
			{
				server.Accounts.NewAccount += TutorialHandlers.BeforePrologue;
			}
			server.MaintenanceFrom = Environment.GetEnvironmentVariable(MaintenanceSetting);
			server.BlockFrom = Environment.GetEnvironmentVariable(BlockSetting);
			string servers = Environment.GetEnvironmentVariable(ServerListSetting);
			if (!string.IsNullOrEmpty(servers))
			{
				foreach (string item in servers.Split(','))
				{
					int type;
					if (!int.TryParse(item, out type))
					{
						Console.Error.WriteLine(ServerListSetting + ": expected server numbers, as 95,96");
						return 2;
					}
					server.ServerList.Add(type);
				}
			}
			string day = Environment.GetEnvironmentVariable(DaySetting);
			DayOfWeek weekday;
			if (!string.IsNullOrEmpty(day))
			{
				if (!Enum.TryParse(day, true, out weekday))
				{
					Console.Error.WriteLine(DaySetting + ": expected a weekday name");
					return 2;
				}
				server.ClockDays = BossHandlers.DaysUntil(weekday);
			}
			server.Log = Console.WriteLine;
			server.Start();
			Console.WriteLine("game server on " + server.GatewayUrl + ", chat on 127.0.0.1:" + server.ChatPort);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
			if (!Console.IsInputRedirected)
			{
				new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
			}
			stop.WaitOne();
			server.Stop();
			return 0;
		}

		/// <summary>The argument at index, else the environment variable, else the default; -1 when not a port.</summary>
		static int Setting(string[] args, int index, string name, int fallback)
		{
			string text = args.Length > index ? args[index] : Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrEmpty(text))
				return fallback;
			int port;
			if (!int.TryParse(text, out port) || port < 0 || port > 65535)
				return -1;
			return port;
		}
	}
}
