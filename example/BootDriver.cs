// The start's frame loop: runs the boot scene frame by frame, logs each game state and popup entered, taps "touch to start" as a player does, and does the player's input lines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the engine's part for the client: loads the boot scene (Awake), then runs frames
	/// (Start, Update, Invoke, coroutines) at 60 per second of real time, since the client times
	/// its requests in frame time. Each frame it notes the game state and the popups stacked, and
	/// on the title screen it taps the title background once "touch to start" shows. From the first
	/// frame in the village it does the lines given to Input, one a frame, at the start of the frame
	/// (see InputLines.cs).
	/// </summary>
	public sealed partial class BootDriver
	{
		public const float FrameTime = 1f / 60f;

		// A player taps again if nothing happened for a second.
		private const int TapInterval = 60;

		// The popups a boot that fails before the village stops on.
		private static readonly Game.SUB_GAME_STATE[] s_errorPopups = { Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP, Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT };

		private static readonly Game.SUB_GAME_STATE[] s_popups = (Game.SUB_GAME_STATE[])Enum.GetValues(typeof(Game.SUB_GAME_STATE));

		private readonly HashSet<Game.SUB_GAME_STATE> m_stacked = new HashSet<Game.SUB_GAME_STATE>();
		private readonly Stopwatch m_clock = new Stopwatch();
		private Game.GAME_STATE m_state = Game.GAME_STATE.GAMESTATE_NONE;
		private int m_lastTap = -TapInterval;

		/// <summary>Every line logged: "state X", "popup X", "popup closed X", "tap …", "> line" and its outcome, "exception …".</summary>
		public readonly List<string> Log = new List<string>();

		/// <summary>Where each log line goes as well (the console by default; null for none).</summary>
		public Action<string> Output = Console.WriteLine;

		/// <summary>False runs frames back to back instead of at 60 per second.</summary>
		public bool RealTime = true;

		/// <summary>
		/// True runs a frame at once, not at real time, while the client waits on nothing outside:
		/// in the village, with no game request queued or in flight, and a half second (30 frames)
		/// past the last input line, so that what a line sends (a request, a chat message) is
		/// answered in real time. The tests' runs use it; the boot itself always runs at real time.
		/// </summary>
		public bool FastWhenIdle;

		// Real time in milliseconds at which the next frame is due.
		private double m_due;
		private int m_lastLineFrame;

		// The last exception logged, and how many times it came again since.
		private string m_lastException;
		private int m_repeats;

		public int Frame { get; private set; }

		public Game.GAME_STATE State { get { return Game.GameState; } }

		public bool IsStacked(Game.SUB_GAME_STATE popup)
		{
			return m_stacked.Contains(popup);
		}

		/// <summary>Loads the boot scene: its objects are created and get Awake; Start comes with the first frame.</summary>
		public void Start()
		{
			Application.logMessageReceived += OnLog;
			BootScene.Load();
			m_clock.Start();
		}

		/// <summary>Runs one frame; false once the game asked to quit.</summary>
		public bool Step()
		{
			double now = m_clock.Elapsed.TotalMilliseconds;
			if (RealTime && !(FastWhenIdle && Idle()))
			{
				// Frames keep to 60 a second; one that comes late (or after frames run at once) starts the count anew.
				m_due = Math.Max(m_due + FrameTime * 1000.0, now - FrameTime * 1000.0);
				if (m_due > now) Thread.Sleep((int)(m_due - now));
			}
			else m_due = now;
			RunLine();
			UnityEngine.Input.SetFrame(m_keys, m_pointer, new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			m_keys.Clear();
			m_pointer = false;
			Engine.Step(FrameTime);
			Frame++;
			Watch();
			TapToStart();
			if (Engine.QuitRequested) Write("quit");
			return !Engine.QuitRequested;
		}

		/// <summary>Runs frames until stop says so, the game quits or maxFrames have run (0: no limit).</summary>
		public void Run(int maxFrames, Func<BootDriver, bool> stop)
		{
			while ((maxFrames <= 0 || Frame < maxFrames) && Step())
			{
				if (stop != null && stop(this)) return;
			}
		}

		private bool Idle()
		{
			// The title and the game data's load also wait on downloads and sign-in replies: they keep to real time.
			if (Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE || Game.GameState == Game.GAME_STATE.GAMESTATE_GAMEINIT) return false;
			return m_linesStarted && Frame - m_lastLineFrame >= 30 && TWNetwork.PacketQueue.Count == 0;
		}

		private void Watch()
		{
			if (Game.GameState != m_state)
			{
				m_state = Game.GameState;
				Write("state " + m_state);
			}
			foreach (Game.SUB_GAME_STATE popup in s_popups)
			{
				if (popup == Game.SUB_GAME_STATE.SUBSTATE_NONE || popup == Game.SUB_GAME_STATE.SUBSTATE_MAX) continue;
				bool stacked = Game.IsStackedSubGameState(popup);
				if (stacked && m_stacked.Add(popup)) Write("popup " + popup + Texts(popup));
				else if (!stacked && m_stacked.Remove(popup)) Write("popup closed " + popup);
			}
		}

		/// <summary>The texts the popup shows (title, message, buttons), for the log.</summary>
		private static string Texts(Game.SUB_GAME_STATE popup)
		{
			PopupState state = Game.GetSubGSO(popup) as PopupState;
			GameObject ui = state != null ? state.UiPopup : null;
			if (ui == null) return string.Empty;
			List<string> texts = new List<string>();
			foreach (SpriteText text in ui.GetComponentsInChildren<SpriteText>(true))
				if (!string.IsNullOrEmpty(text.Text)) texts.Add(text.Text);
			return texts.Count == 0 ? string.Empty : ": " + string.Join(" | ", texts);
		}

		/// <summary>
		/// The title screen waits for a tap on its background (TitleState wires "02TitleBackground")
		/// while "04TouchToStart" shows, once the content check is over and no popup covers it.
		/// </summary>
		private void TapToStart()
		{
			if (m_onTitle || Game.GameState != Game.GAME_STATE.GAMESTATE_TITLE || Game.CountSubGameStateStack > 0) return;
			if (Frame - m_lastTap < TapInterval) return;
			UIButton button = TouchToStart();
			if (button == null) return;
			m_lastTap = Frame;
			if (button.Tap()) Write("tap touch to start");
		}

		/// <summary>The title background's button while "touch to start" shows, the content check over; else null.</summary>
		private static UIButton TouchToStart()
		{
			ContentsManager contents = ContentsManager.Instance;
			if (contents == null || contents.PreAssetDownloading) return null;
			GameObject title = GameObject.Find("Title");
			if (title == null) return null;
			Transform touchToStart = title.transform.Find("04TouchToStart");
			Transform background = title.transform.Find("02TitleBackground");
			if (touchToStart == null || !touchToStart.gameObject.activeInHierarchy || background == null) return null;
			return background.GetComponent<UIButton>();
		}

		private void Write(string line)
		{
			lock (Log)
			{
				if (line != m_lastException) Flush();
				if (line.StartsWith("exception ", StringComparison.Ordinal))
				{
					// The same exception again (one a frame, as often) is counted, and logged once something else comes.
					if (line == m_lastException)
					{
						m_repeats++;
						return;
					}
					m_lastException = line;
				}
				else m_lastException = null;
				Add(line);
			}
		}

		/// <summary>Logs how many times the last exception came again, if it did.</summary>
		public void Flush()
		{
			lock (Log)
			{
				if (m_repeats == 0) return;
				Add("exception repeated " + m_repeats + " more times: " + m_lastException.Substring("exception ".Length));
				m_repeats = 0;
			}
		}

		private void Add(string line)
		{
			Log.Add(line);
			if (Output != null) Output("[frame " + Frame + "] " + line);
		}

		/// <summary>Each exception the client logs, as "exception TYPE: message | the first line of its stack in the client".</summary>
		private void OnLog(string condition, string stackTrace, LogType type)
		{
			if (type != LogType.Exception) return;
			string at = string.Empty;
			foreach (string l in stackTrace.Split('\n'))
			{
				at = l.Trim();
				if (!at.StartsWith("at System.", StringComparison.Ordinal)) break;
			}
			Write("exception " + condition.Split('\n')[0].Trim() + (at.Length > 0 ? " | " + at : string.Empty));
		}

		/// <summary>
		/// One whole run, for a caller in another load context (the tests): boots and, from the first
		/// frame in the village, does the lines as if typed; returns the log once the lines are done
		/// plus a second (or when the boot stops on an error popup before the village, a second after
		/// it shows; or at maxFrames), with a last line "end STATE frames N".
		/// </summary>
		public static string[] RunScript(int maxFrames, string[] lines)
		{
			BootDriver boot = new BootDriver();
			boot.FastWhenIdle = true;
			foreach (string line in lines) boot.Input(line);
			boot.Start();
			int stopAt = 0;
			boot.Run(maxFrames, b =>
			{
				bool stopped = b.m_linesStarted ? b.LinesDone : Array.Exists(s_errorPopups, b.IsStacked);
				if (stopAt == 0 && stopped) stopAt = b.Frame + TapInterval;
				return stopAt != 0 && b.Frame >= stopAt;
			});
			Application.logMessageReceived -= boot.OnLog;
			boot.Flush();
			boot.Log.Add("end " + boot.State + " frames " + boot.Frame);
			return boot.Log.ToArray();
		}
	}
}
