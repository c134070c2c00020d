using System.Collections.Generic;

/// <summary>
/// The signed-in account and player: the hub (sign-in) ids, the guest ids kept in PlayerPrefs,
/// the nickname and the flags the screens read. Static; the hub profile lives in current.
/// </summary>
public class PlayerInfo
{
    public static PlayerInfo current = new PlayerInfo();

    // hub profile of the account
    public long uidFromServer;
    public string userName = string.Empty;
    public string uidForAppleReview = string.Empty;
    public string pictureURL = string.Empty;
    public long UserNo;
    public string uidFromFB = string.Empty;
    public long uidFromFBSearch;
    public long uidFromInvitationLink;
    public string country = string.Empty;
    public string locatedCity = string.Empty;
    public string platform_name = string.Empty;
    public string hiveID = string.Empty;

    // guest account
    public static bool isGuest;
    public static long guestUid;
    public static long candidateUid;

    public static string nickname = string.Empty;
    public static string email = string.Empty;
    public static string birthday = string.Empty;
    public static string gender = string.Empty;

    public static long userInfo_UID;
    public static int stageKey;

    public static bool IsFirst;
    public static bool isTutorial;
    public static bool qmy;
    public static bool IsNewUser;
    public static bool IsNewDifficultyOpen;
    public static bool IsAppliedAutoBattleSystem;
    public static bool isBossRaidPlay;
    public static bool ReceiveBattleLoad;
    public static bool ms_bPartyExp;
    public static bool IsDemo;
    public static bool IsLure;
    public static bool IsRobot;
    public static bool isPossibleAd;
    public static bool isLebiLogin;
    public static bool isFacebookAuthed;

    public static FacebookInfo facebookInfo = new FacebookInfo();
    public static FBRewardInfo fbRewardInfo;

    public static List<BlockAccountInfo> BlockAccountInfoList;

    public class FacebookInfo
    {
        public long FBId;
        public bool canFBInvite;
    }

    /// <summary>
    /// Forgets the signed-in account: the hub profile, the guest ids, the nickname and the
    /// Facebook data.
    /// </summary>
    public static void ReleaseDataOnLogout()
    {
        current = new PlayerInfo();
        isGuest = false;
        guestUid = 0;
        candidateUid = 0;
        nickname = string.Empty;
        email = string.Empty;
        birthday = string.Empty;
        gender = string.Empty;
        facebookInfo = new FacebookInfo();
        fbRewardInfo = null;
        BlockAccountInfoList = null;
    }
}
