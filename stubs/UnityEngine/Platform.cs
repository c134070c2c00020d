// Stands in for the Unity engine: Debug, Application, Screen, Input, SystemInfo, Handheld, QualitySettings and the Android bridge, for a desktop program with no device behind it.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Writes to standard output (errors and exceptions to standard error) and tells Application's log callbacks.</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message, null); }

		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }

		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }

		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }

		public static void LogError(object message) { Write(LogType.Error, message, null); }

		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }

		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Break() { }

		public static void DrawLine(Vector3 start, Vector3 end) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		public static void DrawRay(Vector3 start, Vector3 dir) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		private static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else if (type == LogType.Warning) Console.Out.WriteLine("Warning: " + text);
			else Console.Error.WriteLine((type == LogType.Exception ? "" : "Error: ") + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
			Application.RaiseLog(text, stackTrace ?? string.Empty, type);
		}
	}

	public static class Application
	{
		private static LogCallback s_logCallback;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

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

		public static string temporaryCachePath { get { return Path.GetTempPath(); } }

		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		public static bool isMobilePlatform { get { return false; } }

		public static bool runInBackground { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>This machine's language when it is one the engine names, else English.</summary>
		public static SystemLanguage systemLanguage { get; set; } = MachineLanguage();

		/// <summary>This machine is taken to be on a network.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static int loadedLevel { get { return 0; } }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>Sends OnApplicationQuit and sets Engine.QuitRequested; the program's frame loop ends on it.</summary>
		public static void Quit() { Engine.RequestQuit(); }

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }

		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, false); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.QueueLoad(levelName, true); }

		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }

		public static void RegisterLogCallbackThreaded(LogCallback handler) { s_logCallback = handler; }

		private static SystemLanguage MachineLanguage()
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
			while (!culture.IsNeutralCulture && culture.Parent != culture && !culture.Parent.Equals(System.Globalization.CultureInfo.InvariantCulture))
				culture = culture.Parent;
			SystemLanguage language;
			return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			s_logCallback?.Invoke(condition, stackTrace, type);
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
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

		public static string deviceModel { get { return Environment.MachineName; } }

		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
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

	/// <summary>No touch screen, mouse or keyboard here: nothing is ever pressed.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static string compositionString { get { return string.Empty; } }
		public static string inputString { get { return string.Empty; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "Index out of bounds."); }

		public static bool GetMouseButton(int button) { return false; }

		public static bool GetMouseButtonDown(int button) { return false; }

		public static bool GetMouseButtonUp(int button) { return false; }

		public static bool GetKey(KeyCode key) { return false; }

		public static bool GetKeyDown(KeyCode key) { return false; }

		public static bool GetKeyUp(KeyCode key) { return false; }

		public static float GetAxis(string axisName) { return 0f; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>No on-screen keyboard here: one opened is done at once, with the text it was given.</summary>
	public sealed class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }

		public static bool isSupported { get { return false; } }

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get { return true; } }
		public bool wasCanceled { get { return false; } }

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard { text = text }; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return new TouchScreenKeyboard { text = text }; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { return new TouchScreenKeyboard { text = text }; }
	}

	/// <summary>No Android here: every call returns the type's default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

		public void CallStatic(string methodName, params object[] args) { }

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

		public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }

		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }

		public void Set<FieldType>(string fieldName, FieldType val) { }

		public void SetStatic<FieldType>(string fieldName, FieldType val) { }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }

		public UnityException(string message) : base(message) { }

		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}
}
