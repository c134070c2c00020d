using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Lazily created shared holder for the four rank lists, type counts and arena timing.
/// </summary>
public class RankData
{
    static RankData s_intance;

    private List<RankerInfo> myGuildRankList = new List<RankerInfo>();
    private List<RankerInfo> guildRankList = new List<RankerInfo>();
    private List<RankerInfo> worldRankList = new List<RankerInfo>();
    private List<RankerInfo> friendRankList = new List<RankerInfo>();

    public RankerInfo MyRankInfo = new RankerInfo();
    // 대전 상대 목록
    public List<RankerInfo> list = new List<RankerInfo>();
    public bool IsInit = true;

    public int MyRank;
    public int[] WeakTypeCounts;

    public RankerInfo.ArenaGrade ArenaGrade;       // 아레나 등급

    public int ArenaGIDMaster;      // 아레나 세계의 지배자 길드
    public int ArenaEndTime;        // 아레나 랭킹 주기
    public int ArenaNextTime;       // 아레나 공개 주기
    public int ArenaSeasonID;       // 아레나 랭킹 시즌

    public RankData()
    {
    }

    static public RankData Instance
    {
        get
        {
            if (RankData.s_intance == null)
            {
                s_intance = new RankData();
            }
            return RankData.s_intance;
        }
    }
    public List<RankerInfo> MyGuildRankList
    {
        get { return myGuildRankList; }
    }

    public List<RankerInfo> GuildRankList
    {
        get { return guildRankList; }
    }

    public List<RankerInfo> WorldRankList
    {
        get { return worldRankList; }
    }

    public List<RankerInfo> FriendRankList
    {
        get { return friendRankList; }
    }

    /// <summary>
    /// Searches the world, friend, my-guild and guild lists in that order and returns the first
    /// match. A user who is in several lists resolves to the earliest one, and an unknown user
    /// gives null.
    /// </summary>
    public RankerInfo GetRankerInfo(long gpsUID)
    {
        foreach ( RankerInfo rankerInfo in worldRankList)
        {
            if ( rankerInfo.friendData.id == gpsUID )
            {
                return rankerInfo;
            }
        }

        foreach (RankerInfo rankerInfo in friendRankList)
        {
            if (rankerInfo.friendData.id == gpsUID)
            {
                return rankerInfo;
            }
        }

        foreach ( RankerInfo rankerInfo in myGuildRankList )
        {
            if ( rankerInfo.friendData.id == gpsUID )
            {
                return rankerInfo;
            }
        }

        foreach (RankerInfo rankerInfo in guildRankList)       
        {
            if (rankerInfo.friendData.id == gpsUID)
            {
                return rankerInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Collects matches from all four lists without removing duplicates, so a user who is in two
    /// lists appears twice.
    /// </summary>
    public RankerInfo[] GetRankerInfosByContinent( long gpsContinentUID)
    {
        List<RankerInfo> rankerInfoList = new List<RankerInfo>();
        foreach (RankerInfo rankerInfo in worldRankList)
        {
            if (rankerInfo.userInfo.continent.gpsUID == gpsContinentUID)
            {
                rankerInfoList.Add(rankerInfo);
            }
        }
        foreach (RankerInfo rankerInfo in friendRankList)
        {
            if (rankerInfo.userInfo.continent.gpsUID == gpsContinentUID)
            {
                rankerInfoList.Add(rankerInfo);
            }
        }
        foreach (RankerInfo rankerInfo in myGuildRankList)
        {
            if (rankerInfo.userInfo.continent.gpsUID == gpsContinentUID)
            {
                rankerInfoList.Add(rankerInfo);
            }
        }
        foreach (RankerInfo rankerInfo in guildRankList)
        {
            if (rankerInfo.userInfo.continent.gpsUID == gpsContinentUID)
            {
                rankerInfoList.Add(rankerInfo);
            }
        }

        return rankerInfoList.ToArray();
    }

    /// <summary>
    /// Counts the non-zero entries; a null array gives 0.
    /// </summary>
    public int WeakTypeCount
    {
        get
        {
            int weakTypeCount = 0;
            if( WeakTypeCounts == null )
            {
                return weakTypeCount;
            }
            
            for (int i = 0; i < WeakTypeCounts.Length; i++)
            {
                if (WeakTypeCounts[i] != 0)
                {
                    weakTypeCount++;
                }
            }
             
             return weakTypeCount;
        }
    }

    /// <summary>
    /// Counts only entries exactly equal to 1, a subset of those counted by WeakTypeCount. For
    /// example, {0,1,2,1} gives WeakTypeCount 3 and StrongTypeCount 2.
    /// </summary>
    public int StrongTypeCount
    {
        get
        {
            int strongTypeCount = 0;
            if (WeakTypeCounts == null)
            {
                return strongTypeCount;
            }

            for (int i = 0; i < WeakTypeCounts.Length; i++)
            {
                if (WeakTypeCounts[i] == 1)
                {
                    strongTypeCount++;
                }
            }
                
            return strongTypeCount;
        }
    }

    public int ArenaMasterGuildID
    {
        get { return ArenaGIDMaster; }
    }

    /// <summary>
    /// Stored time minus the current server time truncated to int, negative once it has passed. For
    /// example, 1000 with a server time of 900 gives 100.
    /// </summary>
    public int ArenaEndRemainTime
    {
        get { return ArenaEndTime - (int)TWNetwork.UtcCurrentServerTime; }
    }
    public int ArenaNextRemainTime
    {
        get { return ArenaNextTime - (int)TWNetwork.UtcCurrentServerTime; }
    }

    /// <summary>
    /// ArenaSeasonID is treated as a time point here, in the same way as the other two.
    /// </summary>
    public int ArenaSeasonRemainTime
    {
        get { return ArenaSeasonID - (int)TWNetwork.UtcCurrentServerTime; }
    }

    /// <summary>
    /// Closed when there is no master guild and the next time has passed, when the end time has
    /// passed, or when both the next time and the season time are still ahead. Open in every other
    /// case.
    /// </summary>
    public bool IsArenaOpen()
    {
        if (ArenaMasterGuildID <= 0 )
        {
            if (ArenaNextRemainTime < 0 )
            {
                return false;
            }
        }

        if (ArenaEndRemainTime < 0 )
        {
            return false;
        }

        if (ArenaNextRemainTime > 0)
        {
            if (ArenaSeasonRemainTime > 0)
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// The rankers of all four lists with this platform uid (a user in two lists appears twice).
    /// </summary>
    public RankerInfo[] GetRankerInfoListAll(long platformUid)
    {
        List<RankerInfo> rankerInfoList = new List<RankerInfo>();
        foreach (List<RankerInfo> rankList in new List<RankerInfo>[] { myGuildRankList, guildRankList, worldRankList, friendRankList })
        {
            foreach (RankerInfo rankerInfo in rankList)
            {
                if (rankerInfo.friendData.m_kSocialInfo.m_nPlatformUid == platformUid)
                    rankerInfoList.Add(rankerInfo);
            }
        }
        return rankerInfoList.ToArray();
    }
    // 아레나 리그 시간 (서버가 보내는 남은 초)
    public int refresh_remain_time_pvp
    {
        get { return refreshRemainTimePvp; }
        set
        {
            refreshRemainTimePvp = value;
            refreshRemainServerTime = TWNetwork.EstimatedCurrentServerTime + value;
            // The arena opens again with the next league.
            ArenaNextTime = (int)refreshRemainServerTime;
        }
    }
    public int refresh_block_time_pvp;
    // The league's season began at its start (unix time).
    public int league_start_time_pvp
    {
        get { return ArenaSeasonID; }
        set { ArenaSeasonID = value; }
    }
    public int account_finish_time_pvp
    {
        get { return accountFinishTimePvp; }
        set
        {
            accountFinishTimePvp = value;
            accountFinishServerTime = TWNetwork.EstimatedCurrentServerTime + value;
            // The arena's fights end when the week's ranking is settled.
            ArenaEndTime = (int)accountFinishServerTime;
        }
    }

    private int refreshRemainTimePvp;
    private int accountFinishTimePvp;
    // 위 값을 받은 때의 서버 시간에 더한 종료 시각
    private long refreshRemainServerTime;
    private long accountFinishServerTime;

    // 순위권 보상을 받았는지 (TWReqRankRewardPVP)
    public bool isRankingReward;

    /// <summary>
    /// Seconds, by the estimated server clock, until this week's ranking is settled; 0 once it has.
    /// </summary>
    public int WeeklyRankingRemainTime
    {
        get { return (int)System.Math.Max(0L, accountFinishServerTime - TWNetwork.EstimatedCurrentServerTime); }
    }

    /// <summary>
    /// Seconds, by the estimated server clock, until the league refreshes; 0 once it has.
    /// </summary>
    public int TotalTime
    {
        get { return (int)System.Math.Max(0L, refreshRemainServerTime - TWNetwork.EstimatedCurrentServerTime); }
    }

    // 아레나 대전 기록 (TWReqPVPMatchLogList)
    public List<RankerInfo> Win_loss_stack_list = new List<RankerInfo>();

    // 클라이언트가 마지막으로 보여준 등급 (승급 팝업용)
    public int clientRankIdx;

    /// <summary>
    /// Wins in the match log.
    /// </summary>
    public int Win_stack
    {
        get { return CountResult(RankerInfo.ArenaResultState.ARENA_RESULT_WIN); }
    }

    /// <summary>
    /// Losses in the match log.
    /// </summary>
    public int Loss_stack
    {
        get { return CountResult(RankerInfo.ArenaResultState.ARENA_RESULT_LOSE); }
    }

    private int CountResult(RankerInfo.ArenaResultState state)
    {
        int count = 0;
        foreach (RankerInfo info in Win_loss_stack_list)
        {
            if (info.arena_result_state == state)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Seconds until the league's refresh block time, negative once it has passed.
    /// </summary>
    public int restWeekDay
    {
        get { return refresh_block_time_pvp - (int)TWNetwork.UtcCurrentServerTime; }
    }

    /// <summary>
    /// Seconds until the league starts, negative once it has.
    /// </summary>
    public int RestHour
    {
        get { return league_start_time_pvp - (int)TWNetwork.UtcCurrentServerTime; }
    }

    /// <summary>
    /// Seconds until this week's ranking is settled, negative once it has been.
    /// </summary>
    public int RestDay
    {
        get { return (int)(accountFinishServerTime - TWNetwork.EstimatedCurrentServerTime); }
    }
}
