using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using GameServerStandIn;
using Xunit;

// The engine stand-in and the client keep their state in statics: these tests run alone.
[CollectionDefinition("Boot", DisableParallelization = true)]
public class BootCollection
{
}

/// <summary>
/// The boot from launch to the village, and a player's input lines from there, through the
/// example's driver and the client's own classes, against the game-server stand-in on loopback.
/// Each run is in a load context of its own, so the engine's and the client's statics start fresh
/// as in a new process.
/// </summary>
[Collection("Boot")]
public class BootTests
{
	// 60 frames a second: two minutes at most.
	private const int MaxFrames = 7200;

	private static readonly string[] ErrorPopups = { "SUBSTATE_MESSAGE_POPUP", "SUBSTATE_NETWORK_ERROR_ALERT" };

	[Fact]
	public void BootReachesTheVillage()
	{
		string[] log = Boot(null);

		Assert.True(Array.IndexOf(log, "state GAMESTATE_TITLE") >= 0 && EndState(log) == "end GAMESTATE_PLAY", string.Join("\n", log));
	}

	[Fact]
	public void LoginErrorEndsInTheErrorPopupNotTheVillage()
	{
		string[] log = Boot("TWReqLogin");

		bool errorPopup = Array.Exists(log, l => Array.Exists(ErrorPopups, p => l.StartsWith("popup " + p, StringComparison.Ordinal)));
		Assert.True(errorPopup && Array.IndexOf(log, "state GAMESTATE_PLAY") < 0, string.Join("\n", log));
	}

	[Fact]
	public void BackKeyInTheVillageOpensTheQuitPopupWhoseNoClosesAndYesQuits()
	{
		// The village's first notice, the daily check board, is closed first: with it on top the back key is the notice's.
		string[] log = Play(new GameServer(0, 0), "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30", "key back", "wait 10",
			"tap Popup867x378/Cancel_Button", "wait 10", "key back", "wait 10", "tap Popup867x378/Confirm_Button", "wait 60");

		int key = Array.IndexOf(log, "key back");
		int quit = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_QUIT_UI", StringComparison.Ordinal));
		Assert.True(key >= 0 && quit > key && Array.FindIndex(log, key, l => l.StartsWith("exception ", StringComparison.Ordinal)) < 0, string.Join("\n", log));
		// No closes the popup and the game goes on; Yes quits it, and the run ends there.
		int no = Array.IndexOf(log, "popup closed SUBSTATE_QUIT_UI");
		int again = Array.FindLastIndex(log, l => l.StartsWith("popup SUBSTATE_QUIT_UI", StringComparison.Ordinal));
		Assert.True(no > quit && again > no && log[log.Length - 2] == "quit" && Array.IndexOf(log, "> wait 60") < 0, string.Join("\n", log));
	}

	private static string EndState(string[] log)
	{
		string end = log[log.Length - 1];
		return end.Substring(0, end.IndexOf(" frames", StringComparison.Ordinal));
	}

	private static string[] Boot(string failingApi)
	{
		GameServer server = new GameServer(0, 0);
		if (failingApi != null) server.FailApis[failingApi] = 1001;
		return Play(server);
	}

	/// <summary>
	/// One run against a server the caller made and set up: starts it, boots the client in a fresh
	/// load context with a fresh saved-data folder, does the lines from the first frame in the
	/// village as if typed, and stops the server. Returns the log, whose last line is
	/// "end STATE frames N", once the lines are done plus a second (or a second after the boot
	/// stops on an error popup).
	/// </summary>
	internal static string[] Play(GameServer server, params string[] lines)
	{
		return Launches(server, lines)[0];
	}

	/// <summary>As Play, for a play longer than two minutes: up to maxFrames frames.</summary>
	internal static string[] Play(GameServer server, int maxFrames, params string[] lines)
	{
		return Launches(server, maxFrames, new[] { lines })[0];
	}

	/// <summary>As Play, one launch of the client after the other, each with its lines, against the one server and with one saved-data folder.</summary>
	internal static string[][] Launches(GameServer server, params string[][] launches)
	{
		return Launches(server, MaxFrames, launches);
	}

	private static string[][] Launches(GameServer server, int maxFrames, string[][] launches)
	{
		string saved = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		server.Start();
		try
		{
			Environment.SetEnvironmentVariable("TW_SERVER_URL", server.GatewayUrl);
			Environment.SetEnvironmentVariable("APP_PERSISTENT_DATA_PATH", saved);
			return Array.ConvertAll(launches, lines => RunIsolated(lines, maxFrames));
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("TW_SERVER_URL", null);
			Environment.SetEnvironmentVariable("APP_PERSISTENT_DATA_PATH", null);
			if (Directory.Exists(saved)) Directory.Delete(saved, true);
		}
	}

	private static string[] RunIsolated(string[] lines, int maxFrames)
	{
		string folder = Path.GetDirectoryName(typeof(Example.BootDriver).Assembly.Location);
		FreshContext context = new FreshContext(folder);
		Assembly example = context.LoadFromAssemblyPath(typeof(Example.BootDriver).Assembly.Location);
		MethodInfo runScript = example.GetType(typeof(Example.BootDriver).FullName).GetMethod(nameof(Example.BootDriver.RunScript));
		return (string[])runScript.Invoke(null, new object[] { maxFrames, lines });
	}

	/// <summary>Loads the program's own assemblies anew from its folder; the framework's are shared.</summary>
	private sealed class FreshContext : AssemblyLoadContext
	{
		private readonly string m_folder;

		public FreshContext(string folder) : base(isCollectible: false)
		{
			m_folder = folder;
		}

		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name.StartsWith("System", StringComparison.Ordinal) || name.Name.StartsWith("Microsoft", StringComparison.Ordinal)) return null;
			string path = Path.Combine(m_folder, name.Name + ".dll");
			return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}
}
