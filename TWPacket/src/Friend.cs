/*
 * Holds one friend's record as sent by the server. GetFriendData resets the entry with Clear,
 * fills identity, social, timing and arena fields, copies the boss_unit block into
 * m_kRepresentInfo and builds a TWUnitInstance from it. GetFriendJsonObject writes the same fields
 * back in the same shape. FriendJewelData and FriendEquipData fill id-keyed dictionaries.
 * FriendEquipData hands m_dicJewels to the equipment parser, and FriendUnitData hands m_dicEquips
 * to the unit parser, so each parser receives whatever the other dictionary holds at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Friend : IDisposable, IListData
{
    public long id;
	public SocialInfo m_kSocialInfo;
    public string nickname;
    public long m_lLastLogin;
    public long m_lastHelp;
    public int m_nLevel;
    public int exp;
    public string userGuildName;
    public int m_nArenaGrade;
    public int m_nArenaRank;
    public RankerInfo.ArenaGrade m_ArenaGrade;
    
    private TWUnitInstance m_bossUnit;
    private Dictionary<long, TWEquipmentInstance> m_dicEquips;
    private Dictionary<long, TWJewelInstance> m_dicJewels;

    public RepresentInfo m_kRepresentInfo;

    public Friend()
    {
        m_dicEquips = new Dictionary<long, TWEquipmentInstance>();
        m_dicJewels = new Dictionary<long, TWJewelInstance>();
		m_kSocialInfo.Init();
    }
    
    public int LEVEL
    {
        get 
        {
            // The getter writes the clamped value back. With LevelLimit 60, a stored 75 becomes 60
            // for good, and a negative level becomes 0.
            m_nLevel = Mathf.Clamp(m_nLevel, 0, UserStat.MyStat.LevelLimit);
            return m_nLevel; 
        }
    }
    
    public void Clear()
    {
        // This must run before m_longUnitId is zeroed below, or the key to remove from
        // TWSocial.FriendIds would already be lost.
        if (TWSocial.FriendIds.ContainsKey(m_kRepresentInfo.m_longUnitId))
        {
            bool val = TWSocial.FriendIds.Remove(m_kRepresentInfo.m_longUnitId);
        }

        // Clear leaves m_nLevel, exp, m_lastHelp, m_nArenaGrade, m_kSocialInfo, the unit quality,
        // m_bossUnit and FriendSquad untouched.
        id = 0;
        nickname = null;
        m_lLastLogin = 0;
        m_nArenaRank = 0;
        m_ArenaGrade = 0;
        m_kRepresentInfo.m_longUnitId = 0;
        m_kRepresentInfo.m_unitRSCID = 0;
        m_kRepresentInfo.m_nUnitPowerupNumberic = 0;
        m_kRepresentInfo.m_nUnitLevelNumberic = 0;
        m_dicEquips.Clear();
        m_dicJewels.Clear();
    }

    /// <summary>
    /// Makes this an entry that stands for no user (a fixed row of a friend list): every field
    /// cleared, no representative unit.
    /// </summary>
    public void MakeVirtualFriendList()
    {
        // Clear covers identity and unit data; the lines after it reset the social info, level,
        // exp and boss unit, which Clear does not touch.
        Clear();
        m_kSocialInfo.Init();
        m_nLevel = 0;
        exp = 0;
        m_bossUnit = null;
    }

    /// <summary>
    /// Unlike Clear, Dispose does not remove the unit id from TWSocial.FriendIds or zero any field.
    /// </summary>
    public void Dispose()
    {
        m_bossUnit = null;
        m_dicEquips.Clear();
        m_dicJewels.Clear();
    }
    
    public TWUnitInstance GetBossUnit()
    {
        // While m_longUnitId is 0, CreateUnitInstance returns null, so every call tries again and
        // returns null.
        if (m_bossUnit == null)
        {
            m_bossUnit = CreateUnitInstance();
        }
        
        return m_bossUnit;
    }
    
    //로그인시 Friend 정보
    public void GetFriendData(JSONObject jsonObject)
    {
        // Clear runs first so optional fields missing from this JSON do not keep a previous
        // friend's values, except fields Clear leaves alone, such as level and last_help.
        Clear();
        
        // user_id, nickname and boss_unit are read without a HasField check, unlike the other
        // fields.
        id = jsonObject.GetField("user_id").i;
        
        if (jsonObject.HasField("level"))
            m_nLevel = (int)jsonObject.GetField("level").i;        
		if (jsonObject.HasField("platform_uid"))
			m_kSocialInfo.m_nPlatformUid = jsonObject.GetField("platform_uid").i;
		if (jsonObject.HasField("facebook_uid"))
			m_kSocialInfo.m_stFacebookUid = jsonObject.GetField("facebook_uid").str;

        nickname = jsonObject.GetField("nickname").str;

        if (jsonObject.HasField("last_login"))
            m_lLastLogin = Util.ConvertDateTimeStringToUnixTime(jsonObject.GetField("last_login").str);
        if (jsonObject.HasField("last_help"))
            m_lastHelp = Util.ConvertDateTimeStringToUnixTime(jsonObject.GetField("last_help").str);

		if (jsonObject.HasField("avatar_url"))
			m_kSocialInfo.m_avatarURL = jsonObject.GetField("avatar_url").str;

        if (jsonObject.HasField("group"))
            m_ArenaGrade = (RankerInfo.ArenaGrade)(int)jsonObject.GetField("group").i;

        JSONObject bossUnit = jsonObject.GetField("boss_unit");
        // An empty boss_unit block leaves m_longUnitId at 0 from Clear, so the call below stores a
        // null boss unit.
        if (bossUnit.Count > 0)
        {
            m_kRepresentInfo.m_unitRSCID = (int)bossUnit.GetField("unit_rsc_id").i;
            m_kRepresentInfo.m_longUnitId = bossUnit.GetField("unit_id").i;
            m_kRepresentInfo.m_nUnitPowerupNumberic = (int)bossUnit.GetField("powerup_lv").i;
            m_kRepresentInfo.m_nUnitQualityNumberic = (int)bossUnit.GetField("quality_now").i;
            m_kRepresentInfo.m_nUnitLevelNumberic = (int)bossUnit.GetField("level_now").i;
        }

        // Any earlier boss unit is replaced by a new instance rather than updated.
        m_bossUnit = CreateUnitInstance();
    }

    /// <summary>
    /// Each call creates a new ScriptableObject. The stored quality goes into quality_now_preinit
    /// rather than a live quality field.
    /// </summary>
    public TWUnitInstance CreateUnitInstance()
    {
        if (m_kRepresentInfo.m_longUnitId == 0)
            return null;
        
        TWUnitInstance unitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
        unitInstance.id = m_kRepresentInfo.m_longUnitId;
        unitInstance.rsc_id = m_kRepresentInfo.m_unitRSCID;
        unitInstance.quality_now_preinit = m_kRepresentInfo.m_nUnitQualityNumberic;
        unitInstance.powerup_lv = m_kRepresentInfo.m_nUnitPowerupNumberic;
        unitInstance.level = m_kRepresentInfo.m_nUnitLevelNumberic;

        return unitInstance;
    }

    public JSONObject GetFriendJsonObject()
    {
        JSONObject retJsonObject = JSONObjectPool.Get();
        retJsonObject.AddField("user_id", id);
		retJsonObject.AddField("platform_uid", m_kSocialInfo.m_nPlatformUid);
		retJsonObject.AddField("facebook_uid", m_kSocialInfo.m_stFacebookUid);
        retJsonObject.AddField("nickname", nickname);
        // last_login and last_help are written even when zero, as whatever date
        // ConvertUnixTimeToDateTime gives for that value, in yyyy-MM-dd HH:mm:ss form.
        retJsonObject.AddField("last_login", Util.ConvertUnixTimeToDateTime(m_lLastLogin).ToString("yyyy-MM-dd HH:mm:ss"));
        retJsonObject.AddField("last_help", Util.ConvertUnixTimeToDateTime(m_lastHelp).ToString("yyyy-MM-dd HH:mm:ss"));
        retJsonObject.AddField("level", m_nLevel);
        retJsonObject.AddField("group", (int)m_ArenaGrade);
		// The avatar URL is left out only when it equals string.Empty exactly.
		if (m_kSocialInfo.m_avatarURL != string.Empty)
			retJsonObject.AddField("avatar_url", m_kSocialInfo.m_avatarURL);

        // boss_unit is always written, even with all-zero ids, whereas GetFriendData skips an
        // empty block on read.
        JSONObject bossUnit = JSONObjectPool.Get();
        bossUnit.AddField("unit_id", m_kRepresentInfo.m_longUnitId);
        bossUnit.AddField("unit_rsc_id", m_kRepresentInfo.m_unitRSCID);
        bossUnit.AddField("level_now", m_kRepresentInfo.m_nUnitLevelNumberic);
        bossUnit.AddField("powerup_lv", m_kRepresentInfo.m_nUnitPowerupNumberic);
        bossUnit.AddField("quality_now", m_kRepresentInfo.m_nUnitQualityNumberic);

        retJsonObject.AddField("boss_unit", bossUnit);

        return retJsonObject;
    }

    public void FriendUnitData(JSONObject jsonObject)
    {
        // m_bossUnit is passed by ref, so the parser may replace the instance GetBossUnit hands
        // out.
        CommonPacket.ParseUnit(jsonObject, ref m_bossUnit, m_dicEquips);
    }

    public void FriendEquipData(JSONObject jsonObject)
    {
        // Replaces the whole equipment set; null input leaves it empty. A JSON null entry is
        // skipped, while a C# null entry or one without equipment_id throws, leaving the entries
        // parsed so far in place.
        m_dicEquips.Clear();

        if (jsonObject != null)
        {
            for (int i = 0; i < jsonObject.Count; ++i)
            {
                JSONObject equipObj = jsonObject[i];

                if (equipObj == null)
                    throw new Exception();

                if (equipObj.type == JSONObject.Type.NULL) { continue; } //이런 코드가 왜 기존에 없었는지 모르겠네

                if (equipObj.HasField("equipment_id") == false)
                    throw new Exception();

                TWEquipmentInstance equipInstance = null;
                CommonPacket.ParseEquipment(equipObj, ref equipInstance, m_dicJewels);
                // A repeated equipment id makes Dictionary.Add throw ArgumentException.
                m_dicEquips.Add(equipInstance.id, equipInstance);
            }
        }
    }

    public void FriendJewelData(JSONObject jsonObject)
    {
        // Same rules as FriendEquipData: the set is replaced, JSON null entries are skipped, and a
        // missing jewel_id or a repeated id throws.
        m_dicJewels.Clear();

        if (jsonObject != null)
        {
            for (int i = 0; i < jsonObject.Count; ++i)
            {
                JSONObject jewelObj = jsonObject[i];

                if (jewelObj == null)
                    throw new Exception();

                if (jewelObj.type == JSONObject.Type.NULL) { continue; } //이런 코드가 왜 기존에 없었는지 모르겠네

                if (jewelObj.HasField("jewel_id") == false)
                    throw new Exception();

                TWJewelInstance jewelInstance = null;
                CommonPacket.ParseJewel(jewelObj, ref jewelInstance);
                m_dicJewels.Add(jewelInstance.id, jewelInstance);
            }
        }
    }

    /// <summary>
    /// The friend's unit as it was lent to the squad: its id and stats when it was chosen.
    /// </summary>
    public class FriendSquadInfo
    {
        public long unitID;
        public int unitRSCID;
        public int unitHP;
        public int unitATK;
        public int unitSPD;
    }

    /// <summary>
    /// One per Friend, created with the object; neither Clear nor MakeVirtualFriendList resets it.
    /// </summary>
    public FriendSquadInfo FriendSquad = new FriendSquadInfo();
};
