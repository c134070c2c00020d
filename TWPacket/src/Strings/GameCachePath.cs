/*
 * Builds the full paths of the game's local save files. Each getter joins the directory from
 * DeviceFilePathManager.PersistentDataPath with one of the fixed file names below, and builds the
 * string again on every read, so it follows whatever that directory is at the moment of the call.
 * Nothing is cached or checked for existence here.
 */
namespace Strings {
	public static class GameCachePath {
		/// <summary>
		/// Each file name carries its own leading slash, which is the separator between the
		/// directory and the file when the two parts are joined.
		/// </summary>
		const string SaveFileName_Receipt = "/WtRCPT.dat";
		const string SaveFileName_CheckData = "/WtCD.dat";
		const string SaveFileName_UserData = "/WtUD.dat";
		const string SaveFileName_TutorialData = "/WtTuto.dat";
		const string SaveFileName_ResourceData = "/WtRSC.dat";
		const string SaveFileName_ResourceExData = "/WtRSCVI.dat";
		const string SaveFileName_DownloadStatus = "/WtDS.dat";
		const string SaveFileName_BuildCode = "/WtBC.dat";

		/// <summary>
		/// PlayerPrefs key of the encrypted list of dungeons already tried (DungeonSet.LoadTriedList).
		/// </summary>
		public const string TEST_CYCLE = "WtTC";

		public static string FullPath_Receipt {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_Receipt });
			}
		}

		public static string FullPath_CheckData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_CheckData });
			}
		}

		public static string FullPath_UserData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_UserData });
			}
		}

		public static string FullPath_TutorialData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_TutorialData });
			}
		}

		public static string FullPath_ResourceData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_ResourceData });
			}
		}

		public static string FullPath_ResourceExData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_ResourceExData });
			}
		}

		/// <summary>
		/// Named with a Data suffix, but it is built from SaveFileName_DownloadStatus, so it points
		/// at the download status file.
		/// </summary>
		public static string FullPath_DownloadStatusData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_DownloadStatus });
			}
		}

		public static string FullPath_BuildCodeData {
			get {
				return Util.Concat(new object[]{ DeviceFilePathManager.PersistentDataPath(), SaveFileName_BuildCode });
			}
		}
	}
}
