/*
 * Holds the signed-in player's counters in one scene component reached through MyStat, and mirrors
 * changes to the game's UI. The counters are currencies, refillable points, level, experience,
 * boosters and unit fragments. The server's stat reply goes through SetStatByJSON, which sets each
 * value through its clamping property, records the last refill timestamps, runs one refill pass
 * and re-registers the recharge pushes. After StartTimer, UpdateStat runs every second: for
 * energy, BP and the two farming points it adds the whole periods elapsed since the last
 * timestamp, up to that point's cap, then redraws the countdown text. Most properties clamp on
 * both set and get and write the clamped value back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class UserStat : MonoBehaviour
{
    /// <summary>
    /// levelLimit caps Level and is also the divisor that splits countdown seconds into minutes and
    /// seconds, which works because it is 60.
    /// </summary>
    const int levelLimit = 60;

    const int expLimit = 2147483647;

    const int energyLimit = 2147483647;
    /// <summary>
    /// bpDefaultLimit is the cap where BP refill stops; BP itself can be set higher through the BP
    /// property, which clamps only to int.MaxValue.
    /// </summary>
    const int bpDefaultLimit = 10;
    /// <summary>
    /// Refill stops once either farming point reaches 5, the maximum the party screen shows.
    /// </summary>
    const int eFarmingPDefaultLimit = 5;
    const int jFarmingPDefaultLimit = 5;
    const int bpLimit = 2147483647;
    const int ejFarmingPLimit = 2147483647;
    const int goldLimit = 2147483647;

    const int crystalLimit = 2147483647;

    const int diamondLimit = 2147483647;
    const int honorLimit = 2147483647;
    const int achievement_point_limit = 2147483647;
    const int fragmentLimit = 2147483647;
    const int gachaLimit = 2147483647;
    /// <summary>
    /// Both booster ratios are clamped into 0..20 by their properties.
    /// </summary>
    const int boosterratioLimit = 20;

    /// <summary>
    /// Set through Userid and reset to 0 by Init.
    /// </summary>
    long userid;     
 
    /// <summary>
    /// Upper bound for Star, 100 until StarLimit is set; Star clamps against the current value on
    /// every read, so lowering the limit cuts the stored star count on the next read.
    /// </summary>
    SecValue<int> starLimit = new SecValue<int>(100);

    public string name_str;

    /// <summary>
    /// Plain storage behind MineStageID and MineFloor, with no clamping.
    /// </summary>
    int nowFloorID;
    int nowFloor;

    /// <summary>
    /// Keyed by int ids; both dictionaries are emptied by Init.
    /// </summary>
    public Dictionary<int, PackageInstance> packageDic = new Dictionary<int, PackageInstance>();
    public Dictionary<int, EventInstance> eventDic = new Dictionary<int, EventInstance>();

    /// <summary>
    /// Each counter is kept in a SecValue and read or written only through its V member; the public
    /// properties below add clamping and UI refresh.
    /// </summary>
    SecValue<int> energy = new SecValue<int>();
    SecValue<int> bp = new SecValue<int>();
    SecValue<int> gold = new SecValue<int>();
    SecValue<int> crystal = new SecValue<int>();
    SecValue<int> diamond = new SecValue<int>();
    SecValue<int> efarmingp = new SecValue<int>();
    SecValue<int> jfarmingp = new SecValue<int>();

    SecValue<int> achievement_point = new SecValue<int>();
    SecValue<int> friendship_point = new SecValue<int>();
    SecValue<int> honor_point = new SecValue<int>();

    SecValue<int> user_level = new SecValue<int>();
    SecValue<int> user_exp = new SecValue<int>();
    SecValue<int> star = new SecValue<int>();
    SecValue<int> gacha_vip = new SecValue<int>();
    SecValue<int> gacha_premium = new SecValue<int>();

    /// <summary>
    /// Seconds until the next refill point. The matching AddMachine rewrites it each tick while
    /// that point is below its cap and leaves it unchanged once the point is full.
    /// </summary>
    SecValue<int> m_EnergyPlusRemainTime = new SecValue<int>();
    SecValue<int> m_BPPlusRemainTime = new SecValue<int>();
    SecValue<int> m_EFarmingPPlusRemainTime = new SecValue<int>();
    SecValue<int> m_JFarmingPPlusRemainTime = new SecValue<int>();

    /// <summary>
    /// Refill period in seconds per point; Awake sets all four to 300, and the AddMachine methods
    /// divide by them, so none may be 0 when UpdateStat runs.
    /// </summary>
    SecValue<int> m_EnergyPlusTime = new SecValue<int>();
    SecValue<int> m_BPPlusTime = new SecValue<int>();
    SecValue<int> m_EFarmingPPlusTime = new SecValue<int>();
    SecValue<int> m_JFarmingPPlusTime = new SecValue<int>();

    SecValue<int> booster_gold_ratio = new SecValue<int>();
    SecValue<int> booster_experience_ratio = new SecValue<int>();

    /// <summary>
    /// Kept to 0 or 1 by AppStoreReView.
    /// </summary>
    SecValue<int> appstore_review = new SecValue<int>();

    SecValue<int> boss_score = new SecValue<int>();
    int EnergyPlusRemainTime
    {
        get { return m_EnergyPlusRemainTime.V; }
        set { m_EnergyPlusRemainTime.V = value; }
    }
    int BPPlusRemainTime
    {
        get { return m_BPPlusRemainTime.V; }
        set { m_BPPlusRemainTime.V = value; }
    }
    int EFarmingPPlusRemainTime
    {
        get { return m_EFarmingPPlusRemainTime.V; }
        set { m_EFarmingPPlusRemainTime.V = value; }
    }

    int JFarmingPPlusRemainTime
    {
        get { return m_JFarmingPPlusRemainTime.V; }
        set { m_JFarmingPPlusRemainTime.V = value; }
    }

    public int EnergyPlusTime
    {
        get { return m_EnergyPlusTime.V; }
        set { m_EnergyPlusTime.V = value; }
    }

    public int BPPlusTime
    {
        get { return m_BPPlusTime.V; }
        set { m_BPPlusTime.V = value; }
    }

    public int EFarmingPPlusTime
    {
        get { return m_EFarmingPPlusTime.V; }
        set { m_EFarmingPPlusTime.V = value; }
    }

    public int JFarmingPPlusTime
    {
        get { return m_JFarmingPPlusTime.V; }
        set { m_JFarmingPPlusTime.V = value; }
    }

    /// <summary>
    /// Read-only public views of the private countdowns above.
    /// </summary>
    public int APRemainTime { get { return EnergyPlusRemainTime; } }
    public int BPRemainTime { get { return BPPlusRemainTime; } }
    public int EFremainTime { get { return EFarmingPPlusRemainTime; } }
    public int JFremainTime { get { return JFarmingPPlusRemainTime; } }

    /// <summary>
    /// Unix-time seconds of the last refill boundary for each point, parsed from the stat reply and
    /// moved forward by the AddMachine methods when points are granted.
    /// </summary>
    public long last_energy_update_time;
    public long last_bp_update_time;
    public long last_efarmingp_update_time;
    public long last_jfarmingp_update_time;

    /// <summary>
    /// Scratch values for the AddMachine methods: each is set to the whole periods elapsed, capped,
    /// and reset to 0 after a positive amount is added.
    /// </summary>
    public int ToAddEnergy;
    public int ToAddBP;
    public int ToAddEFarmingP;
    public int ToAddJFarmingP;
    public int PaidSlotCount;
    public int PaidEquipmentSlotCount;

    /// <summary>
    /// Zero means no booster; the finish-time setters turn any non-positive value into 0.
    /// </summary>
    long booster_gold_finish_time;
    long booster_experience_finish_time;

    long m_reset_time;

    bool bNeedRefreshFriendList;
    bool bNeedRefreshSecretStageList;
 
    public long ResetTime
    {
        set { m_reset_time = value; }
        get { return m_reset_time; }
    }
		
   public bool NeedRefreshFriendList
    {
        get { return bNeedRefreshFriendList; }
        set { bNeedRefreshFriendList = value; }
    }

    public bool NeedRefreshSecretStageList
    {
        get { return bNeedRefreshSecretStageList; }
        set { bNeedRefreshSecretStageList = value; }
    }
    
    /// <summary>
    /// Fragment counts by resource id; only the Fragment goods type is stored here.
    /// </summary>
    Dictionary<int, SecValue<int>> tUnitFragments = new Dictionary<int, SecValue<int>>();
    // 코인, 다이아몬드, 골드 등 변화 추적.
    public Queue<ChangeAsset> changeAssetQueue = new Queue<ChangeAsset>();
    /// <summary>
    /// One queued asset change: the goods type and a count.
    /// </summary>
    public class ChangeAsset
    {
        public GarsaTo.TWGoodsType.Type goodType;
        SecValue<int> count = new SecValue<int>();

        public int Count
        {
            get 
            {
                // The count is clamped into 0..999999999 on read and write, so a negative value is
                // stored as 0 and 1000000000 as 999999999.
                count.V = Mathf.Clamp(count.V, 0, 999999999);
                return count.V;

            }
            set
            {
                count.V = Mathf.Clamp(value, 0, 999999999);
            }
        }
    };

    static UserStat instance;
    public static UserStat MyStat
    {
        get
        {
            // Found in the scene on first use and cached; if no UserStat object exists the
            // property returns null and searches again on the next access.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UserStat)) as UserStat;
            }
            return instance;
        }
    }

    /// <summary>
    /// Every *PlusTime value must be set before this runs, because UpdateStat divides by them.
    /// Crystal is the sum of the free and cash amounts.
    /// </summary>
    /// <summary>
    /// Forgets the signed-out player's stats: every count goes back to 0 and the packages,
    /// events and fragments are cleared. The refill periods and limits stay.
    /// </summary>
    public void Init()
    {
        // Writes go to the SecValue fields directly rather than through the properties, so no UI
        // refresh or achievement report happens. Level, which clamps to at least 1, still reads
        // back 1 after this.
        userid = 0;
        name_str = string.Empty;

        energy.V = 0;
        bp.V = 0;
        gold.V = 0;
        crystal.V = 0;
        diamond.V = 0;
        efarmingp.V = 0;
        jfarmingp.V = 0;
        achievement_point.V = 0;
        friendship_point.V = 0;
        honor_point.V = 0;
        user_level.V = 0;
        user_exp.V = 0;
        star.V = 0;
        gacha_vip.V = 0;
        gacha_premium.V = 0;

        packageDic.Clear();
        eventDic.Clear();
        tUnitFragments.Clear();
    }

    /// <summary>
    /// Every listed count key is read without a presence check; the four timestamps are read only
    /// when present and otherwise keep their previous values.
    /// </summary>
    public void SetStatByJSON(JSONObject json)
    {
        // Assigning through the properties clamps each value and refreshes that value's UI
        // element.
        Crystal = (int)json["crystal_free"].n + (int)json["crystal_cash"].n;
        Diamond = (int)json["diamond"].n;
        Star = (int)json["star"].n;
        // Going through the Gold setter means a server value lower than the current one reports
        // the difference as gold used, unless Game.isFirstLoading is true.
        Gold = (int)json["gold"].n;
        
        Energy = (int)json["action_point"].n;
        BP = (int)json["battle_point"].n;
        EFarmingP = (int)json["efarming_point"].n;
        JFarmingP = (int)json["jfarming_point"].n;
        FriendshipPoint = (int)json["friend_point"].n;
        HonorPoint = (int)json["honors_point"].n;

        Gacha_Vip = (int)json["gacha_vip"].n;
        Gacha_Premium = (int)json["gacha_premium"].n;

        // 에너지 시간
        if (json.HasField("last_energy_update_time"))
            last_energy_update_time = Util.ConvertDateTimeStringToUnixTime(json["last_energy_update_time"].str);

        if (json.HasField("last_bp_update_time"))
            last_bp_update_time = Util.ConvertDateTimeStringToUnixTime(json["last_bp_update_time"].str);

        if (json.HasField("last_efp_update_time"))
            last_efarmingp_update_time = Util.ConvertDateTimeStringToUnixTime(json["last_efp_update_time"].str);

        if (json.HasField("last_jfp_update_time"))
            last_jfarmingp_update_time = Util.ConvertDateTimeStringToUnixTime(json["last_jfp_update_time"].str);

        // One refill pass runs right away, so points earned while the game was closed are added
        // from the fresh timestamps before the header is redrawn; it divides by the *PlusTime
        // values, which Awake sets.
        UpdateStat();

        // Redraws the whole header, including values the refill pass just changed.
        UserStat.Update_UserStatUI(this);

        // For each recharge push the player has switched on, the previously registered local push
        // of that type is removed before a new one is registered.
        if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.AP_RECHARGED_PUSH))
        {
            PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED);
            PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED, 0);
        }

        if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.BP_RECHARGED_PUSH))
        {
            PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.BP_RECHARGED);
            PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.BP_RECHARGED, 0);
        }

        if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.EP_RECHARGED_PUSH))
        {
            PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.EP_RECHARGED);
            PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.EP_RECHARGED, 0);
        }

        if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.JP_RECHARGED_PUSH))
        {
            PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.JP_RECHARGED);
            PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.JP_RECHARGED, 0);
        }
    }

    public int LevelLimit { get { return levelLimit; } }

    /// <summary>
    /// These limits return int.MaxValue rather than the matching constants above; the refill caps
    /// are the *DefaultLimit properties.
    /// </summary>
    public int CrystalLimit { get { return int.MaxValue; } }
    public int DiamondLimit { get { return int.MaxValue; } }
    public int EnergyLimit { get { return int.MaxValue; } }
    public int BPLimit { get { return int.MaxValue; } }
    public int BPDefaultLimit { get { return bpDefaultLimit; } }
    /// <summary>
    /// Refill stops once energy reaches this: the energy of the user level table's row for Level
    /// (the last row past the table's end, 0 before the game data is loaded).
    /// </summary>
    public int EnergyDefaultLimit
    {
        get
        {
            List<GarsaTo.UserLevel> levels = Util.UserLevelTable;
            if (levels.Count == 0)
            {
                return 0;
            }
            // Example: with a 60-row table, Level 60 reads index 59; Level is clamped to at least
            // 1, so index 0 is the lowest used.
            return levels[Mathf.Clamp(Level, 1, levels.Count) - 1].energy;
        }
    }
    public int EFarmingPDefaultLimit { get { return eFarmingPDefaultLimit; } }
    public int JFarmingPDefaultLimit { get { return jFarmingPDefaultLimit; } }
    public int EJFarmingPLimit { get { return int.MaxValue; } }
    public int GoldLimit { get { return int.MaxValue; } }
    public int HonorLimit { get { return int.MaxValue; } }
    public int GachaLimit { get { return int.MaxValue; } }
    /// <summary>
    /// Read from GeneralData on each access; FriendshipPoint clamps to it on every get and set.
    /// </summary>
    public int FPLimit { get { return GeneralData.GetGeneralData().FriendshipPointLimit; } }

    public int StarLimit { get { return starLimit.V; } set { starLimit.V = value; } }

    #region 유저 스탯들.

    public int AchievementPoint 
    {
        set 
        {
            // Clamping to 0..int.MaxValue only removes negatives.
            achievement_point.V = Mathf.Clamp(value, 0, int.MaxValue);

            // Every set refreshes the achievement popup's score through its sub-state object.
            AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
            state.updateAchievementScore();
        }
        get { achievement_point.V = Mathf.Clamp(achievement_point.V, 0, int.MaxValue); return achievement_point.V; }
    }

    public int FriendshipPoint 
    { 
        set 
        {
            // A friendship limit lowered in GeneralData cuts the stored value on the next read.
            friendship_point.V = Mathf.Clamp(value, 0, FPLimit); 
            GameUI.SetFPUI(this);
        } 
        get { friendship_point.V = Mathf.Clamp(friendship_point.V, 0, FPLimit); return friendship_point.V; } 
    }

    public int Gold
    {
        set 
        {
            // before ends up as old minus new gold, the amount spent. Example: going from 1000 to
            // 700 gives 300 and reports GOLD_USE 300; going from 700 to 1000 gives -300 and
            // reports nothing.
            int before = gold.V;
            gold.V = Mathf.Clamp(value, 0, int.MaxValue);
            before -= gold.V;
            // Changes made during the first load are not counted as spending.
            if (Game.isFirstLoading == false)
            {
                if( before > 0 )
                {
                    AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.GOLD_USE, before);
                }
            }
            
            GameUI.SetGoldUI(this);
        }

        get { gold.V = Mathf.Clamp(gold.V, 0, int.MaxValue); return gold.V; } 
    }

    public int Crystal 
    {
        set
        {
            crystal.V = Mathf.Clamp(value, 0, int.MaxValue);
            GameUI.SetCrystalUI(this);
        }

        get { crystal.V = Mathf.Clamp(crystal.V, 0, int.MaxValue); return crystal.V; } 
    }

    public int Diamond 
    { 
        set 
        {
            diamond.V = Mathf.Clamp(value, 0, int.MaxValue); 
            GameUI.SetDiamondUI(this); 
        } 

        get { diamond.V = Mathf.Clamp(diamond.V, 0, int.MaxValue); return diamond.V; } 
    }

    public int Energy 
    { 
        set 
        {
            energy.V = Mathf.Clamp(value, 0, int.MaxValue);
            GameUI.SetEnergyUI(this);
        } 

        get { energy.V = Mathf.Clamp(energy.V, 0, int.MaxValue); return energy.V; } 
    }

	public int BP 
    { 
        set 
        {
            bp.V = Mathf.Clamp(value, 0, int.MaxValue);
            GameUI.SetBPUI(this); 
        } 
        get { bp.V = Mathf.Clamp(bp.V, 0, int.MaxValue); return bp.V; } 
    }

	public int EFarmingP 
    { 
        set 
        {
            // The farming points have no header UI call here; their display is redrawn by
            // UpdateEFarmingPUI and UpdateJFarmingPUI.
            efarmingp.V = Mathf.Clamp(value, 0, int.MaxValue); 
        } 
        get { efarmingp.V = Mathf.Clamp(efarmingp.V, 0, int.MaxValue); return efarmingp.V; } 
    }

	public int JFarmingP 
    { 
        set 
        {
            jfarmingp.V = Mathf.Clamp(value, 0, int.MaxValue); 
        } 
        get { jfarmingp.V = Mathf.Clamp(jfarmingp.V, 0, int.MaxValue); return jfarmingp.V; } 
    }

    public int HonorPoint 
    { 
        set 
        { 
            honor_point.V = Mathf.Clamp(value, 0, int.MaxValue);
            GameUI.SetHonorPointUI(this);
        } 

        get { honor_point.V = Mathf.Clamp(honor_point.V, 0, int.MaxValue); return honor_point.V; } 
    }

    public int Star 
    { 
        set 
        {
            star.V = Mathf.Clamp(value, 0, starLimit.V);
        } 
        // Star values above the current StarLimit are cut on both set and read.
        get { star.V = Mathf.Clamp(star.V, 0, starLimit.V); return star.V; } 
    }

    public int Gacha_Vip 
    { 
        set 
        {
            gacha_vip.V = Mathf.Clamp(value, 0, int.MaxValue);
        } 
        get 
        {
            gacha_vip.V = Mathf.Clamp(gacha_vip.V, 0, int.MaxValue);
            return gacha_vip.V;
        } 
    }

    public int Gacha_Premium 
    { 
        set 
        {
            gacha_premium.V = Mathf.Clamp(value, 0, int.MaxValue);
        } 
        get 
        {
            gacha_premium.V = Mathf.Clamp(gacha_premium.V, 0, int.MaxValue);
            return gacha_premium.V;
        } 
    }

    public int Level
    {
        set 
        { 
            // Level stays in 1..60: 0 or a negative value becomes 1, and 75 becomes 60.
            user_level.V = Mathf.Clamp(value, 1, levelLimit);
        }
        get 
        { 
            user_level.V = Mathf.Clamp(user_level.V, 1, levelLimit);
            return user_level.V;
        }
    }

    public int Exp
    {
        set 
        { 
            user_exp.V = Mathf.Clamp(value, 0, int.MaxValue);
        }

        get 
        {
            user_exp.V = Mathf.Clamp(user_exp.V, 0, int.MaxValue); 
            return user_exp.V; 
        }
    }

    public int BossScore
    {
        // Stored unclamped, unlike most counters.
        set { boss_score.V = value; }
        get { return boss_score.V; }
    }

    public int MineStageID
    {
        set { nowFloorID = value; }
        get { return nowFloorID; }
    }

    public int MineFloor
    {
        set { nowFloor = value; }
        get { return nowFloor; }
    }

    public long Userid
    {
        set { userid = value; }
        get { return userid;}
    }

    public int BoosterGoldRatio
    {
        // Example: 25 is stored as 20, and -1 as 0.
        set { booster_gold_ratio.V = Mathf.Clamp(value, 0, boosterratioLimit); }
        get
        {
            booster_gold_ratio.V = Mathf.Clamp(booster_gold_ratio.V, 0, boosterratioLimit);
            return booster_gold_ratio.V;
        }
    }

    public int BoosterExperienceRatio
    {
        set { booster_experience_ratio.V = Mathf.Clamp(value, 0, boosterratioLimit); }
        get
        {
            booster_experience_ratio.V = Mathf.Clamp(booster_experience_ratio.V, 0, boosterratioLimit);
            return booster_experience_ratio.V;
        }
    }

    public long BoosterGoldFinishTime
    {
        set
        {
            // Non-positive finish times collapse to 0, so -5 is stored as 0.
            if (value <= 0)
            {
                booster_gold_finish_time = 0;
            }
            else
            {
                booster_gold_finish_time = value;
            }
        }
        get { return booster_gold_finish_time; }
    }

    public long BoosterExperienceFinishTime
    {
        set
        {
            if (value <= 0)
            {
                booster_experience_finish_time = 0;
            }
            else
            {
                booster_experience_finish_time = value;
            }
        }
        get { return booster_experience_finish_time; }
    }

    public int AppStoreReView
    {
        // Only 0 or 1 is kept; 2 is stored as 1.
        set { appstore_review.V = Mathf.Clamp(value, 0, 1); }
        get
        {
            appstore_review.V = Mathf.Clamp(appstore_review.V, 0, 1);
            return appstore_review.V;
        }
    }

    public static void Update_UserStatUI(UserStat us)
    {
        // Redraws the header values in one call; farming points and stars are not part of it.
        GameUI.SetUserInfoUI(false);
        GameUI.SetCrystalUI(us);
        GameUI.SetDiamondUI(us);
        GameUI.SetEnergyUI(us);
        GameUI.SetBPUI(us);
        GameUI.SetGoldUI(us);
        GameUI.SetFPUI(us);
        GameUI.SetHonorPointUI(us);
    }

    #endregion

    #region 유닛 파편
    /// <summary>
    /// Only Fragment is stored. Other types and unknown ids return 0.
    /// </summary>
    public int GetFragment(GarsaTo.TWGoodsType.Type type, int rsc_id)
    {
        // Stays 0 unless the type is Fragment and the id is present.
        int value = 0;
        SecValue<int> v;

        switch (type)
        {
            case GarsaTo.TWGoodsType.Type.Fragment:
                {
                    if (tUnitFragments.TryGetValue(rsc_id, out v))
                    {
                        // The stored value is re-clamped and written back before it is returned.
                        v.V = Mathf.Clamp(v.V, 0, int.MaxValue);
                        value = v.V;
                    }
                }
                break;
        }

        return value;
    }

    public void ClearFragment(GarsaTo.TWGoodsType.Type type)
    {
        switch (type)
        {
            case GarsaTo.TWGoodsType.Type.Fragment:
                {
                    // Any other type leaves the dictionary untouched.
                    tUnitFragments.Clear();
                }
                break;
        }
    }

    public void SetFragment(GarsaTo.TWGoodsType.Type type, int rsc_id, int value)
    {
        bool isNewFragment = false;
        switch (type)
        {
            case GarsaTo.TWGoodsType.Type.Fragment:
                {
                    // Checked before removal so a fresh id is flagged as new; the old entry is
                    // replaced by a new SecValue rather than changed in place.
                    isNewFragment = !tUnitFragments.ContainsKey(rsc_id);
                    tUnitFragments.Remove(rsc_id);

                    SecValue<int> v = new SecValue<int>();
                    v.V = Mathf.Clamp(value, 0, int.MaxValue);
                    tUnitFragments.Add(rsc_id, v);

                }

                break;
        }

        // Outside first loading, the id is added to Game.newFragementList when it was not held
        // before or the storehouse has no info for it; this check runs for every type passed in,
        // not only Fragment.
        if (Game.isFirstLoading == false)
        {
            if (isNewFragment || Game.storeHouseInfoList.IsEmptyInfo(rsc_id) )
            {
                Game.newFragementList.Add(rsc_id);
            }
        }
    }

    public void AddFragment(GarsaTo.TWGoodsType.Type type, int rsc_id, int add)
    {
        SecValue<int> v;

        switch (type)
        {
            case GarsaTo.TWGoodsType.Type.Fragment:
                {
                    // Only ids already held change; adding to an unknown id does nothing, so the
                    // first count has to come through SetFragment. A negative add lowers the
                    // count, and SetFragment clamps the result at 0: 3 plus -5 stores 0.
                    if (tUnitFragments.TryGetValue(rsc_id, out v))
                    {
                        int value = 0;
                        v.V = Mathf.Clamp(v.V, 0, int.MaxValue);
                        value = v.V;
                        // Going through SetFragment means an add can still put the id on the
                        // new-fragment list when the storehouse has no info for it.
                        SetFragment(type, rsc_id, value + add);
                    }
                }

                break;
        }
    }
    #endregion

    #region 에너지
    /// <summary>
    /// The refill periods start at five minutes a point, so the login reply's UpdateStat has
    /// a period to divide by.
    /// </summary>
    void Awake()
    {
        EnergyPlusTime = BPPlusTime = EFarmingPPlusTime = JFarmingPPlusTime = 300;
    }

    public void StartTimer()
    {
        // Invoked by method name, so renaming UpdateStat stops the timer without a compile error.
        // The first call comes after one second, then once a second; each StartTimer call adds
        // another repeating call, and StopTimer cancels all of them.
        InvokeRepeating("UpdateStat", 1.0f, 1.0f);
    }

    public void StopTimer()
    {
        CancelInvoke("UpdateStat");
    }

    void UpdateStat()
    {
        // Each point is refilled before its countdown is drawn, so the text shows the remaining
        // time just computed.
        EnergyAddMachine();             // 에너지 시간 보여주자
        UpdateEnergyTimeUI();

        BPAddMachine();
        UpdateBPTimeUI();

        EFarmingPAddMachine();
        UpdateEFarmingPTimeUI();

        JFarmingPAddMachine();
        UpdateJFarmingPTimeUI();
    }

    void UpdateEnergyTimeUI()
    {
        // The countdown text is drawn only during play.
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
        {
            return;
        }
        // The text object is looked up by its path on every tick.
        SpriteText time_text = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/EnergyGroup/Time/Time_Text").gameObject.GetComponent<SpriteText>();

        // Once energy reaches its cap, the old countdown text is left in place rather than
        // cleared, unlike the farming-point timers.
        if (Energy < EnergyDefaultLimit)
        {
            // Example: 125 seconds left gives 125 / 60 = 2 and 125 % 60 = 5, shown as "2:05" by
            // the two-digit seconds format.
            int min = EnergyPlusRemainTime / levelLimit;
            int sec = EnergyPlusRemainTime % levelLimit;
            string text_time = string.Format("{0}:{1,2:00}", min, sec);
            time_text.Text = text_time;
        }
    }

    void EnergyAddMachine()
    {
        // When energy is at or above the cap, nothing runs, so neither the timestamp nor the
        // countdown moves.
        if (Energy < EnergyDefaultLimit)
        {
            long current = TWNetwork.EstimatedCurrentServerTime;
            // Example with EnergyPlusTime 300: a last update of 1000 and a current time of 1700
            // give pastSec 700, ToAddEnergy 2 and a countdown of 300 - 100 = 200. If the estimated
            // server time is behind, such as pastSec -10, no points are added (C# division
            // truncates toward zero) and the countdown reads 310.
            int pastSec = (int)(current - last_energy_update_time);
            int bakEnergy = Energy;
            ToAddEnergy = pastSec / EnergyPlusTime;
            EnergyPlusRemainTime = EnergyPlusTime - (pastSec % EnergyPlusTime);       // 다음 플러스 되기까지 관련

            // Example: energy 5 under a cap of 6 cuts the 2 points to 1.
            if ((Energy + ToAddEnergy) > EnergyDefaultLimit)
            {
                ToAddEnergy = EnergyDefaultLimit - Energy;
            }

            if (ToAddEnergy > 0)
            {
                Energy += ToAddEnergy;
                ToAddEnergy = 0;
                // The timestamp moves to the last period boundary and keeps the partial period: in
                // the example it becomes 1700 - 100 = 1600, so the next point comes 200 seconds
                // later. This happens even when the grant was cut by the cap.
                last_energy_update_time = current - (pastSec % EnergyPlusTime);
            }
            int checkChangeEnergy = Energy;

            // The Energy setter has already redrawn; this redraw happens only when the value
            // really changed.
            if (bakEnergy != checkChangeEnergy)
            {
                GameUI.SetEnergyUI(this);
            }
        }
    }

    #endregion

    #region BP
    void UpdateBPTimeUI()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return;

        SpriteText time_text = GameUI.uiCommonUI.transform.Find("InfoUIGroup/Group/BPGroup/Time/Time_Text").gameObject.GetComponent<SpriteText>();

        // As with energy, the countdown text is left unchanged once BP is full.
        if (BP < BPDefaultLimit)
        {
            int min = BPPlusRemainTime / levelLimit;
            int sec = BPPlusRemainTime % levelLimit;
            string text_time = string.Format("{0}:{1,2:00}", min, sec);
            time_text.Text = text_time;
        }
    }

    void BPAddMachine()
    {
        // Same refill as EnergyAddMachine, with the fixed cap of 10 and its own period and
        // timestamp.
        if (BP < BPDefaultLimit)
        {
            long current = TWNetwork.EstimatedCurrentServerTime;
            int pastSec = (int)(current - last_bp_update_time);

            int bakBP = BP;
            ToAddBP = pastSec / BPPlusTime;
            BPPlusRemainTime = BPPlusTime - (pastSec % BPPlusTime);
            if ((BP + ToAddBP) > BPDefaultLimit)
            {
                ToAddBP = BPDefaultLimit - BP;
            }
            if (ToAddBP > 0)
            {
                BP += ToAddBP;
                ToAddBP = 0;
                // Leftover seconds of the partial period carry over, as for energy.
                last_bp_update_time = current - (pastSec % BPPlusTime);
            }
            int checkChangeBP = BP;
            if (bakBP != checkChangeBP)
            {
                GameUI.SetBPUI(this);
            }
        }
    }
    #endregion

    #region EFarming P
    void UpdateEFarmingPTimeUI()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return;

        // The equipment dungeon's key display is refreshed whenever its list is anywhere on the
        // sub-state stack, while the countdown below is drawn only when that list is on top.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI))
        {
            UIEquipmentDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.EQUIP, 0).GetComponent<UIEquipmentDungeon>();
            if (dungeon != null)
            {
                dungeon.UpdateEquipDungeonKey();
            }
        }


        if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI)
        {
            return;
        }
        EquipmentDungeonPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI) as EquipmentDungeonPopupState;
        SpriteText time_text = state.UiPopup.transform.Find("SpecialDungeonUI/02Top_TapMenu/EnergyGroup/Time/Time_Text").gameObject.GetComponent<SpriteText>();

        // When the point is full, the countdown is cleared to an empty string.
        if (EFarmingP < EFarmingPDefaultLimit)
        {
            int min = EFarmingPPlusRemainTime / levelLimit;
            int sec = EFarmingPPlusRemainTime % levelLimit;
            string text_time = string.Format("{0}:{1,2:00}", min, sec);
            time_text.Text = text_time;
        }
        else
        {
            time_text.Text = string.Empty;
        }

    }

    void EFarmingPAddMachine()
    {
        // Same refill scheme as EnergyAddMachine with a cap of 5; a change redraws the dungeon and
        // party counters through UpdateEFarmingPUI rather than the header.
        if (EFarmingP < EFarmingPDefaultLimit)
        {
            long current = TWNetwork.EstimatedCurrentServerTime;
            int pastSec = (int)(current - last_efarmingp_update_time);

            int bakEFarmingP = EFarmingP;
            ToAddEFarmingP = pastSec / EFarmingPPlusTime;
            EFarmingPPlusRemainTime = EFarmingPPlusTime - (pastSec % EFarmingPPlusTime);
            if ((EFarmingP + ToAddEFarmingP) > EFarmingPDefaultLimit)
            {
                ToAddEFarmingP = EFarmingPDefaultLimit - EFarmingP;
            }
            if (ToAddEFarmingP > 0)
            {
                EFarmingP += ToAddEFarmingP;
                ToAddEFarmingP = 0;
                last_efarmingp_update_time = current - (pastSec % EFarmingPPlusTime);
            }
            int checkChangeEFarmingP = EFarmingP;
            if( bakEFarmingP != checkChangeEFarmingP )
            {
                UpdateEFarmingPUI();
            }
        }
    }
    public void UpdateEFarmingPUI()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return;

        // Nothing is drawn unless the equipment dungeon list is on the stack, so the party
        // screen's count below is only updated while that list is also open.
        if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI))
            return;

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI))
        {
            EquipmentDungeonPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI) as EquipmentDungeonPopupState;
            SpriteText p = state.UiPopup.transform.Find("SpecialDungeonUI/02Top_TapMenu/EnergyGroup/Text_Energy").gameObject.GetComponent<SpriteText>();
            // Shows the current value against the cap, for example "3/5".
            p.Text = string.Format("{0}/{1}", EFarmingP, EFarmingPDefaultLimit);
        }

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
        {
            PartySelectUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
            SpriteText p = state.UiPopup.transform.Find("PartySelectUI/Start_Button/Text_Count").gameObject.GetComponent<SpriteText>();
            p.Text = string.Format("{0}/{1}", EFarmingP, EFarmingPDefaultLimit);
        }
    }

    #endregion

    #region JFarming P
    void UpdateJFarmingPTimeUI()
    {

        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return;

        // The jewel dungeon's key display is refreshed whenever its screen is on the stack; the
        // countdown below is drawn only when that screen is on top.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI))
        {
            UIJewelDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.JEWEL, 0).GetComponent<UIJewelDungeon>();
            if (dungeon != null)
            {
                dungeon.UpdateJewelDungeonKey();
            }
        }

        if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI)
        {
            return;
        }

        JewelDungeonPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI) as JewelDungeonPopupState;
        SpriteText time_text = state.UiPopup.transform.Find("SpecialDungeonUI/02Top_TapMenu/EnergyGroup/Time/Time_Text").gameObject.GetComponent<SpriteText>();

        if (JFarmingP < JFarmingPDefaultLimit)
        {
            int min = JFarmingPPlusRemainTime / levelLimit;
            int sec = JFarmingPPlusRemainTime % levelLimit;
            string text_time = string.Format("{0}:{1,2:00}", min, sec);
            time_text.Text = text_time;
        }
        else
        {
            time_text.Text = string.Empty;
        }
    }

    void JFarmingPAddMachine()
    {
        // Same refill scheme as EFarmingPAddMachine, with its own period, timestamp and cap of 5.
        if (JFarmingP < JFarmingPDefaultLimit)
        {
            long current = TWNetwork.EstimatedCurrentServerTime;
            int pastSec = (int)(current - last_jfarmingp_update_time);

            int bakJFarmingP = JFarmingP;
            ToAddJFarmingP = pastSec / JFarmingPPlusTime;
            JFarmingPPlusRemainTime = JFarmingPPlusTime - (pastSec % JFarmingPPlusTime);
            if ((JFarmingP + ToAddJFarmingP) > JFarmingPDefaultLimit)
            {
                ToAddJFarmingP = JFarmingPDefaultLimit - JFarmingP;
            }
            if (ToAddJFarmingP > 0)
            {
                JFarmingP += ToAddJFarmingP;
                ToAddJFarmingP = 0;
                last_jfarmingp_update_time = current - (pastSec % JFarmingPPlusTime);
            }
            int checkChangeJFP = JFarmingP;
            if( bakJFarmingP != checkChangeJFP )
            {
                UpdateJFarmingPUI();
            }
        }
    }

    public void UpdateJFarmingPUI()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
            return;

        // Nothing is drawn unless the jewel dungeon screen is on the stack, so the party screen's
        // count below is only updated while that screen is also open.
        if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI))
            return;

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI))
        {
            JewelDungeonPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_DUNGEON_UI) as JewelDungeonPopupState;
            SpriteText p = state.UiPopup.transform.Find("SpecialDungeonUI/02Top_TapMenu/EnergyGroup/Text_Energy").gameObject.GetComponent<SpriteText>();
            p.Text = string.Format("{0}/{1}", JFarmingP, JFarmingPDefaultLimit);
        }

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
        {
            PartySelectUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
            SpriteText p = state.UiPopup.transform.Find("PartySelectUI/Start_Button/Text_Count").gameObject.GetComponent<SpriteText>();
            p.Text = string.Format("{0}/{1}", JFarmingP, JFarmingPDefaultLimit);
        }
    }
    #endregion
}
