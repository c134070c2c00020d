/*
 * Decides which game server the client uses and turns that choice into addresses, display names, a
 * locale code and a local clock. The choice lives in the static server_type, which SetServerType,
 * SetSERVER_TYPE and CheckAddServerType write, and which Server_URL, HTTP_Server_URL,
 * FTW_Server_URL, ServerName and GetLocale read. A saved choice from the current user data is
 * honoured only when its number appears in server_list, so that list must be filled before those
 * calls. Otherwise the server follows the device language code or, through CheckAddServerType, the
 * country stored by SetCountryType. Time zones are looked up lazily by InitServerManager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public static partial class TWServerManager
{
    /// <summary>
    /// Holds 0 until a server is chosen; 0 is not a SERVER_TYPE member, so the address switches
    /// take their default branch and Server_URL reads TW_SERVER_URL_0.
    /// </summary>
    static TWServerManager.SERVER_TYPE server_type;
    /// <summary>
    /// Starts as Unknown, which CheckAddServerType turns into NONE; SetCountryType overwrites it
    /// with the reply's code.
    /// </summary>
    static TWServerManager.COUNTRY_TYPE country_type = TWServerManager.COUNTRY_TYPE.Unknown;
    /// <summary>
    /// Server numbers a saved choice must match to be used; while the list is empty, GetServerType
    /// always answers DEFAULT_SERVER.
    /// </summary>
    public static List<int> server_list = new List<int>();
    /// <summary>
    /// Filled once by InitServerManager; Pacific_TimeZone ends up as the same instance as
    /// Default_TimeZone.
    /// </summary>
    public static TimeZoneInfo Korean_TimeZone;
    public static TimeZoneInfo Pacific_TimeZone;
    public static TimeZoneInfo Default_TimeZone;
    /// <summary>
    /// IANA ids passed to TimeZoneInfo.FindSystemTimeZoneById, which throws when the platform knows
    /// no zone by that id.
    /// </summary>
    public static string korean_time_zone_id = "Asia/Seoul";
    public static string default_time_zone_id = "America/Los_Angeles";
    /// <summary>
    /// While false, CheckAddServerType applies the GlobalZ server directly instead of offering the
    /// server-select popup.
    /// </summary>
    public static bool is_finish_selected_country = false;
    /// <summary>
    /// Language code to region group, built on first use by GetLocaleServer and kept for later
    /// calls.
    /// </summary>
    static Dictionary<string, int> lang_server = null;
    public static bool IsChina
    {
        get
        {
            // Depends only on the stored country type, unlike IsKorea, which also checks the
            // language.
            return TWServerManager.country_type == TWServerManager.COUNTRY_TYPE.China;
        }
    }

    public static bool IsKorea
    {
        get
        {
            // Korea needs both the Korea country type and the KOR language code; with any other
            // language the result is false.
            string text = LanguageCode.GetLanguageCode();
            bool flag;
            if (TWServerManager.country_type == TWServerManager.COUNTRY_TYPE.Korea)
            {
                flag = (text == "KOR");
            }
            else
            {
                flag = false;
            }
            return flag;
        }
    }

    /// <summary>
    /// 접속할 게임 서버 주소. 고른 서버(server_type)의 환경 변수 TW_SERVER_URL_번호(예: TW_SERVER_URL_96)에서 읽고,
    /// 없으면 TW_SERVER_URL, 그것도 없으면 이 기기(127.0.0.1)의 서버를 씁니다.
    /// FTW_Server_URL과 HTTP_Server_URL의 주소는 고르지 않습니다.
    /// </summary>
    public static string Server_URL
    {
        get
        {
            // The server number, not its enum name, forms the variable name, so QA_SERVER_KOREA
            // reads TW_SERVER_URL_3.
            string url = Environment.GetEnvironmentVariable(SERVER_URL_SETTING + "_" + (int)TWServerManager.server_type);
            // An empty variable counts as unset and falls through to the general variable.
            if (string.IsNullOrEmpty(url))
            {
                url = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
            }
            if (string.IsNullOrEmpty(url))
            {
                return DEFAULT_SERVER_URL;
            }
            return url;
        }
    }

    /// <summary>
    /// Prefix of the general variable and of the per-server ones, which add an underscore and the
    /// server number.
    /// </summary>
    public const string SERVER_URL_SETTING = "TW_SERVER_URL";
    public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8080/nordaza/gateway.php";

    /// <summary>
    /// 쿠폰 페이지 주소(GameUI.SendCoupon). 환경 변수 TW_COUPON_URL에서 읽고, 없으면 게임 서버(Server_URL)와 같은 호스트의 쿠폰 페이지 경로를 씁니다.
    /// </summary>
    public static string Coupon_URL
    {
        get
        {
            string url = Environment.GetEnvironmentVariable(COUPON_URL_SETTING);
            if (string.IsNullOrEmpty(url))
            {
                // Because COUPON_PATH starts with a slash, the combined Uri keeps the scheme, host
                // and port of Server_URL and replaces its whole path; a Server_URL that is not an
                // absolute URI makes the Uri constructor throw.
                return new Uri(new Uri(Server_URL), COUPON_PATH).ToString();
            }
            return url;
        }
    }

    public const string COUPON_URL_SETTING = "TW_COUPON_URL";
    public const string COUPON_PATH = "/ci/coupon_page/version2/submit";

    /// <summary>
    /// CheckCountry 응답의 서버 시간대(Util.PrimaryNativeServerTime)와 지역 서버 시간대(Util.SecondaryNativeServerTime).
    /// 비어 있으면 네이티브 시간 변환을 하지 않습니다.
    /// </summary>
    public static string PrimaryNativeKey = string.Empty;
    public static string SecondaryNativeKey = string.Empty;

    /// <summary>
    /// CheckCountry 응답의 interface 값이 1이 아니면 true.
    /// </summary>
    public static bool eww = true;

    public static bool IsSuggestSSUse = false;
    public static bool UseChannelingMarket = false;
    public static bool isHiveGlobalDevicePlatform = false;
    public static bool isViewRateLink = false;

    /// <summary>
    /// 네이티브에 넘기는 서버 정보, 문의 주소. 설정된 주소가 없으면 빈 문자열입니다.
    /// </summary>
    public static string old_ServerInfoURL = string.Empty;
    public static string old_InquiryURL = string.Empty;

    /// <summary>
    /// CheckCountry 응답의 country_code를 COUNTRY_TYPE으로 저장합니다.
    /// </summary>
    public static void SetCountryType(int country_code)
    {
        // The cast does no range check, so a code outside COUNTRY_TYPE is kept as is and matches
        // none of the named checks.
        TWServerManager.country_type = (TWServerManager.COUNTRY_TYPE)country_code;
    }

    /// <summary>
    /// 시간대 정보를 준비합니다. SetServerType이 서버를 고르기 전에 부릅니다.
    /// </summary>
    static void InitServerManager()
    {
        // Each zone is looked up at most once; later calls see a non-null field and skip the
        // system search.
        if (TWServerManager.Korean_TimeZone == null)
        {
            TWServerManager.Korean_TimeZone = TimeZoneInfo.FindSystemTimeZoneById(TWServerManager.korean_time_zone_id);
        }
        if (TWServerManager.Default_TimeZone == null)
        {
            TWServerManager.Default_TimeZone = TimeZoneInfo.FindSystemTimeZoneById(TWServerManager.default_time_zone_id);
            // Pacific is set only here, so it stays null until the default zone has been loaded.
            TWServerManager.Pacific_TimeZone = TWServerManager.Default_TimeZone;
        }
    }

    /// <summary>
    /// 타이틀 진입 때 다음 접속에 쓸 서버를 정합니다.
    /// </summary>
    public static void SetNextServerList()
    {
        // Delegates wholly to SetServerType, so either the saved listed choice or the language
        // decides.
        TWServerManager.SetServerType();
    }

    /// <summary>
    /// 서버 선택 목록에서 각 서버 지역의 현재 시각. 한국 서버는 한국 시간, 그 밖에는 기본 시간대를 씁니다.
    /// </summary>
    public static string myGetServerCountryTimeString(TWServerManager.SERVER_TYPE a_type)
    {
        // Loads the zones first because this may run before SetServerType has.
        TWServerManager.InitServerManager();
        TimeZoneInfo zone = TWServerManager.Default_TimeZone;
        // Only the three Korea types use the Korean zone; every other type, GlobalZ and the test
        // servers included, uses the default zone.
        switch (a_type)
        {
        case TWServerManager.SERVER_TYPE.QA_SERVER_KOREA:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_KOREA:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
            zone = TWServerManager.Korean_TimeZone;
            break;
        }
        // UtcCurrentServerTime is taken as Unix seconds; for 0 the UTC time is midnight, which the
        // Korean zone shows as 09:00.
        DateTime utc = DateTimeOffset.FromUnixTimeSeconds(TWNetwork.UtcCurrentServerTime).UtcDateTime;
        // The HH:mm format gives a 24-hour clock with no date.
        return TimeZoneInfo.ConvertTimeFromUtc(utc, zone).ToString("HH:mm");
    }

    public static string HTTP_Server_URL
    {
        get
        {
            // Plain-http address per server type; the staging types and DEFAULT_SERVER have no
            // case and take the default branch.
            switch (TWServerManager.server_type)
            {
            case TWServerManager.SERVER_TYPE.DEV_SERVER:
                return "http://test-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBALZ:
                return "http://qa-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_KOREA:
                return "http://qa-nordaza-hub.example/nordaza_kr/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_JAPAN:
                return "http://qa-nordaza-hub.example/nordaza_kr/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_CHINA:
                return "http://qa-nordaza-hub.example/nordaza_cn/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBAL:
                return "http://qa-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_ASIA:
                return "http://qa-nordaza-hub.example/nordaza_cn/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.LONG_SERVER:
                return "http://qa-nordaza-hub.example/nordaza_deploy/gateway.php";
            case TWServerManager.SERVER_TYPE.HWANHEE_SERVER:
                return "http://10.10.14.51/nordaza_server/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.SUNNY_SERVER:
                return "http://10.14.3.144/php/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ:
                return "http://wondertactics-hive.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
                return "http://kr-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN:
                return "http://jp-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA:
                return "http://cn-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL:
                return "http://global-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA:
                return "http://sea-wtactics-h.example/nordaza/gateway.php";
            default:
                return "http://qa-nordaza-hub.example/nordaza/gateway.php";
            }
        }
    }

    public static string FTW_Server_URL
    {
        get
        {
            // Same mapping as HTTP_Server_URL but over https, except the two types mapped to
            // private-network addresses, which stay on http.
            switch (TWServerManager.server_type)
            {
            case TWServerManager.SERVER_TYPE.DEV_SERVER:
                return "https://test-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBALZ:
                return "https://qa-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_KOREA:
                return "https://qa-nordaza-hub.example/nordaza_kr/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_JAPAN:
                return "https://qa-nordaza-hub.example/nordaza_kr/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_CHINA:
                return "https://qa-nordaza-hub.example/nordaza_cn/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBAL:
                return "https://qa-nordaza-hub.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.QA_SERVER_ASIA:
                return "https://qa-nordaza-hub.example/nordaza_cn/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.LONG_SERVER:
                return "https://qa-nordaza-hub.example/nordaza_deploy/gateway.php";
            case TWServerManager.SERVER_TYPE.HWANHEE_SERVER:
                return "http://10.10.14.51/nordaza_server/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.SUNNY_SERVER:
                return "http://10.14.3.144/php/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ:
                return "https://wondertactics-hive.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
                return "https://kr-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN:
                return "https://jp-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA:
                return "https://cn-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL:
                return "https://global-wtactics-h.example/nordaza/gateway.php";
            case TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA:
                return "https://sea-wtactics-h.example/nordaza/gateway.php";
            default:
                return "https://qa-nordaza-hub.example/nordaza/gateway.php";
            }
        }
    }

    /// <summary>
    /// Returns a localized title only for the GlobalZ, Global and Asia groups, whose QA, staging
    /// and real types share one key; for example STAGING_SERVER_ASIA looks up
    /// ServerManager_SERVER_ASIA. The Korea, Japan and China groups and unlisted types give an
    /// empty string, and the dev and test types give fixed text without any lookup.
    /// </summary>
    public static string GetServerTitle(TWServerManager.SERVER_TYPE a_type)
    {
        string text = "ServerManager_";
        switch (a_type)
        {
        case TWServerManager.SERVER_TYPE.DEV_SERVER:
            return "DEV";
        case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBALZ:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_GLOBALZ:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ:
            text = Util.Concat(new object[]
            {
                text,
                "SERVER_GLOBALZ"
            });
            break;
        case TWServerManager.SERVER_TYPE.QA_SERVER_KOREA:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_KOREA:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
            return string.Empty;
        case TWServerManager.SERVER_TYPE.QA_SERVER_JAPAN:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_JAPAN:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN:
            return string.Empty;
        case TWServerManager.SERVER_TYPE.QA_SERVER_CHINA:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_CHINA:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA:
            return string.Empty;
        case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBAL:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_GLOBAL:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL:
            text = Util.Concat(new object[]
            {
                text,
                "SERVER_GLOBAL"
            });
            break;
        case TWServerManager.SERVER_TYPE.QA_SERVER_ASIA:
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_ASIA:
        case TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA:
            text = Util.Concat(new object[]
            {
                text,
                "SERVER_ASIA"
            });
            break;
        case TWServerManager.SERVER_TYPE.LONG_SERVER:
            return "TEST_LONG";
        case TWServerManager.SERVER_TYPE.HWANHEE_SERVER:
            return "TEST_JORDAN";
        case TWServerManager.SERVER_TYPE.SUNNY_SERVER:
            return "TEST_MORGAN";
        default:
            return string.Empty;
        }
        // Reached only after one of the three groups has appended its suffix to the key prefix.
        return TitleText.GetText(text);
    }

    /// <summary>
    /// Display name of a server type. QA and staging types carry a "QA_" or "STAGING_" prefix, and
    /// real types use the localized region name alone. For example, QA_SERVER_KOREA gives "QA_"
    /// plus TitleText.GetText("Server_Korea"). DEFAULT_SERVER and unlisted values give an empty string.
    /// </summary>
    public static string GetServerName(TWServerManager.SERVER_TYPE a_type)
    {
        switch (a_type)
        {
        case TWServerManager.SERVER_TYPE.DEV_SERVER:
            return "DEV";
        case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBALZ:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_GlobalZ")
            });
        case TWServerManager.SERVER_TYPE.QA_SERVER_KOREA:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_Korea")
            });
        case TWServerManager.SERVER_TYPE.QA_SERVER_JAPAN:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_Japan")
            });
        case TWServerManager.SERVER_TYPE.QA_SERVER_CHINA:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_China")
            });
        case TWServerManager.SERVER_TYPE.QA_SERVER_GLOBAL:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_Global")
            });
        case TWServerManager.SERVER_TYPE.QA_SERVER_ASIA:
            return Util.Concat(new object[]
            {
                "QA_",
                TitleText.GetText("Server_Asia")
            });
        case TWServerManager.SERVER_TYPE.LONG_SERVER:
            return "TEST_LONG";
        case TWServerManager.SERVER_TYPE.HWANHEE_SERVER:
            return "TEST_JORDAN";
        case TWServerManager.SERVER_TYPE.SUNNY_SERVER:
            return "TEST_MORGAN";
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_GLOBALZ:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_GlobalZ")
            });
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_KOREA:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_Korea")
            });
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_JAPAN:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_Japan")
            });
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_CHINA:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_China")
            });
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_GLOBAL:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_Global")
            });
        case TWServerManager.SERVER_TYPE.STAGING_SERVER_ASIA:
            return Util.Concat(new object[]
            {
                "STAGING_",
                TitleText.GetText("Server_Asia")
            });
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ:
            return TitleText.GetText("Server_GlobalZ");
        case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
            return TitleText.GetText("Server_Korea");
        case TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN:
            return TitleText.GetText("Server_Japan");
        case TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA:
            return TitleText.GetText("Server_China");
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL:
            return TitleText.GetText("Server_Global");
        case TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA:
            return TitleText.GetText("Server_Asia");
        default:
            return string.Empty;
        }
    }

    /// <summary>
    /// Follows the current server_type, so it changes as soon as SetSERVER_TYPE or SetServerType
    /// stores a new one.
    /// </summary>
    public static string ServerName
    {
        get
        {
            return TWServerManager.GetServerName(TWServerManager.server_type);
        }
    }

    /// <summary>
    /// Uses the saved server when it is listed in server_list and otherwise chooses from the device
    /// language; unlike SetSERVER_TYPE it neither saves the choice nor touches the version labels.
    /// </summary>
    public static void SetServerType()
    {
        TWServerManager.InitServerManager();
        TWServerManager.SERVER_TYPE server_TYPE = TWServerManager.GetServerType();
        if (server_TYPE == TWServerManager.SERVER_TYPE.DEFAULT_SERVER)
        {
            TWServerManager.server_type = TWServerManager.GetLocaleServer();
        }
        else
        {
            TWServerManager.server_type = server_TYPE;
        }
    }

    /// <summary>
    /// result starts as the Global server, but each path that leaves the switch without returning,
    /// a null or unmapped language code and group 5, ends on GlobalZ. For example ENG gives
    /// REAL_SERVER_GLOBAL, RUS gives REAL_SERVER_ASIA and FRA gives REAL_SERVER_GLOBALZ.
    /// </summary>
    private static TWServerManager.SERVER_TYPE GetLocaleServer()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.GetLocaleGlobal();
        string text = LanguageCode.GetLanguageCode();
        if (text != null)
        {
            if (lang_server == null)
            {
                // Capacity 8 matches the eight codes added below; Add throws on a duplicate key,
                // so each code may appear only once.
                Dictionary<string, int> dictionary = new Dictionary<string, int>(8);
                dictionary.Add("CHI", 0);
                dictionary.Add("ZHO", 1);
                dictionary.Add("RUS", 1);
                dictionary.Add("JPN", 2);
                dictionary.Add("KOR", 3);
                dictionary.Add("ENG", 4);
                dictionary.Add("DEU", 5);
                dictionary.Add("FRA", 5);
                lang_server = dictionary;
            }
            int num;
            if (lang_server.TryGetValue(text, out num))
            {
                switch (num)
                {
                case 0:
                    result = TWServerManager.GetLocaleChina();
                    return result;
                case 1:
                    result = TWServerManager.GetLocaleAsia();
                    return result;
                case 2:
                    result = TWServerManager.GetLocaleJapan();
                    return result;
                case 3:
                    result = TWServerManager.GetLocaleKorea();
                    return result;
                case 4:
                    result = TWServerManager.GetLocaleGlobal();
                    return result;
                case 5:
                    result = TWServerManager.GetLocaleGlobalZ();
                    break;
                }
            }
        }
        // Reached for a null code, a code missing from the map, and group 5.
        result = TWServerManager.GetLocaleGlobalZ();
        return result;
    }

    public static TWServerManager.SERVER_TYPE GetCurrentServerType()
    {
        // Returns whatever was stored last, which is 0 before any server has been chosen.
        return TWServerManager.server_type;
    }

    private static TWServerManager.SERVER_TYPE GetServerType()
    {
        // Reads the saved server number from the current user data and scans server_list linearly;
        // a number not in the list, including one never saved, yields DEFAULT_SERVER.
        int sERVER_TYPE = UserDataManager.GetCurrentUserData.SERVER_TYPE;
        for (int i = 0; i < TWServerManager.server_list.Count; i++)
        {
            if (sERVER_TYPE == TWServerManager.server_list[i])
            {
                return (TWServerManager.SERVER_TYPE)sERVER_TYPE;
            }
        }
        return TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
    }

    /// <summary>
    /// Saves the choice to the current user data, stores it in server_type and rewrites the version
    /// labels; server_type is set before ServerName is read, so the label shows the new server's
    /// name after the Ser. prefix.
    /// </summary>
    public static void SetSERVER_TYPE(TWServerManager.SERVER_TYPE a_type)
    {
        UserDataManager.GetCurrentUserData.SERVER_TYPE = (int)a_type;
        TWServerManager.server_type = a_type;
        GameUI.uiCommonUI.transform.Find("Version/Text_ServerType").GetComponent<SpriteText>().Text = string.Concat("Ser.", TWServerManager.ServerName);
        GameUI.uiCommonUI.transform.Find("Version/Text_Revision").GetComponent<SpriteText>().Text = Util.Concat(new object[]
        {
            "Rev.",
            Game.Instance.Revision_Version
        });
    }

    /// <summary>
    /// Each GetLocale helper returns one fixed real server type; the DEFAULT_SERVER first assigned
    /// is always replaced.
    /// </summary>
    public static TWServerManager.SERVER_TYPE GetLocaleChina()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA;
        return result;
    }

    public static TWServerManager.SERVER_TYPE GetLocaleGlobalZ()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ;
        return result;
    }

    public static TWServerManager.SERVER_TYPE GetLocaleKorea()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA;
        return result;
    }

    public static TWServerManager.SERVER_TYPE GetLocaleJapan()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN;
        return result;
    }

    public static TWServerManager.SERVER_TYPE GetLocaleAsia()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA;
        return result;
    }

    private static TWServerManager.SERVER_TYPE GetLocaleGlobal()
    {
        TWServerManager.SERVER_TYPE result = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;
        result = TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL;
        return result;
    }

    /// <summary>
    /// Builds the server locale only for the six real types, as JSON text with one server field
    /// whose number equals the matching SERVER_COUNTRY_TYPE value; for REAL_SERVER_JAPAN the field
    /// holds 5.
    /// </summary>
    public static string GetLocale()
    {
        string result = string.Empty;
        switch (TWServerManager.GetCurrentServerType())
        {
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBALZ:
            result = "1";
            break;
        case TWServerManager.SERVER_TYPE.REAL_SERVER_KOREA:
            result = "6";
            break;
        case TWServerManager.SERVER_TYPE.REAL_SERVER_JAPAN:
            result = "5";
            break;
        case TWServerManager.SERVER_TYPE.REAL_SERVER_CHINA:
            result = "4";
            break;
        case TWServerManager.SERVER_TYPE.REAL_SERVER_GLOBAL:
            result = "2";
            break;
        case TWServerManager.SERVER_TYPE.REAL_SERVER_ASIA:
            result = "3";
            break;
        // Every other type, QA, staging, dev and DEFAULT_SERVER alike, returns an empty string
        // without building JSON.
        default:
            return result;
        }
        // The JSON object is taken from JSONObjectPool and the method returns its string form.
        JSONObject jSONObject = JSONObjectPool.Get();
        jSONObject.AddField("server", result);
        return jSONObject.ToString();
    }

    public static bool IsFinishSelectedCountryInLogo()
    {
        return TWServerManager.is_finish_selected_country;
    }

    /// <summary>
    /// Picks the server at start-up. A saved listed server is applied at once through
    /// SetSERVER_TYPE. Without one, GlobalZ is applied when the country step has not finished and
    /// China when the country is China. Otherwise a suggested server is only preselected in the
    /// server-select popup, leaving the final choice and its saving to that popup.
    /// </summary>
    public static void CheckAddServerType()
    {
        if (TWServerManager.country_type == TWServerManager.COUNTRY_TYPE.Unknown)
        {
            // Only Unknown is changed here; a country already set by SetCountryType is kept.
            TWServerManager.country_type = TWServerManager.COUNTRY_TYPE.NONE;
        }
        TWServerManager.SERVER_TYPE sERVER_TYPE = TWServerManager.GetServerType();
        if (sERVER_TYPE == TWServerManager.SERVER_TYPE.DEFAULT_SERVER)
        {
            if (!TWServerManager.IsFinishSelectedCountryInLogo())
            {
                // Before the country step finishes, the client goes to GlobalZ without asking, and
                // this choice is saved to user data.
                TWServerManager.SetSERVER_TYPE(TWServerManager.GetLocaleGlobalZ());
            }
            else
            {
                if (TWServerManager.IsChina)
                {
                    // A China country applies the China server directly, with no popup.
                    TWServerManager.SetSERVER_TYPE(TWServerManager.GetLocaleChina());
                }
                else
                {
                    // The suggestion differs from GetLocaleServer: the GlobalZ country wins over
                    // language, and a language not listed here, such as ENG, RUS or FRA, gives
                    // Asia when the country is Asia and Global otherwise.
                    if (TWServerManager.country_type == TWServerManager.COUNTRY_TYPE.GlobalZ)
                    {
                        sERVER_TYPE = TWServerManager.GetLocaleGlobalZ();
                    }
                    else
                    {
                        string text = LanguageCode.GetLanguageCode();
                        if (text.Equals("KOR"))
                        {
                            sERVER_TYPE = TWServerManager.GetLocaleKorea();
                        }
                        else
                        {
                            if (text.Equals("JPN"))
                            {
                                sERVER_TYPE = TWServerManager.GetLocaleJapan();
                            }
                            else
                            {
                                if (text.Equals("CHI"))
                                {
                                    sERVER_TYPE = TWServerManager.GetLocaleChina();
                                }
                                else
                                {
                                    if (text.Equals("ZHO"))
                                    {
                                        sERVER_TYPE = TWServerManager.GetLocaleAsia();
                                    }
                                    else
                                    {
                                        if (TWServerManager.country_type == TWServerManager.COUNTRY_TYPE.Asia)
                                        {
                                            sERVER_TYPE = TWServerManager.GetLocaleAsia();
                                        }
                                        else
                                        {
                                            sERVER_TYPE = TWServerManager.GetLocaleGlobal();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The popup state is looked up with as, so a missing or different state only
                    // skips the preselection; the popup is pushed either way.
                    ServerSelectPopupState serverSelectPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SERVER_SELECT_UI) as ServerSelectPopupState;
                    if (serverSelectPopupState != null)
                    {
                        serverSelectPopupState.m_SelectedServer = sERVER_TYPE;
                    }
                    Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SERVER_SELECT_UI);
                }
            }
        }
        else
        {
            TWServerManager.SetSERVER_TYPE(sERVER_TYPE);
        }
    }

    /// <summary>
    /// Values arrive as numbers through SetCountryType; Unknown, the initial value, is replaced by
    /// NONE in CheckAddServerType.
    /// </summary>
    public enum COUNTRY_TYPE
    {
        Unknown = 0,
        NONE = 1,
        Asia = 2,
        China = 3,
        Global = 4,
        Korea = 5,
        GlobalZ = 6,
    }

    /// <summary>
    /// Numbers match the server field GetLocale writes for each real server type.
    /// </summary>
    public enum SERVER_COUNTRY_TYPE
    {
        NONE = 0,
        GLOBALZ = 1,
        GLOBAL = 2,
        ASIA = 3,
        CHINA = 4,
        JAPAN = 5,
        KOREA = 6,
    }

    /// <summary>
    /// These numbers are what user data saves, what server_list holds and what follows
    /// TW_SERVER_URL_ in the per-server variable; DEFAULT_SERVER, -1, means no usable saved choice.
    /// </summary>
    public enum SERVER_TYPE
    {
        DEFAULT_SERVER = -1,
        DEV_SERVER = 1,
        QA_SERVER_GLOBAL = 2,
        QA_SERVER_KOREA = 3,
        QA_SERVER_JAPAN = 4,
        QA_SERVER_CHINA = 5,
        QA_SERVER_ASIA = 6,
        QA_SERVER_GLOBALZ = 7,
        LONG_SERVER = 8,
        HWANHEE_SERVER = 9,
        SUNNY_SERVER = 10,
        STAGING_SERVER_GLOBAL = 25,
        STAGING_SERVER_KOREA = 26,
        STAGING_SERVER_JAPAN = 27,
        STAGING_SERVER_CHINA = 28,
        STAGING_SERVER_ASIA = 29,
        STAGING_SERVER_GLOBALZ = 30,
        REAL_SERVER_GLOBAL = 95,
        REAL_SERVER_KOREA = 96,
        REAL_SERVER_JAPAN = 97,
        REAL_SERVER_CHINA = 98,
        REAL_SERVER_ASIA = 99,
        REAL_SERVER_GLOBALZ = 100,
    }
}
