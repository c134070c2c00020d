using UnityEngine;

using System.Collections.Generic;

using GarsaTo;

/// <summary>
/// Lazily created singleton holding check-in rewards for a first and a second week, plus the
/// player's check-in state.
/// </summary>
public class TWDailyCheck
{
	public class TWDailyItem
	{
		private TWGoodsType.Type m_goodsType;
		private int m_itemId;
		private int m_quantity;
		private bool m_bIsTimeLimited;

		public TWDailyItem()
		{
			m_goodsType = default(GarsaTo.TWGoodsType.Type);
			m_itemId = 0;
			m_quantity = 0;
			m_bIsTimeLimited = false;
		}

		public TWGoodsType.Type TWGoodsType
		{
			get { return m_goodsType; }
			set { m_goodsType = value; }
		}

		public int TWItemId
		{
			get { return m_itemId; }
			set { m_itemId = value; }
		}

		public int TWItemQuantity
		{
			get { return m_quantity; }
			set { m_quantity = value; }
		}

		public bool TWIsTimeLimited
		{
			get { return m_bIsTimeLimited; }
			set { m_bIsTimeLimited = value; }
		}
	}

	private static TWDailyCheck s_instance = null;
	
	public Dictionary<int, TWDailyItem> m_dicFirstWeekReward	= new Dictionary<int, TWDailyItem>();
	public Dictionary<int, TWDailyItem> m_dicSecondWeekReward	= new Dictionary<int, TWDailyItem>();

	private bool m_bCanCheck;
	
	private int m_totalCheckCount;

	public TWDailyCheck()
	{
	}	

	public static TWDailyCheck TWInstance
	{
		get
		{
			// Created on first access; the constructor is public, so other instances can still be
			// made alongside this one.
			if(s_instance == null)
			{
				s_instance = new TWDailyCheck();
			}
			return s_instance;
		}
	}	

	public int TWTotalCheckCount
	{
		get { return m_totalCheckCount; }
		set { m_totalCheckCount = value; }
	}

	public bool TWCanCheck
	{
		get
		{
			// With zero or fewer total check-ins this always reports false, whatever flag was
			// stored.
			if(TWTotalCheckCount > 0)
			{
				return m_bCanCheck;
			}
			return false;
		}
		set { m_bCanCheck = value; }
	}

	/// <summary>
	/// Resets tables and counters, but the singleton instance itself is kept.
	/// </summary>
	public void TWClearData()
	{
		m_dicFirstWeekReward.Clear();
		m_dicSecondWeekReward.Clear();
		m_totalCheckCount = 0;
		m_bCanCheck = false;
	}
}
