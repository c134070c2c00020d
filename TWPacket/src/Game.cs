/*
 * Runs the game's top-level control as a MonoBehaviour that, on Start, keeps shared scene objects
 * alive across loads, builds one state object per GAME_STATE and per registered SUB_GAME_STATE,
 * and enters the common state. One game state is current at a time, and a stack of popup states
 * sits over it. Update forwards each frame to the top popup, or to the current state when no popup
 * is stacked, while a repeating GameLoop invoke ticks both and then shows queued achievement or
 * quest guides one at a time. SetGameState swaps the current state and restarts that loop, while
 * the push, pop and clear methods keep the popup stack, camera culling and input camera consistent
 * with whether a full-screen popup is stacked. Much of the player's data sits in static
 * collections here, so every part of the program shares one copy.
 */
using GarsaTo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public sealed partial class Game : MonoBehaviour
{
	/// <summary>
	/// Serves both as the unit asset cache size and as the length of the frame-time ring buffer
	/// that Update averages, so changing it changes both.
	/// </summary>
	const int UNIT_CHACHING_AMOUNT_VAL = 30;
	/// <summary>
	/// Capacity of the map asset cache created in GameStart.
	/// </summary>
	const int MAP_CHACHING_AMOUNT_VAL = 2;
	public const int PauseSessionTime = 10;	// min
	const float mapCameraOrthographicSizeMax = 400f;
	const float mapCameraOrthographicSizeMin = 250f;

    /// <summary>
    /// Length of the BEnemy array; GameStart fills every slot with an initialized BattleEnemy.
    /// </summary>
    public const int BattleEnemyMax = 10;
	/// <summary>
	/// Length of the TOTEnemy array, filled the same way as BEnemy.
	/// </summary>
	public const int TOTEnemyMax = 9;
	/// <summary>
	/// Seconds a guide stays on screen after its show animation, and also the delay before the
	/// achievement requests sent from AddUnitInstance.
	/// </summary>
	const float achDisplayTime = 3f;

	/// <summary>
	/// Starts true, but GameStart sets DebugLogOn to false, so the debug children of the common UI
	/// begin hidden.
	/// </summary>
	bool m_debugLog = true;
	/// <summary>
	/// Seconds over which updateFPS averages before it rewrites FPSString.
	/// </summary>
	public float FPSUpdateInterval = 0.5f;
	public string FPSString = "0 FPS";
    public float battle_scroll_speed = 160f;
    /// <summary>
    /// Period, in seconds, of the repeating GameLoop invoke; GameStart replaces this initial 0.66
    /// with gameIntervalDefaultValue, so the loop starts at one call per second.
    /// </summary>
    private float intervalGameLoopTime = 0.66f;
	/// <summary>
	/// Width and height handed to TPOIconCreater for the achievement icon in the guide.
	/// </summary>
	private Vector2 achIconSize = new Vector2(148.5f, 133.5f);

	public GarsaTo.WtRSC wtRSC;

    public string Revision_Version;
	public int RSCVersion;
    public static NetInitHelper netInitHelper = new NetInitHelper();
    public static bool IsAutoLogin = false;
	public bool TutorialSkip = false;
	
    private bool m_battleDebugLog = false;
    public long pausedTime;

	public static C2SActiveUserPlugin activeUser;
	/// <summary>
	/// Cached by the Instance property on first use.
	/// </summary>
	public static Game instance;
	public static Camera guiCam;
	public static Camera fieldCam;
	public static Camera directionCam;
	public static int battleMapLayer;
	public static int battleUILayer;
	public static int modelessLayer;
	public static int modelessUILayer;
	public bool deleteAllPrefrence;
	public CachingListIndexableAssetBundle unitCache;
	public CachingListIndexableAssetBundle mapCache;
	public static BattleEnemy[] BEnemy;
	public static BattleEnemy[] TOTEnemy;

	/// <summary>
	/// Starts at GAMESTATE_NONE so the first SetGameState has no state to exit; GameStart moves it
	/// to GAMESTATE_COMMON.
	/// </summary>
	public static GAME_STATE GameState = GAME_STATE.GAMESTATE_NONE;
	/// <summary>
	/// Holds the state before the last change, except that a change away from GAMESTATE_SCENE_LOAD
	/// leaves it untouched (see SetGameState).
	/// </summary>
	public static GAME_STATE PrevGameState = GAME_STATE.GAMESTATE_NONE;
	public static float ObjectZValueTerm = 0.1f;
	public static PartySet partySet = new PartySet();
	public static DungeonSet dungeonSet = new DungeonSet();
	/// <summary>
	/// AddUnitInstance puts units added outside of loading in both new-unit sets; being sets, each
	/// unit is stored once in each.
	/// </summary>
	public static HashSet<TWUnitInstance> newUnitSet = new HashSet<TWUnitInstance>();
	public static HashSet<TWUnitInstance> newUnitSetForCollection = new HashSet<TWUnitInstance>();
	public static Dictionary<long, TWEquipmentInstance> equipmentInstanceDic = new Dictionary<long, TWEquipmentInstance>();
	public static Dictionary<long, TWJewelInstance> jewelInstanceDic = new Dictionary<long, TWJewelInstance>();
	public static Dictionary<long, TWUnitTicketInstance> unitTicketInstanceDic = new Dictionary<long, TWUnitTicketInstance>();
	public static Dictionary<long, TWEquipmentTicketInstance> equipmentTicketInstanceDic = new Dictionary<long, TWEquipmentTicketInstance>();
	public static Dictionary<long, TWJewelTicketInstance> jewelTicketInstanceDic = new Dictionary<long, TWJewelTicketInstance>();
	public static List<PostMessage> postList = new List<PostMessage>();
	public static Dictionary<GarsaTo.Achievement, UIListItemContainer> achievementItemConDic = new Dictionary<GarsaTo.Achievement, UIListItemContainer>();
	public static Dictionary<long, AchievementInstance> achievementInstanceDic = new Dictionary<long, AchievementInstance>();
	public static Dictionary<long, TWUnitInstance> unitInstanceDic = new Dictionary<long, TWUnitInstance>();
	public static Dictionary<long, UnitLog> unitLogDic = new Dictionary<long, UnitLog>();
	public static Dictionary<long, TutorialInstance> tutorialInstanceDic = new Dictionary<long, TutorialInstance>();
	public static ExploreSet exploreSet = new ExploreSet();
	public static BossRaidInfo bossRaid = new BossRaidInfo();
	public static ArtifactInfo artifact = new ArtifactInfo();
	public static ShopManager shopManager = new ShopManager();
	public static List<TWElementSO> newItemList = new List<TWElementSO>();
	public static List<TWElementSO> newTicketList = new List<TWElementSO>();
	/// <summary>
	/// The ticket resources Ticket.Get_Data looks an rsc_id up in.
	/// </summary>
	public static List<Ticket> ticketRSCList = new List<Ticket>();
	public static List<int> newFragementList = new List<int>();
	public static bool isInReview = false;
	public static bool isFirstLoading = true;
	public static bool isFirstStarting = true;
	public static bool isFirstNormalDungeonCleared = false;
	public static bool isFirstReachLevel3_10 = false;
	public static bool isFirstReachLevel30_50 = false;
	public static bool isFirstClosePostBox = false;
	public static TWSound twSound = new TWSound();
	public static TextTable m_bossNameTable = null;
	public static Battle battle = new Battle();
	/// <summary>
	/// Passed to SetIntervalGameLoopTime in GameStart, so it is the loop period in force when the
	/// first state starts.
	/// </summary>
	public static float gameIntervalDefaultValue = 1f;
	public static BalckMarketInfoList balckMarketInfoList = new BalckMarketInfoList();
	public static PointMarketInfoList pointMarketInfoList = new PointMarketInfoList();
	public static StoreHouseInfoList storeHouseInfoList = new StoreHouseInfoList();
	public static BackwardCompatibility backwardCompatibility = new BackwardCompatibility();
	/// <summary>
	/// FIFO of achievements waiting for the on-screen guide; EnqueueInAchievementGuideQueue keeps
	/// one entry per instance, and CheckActedAchivements takes one per GameLoop tick when no guide
	/// is showing.
	/// </summary>
	private static Queue<AchievementInstance> actedAchievementQueue = new Queue<AchievementInstance>();

	void HandleLogCallback (string condition, string stackTrace, LogType type)
	{
	}
	
	/// <summary>
	/// Only members ordered before GAMESTATE_NONE get a slot in gameStateObjects, because that
	/// array is sized by (int)GAMESTATE_NONE; GAMESTATE_NONE, GAMESTATE_LOGOUT_SEQ and
	/// GAMESTATE_RESTART_GAME have none, and a new state that needs an object must be inserted
	/// before GAMESTATE_NONE.
	/// </summary>
	public enum GAME_STATE
	{
		GAMESTATE_PLAY,
		GAMESTATE_GAMEINIT,
		GAMESTATE_BATTLE,
		GAMESTATE_SCENE_LOAD,
		GAMESTATE_BATTLE_START,
		GAMESTATE_SECRET_BATTLE_START,
		GAMESTATE_TOWER_BATTLE_START,
		GAMESTATE_PVP_BATTLE_START,
		GAMESTATE_WORLDBOSS_BATTLE_START,
		GAMESTATE_EQUIPMENT_DUNGEON_BATTLE_START,
		GAMESTATE_JEWEL_DUNGEON_BATTLE_START,
		GAMESTATE_COMMON,
		GAMESTATE_TITLE,
		GAMESTATE_PROLOGUE,
		GAMESTATE_GALRAREX,
		GAMESTATE_HACK_ERROR,
		GAMESTATE_TUTORIAL_BOSS_BATTLE_START,
		GAMESTATE_NONE,
		GAMESTATE_LOGOUT_SEQ,
		GAMESTATE_RESTART_GAME
	}
	
	/// <summary>
	/// SUBSTATE_NONE is -1, so the first real member is 0 and SUBSTATE_MAX equals the number of
	/// real members, which sizes subGameStateObjects; new members go before SUBSTATE_MAX. Only
	/// members registered in InitSubGameStateObjects get an object; the rest stay null.
	/// </summary>
	public enum SUB_GAME_STATE
	{
		SUBSTATE_NONE = -1,
		SUBSTATE_BATTLE_CONTINUE_POPUP,
		SUBSTATE_MESSAGE_POPUP,
		SUBSTATE_MESSAGE_2BUTTON_POPUP,
		SUBSTATE_SALE_POPUP,
		SUBSTATE_POWERUP_POPUP,
		SUBSTATE_VILLAGE_UNITINFO,
		SUBSTATE_TRANSCEND_POPUP,
		SUBSTATE_EXPLAIN_POPUP,
		SUBSTATE_DUNGEON_GUIDE_POPUP,
		SUBSTATE_SLOT_EXPAND_POPUP,
		SUBSTATE_SHOP_POPUP,
		SUBSTATE_SHOP_BUY_POPUP,
		SUBSTATE_ACHIEVE_REWARD_POPUP,
		SUBSTATE_TOWER_REWARD_POPUP,
		SUBSTATE_NICKNAME_SETTING_REWARD_POPUP,
		SUBSTATE_EQUIPMENT_TREAT_POPUP,
		SUBSTATE_BATTLE_PAUSE_POPUP,
		SUBSTATE_MASTER_UNIT_REWARD_POPUP,
		SUBSTATE_ACHIEVEMENT_POPUP,
		SUBSTATE_POST_POPUP,
		SUBSTATE_TOWER_OF_TREASURE_UI,
		SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI,
		SUBSTATE_JEWEL_DUNGEON_UI,
		SUBSTATE_COLLECTION_UI,
		SUBSTATE_SHOP_UI,
		SUBSTATE_PARTY_SELECT_UI,
		SUBSTATE_HERO_PUB_UI,
		SUBSTATE_JEWEL_MANAGEMENT_UI,
		SUBSTATE_MAGIC_SOCKET_UI,
		SUBSTATE_TOWER_NESTED_FRIENDLIST_UI,
		SUBSTATE_ARENA,
		SUBSTATE_ARENA_BUFF_INFO_UI,
		SUBSTATE_ARENA_REWARD_PREVIEW_UI,
		SUBSTATE_ARENA_POINT_BOX_INFO_UI,
		SUBSTATE_ARENA_REFRESH_UI,
		SUBSTATE_ARENA_WIN_BONUS_INFO_UI,
		SUBSTATE_ARENA_CLASSUP_INFO_UI,
		SUBSTATE_ARENA_RANK_REWARD_INFO_UI,
		SUBSTATE_ARENA_RANK_REWARD_OPEN_UI,
		SUBSTATE_HUB_GTP_ALERT_UI,
		SUBSTATE_ACCOUNT_CHANGE_UI,
		SUBSTATE_SOCIAL_HOME_UI,
		SUBSTATE_OPTION_INFO_UI,
		SUBSTATE_NICKNAME_UI,
		SUBSTATE_QUIT_UI,
		SUBSTATE_SCROLL_NOTICE_UI,
		SUBSTATE_EQUIP_GACHA_DISPLAY_UI,
		SUBSTATE_EQUIP_POWERUP_DISPLAY_UI,
		SUBSTATE_JEWEL_GACHA_DISPLAY_UI,
		SUBSTATE_BOSS_RAID_UI,
		SUBSTATE_BOSS_RAID_REWARD_PREVIEW_UI,
		SUBSTATE_BOSS_RAID_REWARD_UI,
		SUBSTATE_BOSS_INFO_UI,
		SUBSTATE_POWERUP_UI,
		SUBSTATE_CLASS_UP_UI,
		SUBSTATE_EVOLITION_UI,
		SUBSTATE_DUNGEON_MODE_OPEN_DISPLAY_UI,
		SUBSTATE_SECRET_DUNGEON_OPEN_DISPLAY_UI,
		SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI,
		SUBSTATE_SKILL_PREVIEW_UI,
		SUBSTATE_POST_GET_ALL_POPUP,
		SUBSTATE_POST_HERO_GACHA_DISPLAY,
		SUBSTATE_POST_CHECK,
		SUBSTATE_LEVEL_UP,
		SUBSTATE_BLACK_MARKET_UI,
		SUBSTATE_POINT_MARKET_UI,
		SUBSTATE_STORE_HOUSE_UI,
		SUBSTATE_UNIT_INFO_UI,
		SUBSTATE_EQUIPMENT_INFO_UI,
		SUBSTATE_JEWEL_INFO_UI,
		SUBSTATE_ETC_INFO_UI,
		SUBSTATE_REVIEW,
		SUBSTATE_FRAGMENT_SUMMON_DISPLAY_POPUP,
		SUBSTATE_DAILY_BONUS_UI,
		SUBSTATE_EXPLORE_EXP_POPUP,
		SUBSTATE_GENERIC_REWARD_POPUP,
		SUBSTATE_BUY_REQUEST_POPUP,
		SUBSTATE_REFRESH_REQUEST_POPUP,
		SUBSTATE_ARTIFACT_POPUP,
		SUBSTATE_ARTIFACT_INFO_POPUP,
		SUBSTATE_ARTIFACT_UPGRADE_POPUP,
		SUBSTATE_ARTIFACT_LEVELUP_POPUP,
		SUBSTATE_EXPLORE_LIST_UI,
		SUBSTATE_WARNING_POPUP,
		SUBSTATE_UNIT_DESTROY_POPUP,
		SUBSTATE_EQUIPMENT_DESTROY_POPUP,
		SUBSTATE_MIX_CHECK_POPUP,
		SUBSTATE_TOWER_DUNGEON_REWARD_POPUP,
		SUBSTATE_SKILL_UPGRADE_POPUP,
		SUBSTATE_SKILL_UPGRADE_DISPLAY_POPUP,
		SUBSTATE_SOUND_DEV_POPUP,
		SUBSTATE_NETWORK_ERROR_ALERT,
		SUBSTATE_BLOCK_ACCOUNT_INFO,
		SUBSTATE_HELP_POPUP,
		SUBSTATE_WORLDMAP_UI,
		SUBSTATE_SECRET_DUNGEON_UI,
		SUBSTATE_OPTION_LIST_UI,
		SUBSTATE_OPTION_ALL_ON_OFF_UI,
		SUBSTATE_OPTION_ACCOUNT_RESET_UI,
		SUBSTATE_OPTION_PUSH_SETTING_UI,
		SUBSTATE_STARTER_PACKAGE_POPUP,
		SUBSTATE_STARTER_PACKAGE_GET_POPUP,
		SUBSTATE_3DAYS_BONUS_POPUP,
		SUBSTATE_SERVER_SELECT_UI,
		SUBSTATE_11_GACHA_POPUP,
		SUBSTATE_POST_HERO_EVOLVED_DISPLAY,
		SUBSTATE_DUNGEON_GET_REWARD_POPUP,
		SUBSTATE_PACKAGE_1CRYSTAL_POPUP,
		SUBSTATE_PACKAGE_2STARTER_POPUP,
		SUBSTATE_PACKAGE_4THRIFTY_POPUP,
		SUBSTATE_PACKAGE_5GOLD_POPUP,
		SUBSTATE_PACKAGE_6JEWEL_POPUP,
		SUBSTATE_PACKAGE_7DARK_LIGHT_POPUP,
		SUBSTATE_PACKAGE_8EXPERT_POPUP,
		SUBSTATE_PACKAGE_9NEW_YEAR_POPUP,
		SUBSTATE_PACKAGE_3ANGEL_DEMON_POPUP,
		SUBSTATE_SEASON_CROSS_FADE_OUT,
		SUBSTATE_SCENE_LOADING,
		SUBSTATE_ARENA_VISIT_FRIEND,
		SUBSTATE_DEBUG_PANEL,
		SUBSTATE_BATTLE_RUN_AWAKEN_SKILL_CUTIN_PERFORMANCE_REPRODUCTION_SCENE,
		SUBSTATE_PRESENT_SYSTEM,
		SUBSTATE_GUILD_DUNGEON_POPUP,
		SUBSTATE_KINGS_AWAKEN,
		SUBSTATE_EVENT_DUNGEON,
		SUBSTATE_PACKAGE_SPECIAL,
		SUBSTATE_PACKAGE_EVENT_CHOICE,
		SUBSTATE_PACKAGE_RESULT,
		SUBSTATE_PACKAGE_GENERAL,
		SUBSTATE_PACKAGE_LIMITED,
		SUBSTATE_SIEGE_BATTLE,
		SUBSTATE_EVENT_BATTLE,
		SUBSTATE_DEFENSE_EVENT_BATTLE,
		SUBSTATE_CUTSCEN_PLAY_STATE,
		SUBSTATE_MAIN_POPUP,
		SUBSTATE_MENU,
		SUBSTATE_DIALOG,
		SUBSTATE_CINEMA,
		SUBSTATE_ONCECINEMA,
		SUBSTATE_GAIN_POPUP,
		SUBSTATE_GAINPOPUP,
		SUBSTATE_GET_ITEM_POPUP,
		SUBSTATE_GET_DIAMA_POPUP,
		SUBSTATE_GUILD_GET_POPUP,
		SUBSTATE_BUTTLE_EXP_POPUP,
		SUBSTATE_BUTTLE_RESULT_POPUP,
		SUBSTATE_RAID_RESULT_POPUP,
		SUBSTATE_ARENAPVP_RESULT_POPUP,
		SUBSTATE_BossBattleRESULT_POPUP,
		SUBSTATE_ChallengeBattleRESULT_POPUP,
		SUBSTATE_RankDungeonRESULT_POPUP,
		SUBSTATE_APPSTORE_REVIEW,
		SUBSTATE_PackageShopEventIsland,
		SUBSTATE_EventShopDiamondIsland,
		SUBSTATE_EventShopMileageCostumeIsland,
		SUBSTATE_PackageShopHaulingDiamondIsland,
		SUBSTATE_PackageShopWorkingDiamondIsland,
		SUBSTATE_PackageShopBeginnerIsland,

		SUBSTATE_MAX
	}

	/// <summary>
	/// Indexed by (int)GAME_STATE; filled once by InitGameStateObjects and read through CurrentGSO
	/// and GetGSO.
	/// </summary>
	private static GameStateObject[] gameStateObjects;
	/// <summary>
	/// Indexed by (int)SUB_GAME_STATE; every registered entry is a PopupState, which the stack code
	/// relies on when it casts without a null check.
	/// </summary>
	private static GameStateObject[] subGameStateObjects;
	private bool bConstructionFlipChange; // village control info
	private Vector3 EditModeTempPosition;

    /// <summary>
    /// Top of the popup stack, or null when no popup is stacked; Update and GameLoop use it to
    /// decide where to forward their calls.
    /// </summary>
    public static GameStateObject SubGameStateOBJECT
	{
		get {
			GameStateObject ret = null;
			if(sub_GSO_Stack.Count > 0)
				ret = sub_GSO_Stack.Peek();

			return ret;
		}
	}

	/// <summary>
	/// The setter needs GameUI.uiCommonUI with children named Debug, Version and UserInfo; a
	/// missing child makes Find return null and the SetActive call throw.
	/// </summary>
	public bool DebugLogOn {
		get {
			return m_debugLog;
		}
		set {
			m_debugLog = value;
			GameUI.uiCommonUI.transform.Find("Debug").gameObject.SetActive(m_debugLog);
			GameUI.uiCommonUI.transform.Find("Version").gameObject.SetActive(m_debugLog);
			GameUI.uiCommonUI.transform.Find("UserInfo").gameObject.SetActive(m_debugLog);
		}
	}
	
	public bool DebugBattleLogOn {
		get {
			return m_battleDebugLog;
		}
		set {
			m_battleDebugLog = value;
		}
	}

	static string[] m_prohibitedWords;
	static string[] m_prohibitedWordsNickname;
	/// <summary>
	/// Refreshed in each Update from the UI manager, so DidAnyHitUI reports the value for the
	/// current or the last frame; it is false whenever no UI manager exists.
	/// </summary>
	static bool bUIHit;
	public static bool DidAnyHitUI()
	{
		return bUIHit;
	}
	
	/// <summary>
	/// Looks the component up on each access instead of caching it.
	/// </summary>
	public static ContentsManager contents {
		get {
			return Game.Instance.GetComponent<ContentsManager>();
		}
	}

	public float IntervalGameLoopTime
	{
		get{ return intervalGameLoopTime; }
	}

	/// <summary>
	/// Called once from Start. The order matters: the state object tables must exist before
	/// SetGameState indexes them, and the cameras and layers are set up just before that call.
	/// </summary>
	public void GameStart()
    {
        Application.runInBackground = false;
        Input.multiTouchEnabled = false;
        // With deleteAllPrefrence set in the inspector, every stored preference is wiped on each
        // launch.
        if (deleteAllPrefrence)
        {
            PlayerPrefs.DeleteAll();
        }
		
		DebugLogOn = false;
		DebugBattleLogOn = false; // 배틀 관련 내용 도배하지 않으려면 false로
		

		// Keeps these named root objects alive when a new scene loads, so the state machine, UI
		// and cameras survive the scene changes tied to each state's sceneName.
		DontDestroyOnLoad(GameObject.Find("Audio"));
		DontDestroyOnLoad(GameObject.Find("CameraGroup"));
		DontDestroyOnLoad(GameObject.Find("Game"));
		DontDestroyOnLoad(GameObject.Find("GameUI"));
		DontDestroyOnLoad(GameObject.Find("ModelessPopupUIs"));
		DontDestroyOnLoad(GameObject.Find("UI Manager"));
		DontDestroyOnLoad(GameObject.Find("CommonUI"));
		DontDestroyOnLoad(GameObject.Find("MobileAppTracker"));
		DontDestroyOnLoad(GameObject.Find("GameObject"));
		DontDestroyOnLoad(GameObject.Find("Canvas"));
		DontDestroyOnLoad(GameObject.Find("EventSystem"));

		// Starts the first FPS averaging interval.
		timeleft = FPSUpdateInterval;  

		twSound.Initialize();
		UserDataManager.Init();

        UIManager.instance.InitFontInfo(string.Empty);      // 기본 값으로 초기화.

		Application.targetFrameRate = 60;
		// DateTime.Millisecond ranges from 0 to 999, so the seed takes one of 1000 values.
		UnityEngine.Random.seed = (int)DateTime.Now.Millisecond;

		// AssetBundleAnimation을 위해
		Time.timeScale = 1.0f;
		// TPOCharAnimation, UnitActor용
		SpriteAnimationPump.timeScale = 1.0f;

		// Replaces the initial 0.66 period with gameIntervalDefaultValue (1 second) before any
		// state starts the loop.
		SetIntervalGameLoopTime(gameIntervalDefaultValue);

		// Both tables must be filled before SetGameState below, which indexes gameStateObjects.
		InitGameStateObjects();
		InitSubGameStateObjects();

		// Every enemy slot is created and initialized up front, so code that indexes TOTEnemy or
		// BEnemy finds an object in each slot.
		TOTEnemy = new BattleEnemy[TOTEnemyMax];
		for(int i =0; i < TOTEnemy.Length; i++)
		{
			BattleEnemy limitDunEnemy = new BattleEnemy();
			limitDunEnemy.InitBEnemy();
			TOTEnemy[i] = limitDunEnemy;
		}

        BEnemy = new BattleEnemy[BattleEnemyMax];
		for(int i =0; i < BEnemy.Length; i++)
		{
			BattleEnemy battleEnemy = new BattleEnemy();
			battleEnemy.InitBEnemy();
			BEnemy[i] = battleEnemy;
		}

		twSound.Initialize();

		// Fills the 30-slot buffer with the current frame time, so the first averages start near
		// the real frame time instead of being pulled toward zero by empty slots; the null check
		// keeps an existing buffer on a second call.
		if(frameTimesArray == null)
		{
			frameTimesArray = new float[UNIT_CHACHING_AMOUNT_VAL];
			for(int i =0; i < frameTimesArray.Length; i++)
			{
				frameTimesArray[i] = Time.deltaTime;
			}
		}
		
		dungeonSet.curDungeonCategory = Dungeon.DUNGEON_CATEGORY.NORMAL;
		
		guiCam = CameraConfig.Instance.GUICam;
		fieldCam = CameraConfig.Instance.FieldCam;
		directionCam = CameraConfig.Instance.DirectionCam;
		
		battleMapLayer = LayerMask.NameToLayer(WTLayerMaskDef.Battle.WorldBG);
		battleUILayer = LayerMask.NameToLayer(WTLayerMaskDef.Battle.Placeholder);
		modelessLayer = LayerMask.NameToLayer(WTLayerMaskDef.Popup.Modeless);
		modelessUILayer = LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI);
		
		// GameState is GAMESTATE_NONE here, so nothing is exited; COMMON is entered, and the
		// GameLoop invoke starts with its first call one interval later.
		SetGameState(GAME_STATE.GAMESTATE_COMMON);
		DebugBattleLogOn = false;
		InterruptActionManager.Init();

		// Unit assets load from Prefabs/HeroGroup/ with room for 30 entries, and map assets from
		// Prefabs/MapSet/ with room for 2.
		unitCache = new CachingListIndexableAssetBundle("Prefabs/HeroGroup/", UNIT_CHACHING_AMOUNT_VAL, CachingListIndexableAssetBundle.ASSET_TYPE.UNIT);
		mapCache = new CachingListIndexableAssetBundle("Prefabs/MapSet/", MAP_CHACHING_AMOUNT_VAL, CachingListIndexableAssetBundle.ASSET_TYPE.MAP);

		backwardCompatibility.InitializeOrdinalArray();

        // Loads the title strings for the device's language code, then switches the cameras to the
        // UI configuration.
        string fontName = LanguageCode.GetLanguageCode();
        TextTable table = new TextTable();
        bool b = table.Load("Texts/title_str", fontName, false);
        TitleText.Load(table, fontName);
        CameraConfig.Instance.ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG.UI_CONFIG);
	}

	/// <summary>
	/// Each registration stores the object at its enum index, gives it its state and records its
	/// scene name. All 17 slots are filled; BATTLE and SCENE_LOAD get no scene name, and all
	/// battle-start states share SceneBattleMulti.
	/// </summary>
	static void InitGameStateObjects() {
		// Length is (int)GAMESTATE_NONE, which is 17: PLAY at 0 through TUTORIAL_BOSS_BATTLE_START
		// at 16.
		gameStateObjects = new GameStateObject[(int)GAME_STATE.GAMESTATE_NONE];
		System.Action<GAME_STATE, GameStateObject, string> __reg_state__ = (stateEnum, stateObject, sceneName) => {
			gameStateObjects[  (int)stateEnum  ] = stateObject;
			stateObject.SetState(stateEnum);
			stateObject.sceneName = sceneName;
		};

		__reg_state__(GAME_STATE.GAMESTATE_PLAY, new PlayState(), "SceneVillage");
		__reg_state__(GAME_STATE.GAMESTATE_GAMEINIT, new GameinitState(), "SceneVillage");
		__reg_state__(GAME_STATE.GAMESTATE_BATTLE, new BattleState(), null);
		__reg_state__(GAME_STATE.GAMESTATE_SCENE_LOAD, new SceneLoadState(), null);
		__reg_state__(GAME_STATE.GAMESTATE_BATTLE_START, new BattlestartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_SECRET_BATTLE_START, new SecretBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_TOWER_BATTLE_START, new TowerBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_PVP_BATTLE_START, new PvPBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_WORLDBOSS_BATTLE_START, new WorldBossBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_EQUIPMENT_DUNGEON_BATTLE_START, new EquipmentBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_JEWEL_DUNGEON_BATTLE_START, new JewelBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_TUTORIAL_BOSS_BATTLE_START, new TutorialBossBattleStartState(), "SceneBattleMulti");
		__reg_state__(GAME_STATE.GAMESTATE_COMMON, new CommonState(), "SceneCommon");
		__reg_state__(GAME_STATE.GAMESTATE_TITLE, new TitleState(), "SceneTitle");
		__reg_state__(GAME_STATE.GAMESTATE_PROLOGUE, new PrologueState(), "ScenePrologue");
		__reg_state__(GAME_STATE.GAMESTATE_GALRAREX, new GalrarexState(), "SceneGalrarex");
		__reg_state__(GAME_STATE.GAMESTATE_HACK_ERROR, new HackErrorState(), "SceneHackError");
	}

	/// <summary>
	/// Registers each popup state with its prefab name and whether it covers the whole screen; the
	/// first group is full-screen. Some prefabs are shared, for example CLASS_UP_UI and
	/// EVOLITION_UI both use Popup_ClassUpDisplayUIGroup, and MIX_CHECK_POPUP reuses Popup_Warning.
	/// </summary>
	static void InitSubGameStateObjects()
	{
        subGameStateObjects = new GameStateObject[(int)SUB_GAME_STATE.SUBSTATE_MAX];
		System.Action<SUB_GAME_STATE, GameStateObject, string, bool> __reg_substate__ = (stateEnum, stateObject, prefabName,isFullScreen) => {
			subGameStateObjects[(int)stateEnum] = stateObject;
			stateObject.SetState(stateEnum);
			// The cast has no null check, so an object that is not a PopupState makes registration
			// throw; the stack code later assumes the same.
			PopupState customState = stateObject as PopupState;
			customState.prefabName = prefabName;
			customState.bIsFullScreen = isFullScreen;
        };
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP, new AchievementPopupState(), "Popup_Achievement", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARTIFACT_POPUP, new ArtifactPopupState(), "Popup_Artifact", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI, new HeroPubUIPopupState(), "Popup_HeroPubUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_COLLECTION_UI, new CollectionUIPopupState(), "Popup_CollectionUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EXPLORE_LIST_UI, new ExploreListPopupState(), "Popup_ExploreList", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI, new SocialPopupState(), "Popup_SocialUIGroup", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POST_POPUP, new PostPopupState(), "Popup_Post", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SHOP_UI, new ShopUIPopupState(), "Popup_ShopUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI, new WorldMapUIPopupState(), "Popup_WorldMapUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POWERUP_UI, new PowerUpUIPopupState(), "Popup_TrainingDisplayUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_CLASS_UP_UI, new ClassUpUIPopupState(), "Popup_ClassUpDisplayUIGroup", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EVOLITION_UI, new EvolutionUIPopupState(), "Popup_ClassUpDisplayUIGroup", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI, new BossRaidUIPopupState(), "Popup_BossRaid", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA, new ArenaUIPopupState(), "Popup_Arena", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI, new EquipmentDungeonPopupState(), "Popup_SpecialDungeonUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI, new JewelDungeonPopupState(), "Popup_SpecialDungeonUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI, new TowerOfTreasureUIPopupState(), "Popup_TowerDungeonListUI", true);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO, new UnitdetailinfoState(), "Popup_UnitDetailInfo", true);

		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BATTLE_CONTINUE_POPUP, new BattleContinueState(), "Popup_BattleContinue", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP, new MessagePopupState(), "Popup_Notice", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP, new MessageTwoButtonPopupState(), "Popup_NoticeTwoButton", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SALE_POPUP, new SalePopupState(), "Popup_Sale", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP, new PowerUpPopupState(), "Popup_PowerUp", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP, new ExplainPopupState(), "Popup_Explain", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TRANSCEND_POPUP, new TranscendPopupState(), "Popup_Transcend", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP, new DungeonGuidePopupState(), "Popup_DungeonGuide", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SLOT_EXPAND_POPUP, new SlotExpandPopupState(), "Popup_SlotAdd", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SHOP_POPUP, new ShopPopupState(), "Popup_Shop", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SHOP_BUY_POPUP, new ShopBuyPopupState(), "Popup_Buy", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ACHIEVE_REWARD_POPUP, new AchieveRewardPopupState(), "Popup_Reward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TOWER_REWARD_POPUP, new TowerRewardPopupState(), "Popup_TowerReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_NICKNAME_SETTING_REWARD_POPUP, new NicknameSettingRewardPopupState(), "Popup_NicknameSettingReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIPMENT_TREAT_POPUP, new EquipmentTreatPopupState(), "Popup_EquipmentTreat", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP, new BattlePauseState(), "Popup_BattlePause", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP, new MasterUnitRewardPopupState(), "Popup_MasterReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, new PartySelectUIPopupState(), "Popup_PartySelectUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI, new JewelManagementPopupState(), "Popup_jewelUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_MAGIC_SOCKET_UI, new MagicSocketPopupState(), "Popup_MagicSocket", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TOWER_NESTED_FRIENDLIST_UI, new TowerNestedFriendListPopupState(), "Popup_TowerDungeonInfo", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_BUFF_INFO_UI, new ArenaBuffInfoPopupState(), "Popup_ArenaBuffInfo", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_REWARD_PREVIEW_UI, new ArenaRewardPreviewPopupState(), "Popup_ArenaRewardPreview", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_POINT_BOX_INFO_UI, new ArenaBoxInfoPopupState(), "Popup_ArenaBoxInfo", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_REFRESH_UI, new ArenaRefreshListPopupState(), "Popup_ArenaRefresh", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_WIN_BONUS_INFO_UI, new ArenaWinBonusPopupState(), "Popup_ArenaBonus", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_CLASSUP_INFO_UI, new ArenaClassUPPopupState(), "Popup_ArenaClassUP", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI, new ArenaRankRewardPopupState(), "Popup_ArenaRankReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_OPEN_UI, new RankRandomRewardPopupState(), "Popup_ArenaRankRewardOpen", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_HUB_GTP_ALERT_UI, new HubGTPAlertPopupState(), "Popup_HubGTPAlert", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ACCOUNT_CHANGE_UI, new AccountChangePopupState(), "Popup_AccountChange", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI, new OptionInfoPopupState(), "Popup_Option", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI, new OptionListPopupState(), "Popup_OptionListPopup", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_OPTION_ALL_ON_OFF_UI, new OptionListAllOnOffPopupState(), "Popup_OptionListAllOnOffPopup", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_OPTION_ACCOUNT_RESET_UI, new OptionAccountResetPopupState(), "Popup_OptionAccountResetPopup", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_OPTION_PUSH_SETTING_UI, new OptionPushSettingPopupState(), "Popup_OptionPushSetting", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_NICKNAME_UI, new NicknamePopupState(), "Popup_NicknameUI", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_QUIT_UI, new QuitPopupState(), "Popup_QuitThreeButton", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_SCROLL_NOTICE_UI, new ScrollNoticePopupState(), "Popup_ScrollNotice", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIP_GACHA_DISPLAY_UI, new EquipGachaDisplayPopupState(), "Popup_EquipGachaDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI, new EquipPowerupDisplayPopupState(), "Popup_EquipPowerupDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_JEWEL_GACHA_DISPLAY_UI, new JewelGachaDisplayPopupState(), "Popup_jewelGachaDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_PREVIEW_UI, new BossRaidRewardPreviewPopupState(), "Popup_BossRaidRewardPreview", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_UI, new BossRaidRewardPopupState(), "Popup_BossRaidRankReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BOSS_INFO_UI, new BossRaidInfoUIPopupState(), "Popup_BossInfoUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_DUNGEON_MODE_OPEN_DISPLAY_UI, new DungeonModeOpenDisplayPopupState(), "Popup_NoticeDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_OPEN_DISPLAY_UI, new SecretDungeonOpenDisplayPopupState(), "Popup_NoticeSecretDungeon", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI, new TutorialOpenDisplayPopupState(), "Popup_Tutorial", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI, new SecretDungeonUIPopupState(), "Popup_SecretDungeon", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI, new SkillPreviewPopupState(), "Popup_SkillPreview", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POST_GET_ALL_POPUP, new PostGetAllPopupStage(), "Popup_PostGetAll", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POST_HERO_GACHA_DISPLAY, new PostHeroGachaDisplayPopup(), "Popup_PostHeroGachaDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POST_CHECK, new PostHeroCheckPopup(), "Popup_PostCheck", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_UNIT_INFO_UI, new UnitInfoPopupState(), "Popup_UnitInfoUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIPMENT_INFO_UI, new EquipmentInfoPopupState(), "Popup_EquipInfoUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI, new JewelInfoPopupState(), "Popup_JewelInfoUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI, new EtcInfoPopupState(), "Popup_EtcInfoUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_REVIEW, new UnitReviewPopupState(), "Popup_Review", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_LEVEL_UP, new LevelUpPopupState(), "Popup_LevelUp", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI, new BlackMarketPopupState(), "Popup_BlackMarketUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_POINT_MARKET_UI, new PointMarketPopupState(), "Popup_PointMarketUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_STORE_HOUSE_UI, new StoreHousePopupState(), "Popup_StoreHouseUI", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_FRAGMENT_SUMMON_DISPLAY_POPUP, new FragmentSummonDisplayPopupState(), "Popup_FragmentOpenDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_DAILY_BONUS_UI, new DailyCheckDisplayPopupState(), "Popup_DailyBonus", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EXPLORE_EXP_POPUP, new ExploreExpPopupState(), "Popup_Explore", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_GENERIC_REWARD_POPUP, new GenericRewardPopupState(), "Popup_Reward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BUY_REQUEST_POPUP, new BuyRequestPopupState(), "Popup_BuyRequest", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_REFRESH_REQUEST_POPUP, new RefreshRequestPopupState(), "Popup_RefreshRequest", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARTIFACT_INFO_POPUP, new ArtifactInfoPopupState(), "Popup_ArtifactInfo", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARTIFACT_UPGRADE_POPUP, new ArtifactUpgradePopupState(), "Popup_ArtifactUpgrade", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_ARTIFACT_LEVELUP_POPUP, new ArtifactLevelUpPopupState(), "Popup_ArtifactLevelUp", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_WARNING_POPUP, new WarningPopupState(), "Popup_Warning", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP, new UnitDestroyPopupState(), "Popup_UnitDestroy", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DESTROY_POPUP, new EquipmentDestroyPopupState(), "Popup_EquipmentDestroy", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_MIX_CHECK_POPUP, new MixCheckPopupState(), "Popup_Warning", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_TOWER_DUNGEON_REWARD_POPUP, new TowerDungeonRewardPopupState(), "Popup_TowerDungeonReward", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_POPUP, new SkillUpgradePopupState(), "Popup_SkillUpgrade", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_DISPLAY_POPUP, new SkillUpgradeDisplayPopupState(), "Popup_SkillUpgradeDisplay", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_SOUND_DEV_POPUP, new SoundDevPopupState(), "Popup_SoundDev", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT, new NetworkErrorAlertPopupState(), "Popup_NetworkErrorAlert", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_BLOCK_ACCOUNT_INFO, new BlockAccountInfoPopupState(), "Popup_BlockAccountInfo", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_HELP_POPUP, new HelpPopupState(), "Popup_Help", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_POPUP, new StarterRewardPopupState(), "Popup_StarterPackage", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_GET_POPUP, new StarterRewardGetPopupState(), "Popup_StarterPackageGet", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP, new ThreeDaysBonusPopupState(), "Popup_3DaysBonus", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_11_GACHA_POPUP, new ContinualGachaResultPopupState(), "Popup_Hero11GachaResult", false);
        __reg_substate__(SUB_GAME_STATE.SUBSTATE_SERVER_SELECT_UI, new ServerSelectPopupState(), "Popup_ServerSelectPopup", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP, new DungeonGetRewardPopupState(), "Popup_DungeonClearReward", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_1CRYSTAL_POPUP, new PackageRetentionThirtyDaysCrystalPopupState(), "Popup_PackageGoods_1Crytsal", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_2STARTER_POPUP, new PackageStarterPackPopupState(), "Popup_PackageGoods_2Starter", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_4THRIFTY_POPUP, new PackageThriftyPopupState(), "Popup_PackageGoods_4Monthly", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_5GOLD_POPUP, new PackageLimitGoldPopupState(), "Popup_PackageGoods_5LimitGold", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_6JEWEL_POPUP, new PackageLimitJewelPopupState(), "Popup_PackageGoods_6LimitJewel", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_7DARK_LIGHT_POPUP, new PackageLimitLightDarkPopupState(), "Popup_PackageGoods_7LimitLightDark", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_8EXPERT_POPUP, new PackageExpertPopupState(), "Popup_PackageGoods_8Expert", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_9NEW_YEAR_POPUP, new PackageNewYearPopupState(), "Popup_PackageGoods_9NewYear", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_3ANGEL_DEMON_POPUP, new PackageAngelDemonPopupState(), "Popup_PackageGoods_3AngelDemon", false);
		__reg_substate__(SUB_GAME_STATE.SUBSTATE_PACKAGE_GENERAL, new PackageInfoPopupState(), "Popup_PackageGoods", false);
	}
    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
		{
			twSound.PauseAll();
        }
        else
        {
			// Only the village and battle states send a TWReqGoodsState request on return from the
			// background; in every state the background music then restarts in a loop.
			if (GAME_STATE.GAMESTATE_PLAY == Game.GameState ||
                GAME_STATE.GAMESTATE_BATTLE == Game.GameState )
            {
                TWNetResult netResult = TWNetwork.RequestPacket("TWReqGoodsState");
            }
            twSound.Play(twSound.GetBGMClipSource(), true);
        }
    }

	/// <summary>
	/// Suspend and Resume only lock and unlock input through GameUI.
	/// </summary>
	public static void Suspend()
	{
		GameUI.Instance.LockInput();
	}
	
	public static void Resume()
	{
        GameUI.Instance.UnlockInput();
    }

	/// <summary>
	/// Searches the scene the first time and then returns the cached instance; returns null if no
	/// Game exists.
	/// </summary>
	public static Game Instance
	{
		get{
			if(instance == null)
				instance = GameObject.FindObjectOfType(typeof(Game)) as Game;
				
			return instance;
		}
	}
	
	/// <summary>
	/// Unity runs Start before this object's first Update, so GameState is already COMMON when
	/// Update first reads CurrentGSO.
	/// </summary>
	void Start ()
	{
		GameStart();
	}
	
	/// <summary>
	/// Indexes by GameState, so it must not be read while GameState is GAMESTATE_NONE or any later
	/// member, which lie outside the table.
	/// </summary>
	static GameStateObject CurrentGSO
	{
		get{ return gameStateObjects[  (int)GameState  ]; }
	}

	public static GameStateObject GetGSO(GAME_STATE game_state)
	{
		return gameStateObjects[ (int)game_state ];
	}

	public static GameStateObject GetSubGSO(SUB_GAME_STATE sub_game_state)
	{
		return subGameStateObjects[ (int)sub_game_state ];
	}

	/// <summary>
	/// Saves the current average; ResumeAvgFrame later fills the buffer with this value.
	/// </summary>
	public void SuspendAvgFrame()
	{
		pauseAvgFrameTime = avgFrameTime;
	}

	/// <summary>
	/// Refills every slot with the saved average, so older frame times are dropped and avgFrameTime
	/// equals the saved value: for a saved 0.02, thirty slots sum to 0.6, and 0.6 / 30 gives 0.02.
	/// The divisor is the literal 30, which matches the buffer only while UNIT_CHACHING_AMOUNT_VAL
	/// is 30.
	/// </summary>
	public void ResumeAvgFrame()
	{
		for(int i = 0; i < UNIT_CHACHING_AMOUNT_VAL; i++)
		{
			frameTimesArray[i] = pauseAvgFrameTime;
		}
		{
			float f = 0;
			for(int i = 0; i < frameTimesArray.Length; i++)
				f += pauseAvgFrameTime;
			avgFrameTime = f / 30;
		}
	}

	/// <summary>
	/// Mean of the last 30 frame times, updated by Update and reset by ResumeAvgFrame.
	/// </summary>
	public static float avgFrameTime = 0;
	float[] frameTimesArray;
	int frameCounter = 0;
	float pauseAvgFrameTime = 0;

	/// <summary>
	/// Each frame, this updates the rolling frame-time average, records whether the pointer is over
	/// UI, then forwards to exactly one state object.
	/// </summary>
	void Update ()
	{
		if(frameTimesArray != null)
		{
			// Ring buffer: the index advances before the write and wraps at 30, so the first write
			// lands in slot 1 and the 30th in slot 0, and each write replaces the oldest frame
			// time.
			frameCounter++;
			frameCounter = frameCounter % UNIT_CHACHING_AMOUNT_VAL;
			frameTimesArray[frameCounter] = Time.deltaTime;
			
			float f = 0;
			foreach(float ft in frameTimesArray)
				f += ft;
			
			// With every frame at 1/60 s, the sum is 0.5 and the average about 0.0167 s; the
			// divisor is the literal 30 rather than the array length.
			avgFrameTime = f / 30;
		}

		if(GameUI.uiManager)
		{
			bUIHit = GameUI.uiManager.DidAnyPointerHitUI();
		}
		else
			bUIHit = false;

		// While any popup is stacked, only the top popup receives this call; the current game
		// state receives it only when the stack is empty.
		if(Game.SubGameStateOBJECT != null)
			Game.SubGameStateOBJECT.__ndbc1b4c900ffe48d575b5da5();
		else
			CurrentGSO.__ndbc1b4c900ffe48d575b5da5();
	}

	float timeleft;
	float accum = 0; // FPS accumulated over the interval
	int frames = 0; //Frames drawn over the interval
	
	/// <summary>
	/// Adds the instantaneous rate timeScale/deltaTime each frame and, once FPSUpdateInterval
	/// seconds have passed, writes the mean. At a steady 60 fps with timeScale 1 and a 0.5 s
	/// interval, about 30 frames each add 60, giving "60.0 FPS"; the counters then reset.
	/// </summary>
	void updateFPS()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display one fractional digit (F1 format)
			float fps = accum / frames;
			FPSString = System.String.Format("{0:F1} FPS",fps);
			frames = 0;
			accum = 0;
			timeleft = FPSUpdateInterval;
		}
	}

	/// <summary>
	/// Takes effect only at the next StartGameLoop or StartGameLoopImmediately, since a running
	/// InvokeRepeating keeps its period.
	/// </summary>
	public void SetIntervalGameLoopTime(float interval)
	{
		intervalGameLoopTime = interval;
	}

	/// <summary>
	/// Cancels any pending GameLoop invoke first, so only one repeating call exists; the first call
	/// runs at once.
	/// </summary>
	public void StartGameLoopImmediately()
	{
		CancelInvoke("GameLoop");
		InvokeRepeating("GameLoop", 0, intervalGameLoopTime);
	}

	/// <summary>
	/// Same as StartGameLoopImmediately, but the first call waits one full interval; SetGameState
	/// uses this one.
	/// </summary>
	public void StartGameLoop()
	{
		CancelInvoke("GameLoop");
		InvokeRepeating("GameLoop", intervalGameLoopTime, intervalGameLoopTime);
	}

	public void StopGameLoop()
	{
		CancelInvoke("GameLoop");
	}

	/// <summary>
	/// Unlike Update, both the top popup (if any) and the current game state receive this call,
	/// popup first, before any waiting guide is started.
	/// </summary>
	void GameLoop()
	{
		if(Game.SubGameStateOBJECT != null)
			Game.SubGameStateOBJECT.__n084fed08b978af4d7d196a74();
		CurrentGSO.__n084fed08b978af4d7d196a74();
		
		CheckActedAchivements();
	}

	/// <summary>
	/// Starts at most one guide per tick. It waits while a battle pause, battle continue or
	/// tutorial display popup is stacked, while the shop UI is stacked with items left, and while a
	/// previous guide is still referenced; queued achievements come before completed quests.
	/// </summary>
	void CheckActedAchivements()
	{
		if( IsStackedSubGameState(SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP) ) return;
		if( IsStackedSubGameState( SUB_GAME_STATE.SUBSTATE_BATTLE_CONTINUE_POPUP)) return;
		if( IsStackedSubGameState(SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI)) return;
		if( IsStackedSubGameState(SUB_GAME_STATE.SUBSTATE_SHOP_UI))
		{
			if( shopManager.NumOfRestItem > 0)
				return;
		}

		// achCorountineRef is cleared only by StopAchOrQuestCoroutine, which
		// FinishAchievementGuide calls; the coroutines leave it set when they end, so a new guide
		// waits until that call.
		if(achCorountineRef != null) return;

		int queueCount = 0;
		queueCount = actedAchievementQueue.Count;
		if(queueCount > 0)
		{
			// A null entry is dropped, and the check falls through to the quest count in the same
			// tick.
			AchievementInstance ach = actedAchievementQueue.Dequeue();
			if(ach != null)
			{
				achCorountineRef = AchCoroutine(ach);
				Coroutine cc = StartCoroutine(achCorountineRef);
				// In the village, the achievement notification mark is set as well.
				if(GameState == GAME_STATE.GAMESTATE_PLAY)
					VillageNotificationMarkCenter.Instance.SetMark
                    (VillageNotificationMarkCenter.NotificationType.Achievement, 1);
				return;
			}
		}

		// Quests are checked only when no achievement guide was started in this tick; an empty
		// title starts nothing.
		queueCount = GameCenterManager.GetCompletedQuestCnt();
		if(0 < queueCount)
		{
			string questTitle = GameCenterManager.GetCompletedQuestInfo();
			if( !string.IsNullOrEmpty(questTitle))
			{
				achCorountineRef = PGSQuestCoroutine(questTitle);
				Coroutine cc = StartCoroutine(achCorountineRef);
				return;
			}
		}
	}

	IEnumerator achCorountineRef;
	/// <summary>
	/// Fills the achievement guide with the icon, title, progress and target amount, slides it in
	/// with the AchievementGuideOn clip, keeps it up for achDisplayTime, then plays the off
	/// animation.
	/// </summary>
	IEnumerator AchCoroutine(AchievementInstance ach)
	{
		var ezScreenPlacement = Util.GetChild<EZScreenPlacement>(GameUI.uiCommonUI.transform, "AchievementGuideUIGroup");
		if( ezScreenPlacement != null)
		{
			ezScreenPlacement.PositionOnScreenRecursively();
		}
		Transform AchievementGuideTransform = GameUI.uiCommonUI.transform.Find("AchievementGuideUIGroup/AchievementGuide");

		Transform Icon_AchievementTransform = AchievementGuideTransform.Find("IconAchievement");
		Icon_AchievementTransform.gameObject.SetActive(true);
		TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.ACHIEVEMENT, Icon_AchievementTransform, ach.Achievement.icon_id.ToString(), achIconSize.x, achIconSize.y);
		// Shows the Complete mark only for a finished achievement and hides it otherwise, so the
		// mark does not carry over between guides that reuse this object.
		if( ach.IsFinished)
			AchievementGuideTransform.Find("Complete").gameObject.SetActive(true);
		else
			AchievementGuideTransform.Find("Complete").gameObject.SetActive(false);
		SpriteText Text_TitleSpriteText = AchievementGuideTransform.Find("Text_Title").gameObject.GetComponent<SpriteText>();
		Text_TitleSpriteText.Text = ach.Achievement.name;
		Text_TitleSpriteText.enabled = true;
		
		GameObject Text_Seperator = AchievementGuideTransform.Find("Text_Seperator").gameObject;
		
		SpriteText Text_ProgressNumberSpriteText = AchievementGuideTransform.Find("Text_ProgressNumber").gameObject.GetComponent<SpriteText>();
		Text_ProgressNumberSpriteText.Text = ach.currentAmount.ToString();
		Text_ProgressNumberSpriteText.gameObject.animation.Play("AchievementGuideNumber");
		var aniEvent = Text_ProgressNumberSpriteText.gameObject.GetComponent<AniEvent>();
		aniEvent.StartColorChange();
		SpriteText Text_CompleteNumberSpriteText = AchievementGuideTransform.Find("Text_CompleteNumber").gameObject.GetComponent<SpriteText>();
		Text_CompleteNumberSpriteText.Text = ach.Achievement.AmountToFinish.ToString();
		
		// Puts the guide at its on-screen spot; FinishAchievementGuide parks it at x = -3000.
		AchievementGuideTransform.localPosition = new Vector3(0, -195, 0);
		
		Animation ani = null;
		ani = AchievementGuideTransform.gameObject.animation;
		ani.Play("AchievementGuideOn");
		// Waits for the length of the show clip multiplied by Time.timeScale.
		yield return new WaitForSeconds(ani.clip.length * Time.timeScale);
		

		// Holds for about achDisplayTime seconds of real time, checked once per second: starting
		// at time t with timeScale 1, the test passes at about t, t+1 and t+2 and fails just after
		// t+3.
		float startTime = Time.realtimeSinceStartup;

		while(Time.realtimeSinceStartup <= startTime + achDisplayTime)
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		OffAchievementGuide(AchievementGuideTransform);
	}

	/// <summary>
	/// Runs the same sequence as AchCoroutine for a quest title, using the PGSQuestGuide object and
	/// filling only its title text.
	/// </summary>
	IEnumerator PGSQuestCoroutine(string questTitle)
	{
		var ezScreenPlacement = Util.GetChild<EZScreenPlacement>(GameUI.uiCommonUI.transform, "AchievementGuideUIGroup");
		if( ezScreenPlacement != null)
		{
			ezScreenPlacement.PositionOnScreenRecursively();
		}
		Transform PGCQuestGuideTransform = GameUI.uiCommonUI.transform.Find("AchievementGuideUIGroup/PGSQuestGuide");
		SpriteText pgsQuestText = PGCQuestGuideTransform.Find("Text_Title").gameObject.GetComponent<SpriteText>();
		pgsQuestText.Text = questTitle;
		pgsQuestText.enabled = true;
		
		PGCQuestGuideTransform.localPosition = new Vector3(0, -195, 0);
		
		Animation ani = null;
		ani = PGCQuestGuideTransform.gameObject.animation;
		ani.Play("AchievementGuideOn");
		yield return new WaitForSeconds(ani.clip.length * Time.timeScale);
		

		float startTime = Time.realtimeSinceStartup;

		while(Time.realtimeSinceStartup <= startTime + achDisplayTime)
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		OffAchievementGuide(PGCQuestGuideTransform);
	}
	
	/// <summary>
	/// Adds IgnoreTimeAni on first use, so the off animation's speed is set through it before the
	/// clip plays.
	/// </summary>
	void OffAchievementGuide(Transform achievementGuideTrans)
	{
		var aniplayer = achievementGuideTrans.GetComponent<IgnoreTimeAni>();
		if( aniplayer == null)
			aniplayer = achievementGuideTrans.gameObject.AddComponent<IgnoreTimeAni>();
		aniplayer.SetAniSpeedByName("AchievementGuideOff");
		achievementGuideTrans.gameObject.animation.Play("AchievementGuideOff");
	}
	
	/// <summary>
	/// Parks both guides off-screen at x = -3000, stops the progress number animation and its color
	/// change, and clears achCorountineRef so CheckActedAchivements can start the next guide.
	/// </summary>
	public void FinishAchievementGuide()
	{
		Transform AchievementGuideTransform = GameUI.uiCommonUI.transform.Find("AchievementGuideUIGroup/AchievementGuide");
		AchievementGuideTransform.localPosition = new Vector3(-3000, -195, 0);

		Transform pgsQuestGuideTrans = GameUI.uiCommonUI.transform.Find("AchievementGuideUIGroup/PGSQuestGuide");
		pgsQuestGuideTrans.localPosition = new Vector3(-3000, -195, 0);

		SpriteText Text_ProgressNumber_SpriteText = AchievementGuideTransform.Find("Text_ProgressNumber").gameObject.GetComponent<SpriteText>();
		Text_ProgressNumber_SpriteText.gameObject.animation.Stop();
		AniEvent aniEvent = Text_ProgressNumber_SpriteText.gameObject.GetComponent<AniEvent>();
		aniEvent.FinishColorChange();

		StopAchOrQuestCoroutine();
	}

	
	/// <summary>
	/// Contains compares against every queued entry, so an achievement already waiting is not
	/// queued twice; one already dequeued and shown can be queued again.
	/// </summary>
	public static void EnqueueInAchievementGuideQueue(AchievementInstance ach)
	{
		if(!actedAchievementQueue.Contains(ach))
			actedAchievementQueue.Enqueue(ach);
	}

	/// <summary>
	/// StopCoroutine gets the same enumerator that StartCoroutine received; the reference is
	/// cleared either way.
	/// </summary>
	public void StopAchOrQuestCoroutine()
	{
		if(achCorountineRef != null)
			StopCoroutine(achCorountineRef);
		
		achCorountineRef = null;
	}
	
	void updateDebugInfo()
	{
		Transform Text_FPS_Trans = GameUI.uiCommonUI.transform.Find("Debug/Memory/Text_FPS");
		Text_FPS_Trans.GetComponent<SpriteText>().Text = FPSString;
		
		Transform Text_Memory = GameUI.uiCommonUI.transform.Find("Debug/Memory/Text_Memory");
		Text_Memory.GetComponent<SpriteText>().Text = Util.GetMemoryUsage();
	}
	
	
	/// <summary>
	/// Popup states over the current game state, with the active popup on top. Enumerating a Stack
	/// runs from top to bottom, and the walks below rely on that order.
	/// </summary>
	private static Stack<GameStateObject> sub_GSO_Stack = new Stack<GameStateObject>();
	public static int CountSubGameStateStack
	{
		get{ return sub_GSO_Stack.Count; }
	}
	
	/// <summary>
	/// Adds the modeless, modeless UI and default UI layers to the GUI camera and keeps whatever it
	/// already drew.
	/// </summary>
	static void SetCullingCamera__SubState()
	{
		guiCam.cullingMask |= 
			(  (1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.Modeless))
			 | (1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI)) 
			 | (1 << LayerMask.NameToLayer(WTLayerMaskDef.UI.Default)) );
	}

	/// <summary>
	/// Replaces the GUI camera's mask with only those three layers and turns off the field camera,
	/// so nothing under a full-screen popup is drawn.
	/// </summary>
	static void SetCullingCamera__SubState_of_Fullscreen()
	{
		guiCam.cullingMask = (  (1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.Modeless))
			                  | (1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI)) 
		                      | (1 << LayerMask.NameToLayer(WTLayerMaskDef.UI.Default)) );
		fieldCam.cullingMask = 0; // do not use fieldCam
	}

	/// <summary>
	/// Resets the UI manager so the GUI camera alone takes input, limited to the default UI and
	/// modeless UI layers.
	/// </summary>
	static void SetInputCamera__SubState()
	{
		GameUI.ClearUIManagerCameras();
		int layerMask = (1 << LayerMask.NameToLayer(WTLayerMaskDef.UI.Default)) | (1 << LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI));
		GameUI.uiManager.AddCamera(guiCam, layerMask, float.PositiveInfinity, GameUI.uiManager.uiCameras.Length);
	}
	
	/// <summary>
	/// Ignores a state already on the stack, so each popup appears at most once. The state must be
	/// registered in InitSubGameStateObjects, since any other has a null entry that the following
	/// code dereferences.
	/// </summary>
	public static void PushSubGameState(SUB_GAME_STATE sub_state)
	{
		if(IsStackedSubGameState (sub_state) )
			return;

		SetInputCamera__SubState();
		GameStateObject nextsubState = subGameStateObjects[(int)sub_state];
		PopupState nextSubCustomState = nextsubState as PopupState; 
		
		// The old top is deactivated. If the new popup is full-screen, entries from the top down
		// to and including the first full-screen one get SetPopupPosition(true, -1) and
		// __n2b4c342f5433ebe591a1da77, since the new popup covers them.
		if(sub_GSO_Stack.Count > 0)
		{
			GameStateObject curObj = sub_GSO_Stack.Peek();
			if(curObj != null)
			{
				PopupState curSubCustomState = curObj as PopupState;
				curSubCustomState.OnPopupSetActive(false);
			}
			
			// cause validation by test <- full로만 숨김 처리 함.
			if(nextSubCustomState.bIsFullScreen) // fullScreen은 항상 모델레스 처리가 된다.
			{
				PopupState currFindF;
				foreach(GameStateObject go in sub_GSO_Stack) // arrange GSO stack
				{
					currFindF = go as PopupState;
					currFindF.SetPopupPosition(true, -1);
					go.__n2b4c342f5433ebe591a1da77();

					if(currFindF.bIsFullScreen) break;
				}
			}
		}
		sub_GSO_Stack.Push(nextsubState);
		
		// Checked after the push, so a new full-screen popup counts: it switches to full-screen
		// culling and calls __ne77b9a9ae9e30b0dbdb6f510 on the current game state; otherwise the
		// popup layers are added to the existing mask.
		if (IsExistFullScreenInPopupStack)
		{
			SetCullingCamera__SubState_of_Fullscreen();
			CurrentGSO.__ne77b9a9ae9e30b0dbdb6f510();
		}
		
		else
			SetCullingCamera__SubState();
			
		// The new popup is activated, gets __n4bf5122f344554c53bde2ebb and then
		// __n084fed08b978af4d7d196a74 once at push time, and is placed on top with its modeless
		// depth set.
		nextSubCustomState.OnPopupSetActive(true);
        nextSubCustomState.__n4bf5122f344554c53bde2ebb();
		nextSubCustomState.__n084fed08b978af4d7d196a74();
		nextSubCustomState.SetPopupPosition(false, -1);
		nextSubCustomState.UpdateModelessDepth();
		
		// A stacked network error alert must stay on top: entries above it are lifted into a
		// temporary stack and put back in order, and the alert is pushed last. With X, alert, A, B
		// from bottom to top after the push, the result is X, A, B, alert; RefreshModelesses then
		// redoes the placement.
		if(IsStackedSubGameState ( SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT) && sub_state != SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT)
		{
			// 중간에 저장시킬 스텍
			PopupState sub = null;
			Stack<GameStateObject> s = new Stack<GameStateObject>();

			while(sub_GSO_Stack.Count > 0)
			{
				sub = sub_GSO_Stack.Pop() as PopupState;
				if(sub.SubGameState == SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT)
					break;

				s.Push(sub);
			}
			while(s.Count > 0)
			{
				sub_GSO_Stack.Push(s.Pop());
			}
			
			s.Clear();
			
			sub_GSO_Stack.Push(sub);
			
			// 여기서 부터 References
			RefreshModelesses();
		}

        // The village side icon popups are closed for every popup except the account change UI.
        if(sub_state != SUB_GAME_STATE.SUBSTATE_ACCOUNT_CHANGE_UI)
        {
            GameObject obj = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0);
            if( obj != null)
            {
                StorySideIcon storySideIcon = obj.GetComponent<StorySideIcon>();
                storySideIcon.HidePopup();
            }
            VillageSideIconManager.Instance.CloseAllPopups();
        }

		// Chat notifications are removed unless IsChatPopupUI reports true.
		if( TWChatUI.Instance != null)
		{
			if( TWChatUI.Instance.IsChatPopupUI()==false)
			{
				TWChatUI.Instance.RemoveAllNotify();
			}
		}
	}

	/// <summary>
	/// Pops only the top popup. When the stack empties, the current game state gets
	/// __n4bf5122f344554c53bde2ebb again. Otherwise the new top is restored and, if the removed
	/// popup was full-screen, the culling and the entries it covered are recomputed. The removed
	/// popup gets __ne52d9c508c502347344d8c07 last.
	/// </summary>
	static void PopFromStack_SubGameState(bool immediately)
	{
		if(sub_GSO_Stack.Count == 0)
			return;

		GameStateObject subObj = sub_GSO_Stack.Pop();
		PopupState subCustomState = subObj as PopupState;

		// With no popup left, the current game state gets __n4bf5122f344554c53bde2ebb, plus
		// __ne77b9a9ae9e30b0dbdb6f510 when a full-screen popup was closed, and the village or
		// battle info UI is shown again.
		if(sub_GSO_Stack.Count == 0)
		{
			CurrentGSO.__n4bf5122f344554c53bde2ebb();
			
			if(subCustomState.bIsFullScreen)
				CurrentGSO.__ne77b9a9ae9e30b0dbdb6f510();

			if(GameState == GAME_STATE.GAMESTATE_PLAY)
			{
                twSound.Play("3.MASTER_WONDERTACTICS_Menu",true);
				GameUI.SetActiveGUI_ON_PLAY_STATE(true);
				GameUI.SetVisibleInfoUI(true, false);
                UserStat.Update_UserStatUI(UserStat.MyStat);
			}
			else if (GameState == GAME_STATE.GAMESTATE_BATTLE)
			{
				GameUI.SetVisibleInfoUI(false, true);
			}
		}
		else
		{
			GameStateObject nextSubObj = sub_GSO_Stack.Peek();
			PopupState nextSubCustomState = nextSubObj as PopupState;
			
			// Closing a full-screen popup changes what is visible, so the culling is chosen by
			// whether another full-screen popup remains below.
			if(subCustomState.bIsFullScreen)
			{
				// SetVisbleCullingCamera()가 아닌 이유는 fullscreen을 만나 현재 enable덕에
				// "현재" 스텍들만 상태를 체크를 하는거다.
				// 즉 fullscreen을 만나서, 여기서 부터 보이도록 하는거다.
				// 이 지점 부터는 초기화만 시켜놓은 상태.
				if(!IsExistFullScreenInPopupStack)
				{
					CurrentGSO.__n4bf5122f344554c53bde2ebb();
					CurrentGSO.__ne77b9a9ae9e30b0dbdb6f510();
					SetCullingCamera__SubState();
				}
				else
				{
					SetCullingCamera__SubState_of_Fullscreen();
				}

				// The new top is lifted off for a moment so the loop walks only the entries under
				// it. If the new top is not full-screen, those entries down to and including the
				// first full-screen one are deactivated, repositioned with SetPopupPosition(false,
				// -1) and get __ne77b9a9ae9e30b0dbdb6f510.
				GameStateObject popedSubGameStateObj = sub_GSO_Stack.Pop(); // pop pop and push
				PopupState eachSubCustomState = popedSubGameStateObj as PopupState;
				
				// not fullscreen
				if(!eachSubCustomState.bIsFullScreen)
				{
					PopupState currFind;
					foreach(GameStateObject go in sub_GSO_Stack)
					{
						currFind = go as PopupState;
						currFind.OnPopupSetActive(false);
						currFind.SetPopupPosition(false, -1);
						currFind.__ne77b9a9ae9e30b0dbdb6f510();
						if(currFind.bIsFullScreen) break;
					}
				}
				sub_GSO_Stack.Push(popedSubGameStateObj);

			} // over subCustomState.bIsFullScreen
			// The new top is restored and placed, with an extra __ne77b9a9ae9e30b0dbdb6f510 after
			// a full-screen popup closed, and the GUI camera becomes the only input camera again.
			nextSubCustomState.__n4bf5122f344554c53bde2ebb();
			nextSubCustomState.SetPopupPosition(false, -1);
			
			if(subCustomState.bIsFullScreen)
				nextSubCustomState.__ne77b9a9ae9e30b0dbdb6f510();
			
			nextSubCustomState.UpdateModelessDepth();
			
			SetInputCamera__SubState();
		}
		
		// The removed popup ends last; immediately is passed straight to its OnPopupSetActive.
		subObj.__ne52d9c508c502347344d8c07();
		subCustomState.OnPopupSetActive(immediately); // dismiss 1sec
		if( TWChatUI.Instance != null)
		{
			if(TWChatUI.Instance.IsChatPopupUI())
			{
				TWChatUI.Instance.UpdateMessagePool();
			}
		}
	}
	
	/// <summary>
	/// Removes one named popup from anywhere in the stack and keeps the others in order. Every
	/// other entry is lifted into a temporary stack, while the named one is popped through
	/// PopSubGameState(immediately) and so treats the entry below it as the new top. All lifted
	/// entries then go back, and RefreshModelesses repositions them. A state that is not stacked
	/// causes no change.
	/// </summary>
	public static void PopSubGameState(SUB_GAME_STATE state, bool immediately = true)
	{
		if(sub_GSO_Stack.Count == 0)
			return;
		
		if(!IsStackedSubGameState(state)) return;
		
		Stack<GameStateObject> peekReverseStack = new Stack<GameStateObject>();
		
		while(sub_GSO_Stack.Count > 0)
		{
			PopupState peekSub = sub_GSO_Stack.Peek() as PopupState;
			if(peekSub.SubGameState == state)
			{
				PopSubGameState(immediately);
			}
			else
			{
				peekSub = sub_GSO_Stack.Pop() as PopupState;
				peekReverseStack.Push(peekSub);
			}
		}
		
		while(peekReverseStack.Count > 0)
		{
			PopupState sub = peekReverseStack.Pop() as PopupState;
			sub_GSO_Stack.Push(sub);
		}
		peekReverseStack.Clear();
		
		RefreshModelesses();
		if( TWChatUI.Instance != null)
		{
			if(TWChatUI.Instance.IsChatPopupUI())
			{
				TWChatUI.Instance.UpdateMessagePool();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds popup placement from the top down. The top gets __n4bf5122f344554c53bde2ebb and
	/// __n084fed08b978af4d7d196a74, and every other entry is deactivated. Entries down to and
	/// including the first full-screen one get depth 0, 1, 2 and their modeless depth, while those
	/// below it get SetPopupPosition(true, -1) and __n084fed08b978af4d7d196a74. For example, with A
	/// on top, full-screen B under it and then C, A gets depth 0, B depth 1, and C is moved aside.
	/// </summary>
	static void RefreshModelesses()
	{
		if(sub_GSO_Stack.Count == 0)
			return;
		bool stopped = false;
		
		PopupState peekSub = sub_GSO_Stack.Peek() as PopupState;
		peekSub.__n4bf5122f344554c53bde2ebb();
		peekSub.__n084fed08b978af4d7d196a74();

		int depth = 0;
		PopupState sub;
		foreach(GameStateObject go in sub_GSO_Stack)
		{
			sub = go as PopupState;
			if(peekSub != sub)
				sub.OnPopupSetActive(false);

			if(!stopped)
			{
				sub.SetPopupPosition(false, depth);
				sub.UpdateModelessDepth();
			}
			else
			{
				sub.SetPopupPosition(true, -1);
				sub.__n084fed08b978af4d7d196a74();
			}

			if(!stopped)
				stopped = sub.bIsFullScreen;
				
			depth++;
		}
	}

	/// <summary>
	/// SUBSTATE_NONE when no popup is stacked.
	/// </summary>
	public static SUB_GAME_STATE TopSubGameState
	{
		get {
			if(sub_GSO_Stack.Count > 0)
			{
				GameStateObject peekObj = sub_GSO_Stack.Peek();
				return peekObj.SubGameState;
			}
			
			return SUB_GAME_STATE.SUBSTATE_NONE;
		}
	}

	/// <summary>
	/// Counts from the bottom: in a stack of 3, the top is 2 and the bottom 0; returns -1 when the
	/// object is not stacked.
	/// </summary>
	public static int IndexOfThisState(GameStateObject stateObject)
	{
		if(sub_GSO_Stack.Count < 1)
			return -1;

		int index = sub_GSO_Stack.Count - 1;

		foreach(GameStateObject go in sub_GSO_Stack)
		{
			if(go == stateObject)
				return index;

			index--;
		}

		return -1;
	}

	/// <summary>
	/// Walks from the top and stops at the first match; false for an empty stack.
	/// </summary>
	public static bool IsStackedSubGameState(SUB_GAME_STATE state)
	{
		if(sub_GSO_Stack.Count < 1)
			return false;
		
		bool ret = false;
		
		foreach(GameStateObject go in sub_GSO_Stack)
		{
			if(go.SubGameState == state)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// True when any stacked popup, at any depth, is full-screen.
	/// </summary>
	public static bool IsExistFullScreenInPopupStack
	{
		get{
			if(sub_GSO_Stack.Count < 1)
				return false;

			bool ret = false;

			foreach(GameStateObject go in sub_GSO_Stack)
			{
				PopupState curPopup = go as PopupState;
				if(curPopup.bIsFullScreen)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}
	}

	public static void PopSubGameState()
	{
		PopFromStack_SubGameState(true);
	}
	
	public static void PopSubGameState(bool immediately)
	{
		PopFromStack_SubGameState(immediately);
	}

	/// <summary>
	/// Unlike ClearSubGameState(bool), this overload does not refresh the chat message pool
	/// afterwards.
	/// </summary>
	public static void ClearSubGameState()
	{
		ClearFromStack_SubGameState(true);
	}
	
	public static void ClearSubGameState(bool immediately)
	{
		ClearFromStack_SubGameState(immediately);
		if( TWChatUI.Instance != null)
		{
			if(TWChatUI.Instance.IsChatPopupUI())
			{
				TWChatUI.Instance.UpdateMessagePool();
			}
		}
	}
	
	
	static void ClearFromStack_SubGameState(bool immediately)
	{
		// Popped one by one from the top, so each popup is ended and released as in PopSubGameState.
		while(sub_GSO_Stack.Count > 0)
			PopFromStack_SubGameState(immediately);
	}

	/// <summary>
	/// Ends the session: every popup is closed and the game returns to the title, which logs in again by itself
	/// when isAutoLogin is set. With isHubLogout the platform account is logged out first, and the reply
	/// (HubLogout) loads the title.
	/// </summary>
	public static void LogoutSeq(bool isAutoLogin, bool isHubLogout = false)
	{
		ClearSubGameState(false);
		IsAutoLogin = isAutoLogin;

		if(isHubLogout)
		{
			HubManager.Logout();
			return;
		}

		SceneLoadState sceneLoadState = GetGSO(GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
		sceneLoadState.TryMoveNextState(GAME_STATE.GAMESTATE_TITLE, false, 1f);
	}
	
	/// <summary>
	/// Setting the current state again does nothing. Otherwise the old state gets
	/// __ne52d9c508c502347344d8c07 and the game loop stops; the new state then gets
	/// __ne77b9a9ae9e30b0dbdb6f510 and __n4bf5122f344554c53bde2ebb in that order, and the loop
	/// restarts one interval later. The popup stack is not touched.
	/// </summary>
	public static void SetGameState(GAME_STATE state)
	{
		if(GameState == state) return;
		
		GameStateObject curGSO = null;
		if(GameState != GAME_STATE.GAMESTATE_NONE)
		{
			curGSO = gameStateObjects[(int)GameState];
			curGSO.__ne52d9c508c502347344d8c07();
			Game.Instance.StopGameLoop();
		}
		
		// A state reached through SCENE_LOAD keeps the one before the load as previous: PLAY to
		// SCENE_LOAD sets PrevGameState to PLAY, and SCENE_LOAD to BATTLE leaves it at PLAY.
		if(GameState != GAME_STATE.GAMESTATE_SCENE_LOAD)
			PrevGameState = GameState;
		
		GameState = state;

		// Setting GAMESTATE_NONE exits the old state and leaves no state or loop running.
		if(GameState != GAME_STATE.GAMESTATE_NONE) 
		{
			curGSO = gameStateObjects[(int)GameState];
			curGSO.__ne77b9a9ae9e30b0dbdb6f510();
			curGSO.__n4bf5122f344554c53bde2ebb();
			Game.Instance.StartGameLoop();
		}
		if(TWChatUI.Instance != null)
		{
			TWChatUI.Instance.UpdateNotifyFrame();
		    if(TWChatUI.Instance.IsChatPopupUI())
			{
				TWChatUI.Instance.UpdateMessagePool();
			}
			else
			{
				TWChatUI.Instance.RemoveAllNotify();
			}
		}
	}
	
	/// <summary>
	/// Needs an active object named HeroesLayer in the scene. When turning off, every child
	/// CharTransition first has its move cancelled and its TPOCharAnimation set to IDLE_ORIGIN, so
	/// each such child must carry a TPOCharAnimation.
	/// </summary>
	public static void SetHeroActorLayer(bool on_off)
	{
		GameObject heroActorTransform = GameObject.Find("HeroesLayer");
		if( on_off == false)
		{
			CharTransition[] charTransitions = heroActorTransform.GetComponentsInChildren<CharTransition>();
			if( charTransitions != null)
			{
				foreach(CharTransition charTransition in charTransitions)
				{
					charTransition.CancelHeroMove(); // 워프상태를 치우고
					TPOCharAnimation tpoCharAnimation = charTransition.gameObject.GetComponent<TPOCharAnimation>();
					tpoCharAnimation.AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN; // Change Idle
				}
			}
		}
		heroActorTransform.SetActive(on_off);
		
		if(on_off == false)
		{
			heroActorTransform.SetActive(true);
		}
	}
	
	List<string> animationEventNames;
	
	/// <summary>
	/// Returns false and records the name the first time it is seen, and true on every later call
	/// with that name; the list is created on first use.
	/// </summary>
	public bool AnimationEventAdded(string animationEventName)
	{
		if(animationEventNames == null)
		{
			animationEventNames = new List<string>();
		}
		
		foreach(string aniEvent in animationEventNames)
		{
			if(aniEvent == animationEventName)
			{
				return true;
			}
		}
		animationEventNames.Add(animationEventName);
		return false;
	}

	/// <summary>
	/// A unit whose id is already in unitInstanceDic is ignored, so it gets no achievement requests
	/// and is not marked new. Otherwise it is given its contents ability value and added to
	/// UnitManager.
	/// </summary>
	public static void AddUnitInstance(TWUnitInstance unit, bool isLoading = false)
	{
		if(unitInstanceDic.ContainsKey(unit.id))
			return;
		
		UnitManager.SetContentsAbilityValue(unit);
		UnitManager.AddUnitInstance(unit);
		
		// Achievement requests are sent achDisplayTime (3) seconds later through
		// GameUI.DelayedAction; the race checks are exclusive, so a unit counts toward at most one
		// of the three race purposes.
		if(unit.purposeType == Unit.PurposeType.MATCH)
		{
			GameUI.Instance.DelayedAction( () => { AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.MAGIC_SWORD_GROUND_COMPLETE, 1); }, achDisplayTime ); /** Achievement : 매칭유닛 획*/
		}

		if(unit.race.GetRaceType() == UnitRace.RACE_TYPE.DARKNESS)
		{
			GameUI.Instance.DelayedAction( () => { AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.DARK_COMPLETE, 1); }, achDisplayTime );/** Achievement : 다크  획득 */
		}
		else if(unit.race.GetRaceType() == UnitRace.RACE_TYPE.LIGHT)
		{
			GameUI.Instance.DelayedAction( () => { AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.LIGHT_COMPLETE, 1); }, achDisplayTime );/** Achievement : 라이트  획득 */
		}
		else if(unit.race.GetRaceType() == UnitRace.RACE_TYPE.BOTH)
		{
			GameUI.Instance.DelayedAction( () => { AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.RIGHT_COMPLETE, 1); }, achDisplayTime );/** Achievement : 올 획득*/
		}

		// Units received while loading are not marked new; all others are added to both new-unit
		// sets.
		if(!isLoading)
		{
			newUnitSet.Add(unit);
			newUnitSetForCollection.Add(unit);
		}
		
		AwakenedSkillBattleControl.SetActiveSkillFairyBuff(unit);
	}

	public static void RemoveUnitInstance(TWUnitInstance unit)
	{
		UnitManager.RemoveUnitInstance(unit.id, false);
	}

	/// <summary>
	/// Replaces the whole list; a null list turns filtering off.
	/// </summary>
	public static void SetProhibiteWords(string[] words)
	{
		m_prohibitedWords = words;
	}
	public static void SetProhibitWordsNickName(string[] words)
	{
		m_prohibitedWordsNickname = words;
	}
	
	/// <summary>
	/// Returns text unchanged when no list is set (null included), and string.Empty for null or
	/// empty text when a list is set. Matching ignores case through ToUpper. Only the first word in
	/// list order that occurs is replaced by ***, at every place it occurs, and later words are not
	/// checked.
	/// </summary>
	public static string GetFilteredStringWithChatProhibitedWord(string text)
	{
		if(m_prohibitedWords == null) return text;

		if( string.IsNullOrEmpty(text) ) return string.Empty;
		
		string input = text.ToUpper();
		for(int i = 0; i < m_prohibitedWords.Length; i++)
		{
			if(input.Contains(m_prohibitedWords[i].ToUpper()) )
			{
				text = input.Replace(m_prohibitedWords[i].ToUpper(), "***");
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// Case-insensitive substring test against each nickname word; false when no list is set or the
	/// text is null or empty. For example, the word "ab" matches the nickname "xAbY".
	/// </summary>
	public static bool hasNickProhibitedWord(string text)
	{
		if(m_prohibitedWordsNickname == null) return false;
		if( string.IsNullOrEmpty(text) ) return false;
		
		string input = text.ToUpper();
		for(int i = 0; i < m_prohibitedWordsNickname.Length; i++)
		{
			if(input.Contains(m_prohibitedWordsNickname[i].ToUpper()) )
				return true;
		}
		return false;
	}
	/// <summary>
	/// Stops the character animation, destroys the asset when asked, removes any AudioSource, then
	/// destroys the actor's object at once; a null actor is ignored.
	/// </summary>
	public static void ClearUnitActor(UnitActor actor, bool bDestroyAsset = false)
	{
		if(actor != null)
		{
			TPOCharAnimation ca = actor.GetCA();
			if(ca != null)
				ca.animation.Stop();
			
			if(bDestroyAsset) actor.DestoryAsset();
			
			if(actor.GetComponent<AudioSource>())
				DestroyImmediate(actor.GetComponent<AudioSource>());
			
			DestroyImmediate(actor.gameObject);
			actor = null;
		}
	}

	
	/// <summary>
	/// Opens a fixed external web page in the device's browser.
	/// </summary>
	public void OpenSummonRate()
	{
		Application.OpenURL("http://m.summon-rate.example/r?c=9453");
	}


	
	/// <summary>
	/// Stores the message before the move so the hack error state can read it, and closes all
	/// popups with immediately set to false first.
	/// </summary>
	public void SetStateHackError(string error_msg)
	{
		HackErrorState.errMessage = error_msg;
		ClearSubGameState(false);
		
		SceneLoadState sceneLoadState = GetGSO(GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
		sceneLoadState.TryMoveNextState(GAME_STATE.GAMESTATE_HACK_ERROR, false, 1f);
	}

	/// <summary>
	/// Moves to the village through the scene load state with a 0.7 argument, then connects the
	/// messenger.
	/// </summary>
	public static void GoToVillage()
	{
        SceneLoadState sceneLoadState = GetGSO(GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
		sceneLoadState.TryMoveNextState(GAME_STATE.GAMESTATE_PLAY, 0.7f);
		TWMessenger.Instance.ConnectMessenger();
	}

    /// <summary>
    /// Hands control to the title state's My_NetWorkCheck without a scene change.
    /// </summary>
    public static void GoToTitleEntrance()
    {
        TitleState titleState = GetGSO(GAME_STATE.GAMESTATE_TITLE) as TitleState;
        titleState.My_NetWorkCheck();
	}

	public static void GoToTitle()
	{
		{
			// GameObject.Find returns only active objects, so GalrarexSplash must exist and be
			// active here.
			GameObject go = GameObject.Find("GalrarexSplash").gameObject;
			go.SetActive(false);
		}
		

		// Moves to the title through the scene load state, the same call LogoutSeq makes without a
		// hub logout.
		SceneLoadState sceneLoadState = GetGSO(GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
        sceneLoadState.TryMoveNextState(GAME_STATE.GAMESTATE_TITLE, false, 1f);
	}
}
