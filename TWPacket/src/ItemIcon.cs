/*
 * Base icon for an item. A child object named "Sprite" holds the picture, and mark prefabs are
 * made lazily on the icon's own object and then only toggled. SetItem clears the icon and turns on
 * the marks that the item's type needs. RefreshSprite then builds the picture through
 * TPOIconCreater, and RefreshSpec fills the mark texts it fetches from tMarkDic, so those marks
 * must exist first. The setup paths spread the layer to all children and call SetSize, which
 * rescales only the marks made before it. With pooling on, the sprite comes from and goes back to
 * TWObjectPoolManager under the TPOSprite key.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class ItemIcon : MonoBehaviour,
    IPoolingObject,
    IElementIcon
{
    protected TWElementSO m_item;
    /// <summary>
    /// Kept apart from tMarkDic so that IsBlinded reports whether the blind mark is shown now, not
    /// just whether it was ever made.
    /// </summary>
    bool m_blinded = false;
    /// <summary>
    /// Stays null until MarkObj is first read, so a non-null value tells ReleaseObject and
    /// SetUseObjectPool that a mark was made.
    /// </summary>
    GameObject m_marksObj = null;
    /// <summary>
    /// The "Sprite" child. It is null until ItemSpriteObj finds or creates it, and is set back to
    /// null when ReleaseObject returns it to the pool.
    /// </summary>
    protected GameObject m_itemSprite = null;
    protected Sprite m_sprite = null;
    private int nDrawLayer = 0;

    public enum MarkType
    {
        MarkType_Condition,
        MarkType_New,
        MarkType_Target,
        MarkType_Material,
        MarkType_Using,
        MarkType_Select,
        MarkType_Blind,
        MarkType_PowerupLv,
        MarkType_JewelLv,
        MarkType_Check,
        MarkType_Socket,
        MarkType_Max,
    }

    /// <summary>
    /// Indexed by (int)MarkType, so the entries must stay in enum order. Each gives a prefab path
    /// and a local z offset for one of the 11 mark types; MarkType_Max has no entry.
    /// </summary>
    private NordaZa.Tuple<string, float>[] MarkInfo =
    {
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_ConditionEquip", -2.2f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_New", -2.2f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Target", -2.6f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Material", -2.6f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Using", -2.2f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Select", -2.4f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Blind", -2.3f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Powerup", -2.1f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_JewelLv", -2.1f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Check", -2.7f),
        new NordaZa.Tuple<string, float>("Prefabs/Mark/Mark_Socket", -2.1f),
    };

    /// <summary>
    /// Mark objects by type. An entry stays after UnSetMark hides it and is removed only by
    /// InitMarkDic.
    /// </summary>
    private Dictionary<MarkType, GameObject> tMarkDic = new Dictionary<MarkType, GameObject>();
    /// <summary>
    /// Item1 is the empty-socket object and Item2 the filled-socket object, one pair per slot.
    /// MarkSocket(true) builds the list and MarkSocket(false) empties it.
    /// </summary>
    private List<NordaZa.Tuple<GameObject, GameObject>> m_socketIconList = new List<NordaZa.Tuple<GameObject, GameObject>>();

    /// <summary>
    /// Clear resets this to 132x132, so a size set before SetItem is replaced by the default.
    /// </summary>
    protected Vector2 iconSize = new Vector2(132, 132);

    /// <summary>
    /// Jewel and ticket pictures are drawn at three quarters of iconSize, e.g. 99 for 132.
    /// </summary>
    protected const float JewelScale = 0.75f;
    protected const float ticketScale = 0.75f;


    /// <summary>
    /// Chooses whether ItemSpriteObj takes the sprite from the pool or instantiates it, and whether
    /// ReleaseObject does anything.
    /// </summary>
    bool bUseObjectPool = true;

    public ItemIcon()
    {
    }

    /// <summary>
    /// Destroys the marks, detaches the item sprite and returns it to the pool, then clears the
    /// cached references so the next read builds them again.
    /// </summary>
    public void ReleaseObject()
    {
        if (bUseObjectPool == false)
        {
            return;
        }

        // m_marksObj is non-null only after a mark was made, so an icon that never made one
        // releases nothing here.
        if (m_marksObj != null)
        {
            InitMarkDic();
            m_marksObj = null;

            // Takes the sprite out of any SpriteManager before it goes back to the pool.
            SetManagerIcon(null);
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TPOSprite", m_itemSprite);

            m_itemSprite = null;
            m_sprite = null;
        }
    }

    private GameObject MarkObj
    {
        get
        {
            // The marks live directly on this icon's own object.
            if (m_marksObj == null)
                m_marksObj = this.gameObject;
            return m_marksObj;
        }
    }
    /// <summary>
    /// A mark's prefab is made under MarkObj the first time it is set, at the depth MarkInfo gives it, and is only
    /// shown or hidden after that.
    /// </summary>
    private void SetMark(MarkType type)
    {
        GameObject mark;
        // The null test also rebuilds an entry whose object was destroyed, since a destroyed Unity
        // object compares equal to null.
        if (!tMarkDic.TryGetValue(type, out mark) || mark == null)
        {
            NordaZa.Tuple<string, float> info = MarkInfo[(int)type];
            mark = UnityEngine.Object.Instantiate(Game.contents.Load(info.Item1, typeof(GameObject))) as GameObject;
            mark.transform.parent = MarkObj.transform;
            // Item2 is the z offset, e.g. -2.7 for the Check mark.
            mark.transform.localPosition = new Vector3(0f, 0f, info.Item2);
            // The mark keeps scale 1 until the next SetSize, which is why the setup paths call
            // SetSize after making marks.
            mark.transform.localScale = Vector3.one;
            mark.layer = MarkObj.layer;
            tMarkDic[type] = mark;
        }
        mark.SetActive(true);
    }

    private void UnSetMark(MarkType type)
    {
        GameObject mark;
        if (tMarkDic.TryGetValue(type, out mark) && mark != null)
        {
            mark.SetActive(false);
        }
    }

    /// <summary>
    /// As for UnitIcon: 132 is the base pixel size, so the scale is size/132. The marks made so far and the item
    /// sprite, if there is one, are rescaled.
    /// </summary>
    public void SetSize(float x, float y)
    {
        iconSize = new Vector2(x, y);

        foreach (GameObject mark in tMarkDic.Values)
        {
            if (mark != null)
            {
                // E.g. a 66x66 icon gives the marks a scale of 0.5 by 0.5.
                mark.transform.localScale = new Vector3(x / 132f, y / 132f, 1);
            }
        }

        if (m_itemSprite != null)
        {
            m_itemSprite.transform.localScale = new Vector3(x / 132f, y / 132f, 1);
        }
    }

    // Destroys every mark made so far, so a pooled icon comes back without them.
    private void InitMarkDic()
    {
        foreach (GameObject mark in tMarkDic.Values)
        {
            if (mark != null)
            {
                // Destroy takes effect later, but clearing the dictionary drops the entries at
                // once, so SetMark makes fresh marks.
                UnityEngine.Object.Destroy(mark);
            }
        }
        tMarkDic.Clear();
    }

    protected GameObject ItemSpriteObj
    {
        get
        {
            // The sprite is made once and cached; a child already named "Sprite" is reused before
            // a new one is made.
            if (m_itemSprite == null)
            {
                Transform tr = this.transform.Find("Sprite");
                if (tr == null)
                {
                    if (bUseObjectPool == true)
                    {
                        m_itemSprite = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/TPOSprite");
                        Util.DestroyAllChildren(m_itemSprite);
                    }
                    else
                    {
                        m_itemSprite = Object.Instantiate(Game.contents.Load("Prefabs/TPOSprite", typeof(GameObject))) as GameObject;
                    }
                    m_itemSprite.transform.parent = this.transform;
                    // Placed at z -1 and named "Sprite" so that the Find above locates it on later
                    // reads.
                    m_itemSprite.transform.localPosition = new Vector3(0, 0, -1.0f);
                    m_itemSprite.transform.localScale = Vector3.one;
                    m_itemSprite.name = "Sprite";
                }
                else
                {
                    m_itemSprite = tr.gameObject;
                }
            }
            return m_itemSprite;
        }
    }
    protected Sprite SpriteObj
    {
        get
        {
            // Reading ItemSpriteObj here creates the item sprite if there is none; the Sprite
            // component is then cached.
            if (m_sprite == null)
                m_sprite = ItemSpriteObj.GetComponent<Sprite>();
            return m_sprite;
        }
    }

    void Awake()
    {
    }
    public void SetUseObjectPool(bool onoff)
    {
        // Releases under the current pooling mode before switching, so a pooled sprite goes back
        // to the pool rather than being kept under the new mode.
        if (bUseObjectPool)
        {
            if (m_marksObj)
            {
                ReleaseObject();
            }
        }

        bUseObjectPool = onoff;
    }

    /// <summary>
    /// Does nothing here; subclasses override it to move the item sprite into or out of a
    /// SpriteManager.
    /// </summary>
    public virtual void SetManagerIcon(SpriteManager sm)
    {
    }

    /// <summary>
    /// Hides every mark except the condition mark, without destroying any, then sets layers and
    /// size. The SetItemLv callers then show their own marks.
    /// </summary>
    private void CommonSetItemLv()
    {
        MarkCheck(false);
        MarkMaterial(false);
        MarkNew(false);
        MarkSelect(false);
        MarkTarget(false);
        MarkUsing(false);
        SetBlind(false);

        MarkPowerupLv(false);
        MarkSocket(false);
        MarkJewelLv(false);

        Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
        this.gameObject.layer = Game.modelessUILayer;
        SetLayer(this.gameObject.layer);
        this.SetSize(iconSize.x, iconSize.y);
    }

    /// <summary>
    /// Shows the power-up and jewel-level marks with the given alpha. For example, powerUp 3 and
    /// level 5 give "+3" and "Lv.5", while powerUp 0 leaves the power-up text empty.
    /// </summary>
    public void SetItemLvUnit(GarsaTo.TWGoodsType.Type type, int level, int powerUp, float alpah)
    {
        CommonSetItemLv();

        MarkPowerupLv(true);
        MarkJewelLv(true);
        SpriteText markObj = tMarkDic[MarkType.MarkType_PowerupLv].transform.Find("PowerUpLv").GetComponent<SpriteText>();
        if (powerUp > 0)
        {
            Util.SetLocalizeText(markObj, "+" + powerUp.ToString());
        }
        else
        {
            Util.SetLocalizeText(markObj, string.Empty);
        }
        markObj.Hide(false);
        Color col = markObj.Color;
        // Only the alpha changes; the colour channels already on the text are kept.
        markObj.SetColor(new Color(col.r, col.g, col.b, alpah));


        SpriteText jewelMarkObj = tMarkDic[MarkType.MarkType_JewelLv].transform.Find("JewelLvMark").GetComponent<SpriteText>();
        Util.SetLocalizeText(jewelMarkObj, "Lv." + level.ToString());
        Color jewelCol = jewelMarkObj.Color;
        jewelMarkObj.SetColor(new Color(jewelCol.r, jewelCol.g, jewelCol.b, alpah));
        jewelMarkObj.Hide(false);
    }

    /// <summary>
    /// Writes powerUp into the jewel-level text as "Lv.N", e.g. 2 gives "Lv.2".
    /// </summary>
    public void SetItemLvJewelEquip(GarsaTo.TWGoodsType.Type type, int powerUp, float alpah)
    {
        CommonSetItemLv();

        MarkJewelLv(true);
        SpriteText col = tMarkDic[MarkType.MarkType_JewelLv].transform.Find("JewelLvMark").GetComponent<SpriteText>();
        Util.SetLocalizeText(col, "Lv." + powerUp.ToString());
        Color colrgb = col.Color;
        col.SetColor(new Color(colrgb.r, colrgb.g, colrgb.b, alpah));

        // Run again because the jewel-level mark may have been made after the SetSize inside
        // CommonSetItemLv.
        SetSize(iconSize.x, iconSize.y);
        col.Hide(false);
    }

    public virtual void SetItem(TWElementSO item)
    {
        // Clear resets iconSize to 132x132 and drops the previous marks before any are made for
        // the new item.
        Clear();

        m_item = item;
        if (m_item == null)
            return;

        // The as-cast result is tested as a condition, which holds only when m_item is of that
        // type.
        if (m_item as TWEquipmentInstance)
        {
            MarkPowerupLv(true);
            MarkSocket(true);
            MarkCondition(true);
            // Needs the slot list that MarkSocket(true) has just built.
            RefreshSocket();
        }
        else if (m_item as TWJewelInstance)
        {
            MarkJewelLv(true);
        }

        RefreshSprite();
        // Must follow the mark calls above, because it fetches the power-up, jewel-level and
        // condition marks from tMarkDic.
        RefreshSpec();

        Util.SetSpriteLayer(this.gameObject, Game.modelessLayer);
        this.gameObject.layer = Game.modelessUILayer;
        SetLayer(this.gameObject.layer);
        // Runs last, so the marks made above get the iconSize scale.
        this.SetSize(iconSize.x, iconSize.y);
    }

    public TWElementSO GetItem()
    {
        return m_item;
    }

    public virtual void RefreshSprite()
    {
        // Reading SpriteObj here creates the item sprite if needed; the sprite then stays hidden
        // and inactive unless there is an item.
        SpriteObj.Hide(true);
        ItemSpriteObj.SetActive(false);
        if (m_item != null)
        {
            ItemSpriteObj.SetActive(true);
            SpriteObj.Hide(false);
            // A sprite handed to a SpriteManager by SetManagerIcon is switched back to unmanaged
            // before its picture is rebuilt.
            if (SpriteObj.Managed || SpriteObj.manager != null)
                SpriteObj.Managed = false;

            if (m_item as TWEquipmentInstance)
            {
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.EQUIP_ITEM, ItemSpriteObj.transform, ((int)((m_item as TWEquipmentInstance).rsc_info.type)).ToString(), iconSize.x, iconSize.y);
            }
            else if (m_item as TWJewelInstance)
            {
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.JEWEL, ItemSpriteObj.transform, ((m_item as TWJewelInstance).rsc_id).ToString(), iconSize.x * JewelScale, iconSize.y * JewelScale);
            }
            else if (m_item as TWUnitTicketInstance)
            {
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWUnitTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                // The ticket type modulo 5 picks the glow kind, e.g. type 7 gives kind 2.
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
            }
            else if (m_item as TWEquipmentTicketInstance)
            {
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWEquipmentTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
            }
            else if (m_item as TWJewelTicketInstance)
            {
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.SUMMON, ItemSpriteObj.transform, ((int)((m_item as TWJewelTicketInstance).type)).ToString(), iconSize.x * ticketScale, iconSize.y * ticketScale);
                int nTicketKind = (int)((m_item as TWGoodsInstance).type) % 5;
                TPOIconCreater.miniCreateEffectGlowSprite((TPOIconCreater.GLOW_TYPE)nTicketKind, ItemSpriteObj.transform);
            }
            else if (m_item as TWBoosterInstance)
            {
                // Booster pictures use the same 0.75 scale, written out here as a literal.
                bool ret = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.BOOSTER, ItemSpriteObj.transform
                                                                    , ((int)((m_item as TWBoosterInstance).type)).ToString(), iconSize.x * 0.75f, iconSize.y * 0.75f);
            }
        }
    }

    public void RefreshSpec()
    {
        int powerupLv = 0;
        if (m_item as TWEquipmentInstance)
        {
            powerupLv = (m_item as TWEquipmentInstance).powerupLevel;
            // Fetched by indexer, so the power-up mark must already exist, as SetItem ensures for
            // equipment.
            SpriteText objPowerupLv = tMarkDic[MarkType.MarkType_PowerupLv].transform.Find("PowerUpLv").GetComponent<SpriteText>();
            if (powerupLv > 0)
            {
                // E.g. level 4 shows "+4"; a level of 0 or below leaves the text empty.
                Util.SetLocalizeText(objPowerupLv, "+" + powerupLv.ToString());
            }
            else
            {
                Util.SetLocalizeText(objPowerupLv, string.Empty);
            }
            objPowerupLv.Hide(false);

        }
        else if (m_item as TWJewelInstance)
        {
            powerupLv = (m_item as TWJewelInstance).powerupLevel;
            SpriteText objPowerupLv = tMarkDic[MarkType.MarkType_JewelLv].transform.Find("JewelLvMark").GetComponent<SpriteText>();
            Util.SetLocalizeText(objPowerupLv, "Lv." + powerupLv.ToString());
            objPowerupLv.Hide(false);
        }

        // EquipType
        if (tMarkDic.ContainsKey(MarkType.MarkType_Condition))
        {
            // The condition mark has weapon, armor and accessory children. WEAPON shows weapon,
            // ACCESSORY_A shows armor and ACCESSORY_B shows accessory; any other type leaves the
            // children as they were.
            GameObject objWeapon = tMarkDic[MarkType.MarkType_Condition].transform.Find("weapon").gameObject;
            GameObject objArmor = tMarkDic[MarkType.MarkType_Condition].transform.Find("armor").gameObject;
            GameObject objAccessory = tMarkDic[MarkType.MarkType_Condition].transform.Find("accessory").gameObject;

            if (m_item as TWEquipmentInstance)
            {
                TWEquipmentInstance equipInstance = m_item as TWEquipmentInstance;

                switch (equipInstance.rsc_info.type)
                {
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
                        {
                            objWeapon.SetActive(true);
                            objArmor.SetActive(false);
                            objAccessory.SetActive(false);
                        }
                        break;
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
                        {
                            objWeapon.SetActive(false);
                            objArmor.SetActive(true);
                            objAccessory.SetActive(false);
                        }
                        break;
                    case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
                        {
                            objWeapon.SetActive(false);
                            objArmor.SetActive(false);
                            objAccessory.SetActive(true);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any non-equipment item hides all three.
                objWeapon.SetActive(false);
                objArmor.SetActive(false);
                objAccessory.SetActive(false);
            }
        }
    }

    public void Clear()
    {
        // Tested on the field rather than through ItemSpriteObj, so Clear does not create a sprite
        // only to hide it.
        if (m_itemSprite != null)
        {
            ItemSpriteObj.SetActive(false);
        }
        InitMarkDic();
        Util.DestroyAllChildren(this.gameObject);
        iconSize = new Vector2(132, 132);
        m_item = null;
    }

    public void MarkNew(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_New);
        }
        else
        {
            UnSetMark(MarkType.MarkType_New);
        }
    }

    public void MarkPowerupLv(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_PowerupLv);
        }
        else
        {
            UnSetMark(MarkType.MarkType_PowerupLv);
        }
    }

    public void MarkJewelLv(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_JewelLv);
        }
        else
        {
            UnSetMark(MarkType.MarkType_JewelLv);
        }
    }

    public void MarkTarget(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Target);
            // The prefab's TEXT child gets the localized key each time the mark is shown.
            Util.SetLocalize(tMarkDic[MarkType.MarkType_Target].transform, "TEXT", "Common_Target", new object[0]);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Target);
        }
    }

    public void MarkMaterial(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Material);
            Util.SetLocalize(tMarkDic[MarkType.MarkType_Material].transform, "TEXT", "Common_Material", new object[0]);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Material);
        }
    }

    public void MarkUsing(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Using);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Using);
        }
    }

    public void MarkSelect(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Select);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Select);
        }
    }

    public void MarkCheck(bool val, int cValue = 0)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Check);
            // A cValue of 1 shows ON, 0 shows OFF, and any other value hides both.
            tMarkDic[MarkType.MarkType_Check].transform.Find("ON").gameObject.SetActive(cValue == 1);
            tMarkDic[MarkType.MarkType_Check].transform.Find("OFF").gameObject.SetActive(cValue == 0);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Check);
        }
    }

    public void MarkSocket(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Socket);
            // Cleared first so that repeated calls keep the list at four pairs.
            m_socketIconList.Clear();
            for (int i = 0; i < 4; i++)
            {
                // The children are found as Socket1 to Socket4 and EmptySocket1 to EmptySocket4.
                GameObject socketSprite = tMarkDic[MarkType.MarkType_Socket].transform.Find(Util.Concat(new object[] { "Socket", (i + 1).ToString() })).gameObject;
                GameObject emptySprite = tMarkDic[MarkType.MarkType_Socket].transform.Find(Util.Concat(new object[] { "EmptySocket", (i + 1).ToString() })).gameObject;
                m_socketIconList.Add(new NordaZa.Tuple<GameObject, GameObject>(emptySprite, socketSprite));
            }
        }
        else
        {
            UnSetMark(MarkType.MarkType_Socket);
            // With the list empty, RefreshSocket does nothing.
            m_socketIconList.Clear();
        }
    }

    public void MarkCondition(bool val)
    {
        if (val)
        {
            SetMark(MarkType.MarkType_Condition);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Condition);
        }
    }

    public void SetBlind(bool blind)
    {
        m_blinded = blind;

        if (blind)
        {
            SetMark(MarkType.MarkType_Blind);
        }
        else
        {
            UnSetMark(MarkType.MarkType_Blind);
        }
    }

    public void SetLayer(int layer)
    {
        gameObject.layer = layer;

        // The true argument includes inactive children, so hidden marks get the layer too; the
        // result also contains this object's own transform.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            child.gameObject.layer = layer;
        }
    }

    public void SetLayer(string layerName)
    {
        gameObject.layer = LayerMask.NameToLayer(layerName);

        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }

    public void SetHidden(bool bHide)
    {
        // Hides or shows only the SpriteRoot and SpriteText parts, inactive ones included; the
        // active states stay as they are.
        SpriteRoot[] children = gameObject.GetComponentsInChildren<SpriteRoot>(true);
        foreach (SpriteRoot child in children)
        {
            child.Hide(bHide);
        }

        SpriteText[] spriteTextList = gameObject.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText spriteText in spriteTextList)
        {
            spriteText.Hide(bHide);
        }
    }

    public bool IsTarget()
    {
        // This and the checks like it read tMarkDic. They stay true once the mark has been made,
        // even after it has been hidden, until InitMarkDic runs.
        return tMarkDic.ContainsKey(MarkType.MarkType_Target);
    }

    public bool IsMaterial()
    {
        return tMarkDic.ContainsKey(MarkType.MarkType_Material);
    }

    public bool IsUsing()
    {
        return tMarkDic.ContainsKey(MarkType.MarkType_Using);
    }

    public bool IsBlinded()
    {
        return m_blinded;
    }
    public bool IsSocket()
    {
        return tMarkDic.ContainsKey(MarkType.MarkType_Socket);
    }

    /// <summary>
    /// Shows, for each of the four socket slots, the jewel mark when a jewel sits in it, the empty
    /// mark when the slot is open but empty, and neither beyond the equipment's socket count.
    /// </summary>
    public void RefreshSocket()
    {
        TWEquipmentInstance equipment = m_item as TWEquipmentInstance;
        for (int i = 0; i < m_socketIconList.Count; i++)
        {
            // E.g. socketCount 2 with a jewel in slot 0: slot 0 shows the filled mark, slot 1 the
            // empty mark, and slots 2 and 3 neither.
            bool opened = equipment != null && i < equipment.socketCount;
            bool filled = opened && equipment.GetJewelInstance(i) != null;
            m_socketIconList[i].Item1.SetActive(opened && !filled);
            m_socketIconList[i].Item2.SetActive(filled);
        }
    }

    /// <summary>
    /// Scales the marks made so far by the ratio the icon's sprite was resized with.
    /// </summary>
    public void MarkSize(float ratio)
    {
        foreach (GameObject mark in tMarkDic.Values)
        {
            if (mark != null)
            {
                // Sets the scale outright, replacing what SetSize set; the item sprite is not
                // touched.
                mark.transform.localScale = new Vector3(ratio, ratio, 1);
            }
        }
    }
}
