/*
 * Holds one player's boss raid ranking entry (rank, rate, score, group and whether the picture is
 * set) on top of Friend, and exposes several inherited Friend fields under raid-facing property
 * names. CompareTo lets ranking lists sort these entries by rank.
 */
using System;

public class BossRaidUserInfo : Friend, IComparable
{
	private int m_rank;
	private int m_value1;
	private int m_value2;
	private int m_value3;
	public bool isPictureSet;
	public int rank
	{
		get
		{
			return m_rank;
		}
		set
		{
			m_rank = value;
		}
	}

	public int rate
	{
		get
		{
			return m_value1;
		}
		set
		{
			m_value1 = value;
		}
	}

	public int score
	{
		get
		{
			return m_value2;
		}
		set
		{
			m_value2 = value;
		}
	}

	public int group
	{
		get
		{
			return m_value3;
		}
		set
		{
			m_value3 = value;
		}
	}

	public long userIdx
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string userNick
	{
		get
		{
			return nickname;
		}
		set
		{
			nickname = value;
		}
	}

	/// <summary>
	/// Stored in the inherited m_kSocialInfo. BossRaidInfo.GetBossRaidUserInfoListAll compares this
	/// value to find a user in the friend and top rank lists.
	/// </summary>
	public long platformUid
	{
		get
		{
			return this.m_kSocialInfo.m_nPlatformUid;
		}
		set
		{
			this.m_kSocialInfo.m_nPlatformUid = value;
		}
	}

	public string pictureUrl
	{
		get
		{
			return this.m_kSocialInfo.m_avatarURL;
		}
		set
		{
			this.m_kSocialInfo.m_avatarURL = value;
		}
	}

	public int qba
	{
		get
		{
			return exp;
		}
		set
		{
			exp = value;
		}
	}

	public int level
	{
		get
		{
			return base.LEVEL;
		}

		set
		{
			m_nLevel = value;
		}
	}
	/// <summary>
	/// Sorts by rank ascending, and places this before null or objects of other types.
	/// </summary>
	public int CompareTo( object obj )
	{
		BossRaidUserInfo bossRaidUserInfo = obj as BossRaidUserInfo;
		if( bossRaidUserInfo == null )
		{
			return -1;
		}
		if( this.rank > bossRaidUserInfo.rank )
		{
			return 1;
		}
		if( this.rank < bossRaidUserInfo.rank )
		{
			return -1;
		}
		// Equal ranks give 0, for example two entries ranked 4, so their order after a sort is not
		// fixed here.
		return 0;
	}
}
