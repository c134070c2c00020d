/*
 * Holds one account's local client settings: battle speed, auto-battle choices per mode,
 * push-notification and do-not-disturb settings, tutorial progress, tab and sort choices, and two
 * controllers for daily and refresh times. Most property setters store the value and immediately
 * call UserDataManager.Save, which rewrites every saved account along with the common data.
 * GetJsonObjectString and SetJsonObjectString are the pair UserDataManager uses to store and
 * restore an account, and the reader falls back to a fixed default for every missing key. Push
 * settings arrive from server JSON in SetPushSetting and are written into a request by
 * GetPushSettingRequestTWPacket.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class UserData
{
	/// <summary>
	/// These 23 and 8 hours match the 82800 seconds and the 8 * 3600 = 28800-second interval
	/// written in GetPushSettingRequestTWPacket.
	/// </summary>
	private const int DND_START_HOUR = 23;

	private const int DND_INTERVAL_HOUR = 8;

	private bool localDataCompleted;

	/// <summary>
	/// Exposed as LastShortcutInformationStage and stored under last_stage_tutorial.
	/// </summary>
	private int tutorialLastStage;

	/// <summary>
	/// UserDataManager.RemoveRestUser uses this to pick which account to drop: when more than five
	/// are kept, the one with the smallest value is removed.
	/// </summary>
	private long m_lastConnectTime;

	private int m_battlePlaySpeed;

	/// <summary>
	/// Auto-battle choices per mode: these three default to 0 and the four declared below default
	/// to 1, both in the field initialisers and in SetJsonObjectString.
	/// </summary>
	private byte m_autoInBattle;

	private byte m_autoInBattleArena;

	private byte m_autoInBattleBoss;

	private int m_arenaTabIndex;

	private bool m_awakenSkillPopupOn;

	/// <summary>
	/// SetJsonObjectString creates each controller when its key is missing, and otherwise calls
	/// Load on the existing one, which must then already be set.
	/// </summary>
	private ShowOnTodayController showOnTodayMngr;

	private long dwStarterPackStart;

	private RefreshTimeController refreshMngr;

	private long m_ReviewTimeStamp;

	private int m_nNormalDungeonCurMode;

	private int m_nNormalDungeonCurDnLevel;

	private int m_nSortTypeOnSummonsUnitList;

	/// <summary>
	/// Do-not-disturb state, where DoNotDisturbOn uses 1 for on; the three DoNotDisturb properties
	/// below read and write it directly without saving.
	/// </summary>
	private PushDoNotDisturb PushDonotDisturb = new PushDoNotDisturb();

	/// <summary>
	/// One entry per push type; a type never received or set has no entry and counts as off.
	/// </summary>
	private Dictionary<PushSettingData.PUSH_TYPE, PushSettingData> PushSettingDataList = new Dictionary<PushSettingData.PUSH_TYPE, PushSettingData>();

	private byte m_autoInBattleSecret = 1;

	private byte m_autoInBattleAncient = 1;

	private byte m_autoInBattleJewel = 1;

	private byte m_autoInBattleTower = 1;

	public bool IsPushDonotDisturbOn()
	{
		if (this.PushDonotDisturb.DoNotDisturbOn == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sets do-not-disturb on (1) or off (0), as IsPushDonotDisturbOn reads it.
	/// </summary>
	public void SetPushDonotDisturbOn(bool on)
	{
		this.PushDonotDisturb.DoNotDisturbOn = on ? 1 : 0;
	}

	public void SetPushSetting(JSONObject jsonObject)
	{
		// The do-not-disturb part is parsed even when the list is absent; only the presence of the
		// list decides whether the dictionary is rebuilt and saved.
		this.PushDonotDisturb.JsonParsePushDoNotDisturb(jsonObject.GetField("push_do_not_disturb"));

		JSONObject field = jsonObject.GetField("push_setting_data_list");
		if (field == null)
			return;

		// The received list replaces every stored type, so a type missing from it no longer exists
		// here; when a type appears twice, the last value is kept.
		this.PushSettingDataList.Clear();

		for (int i = 0; i < field.Count; i++)
		{
			int pushType = (int)field[i].GetField("push_type").i;
			int pushOn = (int)field[i].GetField("push_on").i;

			this.SetPushSettingValue(pushType, pushOn);
		}

		UserDataManager.Save();
	}

	public JSONObject GetPushSettingRequestTWPacket(JSONObject packetMap)
	{
		// With do-not-disturb on, the fixed 23:00 start shifted to GMT and an 8-hour interval are
		// added; when it is off, the object goes out exactly as GetJsonObject builds it.
		if (PushDonotDisturb.DoNotDisturbOn == 1)
		{
			JSONObject jsonObject = PushDonotDisturb.GetJsonObject();

			jsonObject.AddField("dnd_on", 1);

			// 82800 is 23 * 3600, the DND_START_HOUR in seconds, shifted by GetGMTTime(true). The
			// sum is folded into the day once in each direction: 90000 becomes 3600, -3600 becomes
			// 82800, and exactly 86400 is kept.
			int time = 82800 + OptionPushSettingPopupState.GetGMTTime(true);
			if (time < 0)
				time += 86400;

			if (time > 86400)
				time -= 86400;

			jsonObject.AddField("start_time", time);
			jsonObject.AddField("interval", 8 * 3600);

			packetMap.AddField("push_do_not_disturb", jsonObject);
		}
		else
		{
			JSONObject jsonObject = PushDonotDisturb.GetJsonObject();

			packetMap.AddField("push_do_not_disturb", jsonObject);
		}

		// Every stored type is sent with its PushOn value, in dictionary order; the packetMap
		// passed in is filled and then returned.
		JSONObject settingArray = JSONObjectPool.Get();
		foreach (KeyValuePair<PushSettingData.PUSH_TYPE, PushSettingData> kj in PushSettingDataList)
		{
			JSONObject subObject = JSONObjectPool.Get();
			subObject.AddField("push_type", (int)kj.Key);
			subObject.AddField("push_on", kj.Value.PushOn);

			settingArray.Add(subObject);
		}
		packetMap.AddField("push_setting_data_list", settingArray);

		return packetMap;
	}

	public int DoNotDisturbBeginTime
	{
		get
		{
			return PushDonotDisturb.TimeBegin;
		}
		set
		{
			PushDonotDisturb.TimeBegin = value;
		}
	}

	public int DoNotDisturbEndTime
	{
		get
		{
			return PushDonotDisturb.TimeEnd;
		}
		set
		{
			PushDonotDisturb.TimeEnd = value;
		}
	}

	public int DoNotDisturbTimeIntervalIndex
	{
		get
		{
			return PushDonotDisturb.TimeIntervalIndex;
		}
		set
		{
			PushDonotDisturb.TimeIntervalIndex = value;
		}
	}

	public bool Completed
	{
		get
		{
			return this.localDataCompleted;
		}
	}
	/// <summary>
	/// The int is cast to PUSH_TYPE without checking that the value is defined, so any number
	/// becomes a key; an existing entry is updated in place.
	/// </summary>
	public void SetPushSettingValue(int pushType, int pushValue)
	{
		if (this.PushSettingDataList.ContainsKey((PushSettingData.PUSH_TYPE)pushType))
		{
			this.PushSettingDataList[(PushSettingData.PUSH_TYPE)pushType].PushOn = pushValue;
		}
		else
		{
			PushSettingData data = new PushSettingData();
			data.PushOn = pushValue;

			this.PushSettingDataList.Add((PushSettingData.PUSH_TYPE)pushType, data);
		}
	}

	public bool IsPushSettingOnCheck(PushSettingData.PUSH_TYPE pushType)
	{
		if (this.localDataCompleted)
			return false;

		if (this.PushSettingDataList.ContainsKey(pushType))
		{
			// Only PushOn == 1 counts as on; 0 or any other value is off.
			if (this.PushSettingDataList[pushType].PushOn == 1)
				return true;
			return false;
		}

		return false;
	}

	public long lastConnectTime
	{
		get
		{
			return this.m_lastConnectTime;
		}
		set
		{
			// Saving writes every account and the common data, so setting several values in a row
			// writes the files once per value.
			this.m_lastConnectTime = value;
			UserDataManager.Save();
		}
	}

	public int battlePlaySpeed
	{
		get
		{
			return this.m_battlePlaySpeed;
		}
		set
		{
			this.m_battlePlaySpeed = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattle
	{
		get
		{
			return this.m_autoInBattle;
		}
		set
		{
			this.m_autoInBattle = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleSecret
	{
		get
		{
			return this.m_autoInBattleSecret;
		}
		set
		{
			this.m_autoInBattleSecret = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleAncient
	{
		get
		{
			return this.m_autoInBattleAncient;
		}
		set
		{
			this.m_autoInBattleAncient = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleJewel
	{
		get
		{
			return this.m_autoInBattleJewel;
		}
		set
		{
			this.m_autoInBattleJewel = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleTower
	{
		get
		{
			return this.m_autoInBattleTower;
		}
		set
		{
			this.m_autoInBattleTower = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleArena
	{
		get
		{
			return this.m_autoInBattleArena;
		}
		set
		{
			this.m_autoInBattleArena = value;
			UserDataManager.Save();
		}
	}

	public byte AutoInBattleBoss
	{
		get
		{
			return this.m_autoInBattleBoss;
		}
		set
		{
			this.m_autoInBattleBoss = value;
			UserDataManager.Save();
		}
	}

	private byte m_autoStartStateForGuildDungen;

	private byte m_autoStartStateForBattleArena;

	private byte m_autoStartStateForWorldBossArena;

	private bool m_pushOptionChanged;

	/// <summary>
	/// The tower's first floor: isFirstOpen is set while the tower has not been entered yet, and no
	/// tower-end push is scheduled then.
	/// </summary>
	public FirstFloorData firstFloorData = new FirstFloorData();

	public class FirstFloorData
	{
		public bool isFirstOpen;
	}

	public byte autoStartStateForGuildDungen
	{
		get
		{
			return this.m_autoStartStateForGuildDungen;
		}
		set
		{
			this.m_autoStartStateForGuildDungen = value;
			UserDataManager.Save();
		}
	}

	public byte autoStartStateForBattleArena
	{
		get
		{
			return this.m_autoStartStateForBattleArena;
		}
		set
		{
			this.m_autoStartStateForBattleArena = value;
			UserDataManager.Save();
		}
	}

	public byte autoStartStateForWorldBossArena
	{
		get
		{
			return this.m_autoStartStateForWorldBossArena;
		}
		set
		{
			this.m_autoStartStateForWorldBossArena = value;
			UserDataManager.Save();
		}
	}

	/// <summary>
	/// The push settings were changed here; they are sent to the server when the village is
	/// entered next (IsCheckPlayPushLeveling).
	/// </summary>
	public void setPushOption()
	{
		// The flag is kept only in memory: GetJsonObjectString does not write it, so this Save
		// does not carry it across a restart.
		this.m_pushOptionChanged = true;
		UserDataManager.Save();
	}

	/// <summary>
	/// True once after setPushOption: the changed push settings are to be sent now.
	/// </summary>
	public bool IsCheckPlayPushLeveling()
	{
		// Reading consumes the flag, so a second call returns false until setPushOption is called
		// again.
		if (this.m_pushOptionChanged == false)
		{
			return false;
		}
		this.m_pushOptionChanged = false;
		return true;
	}

	public int LastShortcutInformationStage
	{
		get
		{
			return this.tutorialLastStage;
		}
		set
		{
			this.tutorialLastStage = value;
			UserDataManager.Save();
		}
	}

	public int arenaTabIndex
	{
		get
		{
			return this.m_arenaTabIndex;
		}
		set
		{
			this.m_arenaTabIndex = value;
			UserDataManager.Save();
		}
	}

	public bool awakenSkillPopupOn
	{
		get
		{
			return this.m_awakenSkillPopupOn;
		}
		set
		{
			this.m_awakenSkillPopupOn = value;
			UserDataManager.Save();
		}
	}

	private string cdnStoreDirectory = string.Empty;

	/// <summary>
	/// Folder the downloaded contents are kept in. Until one is chosen it is the folder
	/// DeviceFilePathManager picks.
	/// </summary>
	public string CdnStoreDirectory
	{
		get
		{
			// A null or empty value, including one assigned later, falls back to the persistent
			// data path; this folder is not part of the saved JSON.
			if (string.IsNullOrEmpty(this.cdnStoreDirectory))
			{
				return DeviceFilePathManager.PersistentDataPath();
			}
			return this.cdnStoreDirectory;
		}
		set
		{
			this.cdnStoreDirectory = value;
		}
	}

	/// <summary>
	/// These auto-properties are not written by GetJsonObjectString, so they last only for the
	/// session; the chat line count starts at 3.
	/// </summary>
	public int ChattingNumberofLines { get; set; } = 3;

	public bool IsToggleChattingLine { get; set; }

	public string language { get; set; }

	public bool isLogin { get; set; }

	public int SERVER_TYPE { get; set; }

	public bool IsFirst { get; set; }

	public long startServerTime { get; set; }

	public bool isUsePushAllOnOff { get; set; }

	public bool blockUnconnectedPush { get; set; }

	public ShowOnTodayController ShowOnTodayManager
	{
		get
		{
			return this.showOnTodayMngr;
		}
	}

	public long starterPackStart
	{
		get
		{
			return this.dwStarterPackStart;
		}
		set
		{
			this.dwStarterPackStart = value;
			UserDataManager.Save();
		}
	}

	public RefreshTimeController RefreshManager
	{
		get
		{
			return this.refreshMngr;
		}
	}

	public long ReviewTimeStamp
	{
		get
		{
			return this.m_ReviewTimeStamp;
		}
		set
		{
			this.m_ReviewTimeStamp = value;
			UserDataManager.Save();
		}
	}

	public int NormalDungeonCurModeLevel
	{
		get
		{
			return this.m_nNormalDungeonCurMode;
		}
		set
		{
			this.m_nNormalDungeonCurMode = value;
			UserDataManager.Save();
		}
	}

	public int NormalDungeonCurDnLevel
	{
		get
		{
			return this.m_nNormalDungeonCurDnLevel;
		}
		set
		{
			this.m_nNormalDungeonCurDnLevel = value;
			UserDataManager.Save();
		}
	}

	public int SortTypeOnSummonsUnitList
	{
		get
		{
			return this.m_nSortTypeOnSummonsUnitList;
		}
		set
		{
			this.m_nSortTypeOnSummonsUnitList = value;
			UserDataManager.Save();
		}
	}

	/// <summary>
	/// Every key written here must be read under exactly the same spelling in SetJsonObjectString,
	/// or that value falls back to its default on the next load.
	/// </summary>
	public string GetJsonObjectString()
	{
		JSONObject jsonObject = JSONObjectPool.Get();

		jsonObject.AddField("lastConnectTime", this.m_lastConnectTime);
		jsonObject.AddField("battle_play_speed", this.m_battlePlaySpeed);

		jsonObject.AddField("auto_in_battle", this.m_autoInBattle);
		jsonObject.AddField("auto_in_battle_secret", this.m_autoInBattleSecret);

		jsonObject.AddField("auto_in_battle_acient", this.m_autoInBattleAncient);
		jsonObject.AddField("auto_in_battle_jewel", this.m_autoInBattleJewel);
		jsonObject.AddField("auto_in_battle_tower", this.m_autoInBattleTower);
		jsonObject.AddField("auto_in_battle_arena", this.m_autoInBattleArena);
		jsonObject.AddField("auto_in_battle_boss", this.m_autoInBattleBoss);
		jsonObject.AddField("auto_in_battle_guild", this.m_autoStartStateForGuildDungen);
		jsonObject.AddField("auto_in_battle_battle_arena", this.m_autoStartStateForBattleArena);
		jsonObject.AddField("auto_in_battle_world_boss", this.m_autoStartStateForWorldBossArena);
		jsonObject.AddField("last_stage_tutorial", this.tutorialLastStage);
		jsonObject.AddField("arena_tab_index", this.m_arenaTabIndex);
		jsonObject.AddField("awakenSkillPopupOn", this.m_awakenSkillPopupOn);

		// Both controllers must be non-null here, because GetUserDataJSON is called on them
		// directly.
		jsonObject.AddField("showOnToday", this.showOnTodayMngr.GetUserDataJSON());
		jsonObject.AddField("refreshTime", this.refreshMngr.GetUserDataJSON());

		jsonObject.AddField("starterPackStart", this.dwStarterPackStart);
		jsonObject.AddField("reviewTimeStamp", this.m_ReviewTimeStamp);

		jsonObject.AddField("current_normal_mode", this.m_nNormalDungeonCurMode);
		jsonObject.AddField("current_noraml_dungeon_id", this.m_nNormalDungeonCurDnLevel);

		jsonObject.AddField("unit_sort_type", this.m_nSortTypeOnSummonsUnitList);

		return jsonObject.ToString();
	}

	public void SetJsonObjectString(string jsonString)
	{
		// A null or JSON-null input changes nothing and leaves every field as it was. Loading
		// "{}", as UserDataManager.Init does for a new slot, gives speed 3, auto-battle 1 for
		// secret, ancient, jewel and tower and 0 for the rest, arena tab 1, sort type 1, normal
		// mode and dungeon -1, and new controllers.
		JSONObject inputObject = JSONObjectPool.Get(jsonString);
		if (inputObject != null)
		{
			if (inputObject.type != JSONObject.Type.NULL)
			{
				if (inputObject.HasField("lastConnectTime") == true)
				{
					this.m_lastConnectTime = inputObject.GetField("lastConnectTime").i;
				}
				else
				{
					this.m_lastConnectTime = 0;
				}

				if (inputObject.HasField("battle_play_speed") == true)
				{
					this.m_battlePlaySpeed = (int)inputObject.GetField("battle_play_speed").i;
				}
				else
				{
					this.m_battlePlaySpeed = 3;
				}

				if (inputObject.HasField("auto_in_battle") == true)
				{
					// The long is cast to byte; in the default unchecked context 300 becomes 44,
					// so a stored value above 255 wraps.
					this.m_autoInBattle = (byte)inputObject.GetField("auto_in_battle").i;
				}
				else
				{
					this.m_autoInBattle = 0;
				}

				if (inputObject.HasField("auto_in_battle_secret") == true)
				{
					this.m_autoInBattleSecret = (byte)inputObject.GetField("auto_in_battle_secret").i;
				}
				else
				{
					this.m_autoInBattleSecret = 1;
				}

				if (inputObject.HasField("auto_in_battle_acient") == true)
				{
					this.m_autoInBattleAncient = (byte)inputObject.GetField("auto_in_battle_acient").i;
				}
				else
				{
					this.m_autoInBattleAncient = 1;
				}

				if (inputObject.HasField("auto_in_battle_jewel") == true)
				{
					this.m_autoInBattleJewel = (byte)inputObject.GetField("auto_in_battle_jewel").i;
				}
				else
				{
					this.m_autoInBattleJewel = 1;
				}

				if (inputObject.HasField("auto_in_battle_tower") == true)
				{
					this.m_autoInBattleTower = (byte)inputObject.GetField("auto_in_battle_tower").i;
				}
				else
				{
					this.m_autoInBattleTower = 1;
				}

				if (inputObject.HasField("auto_in_battle_arena") == true)
				{
					this.m_autoInBattleArena = (byte)inputObject.GetField("auto_in_battle_arena").i;
				}
				else
				{
					this.m_autoInBattleArena = 0;
				}

				if (inputObject.HasField("auto_in_battle_boss") == true)
				{
					this.m_autoInBattleBoss = (byte)inputObject.GetField("auto_in_battle_boss").i;
				}
				else
				{
					this.m_autoInBattleBoss = 0;
				}

				// The same read-or-default pattern in a single expression, with 0 as the default.
				this.m_autoStartStateForGuildDungen = inputObject.HasField("auto_in_battle_guild") ? (byte)inputObject.GetField("auto_in_battle_guild").i : (byte)0;
				this.m_autoStartStateForBattleArena = inputObject.HasField("auto_in_battle_battle_arena") ? (byte)inputObject.GetField("auto_in_battle_battle_arena").i : (byte)0;
				this.m_autoStartStateForWorldBossArena = inputObject.HasField("auto_in_battle_world_boss") ? (byte)inputObject.GetField("auto_in_battle_world_boss").i : (byte)0;

				if (inputObject.HasField("last_stage_tutorial") == true)
				{
					this.tutorialLastStage = (int)inputObject.GetField("last_stage_tutorial").i;
				}
				else
				{
					this.tutorialLastStage = 0;
				}

				if (inputObject.HasField("arena_tab_index") == true)
				{
					this.m_arenaTabIndex = (int)inputObject.GetField("arena_tab_index").i;
				}
				else
				{
					this.m_arenaTabIndex = 1;
				}

				if (inputObject.HasField("awakenSkillPopupOn") == true)
				{
					this.m_awakenSkillPopupOn = inputObject.GetField("awakenSkillPopupOn").b;
				}
				else
				{
					this.m_awakenSkillPopupOn = false;
				}

				if (inputObject.HasField("showOnToday") == true)
				{
					// Load runs on the existing controller; when the key is absent, a fresh
					// controller replaces whatever was there.
					this.showOnTodayMngr.Load(inputObject.GetField("showOnToday"));
				}
				else
				{
					this.showOnTodayMngr = new ShowOnTodayController();
				}

				if (inputObject.HasField("refreshTime") == true)
				{
					this.refreshMngr.Load(inputObject.GetField("refreshTime"));
				}
				else
				{
					this.refreshMngr = new RefreshTimeController();
				}

				if (inputObject.HasField("starterPackStart") == true)
				{
					this.dwStarterPackStart = inputObject.GetField("starterPackStart").i;
				}
				else
				{
					this.dwStarterPackStart = 0;
				}

				if (inputObject.HasField("reviewTimeStamp") == true)
				{
					this.m_ReviewTimeStamp = inputObject.GetField("reviewTimeStamp").i;
				}
				else
				{
					this.m_ReviewTimeStamp = 0;
				}

				if (inputObject.HasField("current_normal_mode") == true)
				{
					this.m_nNormalDungeonCurMode = (int)inputObject.GetField("current_normal_mode").i;
				}
				else
				{
					// -1 is what an account that never saved a normal mode or dungeon gets.
					this.m_nNormalDungeonCurMode = -1;
				}

				if (inputObject.HasField("current_noraml_dungeon_id") == true)
				{
					this.m_nNormalDungeonCurDnLevel = (int)inputObject.GetField("current_noraml_dungeon_id").i;
				}
				else
				{
					this.m_nNormalDungeonCurDnLevel = -1;
				}

				if (inputObject.HasField("unit_sort_type") == true)
				{
					this.m_nSortTypeOnSummonsUnitList = (int)inputObject.GetField("unit_sort_type").i;
				}
				else
				{
					this.m_nSortTypeOnSummonsUnitList = 1;
				}
			}
		}
	}
}
