/*
 * Runs the client's request path end to end against a local HTTP gateway. Scene boots the game
 * once per class, listens on a free loopback port and points the server-URL setting at it. Each
 * test sets Scene.Reply to choose the gateway's answer, queues requests with
 * TWNetwork.RequestPacket, and pumps Engine.Step until the result is processed. TWNetwork's queue
 * and sequence counters are static, so tests clear the queue and measure sequence numbers relative
 * to their value at the start. JSONObject parsing and printing, and ProtoLoader reading serialized
 * WtRSC bytes, are checked without the gateway.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarsaTo;
using UnityEngine;
using Xunit;

/// <summary>
/// The client's packet path: the envelope TWNetwork.RequestPacket queues, and how TWNetwork's
/// frame handles the reply (DealWith__ReceivePacket), sent over the client's own WWW to a
/// gateway on loopback that answers as each test says; then the server-time estimates.
/// </summary>
[Collection("Engine")]
public class ClientNetworkTests : IClassFixture<ClientNetworkTests.Scene>
{
	/// <summary>
	/// Reply sends this back as every reply's timestamp, so a retcode 100 reply sets
	/// TWNetwork.server_time to exactly this value.
	/// </summary>
	private const int ServerTime = 1700000000; // 2023-11-14 22:13:20 UTC

	private readonly Scene m_scene;

	public ClientNetworkTests(Scene scene)
	{
		m_scene = scene;
		// xUnit builds a new instance for each test, so every test starts with an empty static
		// queue and is not shifted by packets an earlier test left behind.
		TWNetwork.ClearPacketAndQueue();
	}

	[Fact]
	public void RequestPacket_QueuesTheEnvelope_WithSeqCountingUp_AndUserIdZeroOnlyBeforeLogin()
	{
		TWNetwork.server_sid = "sid-7";
		TWNetwork.server_time = ServerTime;
		// MyStat is a static singleton that may survive from another test, so a UserStat is
		// created only when none exists yet.
		if (UserStat.MyStat == null) new GameObject("UserStat").AddComponent<UserStat>();
		UserStat.MyStat.Userid = 4242;
		// server_Sequence carries over between tests, so the expected seq values are offsets from
		// this reading.
		int seq = TWNetwork.server_Sequence;

		JSONObject preLogin = TWNetwork.RequestPacket("TWReqGetRscVersion").reqPacket;
		JSONObject afterLogin = TWNetwork.RequestPacket("TWReqNicknameSetting", "Ann").reqPacket;

		// Nothing is sent here because no frame runs; both envelopes stay queued until the clear
		// at the end.
		Assert.Equal(2, TWNetwork.PacketQueue.Count);
		Assert.Equal(new[] { "api", "apiver", "sid", "seq", "timestamp", "user_id", "reqdata" }, preLogin.keys);
		// Both calls see Userid 4242, yet the version request carries user_id 0, so the value
		// depends on the api and not on when MyStat was filled. Seq rises by one per call: seq +
		// 1, then seq + 2.
		Assert.Equal(("TWReqGetRscVersion", "sid-7", seq + 1, ServerTime, 0L), (preLogin["api"].str, preLogin["sid"].str, preLogin["seq"].i, preLogin["timestamp"].i, preLogin["user_id"].n));
		Assert.Equal(Game.backwardCompatibility.api_ver.ToString(), preLogin["apiver"].ToString());
		// A request class that adds nothing sends reqdata as an empty string.
		Assert.Equal("\"\"", preLogin["reqdata"].ToString());
		Assert.Equal(("TWReqNicknameSetting", seq + 2, 4242L), (afterLogin["api"].str, afterLogin["seq"].i, afterLogin["user_id"].n));
		Assert.Equal("{\"nickname\":\"Ann\"}", afterLogin["reqdata"].ToString());
		TWNetwork.ClearPacketAndQueue();
	}

	[Fact]
	public void Retcode100_RunsTheRequestClassHandler_AndSetsTheServerTime()
	{
		// sent_Sequence counts packets actually sent, so one exchange must advance it by exactly
		// one.
		int sent = TWNetwork.sent_Sequence;

		// The handler turns the version array of name/ver pairs into a Dictionary<string, int>
		// under "versions" in result.packet.
		TWNetResult result = Exchange("TWReqGetRscVersion", request => Reply(request, true, 100, "{\"version\":[{\"name\":\"dungeon\",\"ver\":3},{\"name\":\"general\",\"ver\":5}]}"));

		Assert.Equal("TWReqGetRscVersion", m_scene.LastRequest["api"].str);
		Assert.True(result.ReceivedPacketSucceeded);
		Assert.Equal(new Dictionary<string, int> { { "dungeon", 3 }, { "general", 5 } }, Assert.IsType<Dictionary<string, int>>(result.packet["versions"]));
		Assert.Equal(ServerTime, TWNetwork.server_time);
		// The estimate adds the whole seconds since the time arrived; these zero-length frames
		// take under a second, so a one-second window is enough.
		Assert.InRange(TWNetwork.UtcCurrentServerTime, ServerTime, ServerTime + 1);
		Assert.Empty(TWNetwork.PacketQueue);
		Assert.Equal(sent + 1, TWNetwork.sent_Sequence);
	}

	[Theory]
	[InlineData(true, 1001, 1001)] // a server error code
	[InlineData(false, 100, 444)]  // a reply without api cannot be read
	public void OtherRetcode_FailsThePacket_KeepsTheServerTime_AndShowsTheMessage(bool withApi, int retcode, int expected)
	{
		// A value that no reply carries, so the test can see that a failed reply leaves
		// server_time untouched.
		TWNetwork.server_time = 5;

		// With withApi false, Reply leaves out the "api" key entirely, so even retcode 100 fails
		// and the result reports 444.
		TWNetResult result = Exchange("TWReqGetRscVersion", request => Reply(request, withApi, retcode, "{\"version\":[]}"));

		Assert.False(result.ReceivedPacketSucceeded);
		Assert.Equal(expected, result.ReceivedPacketRetcode);
		Assert.False(result.packet.ContainsKey("versions"));
		Assert.Equal(5, TWNetwork.server_time);
		Assert.Empty(TWNetwork.PacketQueue);
		// The failure pushes a message popup onto Game's substate stack; popping it keeps it from
		// lingering into the next test.
		Assert.True(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP));
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP, true);
	}

	[Fact]
	public void ServerTimeEstimates_AddTheWholeSecondsSinceTheServerTimeArrived()
	{
		// Backdating systemtime_last_get_servertime by 90 makes every estimate below count 90
		// elapsed seconds without waiting.
		TWNetwork.Instance.Set_Server_time(ServerTime);
		// As if the server time had arrived 90 seconds ago.
		TWNetwork.systemtime_last_get_servertime -= 90;

		long utc = TWNetwork.UtcCurrentServerTime;
		DateTime utcTime = TWNetwork.UtcCurrentServerDateTime;
		int offset = Util.LocalTimeZoneOffset;
		// expected is the UTC instant 90 seconds after ServerTime.
		DateTime expected = new DateTime(2023, 11, 14, 22, 14, 50, DateTimeKind.Utc);

		Assert.InRange(utc, ServerTime + 90, ServerTime + 91);
		Assert.InRange(utcTime, expected, expected.AddSeconds(1));
		// The Estimated and Local forms include the local zone offset in seconds. For example,
		// with an offset of 3600 the value is about ServerTime + 3690, so subtracting the offset
		// returns to the UTC figure.
		Assert.InRange(TWNetwork.EstimatedCurrentServerTime - offset, ServerTime + 90, ServerTime + 91);
		Assert.InRange(TWNetwork.LocalServerTimeWithTimeZone - offset, ServerTime + 90, ServerTime + 91);
		Assert.InRange(TWNetwork.EstimatedCurrentServerDateTime, expected.AddSeconds(offset), expected.AddSeconds(offset + 1));
		Assert.InRange(TWNetwork.LocalServerDateTimeWithTimeZone, expected.AddSeconds(offset), expected.AddSeconds(offset + 1));
	}

	[Fact]
	public void ARetriedRequest_TakesTheFirstQueuedSeq_AndTheQueuedOnesMoveUp_EachSentOnceInThatOrder()
	{
		// The first send fails (an HTTP error) while two more requests wait in the queue; the player answers Yes to the retry.
		List<string> sent = new List<string>();
		int seq = TWNetwork.server_Sequence;
		// The gateway calls this on its own task thread, so sent is locked. The first call finds
		// Count 1 and answers null, giving HTTP 500. Each entry records the timestamp tag and the
		// seq offset from the test's start.
		m_scene.Reply = request =>
		{
			lock (sent) sent.Add("request " + request["timestamp"].i + " seq " + (request["seq"].i - seq));
			return sent.Count == 1 ? null : Reply(request, true, 100, "{\"version\":[]}");
		};
		// Each request is told by the timestamp it carries: 1, 2 and 3.
		TWNetResult[] results = new TWNetResult[3];
		for (int i = 0; i < 3; i++)
		{
			// Each envelope takes server_time as its timestamp when queued, so the three requests
			// carry 1, 2 and 3.
			TWNetwork.server_time = i + 1;
			results[i] = TWNetwork.RequestPacket("TWReqGetRscVersion");
		}
		Stopwatch clock = Stopwatch.StartNew();
		// Frames are pumped until the failed send raises the retry alert, with a 10-second cap;
		// the gateway log becomes the failure message.
		while (!TWNetwork.IsExistNetErrorAlertPopup && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			Engine.Step(0f);
			Thread.Sleep(2);
		}
		Assert.True(TWNetwork.IsExistNetErrorAlertPopup, string.Join("\n", sent));

		((NetworkErrorAlertPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT)).YesButton();

		// The retried request takes seq 2, the first queued one's; the queued ones move up to 3 and 4.
		Assert.Equal(new[] { seq + 2, seq + 3, seq + 4 }, Array.ConvertAll(results, r => r.reqPacket["seq"].i));
		// Then each is sent once, in that order, and each reply is handled.
		while (Array.Exists(results, r => !r.process_finished) && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			// Sleeping between frames gives the gateway thread time to answer.
			Engine.Step(0f);
			Thread.Sleep(2);
		}
		// Ten extra frames after everything finishes let any further resend reach the gateway
		// before the log is compared.
		for (int i = 0; i < 10; i++)
			Engine.Step(0f);
		string text = string.Join("\n", sent);
		// Four sends in all: request 1 goes out once with seq offset 1 and fails, then once more
		// with 2; requests 2 and 3 follow with 3 and 4.
		Assert.Equal(new[] { "request 1 seq 1", "request 1 seq 2", "request 2 seq 3", "request 3 seq 4" }, sent);
		Assert.True(Array.TrueForAll(results, r => r.process_finished && r.ReceivedPacketSucceeded) && TWNetwork.PacketQueue.Count == 0, text);
		TWNetwork.ClearPacketAndQueue();
	}

	[Fact]
	public void ARequestWithNoReplyAfterThirtySeconds_IsMarkedTimedOut_AndTheRetryPromptOpens()
	{
		// The gateway holds the reply back while thirty seconds of frames pass.
		ManualResetEventSlim held = new ManualResetEventSlim();
		// Serve handles one request at a time, so while held blocks, the gateway answers nothing
		// at all.
		m_scene.Reply = request => { held.Wait(); return Reply(request, true, 100, "{\"version\":[]}"); };
		TWNetResult result = TWNetwork.RequestPacket("TWReqGetRscVersion");
		// The first frame sends the request, the 30-second frame advances game time in one step,
		// and the final zero frame follows it. The mark and the alert are both read before the
		// reply is released.
		Engine.Step(0f);
		Engine.Step(30f);
		Engine.Step(0f);
		// Releasing the gate lets the late first reply through; the values checked have already
		// been captured above.
		held.Set();
		bool timedOut = result.kdw, prompted = TWNetwork.IsExistNetErrorAlertPopup;

		// Yes sends it again; its reply is handled and the mark cleared.
		((NetworkErrorAlertPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT)).YesButton();
		Stopwatch clock = Stopwatch.StartNew();
		while (!result.process_finished && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			Engine.Step(0f);
			Thread.Sleep(2);
		}
		// The queue is cleared before the single assert, so a failure still leaves no packets
		// queued for the next test.
		TWNetwork.ClearPacketAndQueue();
		Assert.True(timedOut && prompted && result.process_finished && result.ReceivedPacketSucceeded && !result.kdw);
	}

	[Fact]
	public void APhotoWhoseDownloadFails_KeepsTheStoredFile_AndShowsIt()
	{
		// An earlier download stored a 3x2 PNG (its header is all the engine stand-in reads); now the server answers an HTTP error.
		byte[] stored = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2 };
		string folder = DeviceFilePathManager.PersistentDataPath() + "/texture/";
		Directory.CreateDirectory(folder);
		// The file name matches LoadImage's fourth argument, and the test later checks that the
		// failed download leaves these bytes unchanged.
		File.WriteAllBytes(folder + "photo-7", stored);
		// Every request now gets HTTP 500.
		m_scene.Reply = request => null;
		GameObject photo = new GameObject("Photo");
		photo.AddComponent<PackedSprite>();
		PackedSprite shown = null;

		// The URL points at the gateway through the server-URL setting; the callback stores the
		// sprite that is finally shown.
		TextureFileManager.LoadImage(photo.transform, photo.transform, Environment.GetEnvironmentVariable(TWServerManager.SERVER_URL_SETTING) + "photo-7.png", "photo-7", false, sprite => shown = sprite);
		Stopwatch clock = Stopwatch.StartNew();
		while (shown == null && clock.Elapsed < TimeSpan.FromSeconds(3))
		{
			Engine.Step(0f);
			Thread.Sleep(2);
		}

		Assert.Equal(stored, File.ReadAllBytes(folder + "photo-7"));
		// A width of 3 and a scale of (3, 2, 1) show that the sprite is built from the stored
		// file's size.
		Assert.True(shown != null && shown.renderer.material.mainTexture.width == 3 && photo.transform.localScale == new Vector3(3f, 2f, 1f));
	}

	/// <summary>Sends the request and runs frames until TWNetwork has handled the reply.</summary>
	private TWNetResult Exchange(string api, Func<JSONObject, string> reply)
	{
		// The reply is installed before queueing, so the gateway thread already sees it when this
		// request arrives.
		m_scene.Reply = reply;
		TWNetResult result = TWNetwork.RequestPacket(api);
		Stopwatch clock = Stopwatch.StartNew();
		while (!result.process_finished && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			// No time passes in these frames: only the packet moves, no timer of the game.
			Engine.Step(0f);
			Thread.Sleep(2);
		}
		// Without this check, a timed-out wait would return an unfinished result and the caller's
		// asserts would fail less clearly.
		Assert.True(result.process_finished, "no reply handled within 10 s");
		return result;
	}

	/// <summary>The gateway's reply envelope, with the request's own api version echoed.</summary>
	private static string Reply(JSONObject request, bool withApi, int retcode, string retdata)
	{
		// With withApi false the key is left out entirely rather than sent blank.
		string api = withApi ? "\"api\":\"" + request["api"].str + "\"," : string.Empty;
		// The apiver value is concatenated as the request's own JSON text, so it is echoed exactly
		// as it was sent.
		return "{" + api + "\"retcode\":" + retcode + ",\"apiver\":" + request["apiver"] + ",\"timestamp\":" + ServerTime + ",\"retdata\":" + retdata + "}";
	}

	/// <summary>
	/// The boot scene with Game started (its states and popups registered), then Game's own
	/// frames stopped so the title never loads, and a gateway on loopback that TW_SERVER_URL names.
	/// </summary>
	public sealed class Scene : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		/// <summary>
		/// A unique temporary folder per fixture, used as the persistent data path and deleted on
		/// Dispose.
		/// </summary>
		private readonly string m_saved = Path.Combine(Path.GetTempPath(), "clienttests-" + Guid.NewGuid().ToString("N"));

		public Func<JSONObject, string> Reply;
		/// <summary>
		/// Written on the gateway thread and read on the test thread, hence volatile.
		/// </summary>
		public volatile JSONObject LastRequest;

		public Scene()
		{
			// HttpListener prefixes must end with "/".
			string url = "http://127.0.0.1:" + FreePort() + "/gateway/";
			m_listener.Prefixes.Add(url);
			m_listener.Start();
			Task.Run(Serve);
			Environment.SetEnvironmentVariable(TWServerManager.SERVER_URL_SETTING, url);
			Environment.SetEnvironmentVariable("APP_PERSISTENT_DATA_PATH", m_saved);
			// One frame starts Game and registers its states; disabling Game afterwards stops its
			// own frames, so later Engine.Step calls advance only what the tests drive.
			Example.BootScene.Load();
			Engine.Step(0f);
			Game.Instance.enabled = false;
		}

		public void Dispose()
		{
			m_listener.Stop();
			// Clearing both settings keeps later code from reaching a stopped listener or a
			// deleted folder.
			Environment.SetEnvironmentVariable(TWServerManager.SERVER_URL_SETTING, null);
			Environment.SetEnvironmentVariable("APP_PERSISTENT_DATA_PATH", null);
			if (Directory.Exists(m_saved)) Directory.Delete(m_saved, true);
		}

		private async Task Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				// GetContextAsync throws once Stop is called, which ends the loop.
				try { context = await m_listener.GetContextAsync(); }
				catch (Exception) { return; }
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				// The whole body is read as UTF-8; malformed text yields a NULL-type JSONObject
				// rather than an exception.
				JSONObject request = new JSONObject(body);
				LastRequest = request;
				string answer = Reply(request);
				// A null answer is an HTTP error, as a lost connection gives.
				if (answer == null) context.Response.StatusCode = 500;
				byte[] reply = Encoding.UTF8.GetBytes(answer ?? string.Empty);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
		}

		private static int FreePort()
		{
			// Port 0 lets the system choose a free port; the probe is stopped so HttpListener can
			// bind that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}

/// <summary>JSONObject, the form of every packet: parsing, printing and building.</summary>
public class JSONObjectTests
{
	[Fact]
	public void Parse_ReadsNestedObjectsArraysNumbersAndNull_AndPrintsThemBackCompact()
	{
		string text = " { \"user\" : { \"id\" : 7, \"name\" : \"Ann\", \"tags\" : [ \"a\", \"b\" ], \"ok\" : true, \"none\" : null },"
			+ " \"list\" : [ 1, [ 2, -3 ], { } ], \"big\" : 12345678901, \"rate\" : 0.5, \"exp\" : -1.25e2 } ";

		// Whitespace around every token is accepted.
		JSONObject json = new JSONObject(text);

		JSONObject user = json["user"];
		Assert.Equal((7, "Ann", true), (user["id"].i, user["name"].str, user["ok"].b));
		Assert.Equal(new[] { "a", "b" }, user["tags"].list.ConvertAll(t => t.str));
		Assert.Equal(JSONObject.Type.NULL, user["none"].type);
		Assert.Null(user["missing"]);
		Assert.Equal(3, json["list"].Count);
		Assert.Equal(-3, json["list"][1][1].i);
		Assert.Equal(JSONObject.Type.OBJECT, json["list"][2].type);
		// An index past the end gives null, as a missing key does two checks earlier.
		Assert.Null(json["list"][3]);
		// 12345678901 is beyond the int range; n holds it as a long.
		Assert.Equal(12345678901L, json["big"].n);
		// For 0.5, d keeps the fraction while n gives 0.
		Assert.Equal((0.5, 0L), (json["rate"].d, json["rate"].n));
		Assert.Equal(-125.0, json["exp"].d);
		// Printing drops all whitespace and writes -1.25e2 as -125.
		Assert.Equal("{\"user\":{\"id\":7,\"name\":\"Ann\",\"tags\":[\"a\",\"b\"],\"ok\":true,\"none\":null},"
			+ "\"list\":[1,[2,-3],{}],\"big\":12345678901,\"rate\":0.5,\"exp\":-125}", json.ToString());
	}

	[Fact]
	public void Strings_AreUnescapedOnParse_AndEscapedOnPrint()
	{
		JSONObject parsed = new JSONObject("\"q\\\"b\\\\s\\/n\\n\\tu\\u00e9\"");
		Assert.Equal("q\"b\\s/n\n\tu\u00e9", parsed.str);

		JSONObject built = new JSONObject();
		built.AddField("s", "a\"b\\c\nd\u0001");
		string printed = built.ToString();

		Assert.Equal("{\"s\":\"a\\\"b\\\\c\\nd\\u0001\"}", printed);
		Assert.Equal("a\"b\\c\nd\u0001", new JSONObject(printed)["s"].str);
	}

	[Fact]
	public void Building_AddMakesTheType_SetFieldReplacesInPlace_AndNullStringsPrintAsNull()
	{
		JSONObject packet = JSONObjectPool.Get();
		packet.AddField("a", 1);
		packet.AddField("b", (string)null);
		// SetField on an existing key replaces its value in place, so "a" stays first; on a
		// missing key ("c") it appends.
		packet.SetField("a", "one");
		packet.SetField("c", true);
		JSONObject list = JSONObjectPool.Get();
		list.Add(1.5f);
		list.Add(2L);
		packet.AddField("list", list);

		Assert.Equal("{\"a\":\"one\",\"b\":null,\"c\":true,\"list\":[1.5,2]}", packet.ToString());
	}

	[Theory]
	[InlineData("{\"a\":1")]       // unclosed object
	[InlineData("[1,]")]          // missing value
	[InlineData("{\"a\" 1}")]      // missing colon
	[InlineData("{a:1}")]         // unquoted key
	[InlineData("\"open")]        // unclosed string
	[InlineData("\"bad\\q\"")]     // unknown escape
	[InlineData("{\"a\":1} x")]    // text after the value
	[InlineData("")]
	public void MalformedText_GivesANullObject(string text)
	{
		// Each malformed input, including empty text, gives a NULL object printing "null" instead
		// of throwing.
		JSONObject json = new JSONObject(text);

		Assert.Equal(JSONObject.Type.NULL, json.type);
		Assert.Equal("null", json.ToString());
	}
}

/// <summary>Game data (GarsaTo.WtRSC) loaded through the client's ProtoLoader.</summary>
public class ProtoLoaderTests
{
	/// <summary>
	/// Builds a two-protocol WtRSC and serializes it with WtRSCProtocol; both ProtoLoader tests
	/// read these bytes back.
	/// </summary>
	private static byte[] WriteWtRSC()
	{
		Unit knight = new Unit { rsc_id = 11, name = "knight", img_id = 1101 };
		Dungeon dungeon = new Dungeon { dungeonId = 2, opened = true, stages = new List<Stage> { new Stage { stageId = 201, ClearStar = 3 } } };
		WtRSC data = new WtRSC
		{
			Protocols = new List<MetaInfo>
			{
				new UnitProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, Unit> { { 11, knight } } },
				new DungeonProtocol { Dungeons = new Dictionary<int, Dungeon> { { 2, dungeon } } },
			}
		};
		using (MemoryStream stream = new MemoryStream())
		{
			new WtRSCProtocol().Serialize(stream, data);
			return stream.ToArray();
		}
	}

	private static void AssertLoaded(WtRSC read)
	{
		Assert.Equal(2, read.Protocols.Count);
		// List order survives the round trip, and each entry comes back as its own subclass.
		Unit unit = Assert.IsType<UnitProtocol>(read.Protocols[0]).__n4bf5122f344554c53bde2ebb[11];
		Assert.Equal(("knight", 1101), (unit.name, unit.img_id));
		Dungeon dungeon = Assert.IsType<DungeonProtocol>(read.Protocols[1]).Dungeons[2];
		Assert.True(dungeon.opened);
		Assert.Equal((201, 3), (dungeon.stages[0].stageId, dungeon.stages[0].ClearStar));
	}

	[Fact]
	public void LoadFromFile_ReadsTheGameData_AndAMissingFileGivesNull()
	{
		// A unique temporary name, so the missing-file check after the delete cannot hit another
		// file.
		string path = Path.Combine(Path.GetTempPath(), "GarsaTo-" + Guid.NewGuid().ToString("N") + ".WtRSC");
		File.WriteAllBytes(path, WriteWtRSC());
		try
		{
			AssertLoaded(ProtoLoader.LoadFromFile<WtRSC>(path));
		}
		finally
		{
			File.Delete(path);
		}

		// The file was deleted in the finally block, so this load of the same path must return
		// null rather than throw.
		Assert.Null(ProtoLoader.LoadFromFile<WtRSC>(path));
	}

	[Fact]
	public void Deserialize_ReadsTheGameDataFromBytes_AndBrokenBytesGiveNull()
	{
		AssertLoaded(ProtoLoader.Deserialize<WtRSC>(WriteWtRSC()));

		// Field 1 with wire type 7, which protobuf does not have.
		Assert.Null(ProtoLoader.Deserialize<WtRSC>(new byte[] { 0x0F, 0x01 }));
	}
}
