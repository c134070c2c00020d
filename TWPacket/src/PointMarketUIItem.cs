/*
 * Drives one row of a point-market list by binding to a prefab instance, finding its children by
 * path, toggling them and filling their SpriteText labels. One SetItemInfo overload draws a daily,
 * weekly or monthly category header with the time left until refresh. The other draws a product:
 * its name, its price, a sold-out label and a generated icon parented under the "Icon" child. Both
 * overloads call UnsetItemInfo first, which destroys the previous generated icon, hides elements
 * and drops cached references, so one component can be rebound many times. Init and
 * ChangeStateSoldOut later re-toggle whichever cached references are still set.
 */
using UnityEngine;
using System;

public sealed class PointMarketUIItem : MonoBehaviour
{
    /// <summary>
    /// Width and height handed to SetSize for unit and item icons in CreateSpriteForUI; gem,
    /// fixed-item and reward icons come from CreateGoodsIcon and get no SetSize call.
    /// </summary>
    private const float ItemIconSize = 100f;

    /// <summary>
    /// Prefab instance whose children are searched; replaced by each SetItemInfo call before
    /// anything else happens.
    /// </summary>
    GameObject pointMarketItemPrefab = null;
    /// <summary>
    /// Product shown by the row; only the product overload assigns it, and UnsetItemInfo does not
    /// clear it, so after a category bind it still holds the last product and GetGoodID still
    /// returns that product's ID.
    /// </summary>
    PointMarketItem m_ItemInfo = null;
    Transform m_Icon = null;
    Transform m_Icon_Frame_Hide = null;
    /// <summary>
    /// Assigned only in the category overload and never nulled by UnsetItemInfo, so it keeps
    /// pointing at the last chosen category logo across rebinds.
    /// </summary>
    Transform m_Icon_Logo = null;
    Transform m_Icon_Asset_Honor = null;
    Transform m_Text_Title = null;
    Transform m_Text_Sub = null;
    Transform m_Text_Value = null;
    /// <summary>
    /// Like m_Text_Sell and m_Icon_Logo, this reference survives UnsetItemInfo, so Init and
    /// ChangeStateSoldOut can still reach it after an unbind.
    /// </summary>
    Transform m_Sprite_Limit = null;
    Transform m_Text_Sell = null;
    /// <summary>
    /// Icon object created by CreateSpriteForUI and owned by this component; UnsetItemInfo destroys
    /// it at end of frame, OnDestroy destroys it at once.
    /// </summary>
    GameObject m_ItemSpriteObject = null;
    SpriteText m_st_title;
    /// <summary>
    /// Only the category overload sets this; the product overload neither reads nor refreshes it.
    /// </summary>
    SpriteText m_st_sub;
    SpriteText m_st_value;

    void OnDestroy()
    {
        if(m_ItemSpriteObject != null)
        {
            // Detaches the generated icon from the Icon child, then destroys it immediately, since
            // this component is itself going away.
            m_ItemSpriteObject.transform.parent = null;
            UnityEngine.Object.DestroyImmediate(m_ItemSpriteObject);
            m_ItemSpriteObject = null;
        }
    }

    /// <summary>
    /// Restores a default layout: icon, honor asset, title and sub text shown; logo, value, limit
    /// ribbon and sell label hidden. Every reference is null-checked because after UnsetItemInfo
    /// only the logo, limit ribbon and sell label may still be set.
    /// </summary>
    public void Init()
    {
        if(m_Icon != null)
            m_Icon.gameObject.SetActive(true);
        if (m_Icon_Asset_Honor != null)
            m_Icon_Asset_Honor.gameObject.SetActive(true);
        if (m_Icon_Logo != null)
            m_Icon_Logo.gameObject.SetActive(false);
        if (m_Text_Title != null)
            m_Text_Title.gameObject.SetActive(true);
        if (m_Text_Sub != null)
            m_Text_Sub.gameObject.SetActive(true);
        if(m_Text_Value != null)
            m_Text_Value.gameObject.SetActive(false);
        if(m_Sprite_Limit != null)
            m_Sprite_Limit.gameObject.SetActive(false);
        if(m_Text_Sell != null)
            m_Text_Sell.gameObject.SetActive(false);
    }

    public void ChangeStateSoldOut()
    {
        // Transform tests use Unity's implicit bool conversion, which is false for null and for
        // destroyed objects, so missing children are skipped.
        if( m_Icon_Logo ) {
            m_Icon_Logo.gameObject.SetActive(false);
        }
        if( m_Icon_Frame_Hide ) {
            m_Icon_Frame_Hide.gameObject.SetActive(false);
        }
        if( m_Icon_Asset_Honor ) {
            m_Icon_Asset_Honor.gameObject.SetActive(false);
        }
        if( m_Text_Title ) {
            m_Text_Title.gameObject.SetActive(true);
        }
        if( m_Text_Sub ) {
            m_Text_Sub.gameObject.SetActive(true);
        }
        if( m_Text_Value ) {
            m_Text_Value.gameObject.SetActive(false);
        }
        if( m_Icon ) {
            m_Icon.gameObject.SetActive(true);
        }
        if( m_Text_Sell ) {
            m_Text_Sell.gameObject.SetActive(true);
        }

        if( m_ItemSpriteObject ) {
            // GetComponentsInChildren without includeInactive returns only active sprites. Each
            // one is tinted mid-grey at half alpha, which dims the icon to mark it sold out.
            SpriteBase[] sprites = m_ItemSpriteObject.transform.GetComponentsInChildren<SpriteBase>();
            foreach( SpriteBase sp in sprites ) {
                sp.Color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
            }
        }
    }

    /// <summary>
    /// Builds a category header row. The prefab must contain Icon, Icon_Asset/Honor, Text_Sub,
    /// Text_Title, Text_Value, Ribbon_Limet, IconFrameHide and Text_Sell, because the lines after
    /// the lookups dereference them without null checks.
    /// </summary>
    public void SetItemInfo(GameObject obj, PointMarketUIItemList.Category category)
    {
        pointMarketItemPrefab = obj;

        // Current Load
        UnsetItemInfo();

        m_Icon = pointMarketItemPrefab.transform.Find("Icon");
        m_Icon_Asset_Honor = pointMarketItemPrefab.transform.Find("Icon_Asset/Honor");
        m_Text_Sub = pointMarketItemPrefab.transform.Find("Text_Sub");
        m_Text_Title = pointMarketItemPrefab.transform.Find("Text_Title");
        m_Text_Value = pointMarketItemPrefab.transform.Find("Text_Value");
        m_Sprite_Limit = pointMarketItemPrefab.transform.Find("Ribbon_Limet");
        m_Icon_Frame_Hide = pointMarketItemPrefab.transform.Find("IconFrameHide");
        m_Text_Sell = pointMarketItemPrefab.transform.Find("Text_Sell");
        m_st_title = m_Text_Title.gameObject.GetComponent<SpriteText>();
        m_st_sub = m_Text_Sub.gameObject.GetComponent<SpriteText>();
        m_st_value = m_Text_Value.gameObject.GetComponent<SpriteText>();

        m_Icon_Asset_Honor.gameObject.SetActive(false);
        m_Text_Value.gameObject.SetActive(false);
        m_Sprite_Limit.gameObject.SetActive(false);
        m_Icon.gameObject.SetActive(false);
        m_Text_Sell.gameObject.SetActive(false);
        
        // Hides the logo picked by an earlier category bind before the switch chooses a new one;
        // otherwise two logos could stay visible.
        if( m_Icon_Logo ) {
            m_Icon_Logo.gameObject.SetActive( false );
        }

        // Stays 0 for a category the switch does not list. The sub text then shows zeros and
        // m_Icon_Logo keeps its previous value.
        int remainSeconds = 0;
        switch(category) {
        case PointMarketUIItemList.Category.DAILY:
            m_Icon_Logo = pointMarketItemPrefab.transform.Find("Logo_01Limited");
            m_st_title.Text = LocalizedText.GetText("Common_PointMarketDaily");
            // Subtracts the estimated server time from the category's last refresh time and
            // truncates to int. A result of 0 or less means the refresh moment has passed.
            remainSeconds = (int)(Game.pointMarketInfoList.LastRefreshTimeDaily - TWNetwork.EstimatedCurrentServerTime);
            break;
        case PointMarketUIItemList.Category.WEEKLY:
            m_Icon_Logo = pointMarketItemPrefab.transform.Find("Logo_02Hero");
            m_st_title.Text = LocalizedText.GetText("Common_PointMarketWeekly");
            remainSeconds = (int)(Game.pointMarketInfoList.LastRefreshTimeWeekly - TWNetwork.EstimatedCurrentServerTime);
            break;
        case PointMarketUIItemList.Category.MONTHLY:
            m_Icon_Logo = pointMarketItemPrefab.transform.Find("Logo_03Equip");
            m_st_title.Text = LocalizedText.GetText("Common_PointMarketMonthly");
            remainSeconds = (int)(Game.pointMarketInfoList.LastRefreshTimeMonthly - TWNetwork.EstimatedCurrentServerTime);
            break;
        }

        if (remainSeconds > 0)
        {
            int remainDay = TimeDealer.GetRemainDay(remainSeconds);
            int remainHour = TimeDealer.HMSToH(remainSeconds);
            int remainMinute = TimeDealer.HMSToM(remainSeconds);
            // When the hour count from HMSToH is 0 or 1, the same localized format gets a red
            // colour tag instead of white, marking an imminent refresh.
            if (remainHour > 1)
                Util.SetLocalize(m_st_sub, "PointMarketUIItem_RemainTimeCount", "[#ffffff]", remainDay, remainHour, remainMinute);
            else
                Util.SetLocalize(m_st_sub, "PointMarketUIItem_RemainTimeCount", "[#ff0000]", remainDay, remainHour, remainMinute);
        }
        else
        {
            // A refresh time already reached or passed shows zero days, hours and minutes in white
            // instead of a negative count.
            Util.SetLocalize(m_st_sub, "PointMarketUIItem_RemainTimeCount", "[#ffffff]", 0, 0, 0);
        }

        // Header rows show the frame cover and the category logo, which the product overload keeps
        // hidden.
        m_Icon_Frame_Hide.gameObject.SetActive(true);
        m_Icon_Logo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a product row. Although itemInfo is passed by ref, it is only read here and its
    /// reference is stored in m_ItemInfo.
    /// </summary>
    public void SetItemInfo(GameObject obj, ref PointMarketItem itemInfo)
    {
        pointMarketItemPrefab = obj;

        // Current Load
        UnsetItemInfo();

        m_ItemInfo = itemInfo;

        m_Icon = pointMarketItemPrefab.transform.Find("Icon");
        m_Icon_Asset_Honor = pointMarketItemPrefab.transform.Find("Icon_Asset/Honor");
        m_Text_Sub = pointMarketItemPrefab.transform.Find("Text_Sub");
        m_Text_Title = pointMarketItemPrefab.transform.Find("Text_Title");
        m_Text_Value = pointMarketItemPrefab.transform.Find("Text_Value");
        m_Sprite_Limit = pointMarketItemPrefab.transform.Find("Ribbon_Limet");
        m_Icon_Frame_Hide = pointMarketItemPrefab.transform.Find("IconFrameHide");
        m_Text_Sell = pointMarketItemPrefab.transform.Find("Text_Sell");
        m_st_title = m_Text_Title.gameObject.GetComponent<SpriteText>();
        // Unlike the category overload, no SpriteText is fetched from Text_Sub, because product
        // rows hide the sub text.
        m_st_value = m_Text_Value.gameObject.GetComponent<SpriteText>();

        // An empty slot hides the honor asset, value, ribbon and icon and leaves the sell label as
        // it was; title and sub are already hidden by UnsetItemInfo.
        if (m_ItemInfo == null)
        {
            m_Icon_Asset_Honor.gameObject.SetActive(false);
            m_Text_Value.gameObject.SetActive(false);
            m_Sprite_Limit.gameObject.SetActive(false);
            m_Icon.gameObject.SetActive(false);
            return;
        }

        m_Text_Sub.gameObject.SetActive(false);

        string strSpriteName = string.Empty;
        int rsc_id = 0;
        // Picks the title text and resource id per goods kind. A kind whose payload object is null
        // returns early, leaving the row partly set up. A kind not listed here, such as C_HONOR,
        // keeps an empty title and rsc_id 0.
        switch(m_ItemInfo.Kind)
        {
            case GarsaTo.TWGoodsType.Type.C_SKIN_PACK:
                if (m_ItemInfo.goods_skin_pack != null)
                {
                    // A skin pack title carries its count, so a pack with displayName "Pack" and
                    // Count 3 shows "Pack X 3".
                    strSpriteName = m_ItemInfo.goods_skin_pack.displayName + " X " + m_ItemInfo.Count;
                    rsc_id = m_ItemInfo.goods_skin_pack.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_UNIT:
                if (m_ItemInfo.UnitInstance != null)
                {
                    strSpriteName = m_ItemInfo.UnitInstance.rsc_master.name;
                    rsc_id = m_ItemInfo.UnitInstance.rsc_master.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_POWER_UP_MATERIAL:
                if (m_ItemInfo.rsc_material != null)
                {
                    strSpriteName = m_ItemInfo.rsc_material.displayName;
                    rsc_id = m_ItemInfo.rsc_material.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_COSTUME :
                if( m_ItemInfo.rsc_costume != null) {
                    strSpriteName = m_ItemInfo.rsc_costume.displayName;
                    rsc_id = m_ItemInfo.rsc_costume.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_DECO :
                if( m_ItemInfo.rsc_deco != null ) {
                    strSpriteName = m_ItemInfo.rsc_deco.displayName;
                    rsc_id = m_ItemInfo.rsc_deco.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_EQUIP_MATERIAL :
                if( m_ItemInfo.rsc_ematerial != null ) {
                    strSpriteName = m_ItemInfo.rsc_ematerial.displayName;
                    rsc_id = m_ItemInfo.rsc_ematerial.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_ITEM_EQUIP :
                if( m_ItemInfo.EquipItemInstance != null ) {
                    // Equipment uses the name of its type enum value as the title, not a display
                    // name.
                    strSpriteName = m_ItemInfo.EquipItemInstance.rsc_info.type.ToString();
                    rsc_id = m_ItemInfo.EquipItemInstance.rsc_id;
                }
                else return;
                break;
            case GarsaTo.TWGoodsType.Type.C_FIX_ITEM:
            case GarsaTo.TWGoodsType.Type.C_GEM : {
                if( m_ItemInfo.JewelItemInstance != null ) {
                    strSpriteName = TWGoodsTypeInstance.GetTextItemRscName( m_ItemInfo.Kind, m_ItemInfo.JewelItemInstance.rsc_id );
                    rsc_id = m_ItemInfo.JewelItemInstance.rsc_id;
                }
                else return;
                break;
            }
            case GarsaTo.TWGoodsType.Type.C_REWARD_COIN:
            case GarsaTo.TWGoodsType.Type.C_REWARD_CUBE :
            {
                // Coin and cube rewards append the count without spaces, so a count of 5 gives the
                // resource name followed by "x5".
                strSpriteName = TWGoodsTypeInstance.GetTextItemRscName(m_ItemInfo.Kind, 0) + "x" + m_ItemInfo.Count.ToString();
                rsc_id = 0;
                break;
            }
        }

        // Only honor goods show the honor asset; honor has no case in the switch above, so its
        // title stays empty.
        if(m_ItemInfo.Kind == GarsaTo.TWGoodsType.Type.C_HONOR)
        {
            m_Icon_Asset_Honor.gameObject.SetActive(true);
        }
        else
        {
            m_Icon_Asset_Honor.gameObject.SetActive(false);
        }

        m_Sprite_Limit.gameObject.SetActive(false);

        if (m_ItemInfo.soldOut == true)
        {
            m_Text_Sell.gameObject.SetActive(true);
        }
        else
        {
            m_Text_Sell.gameObject.SetActive(false);
        }

        m_Icon_Frame_Hide.gameObject.SetActive(false);

        m_st_title.Text = strSpriteName;
        // Price is formatted as a plain number; the trailing zeros are the extra arguments
        // GetTextItemAmount takes.
        m_st_value.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, m_ItemInfo.Price, 0, 0);

        if(m_Icon != null)
        {
            // CreateSpriteForUI reads the payload again from m_ItemInfo, so m_ItemInfo must be
            // assigned before this call.
            m_ItemSpriteObject = CreateSpriteForUI(m_ItemInfo.Kind, rsc_id);
            m_ItemSpriteObject.transform.parent = m_Icon;
            // Centres the icon on the Icon child and moves it one unit along local z from the Icon
            // origin.
            m_ItemSpriteObject.transform.localPosition = new Vector3(0f, 0f, -1f);
        }
    }

    /// <summary>
    /// Uses deferred Destroy, so the old icon lingers until end of frame but is detached at once
    /// and no longer moves with the row. Only six references are nulled; the logo, limit ribbon,
    /// sell label, SpriteText caches and m_ItemInfo are kept.
    /// </summary>
    public void UnsetItemInfo()
    {
        if(m_ItemSpriteObject != null)
        {
            m_ItemSpriteObject.transform.parent = null;
            UnityEngine.Object.Destroy(m_ItemSpriteObject);
            m_ItemSpriteObject = null;
        }

        if (m_Icon != null)
        {
            m_Icon.gameObject.SetActive(false);
        }
        if (m_Icon_Asset_Honor != null)
        {
            m_Icon_Asset_Honor.gameObject.SetActive(false);
        }
        if (m_Text_Title != null)
        {
            m_Text_Title.gameObject.SetActive(false);
        }
        if (m_Text_Sub != null)
        {
            m_Text_Sub.gameObject.SetActive(false);
        }
        if (m_Text_Value != null)
        {
            m_Text_Value.gameObject.SetActive(false);
        }
        if( m_Icon_Frame_Hide ) {
            m_Icon_Frame_Hide.gameObject.SetActive(false);
        }

        m_Icon = null;
        m_Icon_Asset_Honor = null;
        m_Text_Title = null;
        m_Text_Sub = null;
        m_Text_Value = null;
        m_Icon_Frame_Hide = null;
    }

    //////////////////////////////////////
    GameObject CreateSpriteForUI(GarsaTo.TWGoodsType.Type type, int rsc_id)
    {
        // Creates a fresh, unpooled icon object for the goods kind and returns it, or null for
        // kinds without a case. Every case except the skin pack reads its data from m_ItemInfo
        // rather than from rsc_id.
        float width = ItemIconSize;
        float height = ItemIconSize;
        GameObject resultGameObject = null;
        switch(type)
        {
            case GarsaTo.TWGoodsType.Type.C_SKIN_PACK :
            {
                // A skin pack has no unit instance of its own, so a temporary TWUnitInstance is
                // built from rsc_id, takes its grade from the master rarity, and is shown with the
                // fragment mark.
                TWUnitInstance unit_Type = ScriptableObject.CreateInstance<TWUnitInstance>();
                unit_Type.rsc_id = rsc_id;
                unit_Type.grade = unit_Type.rsc_master.rarity;

                GameObject skinPackobj = new GameObject("sprite");
                UnitIcon skinPackIcon = skinPackobj.AddComponent<UnitIcon>();
                // The icon is kept out of any object pool, which fits UnsetItemInfo and OnDestroy
                // destroying it directly rather than returning it.
                skinPackIcon.SetUseObjectPool(false);
                skinPackIcon.SetUnit(unit_Type);

                skinPackIcon.SetSize(width, height);
                skinPackIcon.SetLayer(Game.modelessLayer);
                skinPackIcon.MarkPowerupLv(false);
                skinPackIcon.MarkUnitLv(false);
                skinPackIcon.MarkFragment(true);


                resultGameObject = skinPackobj;
                break;
            }
            case GarsaTo.TWGoodsType.Type.C_UNIT:
            {
                GameObject costumeobj = new GameObject("sprite");
                UnitIcon costumeIcon = costumeobj.AddComponent<UnitIcon>();
                costumeIcon.SetUseObjectPool(false);
                costumeIcon.SetUnit(m_ItemInfo.UnitInstance);

                costumeIcon.SetSize(width, height);
                costumeIcon.SetLayer(Game.modelessLayer);
                costumeIcon.MarkPowerupLv(false);
                // Unit icons show the unit level, while skin-pack icons show the fragment mark
                // instead.
                costumeIcon.MarkUnitLv(true);

                resultGameObject = costumeobj;
                break;
            }
            case GarsaTo.TWGoodsType.Type.C_POWER_UP_MATERIAL:
            {
                GameObject goodsobj = new GameObject("sprite");
                ItemIcon goodsIcon = goodsobj.AddComponent<ItemIcon>();
                goodsIcon.SetUseObjectPool(false);
                goodsIcon.SetItem(m_ItemInfo.rsc_material);

                goodsIcon.SetSize(width, height);
                goodsIcon.SetLayer(Game.modelessLayer);

                resultGameObject = goodsobj;
                break;
            }

            case GarsaTo.TWGoodsType.Type.C_COSTUME :
            {
                GameObject costumeobj = new GameObject("sprite");
                ItemIcon costumeIcon = costumeobj.AddComponent<ItemIcon>();
                costumeIcon.SetUseObjectPool(false);
                costumeIcon.SetItem(m_ItemInfo.rsc_costume);

                costumeIcon.SetSize(width, height);
                costumeIcon.SetLayer(Game.modelessLayer);

                resultGameObject = costumeobj;
                break;
            }
            case GarsaTo.TWGoodsType.Type.C_DECO :
            {
                GameObject decoobj = new GameObject("sprite");
                ItemIcon decoIcon = decoobj.AddComponent<ItemIcon>();
                decoIcon.SetUseObjectPool(false);
                decoIcon.SetItem(m_ItemInfo.rsc_deco);

                decoIcon.SetSize(width, height);
                decoIcon.SetLayer(Game.modelessLayer);

                resultGameObject = decoobj;
                break;
            }

            case GarsaTo.TWGoodsType.Type.C_EQUIP_MATERIAL :
            {
                GameObject goodsobj = new GameObject("sprite");
                ItemIcon goodsIcon = goodsobj.AddComponent<ItemIcon>();
                goodsIcon.SetUseObjectPool(false);
                goodsIcon.SetItem(m_ItemInfo.rsc_ematerial);

                goodsIcon.SetSize(width, height);
                goodsIcon.SetLayer(Game.modelessLayer);

                resultGameObject = goodsobj;
                break;
            }

            case GarsaTo.TWGoodsType.Type.C_ITEM_EQUIP :
            {
                GameObject equipObj = new GameObject("sprite");
                ItemIcon equipIcon = equipObj.AddComponent<ItemIcon>();
                equipIcon.SetUseObjectPool(false);
                equipIcon.SetItem(m_ItemInfo.EquipItemInstance);

                equipIcon.SetSize(width, height);
                equipIcon.SetLayer(Game.modelessLayer);

                resultGameObject = equipObj;
                break;
            }

            // 현재 파라미터는 무시하도록 되어있습니다.
            case GarsaTo.TWGoodsType.Type.C_GEM:
            case GarsaTo.TWGoodsType.Type.C_FIX_ITEM:
            {
                // Gems and fixed items take their id from JewelItemInstance rather than from the
                // rsc_id argument, and get no SetSize or SetLayer call.
                GameObject assetObj = TWGoodsTypeInstance.CreateGoodsIcon( type
                                                                                      , TWGoodsTypeInstance.ITEM_UISIZE_TYPE.COUNT
                                                                                      , m_ItemInfo.JewelItemInstance.rsc_id, 0f, 0f, false );

                resultGameObject = assetObj;
                break;
            }

            case GarsaTo.TWGoodsType.Type.C_REWARD_COIN:
            case GarsaTo.TWGoodsType.Type.C_REWARD_CUBE:
            {
                // Reward coins and cubes are drawn by kind alone, with id 0, matching the rsc_id 0
                // set in SetItemInfo.
                GameObject assetObj = TWGoodsTypeInstance.CreateGoodsIcon(type, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.COUNT
                                                                                        , 0, 0f, 0f, false);

                resultGameObject = assetObj;

                break;
            }
            default :
            {
                break;
            }

        }

        return resultGameObject;
    }
       

    /// <summary>
    /// Returns -1 when no product has been bound, otherwise the bound product's ProductID; a later
    /// category bind does not reset it.
    /// </summary>
    public int GetGoodID()
    {
        if(m_ItemInfo == null)
            return -1;

        return m_ItemInfo.ProductID;
    }
}
