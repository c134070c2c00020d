/*
 * Holds per-user client settings and small flags, and stores them as one JSON string.
 * GetUserDataString writes a fixed set of keys plus one boolean per game or sound setting, named
 * after its enum value, and ParseJSON reads the same keys back. Every property setter, and each
 * Set method by default, calls UserDataManager.Save right away. Game and sound settings live in
 * dictionaries keyed by enum name, and a setting that was never set reads as true. Changing some
 * settings also takes effect at once on the screen, the frame rate or the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserCommonData
{
    /// <summary>
    /// Names, not numbers, are stored: renaming a value changes its JSON key and loses the old
    /// setting.
    /// </summary>
    public enum SOUND_TYPE
    {
        BGM,
        SE
    }

    /// <summary>
    /// Also stored by name, so renaming has the same effect; none of these names clashes with the
    /// fixed keys set in the constructor.
    /// </summary>
    public enum GAME_SETTING
    {
        BATTLE_RESULT_VIBRATION = 0,    // 배틀 결과창 진동 주기.
        STAGE_STOP_BY_BONUS_MONSTER,    // 보너스 몬스터 출현 시 자동전투 일시정지

        NOT_SLEEP_DEVICE,               // 자동 절전모드 해체 (핸드폰 자동 잠김방지)
        DISPLAY_SKILL_RANGE,            // 스킬 사정거리 출력
        BATTERY_HEATING_DECREASE,       // 디바이스 발열감소
    }

    // 서버에 저장 시 사정거리리스트와 함께 저장되기 때문에 기존 인덱스 건드리면 안됨.
    private const int FORMATION_COUNT = 3;
    private const int DATA_VERSION = 2;

    /// <summary>
    /// The key named LastBingoEventID stores m_IsLastBingoEventRewarded as a bool.
    /// </summary>
    private string m_strKeyLastBingoEventID;
    private bool m_IsLastBingoEventRewarded;

    //최근 전투에 나타난 사용자 진영번호
    private string m_strKeyLastBattleTeamNo;
    /// <summary>
    /// Starts at Common.DEFAULT_TEAM_NO until a saved value is loaded or set.
    /// </summary>
    private int m_curBattleTeamNo = Common.DEFAULT_TEAM_NO;

    //마지막으로 접속한 날짜
    private string m_strKeyLastConnectedDate;
    private string m_lastConnectedDate;      //마지막 접속날짜 logDate

    // 게임 설정
    private Dictionary<string, bool> m_gameSettingDict;

    // 사운드 설정
    private Dictionary<string, bool> m_gameSoundDict;

    // ID플러스 친구초대 코드
    private string m_strKeyFriendRegFromIDPlus;
    private string m_friendRegFromIDPlus;

    /// <summary>
    /// The PreventAutoMode key stores m_isCheckNextStageIsBossStage.
    /// </summary>
    private string m_strKeyPreventAutoMode;
    private bool m_isCheckNextStageIsBossStage;

    private string m_strKeyFormationSkillRange;
    private string m_strKeyFormationSkillRangeFullData;
    private int m_formationSkillRangCount;
    private bool m_bFormationSkillRangeFullData;

    /// <summary>
    /// Each key is the name of the value it stores.
    /// </summary>
    public UserCommonData()
    {
        m_strKeyLastBingoEventID = "LastBingoEventID";
        m_strKeyLastBattleTeamNo = "LastBattleTeamNo";
        m_strKeyLastConnectedDate = "LastConnectedDate";
        m_strKeyFriendRegFromIDPlus = "FriendRegFromIDPlus";
        m_strKeyPreventAutoMode = "PreventAutoMode";
        m_strKeyFormationSkillRange = "FormationSkillRange";
        m_strKeyFormationSkillRangeFullData = "FormationSkillRangeFullData";
        m_gameSettingDict = new Dictionary<string, bool>();
        m_gameSoundDict = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Reads what GetUserDataString writes. Keys that are missing keep their values.
    /// </summary>
    public void ParseJSON(string jsonString)
    {
        // The object is taken from JSONObjectPool for this string and given back with Release at
        // the end; if Get returns null, nothing is read.
        JSONObject json = JSONObjectPool.Get(jsonString);
        if (json == null)
        {
            return;
        }

        if (json.HasField(m_strKeyPreventAutoMode)) m_isCheckNextStageIsBossStage = json.GetField(m_strKeyPreventAutoMode).b;
        // The number is cast to int, dropping any fraction; e.g. 2.7 becomes 2.
        if (json.HasField(m_strKeyLastBattleTeamNo)) m_curBattleTeamNo = (int)json.GetField(m_strKeyLastBattleTeamNo).n;
        if (json.HasField(m_strKeyLastConnectedDate)) m_lastConnectedDate = json.GetField(m_strKeyLastConnectedDate).str;
        if (json.HasField(m_strKeyFormationSkillRange)) m_formationSkillRangCount = (int)json.GetField(m_strKeyFormationSkillRange).n;
        if (json.HasField(m_strKeyFormationSkillRangeFullData)) m_bFormationSkillRangeFullData = json.GetField(m_strKeyFormationSkillRangeFullData).b;
        if (json.HasField(m_strKeyFriendRegFromIDPlus)) m_friendRegFromIDPlus = json.GetField(m_strKeyFriendRegFromIDPlus).str;
        if (json.HasField(m_strKeyLastBingoEventID)) m_IsLastBingoEventRewarded = json.GetField(m_strKeyLastBingoEventID).b;

        // Only enum names are looked up, so unknown keys are ignored. Values go straight into the
        // dictionary, so unlike SetGameSetting, loading does not change the sleep timeout or
        // vSync.
        foreach (GAME_SETTING setting in System.Enum.GetValues(typeof(GAME_SETTING)))
        {
            if (json.HasField(setting.ToString()))
            {
                m_gameSettingDict[setting.ToString()] = json.GetField(setting.ToString()).b;
            }
        }
        // Likewise, loaded sound flags go only into the dictionary and do not update Game.twSound.
        foreach (SOUND_TYPE sound in System.Enum.GetValues(typeof(SOUND_TYPE)))
        {
            if (json.HasField(sound.ToString()))
            {
                m_gameSoundDict[sound.ToString()] = json.GetField(sound.ToString()).b;
            }
        }

        JSONObjectPool.Release(json);
    }

    public bool IsFormationSkillRangeFullData
    {
        get { return m_bFormationSkillRangeFullData; }
        // Each setter saves immediately, even when the value is unchanged.
        set { m_bFormationSkillRangeFullData = value; UserDataManager.Save(); }
    }

    public int FormationSkillRangeCount
    {
        get { return m_formationSkillRangCount; }
        set { m_formationSkillRangCount = value; UserDataManager.Save(); }
    }

    public string FriendRegFromIDPlus
    {
        get { return m_friendRegFromIDPlus; }
        set { m_friendRegFromIDPlus = value; UserDataManager.Save(); }
    }

    public int CurBattleTeamNo
    {
        get { return m_curBattleTeamNo; }
        set { m_curBattleTeamNo = value; UserDataManager.Save(); }
    }

    /// <summary>
    /// Missing entries read as true, so every setting is on until it is turned off.
    /// </summary>
    public bool GetGameSetting(GAME_SETTING key_type)
    {
        if (m_gameSettingDict == null)
        {   
            return true;
        }

        if (true == m_gameSettingDict.ContainsKey(key_type.ToString()))
        {
            return m_gameSettingDict[key_type.ToString()];
        }

        return true;        
    }

    /// <summary>
    /// Passing useSaveProcess false lets a caller change several settings and save once, as
    /// enableAllSetting does.
    /// </summary>
    public void SetGameSetting(GAME_SETTING key_type, bool is_on, bool useSaveProcess = true)
    {
        if (m_gameSettingDict == null)
        {
            return;
        }

        if (true == m_gameSettingDict.ContainsKey(key_type.ToString()))
        {            
            m_gameSettingDict[key_type.ToString()] = is_on;
        }
        else
        {
            m_gameSettingDict.Add(key_type.ToString(), is_on);        
        }

        if (key_type == GAME_SETTING.NOT_SLEEP_DEVICE)
        {
            // On keeps the screen from dimming; off hands control back to the device's own
            // timeout.
            int sleepTimeout = (is_on == true) ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
            Screen.sleepTimeout = sleepTimeout;
        }
        else if (key_type == GAME_SETTING.BATTERY_HEATING_DECREASE)
        {
            // vSyncCount 2 waits for every second vertical blank, e.g. 30 frames per second on a
            // 60 Hz display; 0 turns vSync off.
            if (is_on == true)
            {
                QualitySettings.vSyncCount = 2;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }
        }

        if (useSaveProcess == true)
        {
            UserDataManager.Save();
        }
    }

    /// <summary>
    /// Turns every game setting on or off and saves once.
    /// </summary>
    public void enableAllSetting(bool is_on)
    {
        // Each call still applies that setting's screen or frame-rate effect.
        foreach (GAME_SETTING key_type in System.Enum.GetValues(typeof(GAME_SETTING)))
        {
            SetGameSetting(key_type, is_on, false);
        }
        UserDataManager.Save();
    }

    /// <summary>
    /// Same default as the game settings: an unset sound reads as on.
    /// </summary>
    public bool GetSoundSetting(SOUND_TYPE key_type)
    {
        if (m_gameSoundDict == null)
        {
            return true;
        }

        if (true == m_gameSoundDict.ContainsKey(key_type.ToString()))
        {
            return m_gameSoundDict[key_type.ToString()];
        }

        return true;
    }

    public void SetSoundSetting(SOUND_TYPE key_type, bool is_on, bool useSaveProcess = true)
    {
        if (m_gameSoundDict == null)
        {
            return;
        }

        if (true == m_gameSoundDict.ContainsKey(key_type.ToString()))
        {
            m_gameSoundDict[key_type.ToString()] = is_on;
        }
        else
        {
            m_gameSoundDict.Add(key_type.ToString(), is_on);
        }

        // The BGM flag on Game.twSound is always updated, but the menu track is only started or
        // stopped when useSaveProcess is true. A batch update without saving therefore leaves the
        // current music as it is.
        if (key_type == SOUND_TYPE.BGM)
        {
            Game.twSound.IsBGM = is_on;
            if (true == useSaveProcess)
            {
                if (is_on == true)
                {
                    Game.twSound.Play("3.MASTER_WONDERTACTICS_Menu", true, 1f);
                }
                else
                {
                    Game.twSound.StopBGM();
                }
            }            
        }
        else if(key_type == SOUND_TYPE.SE)
        {
            // SE only updates the flag; nothing is played or stopped here.
            Game.twSound.IsSE = is_on;
        }

        if (true == useSaveProcess)
        {
            UserDataManager.Save();
        }
    }

    public bool IsLastBingoEventRewarded
    {
        get { return m_IsLastBingoEventRewarded; }
        set { m_IsLastBingoEventRewarded = value; UserDataManager.Save(); }
    }

    public bool IsCheckNextStageIsBossStage
    {
        get { return m_isCheckNextStageIsBossStage; }
        set { m_isCheckNextStageIsBossStage = value; UserDataManager.Save(); }
    }

    /// <summary>
    /// Writes the same keys that ParseJSON reads. The dictionaries hold only settings set so far,
    /// so unset ones are left out and read back as true.
    /// </summary>
    public string GetUserDataString()
    {
        JSONObject json = JSONObjectPool.Get();

        json.AddField(m_strKeyPreventAutoMode, m_isCheckNextStageIsBossStage);
        json.AddField(m_strKeyLastBattleTeamNo, m_curBattleTeamNo);
        json.AddField(m_strKeyLastConnectedDate, m_lastConnectedDate);
        json.AddField(m_strKeyFormationSkillRange, m_formationSkillRangCount);
        json.AddField(m_strKeyFormationSkillRangeFullData, m_bFormationSkillRangeFullData);
        json.AddField(m_strKeyFriendRegFromIDPlus, m_friendRegFromIDPlus);
        json.AddField(m_strKeyLastBingoEventID, m_IsLastBingoEventRewarded);

        if (m_gameSettingDict != null)
        {
            foreach (var key in m_gameSettingDict)
            {
                json.AddField(key.Key, key.Value);
            }
        }

        if (m_gameSoundDict != null)
        {
            foreach (var key in m_gameSoundDict)
            {
                json.AddField(key.Key, key.Value);
            }
        }

        return json.ToString();
    }

    public string LastConnectedDate
    {
        get { return m_lastConnectedDate; }
        set { m_lastConnectedDate = value; UserDataManager.Save(); }
    }
}
