/*
 * Keeps the point market's current offers as an ordered list of PointMarketItem, along with a
 * count per category and three refresh deadlines held as server times. AddItem fills the list and
 * the category tallies together, and Free destroys each item's Unity objects and empties both, so
 * the two agree only while items enter through AddItem. Lookups go by position, by each item's
 * ListIndex, or by position among the items of one category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GarsaTo;

public class PointMarketInfoList
{
    /// <summary>
    /// Each of these is read as a deadline: the stored value minus
    /// TWNetwork.EstimatedCurrentServerTime is the time left, as IsTimeToRefresh and
    /// PointMarketTimer compute it.
    /// </summary>
    private long _lastRefreshTimeDaily = 0;
    private long _lastRefreshTimeWeekly = 0;
    private long _lastRefreshTimeMonthly = 0;
    int _freeSaleCount = 0;
    /// <summary>
    /// Slot i counts items whose CategoryIndex is i+1, so only categories 1 to 4 are tallied; for
    /// example, an item with CategoryIndex 3 raises slot 2.
    /// </summary>
    private int[] _itemCountPerCategory = new int[4]; 
    /// <summary>
    /// Items taken in through AddItem since the last Free; the list screen shows the goods only
    /// while this agrees with GetItemCount().
    /// </summary>
    public int _count = 0;
    private List<PointMarketItem> _itemList = new List<PointMarketItem>();

	public PointMarketInfoList()
	{
	}

    public void Free()
    {
        // Each item's Unity objects are destroyed before the list is cleared, because after Clear
        // the references to them are gone.
        foreach (PointMarketItem item in _itemList)
        {
            item.Destory();
        }

        for (int _i = 0; _i < 4; ++_i )
            _itemCountPerCategory[_i] = 0;

        _itemList.Clear();
        _count = 0;
    }

    public int GetItemCount()
    {
        return _itemList.Count;
    }

    public int GetItemCountInCategory(int _categoryIndex)
    {
        // Indices outside 1 to 4 have no slot and report 0, even when items with such a category
        // are in the list.
        if (_categoryIndex > 0 && _categoryIndex < 5)
        {
            return _itemCountPerCategory[_categoryIndex - 1];
        }
        else
            return 0;
    }

    public void AddItem(ref PointMarketItem _point)
    {
        // A null item is ignored. An item whose category is outside 1 to 4 still joins the list
        // and _count, but it adds to no category tally.
        if (_point != null)
        {
            if (_point.CategoryIndex > 0 && _point.CategoryIndex < 5)
            {
                _itemCountPerCategory[_point.CategoryIndex - 1]++;
            }
            _itemList.Add(_point);
            _count++;
        }
    }

    public PointMarketItem GetItemAt(int _itemIndex)
    {

        // An index at or past the end gives null rather than throwing.
        if (_itemList.Count > _itemIndex)
        {
            return _itemList[_itemIndex];
        }

        return null;
    }

    public PointMarketItem GetItemByListIndex(int _listIndex)
    {
        // This is a linear search on the item's ListIndex, and the first match wins if two items
        // share a value.
        foreach (PointMarketItem _item in _itemList)
        {
            if(_item.ListIndex == _listIndex)
            {
                return _item;
            }
        }

        return null;
    }

    public PointMarketItem GetItemFromCategoryAt(int _itemIndex, PointMarketUIItemList.Category _category)
    {
        int _currentIndex = 0;
        // _currentIndex advances only on items of the asked category. With categories [1, 2, 1],
        // asking for index 1 of the category whose value is 1 returns the third item.
        foreach (PointMarketItem _item in _itemList)
        {
            if ( _item.CategoryIndex == (int)_category)
            {
                if (_itemIndex == _currentIndex)
                    return _item;

                _currentIndex++;
            }
        }
        return null;
    }

    public long LastRefreshTimeDaily
    {
        get
        {
            return _lastRefreshTimeDaily;
        }
        set
        {
            _lastRefreshTimeDaily = value;
        }
    }   
    public long LastRefreshTimeWeekly
    {
        get
        {
            return _lastRefreshTimeWeekly;
        }
        set
        {
            _lastRefreshTimeWeekly = value;
        }
    }
    public long LastRefreshTimeMonthly
    {
        get
        {
            return _lastRefreshTimeMonthly;
        }
        set
        {
            _lastRefreshTimeMonthly = value;
        }
    }

    public bool IsTimeToRefresh
    {
        get
        {
            // Any deadline at or before the estimated server time makes this true, and the first
            // one reached ends the check.
            if ((_lastRefreshTimeDaily - TWNetwork.EstimatedCurrentServerTime) <= 0)
            {
                return true;
            }
            if ((_lastRefreshTimeWeekly - TWNetwork.EstimatedCurrentServerTime) <= 0)
            {
                return true;
            }
            if ((_lastRefreshTimeMonthly - TWNetwork.EstimatedCurrentServerTime) <= 0)
            {
                return true;
            }

            return false;
        }
    }

    public int FreeSaleCount
    {
        get
        {
            return _freeSaleCount;
        }
        set
        {
            _freeSaleCount= value;
        }
    }

    public bool IsNewSection()
    {
        // An empty list gives false. Otherwise newCount reaches the item count only when every
        // item is flagged, so the result is true exactly when at least one item has IsNewSect
        // false.
        if (_itemList.Count > 0)
        {
            int newCount = 0;
            foreach(PointMarketItem _item in _itemList)
            {
                if( _item.IsNewSect == true)
                    newCount++;
            }

            if( newCount >= _itemList.Count)
                return false;
            else
                return true;
        }
        return false;
    }

    /// <summary>
    /// The list was read and is bought out: the next goods come only at a refresh.
    /// </summary>
    public bool IsSawNextGoodsList;

    /// <summary>
    /// Every offer of the list is bought out.
    /// </summary>
    public bool IsAllSoldOut()
    {
        // An empty list counts as not sold out, so a list that has not been filled never reads as
        // bought out.
        if (_itemList.Count == 0)
            return false;
        foreach (PointMarketItem _item in _itemList)
        {
            if (!_item.soldOut)
                return false;
        }
        return true;
    }
}
