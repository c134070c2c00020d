using ProtoBuf;
using System;
using GarsaTo;

/// <summary>
/// Mail entry. Which fields apply depends on m_message_type.
/// </summary>
public class PostMessage : TWElementSO
{
    /// <summary>
    /// Values are fixed numbers grouped by tens per topic; guild messages, for example, use 130 to
    /// 142. Changing a value changes what a stored or received number maps to.
    /// </summary>
    public enum MessageType
    {
        Invalid = 100,              // 정의되지 않은 메시지 타입

        GlobalNotification = 110,   // 전체 공지

        // GUILD
        Guild = 120,                                        // Guild notice
        GuildReceiveJoinRequest = 130,                      // 길드 가입 요청 메시지
        GuildJoinRequestAccepted = 131,                      // 길드 가입이 승락
        GuildKickedOut = 140,                                // 길드 추방
        GuildLeaveEvent = 141,                              // 길드 탈퇴 이벤트 알림
        GuildLevelUp = 142,                                 // 길드 레벨 업 노티

        // gift
        GiftNotification = 150,
        GiftPackNotification = 151,
        ServerDaemonGift = 152,

        DailyEventNotification = 160,           // 일일 이벤트 알림

        ArenaNotification = 180,
        ArenaReward = 181,

        FriendNotification = 190,

        // 영웅 주점, 소환, 콜로세움, 레이드 보상 (본문은 타입 번호의 텍스트)
        HeroPub = 200,
        HeroPubAdvancedLimit = 201,
        SummonGearReward = 202,
        SummonHeroReward = 203,
        Summon10 = 204,
        Summon10Label = 205,
        Summon10LabelReward = 206,
        ColosseumReward = 207,
        ColosseumArenaReward = 208,
        ColosseumArenaRewardDetail = 209,
        ColosseumChampionReward = 210,
        LepsiusRaidDamageReward = 211,
        LepsiusRaidRankingReward = 212,
        LepsiusRaid_Retry_Damage = 213,
        Argent_RaidTermReward = 214,
        Guild_Relegation = 215,

        MessageRenderer = 1000,     // 메시지 렌더러
    }

    public long m_recvEventID;
    public string m_from = null;
    public long m_expireTime;

    public TWGoodsType.Type m_itemSOType;
    public int m_itemSONumber;
    public int m_itemAmount;

    public MessageType m_message_type;
    public int m_guildID;
    public int m_guildLevel;
    public int m_guildMaxLevel;
    public int m_dailyEventID;
    public int m_socGrade;
    public string m_giftPackIconImage = null;

    // 코멘트 (서버 comment): 텍스트 id와 그 텍스트, 번호, 지급/남은 수, 보너스 번호
    public int senderUserID;
    public int textID;
    public string RealDesc = string.Empty;
    public int nComment_Number;
    public int nProvideCount;
    public int nRemainCount;
    public int nBonusIndex;
}
