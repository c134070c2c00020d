using System.Collections.Generic;

using UnityEngine;

public class UserDataManager
{
	/// <summary>
	/// Slot that holds the player's data before an account key is known. changeUser moves it under
	/// the real key.
	/// </summary>
	public const string DEFAULT_KEY = "NordazaTutorialPlayer";

	/// <summary>
	/// Keys of the per-account times kept in ShowOnTodayManager, after its own TYPE_ keys 1 to 8.
	/// </summary>
	public enum LocalKeyType
	{
		StarterReward = 9,
	}

	private const string COMMON_USERDATA_KEY = "UserCommonData";

	private const string USERDATA_CODE_KEY = "USERDATA_CODE_KEY_PLACEHOLDER";

	private const string USERDATA_CODE_IV = "USERDATA_CODE_IV_PLACEHOLDER";

	private static Dictionary<string, UserData> localUserData = null;

	private static UserCommonData commonData = null;

	//현재 플레이중인 유저의 인덱스값
	private static string currentIndex;

	/// <summary>
	/// Reads the common data and every saved account. The player starts in the DEFAULT_KEY slot,
	/// which is created empty when it was not saved.
	/// </summary>
	public static void Init()
	{
		InitCommonData();

		localUserData = new Dictionary<string, UserData>();
		JSONPrefsObject prefs = new JSONPrefsObject(Strings.GameCachePath.FullPath_UserData, false);
		prefs.Load(USERDATA_CODE_KEY, USERDATA_CODE_IV);
		JSONObject jsonRootObject = JSONObjectPool.Get(prefs.ToString());
		if (jsonRootObject != null && jsonRootObject.keys != null)
		{
			foreach (string key in jsonRootObject.keys)
			{
				UserData userData = new UserData();
				userData.SetJsonObjectString(jsonRootObject.GetField(key).str);
				localUserData[key] = userData;
			}
		}
		JSONObjectPool.Release(jsonRootObject);

		if (localUserData.ContainsKey(DEFAULT_KEY) == false)
		{
			UserData userData = new UserData();
			userData.SetJsonObjectString("{}");
			localUserData.Add(DEFAULT_KEY, userData);
		}
		currentIndex = DEFAULT_KEY;
	}

	/// <summary>
	/// 전체 공통으로 사용되는 유저데이터를 초기화 한다.
	/// 암호키는 둘다 동일하게 할 예정임.
	/// </summary>
	public static void InitCommonData()
	{
		// commonData is created only on the first call. Later calls parse into the same instance,
		// and a missing COMMON_USERDATA_KEY leaves it as it was.
		JSONPrefsObject prefs = new JSONPrefsObject(Strings.GameCachePath.FullPath_CheckData, false);
		prefs.Load(USERDATA_CODE_KEY, USERDATA_CODE_IV);
		JSONObject jsonRootObject = JSONObjectPool.Get(prefs.ToString());

		JSONObject data = jsonRootObject.GetField(COMMON_USERDATA_KEY);
		if (commonData == null)
			commonData = new UserCommonData();

		if (data != null)
			commonData.ParseJSON(data.str);

		// The root object goes back to the pool only after ParseJSON has used it.
		JSONObjectPool.Release(jsonRootObject);
	}

	/// <summary>
	/// 유저정보를 세팅한다.
	/// </summary>
	public static void changeUser(string key)
	{
		// The current slot's data (the default slot's at the first sign-in) moves under key. Any
		// entry already stored under key is discarded in favour of it.
		if (key == null || key == string.Empty)
			return;

		//이전유저데이터를 새롭게 변경된 유저로 바꾸어준다.
		UserData unknownUser = localUserData[currentIndex];
		localUserData.Remove(currentIndex);

		if (localUserData.ContainsKey(key))
			localUserData.Remove(key);
		localUserData.Add(key, unknownUser);

		currentIndex = key;
		Save();
	}

	/// <summary>
	/// 현재계정이 늘어나면 초과된 계정에 대해서 삭제를 시켜주는 메소드이다.
	/// </summary>
	public static void RemoveRestUser()
	{
		// Only one account is evicted per call, the one with the smallest lastConnectTime; on a
		// tie, the first in enumeration stays chosen. With 7 accounts, one call leaves 6.
		if (localUserData.Count > 5)
		{
			string olderKey = string.Empty;
			foreach (KeyValuePair<string, UserData> keyValue in localUserData)
			{
				if (olderKey == string.Empty)
				{
					olderKey = keyValue.Key;
				}
				else
				{
					if (localUserData[olderKey].lastConnectTime > keyValue.Value.lastConnectTime)
						olderKey = keyValue.Key;
				}
			}

			//가장오래된 접속기록을가진 키가 있어 지움.
			bool bRemoveUser = localUserData.Remove(olderKey);
		}

		Save();
	}

	//-----------------------------------------------------------
	// 현재 파일에대해서 삭제, 저장등의 작업을 수행한다.
	//-----------------------------------------------------------
	public static void RemoveCurrentUser(string key = DEFAULT_KEY)
	{
		if (key == null || key == string.Empty)
			return;

		if (localUserData == null || localUserData.ContainsKey(key) == false)
			return;

		bool bRemoveUser = localUserData.Remove(key);
		Save();
	}

	public static void SaveCommonData()
	{
		JSONPrefsObject prefs = new JSONPrefsObject(Strings.GameCachePath.FullPath_CheckData, false);
		prefs.AddField(COMMON_USERDATA_KEY, commonData.GetUserDataString());
		prefs.Save(USERDATA_CODE_KEY, USERDATA_CODE_IV);
	}
	//-----------------------------------------------------------
	// 저장
	//-----------------------------------------------------------
	public static void Save()
	{
		// Common data is written first. The account file is then rebuilt from scratch, and a null
		// localUserData writes it with no accounts.
		SaveCommonData();
		JSONPrefsObject prefs = new JSONPrefsObject(Strings.GameCachePath.FullPath_UserData, false);
		if (localUserData != null)
		{
			foreach(KeyValuePair<string, UserData> userData in localUserData)
			{
				string str = userData.Value.GetJsonObjectString();
				prefs.AddField(userData.Key, str);
			}
		}
		prefs.Save(USERDATA_CODE_KEY, USERDATA_CODE_IV);
	}

	//-----------------------------------------------------------
	// 현재 접속한유저의 정보값을 돌려준다.
	//-----------------------------------------------------------
    public static UserData GetCurrentUserData
    {
        get
        {
            // This returns null before any account is chosen. It throws KeyNotFoundException if
            // the entry under currentIndex has been removed.
            if (currentIndex == null)
            {
                return null;
            }
            return localUserData[currentIndex];
        }
    }

    //-----------------------------------------------------------
    // 유저간의 공통데이터.
    //-----------------------------------------------------------
    public static UserCommonData GetCommonData
    {
        get
        {
            return commonData;
        }
    }
}
