using System;

public class BossRaidUserInfo : Friend, IComparable
{
	private int m_rank;
	private int m_value1;
	private int m_value2;
	private int m_value3;
	public bool crm;
	public int qas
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

	public int qat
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

	public int qau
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

	public int qav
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

	public long qaw
	{
		get
		{
			return gmy;
		}
		set
		{
			gmy = value;
		}
	}

	public string qax
	{
		get
		{
			return gna;
		}
		set
		{
			gna = value;
		}
	}

	public long qay
	{
		get
		{
			return this.gmz.gps;
		}
		set
		{
			this.gmz.gps = value;
		}
	}

	public string qaz
	{
		get
		{
			return this.gmz.gpr;
		}
		set
		{
			this.gmz.gpr = value;
		}
	}

	public int qba
	{
		get
		{
			return gnf;
		}
		set
		{
			gnf = value;
		}
	}

	public int qbb
	{
		get
		{
			return base.qmo;
		}

		set
		{
			gne = value;
		}
	}
	/// <summary>
	/// Sorts by rank qas ascending, and places this before null or objects of other types.
	/// </summary>
	public int CompareTo( object obj )
	{
		BossRaidUserInfo bossRaidUserInfo = obj as BossRaidUserInfo;
		if( bossRaidUserInfo == null )
		{
			return -1;
		}
		if( this.qas > bossRaidUserInfo.qas )
		{
			return 1;
		}
		if( this.qas < bossRaidUserInfo.qas )
		{
			return -1;
		}
		return 0;
	}
}
