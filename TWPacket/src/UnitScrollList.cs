/*
 * Shows a list of unit instances as a vertical grid of icon slots inside a UIScrollList, with
 * ColumnCount slots per row and one slot for each unit of list capacity. Calls that change the
 * list, its order or its capacity only raise m_needRefresh. Update then rebuilds the whole grid
 * through SetUnitList, which first parks every slot in a local pool through ClearObjectPool and
 * then rebuilds rows, icons and the unit-to-icon map. Taps are queued in m_tapUnit and handed to
 * the tap delegate in Update once the unit's icon exists, and presses held long enough can open a
 * unit info popup. Static helpers sort any unit list by a chosen stat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed partial class UnitScrollList : MonoBehaviour
{
    /// <summary>
    /// SetUnitList stores the caller's list by reference, so sorting, clearing or adding here also
    /// changes the caller's list. The grid is sized by Capacity, not Count.
    /// </summary>
    private List<TWUnitInstance> m_unitList = new List<TWUnitInstance>();

    /// <summary>
    /// Filled by MakeUnitSlot for non-null units only and emptied by ClearObjectPool, so it holds
    /// icons only for the rows built by the last rebuild.
    /// </summary>
    private Dictionary<TWUnitInstance, UnitIcon> m_iconDic = new Dictionary<TWUnitInstance, UnitIcon>();
    /// <summary>
    /// Every unit icon built, including empty-slot icons, so ClearObjectPool can clear each one.
    /// </summary>
    private List<UnitIcon> m_iconList = new List<UnitIcon>();

    /// <summary>
    /// Create sets this to -1. OnAddSlotButton writes the current scroll position into the hero pub
    /// list's copy of this field before opening the expand popup.
    /// </summary>
    public float PrevScrollPosition = -1.0f;

    /// <summary>
    /// Awake reads these three values to size the viewable area, and Awake runs inside
    /// AddComponent, so later changes reach the width only through SetViewableAreaVertical.
    /// </summary>
    public Vector2 SlotSize = new Vector2(125, 125);
    public Vector2 SlotPadding = new Vector2(10, 10);
    public int ColumnCount = 5;
    public bool EnabledLongPress = false;

    private UIScrollList m_scrollList;

    /// <summary>
    /// Multicast, built with Set/Add/Remove. Taps are recorded only while it is non-null.
    /// </summary>
    private Action<UnitIcon> m_iconTapDel;
    /// <summary>
    /// Runs on every unit icon as MakeUnitSlot builds it. A newly added filter also runs at once on
    /// the icons that already exist.
    /// </summary>
    private Action<UnitIcon> m_iconFilterDel;

    /// <summary>
    /// A tap waiting for Update to dispatch it. It stays set until an icon for the unit exists and
    /// a tap delegate is present.
    /// </summary>
    private TWUnitInstance m_tapUnit;
    /// <summary>
    /// Long-press state: the pressed unit, whether the press is still live, and the seconds held,
    /// which Update advances.
    /// </summary>
    private TWUnitInstance m_pressUnit;
    private bool m_bPressed = false;
    private float m_pressTimer = 0;

    /// <summary>
    /// Update consumes this once per frame, so several changes in one frame cause a single rebuild.
    /// </summary>
    private bool m_needRefresh = false;

    public UIScrollList scrollList { get { return m_scrollList; } }

    public int Count
    {
        get { return m_unitList.Count; }
    }

    public int Capacity
    {
        get { return m_unitList.Capacity; }
        // Changing capacity changes the number of slots and rows. List<T> throws if the value is
        // below Count.
        set { m_unitList.Capacity = value; m_needRefresh = true; }
    }

    public bool EnabledAddSlot = false;
    public bool bUnitClip = true;

    /// <summary>
    /// Slots in use, which ClearObjectPool walks to park them.
    /// </summary>
    private List<GameObject> m_ObjectList = new List<GameObject>();
    /// <summary>
    /// Parked slots reused by CreateObjectPool before the global pool is asked.
    /// </summary>
    private Stack<GameObject> m_ObjectPool= new Stack<GameObject>();

    private int layer;
    public SpriteManager sm_slot = null;
    /// <summary>
    /// Shared sprite manager using the hero icon material. Only slots holding a unit are given it.
    /// </summary>
    private SpriteManager sm_icon = null;
    private GameObject iconPool = null;

    public static UnitScrollList Create(List<TWUnitInstance> unitList, Action<UnitIcon> iconTapDel = null, Action<UnitIcon> iconFilterDel = null)
    {
        // The list is built at once, because Awake already created m_scrollList during
        // AddComponent.
        UnitScrollList us = Create(iconTapDel, iconFilterDel);
        us.SetUnitList(unitList);
        return us;
    }

    public static UnitScrollList Create(Action<UnitIcon> tapDel = null, Action<UnitIcon> filterDel = null)
    {
        // The prefab must have children named Icon, Slot and Pool, since Awake looks them up.
        GameObject res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/UnitScrollList", typeof(GameObject)));
        UnitScrollList us = res.AddComponent<UnitScrollList>();
        // A null filter is ignored, and the tap delegate may be null, in which case taps are not
        // recorded.
        us.SetIconFilterDelegate(filterDel);
        us.SetIconTapDelegate(tapDel);
        us.PrevScrollPosition = -1;
        return us;
    }

    public void SetIconTapDelegate(Action<UnitIcon> del)
    {
        m_iconTapDel = del;
    }

    public void AddIconTapDelegate(Action<UnitIcon> del)
    {
        m_iconTapDel += del;
    }

    public void RemoveIconTapDelegate(Action<UnitIcon> del)
    {
        m_iconTapDel -= del;
    }

    public void SetIconFilterDelegate(Action<UnitIcon> del)
    {
        // Replaces every earlier filter. Passing null only clears them.
        m_iconFilterDel = null;
        AddIconFilterDelegate(del);
    }

    public void ResetIconFilterDelegate(Action<UnitIcon> del)
    {
        // Removing first keeps a delegate that was present once from being added twice. It then
        // runs again over the current icons.
        m_iconFilterDel -= del;
        AddIconFilterDelegate(del);
    }

    public void AddIconFilterDelegate(Action<UnitIcon> del)
    {
        if (del == null)
            return;

        m_iconFilterDel += del;
        // Icons built earlier never saw this filter, so it is applied to them now.
        CallIconFilterDelegate(del);
    }

    public void CallIconFilterDelegate(Action<UnitIcon> del)
    {
        if (del == null)
            return;

        // Inactive children are included, so slots parked under the Pool child and add-slot icons
        // are also passed to the filter.
        UnitIcon[] icons = GetComponentsInChildren<UnitIcon>(true);
        foreach (var icon in icons)
        {
            del(icon);
        }
        // Rescans every row and refreshes the cameras so changes the filter made to icons are
        // picked up.
        UpdateScrollList();
    }

    public void RemoveIconFilterDelegate(Action<UnitIcon> del)
    {
        m_iconFilterDel -= del;
    }

    public void AddUnit(TWUnitInstance unit, bool bRefresh = true)
    {
        if (unit == null)
            return;

        // When the list is full, Add grows the capacity and TrimExcess shrinks it back. For
        // example, capacity 10 and count 10 become count 11 and capacity 11, which adds exactly
        // one slot.
        bool needTrim = m_unitList.Count == m_unitList.Capacity;

        m_unitList.Add(unit);

        if (needTrim)
            m_unitList.TrimExcess();

        // Passing false also cancels a refresh that earlier calls had requested.
        m_needRefresh = bRefresh;
    }

    public void RemoveUnit(TWUnitInstance unit)
    {
        if (unit == null)
            return;

        // Only the first occurrence is removed. Capacity is unchanged, so the freed position shows
        // as an empty slot after the refresh, and the refresh happens even when the unit was not
        // found.
        var removed = m_unitList.Remove(unit);

        m_needRefresh = true;
    }

    /// <summary>
    /// 조건과 부합하는 모든 유닛을 제거
    /// </summary>
    /// <param name="match"> [조건]bool func(TWUnitInstance) </param>
    public void RemoveUnitAll(Predicate<TWUnitInstance> match)
    {
        if (match == null) return;
        // Capacity is kept here too, so removed units leave empty slots.
        var removedCount = m_unitList.RemoveAll(match);
        m_needRefresh = true;
    }

    public TWUnitInstance GetUnitAt(int index)
    {
        // An index at or past Count, which includes empty capacity slots, gives null.
        if (index >= m_unitList.Count)
            return null;

        return m_unitList[index];
    }

    public int GetIndex(TWUnitInstance unit)
    {
        if (unit == null)
            return -1;

        if (!m_unitList.Contains(unit))
            return -1;

        return m_unitList.IndexOf(unit);
    }

    /// <summary>
    /// Icons exist only after a rebuild, so a unit added since the last Update has no icon until
    /// the next frame.
    /// </summary>
    public UnitIcon FindUnitIcon(TWUnitInstance unit)
    {
        if (unit == null)
            return null;

        UnitIcon icon = null;
        m_iconDic.TryGetValue(unit, out icon);

        return icon;
    }

    public UnitIcon FindUnitIconAt(int index)
    {
        var unit = GetUnitAt(index);
        if (unit == null)
            return null;

        UnitIcon icon = null;
        m_iconDic.TryGetValue(unit, out icon);

        return icon;
    }

    public UnitIcon FindUnitIconByUnitID(long unit_id)
    {
        TWUnitInstance unit = null;

        // Linear scan. The first unit with a matching id wins.
        foreach (var u in m_unitList)
        {
            if (u.id == unit_id)
            {
                unit = u;
                break;
            }
        }

        if (unit == null)
            return null;

        UnitIcon icon = null;
        m_iconDic.TryGetValue(unit, out icon);

        return icon;
    }

    public void TrimExcess()
    {
        // Drops every empty slot. With an empty list, capacity becomes 0 and SetUnitList then
        // skips the rebuild.
        m_unitList.Capacity = m_unitList.Count;
        m_needRefresh = true;
    }

    public void SetPosition(TWUnitInstance unit)
    {
        if (unit == null)
            return;

        // Example: capacity 23 and 5 columns give rowCount 22/5+1 = 5. A unit at index 12 is in
        // row 2, so the scroll position is 0.4. A unit not in the list gives IndexOf -1, which
        // truncates to row 0.
        int rowIndex = m_unitList.IndexOf(unit) / ColumnCount;
        int rowCount = (m_unitList.Capacity - 1) / ColumnCount + 1;
        m_scrollList.ScrollPosition = (float)rowIndex / rowCount;

        UpdateScrollList();
    }

    public void SortUnit()
    {
        // The stored user setting is cast straight to the enum. A value matching no case leaves
        // the order unchanged.
        SortUnit((UNIT_SORT_TYPE)UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList);
    }

    public void SortUnit(UNIT_SORT_TYPE sortType)
    {
        // Sorts in place, so a list shared with the caller is reordered too.
        SortUnitList(m_unitList, sortType);
        m_needRefresh = true;
    }

    /// <summary>
    /// 파견중 정렬
    /// </summary>
    public void SortUnitByExporing()
    {
        SortUnitListByExporing(m_unitList);
        m_needRefresh = true;
    }

    public List<TWUnitInstance> GetUnitList()
    {
        // The live list, not a copy. Changes made through it do not request a refresh.
        return m_unitList;
    }

    public void TapIcon(TWUnitInstance unit)
    {
        // Units not in the list, including null from empty slots, are ignored. Dispatch happens
        // later in Update.
        if (!m_unitList.Contains(unit))
            return;

        m_tapUnit = unit;
    }

    public void TapIconAt(int index)
    {
        if (index < 0 || index >= m_unitList.Count)
            return;

        TapIcon(m_unitList[index]);
    }

    public GameObject CreateRowContainer(string rowName, float width, float height)
    {
        // Rows come from the global pool and go back to it in ClearObjectPool.
        var container = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/UnitRow");
        var listItemContainer = container.GetComponent<UIListItemContainer>();
        container.name = rowName;
        // Each row reports the given width and height as its fixed item size.
        listItemContainer.staticItemSize = true;
        listItemContainer.itemSize = new Vector2(width, height);

        return container;
    }

    public void SetUnitList(List<TWUnitInstance> unitList)
    {
        // A null list or a list with zero capacity is ignored completely: the current rows and
        // m_unitList stay as they were.
        if (unitList == null || unitList.Capacity == 0)
            return;

        m_unitList = unitList;

        // Saved before the teardown and restored at the end, so a rebuild keeps the view where it
        // was.
        float prevPos = m_scrollList.ScrollPosition;

        // Must run before the rows are built, because it also empties m_iconDic, and MakeUnitSlot
        // adds to that map.
        ClearObjectPool();

        m_scrollList.clipContents = bUnitClip;

        // Example: capacity 12 and 5 columns give 11/5+1 = 3 rows. MakeSlots stops at capacity, so
        // the last row gets 2 slots.
        int rowCount = (m_unitList.Capacity - 1) / ColumnCount + 1;

        // The row width is the slots alone. Padding only spreads the slot positions inside the
        // row.
        float sx = SlotSize.x * ColumnCount;
        float sy = SlotSize.y;

        for (int i = 0; i < rowCount; ++i)
        {
            int rowIndex = i;

            var container = CreateRowContainer("row" + rowIndex.ToString(), sx, sy);
            var uiConatainer = container.GetComponent<UIListItemContainer>();

            MakeSlots(uiConatainer, rowIndex);

            m_scrollList.AddItem(container);
        }


        if (EnabledAddSlot)
        {
            // When the paid slots fill whole rows and no unit sits beyond them, or the units beyond
            // them fill every built row exactly, a separate row of add tiles is appended. Otherwise
            // the rest of the last partial row is filled with add tiles.
            if ((unitList.Count <= UserStat.MyStat.PaidSlotCount && UserStat.MyStat.PaidSlotCount % ColumnCount == 0) ||
                (unitList.Count > UserStat.MyStat.PaidSlotCount && unitList.Count % ColumnCount == 0 && unitList.Count / ColumnCount >= rowCount))
            {
                var container = CreateRowContainer("row" + rowCount, sx, sy);
                var uiConatainer = container.GetComponent<UIListItemContainer>();

                MakeAddSlots(uiConatainer);

                m_scrollList.AddItem(container);
            }
            else
            {
                // Example: 8 units, 12 paid slots and 5 columns reach this branch because 12%5 is
                // 2. Then totalSlotSize is 12, the target row is 2, and add tiles go into columns
                // 2 to 4 of that row.
                var totalSlotSize = (unitList.Count > UserStat.MyStat.PaidSlotCount) ? unitList.Count : UserStat.MyStat.PaidSlotCount;
                var containerIndex = totalSlotSize / ColumnCount;

                var uiContainer = m_scrollList.GetItem(containerIndex) as UIListItemContainer;

                // These tiles are parented straight to the row container, while MakeAddSlots uses
                // its SlotsRow child.
                for (int i = totalSlotSize % ColumnCount; i < ColumnCount; ++i)
                {
                    var x = (i + 0.5f - ColumnCount / 2.0f);
                    float horz = SlotSize.x * x + x * SlotPadding.x;
                    var slot = MakeAddUnitSlot();
                    slot.transform.parent = uiContainer.transform;
                    slot.transform.localPosition = new Vector3(horz, 0, 0);
                    slot.transform.localScale = Vector3.one;
                }
            }
        }

        // Restores the position saved before ClearObjectPool.
        m_scrollList.ScrollPosition = prevPos;

        m_scrollList.UpdateCamera();
    }

    public void Clear(bool bneedRefresh = true)
    {
        // Parks all slots before the list is emptied. Because the list may be the caller's, the
        // caller's list is emptied too.
        ClearObjectPool();
        m_unitList.Clear();
        // The delegates are dropped, so a reused list must set its tap and filter delegates again.
        m_iconTapDel = null;
        m_iconFilterDel = null;
        m_bPressed = false;
        m_pressUnit = null;
        m_pressTimer = 0;
        // List.Clear keeps the capacity, so a refresh after this shows that many empty slots.
        m_needRefresh = bneedRefresh;
    }

    public void End()
    {
        // Clear comes first because it moves the in-use slots into m_ObjectPool, which lets
        // EndObjectPool hand back every slot.
        Clear(false);
        EndObjectPool();
    }

    public void UpdateScrollList()
    {
        // Inactive rows are included, so hidden rows are rescanned as well.
        var uiContainers = GetComponentsInChildren<UIListItemContainer>(true);

        foreach (var container in uiContainers)
        {
            container.ScanChildren();
            container.UpdateCamera();
        }
        m_scrollList.UpdateCamera();
    }

    private void Awake()
    {
        // Runs inside AddComponent in Create, before Create sets any delegate. The default
        // viewable width is 5*125 + 5*10 = 675.
        m_scrollList = gameObject.AddComponent<UIScrollList>();
        m_scrollList.viewableArea = new Vector2(SlotSize.x * ColumnCount + SlotPadding.x * ColumnCount, 530);
        m_scrollList.orientation = UIScrollList.ORIENTATION.VERTICAL;
        m_scrollList.itemSpacing = SlotPadding.y;
        layer = LayerMask.NameToLayer(WTLayerMaskDef.Popup.ModelessUI);
        gameObject.layer = layer;

        var icon = transform.Find("Icon").gameObject;
        icon.layer = layer;
        // Every icon that shows a unit is drawn through this manager with the hero icon material.
        sm_icon = icon.AddComponent<SpriteManager>();
        sm_icon.transform.parent = gameObject.transform;
        var sr = sm_icon.GetComponent<SkinnedMeshRenderer>();
        var icon_mat = TPOIconCreater.GetMaterial(TPOIconCreater.TPO_TYPE.HERO);
        sr.sharedMaterial = icon_mat;

        // Slot backgrounds are registered with this manager in CreateObjectPool.
        sm_slot = transform.Find("Slot").gameObject.AddComponent<SpriteManager>();

        sm_slot.gameObject.layer = layer;

        iconPool = transform.Find("Pool").gameObject;
        // The Pool child, where parked slots wait, uses layer 0 rather than the list's layer.
        iconPool.gameObject.layer = 0;
    }


    private void Start()
    {
        // A tap queued between Create and the first frame scrolls the list to that unit.
        if (m_tapUnit != null)
        {
            SetPosition(m_tapUnit);
        }
    }

    private void Update()
    {
        if (m_needRefresh)
        {
            // Cleared before the rebuild, so a request raised during the rebuild is kept for the
            // next frame.
            m_needRefresh = false;
            SetUnitList(m_unitList);
            UpdateScrollList();
        }

        if (m_tapUnit != null)
        {
            UnitIcon tappedIcon = null;
            // If a delegate is missing, the tap stays queued and is retried each frame.
            if (m_iconDic.TryGetValue(m_tapUnit, out tappedIcon))
            {
                if (m_iconTapDel != null)
                {
                    // Cleared before the call, so a delegate that queues a new tap is not
                    // overwritten.
                    m_tapUnit = null;
                    m_iconTapDel(tappedIcon);

                    UpdateScrollList();
                }
            }
            else
            {
                // The unit has no icon yet, so the list scrolls to it every frame until one
                // exists.
                SetPosition(m_tapUnit);
            }
        }

        if (m_bPressed)
        {
            m_pressTimer += Time.deltaTime;
            // After 0.8 seconds a press on a unit ends the long press, so the popup opens at most
            // once per press. A press on an empty slot keeps counting until it is released.
            if (m_pressTimer > 0.8f)
            {
                if (m_pressUnit != null)
                {
                    m_bPressed = false;
                    if (EnabledLongPress)
                        UnitInfoPopupState.ShowDisplay(m_pressUnit, PopupState.PopupPosition.Center);
                }
            }
        }
    }

    public void SetViewableAreaVertical(float height)
    {
        // Same width formula as Awake, with only the height replaced.
        m_scrollList.viewableArea = new Vector2(SlotSize.x * ColumnCount + SlotPadding.x * ColumnCount, height);
        UpdateScrollList();
    }

    private void MakeSlots(UIListItemContainer con, int rowIndex)
    {
        GameObject slotsRow = con.transform.Find("SlotsRow").gameObject;

        for (int i = 0; i < ColumnCount; ++i)
        {
            // Example: row 2 with 5 columns covers unit indices 10 to 14.
            var indexOfAllUnit = rowIndex * ColumnCount + i;

            // Stops at capacity, so the last row can hold fewer than ColumnCount slots.
            if (indexOfAllUnit >= m_unitList.Capacity)
                break;

            // Centers the columns. With 5 columns x runs from -2 to 2, and with a 125 slot and 10
            // padding each step is 135, so slots sit at -270 to 270.
            var x = (i + 0.5f - ColumnCount / 2.0f);
            float horz = SlotSize.x * x + x * SlotPadding.x;


            // Positions between Count and Capacity get a null unit, which gives an empty slot.
            var unit = indexOfAllUnit < m_unitList.Count ? m_unitList[indexOfAllUnit] : null;

            var slot = MakeUnitSlot(unit);
            slot.transform.parent = slotsRow.transform;
            slot.transform.localPosition = new Vector3(horz, 0, 0);
            slot.transform.localScale = Vector3.one;

            // Without clipping, the slot's sprites are un-hidden explicitly.
            if (!bUnitClip)
                SpritesHide(slot, false);
        }

        con.ScanChildren();
        con.UpdateCamera();
    }

    private GameObject MakeUnitSlot(TWUnitInstance unit)
    {
        var slot = CreateObjectPool();
        var icon = slot.transform.GetComponentInChildren<UnitIcon>();
        // Empty slots get no icon manager, so only unit icons are drawn through sm_icon.
        if (unit != null)
            icon.SetManagerIcon(sm_icon);
        else
            icon.SetManagerIcon(null);
        icon.SetUnit(unit);
        icon.SetSize(SlotSize.x, SlotSize.y);

        // Runs after SetUnit and SetSize, so the filter sees the finished icon.
        if (m_iconFilterDel != null)
            m_iconFilterDel(icon);

        // Dictionary.Add throws when the same unit appears twice in the list.
        if (unit != null)
            m_iconDic.Add(unit, icon);

        m_iconList.Add(icon);

        var button = slot.GetComponent<UIListButton>();
        button.SetInputDelegate(OnSlotButton);
        // OnSlotButton reads the unit back from Data. Empty slots carry null.
        button.Data = unit;
        button.inputExclusive = false;
        BoxCollider c = button.collider as BoxCollider;
        // The collider is sized to the button each time, since pooled slots are reused.
        c.size = new Vector3(button.width, button.height, 0);
        c.center = Vector3.zero;

        return slot;
    }

    private void SpritesHide(GameObject spriteObj, bool onoff)
    {
        SpriteRoot[] spr = spriteObj.GetComponentsInChildren<SpriteRoot>();

        foreach (var s in spr)
        {
            s.Hide(onoff);
        }
    }

    private void MakeAddSlots(UIListItemContainer con)
    {
        GameObject slotsRow = con.transform.Find("SlotsRow").gameObject;

        for (int i = 0; i < ColumnCount; ++i)
        {
            var x = (i + 0.5f - ColumnCount / 2.0f);
            float horz = SlotSize.x * x + x * SlotPadding.x;

            var slot = MakeAddUnitSlot();
            slot.transform.parent = slotsRow.transform;
            slot.transform.localPosition = new Vector3(horz, 0, 0);
            slot.transform.localScale = Vector3.one;

            if (!bUnitClip)
            {
                SpritesHide(slot, false);
            }
        }

        con.ScanChildren();
        con.UpdateCamera();
    }

    private GameObject MakeAddUnitSlot()
    {
        // An ordinary pooled slot with an AddMark child. ClearObjectPool and EndObjectPool find
        // that child by this exact name to return it.
        var slot = CreateObjectPool();
        var mark = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/UnitSlotAdd");
        mark.name = "AddMark";
        mark.transform.parent = slot.transform;
        // Placed one unit toward the camera so it draws above the slot.
        mark.transform.localPosition = new Vector3(0, 0, -1f);
        mark.layer = layer;

        var icon = slot.transform.GetComponentInChildren<UnitIcon>();
        icon.SetManagerIcon(null);
        icon.SetUnit(null);

        var button = slot.GetComponent<UIListButton>();
        button.SetInputDelegate(OnAddSlotButton);
        button.inputExclusive = false;
        BoxCollider c = (BoxCollider)button.collider;
        c.size = new Vector3(button.width, button.height, 0);
        c.center = Vector3.zero;

        return slot;
    }

    private void OnAddSlotExcute()
    {
        // Runs as the callback of the slot-expand popup, and only while the hero pub sub-state is
        // stacked.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
        {
            HeroPubUIPopupState UIPopopState =
                Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;

            UIPopopState.prevScroll();
        }
    }

    private void OnAddSlotButton(ref POINTER_INFO info)
    {
        // Only taps open the expand flow. Presses and drags on add tiles are ignored.
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (TutorialManager.IsTutorialPlaying)
        {
            if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting)
            {
                // During PartySetting tutorial steps 6 and 9, add tiles do nothing.
                if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 6 || TutorialManager.CurrentTutorialProcess.CurProcessNum == 9)
                {
                    return;
                }
            }
        }

        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
        {
            var heroPub = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;

            // Ignored while the hero pub is showing one of its popup frames.
            if (heroPub.isPopupFrame() || heroPub.isPopupJewelConfirmFrame())
                return;

            heroPub.heroScrollList.PrevScrollPosition = this.scrollList.ScrollPosition;
        }

        // Once paid slots reach the configured maximum, a toast is shown instead of the popup.
        if (UserStat.MyStat.PaidSlotCount >= GeneralData.GetGeneralData().max_hero_total_slot)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_SlotIsMax");
        }
        else
        {
            SlotExpandPopupState.OpenState(SlotExpandPopupState.ExpandType.UNIT, () => { OnAddSlotExcute(); });
        }
    }

    private void OnSlotButton(ref POINTER_INFO info)
    {
        if (info.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Taps are recorded only while a tap delegate exists, and any tap also ends a pending
            // long press.
            if (m_iconTapDel != null)
                TapIcon(info.targetObj.Data as TWUnitInstance);

            m_bPressed = false;
            m_pressUnit = null;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            m_bPressed = true;
            m_pressUnit = info.targetObj.Data as TWUnitInstance;
            // Each press restarts the timer that Update checks.
            m_pressTimer = 0;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
                 info.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
                 info.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
        {
            m_bPressed = false;
            m_pressUnit = null;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            // Squared lengths are compared, so no square root is needed. Moving past the scroll
            // list's drag threshold cancels the long press, so scrolling does not open the popup.
            if (Vector3.SqrMagnitude(info.current_pos - info.start_pos) > m_scrollList.dragThreshold * m_scrollList.dragThreshold)
            {
                m_bPressed = false;
                m_pressUnit = null;
            }
        }
    }

    public static void SortUnitListByExporing(List<TWUnitInstance> unitList)
    {
        // Splits the list into units that are exploring and units that are not, keeping their
        // current relative order.
        var exploringList = new List<TWUnitInstance>();
        var normalList = new List<TWUnitInstance>();

        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].IsExploring())
            {
                exploringList.Add(unitList[i]);
                continue;
            }

            normalList.Add(unitList[i]);
        }

        // The list is refilled in place. Its capacity is kept, so the slot count does not change.
        unitList.Clear();

        SortUnitList(exploringList);
        SortUnitList(normalList);

        // Non-exploring units come first and exploring units last, each group ordered by the
        // user's current sort type.
        for (int i = 0; i < normalList.Count; i++)
        {
            unitList.Add(normalList[i]);
        }

        for (int i = 0; i < exploringList.Count; i++)
        {
            unitList.Add(exploringList[i]);
        }

        normalList.Clear();
        exploringList.Clear();
    }

    public static void SortUnitList(List<TWUnitInstance> unitList)
    {
        SortUnitList(unitList, (UNIT_SORT_TYPE)UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList);
    }

    public enum UNIT_SORT_TYPE
    {
        CP = 1,
        HP = 2,
        ATTACK = 3,
        DEFENSE = 4,
        CODE = 5,
        BATTLE = 6,
        RARE = 7,
        VENGEANCE = 8
    }

    /// <summary>
    /// Higher combat power first, ties broken on ascending id, as in the other sort orders.
    /// </summary>
    private static int CompareByCP(TWUnitInstance unit1, TWUnitInstance unit2)
    {
        int result = unit2.BaseCP().CompareTo(unit1.BaseCP());
        if (result == 0) result = unit1.id.CompareTo(unit2.id);

        return result;
    }

    public static void SortUnitList(List<TWUnitInstance> unitList, UNIT_SORT_TYPE sortType)
    {
        // List.Sort is not stable, so most orders fall back to ascending id to fix ties between
        // equal stats.
        switch (sortType)
        {
            case UNIT_SORT_TYPE.HP:
                unitList.Sort((unit1, unit2) =>
                {
                    int result;

                    // Descending BaseHP, then ascending id.
                    result = unit2.BaseHP().CompareTo(unit1.BaseHP());
                    if (result == 0) result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.ATTACK:
                unitList.Sort((unit1, unit2) =>
                {
                    int result;

                    result = unit2.BaseATK().CompareTo(unit1.BaseATK());
                    if (result == 0) result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.DEFENSE:
                unitList.Sort((unit1, unit2) =>
                {
                    int result;

                    result = unit2.BaseDEF().CompareTo(unit1.BaseDEF());
                    if (result == 0) result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.CODE:
                unitList.Sort((unit1, unit2) =>
                {
                    // Ascending id only.
                    var result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.BATTLE:
                unitList.Sort((unit1, unit2) =>
                {
                    int result;

                    // bool.CompareTo ranks false before true, so units that are not exploring come
                    // first, then higher CP, then lower id.
                    result = unit1.IsExploring().CompareTo(unit2.IsExploring());
                    if (result == 0)
                        result = unit2.BaseCP().CompareTo(unit1.BaseCP());
                    if (result == 0)
                        result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.CP:
                unitList.Sort(CompareByCP);
                break;

            case UNIT_SORT_TYPE.RARE:
                unitList.Sort((unit1, unit2) =>
                {
                    int result;

                    // Descending BaseRACE, then ascending id.
                    result = unit2.BaseRACE().CompareTo(unit1.BaseRACE());
                    if (result == 0) result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;

            case UNIT_SORT_TYPE.VENGEANCE:
                unitList.Sort((unit1, unit2) =>
                {
                    // Descending readyLevel. Then descending maxVengeanceTime seconds, but only
                    // when both units have one. Then ascending rsc_id, and finally ascending id.
                    int result = unit2.readyLevel.CompareTo(unit1.readyLevel);

                    if (unit1.maxVengeanceTime != null && unit2.maxVengeanceTime != null && result == 0)
                        result = unit2.maxVengeanceTime.seconds.CompareTo(unit1.maxVengeanceTime.seconds);
                    if (result == 0) result = unit1.rsc_id.CompareTo(unit2.rsc_id);
                    if (result == 0) result = unit1.id.CompareTo(unit2.id);

                    return result;
                });
                break;
        }
    }

    public GameObject CreateObjectPool()
    {
        GameObject res = null;

        // A parked local slot is reused first. Only when none is left is a new one taken from the
        // global pool.
        if (m_ObjectPool.Count > 0)
        {
            res = m_ObjectPool.Pop();
        }

        else
        {
            res = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/UnitSlot");
        }

        res.layer = layer;

        if (sm_slot != null)
        {
            SpriteRoot spr = res.GetComponent<SpriteRoot>();

            // A slot is registered with sm_slot once. Its own MeshRenderer and MeshFilter are then
            // destroyed, so the shared manager draws it. EndObjectPool clears Managed so
            // registration happens again on reuse.
            if (!spr.Managed || spr.manager == null)
            {
                spr.manager = sm_slot;
                spr.Managed = true;
                SpriteMesh_Managed sp = sm_slot.AddSprite(res);
                MeshRenderer mr = spr.gameObject.GetComponent<MeshRenderer>();
                MeshFilter mf = spr.gameObject.GetComponent<MeshFilter>();
                if (mr)
                    DestroyImmediate(mr);
                if (mf)
                    DestroyImmediate(mf);
            }
        }

        Util.SetGameObjectToSpriteLayer(res);
        // Tracked so ClearObjectPool can park it.
        m_ObjectList.Add(res);
        return res;
    }

    public void ClearObjectPool()
    {
        Transform addMark;

        // Clears every icon built, including empty ones, then forgets the unit-to-icon map.
        foreach (var icon in m_iconList)
        {
            icon.Clear();
        }
        m_iconList.Clear();
        m_iconDic.Clear();

        foreach (var obj in m_ObjectList)
        {
            Util.SetGameObjectToSpriteLayer(obj);
            // Returns the add mark, so a reused slot comes back as a plain unit slot.
            addMark = obj.transform.Find("AddMark");
            if(addMark != null)
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitSlotAdd", addMark.gameObject, false);
            // Parked under the Pool child, still active, for CreateObjectPool to pop.
            obj.transform.parent = iconPool.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);
            m_ObjectPool.Push(obj);
        }
        m_ObjectList.Clear();

        // Walks backward so removing an item does not shift the indices still to be visited.
        for (int i = m_scrollList.Count - 1; i >= 0; --i)
        {
            var container = m_scrollList.GetItem(i) as UIListItemContainer;
            m_scrollList.RemoveItem(i, false);
            Util.SetGameObjectToSpriteLayer(container.gameObject);
            // Rows go back to the global pool that CreateRowContainer takes them from.
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitRow", container.gameObject, false);
        }

        UpdateScrollList();

        m_scrollList.ClearList(true);
    }

    public void EndObjectPool()
    {
        Transform addMark;
        // Only parked slots are handled, which is why End calls Clear first to park the slots in
        // use.
        foreach (var obj in m_ObjectPool)
        {
            var sd = obj.GetComponent<UnitIcon>();
            if (sd)
            {
                sd.Clear();
                // Releases the icon's resources and detaches it from sm_icon before the slot
                // leaves this list.
                sd.ReleaseObject();
                sd.SetManagerIcon(null);
            }
            Util.SetGameObjectToSpriteLayer(obj);
            addMark = obj.transform.Find("AddMark");
            if (addMark != null)
                TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitSlotAdd", addMark.gameObject, false);
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/UnitSlot", obj, true);

            if (sm_slot)
            {
                SpriteRoot spr = obj.GetComponent<SpriteRoot>();
                // Unregistered from the slot manager and marked unmanaged, so a later owner
                // registers it again.
                sm_slot.RemoveSprite(spr);
                spr.Managed = false;
            }
        }

        m_ObjectPool.Clear();
    }
}
