/*
 * Manages asset loading and CDN content downloads for the game as a single MonoBehaviour. Objects
 * come from Resources through a per-path cache, from named asset bundles through
 * AssetBundleManager when isUseCdnInEditor is set, or otherwise from the project's
 * Resources_Excepted folder. The CDN flow starts at LaunchCDNDownload, which runs
 * CDN_checkAndDownload_Coroutine: it builds a server URL from the current revision and compares it
 * with the URL saved in PlayerPrefs and the number of cached .unity3d files. On a mismatch it
 * verifies the local files against the server's file list by size and MD5, and downloads the
 * differences after the user confirms, then verifies again. CDN_sendMessage turns each stage into
 * loading UI updates, popups and the final bundle setup. m_renewFileInfo, m_patchedFileInfo and
 * m_modifiedInfo are shared between the coroutines and cleared by CDN_work_reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public sealed partial class ContentsManager : MonoBehaviour
{
	/// <summary>
	/// Pairs a bundle file path with the remaining asset path inside it, as produced by
	/// findContent.
	/// </summary>
	private sealed class AssetInfo
	{
		public readonly string path;

		public readonly string bundlePath;

		public AssetInfo(string a, string b)
		{
			path = a;
			bundlePath = b;
		}
	}

	/// <summary>
	/// Reference holder that lets a coroutine, which cannot have out parameters, hand a bool back
	/// to the coroutine that yields on it.
	/// </summary>
	private sealed class ResultContainer
	{
		public bool result;
	}

	public delegate void CDNStateMessageDelegate(CDNState state, int num);

	/// <summary>
	/// Selects AssetBundleManager loading over the Resources_Excepted folder; Start sets it to true
	/// whatever the inspector value was.
	/// </summary>
	public bool isUseCdnInEditor;

	/// <summary>
	/// When set, SetCurrentRev reads the CdnLocalRevision asset instead of loading CurrentRev from
	/// Resources.
	/// </summary>
	public bool isCdnLocalRevisionMode;

	/// <summary>
	/// Chooses "test" rather than "real" for the CDN_Selection segment of the server URL.
	/// </summary>
	public bool isCdnTestDirectory;

	public TextAsset CdnLocalRevision;

	/// <summary>
	/// Read by Load; UnloadAsset removes entries that hold a given object and UnloadCache empties
	/// it.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> m_resCache = new Dictionary<string, UnityEngine.Object>();

	/// <summary>
	/// Keyed by bundlePath and objectPath joined with no separator, and filled by
	/// LoadObjectExcepted with non-null results only.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> m_resExceptedCache = new Dictionary<string, UnityEngine.Object>();

	/// <summary>
	/// Built from files on disk by CDN_MakeExistingInfoList; a hash is present only where the size
	/// matched the server entry.
	/// </summary>
	private ContentsInfoList m_patchedFileInfo;

	/// <summary>
	/// Server file list parsed from filesinfo.dat; it stays set between the two verifications so it
	/// is fetched once per run.
	/// </summary>
	private ContentsInfoList m_renewFileInfo;

	/// <summary>
	/// Difference between the local and server lists; a null value marks a local file to delete,
	/// and any other value is a server entry to download.
	/// </summary>
	private ContentsInfoList m_modifiedInfo;

	private CurrentRev m_currentRev;

	/// <summary>
	/// Previous server URL, restored from the "client_contents_url" PlayerPrefs key, or null when
	/// none is saved.
	/// </summary>
	private ContentsURL clientURL;

	private ContentsURL serverURL;

	private StringBuilder m_sb = new StringBuilder();

	/// <summary>
	/// Denominator for Check_loop progress, set by each CDN_check_Start message.
	/// </summary>
	private int nTotalCheckingFiles;

	/// <summary>
	/// Total bytes to download, taken from the Exist_patch message and used as the progress
	/// denominator.
	/// </summary>
	private long mustDownloadSize;

	/// <summary>
	/// Bytes of completed files, reset on Download_Start and increased on each Download_Done.
	/// </summary>
	private long doneDownloadSize;

	private bool preAssetDownloading = true;

	/// <summary>
	/// Prevents SetupBundleCache from running twice until CleanBundleCache clears it.
	/// </summary>
	private bool isHadSetupBundle;

	private static ContentsManager instance;

	private const string CURRENT_REV_PATH = "CurrentRev";

	/// <summary>
	/// Evaluated on every access, so changing CdnStoreDirectory moves every path built from it.
	/// </summary>
	public static string CONTENTS_CACHE_FILE_PATH => UserDataManager.GetCurrentUserData.CdnStoreDirectory + "/contents";

	public static string RESOURCES_CONTENTS_CACHE_FILE_PATH => CONTENTS_CACHE_FILE_PATH + "/Resources~";

	public bool PreAssetDownloading
	{
		get
		{
			return preAssetDownloading;
		}
		set
		{
			preAssetDownloading = value;
		}
	}

	/// <summary>
	/// Looked up lazily with FindObjectOfType and stays null while no ContentsManager is in the
	/// scene.
	/// </summary>
	public static ContentsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (UnityEngine.Object.FindObjectOfType(typeof(ContentsManager)) as ContentsManager);
			}
			return instance;
		}
	}

	private void Start()
	{
		isUseCdnInEditor = true;
	}

	/// <summary>
	/// In bundle mode the bundle is unloaded with false, which keeps objects already loaded from
	/// it. Otherwise each cache entry whose key begins with bundlePath is removed, iterating over a
	/// ToList copy so that removal does not break the enumeration.
	/// </summary>
	public void UnloadExcepted(string bundlePath)
	{
		if (isUseCdnInEditor)
		{
			AssetBundleManager.UnloadAssetBundle(bundlePath, false);
			return;
		}
		UnityEngine.Object @object = null;
		using (List<KeyValuePair<string, UnityEngine.Object>>.Enumerator enumerator = m_resExceptedCache.ToList().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, UnityEngine.Object> current = enumerator.Current;
				string key = current.Key;
				if (key.StartsWith(bundlePath))
				{
					Resources.UnloadAsset(@object);
					bool flag = m_resExceptedCache.Remove(current.Key);
				}
			}
		}
	}

	/// <summary>
	/// Several keys can hold the same object, so every matching key is collected first and removed
	/// after the loop, because removing from a Dictionary while enumerating it throws.
	/// </summary>
	public void UnloadAsset(UnityEngine.Object assetToUnload)
	{
		List<string> list = new List<string>();
		using (Dictionary<string, UnityEngine.Object>.Enumerator enumerator = m_resCache.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, UnityEngine.Object> current = enumerator.Current;
				if (current.Value.Equals(assetToUnload))
				{
					Resources.UnloadAsset(current.Value);
					list.Add(current.Key);
				}
			}
		}
		using (List<string>.Enumerator enumerator2 = list.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				string current2 = enumerator2.Current;
				bool flag = m_resCache.Remove(current2);
			}
		}
		list.Clear();
		Resources.UnloadAsset(assetToUnload);
		assetToUnload = null;
	}

	/// <summary>
	/// Clearing the cache first drops its references so those assets can be released by
	/// Resources.UnloadUnusedAssets.
	/// </summary>
	public void UnloadUnusedAssets()
	{
		UnloadCache();
		AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
	}

	public void UnloadCache()
	{
		m_resCache.Clear();
	}

	/// <summary>
	/// Coroutines run on Game.instance, not on this component; the pop variant also leaves the
	/// current sub game state once unloading finishes.
	/// </summary>
	public void UnloadUnusedAssetsCoroutine(bool bSubGameStateChange, bool bCache = true)
	{
		if (bSubGameStateChange)
		{
			Coroutine coroutine = Game.instance.StartCoroutine(SubGameStatePopUnloadUnusedAssets(bCache));
		}
		else
		{
			Coroutine coroutine2 = Game.instance.StartCoroutine(SubGameStateUnloadUnusedAssets(bCache));
		}
	}

	/// <summary>
	/// Waits briefly, optionally clears the cache, then polls the asynchronous unload every 0.01
	/// seconds until it is done.
	/// </summary>
	private IEnumerator SubGameStateUnloadUnusedAssets(bool deleteFromMemory)
	{
		yield return new WaitForSeconds(0.01f);
		if (deleteFromMemory)
		{
			UnloadCache();
		}
		AsyncOperation asyncop = Resources.UnloadUnusedAssets();
		while (!asyncop.isDone)
		{
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Game.PopSubGameState is reached only after the unload operation reports isDone.
	/// </summary>
	private IEnumerator SubGameStatePopUnloadUnusedAssets(bool deleteFromMemory)
	{
		yield return new WaitForSeconds(0.001f);
		if (deleteFromMemory)
		{
			UnloadCache();
		}
		AsyncOperation asyncop = Resources.UnloadUnusedAssets();
		while (!asyncop.isDone)
		{
			yield return new WaitForSeconds(0.01f);
		}
		Game.PopSubGameState(false);
	}

	private IEnumerator CreateFromFile(string path, Action<AssetBundle> callback)
	{
		WWW file = new WWW("file://" + path);
		yield return file;
		callback(file.assetBundle);
	}

	/// <summary>
	/// Unloads with true, which also destroys objects loaded from these bundles. The list matches
	/// the bundles SetupBundleCache loads, and clearing the flag lets the next SetupBundleCache
	/// reload them.
	/// </summary>
	public void CleanBundleCache()
	{
		if (isUseCdnInEditor)
		{
			AssetBundleManager.UnloadAssetBundle("Font/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/BattleEF/", true);
			AssetBundleManager.UnloadAssetBundle("Audios/BGM/", true);
			AssetBundleManager.UnloadAssetBundle("Audios/SE/", true);
			AssetBundleManager.UnloadAssetBundle("Audios/Skill_SE/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/BuffIcons/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/HeroBustIcons/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/HeroEmblems/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/EquipmentSprites/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/jewelSprites/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/RangeIcon/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/SkillIconSprites/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/SummonScrollSprites/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/AchievementIcons/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/ShopItems/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/BoosterSprites/", true);
			AssetBundleManager.UnloadAssetBundle("Texts/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/HeroGroup/0/", true);
			AssetBundleManager.UnloadAssetBundle("UnitActorAnis/", true);
			AssetBundleManager.UnloadAssetBundle("Prefabs/HeroEffect/", true);
		}
		isHadSetupBundle = false;
	}

	/// <summary>
	/// Does nothing after a successful run until CleanBundleCache resets the flag. In bundle mode
	/// it loads the shared bundles and preloads the font, hero model and animation clips; the icon
	/// pools are built in both modes.
	/// </summary>
	public void SetupBundleCache()
	{
		if (isHadSetupBundle)
		{
			return;
		}
		if (isUseCdnInEditor)
		{
			AssetBundleManager.LoadAssetBundle("Font/");
			Game.contents.LoadExcepted("Font/", "SourceHanSansM", typeof(Font));
			AssetBundleManager.LoadAssetBundle("Prefabs/BattleEF/");
			AssetBundleManager.LoadAssetBundle("Audios/BGM/");
			AssetBundleManager.LoadAssetBundle("Audios/SE/");
			AssetBundleManager.LoadAssetBundle("Audios/Skill_SE/");
			AssetBundleManager.LoadAssetBundle("Prefabs/BuffIcons/");
			AssetBundleManager.LoadAssetBundle("Prefabs/HeroBustIcons/");
			AssetBundleManager.LoadAssetBundle("Prefabs/HeroEmblems/");
			AssetBundleManager.LoadAssetBundle("Prefabs/EquipmentSprites/");
			AssetBundleManager.LoadAssetBundle("Prefabs/jewelSprites/");
			AssetBundleManager.LoadAssetBundle("Prefabs/RangeIcon/");
			AssetBundleManager.LoadAssetBundle("Prefabs/SkillIconSprites/");
			AssetBundleManager.LoadAssetBundle("Prefabs/SummonScrollSprites/");
			AssetBundleManager.LoadAssetBundle("Prefabs/AchievementIcons/");
			AssetBundleManager.LoadAssetBundle("Prefabs/ShopItems/");
			AssetBundleManager.LoadAssetBundle("Prefabs/BoosterSprites/");
			AssetBundleManager.LoadAssetBundle("Texts/");
			AssetBundleManager.LoadAssetBundle("Prefabs/HeroGroup/0/");
			Game.contents.LoadExcepted("Prefabs/HeroGroup/0/", "0/model", typeof(GameObject));
			string[] charAniClipName = TPOCharAnimation.charAniClipName;
			foreach (string charAniClipName2 in charAniClipName)
			{
				Game.contents.LoadExcepted("Prefabs/HeroGroup/0/", "0/AnimationClip/Normal/" + charAniClipName2, typeof(AnimationClip));
			}
			AssetBundleManager.LoadAssetBundle("UnitActorAnis/");
			// Reads indices 0 to 6, so Strings.UnitActorAnis.names needs at least seven entries.
			for (int j = 0; j < 7; j++)
			{
				Game.contents.LoadExcepted("UnitActorAnis/", Strings.UnitActorAnis.names[j], typeof(AnimationClip));
			}
			AssetBundleManager.LoadAssetBundle("Prefabs/HeroEffect/");
		}
		TPOIconCreater.InitPool();
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.ACHIEVEMENT, "Prefabs/AchievementIcons/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.BUFF, "Prefabs/BuffIcons/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.EQUIP_ITEM, "Prefabs/EquipmentSprites/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.HERO, "Prefabs/HeroBustIcons/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.EMBLEM, "Prefabs/HeroEmblems/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.JEWEL, "Prefabs/jewelSprites/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.RANGE, "Prefabs/RangeIcon/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.SKILL, "Prefabs/SkillIconSprites/");
		// The skill icons ActiveSkillSys.CreateIcon makes come from the same sheet.
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.TPO_COMMON_ICON, "Prefabs/SkillIconSprites/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.SUMMON, "Prefabs/SummonScrollSprites/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.SHOP, "Prefabs/ShopItems/");
		TPOIconCreater.CachePool(TPOIconCreater.TPO_TYPE.BOOSTER, "Prefabs/BoosterSprites/");
		isHadSetupBundle = true;
	}

	/// <summary>
	/// A cached entry is used only if present and not reported as destroyed (Unity's == null);
	/// otherwise Resources.Load runs, untyped when type is null. The loaded result is not put into
	/// m_resCache.
	/// </summary>
	public UnityEngine.Object Load(string path, Type type)
	{
		UnityEngine.Object @object = null;
		if (m_resCache.ContainsKey(path))
		{
			@object = m_resCache[path];
		}
		if (@object == null)
		{
			@object = ((!(type == null)) ? Resources.Load(path, type) : Resources.Load(path));
		}
		return @object;
	}

	public UnityEngine.Object LoadExcepted(string bundlePath, string objectPath, Type type)
	{
		if (isUseCdnInEditor)
		{
			return AssetBundleManager.LoadObject(bundlePath, objectPath, type);
		}
		return LoadObjectExcepted(bundlePath, objectPath, type);
	}

	/// <summary>
	/// Loads synchronously, and only a non-null result is cloned and passed to the callback; the
	/// cast requires type to yield a GameObject. The iterator finishes in a single step.
	/// </summary>
	public IEnumerator LoadExcepted(string bundlePath, string objectPath, Type type, Action<GameObject> callback)
	{
		UnityEngine.Object @object = null;
		@object = LoadExcepted(bundlePath, objectPath, type);
		if (callback != null && @object != null)
		{
			callback((GameObject)UnityEngine.Object.Instantiate(@object));
		}
		yield break;
	}

	/// <summary>
	/// The key is bundlePath + objectPath, for example "Font/" + "SourceHanSansM" gives
	/// "Font/SourceHanSansM". The method scans the directory of Resources_Excepted/&lt;key&gt; for
	/// a non-.meta file whose full path without its extension equals the target, then loads it with
	/// that extension.
	/// </summary>
	private UnityEngine.Object LoadObjectExcepted(string bundlePath, string objectPath, Type type)
	{
		StringBuilder stringBuilder = m_sb.Remove(0, m_sb.Length);
		StringBuilder value = m_sb.Append(bundlePath);
		StringBuilder value2 = m_sb.Append(objectPath);
		string objectPath2 = m_sb.ToString();
		if (m_resExceptedCache.ContainsKey(objectPath2))
		{
			return m_resExceptedCache[objectPath2];
		}
		UnityEngine.Object result = null;
		string text = Application.dataPath + "/Resources_Excepted/" + objectPath2;
		// Splits at the last '/', so ".../Resources_Excepted/Font/SourceHanSansM" gives the
		// directory ".../Resources_Excepted/Font".
		int num = text.LastIndexOf('/');
		string path = text.Substring(0, num);
		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		if (!directoryInfo.Exists)
		{
			return result;
		}
		FileInfo[] files = directoryInfo.GetFiles();
		for (int i = 0; i < files.Length; i++)
		{
			if (files[i].Extension.Equals(".meta"))
			{
				continue;
			}
			// Strips the extension from its last occurrence and turns Windows backslashes into '/'
			// so the path can be compared with text.
			int num2 = files[i].FullName.LastIndexOf(files[i].Extension);
			string text2 = files[i].FullName.Substring(0, num2);
			text2 = text2.Replace("\\", "/");
			if (text.Equals(text2))
			{
				// If files with different extensions share the name, the last match in the
				// GetFiles order wins.
				result = Resources.LoadAssetAtPath("Assets/Resources_Excepted/" + objectPath2 + files[i].Extension, type);
			}
		}
		directoryInfo = null;
		if (result != null && !m_resExceptedCache.ContainsKey(objectPath2))
		{
			m_resExceptedCache.Add(objectPath2, result);
		}
		return result;
	}

	/// <summary>
	/// Walks path one segment at a time, turning each '/' into '~'. For bundlePath "r/" and path
	/// "A/B/c", it first tests "r/A~.unity3d"; if that is missing it recurses with "r/A~" and "B/c"
	/// and tests "r/A~B~.unity3d", which on success returns that file with "c". The last segment,
	/// such as "c", is tested as "r/A~B~c.unity3d" with an empty inner path, and null comes back
	/// when nothing matches.
	/// </summary>
	private AssetInfo findContent(string bundlePath, string path)
	{
		int num = path.IndexOf('/');
		string text;
		string text2;
		if (num < 0)
		{
			text = path;
			text2 = string.Empty;
		}
		else
		{
			text = path.Substring(0, num + 1);
			text2 = path.Substring(num + 1);
		}
		text = text.Replace('/', '~');
		string text3 = bundlePath + text + ".unity3d";
		if (FileUtil.ExistsFile(text3))
		{
			return new AssetInfo(text3, text2);
		}
		if (text2.Length == 0)
		{
			return null;
		}
		return findContent(bundlePath + text, text2);
	}

	/// <summary>
	/// 현재 콘텐츠 리비전을 읽습니다. 로컬 리비전 모드면 CdnLocalRevision을, 아니면 Resources의 CurrentRev를 씁니다.
	/// 리비전이 없으면 false입니다.
	/// </summary>
	private bool SetCurrentRev()
	{
		TextAsset revision = isCdnLocalRevisionMode ? CdnLocalRevision : (Load(CURRENT_REV_PATH, typeof(TextAsset)) as TextAsset);
		if (revision == null)
		{
			return false;
		}
		m_currentRev = new CurrentRev(JSONObjectPool.Get(revision.text));
		return true;
	}

	/// <summary>
	/// 서버의 파일 목록(filesinfo.dat)을 받아 m_renewFileInfo에 둡니다. 받지 못하면 오류를 알리고 진행 중인 확인을 멈춥니다.
	/// </summary>
	private IEnumerator CDN_downloadInfoFile(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// StopAllCoroutines ends every coroutine started on this component, including the waiting
		// verification chain, so no later step reads a null m_renewFileInfo.
		if (!string.IsNullOrEmpty(www.error))
		{
			www.Dispose();
			CDN_sendMessage(CDNState.Download_Error);
			StopAllCoroutines();
			yield break;
		}
		m_renewFileInfo = new ContentsInfoList(JSONObjectPool.Get(www.text));
		www.Dispose();
	}

	/// <summary>
	/// m_modifiedInfo의 파일을 서버 리비전 경로에서 받아 콘텐츠 폴더에 저장하고, 다 받으면 다시 검증합니다.
	/// </summary>
	private IEnumerator CDN_DownloadCDNFilesCoroutine()
	{
		// Entries with null values were already removed by CDN_CompareAndDelete, so each k.Value
		// here is a server entry with a length.
		CDN_sendMessage(CDNState.Download_Start);
		string root = serverURL.ToURLString();
		// Keys are appended to the URL root and cache path with no separator, matching the leading
		// '/' that CDN_MakeExistingInfoList puts on its keys.
		foreach (KeyValuePair<string, ContentsInfo> k in m_modifiedInfo.infos)
		{
			WWW www = new WWW(root + k.Key);
			while (!www.isDone)
			{
				// Sends the bytes of this file so far. At progress 0.5 of a 2,000,000-byte file,
				// after 1,000,000 bytes are done, the overall value is 2,000,000 /
				// mustDownloadSize.
				CDN_sendMessage(CDNState.Download_Progress, www.progress * k.Value.length, www.progress);
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				www.Dispose();
				CDN_sendMessage(CDNState.Download_Error);
				yield break;
			}
			string path = CONTENTS_CACHE_FILE_PATH + k.Key;
			bool written = true;
			// Only IOException is caught; a failed write stops the whole download with
			// FileIOError, and files written earlier stay on disk.
			try
			{
				FileUtil.WriteFile(www.bytes, path);
			}
			catch (IOException)
			{
				written = false;
			}
			www.Dispose();
			if (!written)
			{
				CDN_sendMessage(CDNState.FileIOError);
				yield break;
			}
			CDN_sendMessage(CDNState.Download_Done, (int)k.Value.length);
		}
		CDN_sendMessage(CDNState.Begin_verification);
		ResultContainer co_results = new ResultContainer();
		// Verification reuses m_renewFileInfo, so the file list is not fetched again. The lists
		// are reset afterwards on both success and failure.
		yield return StartCoroutine(CDN_Verification(co_results));
		if (co_results.result)
		{
			Save_Lastest_CDN_URL();
			CDN_sendMessage(CDNState.Verification_Compare_complete);
		}
		else
		{
			CDN_sendMessage(CDNState.Verification_fault);
		}
		CDN_work_reset();
	}

	public IEnumerator CDN_infoAndDLStart_Coroutine()
	{
		yield return StartCoroutine(CDN_checkAndDownload_Coroutine());
	}

	public void CDN_DownloadCDNFiles()
	{
		Coroutine coroutine = StartCoroutine(CDN_DownloadCDNFilesCoroutine());
	}

	/// <summary>
	/// Always returns "android" for the platform segment of the server URL.
	/// </summary>
	private string CDN_Platform
	{
		get
		{
			string result = string.Empty;
			result = "android";
			return result;
		}
	}

	private string CDN_Selection
	{
		get
		{
			string result = string.Empty;
			result = ((!isCdnTestDirectory) ? "real" : "test");
			return result;
		}
	}

	public IEnumerator CDN_checkAndDownload_Coroutine()
	{
		// Clears leftover lists so this run fetches a fresh filesinfo.dat.
		CDN_work_reset();
		if (TWNetwork.Instance.CDN_contents_root_url == null)
		{
			CDN_sendMessage(CDNState.No_ExistInfo);
			CDN_work_reset();
			yield break;
		}
		if (!SetCurrentRev())
		{
			CDN_sendMessage(CDNState.No_ExistInfo);
			CDN_work_reset();
			yield break;
		}
		serverURL = new ContentsURL(TWNetwork.Instance.CDN_contents_root_url, CDN_Selection, CDN_Platform, m_currentRev.app_version, m_currentRev.revision.ToString(), m_currentRev.number_of_files);
		if (PlayerPrefs.HasKey("client_contents_url"))
		{
			JSONObject clientURLJSON = JSONObjectPool.Get(PlayerPrefs.GetString("client_contents_url"));
			clientURL = new ContentsURL(clientURLJSON);
		}
		else
		{
			clientURL = null;
		}
		// A download check is needed when no URL was saved, when the saved URL differs from the
		// server URL, or when the saved file count differs from the .unity3d files now in the
		// cache.
		bool bDownloadClientURL = false;
		if (clientURL == null)
		{
			bDownloadClientURL = true;
		}
		else if (serverURL.CompareTo(clientURL) != 0)
		{
			bDownloadClientURL = true;
		}
		else if (clientURL.number_of_patch != CDN_GetNumberOfFiles(CONTENTS_CACHE_FILE_PATH, string.Empty, "unity3d"))
		{
			bDownloadClientURL = true;
		}
		if (!bDownloadClientURL)
		{
			Save_Lastest_CDN_URL();
			CDN_sendMessage(CDNState.All_okay);
			CDN_work_reset();
			yield break;
		}
		ResultContainer co_results = new ResultContainer();
		// Files may already match even when the URL changed; in that case only the URL is saved
		// and no download runs.
		yield return StartCoroutine(CDN_Verification(co_results));
		if (co_results.result)
		{
			Save_Lastest_CDN_URL();
			CDN_sendMessage(CDNState.All_okay);
			CDN_work_reset();
			yield break;
		}
		// Sums the sizes of the files still to download; the entries to delete were removed during
		// verification.
		long needBufferSize = 0L;
		foreach (KeyValuePair<string, ContentsInfo> k in m_modifiedInfo.infos)
		{
			needBufferSize += k.Value.length;
		}
		// When the current store directory cannot hold needBufferSize, the user is offered another
		// directory or a retry.
		if (!DeviceFilePathManager.FilePathContentsDirectoryExist(UserDataManager.GetCurrentUserData.CdnStoreDirectory, needBufferSize))
		{
			long alreadyDownloadedSize = 0L;
			// Sums every entry in the server list, which is the full content size, and passes it
			// to the directory search.
			foreach (KeyValuePair<string, ContentsInfo> k in m_renewFileInfo.infos)
			{
				alreadyDownloadedSize += k.Value.length;
			}
			string breaking_category = DeviceFilePathManager.FindAssignedFilePathContentsDirectory(alreadyDownloadedSize);
			long disk_space = NativeBridgeInterface.GetInstance().GetMemoryCapacity(UserDataManager.GetCurrentUserData.CdnStoreDirectory);
			// An empty result means no alternative directory exists; the popup shows the free
			// space and the needed size, and confirming retries from LaunchCDNDownload.
			if (breaking_category.Equals(string.Empty))
			{
				string title = TitleText.GetText("txt_notice");
				string contents = TitleText.GetText("ContentsManager_NotStorage", GetDisplaySize(disk_space), GetDisplaySize(needBufferSize));
				GameUI.OpenMessagePopup(title, contents, delegate
				{
					Game.contents.LaunchCDNDownload();
				});
			}
			else
			{
				long disk_space2 = NativeBridgeInterface.GetInstance().GetMemoryCapacity(breaking_category);
				string title2 = TitleText.GetText("txt_notice");
				string contents2 = TitleText.GetText("ContentsManager_DiffStorage", GetDisplaySize(disk_space), GetDisplaySize(needBufferSize), GetDisplaySize(disk_space2), GetDisplaySize(alreadyDownloadedSize));
				string okText = TitleText.GetText("ContentsManager_DiffOK");
				string confirmText = TitleText.GetText("txt_confirm");
				// The first button retries in place. The second deletes the current cache and
				// switches to breaking_category through CDN_DeleteAllFile.
				GameUI.OpenMessageTwoButtonPopup(title2, contents2, okText, confirmText, delegate
				{
					Game.contents.LaunchCDNDownload();
				}, delegate
				{
					instance.DeleteCDNFile(breaking_category);
				});
			}
		}
		else
		{
			// Enough space: Exist_patch records the size and asks the user to confirm the
			// download.
			CDN_sendMessage(CDNState.Exist_patch, needBufferSize);
		}
	}

	/// <summary>
	/// Uses 1024 steps with one decimal place and the current culture's number format. For example,
	/// 1023 gives "1023BYTE", 1536 gives "1.5KB" and 3,221,225,472 gives "3.0GB"; sizes of 0 or
	/// less give "0BYTE", and anything past gigabytes stays in GB.
	/// </summary>
	private string GetDisplaySize(long size)
	{
		double num = size;
		if (size <= 0)
		{
			return "0BYTE";
		}
		if (size < 1024)
		{
			return size + "BYTE";
		}
		num /= 1024.0;
		if (num < 1024.0)
		{
			return string.Format("{0:F1}", num) + "KB";
		}
		num /= 1024.0;
		if (num < 1024.0)
		{
			return string.Format("{0:F1}", num) + "MB";
		}
		num /= 1024.0;
		return string.Format("{0:F1}", num) + "GB";
	}

	private void CDN_work_reset()
	{
		m_patchedFileInfo = null;
		m_renewFileInfo = null;
		m_modifiedInfo = null;
	}

	private IEnumerator CDN_LoadLocalFileInfo_Coroutine()
	{
		CDN_sendMessage(CDNState.Verification_downloadInfo);
		yield return null;
		ContentsInfoList clientContentsInfoList = new ContentsInfoList();
		// The walk starts at the cache root with an empty dirPath, so keys begin with '/'.
		yield return StartCoroutine(CDN_MakeExistingInfoList(m_renewFileInfo, clientContentsInfoList, CONTENTS_CACHE_FILE_PATH, string.Empty));
		m_patchedFileInfo = clientContentsInfoList;
	}

	/// <summary>
	/// Counts files recursively, keeping only names matching "*.&lt;ext&gt;" when filteredExtension
	/// is given; a missing directory counts as 0.
	/// </summary>
	private int CDN_GetNumberOfFiles(string contentsRootDirPath, string dirPath, string filteredExtension = null)
	{
		int num = 0;
		if (!Directory.Exists(contentsRootDirPath + "/" + dirPath))
		{
			return num;
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(contentsRootDirPath + "/" + dirPath);
		DirectoryInfo[] directories = directoryInfo.GetDirectories();
		FileInfo[] files = (filteredExtension != null) ? directoryInfo.GetFiles("*." + filteredExtension) : directoryInfo.GetFiles();
		num = files.Length;
		DirectoryInfo[] array = directories;
		foreach (DirectoryInfo directoryInfo2 in array)
		{
			num += CDN_GetNumberOfFiles(contentsRootDirPath, dirPath + "/" + directoryInfo2.Name, filteredExtension);
		}
		return num;
	}

	/// <summary>
	/// Keys are dirPath + "/" + name, so "a.unity3d" at the root becomes "/a.unity3d" and the same
	/// file in "x" becomes "/x/a.unity3d". MD5 is computed only when the server lists the key with
	/// the same length, so unknown or resized files keep an empty hash and compare as different.
	/// </summary>
	private IEnumerator CDN_MakeExistingInfoList(ContentsInfoList net_info, ContentsInfoList cilist, string contentsRootDirPath, string dirPath, string filteredExtension = null)
	{
		if (!Directory.Exists(contentsRootDirPath + "/" + dirPath))
		{
			yield break;
		}
		DirectoryInfo di = new DirectoryInfo(contentsRootDirPath + "/" + dirPath);
		DirectoryInfo[] subDirs = di.GetDirectories();
		FileInfo[] files = (filteredExtension != null) ? di.GetFiles("*." + filteredExtension) : di.GetFiles();
		// Each recursion level sends its own CDN_check_Start, so the progress bar restarts for
		// every subdirectory.
		CDN_sendMessage(CDNState.CDN_check_Start, subDirs.Length + files.Length);
		yield return null;
		int nCount = 1;
		foreach (FileInfo fi in files)
		{
			string hashCode = string.Empty;
			string nameWithoutExt = dirPath + "/" + fi.Name;
			long filesize = fi.Length;
			if (net_info.infos.ContainsKey(nameWithoutExt))
			{
				ContentsInfo contentsInfo_file;
				net_info.infos.TryGetValue(nameWithoutExt, out contentsInfo_file);
				if (contentsInfo_file.length == filesize)
				{
					hashCode = Security.ComputeFileMD5(fi.FullName);
				}
			}
			cilist.infos.Add(nameWithoutExt, new ContentsInfo(nameWithoutExt, hashCode, filesize));
			CDN_sendMessage(CDNState.Check_loop, nCount++);
			yield return null;
		}
		foreach (DirectoryInfo dir in subDirs)
		{
			yield return StartCoroutine(CDN_MakeExistingInfoList(net_info, cilist, contentsRootDirPath, dirPath + "/" + dir.Name, filteredExtension));
			CDN_sendMessage(CDNState.Check_loop, nCount++);
			yield return null;
		}
	}

	/// <summary>
	/// The result is true only when, after stale local files are deleted, no server file is missing
	/// or different.
	/// </summary>
	private IEnumerator CDN_Verification(ResultContainer isSuccess)
	{
		isSuccess.result = false;
		if (m_renewFileInfo == null)
		{
			yield return StartCoroutine(CDN_downloadInfoFile(serverURL.ToURLString() + "/" + "filesinfo.dat"));
		}
		m_patchedFileInfo = null;
		yield return StartCoroutine(CDN_LoadLocalFileInfo_Coroutine());
		yield return StartCoroutine(CDN_CompareAndDelete());
		if (m_modifiedInfo.infos.Count > 0)
		{
			isSuccess.result = false;
		}
		else
		{
			isSuccess.result = true;
		}
	}

	public void DeleteCDNFile(string diffPath)
	{
		Coroutine coroutine = StartCoroutine(CDN_DeleteAllFile(diffPath));
	}

	/// <summary>
	/// Top-level files are deleted one by one to report progress, then Delete(true) removes the
	/// whole tree before the store directory is switched and the download restarts.
	/// </summary>
	private IEnumerator CDN_DeleteAllFile(string diffPath)
	{
		DirectoryInfo contentsInfoList = new DirectoryInfo(CONTENTS_CACHE_FILE_PATH);
		// With no cache directory, the store directory is switched and the download is restarted.
		if (!contentsInfoList.Exists)
		{
			UserDataManager.GetCurrentUserData.CdnStoreDirectory = diffPath;
			Game.contents.LaunchCDNDownload();
			yield break;
		}
		FileInfo[] files = contentsInfoList.GetFiles();
		if (files != null && files.Length > 0)
		{
			CDN_sendMessage(CDNState.CDNFileDelte);
			yield return new WaitForEndOfFrame();
			// Progress is count over the number of top-level files; with 4 files it reports 0.25,
			// 0.5, 0.75 and 1.
			float num = files.Length;
			float count = 0f;
			for (int i = 0; i < files.Length; i++)
			{
				count += 1f;
				if (files[i] != null && files[i].Exists)
				{
					files[i].Delete();
					CDN_sendMessage(CDNState.Delete_complete_performance, count / num);
					yield return new WaitForEndOfFrame();
				}
			}
		}
		contentsInfoList.Delete(true);
		yield return new WaitForEndOfFrame();
		UserDataManager.GetCurrentUserData.CdnStoreDirectory = diffPath;
		Game.contents.LaunchCDNDownload();
	}

	/// <summary>
	/// Files on disk that the server no longer lists are deleted and dropped from both lists. Keys
	/// are collected first and removed afterwards, so m_modifiedInfo is not changed while it is
	/// being enumerated; after this it holds only downloads.
	/// </summary>
	private IEnumerator CDN_CompareAndDelete()
	{
		m_modifiedInfo = CDN_compareInfoList(m_patchedFileInfo, m_renewFileInfo);
		yield return null;
		if (m_modifiedInfo.infos.Count > 0)
		{
			List<string> removeStockKey = new List<string>();
			foreach (KeyValuePair<string, ContentsInfo> kv in m_modifiedInfo.infos)
			{
				string path = CONTENTS_CACHE_FILE_PATH + "/" + kv.Key;
				if (kv.Value == null)
				{
					FileUtil.DeleteFileOrDirectory(path);
					if (m_patchedFileInfo.infos.ContainsKey(kv.Key))
					{
						m_patchedFileInfo.infos.Remove(kv.Key);
					}
					removeStockKey.Add(kv.Key);
				}
			}
			foreach (string key in removeStockKey)
			{
				m_modifiedInfo.infos.Remove(key);
			}
			removeStockKey = null;
		}
	}

	/// <summary>
	/// Counts the cache after it has changed, so the next check's number_of_patch comparison sees
	/// the current state.
	/// </summary>
	private void Save_Lastest_CDN_URL()
	{
		serverURL.number_of_patch = CDN_GetNumberOfFiles(CONTENTS_CACHE_FILE_PATH, string.Empty, "unity3d");
		PlayerPrefs.SetString("client_contents_url", serverURL.ToJson().ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// For a key in both lists, an entry that differs under CompareTo yields the server entry. A
	/// key only on disk yields null, and a key only on the server yields the server entry. For
	/// example, local {a, b} against server {a′, c} gives {a: a′, b: null, c: c}.
	/// </summary>
	private ContentsInfoList CDN_compareInfoList(ContentsInfoList existingList, ContentsInfoList renewalList)
	{
		ContentsInfoList contentsInfoList = new ContentsInfoList();
		using (Dictionary<string, ContentsInfo>.Enumerator enumerator = existingList.infos.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, ContentsInfo> current = enumerator.Current;
				if (renewalList.infos.ContainsKey(current.Key))
				{
					ContentsInfo contentsInfo = existingList.infos[current.Key];
					ContentsInfo contentsInfo2 = renewalList.infos[current.Key];
					if (contentsInfo.CompareTo(contentsInfo2) != 0)
					{
						contentsInfoList.infos.Add(current.Key, contentsInfo2);
					}
				}
				else
				{
					contentsInfoList.infos.Add(current.Key, null);
				}
			}
		}
		using (Dictionary<string, ContentsInfo>.Enumerator enumerator2 = renewalList.infos.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				KeyValuePair<string, ContentsInfo> current2 = enumerator2.Current;
				if (!existingList.infos.ContainsKey(current2.Key))
				{
					contentsInfoList.infos.Add(current2.Key, current2.Value);
				}
			}
		}
		return contentsInfoList;
	}

	/// <summary>
	/// The casts unbox exact types, so callers must pass an int for CDN_check_Start, Check_loop and
	/// Download_Done, a long for Exist_patch, and floats for Download_Progress and
	/// Delete_complete_performance. Any other boxed type throws InvalidCastException.
	/// </summary>
	private void CDN_sendMessage(CDNState state, params object[] param_obj)
	{
		switch (state)
		{
		case CDNState.CDN_check_Start:
			nTotalCheckingFiles = (int)param_obj[0];
			LoadingUI.instance.SetProgrss(0f, 0f);
			break;
		case CDNState.Check_loop:
			LoadingUI.instance.SetProgrss((float)(int)param_obj[0] / (float)nTotalCheckingFiles, 0f);
			break;
		case CDNState.All_okay:
			LoadingUI.instance.SetProgrss(1f, 0f);
			LoadingUI.instance.HideLoading();
			Game.contents.SetupBundleCache();
			Game.contents.QuitCDNDownload();
			break;
		case CDNState.Exist_patch:
			LoadingUI.instance.SetProgrss(1f, 0f);
			LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_CDN_existPatch"));
			mustDownloadSize = (long)param_obj[0];
			StartCDNDownload();
			break;
		case CDNState.Download_Start:
			doneDownloadSize = 0L;
			// Passes the total size in kilobytes, using integer division.
			LoadingUI.instance.ShowLoadingInCDN(mustDownloadSize / 1024);
			LoadingUI.instance.SetProgrss(0f, 0f);
			break;
		case CDNState.Download_Progress:
		{
			// Convert.ToInt64 rounds the float byte count before it is added to the finished
			// bytes.
			long num2 = doneDownloadSize + Convert.ToInt64((float)param_obj[0]);
			LoadingUI.instance.SetProgrss((float)num2 / (float)mustDownloadSize, (float)param_obj[1]);
			break;
		}
		case CDNState.Download_Done:
			doneDownloadSize += (int)param_obj[0];
			break;
		case CDNState.Download_Error:
			LoadingUI.instance.HideLoading();
			GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_DownloadError"), delegate
			{
				LaunchCDNDownload();
			});
			break;
		case CDNState.FileIOError:
			LoadingUI.instance.HideLoading();
			GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_FileIOError"), delegate
			{
				LaunchCDNDownload();
			});
			break;
		case CDNState.Begin_verification:
			LoadingUI.instance.ShowLoadingProgress();
			LoadingUI.instance.SetProgrss(0f, 0f);
			LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_CDN_verification_local"));
			break;
		case CDNState.Verification_downloadInfo:
			LoadingUI.instance.DestroyCDNLoading();
			LoadingUI.instance.ShowLoadingProgress();
			LoadingUI.instance.SetProgrss(0f, 0f);
			LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_CDN_verification_patch"));
			break;
		case CDNState.Verification_fault:
			LoadingUI.instance.HideLoading();
			GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_Verification_Fail"), delegate
			{
				LaunchCDNDownload();
			});
			break;
		case CDNState.Verification_Compare_complete:
			LoadingUI.instance.SetProgrss(1f, 0f);
			LoadingUI.instance.HideLoading();
			// Bundles are reloaded after a download so that the newly written files are used.
			Game.contents.CleanBundleCache();
			Game.contents.SetupBundleCache();
			Game.contents.QuitCDNDownload();
			break;
		case CDNState.No_ExistInfo:
			LoadingUI.instance.HideLoading();
			GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_Info_Fail"), delegate
			{
				LaunchCDNDownload();
			});
			break;
		case CDNState.CDNFileDelte:
			LoadingUI.instance.SetProgrss(0f, 0f);
			LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_CDN_FileDelete"));
			break;
		case CDNState.Delete_complete_performance:
		{
			float value = (float)param_obj[0];
			LoadingUI.instance.SetProgrss(value, 0f);
			break;
		}
		}
	}

	/// <summary>
	/// When the store directory is unusable, the popup offers the directory
	/// FindAssignedFilePathContentsDirectory(0) picks; confirming stores it and retries. Otherwise
	/// the check coroutine starts on Game.contents.
	/// </summary>
	public void LaunchCDNDownload()
	{
		if (!DeviceFilePathManager.FilePathContentsDirectoryExist(UserDataManager.GetCurrentUserData.CdnStoreDirectory))
		{
			string driver = DeviceFilePathManager.FindAssignedFilePathContentsDirectory(0);
			long totalSize = NativeBridgeInterface.GetInstance().GetMemoryCapacity(driver);
			GameUI.OpenMessagePopup(TitleText.GetText("txt_notice"), TitleText.GetText("ContentsManager_NotExistPath", GetDisplaySize(totalSize)), delegate
			{
				UserDataManager.GetCurrentUserData.CdnStoreDirectory = driver;
				LaunchCDNDownload();
			});
		}
		else
		{
			preAssetDownloading = true;
			Coroutine coroutine = Game.contents.StartCoroutine(Game.contents.CDN_infoAndDLStart_Coroutine());
		}
	}

	public void QuitCDNDownload()
	{
		preAssetDownloading = false;
		// Auto-login calls SwitchTitleMode with no argument; any other login passes
		// switchNetworkState false.
		TitleState titleState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
		if (Game.IsAutoLogin)
		{
			titleState.SwitchTitleMode();
		}
		else
		{
			titleState.SwitchTitleMode(switchNetworkState: false);
		}
	}

	/// <summary>
	/// Converts bytes to megabytes for the message, so 5,242,880 bytes gives 5.0.
	/// </summary>
	private void StartCDNDownload(long fileSize)
	{
		float num = (float)fileSize / 1024f / 1024f;
		string title = TitleText.GetText("txt_notice");
		string contents = TitleText.GetText("msg_AskDownloadDLC", num);
		GameUI.OpenMessagePopup(title, contents, OnConfirmCDNDownload);
	}

	public void StartCDNDownload()
	{
		StartCDNDownload(mustDownloadSize);
	}

	/// <summary>
	/// Static, so it reaches the downloader through Game.contents rather than through this
	/// instance.
	/// </summary>
	private static void OnConfirmCDNDownload()
	{
		Game.contents.CDN_DownloadCDNFiles();
	}
}
