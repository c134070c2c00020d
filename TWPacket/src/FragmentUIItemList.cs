/*
 * Fills a scroll list with the fragment entries from the global store-house list, packing them
 * into container prefabs of four slots each. Each filled slot's FragmentUIItem is kept in a list,
 * so that rebuilding or tearing down the list can detach the radio-button handler and destroy the
 * item. SetItemList clears the scroll and the tracked items before adding new ones. Destroy does
 * the same and also drops both references, so the next SetItemList starts from scratch. Releasing
 * a slot opens a unit info popup for a level-1 instance of that slot's unit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class FragmentUIItemList : MonoBehaviour {
    #region Variables
    private const float           ItemIconSize = 132.0f;

    /// <summary>
    /// Fetched lazily from this same GameObject the first time SetItemList runs; Destroy sets it
    /// back to null.
    /// </summary>
    private UIScrollList        m_scroll;
    /// <summary>
    /// One entry per activated slot across all containers; created on first use and set to null by
    /// Destroy.
    /// </summary>
    private List<FragmentUIItem> m_fragmentItemList;
    #endregion

    #region Main
    public void TIM() {}
    #endregion

    #region Sub
    /// <summary>
    /// Detaches OnSelectFragment from each tracked slot's radio button and destroys each item, then
    /// empties the list but keeps it for reuse.
    /// </summary>
    public void InitTabButton() {
        if(m_fragmentItemList != null) {
            foreach(var item in m_fragmentItemList) {
                if(item != null) {
                    UIRadioBtn radio = item.GetComponent<UIRadioBtn>();
                    if(radio != null)
                        radio.RemoveInputDelegate(this.OnSelectFragment);
                }
                item.Destroy();
            }
            m_fragmentItemList.Clear();
        }
    }
    /// <summary>
    /// Same teardown as InitTabButton, but also nulls the list and clears and forgets the scroll,
    /// so SetItemList must fetch and create both again.
    /// </summary>
    public void Destroy() {
        if(m_fragmentItemList != null) {
            foreach(var fragment in m_fragmentItemList) {
                if(fragment != null) {
                    UIRadioBtn radio = fragment.GetComponent<UIRadioBtn>();
                    if(radio != null)
                        radio.RemoveInputDelegate(this.OnSelectFragment);
                }
                fragment.Destroy();
            }
            m_fragmentItemList.Clear();
            m_fragmentItemList = null;
        }
        if(m_scroll != null) {
            m_scroll.ClearList(true);
            m_scroll = null;
        }
    }
    public void InitScroll() {
        if(m_scroll != null) {
            m_scroll.ClearList(true);
        }
    }
    /// <summary>
    /// Releases the tracked items first, then empties the scroll.
    /// </summary>
    public void UnsetItemList() {
        this.InitTabButton();
        this.InitScroll();
    }
    /// <summary>
    /// Rebuilds the whole list from Game.storeHouseInfoList, showing only entries of type Fragment.
    /// </summary>
    public void SetItemList(Transform trans) {
        GameObject newContainer = null;

        if(m_scroll == null) {
            m_scroll = this.GetComponent<UIScrollList>();
        }
        m_scroll.ClearList(true);

        // The scroll list is given its select handler by name, as a string.
        m_scroll.methodToInvokeOnSelect = "OnSelectFragment";

        // Runs after the scroll is cleared, so the old items drop their delegate before new slots
        // register theirs.
        this.InitTabButton();

        if(m_fragmentItemList == null)
            m_fragmentItemList = new List<FragmentUIItem>();

        // Example with six fragment entries: the first four fill slots 0 to 3 of container A;
        // AddItem returns true at slot 3, so A is added and newContainer is reset; the fifth and
        // sixth fill slots 0 and 1 of container B, which is added after the loop.
        bool isAdd = false;
        for(int i = 0 ; i < Game.storeHouseInfoList.GetCount() ;i++) {
            StoreHouseItem itemInfo = Game.storeHouseInfoList.Get(i);
            if(itemInfo == null)
                continue;

            switch(itemInfo.type) {
                case GarsaTo.TWGoodsType.Type.Fragment:
                    if(newContainer == null) {
                        newContainer = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/StoreHouse/02FragmentListItemContainer", typeof(GameObject)));
                    }
                    if(newContainer != null) {
                        // The entry's index in the store-house list becomes the slot's
                        // radio-button name.
                        isAdd = AddItem(newContainer, i.ToString(), itemInfo);
                    }
                    if(isAdd == true) {
                        m_scroll.AddItem(newContainer);
                        newContainer = null;
                    }
                    break;
            }
        }
        // Adds the last, partly filled container, whose remaining slots stay inactive.
        if(newContainer != null) {
            m_scroll.AddItem(newContainer);
        }
        m_scroll.UpdateCamera();
    }
    /// <summary>
    /// Activates the first inactive child slot named "0" to "3", stores the entry's unit info as
    /// the radio button's Data, hooks the select handler, tracks the slot's FragmentUIItem and
    /// binds the entry to it, then rescans the container.
    /// </summary>
    private bool AddItem(GameObject fragmentItemPrefab, string name, StoreHouseItem itemInfo = null) {
        int index = 0;
        for( ; index < 4 ; index++) {
            GameObject goSlot = fragmentItemPrefab.transform.Find(index.ToString()).gameObject;
            if(goSlot.activeSelf == true)
                continue;

            goSlot.SetActive(true);

            UIRadioBtn radio = goSlot.GetComponentInChildren<UIRadioBtn>();
            radio.gameObject.name = name;
            radio.Data = itemInfo.unitinfo;
            radio.SetInputDelegate(this.OnSelectFragment);

            UIListItemContainer itemContainer = fragmentItemPrefab.GetComponent<UIListItemContainer>();

            FragmentUIItem item = goSlot.gameObject.GetComponent<FragmentUIItem>();
            m_fragmentItemList.Add(item);
            item.SetItemInfo(goSlot, ref itemInfo);

            itemContainer.ScanChildren();
            itemContainer.UpdateCamera();
            break;
        }
        // True when the slot just filled was "3", or when all four were already active (index
        // reaches 4), meaning the container is full.
        if(index >= 3)
            return true;
        return false;
    }
    /// <summary>
    /// Only RELEASE is handled; the Data set in AddItem is read back as the unit, and other pointer
    /// events do nothing.
    /// </summary>
    private void OnSelectFragment(ref POINTER_INFO ptr) {
        UIRadioBtn btn = ptr.targetObj as UIRadioBtn;
        switch(ptr.evt) {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                //final unit info popup
                TWUnitInstance instance = ScriptableObject.CreateInstance<TWUnitInstance>();
                instance.rsc_id = (btn.Data as GarsaTo.Unit).rsc_id;

                instance.level = 1;
                // Level starts at 1, with the level cap taken from the general data's basic
                // maximum.
                instance.unit_max_lv = GeneralData.GetGeneralData().unit_basic_max_lv;

                instance.powerup_lv = 0;
                instance.max_powerup_lv = instance.unit_max_powerup_lv;

                UnitInfoPopupState.ShowDisplay(instance, PopupState.PopupPosition.Center, false, null);
                break;
        }
    }
    #endregion
}
