/*
 * Keeps the store-house entries in a list and answers lookups by index, by ID and by type plus ID.
 * Add drops nulls, and Destroy calls each entry's Destroy before clearing the list. Sort orders
 * fragment entries so that those the user can already afford to summon come first, comparing held
 * fragment counts from UserStat against each entry's cost. StoreHouseItem is the plain data holder
 * for one entry.
 */
using System.Collections.Generic;
using GarsaTo;

public class StoreHouseInfoList {
    #region Variables
    private List<StoreHouseItem> mItemInfoList = new List<StoreHouseItem>();
    #endregion

    public StoreHouseInfoList() {}
    public void Destroy() {
        foreach(StoreHouseItem itemInfo in mItemInfoList) {
            itemInfo.Destroy();
        }
        mItemInfoList.Clear();
    }

    public int GetCount() {
        return mItemInfoList.Count;
    }

    /// <summary>
    /// Null entries are ignored; duplicate IDs are not checked and are all kept.
    /// </summary>
    public void Add(ref StoreHouseItem itemInfo) {
        if(itemInfo != null)
            mItemInfoList.Add(itemInfo);
    }
    public void Sort() {
        mItemInfoList.Sort(StoreHouseInfoList.CompareItemInfo);
    }
    /// <summary>
    /// True if any Fragment entry with this ID has a held fragment count at or above its cost, e.g.
    /// 30 held against a cost of 30.
    /// </summary>
    public bool IsUnitFragmentSummon(int unitID) {
        foreach(StoreHouseItem itemInfo in mItemInfoList) {
            if(itemInfo.type == TWGoodsType.Type.Fragment) {
                if(itemInfo.itemID == unitID) {
                    if(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, unitID) >= itemInfo.cost) {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns null when the index is at or past Count, e.g. index 3 with three entries.
    /// </summary>
    public StoreHouseItem Get(int index) {
        if(mItemInfoList.Count <= index)
            return null;

        return mItemInfoList[index];
    }
    /// <summary>
    /// True when no entry of any type has this ID.
    /// </summary>
    public bool IsEmptyInfo(int itemID) {
        foreach(StoreHouseItem itemInfo in mItemInfoList) {
            if(itemInfo.itemID == itemID) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// First entry matching both type and ID, or null if none matches.
    /// </summary>
    public StoreHouseItem Get(TWGoodsType.Type type, int itemID) {
        foreach(StoreHouseItem itemInfo in mItemInfoList) {
            if(itemInfo.type == type) {
                if(itemInfo.itemID == itemID) {
                    return itemInfo;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Orders two Fragment entries only; any pair involving another type compares as 0. Affordable
    /// entries come first, then higher cost, then more fragments held. Example: left holds 5 of
    /// cost 10 and right holds 12 of cost 10, so right is affordable and left is not, giving 1 and
    /// putting right first. If both are affordable with costs 10 and 20, the cost-20 entry sorts
    /// first.
    /// </summary>
    private static int CompareItemInfo(StoreHouseItem left, StoreHouseItem right) {
        int retValue = 0;

        if(left.type == TWGoodsType.Type.Fragment && right.type == TWGoodsType.Type.Fragment) {
            // Breakable block, so once the affordability check decides the order, the opposite
            // check is skipped.
            do {
                if(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, left.itemID) >= left.cost) {
                    if(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, right.itemID) < right.cost) {
                        retValue = -1;
                        break;
                    }
                }

                if(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, left.itemID) < left.cost) {
                    if(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, right.itemID) >= right.cost) {
                        retValue = 1;
                        break;
                    }
                }

            } while(false);

            if(retValue == 0) {
                retValue = right.cost.CompareTo(left.cost);
            }

            if(retValue == 0) {
                retValue = UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, right.itemID).CompareTo(UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, left.itemID));
            }
        }

        return retValue;
    }
}
/// <summary>
/// Data for one store-house entry: ID, goods type, cost and the fragment and unit data, all set
/// through the properties.
/// </summary>
public class StoreHouseItem {
    private int m_iUUID;
    private TWGoodsType.Type m_goodsType;
    private int m_itemID;
    private int m_cost;
    private UnitFragment m_fragment;
    private Unit m_unitinfo;

    public StoreHouseItem() {}
    /// <summary>
    /// Resets every field except m_unitinfo.
    /// </summary>
    public void Init() {
        m_iUUID         = 0;
        m_goodsType     = TWGoodsType.Type.None;
        m_cost     = 0;
        m_itemID        = 0;
        m_fragment      = null;
    }
    public void Destroy() {}

    public int UUID {
        get { return m_iUUID; }
        set { m_iUUID = value; }
    }
    public TWGoodsType.Type type {
        get { return m_goodsType; }
        set { m_goodsType = value; }
    }
    public int cost {
        get { return m_cost; }
        set { m_cost = value; }
    }
    public int itemID {
        get { return m_itemID; }
        set { m_itemID = value; }
    }
    public UnitFragment fragmentInfo {
        get { return m_fragment; }
        set { m_fragment = value; }
    }
    public Unit unitinfo {
        get { return this.m_unitinfo; }
        set { m_unitinfo = value; }
    }
}
