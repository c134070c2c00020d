/*
 * Turns integer server result codes into text for message boxes. It holds the code constants and
 * one shared instance, created on first use, whose only state is a TextTable. The table is
 * installed by kdn(TextTable, string); until then, table-backed lookups return an empty string.
 * The message overload sends most codes of 1000 and above to that table and the rest to TitleText,
 * keyed by the code's decimal string. The single-argument overload picks between two fixed
 * TitleText title keys.
 */
using UnityEngine;


public class TWNetErrorCode
{
    //이곳에 넷웍 에러 코드를 등록합니다.
    //클라이언트에서 서버로 요청 실패시 발생하는 에러
    public const int SUCCESS = 100;
    /// <summary>
    /// Values below 1000, such as this one and the two after it, never reach the installed text
    /// table, because kdn(int, params object[]) sends them to TitleText.
    /// </summary>
    public const int jso = 260;
    public const int jsp = 271;
    public const int jsq = 272;
    public const int CANT_READ = 444;
    /// <summary>
    /// 1000 is the lowest value the message lookup sends to the installed text table. Constants
    /// from here up fall in that range unless they are listed in that method's exclusion check.
    /// </summary>
    public const int jss = 1000;
    public const int jst = 1001;
    public const int jsu = 1002;
    public const int jsv = 1003;
    public const int jsw = 1004;
    public const int jsx = 1005;
    public const int jsy = 1006;
    public const int jsz = 1007;
    public const int jta = 1008;
    public const int jtb = 1009;
    public const int jtc = 1010;
    public const int jtd = 1011;
    public const int jte = 1012;
    public const int jtf = 1013;
    public const int jtg = 1014;
    public const int jth = 1015;
    public const int jti = 1016;
    public const int jtj = 1017;
    public const int jtk = 1018;
    public const int jtl = 1019;
    public const int jtm = 1020;
    public const int jtn = 1021;
    public const int jto = 1022;
    public const int jtp = 1023;
    public const int jtq = 1024;
    public const int jtr = 1025;
    public const int jts = 1030;
    public const int jtt = 1031;
    public const int jtu = 1036;
    public const int jtv = 1037;
    public const int jtw = 1038;
    public const int jtx = 1039;
    public const int jty = 1040;
    public const int jtz = 1041;
    public const int jua = 1042;
    public const int jub = 1043;
    public const int juc = 1044;
    public const int jud = 1045;
    public const int jue = 1046;
    public const int juf = 1047;
    public const int jug = 1048;
    public const int juh = 1049;
    public const int jui = 1050;
    public const int juj = 1051;
    public const int juk = 1052;
    public const int jul = 1053;
    public const int jum = 1054;
    public const int jun = 1055;
    public const int juo = 1056;
    public const int jup = 1057;
    public const int juq = 1058;
    public const int jur = 1059;
    public const int jus = 1060;
    public const int jut = 1061;
    public const int juu = 1068;
    public const int juv = 1069;
    public const int juw = 1070;
    public const int jux = 1071;
    public const int juy = 1072;
    public const int juz = 1073;
    public const int jva = 1074;
    public const int jvb = 1075;
    public const int jvc = 1076;
    public const int jvd = 1077;
    public const int jve = 1078;
    public const int jvf = 1079;
    public const int jvg = 1080;
    public const int jvh = 1081;
    public const int jvi = 1082;
    public const int jvj = 1083;
    public const int jvk = 1084;
    public const int jvl = 1085;
    public const int jvm = 1086;
    public const int jvn = 1087;
    public const int jvo = 1088;
    public const int jvp = 1089;
    public const int jvq = 1090;
    public const int jvr = 1091;
    public const int jvs = 1092;
    public const int jvt = 1093;
    public const int jvu = 1094;
    public const int jvv = 1095;
    public const int jvw = 1096;
    /// <summary>
    /// jvx, jvy and jwa (1100, 1101, 1103) get the notice title from kdn(int), while jvz (1102)
    /// between them gets the error title.
    /// </summary>
    public const int jvx = 1100;
    public const int jvy = 1101;
    public const int jvz = 1102;
    public const int jwa = 1103;
    public const int jwb = 1104;
    public const int jwc = 1105;
    public const int jwd = 1106;
    public const int jwe = 1107;
    public const int jwf = 1108;
    public const int jwg = 1109;
    public const int jwh = 1110;
    public const int jwi = 1142;
    public const int jwj = 1200;
    public const int jwk = 1201;
    public const int jwl = 1202;
    public const int jwm = 1203;
    public const int jwn = 1204;
    public const int jwo = 1205;
    public const int jwp = 1206;
    public const int jwq = 1207;
    public const int jwr = 1208;
    public const int jws = 1209;
    /// <summary>
    /// Like 1310, 1610 and 2401 further down, this code gets the notice title rather than the error
    /// title from kdn(int).
    /// </summary>
    public const int jwt = 1210;
    public const int jwu = 1211;
    public const int jwv = 1300;
    public const int jww = 1301;
    public const int jwx = 1302;
    public const int jwy = 1303;
    public const int jwz = 1310;
    public const int jxa = 1311;
    public const int jxb = 1400;
    public const int jxc = 1401;
    public const int jxd = 1402;
    public const int jxe = 1403;
    public const int jxf = 1404;
    public const int jxg = 1405;
    public const int jxh = 1410;
    public const int jxi = 1420;
    public const int jxj = 1500;
    public const int jxk = 1501;
    public const int jxl = 1502;
    public const int jxm = 1503;
    public const int jxn = 1600;
    public const int jxo = 1601;
    public const int jxp = 1602;
    public const int jxq = 1605;
    public const int jxr = 1610;
    public const int jxs = 1611;
    public const int jxt = 1613;
    public const int jxu = 1614;
    public const int jxv = 1700;
    public const int jxw = 1701;
    public const int jxx = 1702;
    public const int jxy = 1703;
    public const int jxz = 1704;
    public const int jya = 1705;
    public const int jyb = 1710;
    public const int jyc = 1720;
    public const int jyd = 1721;
    public const int jye = 1722;
    public const int jyf = 1800;
    public const int jyg = 1810;
    public const int jyh = 1820;
    public const int jyi = 1821;
    public const int jyj = 1822;
    public const int jyk = 1900;
    public const int jyl = 1910;
    public const int jym = 1911;
    public const int jyn = 1912;
    public const int jyo = 1913;
    public const int jyp = 1914;
    /// <summary>
    /// This constant and the next (1990, 1991) are excluded in kdn(int, params object[]), so their
    /// message comes from TitleText even though they are above 1000.
    /// </summary>
    public const int jyq = 1990;
    public const int jyr = 1991;
    public const int jys = 1992;
    public const int jyt = 1993;
    /// <summary>
    /// 2000, 2001, 2003 and 2004 are also resolved through TitleText; 2002 is the only value in
    /// this group that reaches the text table.
    /// </summary>
    public const int jyu = 2000;
    public const int jyv = 2001;
    public const int jyw = 2002;
    public const int jyx = 2003;
    public const int jyy = 2004;
    public const int jyz = 2100;
    public const int jza = 2150;
    public const int jzb = 2151;
    public const int jzc = 2200;
    public const int jzd = 2201;
    public const int jze = 2202;
    public const int jzf = 2203;
    public const int jzg = 2250;
    public const int jzh = 2251;
    public const int jzi = 2252;
    public const int jzj = 2253;
    public const int jzk = 2254;
    public const int jzl = 2300;
    public const int jzm = 2301;
    public const int jzn = 2302;
    public const int jzo = 2303;
    public const int jzp = 2350;
    public const int jzq = 2351;
    public const int jzr = 2400;
    public const int jzs = 2401;
    public const int jzt = 2402;
    public const int jzu = 2450;
    public const int jzv = 2451;
    public const int jzw = 2500;
    public const int jzx = 2501;
    public const int jzy = 2550;
    public const int jzz = 2551;
    public const int kaa = 2552;
    public const int kab = 2553;
    public const int kac = 2600;
    public const int kad = 2601;
    public const int kae = 2650;
    public const int kaf = 2700;
    public const int kag = 2701;
    public const int kah = 2702;
    public const int kai = 2750;
    public const int kaj = 2751;
    public const int kak = 2800;
    public const int kal = 2801;
    public const int kam = 2802;
    public const int kan = 2803;
    public const int kao = 2900;
    public const int kap = 2901;
    public const int kaq = 2902;
    public const int kar = 2950;
    public const int kas = 2951;
    public const int kat = 3000;
    public const int kau = 3050;
    public const int kav = 3051;
    public const int kaw = 3100;
    public const int kax = 3101;
    public const int kay = 3150;
    public const int kaz = 3200;
    public const int kba = 3250;
    public const int kbb = 3300;
    public const int kbc = 3301;
    public const int kbd = 3302;
    public const int kbe = 3303;
    public const int kbf = 3310;
    public const int kbg = 3311;
    public const int kbh = 3312;
    public const int kbi = 3313;
    public const int kbj = 3314;
    public const int kbk = 3315;
    public const int kbl = 3316;
    public const int kbm = 3317;
    public const int kbn = 3318;
    public const int kbo = 3320;
    public const int kbp = 3321;
    public const int kbq = 3322;
    public const int kbr = 3330;
    public const int kbs = 3340;
    public const int kbt = 3341;
    public const int kbu = 3350;
    public const int kbv = 3351;
    public const int kbw = 3352;
    public const int kbx = 3353;
    public const int kby = 3354;
    public const int kbz = 3355;
    public const int kca = 3356;
    public const int kcb = 3360;
    public const int kcc = 3361;
    public const int kcd = 3370;
    public const int kce = 3371;
    public const int kcf = 3372;
    public const int kcg = 3400;
    public const int kch = 3401;
    public const int kci = 3410;
    public const int kcj = 3411;
    public const int kck = 3450;
    public const int kcl = 3451;
    public const int kcm = 3452;
    public const int kcn = 3460;
    public const int kco = 3461;
    public const int kcp = 3470;
    public const int kcq = 3471;
    public const int kcr = 3550;
    public const int kcs = 3650;
    public const int kct = 3651;
    public const int kcu = 3652;
    public const int kcv = 3653;
    public const int kcw = 3654;
    public const int kcx = 3655;
    public const int kcy = 3656;
    public const int kcz = 3657;
    public const int kda = 3701;
    public const int kdb = 3702;
    public const int kdc = 3703;
    public const int kdd = 3704;
    public const int kde = 3705;
    public const int kdf = 3706;
    public const int kdg = 3707;
    public const int kdh = 3708;
    public const int kdi = 3709;
    /// <summary>
    /// 3800 is the highest constant. It lies above 1000 and outside the exclusions, so its message
    /// is read from the table under the key "3800".
    /// </summary>
    public const int kdj = 3800;

    /// <summary>
    /// Backing field for qpg; it stays null until the first read of qpg creates the single
    /// instance.
    /// </summary>
    private static TWNetErrorCode instance;

    /// <summary>
    /// Set only by kdn(TextTable, string). While it is null, every table-routed code yields
    /// string.Empty instead of text.
    /// </summary>
    TextTable textTable = null;
    /// <summary>
    /// Private, so qpg is the only place an instance is created.
    /// </summary>
    TWNetErrorCode() { }

    /// <summary>
    /// 네크워크 예외처리 에러 메시지 얻기
    /// </summary>
    public static TWNetErrorCode qpg
    {
        get
        {
            // Created on first access. Later reads return the same object, so the table stored
            // through kdn is seen by every caller.
            if( instance == null )
                instance = new TWNetErrorCode();
            return instance;
        }
    }

    /// <summary>
    /// 넷웍 오류 메시지 텍스트 테이블을 지정합니다.
    /// </summary>
    public static void kdn( TextTable table, string language )
    {
        // language must not be null. It is upper-cased before being compared with
        // LocalizedText.GetLanguage().
        language = language.ToUpper();
        // Returns early only when LocalizedText already reports this upper-cased language and qpg
        // already holds this same table reference.
        if( LocalizedText.GetLanguage() == language )
            if( qpg.textTable == table )
                return;
        if( !LanguageCode.SupportedLanguage.IsSupported( language ) )
            language = LanguageCode.LangOption_Default();
        // The table is stored whether or not the language was supported, and it replaces any table
        // installed earlier.
        qpg.textTable = table;
    }

    /// <summary>
    /// 네트워크 에러가 발생없이 정상적으로 패킷에 응답했지만 실제적으로 서버에서 처리가 실패한 경우에 대한 에러 처리 입니다.
    /// </summary>
    public static string kdn( int errorCode, params object[] args )
    {
        // The key is the plain decimal form: 1005 becomes "1005" and 444 becomes "444". The same
        // key is used for whichever text source is chosen below.
        string key = errorCode.ToString();
        string message = string.Empty;
        // Codes of 1000 and above, except 1140, 1990, 1991, 2000, 2001, 2003 and 2004, are looked
        // up in the installed table. For example, 1005 and 2002 use the table, while 999 and 2003
        // fall through to TitleText.
        if( errorCode >= 1000 )
            if( errorCode != 1140 && errorCode != 1990 && errorCode != 1991 && errorCode != 2000 && errorCode != 2001 && errorCode != 2003 && errorCode != 2004 )
            {
                // With no installed table this returns string.Empty; it does not fall back to
                // TitleText.
                if( qpg.textTable == null )
                    return (string.Empty);
                // args are forwarded with the key, and the table's GetTextOrEmptyText result is
                // returned unchanged.
                message = qpg.textTable.GetTextOrEmptyText( key, args );
                return message;
            }
        // Reached for every code below 1000 (SUCCESS, CANT_READ and the values in the 200s
        // included) and for the seven excluded codes.
        message = TitleText.GetText( key, args );
        return message; //타이틀 텍스트에만 존재 합니다.
    }

    /// <summary>
    /// 메세지 박스의 타이틀 텍스트를 반환합니다.
    /// </summary>
    public static string kdn( int errorCode )
    {
        string title = string.Empty;
        // Only the seven listed codes select the notice title. Every other value, including
        // unknown or negative ones, gets the error title; for example, 1101 gives "txt_notice" and
        // 1102 gives "txt_error".
        switch( errorCode )
        {
            case 1100:
            case 1101:
            case 1103:
            case 1210:
            case 1310:
            case 1610:
            case 2401:
                title = TitleText.GetText( "txt_notice" );
                break;
            default:
                title = TitleText.GetText( "txt_error" );
                break;
        }
        // Returns whatever TitleText gives for the chosen key; this overload never reads the
        // installed text table.
        return (title);
    }
}
