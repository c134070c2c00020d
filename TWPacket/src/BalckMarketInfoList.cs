using System;
using System.Collections.Generic;

/// <summary>
/// The black-market goods on sale: familiarity is the market level, paidRefreshCount the number of paid
/// refreshes today, nextRefreshTime the server time of the next refresh, goodsCount the number of goods
/// the server announced.
/// </summary>
public class BalckMarketInfoList
{
	// 리셋 비용 (리셋할 때마다 증가)
	public int reset_cost_base = 10;

	public int familiarity;
	public int paidRefreshCount;
	public long nextRefreshTime;
	public int goodsCount;

	private List<BlackMarketItem> itemList = new List<BlackMarketItem>();

	/// <summary>
	/// Clears the goods before a new list is read.
	/// </summary>
	public void Clear()
	{
		itemList.Clear();
	}

	public void Add(ref BlackMarketItem item)
	{
		if (item != null)
			itemList.Add(item);
	}

	/// <summary>
	/// The offer at this index, or null past the end.
	/// </summary>
	public BlackMarketItem GetItem(int index)
	{
		if (index >= 0 && index < itemList.Count)
			return itemList[index];
		return null;
	}

	/// <summary>
	/// Number of goods held.
	/// </summary>
	public int ItemCount()
	{
		return itemList.Count;
	}

	/// <summary>
	/// Every offer of the list is bought.
	/// </summary>
	public bool IsAllBought()
	{
		foreach (BlackMarketItem item in itemList)
		{
			if (!item.isBought)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The list is bought out and the next one comes only at the refresh time.
	/// </summary>
	public bool IsSawNextGoodsList
	{
		get { return itemList.Count > 0 && IsAllBought() && nextRefreshTime > TWNetwork.EstimatedCurrentServerTime; }
	}

	/// <summary>
	/// Crystals for a paid refresh: the base cost once more for each refresh already paid today.
	/// </summary>
	public int reset_cost_amount
	{
		get { return reset_cost_base * (paidRefreshCount + 1); }
	}
}
