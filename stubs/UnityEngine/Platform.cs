// Stands in for the Unity engine: Debug, Application, Screen, Input (given by the host each frame), SystemInfo, Handheld, QualitySettings and the Android bridge, for a desktop program with no device behind it.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Writes to standard output (errors and exceptions to standard error), and hands each message to Application.logMessageReceived.</summary>
	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, null); }

		public static void LogError(object message) { Write(LogType.Error, message, null); }

		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

		private static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else if (type == LogType.Warning) Console.Out.WriteLine("Warning: " + text);
			else Console.Error.WriteLine((type == LogType.Exception ? "" : "Error: ") + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
			Application.Logged(text, stackTrace ?? string.Empty, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Hears each message Debug writes: its text, its stack trace ("" when none) and its type.</summary>
		public static event LogCallback logMessageReceived;

		internal static void Logged(string condition, string stackTrace, LogType type)
		{
			LogCallback callback = logMessageReceived;
			if (callback != null) callback(condition, stackTrace, type);
		}

		/// <summary>The game's data folder: $APP_DATA_PATH, else a "Data" folder beside the program.</summary>
		public static string dataPath
		{
			get { return Environment.GetEnvironmentVariable("APP_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
		}

		/// <summary>The folder kept between runs (PlayerPrefs lives here): $APP_PERSISTENT_DATA_PATH, else a folder under the temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("APP_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "persistentDataPath");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static bool isPlaying { get { return true; } }

		public static bool runInBackground { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>This machine's language when it is one the engine names, else English.</summary>
		public static SystemLanguage systemLanguage { get; set; } = MachineLanguage();

		/// <summary>This machine is taken to be on a network.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static string loadedLevelName { get; set; } = string.Empty;

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit and sets Engine.QuitRequested; the program's frame loop ends on it.</summary>
		public static void Quit() { Engine.RequestQuit(); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, false); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.QueueLoad(levelName, true); }

		private static SystemLanguage MachineLanguage()
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
			while (!culture.IsNeutralCulture && culture.Parent != culture && !culture.Parent.Equals(System.Globalization.CultureInfo.InvariantCulture))
				culture = culture.Parent;
			SystemLanguage language;
			return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }

		/// <summary>No movie is played here; it ends at once.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}

	/// <summary>
	/// No touch screen, mouse or keyboard here: the host gives them. A program calls SetFrame once a frame,
	/// before Engine.Step, with the keys and the pointer (mouse button 0, which is also the one touch)
	/// held in that frame; the members answer for that frame against the one before: a key or the
	/// pointer is down in the frame it is first held and up in the first frame it is no longer held
	/// (a touch then still counts, in phase Ended). Nothing held means nothing is pressed.
	/// </summary>
	public static class Input
	{
		private static readonly System.Collections.Generic.HashSet<KeyCode> s_held = new System.Collections.Generic.HashSet<KeyCode>();
		private static readonly System.Collections.Generic.HashSet<KeyCode> s_heldBefore = new System.Collections.Generic.HashSet<KeyCode>();
		private static bool s_pointer;
		private static bool s_pointerBefore;
		private static Vector3 s_position;

		public static Vector3 mousePosition { get { return s_position; } }
		public static int touchCount { get { return s_pointer || s_pointerBefore ? 1 : 0; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static IMECompositionMode imeCompositionMode { get; set; }

		/// <summary>The host's input for the frame about to run: the keys held, whether the pointer is held, and where it is (in pixels).</summary>
		public static void SetFrame(System.Collections.Generic.IEnumerable<KeyCode> held, bool pointerHeld, Vector3 position)
		{
			s_heldBefore.Clear();
			s_heldBefore.UnionWith(s_held);
			s_held.Clear();
			if (held != null) s_held.UnionWith(held);
			s_pointerBefore = s_pointer;
			s_pointer = pointerHeld;
			s_position = position;
		}

		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0) throw new ArgumentOutOfRangeException("index", "Index out of bounds.");
			Touch touch = new Touch();
			touch.position = new Vector2(s_position.x, s_position.y);
			touch.phase = !s_pointer ? TouchPhase.Ended : s_pointerBefore ? TouchPhase.Stationary : TouchPhase.Began;
			return touch;
		}

		public static bool GetMouseButton(int button) { return button == 0 && s_pointer; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_pointer && !s_pointerBefore; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_pointer && s_pointerBefore; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return s_held.Contains(key) && !s_heldBefore.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return !s_held.Contains(key) && s_heldBefore.Contains(key); }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// A Java object. No Android here: a stand-in for a Java class registers a handler under the class's
	/// name (Register), and the object's calls go to it; an object no handler stands for answers every
	/// call with the type's default. A static object field is the object named "class.field", null when
	/// nothing stands in for it.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		private static readonly System.Collections.Generic.Dictionary<string, Func<string, object[], object>> s_handlers = new System.Collections.Generic.Dictionary<string, Func<string, object[], object>>();

		private readonly string m_className;

		public static void Register(string className, Func<string, object[], object> handler) { s_handlers[className] = handler; }

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object result = Invoke(methodName, args);
			return result is ReturnType ? (ReturnType)result : default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			string name = m_className + "." + fieldName;
			if (typeof(FieldType) == typeof(AndroidJavaObject) && s_handlers.ContainsKey(name))
			{
				return (FieldType)(object)new AndroidJavaObject(name);
			}
			return default(FieldType);
		}

		public void Dispose() { }

		private object Invoke(string methodName, object[] args)
		{
			Func<string, object[], object> handler;
			return s_handlers.TryGetValue(m_className, out handler) ? handler(methodName, args) : null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
	}
}
