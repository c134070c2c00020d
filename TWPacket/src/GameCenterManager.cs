/*
 * Connects the game's achievement counters and tutorial progress to a platform game-services
 * plug-in, and exposes login, leaderboard and quest screens. startModule adds or reuses a
 * GameCenterPlugIn component, registers this class's callbacks with it, and then fills static maps
 * from purpose types and tutorial types to service ids. When the plug-in reports that achievements
 * or quests have loaded, each mapped entry is checked. Achievement progress comes from
 * AchievementManager.GetNum and quest progress from whether a tutorial is cleared; both are pushed
 * back through the plug-in. Quests that the service reports complete are queued for callers to
 * drain one message at a time. All of this state is static, so it outlives any one instance and
 * every caller shares it.
 */
using UnityEngine;
using GarsaTo;
using System.Collections.Generic;

public sealed class GameCenterManager : MonoBehaviour, IModuleManager {
	/// <summary>
	/// Static, so only the first instance to run Start marks itself DontDestroyOnLoad; later
	/// instances are left to unload with their scene until destroyModule clears the flag.
	/// </summary>
	private static bool _isInitialized = false;
	private void Start() {
		if (!_isInitialized) {
			_isInitialized = true;
			DontDestroyOnLoad(this);
		}
	}

    /// <summary>
    /// UpdateAchInfo walks exactly these keys, so a purpose type with no entry here is never
    /// reported to the service.
    /// </summary>
    private static Dictionary<Achievement.PURPOSE_TYPE, string> _dicAchIds = new Dictionary<Achievement.PURPOSE_TYPE, string>();
    /// <summary>
    /// Read by GetAchTotalStep, which yields 0 for any type that has no entry.
    /// </summary>
    private static Dictionary<Achievement.PURPOSE_TYPE, int> _dicAchTotalStep = new Dictionary<Achievement.PURPOSE_TYPE, int>();
    /// <summary>
    /// Clearing first matters because Dictionary.Add throws on a duplicate key, so a second
    /// startModule call would otherwise fail here.
    /// </summary>
    private void SettingAchIds()
    {
        _dicAchIds.Clear();
        _dicAchTotalStep.Clear();
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.SLOT_TOTAL_LINE_GET_CNT, "CgkIx5WP89YZEAIQCQ");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.COBAT_PLAYER_TOTAL_WIN_CNT, "CgkIx5WP89YZEAIQCg");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.COBAT_PLAYER_WIN_STREAK_CNT, "CgkIx5WP89YZEAIQCw");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.COBAT_PLAYER_DONT_DIE_WIN_CNT, "CgkIx5WP89YZEAIQDA");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.CHOICE_ENV_COUNT, "CgkIx5WP89YZEAIQOA");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.COLLECT_HERO_COUNT, "CgkIx5WP89YZEAIQFQ");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.SKILL_COMBINATION_COUNT, "CgkIx5WP89YZEAIQFg");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.MONSTER_CARD_COMBINATION_COUNT, "CgkIx5WP89YZEAIQFw");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.CONFIRMED_HERO_ID, "CgkIx5WP89YZEAIQGA");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.LEVELUP_FLOOR, "CgkIx5WP89YZEAIQGQ");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.UNLEASH_FLOOR, "CgkIx5WP89YZEAIQGg");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.EXPLORE_CLEAR_COUNT, "CgkIx5WP89YZEAIQGw");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.INFINITY_DIVE_FLOOR, "CgkIx5WP89YZEAIQHA");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.MONSTER_DICTIONARY_COUNT, "CgkIx5WP89YZEAIQHQ");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.EVOLUTION_COUNT, "CgkIx5WP89YZEAIQHg");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.POWER_UP_SUCCESS_COUNT, "CgkIx5WP89YZEAIQHw");
        _dicAchIds.Add(Achievement.PURPOSE_TYPE.AWAKENING_COLOR_COUNT, "CgkIx5WP89YZEAIQIA");
    }

    /// <summary>
    /// Keyed by service quest id, with the tutorial type as the value; RequestQuest(type) scans the
    /// values, so every id mapped to one type is incremented together.
    /// </summary>
    private static Dictionary<string, TutorialManager.TutorialType> _dicQuestIds = new Dictionary<string, TutorialManager.TutorialType>();
    /// <summary>
    /// FIFO of quest ids from the plug-in's completion callback, drained by GetCompletedQuestInfo.
    /// </summary>
    private static Queue<string> _questCompletedId = new Queue<string>();
    private void SettingQuestIds()
    {
        _dicQuestIds.Clear();

        _dicQuestIds.Add("CgkIx5WP89YZEAIQCA", TutorialManager.TutorialType.SummonHero);

        _dicQuestIds.Add("CgkIx5WP89YZEAIQLQ", TutorialManager.TutorialType.AwakenSkill);
        _dicQuestIds.Add("CgqHi7BN47FAADEFIg", TutorialManager.TutorialType.SecretDungeon);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQLw", TutorialManager.TutorialType.TreasureTower);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQMA", TutorialManager.TutorialType.Arena);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQMQ", TutorialManager.TutorialType.Explore);

        _dicQuestIds.Add("CgkIx5WP89YZEAIQMg", TutorialManager.TutorialType.JewelDungeon);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQMw", TutorialManager.TutorialType.EquipmentDungeon);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQNA", TutorialManager.TutorialType.Worldboss);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQNQ", TutorialManager.TutorialType.Artifact);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQNg", TutorialManager.TutorialType.BlackMarket);
        _dicQuestIds.Add("CgkIx5WP89YZEAIQNw", TutorialManager.TutorialType.PointMarket);
    }
    

    /// <summary>
    /// Nothing in this class sets this to false; on an init error SetupCallbak hides the village
    /// side icon instead.
    /// </summary>
    private static bool isGameCenterAvailable = true;
    private static string _leaderBoardID = "CgkIx5WP89YZEAIQIQ";	// leader board id

	/// <summary>
	/// Created in startModule; before that IsAuth returns false and GameCenterLogin skips on the
	/// null check, so public calls do nothing.
	/// </summary>
	private static GameCenterPlugIn _plugIn = null;
	/// <summary>
	/// Last result of Social.LoadAchievements; GetAchievement searches it linearly.
	/// </summary>
	private static UnityEngine.SocialPlatforms.IAchievement[] achievementsArray;

	/// <summary>
	/// Robot players always report unavailable, whatever the plug-in state.
	/// </summary>
	public static bool GetGameCenterAvailable()
	{
        if (PlayerInfo.IsRobot)
        {
            return false;
        }
        
        return isGameCenterAvailable;
	}

	public static bool IsAuth()
	{
		if (_plugIn == null) return false;
		return _plugIn.IsAuth();
	}

	/// <summary>
	/// A repeat call reuses the existing plug-in component and initialises it again; the id maps
	/// are rebuilt after Init.
	/// </summary>
	public void startModule()
	{
        bool isUsePopup = false;
        
		if (_plugIn == null) {
			_plugIn = gameObject.AddComponent<GameCenterPlugIn>();
		}
		// The second callback slot is passed null, and the in-game completion popup is turned off
		// through isUsePopup.
		_plugIn.Init(SetupCallbak, null, LoadAchCallback, LoadQuestCallback, QuestCompleted, isUsePopup);

        SettingQuestIds();
        SettingAchIds();
	}

	/// <summary>
	/// Codes other than success and error leave all state unchanged.
	/// </summary>
	private void SetupCallbak(int code)
	{
		if (code == GameCenterPlugIn.PGS_INIT_CODE_SUCCESS) {
			isGameCenterAvailable = true;
		}

		if (code == GameCenterPlugIn.PGS_INIT_CODE_ERROR) {
			GameObject obj = VillageSideIconManager.Instance.GetSideIconObject(IconType.GAMECENTER);
			if (obj != null) {
				obj.SetActive (false);
			}
		}
	}

    /// <summary>
    /// Lets ProcessAuthentication decide whether to show achievements or a not-enabled toast, and
    /// only while the option info UI is stacked; it is reset to false after either outcome.
    /// </summary>
    private static bool isIOSGameCenterCall = false;

	#region GameCenter LogIn
	/// <summary>
	/// The result arrives asynchronously in LoginCallback, which is registered again on every
	/// attempt.
	/// </summary>
	public static void GameCenterLogin()
	{
		if (IsAuth()) return;
		if(_plugIn != null && isGameCenterAvailable)
		{
			_plugIn.SetLoginCallback(LoginCallback);
			_plugIn.LogIn();
		}
	}

    /// <summary>
    /// Goes through Unity's Social API and GameCenterPlatform directly rather than through the
    /// plug-in.
    /// </summary>
    private static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            LoadAchievements();
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

            UserDataManager.GetCurrentUserData.isLogin = true;

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) && isIOSGameCenterCall)
            {
                ShowAch();
            }

            isIOSGameCenterCall = false;
        }
        else
        {
            UserDataManager.GetCurrentUserData.isLogin = false;

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) && isIOSGameCenterCall)
            {
                GameUI.ToastPopupMessegeWithTextID("GameCenterManager_IOSGameCenterNotEnable");
            }

            isIOSGameCenterCall = false;
        }
    }

	// load achievements from game center
    private static void LoadAchievements()
    {
        UnityEngine.Social.LoadAchievements(ProcessLoadedAchievements);
    }
	
	/// <summary>
	/// Replaces the cached array and then pushes progress again for every mapped achievement.
	/// </summary>
	private static void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
		if(achievementsArray != null) 
			achievementsArray = null;
        achievementsArray = achievements;
        UpdateAchInfo ();
	}

	/// <summary>
	/// On success the callback is unregistered, so the next login must set it again, as
	/// GameCenterLogin does; other codes leave it registered.
	/// </summary>
	private static void LoginCallback(int code)
	{
		if (code == GameCenterPlugIn.PGS_LOGIN_SUCCESS) {
			_plugIn.SetLoginCallback (null);
			if (Game.IsStackedSubGameState (Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI)) {
				OptionInfoPopupState state = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) as OptionInfoPopupState;
				if (state != null) {
					state.UpdateGameCenterState (true);
				}
			}
		}
	}

	public void LoadAchCallback(int code)
	{
		if (code == GameCenterPlugIn.PGS_LOAD_ACH_SUCCESS) {
			UpdateAchInfo ();
		}
	}
	#endregion

	#region Achievement Function
	/// <summary>
	/// Each RequestAch call returns early when not authenticated, so this loop sends nothing while
	/// logged out.
	/// </summary>
	private static void UpdateAchInfo()
	{
		Dictionary<Achievement.PURPOSE_TYPE, string> .Enumerator enumer = _dicAchIds.GetEnumerator();
			
		while (enumer.MoveNext()) {
			RequestAch (enumer.Current.Key);
		}
	}

	// Get Achievement bys achievemnet id
	private static UnityEngine.SocialPlatforms.IAchievement GetAchievement(string achievementID)
	{
		if (achievementsArray != null) {
			foreach (UnityEngine.SocialPlatforms.IAchievement ach in achievementsArray) {
				if (ach.id == achievementID) {
					return ach;
				}
			}
		}
		return  null;
	}
		
	private static int GetAchTotalStep(Achievement.PURPOSE_TYPE type)
	{
		if (_dicAchTotalStep.ContainsKey (type)) {
			return _dicAchTotalStep [type];
		}

		return 0;
	}

	/// <summary>
	/// Only achievements the plug-in reports as IN_PROGRESS are touched, so ones already unlocked
	/// are not sent again. A NORMAL achievement is unlocked once progress is positive; any other
	/// type has its steps set to the progress value.
	/// </summary>
	public static void RequestAch(Achievement.PURPOSE_TYPE type)
	{
        if (!IsAuth()) { return; }

        if (!_dicAchIds.ContainsKey(type))
        {
            return;
        }

        string id = _dicAchIds[type];
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        if (GameCenterPlugIn.ACH_STATE.IN_PROGRESS == _plugIn.GetAchState(id))
		{
            // The total comes from the plug-in, not from GetAchTotalStep, and only feeds the
            // zero-total case in GetAchProgress.
            int totalStep = _plugIn.GetAchTotalStep(id);
            int currentStep = GetAchProgress(type, totalStep);

            if(currentStep <= 0)
            {
                return;
            }

            if (GameCenterPlugIn.ACH_TYPE.NORMAL == _plugIn.GetAchType(id))
            {
                // currentStep is already above 0 here, so this branch always unlocks.
                if (currentStep >= 1)
                {
                    _plugIn.UnlockAch(id);
                }
            }
            else
            {
                // Sends the counter as an absolute step count; for example, a counter of 7 sends
                // 7.
                _plugIn.SetStepAch(id, currentStep);
            }
		}
	}

    public static void ShowAch()
    {
        if (!IsAuth()) { return; }

        if (isGameCenterAvailable)
        {
            if (IsAuth())
            {
                _plugIn.ShowAchievement();
            }
            else
            {
                GameCenterLogin();
            }
        }
    }

    /// <summary>
    /// A counter of 0 or less gives 0 whatever the total. A total of 0 or less with a positive
    /// counter gives 1, so a one-shot achievement unlocks. Otherwise the raw counter is returned:
    /// total 10 and counter 4 give 4, and the result is not clamped to the total.
    /// </summary>
    private static int GetAchProgress(Achievement.PURPOSE_TYPE type, int totalSteps)
	{
		int maxValue = totalSteps;
		int currentValue = AchievementManager.GetNum(type);

		if ((0 < maxValue) && (0 >= currentValue))
		{
			return 0;
		}

		if ((0 >= maxValue) && (0 >= currentValue))
		{
			return 0;
		}

		if ((0 >= maxValue) && (0 < currentValue))
		{
			return 1;
		}

		return currentValue;
	}
	#endregion

	#region Leader Board Function
	/// <summary>
	/// When logged out this starts a login instead, and the board is not opened when that login
	/// succeeds.
	/// </summary>
	public static void ShowLeaderBoard()
	{
        if (isGameCenterAvailable)
        {
            if (IsAuth())
            {
                _plugIn.ShowLeaderBoard(_leaderBoardID);
            }
            else
            {
                GameCenterLogin();
            }
        }
    }

    /// <summary>
    /// Scores reported while logged out or unavailable are dropped, not queued.
    /// </summary>
    public static void ReportScoreToLeaderBoard(long score)
    {
        if (isGameCenterAvailable)
        {
            if (IsAuth())
            {
                _plugIn.ReportToLeaderBoard(_leaderBoardID, score);
            }
        }
    }
    #endregion

    #region Quest Function
    public void LoadQuestCallback(int code)
    {
        if (code == GameCenterPlugIn.PGS_LOAD_QUEST_SUCCESS)
        {
            UpdateQuestAllInfo();
        }
    }

    /// <summary>
    /// Only ACCEPTED quests whose milestone is IN_PROGRESS are incremented. Only COMPLETED quests
    /// with an unclaimed milestone get a claim request, and every other combination is ignored.
    /// </summary>
    private static void UpdateQuestAllInfo()
    {
        Dictionary<string, TutorialManager.TutorialType>.Enumerator enumer = _dicQuestIds.GetEnumerator();

        while (enumer.MoveNext())
        {
            GameCenterPlugIn.QUEST_STATE state = _plugIn.GetQuestsState(enumer.Current.Key);
            GameCenterPlugIn.MILESTONE_STATE mState = _plugIn.GetMileStoneState(enumer.Current.Key);

            if (state == GameCenterPlugIn.QUEST_STATE.QS_ACCEPTED)
            {
                if (mState == GameCenterPlugIn.MILESTONE_STATE.IN_PROGRESS)
                {
                    RequestQuestIncrement(enumer.Current.Key);
                }
            }
            else if (state == GameCenterPlugIn.QUEST_STATE.QS_COMPLETED)
            {
                if (mState == GameCenterPlugIn.MILESTONE_STATE.COMPLETED_NOT_CLAIMED)
                {
                    _plugIn.RequestCliamed(enumer.Current.Key);
                }
            }
        }
    }

    /// <summary>
    /// Resolves the id to its tutorial type and then increments every id mapped to that type, not
    /// only this one.
    /// </summary>
    private static void RequestQuestIncrement(string id)
    {
        if (_dicQuestIds.ContainsKey(id))
        {
            RequestQuest(_dicQuestIds[id]);
        }
    }

    public static void RequestQuest(TutorialManager.TutorialType type)
    {
        if (isGameCenterAvailable && IsAuth())
        {
            Dictionary<string, TutorialManager.TutorialType>.Enumerator enumer = _dicQuestIds.GetEnumerator();

            while (enumer.MoveNext())
            {
                if (enumer.Current.Value.Equals(type))
                {
                    RequestQuest(enumer.Current.Key, enumer.Current.Value);
                }
            }
        }
    }

    /// <summary>
    /// IsQuestCheck returns only 1 or 0, so each call either increments by exactly 1 or does
    /// nothing.
    /// </summary>
    private static void RequestQuest(string questKey, TutorialManager.TutorialType type)
    {
        if (string.IsNullOrEmpty(questKey))
        {
            return;
        }

        int curCnt = IsQuestCheck(type);

        if (curCnt <= 0)
        {
            return;
        }

        _plugIn.IncrementQuest(questKey, curCnt);
    }

    private static int IsQuestCheck(TutorialManager.TutorialType type)
    {
        if (TutorialManager.IsTutorialCleared(type))
        {
            return 1;
        }

        return 0;
    }
    
    /// <summary>
    /// Registered through Init; ids are queued even when they are not in _dicQuestIds.
    /// </summary>
    private static void QuestCompleted(string questId)
    {
        _questCompletedId.Enqueue(questId);
    }

    public static int GetCompletedQuestCnt()
    {
        return _questCompletedId.Count;
    }

    /// <summary>
    /// Each call dequeues one id. An unmapped id is still consumed and yields an empty string, so a
    /// caller looping on GetCompletedQuestCnt still reaches zero. A mapped type such as Arena
    /// builds the key "GameCenterManager_PGS_Quest_Arena".
    /// </summary>
    public static string GetCompletedQuestInfo()
    {
        if (_questCompletedId.Count > 0)
        {
            string id = _questCompletedId.Dequeue();
            if (_dicQuestIds.ContainsKey(id))
            {
                TutorialManager.TutorialType type = _dicQuestIds[id];
                string textKey = string.Concat("GameCenterManager_PGS_Quest_", type.ToString());
                return LocalizedText.GetText(textKey);
            }
        }
        else
        {
            return string.Empty;
        }

        return string.Empty;
    }

    public static void ShowQuest()
    {
        if (isGameCenterAvailable)
        {
            if (IsAuth())
            {
                _plugIn.ShowQuests();
            }
            else
            {
                GameCenterLogin();
            }
        }
    }
    #endregion

    #region Logout

    /// <summary>
    /// Does nothing when logged out or unavailable.
    /// </summary>
    public static void GameCenterLogOut()
    {
        if (isGameCenterAvailable)
        {
            if (IsAuth())
            {
                _plugIn.LogOut();
            }
        }
    }

    #endregion

    public static void GameCenterReset()
    {
    }

    /// <summary>
    /// Clearing the static flag lets the next instance's Start persist itself; the static plug-in
    /// reference and id maps are left as they are.
    /// </summary>
    public void destroyModule()
	{
		_isInitialized = false;
		Destroy(this);
	}
}
