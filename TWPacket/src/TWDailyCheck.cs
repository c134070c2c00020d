/*
 * Keeps the daily check-in state in one lazily created shared instance: normal and special reward
 * tables keyed by int, the total check-in count and a can-check flag. Clear empties both tables
 * and resets the count and the flag.
 */
using UnityEngine;

using System.Collections.Generic;

using GarsaTo;

public class TWDailyCheck
{
	public class TWDailyItem
	{
		private TWGoodsType.Type m_goodsType;
		private int m_itemId;
		private int m_quantity;
		private bool m_bIsTimeLimited;
		// Set on the reward of the day the player has just checked in, which plays its effect.
		public bool isAttendance;

		public TWDailyItem()
		{
			m_goodsType = default(GarsaTo.TWGoodsType.Type);
			m_itemId = 0;
			m_quantity = 0;
			m_bIsTimeLimited = false;
		}

		public TWGoodsType.Type awardType
		{
			get { return m_goodsType; }
			set { m_goodsType = value; }
		}

		public int goodsID
		{
			get { return m_itemId; }
			set { m_itemId = value; }
		}

		public int goodsCount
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
	
	public Dictionary<int, TWDailyItem> dicNormalList	= new Dictionary<int, TWDailyItem>();
	public Dictionary<int, TWDailyItem> dicSpecialList	= new Dictionary<int, TWDailyItem>();

	private bool m_bCanCheck;
	
	private int m_totalCheckCount;

	// Cleared once the daily bonus popup is pushed for this check-in.
	public bool requestDaily;

	public TWDailyCheck()
	{
	}	

	public static TWDailyCheck Instance
	{
		get
		{
			// Created on the first read; every later read returns that same object.
			if(s_instance == null)
			{
				s_instance = new TWDailyCheck();
			}
			return s_instance;
		}
	}	

	public int attendanceCount
	{
		get { return m_totalCheckCount; }
		set { m_totalCheckCount = value; }
	}

	public bool isReceipt
	{
		get
		{
			// The stored flag counts only once a check-in is recorded: with m_bCanCheck true and
			// attendanceCount 0, this reads false. The setter stores the flag whatever the count.
			if(attendanceCount > 0)
			{
				return m_bCanCheck;
			}
			return false;
		}
		set { m_bCanCheck = value; }
	}

	public void Clear()
	{
		dicNormalList.Clear();
		dicSpecialList.Clear();
		m_totalCheckCount = 0;
		m_bCanCheck = false;
	}
}
