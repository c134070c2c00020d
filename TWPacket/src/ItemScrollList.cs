/*
 * Shows TWElementSO items as a vertical grid of pooled slot objects, ColumnCount per row. The
 * list's Capacity, not its Count, sets how many slots exist, and slots past Count are drawn empty.
 * Edits only set m_needRefresh; Update then rebuilds every row through SetItemList, which first
 * sends old slots and rows back through ClearObjectPool and then builds new ones with MakeSlots
 * and MakeItemSlot. Slot buttons record a tapped item in m_tapItem, and Update hands it to the tap
 * delegate once that item's icon exists. Filter delegates run on each icon as it is built, and
 * optional add-slot buttons open a slot expansion popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class ItemScrollList : MonoBehaviour
{
    /// <summary>
    /// Static, so every ItemScrollList shares it. Row count, slot x positions, SetPosition and the
    /// viewable width all depend on it.
    /// </summary>
    public static int ColumnCount = 4;
    /// <summary>
    /// Slot width and height. A row is ColumnCount slots wide, so 4 columns give 4 × 110 = 440
    /// before padding.
    /// </summary>
    public Vector2 SlotSize = new Vector2(110, 110);

    public Vector2 SlotPadding = new Vector2(10, 10);
    /// <summary>
    /// When true, SetItemList also places add buttons after the last filled or paid slot; tapping
    /// one opens the slot expansion popup.
    /// </summary>
    public bool EnabledAddSlot = false;
    private UIScrollList m_scrollList;
    // 스크롤 리스트
    public UIScrollList scrollList
    {
        get
        {
            return m_scrollList;
        }
    }

    /// <summary>
    /// Called from Update with the icon of the tapped item. While it is null, OnSlotButton ignores
    /// slot taps.
    /// </summary>
    private Action<ItemIcon> m_iconTapDel;
    /// <summary>
    /// Multicast. MakeItemSlot runs the whole chain on every icon it builds, so filters carry over
    /// across rebuilds until Clear drops them.
    /// </summary>
    private Action<ItemIcon> m_iconFilterDel;

    /// <summary>
    /// Pending tap. Update consumes it once the item's icon exists and a tap delegate is set; until
    /// then it stays set and keeps the list scrolled to the item.
    /// </summary>
    private TWElementSO m_tapItem = null;
    /// <summary>
    /// Every list edit sets this, so many edits in one frame cause only one rebuild in Update.
    /// </summary>
    private bool m_needRefresh = false;

    /// <summary>
    /// Capacity is the slot count. Indexes below Count are filled slots, and the rest up to
    /// Capacity are empty slots.
    /// </summary>
    private List<TWElementSO> m_itemList = new List<TWElementSO>();
    /// <summary>
    /// Filled only for non-null items while slots are built, and emptied by ClearObjectPool. Items
    /// added since the last refresh therefore have no entry.
    /// </summary>
    private Dictionary<TWElementSO, ItemIcon> m_iconDic = new Dictionary<TWElementSO, ItemIcon>();
    private List<ItemIcon> m_iconList = new List<ItemIcon>();

    /// <summary>
    /// Slot objects handed out by CreateObjectPool since the last ClearObjectPool, which moves all
    /// of them into m_ObjectPool.
    /// </summary>
    private List<GameObject> m_ObjectList = new List<GameObject>();
    /// <summary>
    /// Free slots, reused before anything new is requested from TWObjectPoolManager. EndObjectPool
    /// gives them back to that manager.
    /// </summary>
    private Stack<GameObject> m_ObjectPool = new Stack<GameObject>();

    // 정렬 타입
    public enum ITEM_SORT_TYPE
    {
        ALL_ID = 1,
        ALL_GRADE,
        ALL_ENHANCE,
        ALL_ENHANCE_EFFECT,
        ALL_ENHANCE_EFFECT_VALUE,
    };
    public ITEM_SORT_TYPE m_sortType = ITEM_SORT_TYPE.ALL_ID;

    /// <summary>
    /// Scroll position saved when an add button opens the expansion popup. -1 means nothing is
    /// saved.
    /// </summary>
    public float PrevScrollPosition = -1.0f;

    public int Count { get { return m_itemList.Count; } }
    public int Capacity
    {
        get { return m_itemList.Capacity; }
        set
        {
            // Changes the slot count for the next rebuild. List rejects a value below Count with
            // ArgumentOutOfRangeException.
            m_itemList.Capacity = value;
            m_needRefresh = true;
        }
    }

    #region Create

    /// <summary>
    /// SetItemList keeps the caller's list object itself, so edits made through this component also
    /// change the caller's list. A list with zero capacity is ignored, and the component keeps its
    /// own empty list.
    /// </summary>
    static public ItemScrollList Create(List<TWElementSO> itemList, Action<ItemIcon> iconTapDel = null, Action<ItemIcon> iconFilterDel = null)
    {
        ItemScrollList itemScrollList = Create(iconTapDel, iconFilterDel);
        itemScrollList.SetItemList(itemList);
        return itemScrollList;
    }

    static public ItemScrollList Create(Action<ItemIcon> tapDel = null, Action<ItemIcon> filterDel = null)
    {
        UnityEngine.Object screenPrefab = Game.contents.Load("Prefabs/ItemScrollList", typeof(GameObject));
        GameObject goItem = (GameObject)GameObject.Instantiate(screenPrefab);
        // On an active instance, AddComponent runs Awake at once. That creates m_scrollList and
        // the sprite managers before the filter call below walks icons and refreshes the list.
        ItemScrollList itemScrollList = goItem.AddComponent<ItemScrollList>();
        itemScrollList.SetIconFilterDelegate(filterDel);
        itemScrollList.SetIconTapDelegate(tapDel);
        itemScrollList.PrevScrollPosition = -1.0f;
        return itemScrollList;
    }

    #endregion
    #region Icon Callback

    public void SetIconTapDelegate(Action<ItemIcon> del)
    {
        m_iconTapDel = del;
    }

    public void AddIconTapDelegate(Action<ItemIcon> del)
    {
        m_iconTapDel += del;
    }

    public void RemoveIconTapDelegate(Action<ItemIcon> del)
    {
        m_iconTapDel -= del;
    }

    /// <summary>
    /// Replaces all filters with del and applies it to the existing icons. A null del just clears
    /// the filters.
    /// </summary>
    public void SetIconFilterDelegate(Action<ItemIcon> del)
    {
        m_iconFilterDel = null;
        AddIconFilterDelegate(del);
    }

    /// <summary>
    /// Removing first keeps del from being registered twice. It is then re-applied to the current
    /// icons.
    /// </summary>
    public void ResetIconFilterDelegate(Action<ItemIcon> del)
    {
        m_iconFilterDel -= del;
        AddIconFilterDelegate(del);
    }

    /// <summary>
    /// Runs only the new delegate on the icons already built. MakeItemSlot applies the whole chain
    /// to icons built later.
    /// </summary>
    public void AddIconFilterDelegate(Action<ItemIcon> del)
    {
        if (del == null)
            return;

        m_iconFilterDel += del;
        CallIconFilterDelegate(del);
    }

    public void CallIconFilterDelegate(Action<ItemIcon> del)
    {
        if (del == null)
            return;

        // Includes inactive children, so icons in hidden rows are filtered too. Every container
        // then rescans its children.
        ItemIcon[] components = GetComponentsInChildren<ItemIcon>(true);
        foreach (ItemIcon component in components)
        {
            del(component);
        }
        UpdateScrollList();
    }

    /// <summary>
    /// Only unregisters. Icons the filter already changed keep those changes until they are
    /// rebuilt.
    /// </summary>
    public void RemoveIconFilterDelegate(Action<ItemIcon> del)
    {
        m_iconFilterDel -= del;
    }

    #endregion
    #region Item Add & Remove & Set

    public void AddItem(TWElementSO item, bool bRefresh = true)
    {
        if (item == null)
            return;

        // Appending to a full list makes List grow its capacity. TrimExcess then cuts it back to
        // Count when Count is below 90% of the new capacity. So 8 items in 8 slots become 9 items
        // in 9 slots instead of a doubled block, while an add into a free slot leaves the slot
        // count unchanged.
        bool needAllocVector = m_itemList.Count == m_itemList.Capacity;
        m_itemList.Add(item);
        if (needAllocVector)
            m_itemList.TrimExcess();

        // This assigns rather than combines, so an add with bRefresh false also cancels a refresh
        // requested earlier in the same frame.
        m_needRefresh = bRefresh;
    }

    public void RemoveItem(TWElementSO item)
    {
        if (item == null)
            return;

        // Later items shift one place left while Capacity stays the same, so after the refresh the
        // last slot shows empty. The refresh is requested even when the item was absent.
        bool success = m_itemList.Remove(item);
        m_needRefresh = true;
    }

    public void RemoveItemAll(Predicate<TWElementSO> match)
    {
        if (match == null)
            return;

        // Every match is removed but the slot count is kept, so the freed slots show empty after
        // the refresh.
        int count = m_itemList.RemoveAll(match);
        m_needRefresh = true;
    }

    #endregion

    #region Item Get

    public TWElementSO GetItemAt(int index)
    {
        // Indexes at or past Count, including those of empty slots, return null.
        if (index >= m_itemList.Count)
            return null;

        return m_itemList[index];
    }

    public int GetIndex(TWElementSO item)
    {
        if (item == null)
            return -1;

        // Returns -1 for null or absent items, otherwise the first position holding the item.
        if (!m_itemList.Contains(item))
            return -1;

        return m_itemList.IndexOf(item);
    }

    #endregion
    #region ItemIcon Get

    public ItemIcon FindItemIcon(TWElementSO item)
    {
        if (item == null)
            return null;

        ItemIcon itemIcon = null;
        // Null until a refresh has built the item's slot, because m_iconDic only holds icons from
        // the last build.
        m_iconDic.TryGetValue(item, out itemIcon);
        return itemIcon;
    }

    public ItemIcon FindItemIconAt(int index)
    {
        TWElementSO item = GetItemAt(index);
        if (item == null)
            return null;

        ItemIcon itemIcon = null;
        m_iconDic.TryGetValue(item, out itemIcon);
        return itemIcon;
    }

    public ItemIcon FindItemIconByItemID(long item_id)
    {
        TWElementSO itemTarget = null;
        // Linear scan for the first item with a matching id. The icon lookup then follows the same
        // rule as FindItemIcon.
        foreach (TWElementSO item in m_itemList)
        {
            if (item.id == item_id)
            {
                itemTarget = item;
                break;
            }
        }

        if (itemTarget == null)
            return null;

        ItemIcon itemIcon = null;
        m_iconDic.TryGetValue(itemTarget, out itemIcon);
        return itemIcon;
    }

    #endregion

    public void TrimExcess()
    {
        // Drops the empty slots. For example, 5 items in 8 slots become 5 slots in (5-1)/4+1 = 2
        // rows after the refresh.
        m_itemList.Capacity = m_itemList.Count;
        m_needRefresh = true;
    }

    public void SetPosition(TWElementSO item)
    {
        if (item == null)
            return;

        // Works out the item's row and its fraction of the rows. With 4 columns, item index 9 and
        // Capacity 16, the row is 2 and maxRow is 4, so the position is 0.5. Max(1, …) avoids a
        // divide by zero when Capacity is below ColumnCount.
        int index = m_itemList.IndexOf(item) / ColumnCount;
        int maxRow = Math.Max(1, m_itemList.Capacity / ColumnCount);
        m_scrollList.ScrollPosition = index / (float)(maxRow);

        UpdateScrollList();
    }

    public void SetViewableAreaVertical(float height)
    {
        // Width matches Awake: ColumnCount × (slot width + horizontal padding), for example 4 ×
        // 120 = 480.
        m_scrollList.viewableArea = new Vector2((SlotSize.x * ColumnCount) + (SlotPadding.x * ColumnCount), height);
        UpdateScrollList();
    }

    public void SortItem(ITEM_SORT_TYPE sortType)
    {
        // Sorts the held list in place, which may be the caller's list given to SetItemList.
        SortItemList(m_itemList, sortType);
        m_needRefresh = true;
    }

    public List<TWElementSO> GetItemList()
    {
        // Returns the held list itself. Editing it directly does not set m_needRefresh, so the
        // view stays stale until another edit.
        return m_itemList;
    }

    public void TapIcon(TWElementSO item)
    {
        if (m_itemList.Contains(item) == false)
            return;

        // Only records the item; Update delivers the tap later. Items not in the list are ignored.
        m_tapItem = item;
    }

    public void TapIconAt(int index)
    {
        if (index < 0 || index >= m_itemList.Count)
            return;

        TapIcon(m_itemList[index]);
    }

    public GameObject CreateRowContainer(string rowName, float width, float height)
    {
        // Rows come from TWObjectPoolManager and go back to it in ClearObjectPool. The fixed item
        // size keeps every row one slot high.
        GameObject go = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/ItemRow");
        UIListItemContainer container = go.GetComponent<UIListItemContainer>();
        go.name = rowName;
        container.staticItemSize = true;
        container.itemSize = new Vector2(width, height);
        return go;
    }

    public void SetItemList(List<TWElementSO> itemList)
    {
        // A null list, or a list with no capacity, is ignored and the current rows stay as they
        // are.
        if (itemList == null || itemList.Capacity <= 0)
            return;

        m_itemList = itemList;
        // Saved here and restored at the end, so a refresh does not jump the view.
        float scrollPos = m_scrollList.ScrollPosition;

        // Everything from the last build goes back to the pools first. Without this, rows would
        // pile up and m_iconDic.Add would throw for items still registered.
        ClearObjectPool();
        m_scrollList.clipContents = bItemClip;

        // Rounds up: Capacity 9 with 4 columns gives 8/4+1 = 3 rows, and the last row holds one
        // slot. Capacity is at least 1 here, so there is always at least one row.
        int countRow = (m_itemList.Capacity - 1) / ColumnCount + 1;
        float width = SlotSize.x * ColumnCount;
        float height = SlotSize.y;
        for (int i = 0; i < countRow; ++i)
        {
            int rowIndex = i;
            GameObject go = CreateRowContainer("row" + rowIndex, width, height);
            UIListItemContainer container = go.GetComponent<UIListItemContainer>();
            MakeSlots(container, rowIndex);

            m_scrollList.AddItem(go);
        }

        if (EnabledAddSlot)
        {
            // If the items fit in the paid slots and the paid count fills whole rows, the add
            // buttons get a full new row.
            // So do items past the paid slots that fill every built row.
            if ((itemList.Count <= UserStat.MyStat.PaidEquipmentSlotCount && (UserStat.MyStat.PaidEquipmentSlotCount % ColumnCount) == 0) ||
                (itemList.Count > UserStat.MyStat.PaidEquipmentSlotCount && itemList.Count / ColumnCount >= countRow))
            {
                GameObject newGo = CreateRowContainer("row" + countRow, width, height);
                UIListItemContainer newContainer = newGo.GetComponent<UIListItemContainer>();

                MakeAddSlots(newContainer);

                m_scrollList.AddItem(newGo);
            }
            else
            {
                // Fills the rest of the row after the last filled or paid slot. For example, with
                // 5 items, 6 paid slots and 4 columns, the first test fails (6 % 4 = 2) and so
                // does the second (5 ≤ 6). length is 6, so row 1 gets add buttons in columns 2 and
                // 3.
                int length = Math.Max(itemList.Count, UserStat.MyStat.PaidEquipmentSlotCount);
                UIListItemContainer container = m_scrollList.GetItem(length / ColumnCount) as UIListItemContainer;
                for (int i = (length % ColumnCount); i < ColumnCount; ++i)
                {
                    float xfactor = i + 0.5f - ColumnCount / 2.0f;
                    float x = SlotSize.x * xfactor + (xfactor * SlotPadding.x);
                    GameObject go = MakeAddItemSlot();
                    // Here add buttons are parented to the row container itself, not to its
                    // SlotsRow child as in MakeSlots.
                    go.transform.parent = container.transform;
                    go.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
                    go.transform.localScale = Vector3.one;
                }
            }
        }

        for (int i = 0; i < m_scrollList.Count; ++i)
        {
            // Activates every row, including any add-button row, before the saved scroll position
            // is restored.
            m_scrollList.GetItem(i).gameObject.SetActive(true);
        }

        m_scrollList.ScrollPosition = scrollPos;
        m_scrollList.UpdateCamera();
    }

    public void Clear(bool bneedRefresh = true)
    {
        // List.Clear keeps Capacity, so the next refresh rebuilds the same number of slots, all of
        // them empty.
        ClearObjectPool();

        m_itemList.Clear();

        m_iconTapDel = null;
        m_iconFilterDel = null;

        m_needRefresh = bneedRefresh;
    }

    public void End()
    {
        // Clear first moves the active slots into m_ObjectPool, so EndObjectPool hands those back
        // to TWObjectPoolManager too. Passing false keeps Update from rebuilding afterwards.
        Clear(false);
        EndObjectPool();
    }

    public void UpdateScrollList()
    {
        // Includes inactive containers, so each row re-reads its children after icons or filters
        // change, and then the scroll list re-renders.
        UIListItemContainer[] components = GetComponentsInChildren<UIListItemContainer>(true);
        foreach (UIListItemContainer component in components)
        {
            component.ScanChildren();
            component.UpdateCamera();
        }
        m_scrollList.UpdateCamera();
    }

    private int layer;
    public SpriteManager sm_slot = null;
    private SpriteManager sm_icon_equip = null;
    private SpriteManager sm_icon_jewel = null;
    private SpriteManager sm_icon_summon = null;
    private Material sm_slot_mt = null;
    private GameObject iconPool;
    public bool bScrollListClip;
    public bool bItemClip;

    /// <summary>
    /// Each icon type draws through one SpriteManager on a named child, with one shared material
    /// per type. Slot backgrounds share sm_slot, and CreateObjectPool registers each new slot with
    /// it. Every manager is created only once.
    /// </summary>
    private void SpriteManagerSetup()
    {
        // icons
        if (sm_icon_equip == null)
        {
            GameObject equipIconObj = base.transform.Find("Icon_Equip").gameObject;
            equipIconObj.layer = layer;
            sm_icon_equip = equipIconObj.AddComponent<SpriteManager>();
            sm_icon_equip.transform.parent = base.gameObject.transform;
            SkinnedMeshRenderer renderer = sm_icon_equip.GetComponent<SkinnedMeshRenderer>();
            Material mat = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.EQUIP_ITEM);
            renderer.sharedMaterial = mat;
        }

        if (sm_icon_jewel == null)
        {
            GameObject equipIconObj = base.transform.Find("Icon_Jewel").gameObject;
            equipIconObj.layer = layer;
            sm_icon_jewel = equipIconObj.AddComponent<SpriteManager>();
            sm_icon_jewel.transform.parent = base.gameObject.transform;
            SkinnedMeshRenderer renderer = sm_icon_jewel.GetComponent<SkinnedMeshRenderer>();
            Material mat = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.JEWEL);
            renderer.sharedMaterial = mat;
        }

        if (sm_icon_summon == null)
        {
            GameObject equipIconObj = base.transform.Find("Icon_Summon").gameObject;
            equipIconObj.layer = layer;
            sm_icon_summon = equipIconObj.AddComponent<SpriteManager>();
            sm_icon_summon.transform.parent = base.gameObject.transform;
            SkinnedMeshRenderer renderer = sm_icon_summon.GetComponent<SkinnedMeshRenderer>();
            Material mat = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.SUMMON);
            renderer.sharedMaterial = mat;
        }
        // slots
        if (sm_slot == null)
        {
            GameObject slotBase = base.transform.Find("Slot").gameObject;
            sm_slot = slotBase.AddComponent<SpriteManager>();
            sm_slot.gameObject.layer = layer;
        }
    }

    void Awake()
    {
        m_scrollList = gameObject.AddComponent<UIScrollList>();

        // Default view is 4 × (110 + 10) = 480 wide and 390 high, scrolling vertically with rows
        // SlotPadding.y apart.
        m_scrollList.viewableArea = new Vector2(SlotSize.x * ColumnCount + SlotPadding.x * ColumnCount, 390.0f);
        m_scrollList.orientation = UIScrollList.ORIENTATION.VERTICAL;
        m_scrollList.itemSpacing = SlotPadding.y;

        // Stored so that every slot, icon manager and add mark created later gets the same layer.
        layer = LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI);
        gameObject.layer = layer;

        SpriteManagerSetup();
        // ClearObjectPool parks idle slots under this child, which is kept on layer 0 instead of
        // the list's layer.
        iconPool = base.transform.Find("Pool").gameObject;
        iconPool.gameObject.layer = 0;
    }

    void Start()
    {
        // Covers TapIcon calls made between Create and the first frame by scrolling to the item.
        if (m_tapItem != null)
        {
            SetPosition(m_tapItem);
        }
    }

    void Update()
    {
        if (m_needRefresh)
        {
            // Cleared before the rebuild, so a request made during it is kept for the next frame.
            m_needRefresh = false;
            SetItemList(m_itemList);
            UpdateScrollList();
        }

        if (m_tapItem != null)
        {
            ItemIcon itemIcon = null;
            if (m_iconDic.TryGetValue(m_tapItem, out itemIcon))
            {
                if (m_iconTapDel != null)
                {
                    // Cleared before the call, so the delegate can call TapIcon again without its
                    // new tap being lost.
                    m_tapItem = null;

                    m_iconTapDel(itemIcon);
                    UpdateScrollList();
                }
            }
            else
            {
                // The item has no icon yet, for example before the first refresh. The list keeps
                // scrolling to it each frame until the icon appears.
                SetPosition(m_tapItem);
            }
        }
    }

    private void MakeSlots(UIListItemContainer con, int rowIndex)
    {
        GameObject row = con.transform.Find("SlotsRow").gameObject;
        for (int i = 0; i < ColumnCount; ++i)
        {
            int itemIndex = rowIndex * ColumnCount + i;
            // Stops at Capacity, so the last row may hold fewer slots. Slots from Count up to
            // Capacity get a null item and show as empty.
            if (itemIndex >= m_itemList.Capacity)
                break;

            // Centres the row on x = 0. With 4 columns, xfactor is -1.5, -0.5, 0.5 and 1.5, and
            // each step is 110 + 10 = 120, giving x = -180, -60, 60 and 180.
            float xfactor = i + 0.5f - ColumnCount / 2.0f;
            float x = SlotSize.x * xfactor + (xfactor * SlotPadding.x);
            TWElementSO item;
            if (itemIndex >= m_itemList.Count)
            {
                item = null;
            }
            else
            {
                item = m_itemList[itemIndex];
            }
            GameObject go = MakeItemSlot(item);
            go.transform.parent = row.transform;
            go.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
            go.transform.localScale = Vector3.one;
        }
        con.ScanChildren();
        con.UpdateCamera();
    }

    private GameObject MakeItemSlot(TWElementSO item)
    {
        GameObject go = CreateObjectPool();
        ItemIcon itemIcon;
        // Picks the icon class by runtime type. Null items and anything that is neither equipment
        // nor jewel get a SummonIcon.
        if (item is TWEquipmentInstance)
        {
            itemIcon = go.transform.Find("Icon").gameObject.AddComponent<EquipmentIcon>();
            itemIcon.SetManagerIcon(sm_icon_equip);
        }
        else if (item is TWJewelInstance)
        {
            itemIcon = go.transform.Find("Icon").gameObject.AddComponent<JewelIcon>();
            itemIcon.SetManagerIcon(sm_icon_jewel);
        }
        else
        {
            itemIcon = go.transform.Find("Icon").gameObject.AddComponent<SummonIcon>();
            itemIcon.SetManagerIcon(sm_icon_summon);
        }

        itemIcon.SetItem(item);
        itemIcon.SetSize(SlotSize.x, SlotSize.y);
        if (m_iconFilterDel != null)
            m_iconFilterDel(itemIcon);

        if (item != null)
        {
            // Dictionary.Add throws on a duplicate key, so each item instance may appear in the
            // list only once.
            m_iconDic.Add(item, itemIcon);
        }

        // Includes the icons of empty slots, so ClearObjectPool releases all of them.
        m_iconList.Add(itemIcon);

        UIListButton uiListBtn = go.GetComponent<UIListButton>();
        uiListBtn.SetInputDelegate(OnSlotButton);
        // Carries the item back to OnSlotButton. Empty slots carry null.
        uiListBtn.Data = item;
        uiListBtn.bLockInput = false;

        return go;
    }

    private void MakeAddSlots(UIListItemContainer con)
    {
        GameObject row = con.transform.Find("SlotsRow").gameObject;
        for (int i = 0; i < ColumnCount; ++i)
        {
            float xfactor = i + 0.5f - ColumnCount / 2.0f;
            float x = SlotSize.x * xfactor + (xfactor * SlotPadding.x);
            GameObject go = MakeAddItemSlot();
            go.transform.parent = row.transform;
            go.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
            go.transform.localScale = Vector3.one;
        }
        con.ScanChildren();
        con.UpdateCamera();
    }

    private GameObject MakeAddItemSlot()
    {
        GameObject go = CreateObjectPool();

        // The add mark sits at z = -1 in front of the slot. It is named AddMark so ClearObjectPool
        // and EndObjectPool can find it and return it to the pool.
        GameObject addBtn = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/UnitSlotAdd");
        addBtn.name = "AddMark";
        addBtn.transform.parent = go.transform;
        addBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        addBtn.layer = layer;
        UIListButton uiListBtn = go.GetComponent<UIListButton>();
        uiListBtn.SetInputDelegate(OnAddSlotButton);
        uiListBtn.bLockInput = false;
        return go;
    }

    private void OnAddSlotExcute()
    {
        // Callback for the expansion popup. It restores the position saved in OnAddSlotButton; a
        // saved 0 is not restored.
        if (PrevScrollPosition > 0)
        {
            scrollList.ScrollPosition = PrevScrollPosition;
            PrevScrollPosition = -1;
        }
    }

    private void OnAddSlotButton(ref POINTER_INFO info)
    {
        if(info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Ignores taps while the hero pub popup is open and has locked its input.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
        {
            HeroPubUIPopupState popupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
            if (popupState.GetLockInput())
                return;
        }

        // Once the paid slot count has reached the maximum, a toast is shown instead of the popup.
        if (UserStat.MyStat.PaidEquipmentSlotCount >= GeneralData.GetGeneralData().max_equip_total_slot)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_SlotIsMax", 0);
            return;
        }

        PrevScrollPosition = scrollList.ScrollPosition;
        // Popup the Slot
        SlotExpandPopupState.OpenState(SlotExpandPopupState.ExpandType.EQUIPMENT, OnAddSlotExcute);
    }

    private void OnSlotButton(ref POINTER_INFO info)
    {
        if(info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Slot taps are dropped when no tap delegate is set, so m_tapItem never gets set for them.
        if (m_iconTapDel != null)
        {
            TapIcon(info.targetObj.Data as TWElementSO);
        }
    }

    // 아이템 정렬
    public static void SortItemList(List<TWElementSO> itemList, ITEM_SORT_TYPE sortType)
    {
        // Every case sorts in place and ends, when its keys tie, with ascending id.
        switch (sortType)
        {
            // Plain ascending id.
            case ITEM_SORT_TYPE.ALL_ID:
                itemList.Sort((TWElementSO item1, TWElementSO item2) =>
                {
                    int compareResult = 0;
                    compareResult = item1.id.CompareTo(item2.id);
                    return compareResult;
                });
                break;
            case ITEM_SORT_TYPE.ALL_GRADE:
                itemList.Sort((TWElementSO item1, TWElementSO item2) =>
                {
                    int compareResult = 0;
                    // Equipment is compared by GradeN and jewels by Grade, higher first.
                    if (item1 is TWEquipmentInstance && item2 is TWEquipmentInstance)
                    {
                        compareResult = (item2 as TWEquipmentInstance).GradeN.CompareTo((item1 as TWEquipmentInstance).GradeN);
                    }
                    else if (item1 is TWJewelInstance && item2 is TWJewelInstance)
                    {
                        compareResult =
                            (item2 as TWJewelInstance).Grade.CompareTo((item1 as TWJewelInstance).Grade);
                    }
                    else if (item1 is TWEquipmentInstance && item2 is TWJewelInstance)
                    {
                        // Equipment goes before jewels. Every other pairing returns 1, including
                        // jewel before equipment, so the id tiebreak never applies to these pairs.
                        compareResult = -1;
                    }
                    else
                    {
                        compareResult = 1;
                    }

                    if (compareResult == 0)
                        compareResult = item1.id.CompareTo(item2.id);

                    return compareResult;
                });
                break;
            case ITEM_SORT_TYPE.ALL_ENHANCE:
                itemList.Sort((TWElementSO item1, TWElementSO item2) =>
                {
                    int compareResult = 0;
                    if (item1 is TWEquipmentInstance && item2 is TWEquipmentInstance)
                    {
                        // Equipment is compared by enhance_level, higher first. If either item
                        // lacks rarity, the result stays 0 and id decides. Jewels are compared by
                        // Grade.
                        if ((item1 as TWEquipmentInstance).rarity != null && (item2 as TWEquipmentInstance).rarity != null)
                            compareResult = (item2 as TWEquipmentInstance).rarity.enhance_level.CompareTo((item1 as TWEquipmentInstance).rarity.enhance_level);
                    }
                    else if (item1 is TWJewelInstance && item2 is TWJewelInstance)
                    {
                        compareResult = (item2 as TWJewelInstance).Grade.CompareTo((item1 as TWJewelInstance).Grade);
                    }
                    else if (item1 is TWEquipmentInstance && item2 is TWJewelInstance)
                    {
                        compareResult = -1;
                    }
                    else
                    {
                        compareResult = 1;
                    }
                    
                    if (compareResult == 0)
                        compareResult = item1.id.CompareTo(item2.id);

                    return compareResult;
                });
                break;
            case ITEM_SORT_TYPE.ALL_ENHANCE_EFFECT:
                itemList.Sort((TWElementSO item1, TWElementSO item2) =>
                {
                    int compareResult = 0;
                    if (item1 is TWEquipmentInstance && item2 is TWEquipmentInstance)
                    {
                        if ((item1 as TWEquipmentInstance).rarity != null && (item2 as TWEquipmentInstance).rarity != null)
                        {
                            // Equipment is compared by rarity_index, lower first.
                            compareResult = (item1 as TWEquipmentInstance).rarity.rarity_index.CompareTo((item2 as TWEquipmentInstance).rarity.rarity_index);
                        }
                    }
                    else if (item1 is TWJewelInstance && item2 is TWJewelInstance)
                    {
                        if ((item1 as TWJewelInstance).jewel_data != null && (item2 as TWJewelInstance).jewel_data != null)
                        {
                            // Sort key is category × 10 + color. Category 2, color 3 gives 23,
                            // which comes before category 3, color 0 (30). Category stays the
                            // major order only while colors are below 10.
                            int item1_Idx = ((item1 as TWJewelInstance).jewel_data.jewel_category * 10) + (item1 as TWJewelInstance).jewel_data.jewel_color;
                            int item2_Idx = ((item2 as TWJewelInstance).jewel_data.jewel_category * 10) + (item2 as TWJewelInstance).jewel_data.jewel_color;

                            compareResult = (item1_Idx).CompareTo(item2_Idx);
                        }
                    }
                    else if (item1 is TWEquipmentInstance && item2 is TWJewelInstance)
                    {
                        compareResult = -1;
                    }
                    else
                    {
                        compareResult = 1;
                    }

                    if (compareResult == 0)
                        compareResult = item1.id.CompareTo(item2.id);

                    return compareResult;
                });
                break;
            case ITEM_SORT_TYPE.ALL_ENHANCE_EFFECT_VALUE:
                itemList.Sort((TWElementSO item1, TWElementSO item2) =>
                {
                    int compareResult = 0;
                    if (item1 is TWEquipmentInstance && item2 is TWEquipmentInstance)
                    {
                        // Equipment: rarity_index ascending, then enhance_level descending, GradeN
                        // descending and effect_value descending. Rarity-based steps are skipped
                        // when either rarity is null.
                        if ((item1 as TWEquipmentInstance).rarity != null && (item2 as TWEquipmentInstance).rarity != null)
                            compareResult = (item1 as TWEquipmentInstance).rarity.rarity_index.CompareTo((item2 as TWEquipmentInstance).rarity.rarity_index);

                        if ((item1 as TWEquipmentInstance).rarity != null && (item2 as TWEquipmentInstance).rarity != null)
                        {
                            if (compareResult == 0)
                                compareResult = (item2 as TWEquipmentInstance).rarity.enhance_level.CompareTo((item1 as TWEquipmentInstance).rarity.enhance_level);
                        }

                        if (compareResult == 0)
                            compareResult = (item2 as TWEquipmentInstance).GradeN.CompareTo((item1 as TWEquipmentInstance).GradeN);

                        if ((item1 as TWEquipmentInstance).rarity != null && (item2 as TWEquipmentInstance).rarity != null)
                        {
                            if (compareResult == 0)
                                compareResult = (item2 as TWEquipmentInstance).rarity.effect_value.CompareTo((item1 as TWEquipmentInstance).rarity.effect_value);
                        }
                    }
                    else if (item1 is TWJewelInstance && item2 is TWJewelInstance)
                    {
                        // Jewels: category ascending, then Grade descending, then color ascending.
                        // Data-based steps are skipped when either jewel_data is null.
                        if ((item1 as TWJewelInstance).jewel_data != null && (item2 as TWJewelInstance).jewel_data != null)
                            compareResult = ((item1 as TWJewelInstance).jewel_data.jewel_category).CompareTo((item2 as TWJewelInstance).jewel_data.jewel_category);

                        if (compareResult == 0)
                            compareResult = (item2 as TWJewelInstance).Grade.CompareTo((item1 as TWJewelInstance).Grade);
                        if ((item1 as TWJewelInstance).jewel_data != null && (item2 as TWJewelInstance).jewel_data != null)
                        {
                            if (compareResult == 0)
                                compareResult = ((item1 as TWJewelInstance).jewel_data.jewel_color).CompareTo((item2 as TWJewelInstance).jewel_data.jewel_color);
                        }
                    }
                    else if (item1 is TWEquipmentInstance && item2 is TWJewelInstance)
                    {
                        compareResult = -1;
                    }
                    else
                    {
                        compareResult = 1;
                    }

                    if (compareResult == 0)
                        compareResult = item1.id.CompareTo(item2.id);

                    return compareResult;
                });
                break;
        }
    }

    #region Object Pooling

    public GameObject CreateObjectPool()
    {
        GameObject go = null;
        // Reuses a local free slot before asking TWObjectPoolManager for a new one.
        if (m_ObjectPool.Count > 0)
        {
            go = m_ObjectPool.Pop();
        }
        else
        {
            go = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/ItemSlot");
        }

        go.layer = layer;

        if (sm_slot != null)
        {
            var spriteRoot = go.GetComponent<SpriteRoot>();
            // Only slots not yet drawn by a manager are registered with sm_slot. Their own
            // MeshRenderer and MeshFilter are then removed because sm_slot draws them. Reused
            // slots skip this step.
            if (!spriteRoot.Managed || spriteRoot.manager == null)
            {
                spriteRoot.manager = sm_slot;
                spriteRoot.Managed = true;
                SpriteMesh_Managed spt = sm_slot.AddSprite(go);
                var meshRenderer = spriteRoot.gameObject.GetComponent<MeshRenderer>();
                var meshFilter = spriteRoot.gameObject.GetComponent<MeshFilter>();
                if (meshRenderer) DestroyImmediate(meshRenderer);
                if (meshFilter) DestroyImmediate(meshFilter);
            }
        }

        // A reused slot still holds its previous icon component, which is destroyed here;
        // MakeItemSlot adds a fresh one. A slot without an Icon child gets one.
        var temp_transform = go.transform.Find("Icon");
        if (temp_transform != null)
        {
            ItemIcon item_Icon = temp_transform.GetComponent<ItemIcon>();
            Destroy(item_Icon);
        }
        else
        {
            temp_transform = new GameObject("Icon") { transform = { parent = go.transform } }.transform;
        }
        temp_transform.localScale = Vector3.one;
        temp_transform.localPosition = Vector3.zero;

        Util.SetTagRecursively(go);

        // Tracked so the next ClearObjectPool moves the slot back into m_ObjectPool.
        m_ObjectList.Add(go);

        return go;
    }

    public void ClearObjectPool()
    {
        // Icons are cleared and released before the slot objects are recycled. Both icon
        // collections are emptied, so FindItemIcon returns null until the next build.
        foreach (ItemIcon itemIcon in m_iconList)
        {
            if (itemIcon == null)
                continue;

            itemIcon.Clear();
            itemIcon.ReleaseObject();
        }
        m_iconList.Clear();
        m_iconDic.Clear();

        foreach (GameObject go in m_ObjectList)
        {
            Util.SetTagRecursively(go);

            // Add marks go back to TWObjectPoolManager, while the slot object stays in the local
            // stack.
            Transform tf = go.transform.Find("AddMark");
            if (tf != null)
            {
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitSlotAdd", tf.gameObject, false);
            }
            go.transform.parent = iconPool.transform;
            go.transform.localPosition = Vector3.zero;

            go.SetActive(true);

            m_ObjectPool.Push(go);
        }
        m_ObjectList.Clear();

        // Runs back to front so the remaining indexes stay valid while rows are removed and
        // returned to the row pool.
        for (int i = m_scrollList.Count - 1; i >= 0; i--)
        {
            UIListItemContainer con = m_scrollList.GetItem(i) as UIListItemContainer;
            m_scrollList.RemoveItem(i, false);
            Util.SetTagRecursively(con.gameObject);
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/ItemRow", con.gameObject, false);
        }

        UpdateScrollList();
        m_scrollList.ClearList(true);
    }

    public void EndObjectPool()
    {
        // Hands every locally pooled slot, and any add mark under it, back to TWObjectPoolManager,
        // then empties the local stack.
        foreach (GameObject go in m_ObjectPool)
        {
            ItemIcon item_icon = go.GetComponent<ItemIcon>();
            if (item_icon)
            {
                item_icon.Clear();
                item_icon.ReleaseObject();
            }

            Util.SetTagRecursively(go);

            Transform tf = go.transform.Find("AddMark");
            if (tf != null)
            {
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitSlotAdd", tf.gameObject, false);
            }
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/ItemSlot", go, false);
        }

        m_ObjectPool.Clear();
    }

    #endregion  // Object Pooling
}
