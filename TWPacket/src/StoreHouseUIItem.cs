/*
 * Drives one store-house tile prefab. It looks up the tile's child transforms by name, toggles
 * which of them show, and fills the title and count texts. When an entry is bound, it also creates
 * an icon object parented under "Icon". One SetItemInfo overload shows a category header with a
 * logo, and the other binds a StoreHouseItem. Both call UnsetItemInfo first, which destroys any
 * icon created earlier and hides and forgets the child references, so the same tile can be
 * rebound. That icon is destroyed on rebind and again when this component is destroyed.
 */
using UnityEngine;

public sealed class StoreHouseUIItem : MonoBehaviour {
    #region Variables

    /// <summary>
    /// Used as both the width and the height of every icon built in CreateSpriteForUI.
    /// </summary>
    private const float  ItemIconSize = 100.0f;

    /// <summary>
    /// Tile root whose children are found by name on each SetItemInfo.
    /// </summary>
    private GameObject        storeHouseItemPrefab;
    private StoreHouseItem    m_ItemInfo;
    private Transform         m_Icon;
    private Transform         m_Icon_Frame_Hide;
    /// <summary>
    /// Set only by the category overload and never cleared by UnsetItemInfo, so a later bind can
    /// still hide the logo shown last.
    /// </summary>
    private Transform         m_Icon_Logo;
    private Transform         m_Icon_Asset;
    private Transform         m_Text_Title;
    private Transform         m_Text_Sub;
    private Transform         m_Text_Sub2;
    /// <summary>
    /// Icon object this component creates and owns.
    /// </summary>
    private GameObject        m_ItemSpriteObject;

    private SpriteText        m_st_title;
    private SpriteText        m_st_sub;
    private SpriteText        m_st_sub2;

    #endregion
    #region Main

    /// <summary>
    /// Detaches the icon and destroys it at once, since the component is going away.
    /// </summary>
    private void OnDestroy() {
        if(m_ItemSpriteObject != null) {
            m_ItemSpriteObject.transform.parent = null;
            GameObject.DestroyImmediate(m_ItemSpriteObject);
            m_ItemSpriteObject = null;
        }
    }
    #endregion
    #region Sub

    /// <summary>
    /// Shows the icon, fragment icon, logo, title and sub text, and hides the second sub text. Only
    /// references currently held are touched, so after UnsetItemInfo most of them are null and are
    /// skipped.
    /// </summary>
    public void Init() {
        if(m_Icon != null)
            m_Icon.gameObject.SetActive(true);
        if(m_Icon_Asset != null)
            m_Icon_Asset.gameObject.SetActive(true);
        if(m_Icon_Logo != null)
            m_Icon_Logo.gameObject.SetActive(true);
        if(m_Text_Title != null)
            m_Text_Title.gameObject.SetActive(true);
        if(m_Text_Sub != null)
            m_Text_Sub.gameObject.SetActive(true);
        if(m_Text_Sub2 != null)
            m_Text_Sub2.gameObject.SetActive(false);
    }
    public void ChangeStateSoldOut() {
    }
    /// <summary>
    /// Turns the tile into a category header: the logo and localized title are chosen by category,
    /// and all entry-specific parts are hidden.
    /// </summary>
    public void SetItemInfo(GameObject obj, StoreHouseUIItemList.Category category) {
        storeHouseItemPrefab = obj;

        // Runs before the new lookups, so any icon from an earlier binding is destroyed and the
        // old children are hidden.
        UnsetItemInfo();

        m_Icon = storeHouseItemPrefab.transform.Find("Icon");
        m_Icon_Asset = storeHouseItemPrefab.transform.Find("Icon_Fragment");
        m_Text_Sub = storeHouseItemPrefab.transform.Find("Text_Sub");
        m_Text_Sub2 = storeHouseItemPrefab.transform.Find("Text_Sub2");
        m_Text_Title = storeHouseItemPrefab.transform.Find("Text_Title");
        m_Icon_Frame_Hide = storeHouseItemPrefab.transform.Find("IconFrameHide");

        m_st_title = m_Text_Title.gameObject.GetComponent<SpriteText>();
        m_st_sub = m_Text_Sub.gameObject.GetComponent<SpriteText>();
        m_st_sub2 = m_Text_Sub2.gameObject.GetComponent<SpriteText>();

        m_Icon_Asset.gameObject.SetActive(false);
        m_Text_Sub.gameObject.SetActive(false);
        m_Text_Sub2.gameObject.SetActive(false);
        m_Icon.gameObject.SetActive(false);
        // Hides the previous category's logo before the new one is looked up.
        if(m_Icon_Logo)
            m_Icon_Logo.gameObject.SetActive(false);

        switch(category) {
            case StoreHouseUIItemList.Category.Fragment:
                m_Icon_Logo = storeHouseItemPrefab.transform.Find("Logo_02Fragment");
                m_st_title.Text = LocalizedText.GetText("Common_FragmentList");
                break;
            case StoreHouseUIItemList.Category.Scroll:
                m_Icon_Logo = storeHouseItemPrefab.transform.Find("Logo_01Summon");
                m_st_title.Text = LocalizedText.GetText("StoreHouseUIItem_UseScroll");
                break;
        }

        m_Icon_Frame_Hide.gameObject.SetActive(true);
        m_Text_Title.gameObject.SetActive(true);
        m_Icon_Logo.gameObject.SetActive(true);
    }
    /// <summary>
    /// The icon is detached before Destroy because Unity defers that destruction to the end of the
    /// frame, and detaching takes it out of the tile's hierarchy right away.
    /// </summary>
    public void UnsetItemInfo() {
        if(m_ItemSpriteObject != null) {
            m_ItemSpriteObject.transform.parent = null;
            GameObject.Destroy(m_ItemSpriteObject);
            m_ItemSpriteObject = null;
        }

        if(m_Icon != null)
            m_Icon.gameObject.SetActive(false);
        if(m_Icon_Asset != null)
            m_Icon_Asset.gameObject.SetActive(false);
        if(m_Text_Title != null)
            m_Text_Title.gameObject.SetActive(false);
        if(m_Text_Sub != null)
            m_Text_Sub.gameObject.SetActive(false);
        if(m_Text_Sub2 != null)
            m_Text_Sub2.gameObject.SetActive(false);
        if(m_Icon_Frame_Hide != null)
            m_Icon_Frame_Hide.gameObject.SetActive(false);

        // After this, Init does nothing for these parts until SetItemInfo looks them up again;
        // m_Icon_Logo and the SpriteText references are kept.
        m_Icon = null;
        m_Icon_Asset = null;
        m_Text_Title = null;
        m_Text_Sub = null;
        m_Text_Sub2 = null;
        m_Icon_Frame_Hide = null;
    }

    /// <summary>
    /// Builds a new GameObject named "sprite" with an icon for the goods type. Fragment gets a
    /// level-1 UnitIcon showing the fragment mark, with the level and power-up marks off. The three
    /// ticket types each get an ItemIcon holding a ticket instance of that resource ID. Pooling is
    /// turned off so the caller owns the object. Any other type returns null.
    /// </summary>
    private GameObject CreateSpriteForUI(GarsaTo.TWGoodsType.Type type, int rsc_id) {
        float width, height;
        width = height = ItemIconSize;

        GameObject retValue = null;
        switch(type) {
            case GarsaTo.TWGoodsType.Type.Fragment: {
                    TWUnitInstance instance = ScriptableObject.CreateInstance<TWUnitInstance>();
                    instance.rsc_id = rsc_id;
                    instance.level = 1;
                    instance.max_powerup_lv = instance.unit_max_powerup_lv;

                    GameObject unit = new GameObject("sprite");
                    UnitIcon icon = unit.AddComponent<UnitIcon>();
                    icon.SetUseObjectPool(false);
                    icon.SetUnit(instance);
                    icon.SetSize(width, height);
                    icon.SetLayer(Game.modelessLayer);
                    icon.MarkPowerupLv(false);
                    icon.MarkUnitLv(false);
                    icon.MarkFragment(true);

                    retValue = unit;
                }
                break;
            //etc
            case GarsaTo.TWGoodsType.Type.UNIT_TICKET: {
                    GameObject item = new GameObject("sprite");
                    ItemIcon icon = item.AddComponent<ItemIcon>();
                    icon.SetUseObjectPool(false);
                    TWUnitTicketInstance ticket = ScriptableObject.CreateInstance<TWUnitTicketInstance>();
                    ticket.rsc_id = rsc_id;
                    icon.SetItem(ticket);
                    icon.SetSize(width, height);
                    icon.SetLayer(Game.modelessLayer);

                    retValue = item;
                }

                break;
            case GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET: {
                    GameObject item = new GameObject("sprite");
                    ItemIcon icon = item.AddComponent<ItemIcon>();
                    icon.SetUseObjectPool(false);
                    TWEquipmentTicketInstance ticket = ScriptableObject.CreateInstance<TWEquipmentTicketInstance>();
                    ticket.rsc_id = rsc_id;
                    icon.SetItem(ticket);
                    icon.SetSize(width, height);
                    icon.SetLayer(Game.modelessLayer);

                    retValue = item;
                }
                break;
            case GarsaTo.TWGoodsType.Type.JEWEL_TICKET: {
                    GameObject item = new GameObject("sprite");
                    ItemIcon icon = item.AddComponent<ItemIcon>();
                    icon.SetUseObjectPool(false);
                    TWJewelTicketInstance ticket = ScriptableObject.CreateInstance<TWJewelTicketInstance>();
                    ticket.rsc_id = rsc_id;
                    icon.SetItem(ticket);
                    icon.SetSize(width, height);
                    icon.SetLayer(Game.modelessLayer);

                    retValue = item;
                }
                break;
        }
        return retValue;
    }
    #endregion

    /// <summary>
    /// Binds the tile to one store-house entry: its icon, its name and, for fragments, how many
    /// are held against what a summon costs. A null entry leaves the tile emptied.
    /// </summary>
    public void SetItemInfo(GameObject obj, ref StoreHouseItem itemInfo) {
        storeHouseItemPrefab = obj;

        UnsetItemInfo();

        m_ItemInfo = itemInfo;

        m_Icon = storeHouseItemPrefab.transform.Find("Icon");
        m_Icon_Asset = storeHouseItemPrefab.transform.Find("Icon_Fragment");
        m_Text_Sub = storeHouseItemPrefab.transform.Find("Text_Sub");
        m_Text_Sub2 = storeHouseItemPrefab.transform.Find("Text_Sub2");
        m_Text_Title = storeHouseItemPrefab.transform.Find("Text_Title");
        m_Icon_Frame_Hide = storeHouseItemPrefab.transform.Find("IconFrameHide");

        m_st_title = m_Text_Title.gameObject.GetComponent<SpriteText>();
        m_st_sub = m_Text_Sub.gameObject.GetComponent<SpriteText>();
        m_st_sub2 = m_Text_Sub2.gameObject.GetComponent<SpriteText>();

        if(m_Icon_Logo)
            m_Icon_Logo.gameObject.SetActive(false);

        // This check sits after the lookups, so a null entry still refreshes the child references.
        if(m_ItemInfo == null)
            return;

        m_Icon.gameObject.SetActive(true);
        m_Text_Title.gameObject.SetActive(true);
        m_Text_Sub.gameObject.SetActive(true);

        // The title is the unit's name, or empty when the entry has no unit info.
        m_st_title.Text = (m_ItemInfo.unitinfo != null) ? m_ItemInfo.unitinfo.name : string.Empty;

        // Fragments are counted by the user's stat, tickets by the ticket manager.
        int owned;
        switch(m_ItemInfo.type) {
            case GarsaTo.TWGoodsType.Type.UNIT_TICKET: owned = TWTicketManager.GetUnitTicketCount(m_ItemInfo.itemID); break;
            case GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET: owned = TWTicketManager.GetEquipmentTicketCount(m_ItemInfo.itemID); break;
            case GarsaTo.TWGoodsType.Type.JEWEL_TICKET: owned = TWTicketManager.GetJewelTicketCount(m_ItemInfo.itemID); break;
            default: owned = UserStat.MyStat.GetFragment(m_ItemInfo.type, m_ItemInfo.itemID); break;
        }
        // Fragments show held against cost with the fragment icon, e.g. 7 held of a cost of 30
        // gives "7/30"; other types show only the held count, e.g. "3".
        if(m_ItemInfo.type == GarsaTo.TWGoodsType.Type.Fragment) {
            m_Icon_Asset.gameObject.SetActive(true);
            m_st_sub.Text = Util.Concat(new object[] { owned, "/", m_ItemInfo.cost });
        }
        else {
            m_st_sub.Text = owned.ToString();
        }

        // The entry's itemID is used as the resource ID of the icon.
        m_ItemSpriteObject = CreateSpriteForUI(m_ItemInfo.type, m_ItemInfo.itemID);
        if(m_ItemSpriteObject != null) {
            // Parented under Icon and moved to its local origin so the icon sits centered on it.
            m_ItemSpriteObject.transform.parent = m_Icon;
            m_ItemSpriteObject.transform.localPosition = Vector3.zero;
        }
    }
}
