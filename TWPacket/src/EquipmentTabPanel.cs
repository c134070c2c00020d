/*
 * Lets the player manage the selected unit's worn gear through three worn slots (main equipment
 * and two accessories), a scrolling list of unmounted equipment and jewels, two detail popups, an
 * awakened-skill view, and modes for bulk selling and for picking a jewel for a socket. The
 * `state` mode and two selections, the worn slot (selectedEquipmentIdx/selectedEquipment) and the
 * list pick (selectedItem), drive it: handlers change them and then call update(), which redraws
 * everything from them. init must run first, because it resolves every child object by path and
 * creates the lists the other members use. Mount and unmount requests go out through TWNetwork,
 * and the follow-up work is installed as the hero pub UI sub-state's returnHandler, which resets
 * the mode and rebuilds the list. MountItem also records which awakened skills were active, so
 * that skills which become active afterwards can be announced as timed toasts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class EquipmentTabPanel : AbstractTabPanel
{
    /// <summary>
    /// Toggle-state name that MountItem's close work passes to awakenSkillButton.SetToggleState
    /// before it reopens the awakened-skill view.
    /// </summary>
    private readonly string ON_STATE = "On";

    private readonly string OFF_STATE = "Off";

    /// <summary>
    /// Current mode. update(), the item filter and most handlers branch on it, and every mode other
    /// than DEFAULT blocks the parent's sub-tab buttons.
    /// </summary>
    public EquipmentTabState state;

    private ItemScrollList itemScrollList;

    /// <summary>
    /// Indexed 0 main equipment, 1 accessoryA, 2 accessoryB, as in update's switch. A placeholder
    /// is shown only while its slot has no item.
    /// </summary>
    private GameObject[] equipmentEmptyIcons = new GameObject[3];

    /// <summary>
    /// Same indexing as equipmentEmptyIcons. Each icon is also stored as its slot button's Data in
    /// init.
    /// </summary>
    private ItemIcon[] equipmentIcons = new ItemIcon[3];

    /// <summary>
    /// Sort order that UpdateItemList applies each time it rebuilds the list.
    /// </summary>
    private ItemScrollList.ITEM_SORT_TYPE m_sortType = ItemScrollList.ITEM_SORT_TYPE.ALL_ID;

    /// <summary>
    /// Items checked in SELL mode. OnItemSlot toggles entries, OnSellButton passes the list to the
    /// treat popup, and open and OnMultipleSellButton clear it.
    /// </summary>
    private List<TWElementSO> sellList;

    /// <summary>
    /// -1 means no worn slot is selected. Otherwise it is 0 to 2 and indexes equipmentIcons.
    /// </summary>
    private int selectedEquipmentIdx = -1;

    private TWEquipmentInstance selectedEquipment;

    /// <summary>
    /// Fallback equipment for the socket helpers and for jewel mounting when selectedEquipment is
    /// null. open, OnModeCancelButton and MountItem's close work reset it to null.
    /// </summary>
    public TWEquipmentInstance tempSelectedEquipment;

    /// <summary>
    /// Filter for the jewel list in JEWEL_SOCKET_SELECT. A FREE socket accepts any jewel that is
    /// not FREE-shaped; any other shape needs an exact match.
    /// </summary>
    public GarsaTo.Jewel.JEWEL_SHAPE selectedSocketShape;

    /// <summary>
    /// Set by MountItem before it builds its request callbacks, so the packets carry the equipment
    /// id chosen at that moment.
    /// </summary>
    private long selectedEquipmentID;

    /// <summary>
    /// The list selection, which may be equipment or a jewel. In SELL mode it is the last icon
    /// tapped, whether that tap added or removed it.
    /// </summary>
    private TWElementSO selectedItem;

    public ItemMiniPopup equipedMiniPopup;

    public ItemMiniPopup itemMiniPopup;

    private GameObject awakenSkillInfoObj;

    /// <summary>
    /// One active flag per awakened skill, recorded at the end of MountItem and compared by
    /// isChangedAwakenSkill.
    /// </summary>
    private List<bool> prevAwakenSkillState = new List<bool>();

    /// <summary>
    /// Pairs of toast title and skill icon. isChangedAwakenSkill fills the queue, and each
    /// ContinuousToastPopup coroutine dequeues one entry.
    /// </summary>
    private Queue<NordaZa.Tuple<string, SkillIcon>> changedAwakenSkill = new Queue<NordaZa.Tuple<string, SkillIcon>>();

    /// <summary>
    /// Per awakened-skill row (0 to 2), four pairs of empty-socket icon and jewel icon, found under
    /// 06Popup/jewels0N in init.
    /// </summary>
    private List<NordaZa.Tuple<ItemIcon, ItemIcon>>[] jewelItemIcons;

    private SkillIcon[] skillIcon;

    private GameObject awakenSkillSubInfoObj;

    private GameObject sellModeObj;

    private GameObject jewelModeObj;

    private UIStateToggleBtn awakenSkillButton;

    private SpriteText awakenSkillButtonText;

    private UIButton jewelManageButton;

    private GameObject locked_txt;

    /// <summary>
    /// Awakened-skill button text colour while the view is shown. 204/255 is about 0.8 per channel.
    /// </summary>
    private Color buttonTextOnColor = new Color(204f / 255f, 174f / 255f, 146f / 255f);

    /// <summary>
    /// Text colour used when the awakened-skill view is hidden.
    /// </summary>
    private Color buttonTextOffColor = new Color(150f / 255f, 110f / 255f, 70f / 255f);

    /// <summary>
    /// Per-slot lock overlays, shown while the unit cannot wear equipment.
    /// </summary>
    private GameObject[] locked_equipments = new GameObject[3];

    /// <summary>
    /// DEFAULT is plain browsing and SELL adds check marks for bulk selling. JEWEL_SOCKET_SELECT
    /// limits the list to jewels that fit selectedSocketShape. DEFAULT_JEWEL leaves itemMiniPopup
    /// untouched in update and clears selectedItem when cancelled.
    /// </summary>
    public enum EquipmentTabState
    {
        DEFAULT = 0,
        SELL = 1,
        JEWEL_SOCKET_SELECT = 2,
        DEFAULT_JEWEL = 3
    }

    /// <summary>
    /// Both properties cast parentTabPanel to HeroManageTabPanel. A parent of any other type throws
    /// InvalidCastException.
    /// </summary>
    private UnitScrollList UnitList => ((HeroManageTabPanel)parentTabPanel).UnitList;

    public TWUnitInstance SelectedUnit => ((HeroManageTabPanel)parentTabPanel).SelectedUnit;

    public ItemScrollList GetItemList()
    {
        return itemScrollList;
    }

    /// <summary>
    /// Wires up child objects through fixed hierarchy paths. Renaming any of them makes Find return
    /// null, and the chained call then throws.
    /// </summary>
    public override void init(AbstractTabPanel parent)
    {
        base.init(parent);
        awakenSkillInfoObj = base.transform.Find("06Popup").gameObject;
        skillIcon = new SkillIcon[3];
        jewelItemIcons = new List<NordaZa.Tuple<ItemIcon, ItemIcon>>[3];
        // Builds three awakened-skill rows, each with a tappable skill icon and four socket icon
        // pairs.
        for (int k = 0; k < 3; k++)
        {
            skillIcon[k] = base.transform.Find("06Popup/jewels0" + (k + 1) + "/SkillIcon").GetComponent<SkillIcon>();
            skillIcon[k].GetComponent<UIButton>().SetInputDelegate(OnAwakenedSkillButton);
            jewelItemIcons[k] = new List<NordaZa.Tuple<ItemIcon, ItemIcon>>();
            for (int j = 0; j < 4; j++)
            {
                ItemIcon item = base.transform.Find("06Popup/jewels0" + (k + 1) + "/empty_jewel" + (j + 1)).GetComponent<ItemIcon>();
                ItemIcon jewelIcon = base.transform.Find("06Popup/jewels0" + (k + 1) + "/jewel" + (j + 1)).GetComponent<ItemIcon>();
                jewelItemIcons[k].Add(new NordaZa.Tuple<ItemIcon, ItemIcon>(item, jewelIcon));
            }
        }
        awakenSkillSubInfoObj = base.transform.Find("06Popup/SkillInfoBox").gameObject;
        // The slot buttons are named "1" to "3". OnEquipedButton parses that name back into a slot
        // index.
        for (int i = 0; i < 3; i++)
        {
            equipmentEmptyIcons[i] = base.transform.Find("01Equipment/" + (i + 1) + "/Equip0" + (i + 1)).gameObject;
            UIButton component = base.transform.Find("01Equipment/" + (i + 1)).GetComponent<UIButton>();
            component.Data = (equipmentIcons[i] = component.transform.Find("EquipIcon").GetComponent<ItemIcon>());
            component.SetInputDelegate(OnEquipedButton);
            locked_equipments[i] = component.transform.Find("Locked").gameObject;
        }
        awakenSkillButton = base.transform.Find("00Title/Button").GetComponent<UIStateToggleBtn>();
        awakenSkillButton.SetInputDelegate(OnShowAwakenedSkillButton);
        awakenSkillButtonText = base.transform.Find("00Title/Button/Text").GetComponent<SpriteText>();
        Util.SetLocalizeText(awakenSkillButtonText, "EquipmentTabPanel_ShowAwakenSkill");
        jewelManageButton = base.transform.Find("02Title/Button").GetComponent<UIButton>();
        // This button is labelled Common_Sell in SetUIText, and a tap switches to bulk SELL mode.
        jewelManageButton.SetInputDelegate(OnMultipleSellButton);
        // Created without callbacks. UpdateItemList installs the tap and filter delegates after
        // each fill.
        itemScrollList = ItemScrollList.Create((Action<ItemIcon>)null, (Action<ItemIcon>)null);
        ((Component)itemScrollList).transform.parent = base.transform.Find("03ItemList");
        itemScrollList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
        ((Component)itemScrollList).transform.localPosition = new Vector3(0f, 0f, -10f);
        itemScrollList.bItemClip = false;
        // Frame over the list whose ItemList_lock_on/off clips animate the locked state. It also
        // carries the empty-list tip.
        locked_txt = base.transform.Find("03ItemList").Find("Image_Frame").gameObject;
        equipedMiniPopup = base.transform.Find("04Popup").GetComponent<ItemMiniPopup>();
        itemMiniPopup = base.transform.Find("05Popup").GetComponent<ItemMiniPopup>();
        sellModeObj = base.transform.Find("07BT_Sell").gameObject;
        UIButton component2 = base.transform.Find("07BT_Sell/Button_Sell").GetComponent<UIButton>();
        component2.SetInputDelegate(OnSellButton);
        component2 = base.transform.Find("07BT_Sell/Button_Cancel").GetComponent<UIButton>();
        component2.SetInputDelegate(OnModeCancelButton);
        // sellList is created here, so open or update before init would fail on it.
        sellList = new List<TWElementSO>();
        jewelModeObj = base.transform.Find("08BT_JewelSelect").gameObject;
        component2 = base.transform.Find("08BT_JewelSelect/Button_Cancel").GetComponent<UIButton>();
        component2.SetInputDelegate(OnModeCancelButton);
        component2 = base.transform.Find("08BT_JewelSelect/Button_Select").GetComponent<UIButton>();
        component2.SetInputDelegate(OnJewelEquipButton);
    }

    /// <summary>
    /// Shows the panel in its default mode with nothing selected: the mode bars are put away and the
    /// item list is built again, as after a sale.
    /// </summary>
    public override void open()
    {
        base.open();
        state = EquipmentTabState.DEFAULT;
        tempSelectedEquipment = null;
        sellList.Clear();
        DeselectEquipedItem();
        DeselectItemList();
        sellModeObj.SetActive(false);
        jewelModeObj.SetActive(false);
        // The list is rebuilt while state is already DEFAULT, so it holds the full unfiltered
        // inventory before update redraws the rest.
        UpdateItemList();
        update();
    }

    /// <summary>
    /// Localizes the fixed labels. The item count label is written separately by UpdateItemList.
    /// </summary>
    public override void SetUIText()
    {
        Util.SetLocalize(base.transform, "02Title/01Text", "Common_ItemList", new object[0]);
        Util.SetLocalize(base.transform, "00Title/01Text", "Common_WearableEquipment", new object[0]);
        Util.SetLocalize(base.transform, "02Title/Button/Text", "Common_Sell", new object[0]);
        Util.SetLocalize(base.transform, "03ItemList/Image_Frame/Text_Tip", "Common_EmptyList", new object[0]);
        Util.SetLocalize(base.transform, "07BT_Sell/Button_Sell/Text", "Common_DoingSell", new object[0]);
        Util.SetLocalize(base.transform, "07BT_Sell/Button_Cancel/Text", "Common_Cancel", new object[0]);
        Util.SetLocalize(base.transform, "08BT_JewelSelect/Button_Select/Text", "Common_Equip", new object[0]);
        Util.SetLocalize(base.transform, "08BT_JewelSelect/Button_Cancel/Text", "Common_Cancel", new object[0]);
        Util.SetLocalize(base.transform, "05Popup/jewelry_Info/text_Legend_exp", "EquipmentTabPanel_NeedLegendJewelEquip", new object[0]);
    }

    /// <summary>
    /// Redraws the whole panel from state, the selections and the selected unit. Handlers call it
    /// after every change rather than patching the UI themselves.
    /// </summary>
    public override void update()
    {
        HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        heroPubUIPopupState.ActivateCameraPosFocusExitButton();
        // With no unit, nothing below runs. Mode bars, popups and dimming keep whatever they
        // showed before.
        if (SelectedUnit == null)
        {
            return;
        }
        // During the tutorial the lock text stays hidden and the list is not toggled. Only the
        // slot overlays follow whether the unit can wear equipment.
        if (TutorialManager.IsTutorialPlaying)
        {
            locked_txt.SetActive(false);
            if (SelectedUnit.IsEquipableEquipment())
            {
                for (int j = 0; j < 3; j++)
                {
                    if (locked_equipments[j].activeSelf)
                    {
                        locked_equipments[j].SetActive(false);
                    }
                }
            }
            else
            {
                for (int k = 0; k < 3; k++)
                {
                    if (!locked_equipments[k].activeSelf)
                    {
                        locked_equipments[k].SetActive(true);
                    }
                }
            }
        }
        else if (!SelectedUnit.IsEquipableEquipment() && state != EquipmentTabState.JEWEL_SOCKET_SELECT)
        {
            // The unit cannot wear equipment, and jewel selection is not active. Overlays go on,
            // the lock-on clip plays, and the list is hidden.
            for (int i = 0; i < 3; i++)
            {
                if (!locked_equipments[i].activeSelf)
                {
                    locked_equipments[i].SetActive(true);
                }
            }
            // Compares the current clip name so that each clip starts only when the lock state
            // changes, not on every update.
            if (locked_txt.animation.clip.name.CompareTo("ItemList_lock_on") != 0)
            {
                locked_txt.animation.clip = locked_txt.animation.GetClip("ItemList_lock_on");
                locked_txt.animation.Play();
            }
            ((Component)itemScrollList).gameObject.SetActive(false);
        }
        else
        {
            // Equipment is allowed, or a jewel is being picked. Overlays go off, and the list
            // comes back.
            for (int num3 = 0; num3 < 3; num3++)
            {
                if (locked_equipments[num3].activeSelf)
                {
                    locked_equipments[num3].SetActive(false);
                }
            }
            // After switching to the lock-off clip, the list returns 0.3 s later. The delegate
            // checks the condition again because the unit or mode may have changed during the
            // wait, and then rebuilds the list. If the clip was already lock-off, the list is
            // shown at once.
            if (locked_txt.animation.clip.name.CompareTo("ItemList_lock_off") != 0)
            {
                locked_txt.animation.clip = locked_txt.animation.GetClip("ItemList_lock_off");
                locked_txt.animation.Play();
                GameUI.Instance.DelayedAction(delegate
                {
                    if (SelectedUnit.IsEquipableEquipment() || state == EquipmentTabState.JEWEL_SOCKET_SELECT)
                    {
                        ((Component)itemScrollList).gameObject.SetActive(true);
                        UpdateItemList();
                    }
                }, 0.3f);
            }
            else
            {
                ((Component)itemScrollList).gameObject.SetActive(true);
            }
        }
        // Refreshes the three worn icons at 135x135. Clear runs before SetItem, so an empty slot
        // is blanked.
        for (int num4 = 0; num4 < 3; num4++)
        {
            TWEquipmentInstance tWEquipmentInstance = null;
            switch (num4)
            {
                case 0:
                    tWEquipmentInstance = SelectedUnit.equipment;
                    break;
                case 1:
                    tWEquipmentInstance = SelectedUnit.accessoryA;
                    break;
                case 2:
                    tWEquipmentInstance = SelectedUnit.accessoryB;
                    break;
            }
            equipmentIcons[num4].Clear();
            equipmentIcons[num4].SetItem(tWEquipmentInstance);
            equipmentIcons[num4].SetSize(135f, 135f);
            equipmentEmptyIcons[num4].SetActive(tWEquipmentInstance == null && true);
        }
        // In DEFAULT, the selected worn slot is marked, enlarged to 145x145, and shown in
        // equipedMiniPopup. With no selection, that popup is hidden.
        if (state == EquipmentTabState.DEFAULT)
        {
            if (selectedEquipmentIdx == -1)
            {
                equipedMiniPopup.HidePopup();
            }
            else
            {
                equipmentIcons[selectedEquipmentIdx].MarkSelect(true);
                equipmentIcons[selectedEquipmentIdx].SetSize(145f, 145f);
                selectedEquipment = (equipmentIcons[selectedEquipmentIdx].GetItem() as TWEquipmentInstance);
                // Installs an empty tap handler on the unit list while the worn item popup is set
                // up.
                UnitList.SetIconTapDelegate(delegate
                {
                });
                equipedMiniPopup.ShowPopup(this, selectedEquipment, delegate
                {
                    // Closing the worn item popup in any mode other than DEFAULT first cancels
                    // that mode. It uses a synthetic tap because OnModeCancelButton ignores every
                    // other event.
                    if (state != 0)
                    {
                        POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);
                        OnModeCancelButton(ref ptr);
                    }
                    DeselectEquipedItem();
                    update();
                });
            }
        }
        // Runs the base filter again over the icons, so selection, check and new marks match the
        // current state.
        itemScrollList.ResetIconFilterDelegate(ItemListBaseFilter);
        // In DEFAULT_JEWEL the item popup is left as it is, because SelectEquiptedJewel manages it
        // in that flow.
        if (state != EquipmentTabState.DEFAULT_JEWEL)
        {
            if (selectedItem == null)
            {
                itemMiniPopup.HidePopup();
            }
            else
            {
                itemMiniPopup.ShowPopup(this, selectedItem, delegate
                {
                    // Closing the item popup while in DEFAULT_JEWEL also drops back to DEFAULT.
                    if (state == EquipmentTabState.DEFAULT_JEWEL)
                    {
                        selectedItem = null;
                        state = EquipmentTabState.DEFAULT;
                    }
                    DeselectItemList();
                    update();
                });
            }
        }
        // The awakened-skill view is refreshed only while it is visible.
        if (awakenSkillInfoObj.activeSelf)
        {
            RefreshAwakenSkillInfo();
        }
        sellModeObj.SetActive(state == EquipmentTabState.SELL);
        jewelModeObj.SetActive(state == EquipmentTabState.JEWEL_SOCKET_SELECT);
        // The undim object is active whenever a worn slot or list item is selected, or a mode
        // other than DEFAULT is on. For example, SELL with nothing selected gives true, and
        // DEFAULT with nothing selected gives false.
        HeroPubUIPopupState obj2 = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        GameObject undimObj = obj2.UndimObj;
        bool result;
        if (selectedEquipmentIdx == -1 && !(selectedItem != null))
        {
            result = state != EquipmentTabState.DEFAULT;
        }
        else
        {
            result = true;
        }
        undimObj.SetActive(result);
        ((HeroManageTabPanel)parentTabPanel).subTabButtonBlockObj.SetActive(state != EquipmentTabState.DEFAULT);
    }

    /// <summary>
    /// Refreshes only the popups that are currently shown. PowerupItem's return handler uses it to
    /// refresh open popups after a power-up.
    /// </summary>
    public void UpdatePopups()
    {
        if (((Component)equipedMiniPopup).gameObject.activeSelf)
        {
            equipedMiniPopup.UpdateUI();
        }
        if (((Component)itemMiniPopup).gameObject.activeSelf)
        {
            itemMiniPopup.UpdateUI();
        }
    }

    /// <summary>
    /// Rebuilds the list from the game's equipment and jewel dictionaries, leaving out mounted
    /// items.
    /// </summary>
    public void UpdateItemList()
    {
        itemScrollList.Clear(false);
        List<TWElementSO> list = new List<TWElementSO>();
        if (state == EquipmentTabState.JEWEL_SOCKET_SELECT)
        {
            foreach (TWJewelInstance value in Game.jewelInstanceDic.Values)
            {
                if (!value.IsMounted)
                {
                    // A FREE socket takes any unmounted jewel except FREE-shaped ones. Other
                    // sockets take only jewels of the same shape.
                    if (selectedSocketShape == GarsaTo.Jewel.JEWEL_SHAPE.FREE)
                    {
                        if (value.shape != GarsaTo.Jewel.JEWEL_SHAPE.FREE)
                        {
                            list.Add(value);
                        }
                    }
                    else if (value.shape == selectedSocketShape)
                    {
                        list.Add(value);
                    }
                }
            }
        }
        else
        {
            // Outside jewel selection, unmounted equipment is added first and then jewels.
            // SortItemList decides the final order.
            foreach (TWEquipmentInstance current in Game.equipmentInstanceDic.Values)
            {
                if (!current.IsMounted)
                {
                    list.Add(current);
                }
            }
            foreach (TWJewelInstance value2 in Game.jewelInstanceDic.Values)
            {
                if (!value2.IsMounted)
                {
                    list.Add(value2);
                }
            }
        }
        // Count label such as "(12/30)" for 12 listed items and 30 paid slots. In socket mode it
        // counts only the matching jewels.
        Util.SetLocalize(base.transform, "02Title/01Text_Num", $"({list.Count}/{UserStat.MyStat.PaidEquipmentSlotCount})");
        itemScrollList.EnabledAddSlot = true;
        ItemScrollList.SortItemList(list, m_sortType);
        // Capacity can only be raised to the slot count when Count does not exceed it, because a
        // Capacity below Count throws ArgumentOutOfRangeException. With more items than slots, the
        // list is passed as is and the scroll list's TrimExcess is called afterwards.
        if (list.Count <= UserStat.MyStat.PaidEquipmentSlotCount)
        {
            list.Capacity = UserStat.MyStat.PaidEquipmentSlotCount;
            itemScrollList.SetItemList(list);
        }
        else
        {
            itemScrollList.SetItemList(list);
            itemScrollList.TrimExcess();
        }
        // Delegates are set after the items, so every new icon gets the tap handler and the base
        // filter.
        itemScrollList.SetIconTapDelegate(OnItemSlot);
        itemScrollList.SetIconFilterDelegate(ItemListBaseFilter);
    }

    /// <summary>
    /// Scans from the end and removes the last jewel with the given shape from the caller's list,
    /// then returns it. For [A shape X, B shape Y, C shape X] and shape X, it returns C and leaves
    /// [A, B]. Returns null when no jewel matches.
    /// </summary>
    private TWJewelInstance GetJewelByShapeFromConditionJewelList(List<TWJewelInstance> jewelList, GarsaTo.Jewel.JEWEL_SHAPE shape)
    {
        for (int num = jewelList.Count - 1; num >= 0; num--)
        {
            TWJewelInstance tWJewelInstance = jewelList[num];
            if (tWJewelInstance.shape == shape)
            {
                jewelList.Remove(tWJewelInstance);
                return tWJewelInstance;
            }
        }
        return null;
    }

    public void OnEquipedButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Worn slots react only in DEFAULT mode.
        if (state != EquipmentTabState.DEFAULT)
        {
            return;
        }
        UIButton button = ptr.targetObj as UIButton;
        // Button "2" gives index 1, which is accessoryA. Tapping the selected slot again deselects
        // it. Tapping an empty slot returns without sound or redraw.
        int num = int.Parse(button.name) - 1;
        if (selectedEquipmentIdx == num)
        {
            DeselectEquipedItem();
        }
        else
        {
            TWEquipmentInstance tWEquipmentInstance = equipmentIcons[num].GetItem() as TWEquipmentInstance;
            if (tWEquipmentInstance == null)
            {
                return;
            }
            selectedEquipmentIdx = num;
            selectedEquipment = tWEquipmentInstance;
        }
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
        update();
    }

    private void OnShowAwakenedSkillButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Toggles the awakened-skill view, keeps the button text colour in step, and fills the
        // view when it opens.
        awakenSkillInfoObj.SetActive(!awakenSkillInfoObj.activeSelf);
        awakenSkillButtonText.Color = (awakenSkillInfoObj.activeSelf ? buttonTextOnColor : buttonTextOffColor);
        if (awakenSkillInfoObj.activeSelf)
        {
            RefreshAwakenSkillInfo();
        }
    }

    private void OnMultipleSellButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Sell mode is refused while the unit cannot wear equipment. With no unit selected at all,
        // it is allowed.
        if (SelectedUnit != null)
        {
            if (!SelectedUnit.IsEquipableEquipment())
            {
                return;
            }
        }
        state = EquipmentTabState.SELL;
        sellList.Clear();
        DeselectEquipedItem();
        DeselectItemList();
        if (equipedMiniPopup.isActiveAndEnabled)
        {
            equipedMiniPopup.HidePopup();
        }
        update();
    }

    private void OnSellButton(ref POINTER_INFO ptr)
    {
        // Does nothing when nothing is checked. After the sale popup, the return handler calls
        // open, which resets the mode and rebuilds the list.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || sellList.Count == 0)
        {
            return;
        }
        HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        heroPubUIPopupState.returnHandler = delegate
        {
            open();
        };
        EquipmentTreatPopupState.Show(sellList);
    }

    private void OnJewelEquipButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        if (selectedItem == null)
        {
            return;
        }
        // The checks run in order: a target equipment (worn popup shown or tempSelectedEquipment
        // set), then a spare socket that fits, then the jewel must not be rainbow-coloured. Each
        // failure shows a toast and stops.
        if (!equipedMiniPopup.isActiveAndEnabled && tempSelectedEquipment == null)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_DonotExistEquipment", 0);
            return;
        }
        if (GetSocketIndexOfSelectedEquipment(selectedItem as TWJewelInstance) == -1)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_DonotExistCorrectSocket", 0);
            return;
        }
        if ((selectedItem as TWJewelInstance).color == GarsaTo.Jewel.JEWEL_COLOR.RAINBOW)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_CannotEquipRainbowJewel", 0);
            return;
        }
        int tempIndex = GetSocketIndexOfSelectedEquipment(selectedItem as TWJewelInstance);
        // A FREE socket first asks for confirmation in MagicSocketPopupState. After confirmation,
        // input is locked, a particle plays on the socket in the worn popup, and 0.8 s later
        // MountItem runs. A tempIndex of 1 gives the path "jewelry02/BT_Frame/empty_socket".
        // selectedItem is read when the delay ends, not captured beforehand.
        if (GetSocketShapeOfSelectedEquipment(tempIndex) == GarsaTo.Jewel.JEWEL_SHAPE.FREE)
        {
            MagicSocketPopupState.Go(selectedItem as TWJewelInstance, delegate
            {
                StringBuilder stringBuilder = new StringBuilder();
                GameUI.Instance.LockInput();
                GameObject magic_effect = (GameObject)UnityEngine.Object.Instantiate((GameObject)Game.contents.Load("Prefabs/UIEffect/MagicSocket_particle_once", typeof(GameObject)));
                stringBuilder.AppendFormat("jewelry0{0}/BT_Frame/empty_socket", tempIndex + 1);
                magic_effect.transform.parent = ((Component)equipedMiniPopup).transform.Find(stringBuilder.ToString());
                magic_effect.transform.localPosition = new Vector3(0f, 0f, -10f);
                GameUI.Instance.DelayedAction(delegate
                {
                    UnityEngine.Object.Destroy(magic_effect);
                    MountItem(selectedItem, isMount: true);
                    GameUI.Instance.UnlockInput();
                }, 0.8f);
            });
        }
        else
        {
            MountItem(selectedItem, true);
        }
    }

    public void OnModeCancelButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // The order matters. DEFAULT_JEWEL clears selectedItem first, then a pending
        // tempSelectedEquipment overrides it by becoming the list selection again.
        if (state == EquipmentTabState.DEFAULT_JEWEL)
        {
            selectedItem = null;
        }
        if (tempSelectedEquipment != null)
        {
            selectedItem = tempSelectedEquipment;
        }
        tempSelectedEquipment = null;
        DeactivateSocketAnimation();
        // Only JEWEL_SOCKET_SELECT filters the list, so only leaving that mode needs a rebuild.
        if (state == EquipmentTabState.JEWEL_SOCKET_SELECT)
        {
            state = EquipmentTabState.DEFAULT;
            UpdateItemList();
        }
        else
        {
            state = EquipmentTabState.DEFAULT;
        }
        update();
    }

    /// <summary>
    /// The child argument tells which popup asked. From the worn popup, the jewel opens in the item
    /// popup, and closing clears the selection. From the item popup, equip becomes
    /// selectedEquipment and the jewel opens in the worn popup, and closing makes equip the list
    /// selection again. Both close into DEFAULT, and selectedEquipmentIdx is left as it was.
    /// </summary>
    public void SelectEquiptedJewel(ItemMiniPopup child, TWEquipmentInstance equip, int jewelIndex)
    {
        TWJewelInstance ti = equip.GetJewelInstance(jewelIndex);
        selectedItem = ti;
        if (child != itemMiniPopup)
        {
            itemMiniPopup.ShowPopup(this, selectedItem, delegate
            {
                selectedItem = null;
                state = EquipmentTabState.DEFAULT;
                update();
            });
        }
        else
        {
            selectedEquipment = equip;
            equipedMiniPopup.ShowPopup(this, selectedItem, delegate
            {
                selectedItem = equip;
                state = EquipmentTabState.DEFAULT;
                update();
            });
        }
    }

    private void OnItemSlot(ItemIcon icon)
    {
        if (icon == null)
        {
            return;
        }
        // In SELL mode a tap toggles the item in sellList instead of changing the selection.
        // Otherwise, tapping the selected item deselects it.
        if (state == EquipmentTabState.SELL)
        {
            selectedItem = icon.GetItem();
            if (sellList.Contains(selectedItem))
            {
                sellList.Remove(selectedItem);
            }
            else
            {
                sellList.Add(selectedItem);
            }
        }
        else if (selectedItem == icon.GetItem())
        {
            DeselectItemList();
        }
        else
        {
            selectedItem = icon.GetItem();
        }
        // A tap clears the new badge of whatever selectedItem holds now and removes it from the
        // game's new-item list.
        if (Game.newItemList.Contains(selectedItem))
        {
            icon.MarkNew(false);
            Game.newItemList.Remove(selectedItem);
        }
        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
        update();
    }

    /// <summary>
    /// Applied to each icon. Empty icons are skipped, and the others have blind and selection reset
    /// before the mode-specific marks are set.
    /// </summary>
    private void ItemListBaseFilter(ItemIcon icon)
    {
        if (icon.GetItem() == null)
        {
            return;
        }
        TWElementSO item = icon.GetItem();
        icon.SetBlind(false);
        icon.MarkSelect(selectedItem != null && item == selectedItem);
        // SELL shows a check box whose second argument is 1 when the item is in sellList and 0
        // otherwise. Selection follows the check, and new badges are hidden.
        if (state == EquipmentTabState.SELL)
        {
            if (itemScrollList.GetItemList().Contains(item))
            {
                icon.MarkCheck(true, sellList.Contains(item) ? 1 : 0);
                icon.MarkSelect(sellList.Contains(item));
            }
            icon.MarkNew(false);
        }
        else
        {
            // Outside SELL, check boxes are cleared and the new badge follows Game.newItemList.
            // Equipment also gets MarkCondition, true once it is no longer new, and a spec
            // refresh.
            icon.MarkCheck(false, 0);
            icon.MarkNew(Game.newItemList.Contains(item));
            if (item is TWEquipmentInstance)
            {
                icon.MarkCondition(!Game.newItemList.Contains(item));
                icon.RefreshSpec();
            }
        }
    }

    /// <summary>
    /// No-op when no slot is selected. The icon is unmarked before the index is reset, because the
    /// index is needed to find it.
    /// </summary>
    public void DeselectEquipedItem()
    {
        if (selectedEquipmentIdx == -1)
        {
            return;
        }
        equipmentIcons[selectedEquipmentIdx].MarkSelect(false);
        selectedEquipmentIdx = -1;
        selectedEquipment = null;
    }

    /// <summary>
    /// The icon may be missing if the item has left the list. The selection is cleared either way.
    /// </summary>
    public void DeselectItemList()
    {
        if (selectedItem == null)
        {
            return;
        }
        ItemIcon itemIcon = itemScrollList.FindItemIcon(selectedItem);
        if (itemIcon != null)
        {
            itemIcon.MarkSelect(false);
        }
        selectedItem = null;
    }

    /// <summary>
    /// Stops the selected-socket effect on sockets 0 to 3 of each popup that is currently active
    /// and enabled.
    /// </summary>
    private void DeactivateSocketAnimation()
    {
        for (int i = 0; i < 4; i++)
        {
            if (equipedMiniPopup.isActiveAndEnabled)
            {
                equipedMiniPopup.PlaySocketSelectedEffect(i, false);
            }
            if (itemMiniPopup.isActiveAndEnabled)
            {
                itemMiniPopup.PlaySocketSelectedEffect(i, false);
            }
        }
    }

    /// <summary>
    /// Prefers selectedEquipment over tempSelectedEquipment and returns -1 when neither is set.
    /// OnJewelEquipButton treats -1 as no fitting socket.
    /// </summary>
    public int GetSocketIndexOfSelectedEquipment(TWJewelInstance jewel)
    {
        if (selectedEquipment != null)
        {
            return selectedEquipment.FindSpareSocket(jewel);
        }
        if (tempSelectedEquipment != null)
        {
            return tempSelectedEquipment.FindSpareSocket(jewel);
        }
        return -1;
    }

    /// <summary>
    /// Same preference order as above. Returns NONE when no equipment is chosen.
    /// </summary>
    public GarsaTo.Jewel.JEWEL_SHAPE GetSocketShapeOfSelectedEquipment(int index)
    {
        if (selectedEquipment != null)
        {
            return selectedEquipment.GetSocketShape(index);
        }
        if (tempSelectedEquipment != null)
        {
            return tempSelectedEquipment.GetSocketShape(index);
        }
        return GarsaTo.Jewel.JEWEL_SHAPE.NONE;
    }

    /// <summary>
    /// Same preference order, giving 0 when no equipment is chosen.
    /// </summary>
    public int getSelectedEquipmentQuality()
    {
        if (selectedEquipment != null)
        {
            return selectedEquipment.GradeN;
        }
        if (tempSelectedEquipment != null)
        {
            return tempSelectedEquipment.GradeN;
        }
        return 0;
    }

    /// <summary>
    /// The snapshot is cleared only after an announcement, so a repeat call finds nothing new until
    /// MountItem records it again.
    /// </summary>
    public void RefreshChangedAwakenSkill()
    {
        if (isChangedAwakenSkill())
        {
            NoticeChangedAwakenSkill();
            prevAwakenSkillState.Clear();
        }
    }

    /// <summary>
    /// Starts mounting or unmounting item on the selected unit. Confirmation popups, gold checks
    /// and requests are chained through callbacks. Success work is placed in
    /// oldState.returnHandler, and the panel state changes only inside those callbacks.
    /// </summary>
    public void MountItem(TWElementSO item, bool isMount)
    {
        HeroPubUIPopupState oldState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        // Preset as succeeded, so that the confirm callbacks can be called directly when no
        // earlier request has to finish first.
        TWNetResult curResult = new TWNetResult(null);
        curResult.ReceivedPacketSucceeded = true;
        // Shared ending: back to DEFAULT, then the awakened-skill view is hidden and toggled open
        // again through OnShowAwakenedSkillButton, so it always ends shown and refreshed. Newly
        // active skills are announced and the list is rebuilt.
        Action lbackCloseWork = delegate
        {
            tempSelectedEquipment = null;
            state = EquipmentTabState.DEFAULT;
            awakenSkillButton.SetToggleState(ON_STATE);
            awakenSkillInfoObj.SetActive(false);
            POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);
            OnShowAwakenedSkillButton(ref ptr);
            RefreshChangedAwakenSkill();
            UpdateItemList();
            update();
        };
        Action<object> lbackEquipmentMount = delegate
        {
            DeselectEquipedItem();
            selectedEquipment = (selectedItem as TWEquipmentInstance);
            // The new item's slot comes from its resource type minus one. A type of 1 gives slot
            // 0, the main equipment. A SkillActive effect then plays on that icon while input is
            // locked for 1.5 s.
            selectedEquipmentIdx = (int)selectedEquipment.rsc_info.type - 1;
            selectedItem = null;
            GameUI.Instance.LockInput();
            GameObject magic_effect = (GameObject)UnityEngine.Object.Instantiate((GameObject)Game.contents.Load("Prefabs/UIEffect/SkillActive", typeof(GameObject)));
            magic_effect.transform.parent = equipmentIcons[selectedEquipmentIdx].transform;
            magic_effect.transform.localPosition = new Vector3(0f, 0f, -10f);
            GameUI.Instance.DelayedAction(delegate
            {
                UnityEngine.Object.Destroy(magic_effect);
                GameUI.Instance.UnlockInput();
            }, 1.5f);
            Game.twSound.SE_Play("request03", false, 1f, 1f);
            lbackCloseWork();
        };
        Action<object> lbackEquipmentUnmount = delegate
        {
            // After an unmount, the removed equipment becomes the list selection and no worn slot
            // stays selected.
            DeselectItemList();
            selectedItem = selectedEquipment;
            selectedEquipment = null;
            selectedEquipmentIdx = -1;
            lbackCloseWork();
        };
        Action<object> lbackJewelMount = delegate
        {
            // With a temp equipment set, that equipment becomes the list selection again.
            // Otherwise the jewel selection is simply cleared.
            if (tempSelectedEquipment != null)
            {
                DeselectEquipedItem();
                selectedItem = tempSelectedEquipment;
            }
            else
            {
                DeselectItemList();
            }
            Game.twSound.SE_Play("General_Item_SocketIn", false, 1f, 1f);
            lbackCloseWork();
            DeactivateSocketAnimation();
        };
        if (item is TWEquipmentInstance)
        {
            if (isMount)
            {
                // The equipment to mount is read from selectedItem. If the unit already wears one
                // of the same type, EquipmentDestroyPopupState opens for the worn item with the
                // SELL type, and the mount request is sent only from its callback.
                TWEquipmentInstance eqi = selectedItem as TWEquipmentInstance;
                TWNetResult.SuccessCallbackMethod lbackEquipmentMountConfirm = delegate(TWNetResult a)
                {
                    if (a.ReceivedPacketSucceeded)
                    {
                        TWNetResult tWNetResult = TWNetwork.RequestPacket("TWReqEquipmentMount", SelectedUnit.id, eqi.id);
                        oldState.returnHandler = lbackEquipmentMount;
                    }
                };
                TWEquipmentInstance tWEquipmentInstance = SelectedUnit.GetWornEquipment(eqi.rsc_info.type);
                if (tWEquipmentInstance != null)
                {
                    EquipmentDestroyPopupState.OpenPopup(tWEquipmentInstance, EquipmentDestroyPopupState.DestroyType.SELL, delegate
                    {
                        lbackEquipmentMountConfirm(curResult);
                    });
                }
                else
                {
                    lbackEquipmentMountConfirm(curResult);
                }
            }
            else
            {
                // Unmounting equipment asks for confirmation at its unmount_price. Gold is checked
                // only when the price is in gold. When gold is short, a shop prompt follows 0.2 s
                // later. Otherwise the return handler is set and the request sent.
                GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Warning"), LocalizedText.GetText("Common_UnMountEuqipment", selectedEquipment.unmount_price), LocalizedText.GetText("Common_No"), LocalizedText.GetText("Common_Yes"), delegate
                {
                    if (selectedEquipment.unmount_price_type == GarsaTo.TWGoodsType.Type.GOLD && UserStat.MyStat.Gold < selectedEquipment.unmount_price)
                    {
                        GameUI.Instance.DelayedAction(delegate
                        {
                            GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes", delegate
                            {
                                GameUI.Instance.OpenShop_GoldTap_Button();
                            }, null);
                        }, 0.2f);
                    }
                    else
                    {
                        oldState.returnHandler = lbackEquipmentUnmount;
                        TWNetResult t = TWNetwork.RequestPacket("TWReqEquipmentUNMount", SelectedUnit.id, selectedEquipment.rsc_info.type);
                    }
                }, null);
            }
        }
        else
        {
            TWJewelInstance jewel = item as TWJewelInstance;
            int socketIdx = 0;
            TWJewelInstance tWJewelInstance = null;
            if (isMount)
            {
                // The target is tempSelectedEquipment when set, else selectedEquipment. socketIdx
                // is zero-based and is sent plus one, so socket 0 goes out as 1.
                if (tempSelectedEquipment == null)
                {
                    selectedEquipmentID = selectedEquipment.id;
                    socketIdx = selectedEquipment.FindSpareSocket(jewel);
                    tWJewelInstance = selectedEquipment.GetJewelInstance(socketIdx);
                }
                else
                {
                    selectedEquipmentID = tempSelectedEquipment.id;
                    socketIdx = tempSelectedEquipment.FindSpareSocket(jewel);
                    tWJewelInstance = tempSelectedEquipment.GetJewelInstance(socketIdx);
                }
                TWNetResult.SuccessCallbackMethod lbackJewelMountRequest = delegate(TWNetResult a)
                {
                    if (a.ReceivedPacketSucceeded)
                    {
                        TWNetResult tWNetResult = TWNetwork.RequestPacket("TWReqJewelMount", selectedEquipmentID, socketIdx + 1, jewel.id);
                        oldState.returnHandler = lbackJewelMount;
                    }
                };
                // If the spare socket already holds a jewel, the player confirms paying that
                // jewel's unmount price. The unmount request then chains the mount request through
                // callback_DealWithResp. The empty return handler keeps the unmount step from
                // running any follow-up itself.
                if (tWJewelInstance != null)
                {
                    GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Warning"), LocalizedText.GetText("Common_AlertUnmountJewel", tWJewelInstance.unmount_price), LocalizedText.GetText("Common_No"), LocalizedText.GetText("Common_Yes"), delegate
                    {
                        if (UserStat.MyStat.Gold < tWJewelInstance.unmount_price)
                        {
                            GameUI.Instance.DelayedAction(delegate
                            {
                                GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes", delegate
                                {
                                    GameUI.Instance.OpenShop_GoldTap_Button();
                                }, null);
                            }, 0.2f);
                        }
                        else
                        {
                            oldState.returnHandler = delegate
                            {
                            };
                            TWNetwork.RequestPacket("TWReqJewelUNMount", selectedEquipmentID, socketIdx + 1).callback_DealWithResp = lbackJewelMountRequest;
                        }
                    }, null);
                }
                else
                {
                    lbackJewelMountRequest(curResult);
                }
            }
            else
            {
                // Unmounting a jewel locates the socket holding it, then asks for confirmation and
                // checks gold before sending. On success it shares lbackJewelMount as its
                // follow-up.
                if (tempSelectedEquipment == null)
                {
                    selectedEquipmentID = selectedEquipment.id;
                    socketIdx = selectedEquipment.FindSocketIndexByJewelInstance(jewel);
                }
                else
                {
                    selectedEquipmentID = tempSelectedEquipment.id;
                    socketIdx = tempSelectedEquipment.FindSocketIndexByJewelInstance(jewel);
                }
                TWNetResult.SuccessCallbackMethod lbackJewelUnmountRequest = delegate(TWNetResult a)
                {
                    if (a.ReceivedPacketSucceeded)
                    {
                        TWNetResult tWNetResult = TWNetwork.RequestPacket("TWReqJewelUNMount", selectedEquipmentID, socketIdx + 1);
                        oldState.returnHandler = lbackJewelMount;
                    }
                };
                GameUI.OpenMessageTwoButtonPopup(LocalizedText.GetText("Common_Warning"), LocalizedText.GetText("Common_AlertUnmountJewel", jewel.unmount_price), LocalizedText.GetText("Common_No"), LocalizedText.GetText("Common_Yes"), delegate
                {
                    if (UserStat.MyStat.Gold < jewel.unmount_price)
                    {
                        GameUI.Instance.DelayedAction(delegate
                        {
                            GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes", delegate
                            {
                                GameUI.Instance.OpenShop_GoldTap_Button();
                            }, null);
                        }, 0.2f);
                    }
                    else
                    {
                        lbackJewelUnmountRequest(curResult);
                    }
                }, null);
            }
        }
        // Records each awakened skill's active flag when this setup finishes, one entry per
        // awakened_skill_num. RefreshChangedAwakenSkill compares later state against this record.
        prevAwakenSkillState.Clear();
        int num = SelectedUnit.awakened_skill_num;
        for (int i = 0; i < num; i++)
        {
            prevAwakenSkillState.Add(SelectedUnit.IsActivatedSkill(i));
        }
    }

    /// <summary>
    /// Starts one coroutine per queued notice, with delays of 1, 3, 5 s and so on. Each coroutine
    /// dequeues one entry, so three changes toast in queue order 2 s apart. They run on
    /// GameUI.Instance, so their lifetime follows that object rather than this panel.
    /// </summary>
    private void NoticeChangedAwakenSkill()
    {
        float num = 1f;
        for (int count = changedAwakenSkill.Count; count > 0; count--)
        {
            GameUI.Instance.StartCoroutine(ContinuousToastPopup(num));
            num += 2f;
        }
    }

    /// <summary>
    /// Shows one toast with the queued title and the skill icon's image name, passing the DIA goods
    /// type and amount 0.
    /// </summary>
    private IEnumerator ContinuousToastPopup(float nextDelay)
    {
        yield return new WaitForSeconds(nextDelay);
        NordaZa.Tuple<string, SkillIcon> curItem = changedAwakenSkill.Dequeue();
        SkillInfoToastPopup.ShowSkillInfoToastPopup(curItem.Item1, curItem.Item2.IconName, GarsaTo.TWGoodsType.Type.DIA, 0);
        curItem = null;
    }

    /// <summary>
    /// When control returns, and only if the hero pub UI sub-state is still stacked, the mode goes
    /// back to DEFAULT unless it is DEFAULT_JEWEL. The list and popups are then refreshed with the
    /// scroll position restored. Equipment opens the power-up popup, and anything else is treated
    /// as a jewel.
    /// </summary>
    public void PowerupItem(TWElementSO item)
    {
        HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        heroPubUIPopupState.returnHandler = delegate
        {
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
            {
                if (state != EquipmentTabState.DEFAULT_JEWEL)
                {
                    state = EquipmentTabState.DEFAULT;
                }
                // The scroll position is saved before the rebuild and restored after it, then
                // PrevScrollPosition is reset to -1.
                itemScrollList.PrevScrollPosition = itemScrollList.scrollList.ScrollPosition;
                UpdateItemList();
                UpdatePopups();
                update();
                itemScrollList.scrollList.ScrollPosition = itemScrollList.PrevScrollPosition;
                itemScrollList.PrevScrollPosition = -1f;
            }
        };
        if (item is TWEquipmentInstance)
        {
            EquipPowerupDisplayPopupState.Push(item as TWEquipmentInstance);
        }
        else
        {
            JewelManagementPopupState.Go(item as TWJewelInstance);
        }
    }

    /// <summary>
    /// Single-item sale from a popup. The return handler calls open, so the panel resets and
    /// rebuilds the list afterwards.
    /// </summary>
    public void SellItem(TWElementSO item)
    {
        HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
        heroPubUIPopupState.returnHandler = delegate
        {
            open();
        };
        EquipmentTreatPopupState.Show(EquipmentTreatPopupState.TREAT_TYPE.EQUIPMENT_SELL, item, SelectedUnit);
    }

    /// <summary>
    /// Shows the selected unit's three awakened skills, locked where the skill is not active, and
    /// closes the skill detail box.
    /// </summary>
    private void RefreshAwakenSkillInfo()
    {
        awakenSkillSubInfoObj.SetActive(false);
        // Every icon is cleared and unselected first, so slots with no unit or no skill end up
        // blank.
        for (int i = 0; i < skillIcon.Length; i++)
        {
            skillIcon[i].Clear();
            skillIcon[i].MarkSelect(false);
            if (SelectedUnit == null)
            {
                continue;
            }

            GarsaTo.AwakenedSkill skill = SelectedUnit.GetAwakenedSkill(i);
            if (skill == null)
            {
                continue;
            }

            skillIcon[i].SetSkill(skill);
            skillIcon[i].MarkLock(!SelectedUnit.IsActivatedSkill(i));
        }
    }

    /// <summary>
    /// A tap on an awakened skill selects it and opens the detail box; a tap on the selected one
    /// closes the box again. Empty slots do nothing.
    /// </summary>
    private void OnAwakenedSkillButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        UIButton button = ptr.targetObj as UIButton;
        SkillIcon icon = (button != null) ? button.GetComponent<SkillIcon>() : null;
        if (icon == null || icon.GetSkill() == null)
        {
            return;
        }

        // open is false only when the box is showing and this icon is already selected. Tapping a
        // different skill while the box is open moves the selection and keeps the box open.
        bool open = !(awakenSkillSubInfoObj.activeSelf && icon.IsSelected);
        for (int i = 0; i < skillIcon.Length; i++)
        {
            skillIcon[i].MarkSelect(false);
        }
        icon.MarkSelect(open);
        awakenSkillSubInfoObj.SetActive(open);
        Game.twSound.SE_Play("UI_Button_Click", false);
    }

    /// <summary>
    /// Compares the slots recorded before the change with the unit's skills now and queues a
    /// notice for every skill that has become active. True when anything was queued.
    /// </summary>
    private bool isChangedAwakenSkill()
    {
        changedAwakenSkill.Clear();
        if (SelectedUnit == null)
        {
            return false;
        }

        // Limited by both the recorded flags and the icon count. An empty record gives 0 and
        // returns false. For a record of [false, true, false] and a current state of all active,
        // slots 0 and 2 are queued.
        int count = Mathf.Min(prevAwakenSkillState.Count, skillIcon.Length);
        for (int i = 0; i < count; i++)
        {
            if (!prevAwakenSkillState[i] && SelectedUnit.IsActivatedSkill(i))
            {
                changedAwakenSkill.Enqueue(new NordaZa.Tuple<string, SkillIcon>(LocalizedText.GetText("Common_AwakenSkill"), skillIcon[i]));
            }
        }

        return changedAwakenSkill.Count > 0;
    }
}
