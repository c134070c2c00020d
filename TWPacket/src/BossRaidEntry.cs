using System.Collections.Generic;
using UnityEngine;
using GarsaTo;
using System;

/// <summary>
/// Per-raid entry, keyed by raid id bossNo.
/// </summary>
public class BossRaidItem
{
	public enum PlayableState
	{
		cpu = 0,
		ENDED = 1,
		CANTPLAY = 2,
		// 레이드 시간이 끝남
		TIME_OVER = 3,
	}

	private int m_raidId;
	private int m_value1;
	private int m_value2;
	public int bossNo
	{
		get
		{
			return m_raidId;
		}
		set
		{
			m_raidId = value;
		}
	}

	public int qac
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

	public int highScore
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

	public int bossID
	{
		get
		{
			return Game.bossRaid.GetBossUnitID( m_raidId );
		}
	}

	public Unit qaf
	{
		get
		{
			return UnitSys.GetUnit( bossID );
		}
	}

	/// <summary>
	/// qai &gt; 0 wins over every day rule. When qak is 6 (DayOfWeek.Saturday) any raid is cpu.
	/// Otherwise raid ids 1 to 5 map to Monday through Friday; for example, raid 3 on a Wednesday
	/// gives cpu. All other ids and days give CANTPLAY.
	/// </summary>
	public PlayableState GetState()
	{
		if( Game.bossRaid.qai > 0 )
		{
			return PlayableState.ENDED;
		}
		if( Game.bossRaid.weekDay == 6 )
		{
			if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Saturday )
			{
				return PlayableState.cpu;
			}
		}
		else
		{
			switch( m_raidId )
			{
				case 1:
				{
					if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Monday )
					{
						return PlayableState.cpu;
					}
					break;
				}
				case 2:
				{
					if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Tuesday )
					{
						return PlayableState.cpu;
					}
					break;
				}
				case 3:
				{
					if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Wednesday )
					{
						return PlayableState.cpu;
					}
					break;
				}
				case 4:
				{
					if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Thursday )
					{
						return PlayableState.cpu;
					}
					break;
				}
				case 5:
				{
					if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Friday )
					{
						return PlayableState.cpu;
					}
					break;
				}
			}
		}
		return PlayableState.CANTPLAY;
	}
}
public partial class BossRaidInfo
{
	public enum WEEK_INDEX
	{
		sunday = 0,
		monday = 1,
		tuesday = 2,
		wednesday = 3,
		thursday = 4,
		friday = 5,
		saturday = 6,
	}

	public enum PLAY_STATE
	{
		cre = 0,
		crf = 1,
		crg = 2,
		crh = 3,
	}

	public const int cpx = 6;
	private string m_remainTimeText;
	private BossRaidUserInfo m_myInfo;
	private bool m_flag;
	private int m_value1;
	private int m_value2;
	public int refreshRemainTime;
	public int refreshBlockTime;
	public int leagueStartTime;
	public int accountFinishTime;
	// 0보다 크면 서버의 accountFinishTime 대신 쓰는 리그 종료까지의 초
	public int m_iSetLeagueTime;
	private List< BossRaidItem > m_itemList = new List< BossRaidItem >();
	public List< BossRaidUserInfo > friendRankList = new List< BossRaidUserInfo >();
	public List< BossRaidUserInfo > topRankList = new List< BossRaidUserInfo >();
	public int qag
	{
		get
		{
			return refreshRemainTime;
		}
	}

	/// <summary>
	/// Seconds left until the server UTC timestamp refreshBlockTime, or negative once it has passed. qai and play_timesec
	/// do the same for leagueStartTime and accountFinishTime.
	/// </summary>
	public int qah
	{
		get
		{
			return refreshBlockTime - ( int )TWNetwork.UtcCurrentServerTime;
		}
	}

	public int qai
	{
		get
		{
			return leagueStartTime - ( int )TWNetwork.UtcCurrentServerTime;
		}
	}

	public int play_timesec
	{
		get
		{
			return accountFinishTime - ( int )TWNetwork.UtcCurrentServerTime;
		}
	}

	/// <summary>
	/// Returns false when refreshRemainTime &lt;= 0 and qai &lt; 0, when qah &lt; 0, or when qai and play_timesec are both
	/// positive.
	/// </summary>
	public bool cqq()
	{
		if( qag <= 0 )
		{
			if( qai < 0 )
			{
				return false;
			}
		}
		if( qah < 0 )
		{
			return false;
		}
		if( qai > 0 )
		{
			if( play_timesec > 0 )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// crf can only come from the case where qai and play_timesec are both positive, which has already made
	/// cqq() false.
	/// </summary>
	public PLAY_STATE rgd()
	{
		if( this.cqq() )
		{
			if( qai > 0 )
			{
				return PLAY_STATE.crg;
			}
			return PLAY_STATE.crh;
		}
		if( qai > 0 )
		{
			if( play_timesec > 0 )
			{
				return PLAY_STATE.crf;
			}
		}
		return PLAY_STATE.cre;
	}

	public int weekDay
	{
		get
		{
			return ( int )TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek;
		}
	}

	/// <summary>
	/// Saturday removes one hour from the value from Util.GetCurrentDayRemainSec. For example, 7200 s becomes 3600 s,
	/// shown as "01:00:00".
	/// </summary>
	public TimeSpan qal
	{
		get
		{
			TimeSpan result = TimeSpan.FromSeconds( Util.GetCurrentDayRemainSec( TWNetwork.LocalServerTimeWithTimeZone ) );
			if( TWNetwork.LocalServerDateTimeWithTimeZone.DayOfWeek == DayOfWeek.Saturday )
			{
				result = TimeSpan.FromSeconds( result.TotalSeconds - 3600.000000 );
			}
			return result;
		}
	}

	public long remainTime
	{
		get
		{
			return ( long )this.qal.TotalSeconds;
		}
	}

	public string remainTimeString
	{
		get
		{
			TimeSpan qal = this.qal;
			// Only Hours, Minutes and Seconds are formatted, so whole days are dropped; 90000 s
			// shows as "01:00:00".
			m_remainTimeText = string.Format( "{0:00}:{1:00}:{2:00}", qal.Hours, qal.Minutes, qal.Seconds );
			return m_remainTimeText;
		}
	}

	public BossRaidUserInfo myRankInfo
	{
		get
		{
			// Created on first access, so this never returns null.
			if( m_myInfo == null )
			{
				m_myInfo = new BossRaidUserInfo();
			}
			return m_myInfo;
		}
	}

	public bool boolRankReward
	{
		get
		{
			return m_flag;
		}
		set
		{
			m_flag = value;
		}
	}

	public int reward_type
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

	public int reward_amount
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

	public BossRaidItem GetRaidItem( int raidId )
	{
		for( int i = 0; i < m_itemList.Count; i++ )
		{
			BossRaidItem bossRaidItem = m_itemList[i];
			if( bossRaidItem.bossNo == raidId )
			{
				return bossRaidItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Updates the entry for raidId or adds it, which keeps one entry per raid id.
	/// </summary>
	public void UpdateBossInfo( int raidId, int value1, int value2 )
	{
		BossRaidItem bossRaidItem = this.GetRaidItem( raidId );
		if( bossRaidItem == null )
		{
			bossRaidItem = new BossRaidItem();
			m_itemList.Add( bossRaidItem );
		}
		bossRaidItem.bossNo = raidId;
		bossRaidItem.qac = value1;
		bossRaidItem.highScore = value2;
	}

	/// <summary>
	/// Collects matches from friendRankList first, then from topRankList. A user present in both lists appears twice.
	/// </summary>
	public BossRaidUserInfo[] GetBossRaidUserInfoListAll( long userId )
	{
		List< BossRaidUserInfo > list = new List< BossRaidUserInfo >();
		foreach( BossRaidUserInfo userInfo in friendRankList )
		{
			if( userInfo.platformUid == userId )
			{
				list.Add( userInfo );
			}
		}
		foreach( BossRaidUserInfo userInfo in topRankList )
		{
			if( userInfo.platformUid == userId )
			{
				list.Add( userInfo );
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// The boss unit (rsc id) of a raid, from the boss raid table of the game data; 0 when the raid
	/// is not in it.
	/// </summary>
	public int GetBossUnitID( int raidId )
	{
		BossRaidProtocol table = ActiveSkillSys.GetProtocol< BossRaidProtocol >();
		if( table != null && table.__n4bf5122f344554c53bde2ebb != null )
		{
			foreach( BossRaid raid in table.__n4bf5122f344554c53bde2ebb )
			{
				if( raid.__n4bf5122f344554c53bde2ebb == raidId )
				{
					return raid.__ndbc1b4c900ffe48d575b5da5;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// The boss of the raid that can be played today, or 0 when none can.
	/// </summary>
	public int bossID
	{
		get
		{
			foreach( BossRaidItem item in m_itemList )
			{
				if( item.GetState() == BossRaidItem.PlayableState.cpu )
				{
					return item.bossID;
				}
			}
			return 0;
		}
	}
}



/// <summary>
/// Calls the repeat callback every sec seconds and the day-change callback when the server-local
/// DayOfYear changes.
/// </summary>
public sealed class BossRaidTimer : MonoBehaviour
{
	public delegate void Repeat();

	private Repeat repeatcb;
	private Repeat changedaycb;
	private int dayofyear;
	private void Destory()
	{
		this.CancelInvoke( "RepeatCallBack" );
	}
	public void InitTimer( Repeat re, Repeat cd, float sec )
	{
		this.repeatcb = re;
		this.changedaycb = cd;
		base.InvokeRepeating( "RepeatCallBack", 0f, sec );
		this.dayofyear = TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear;
	}
	private void RepeatCallBack()
	{
		if( this.repeatcb != null )
		{
			this.repeatcb();
		}
		// Any difference counts, so the year rollover (for example 365 to 1) also fires the day
		// change.
		if( this.dayofyear != TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear )
		{
			this.dayofyear = TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear;
			if( this.changedaycb != null )
			{
				this.changedaycb();
			}
		}
	}
}
