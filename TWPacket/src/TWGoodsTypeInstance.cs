/*
 * Holds one goods entry as a type, id, amount, limit date and an attached element object, and
 * collects the static helpers that turn goods data into objects, text and icons.
 * CreateElementSOFromTypeJSONParam builds a unit, equipment, jewel or ticket ScriptableObject from
 * a JSON object, taking mounted equipment from the shared Game and Battle dictionaries and handing
 * Game.jewelInstanceDic to socket setup. GetTextItemAmount formats an amount and, in its two name
 * modes, relies on GetTextItemRscName to pick a localized key from type and id. CreateGoodsIcon
 * instantiates a prefab from Prefabs/ItemSprites named by type number or id, scales sprite and
 * glow by one of the public ITEMSIZE factors, then positions it and toggles its glow.
 */
using UnityEngine;
using GarsaTo;

public class TWGoodsTypeInstance
{
    private TWGoodsType.Type _type;
    private int _id;
    private int _reward_amount;
    private long _limit_date;
    /// <summary>
    /// Element object attached to this entry; neither constructor sets it, so it stays null until
    /// assigned through gi.
    /// </summary>
    private TWElementSO _gi;

    /// <summary>
    /// Leaves every field at its default: type is the enum's zero value, id, amount and limit date
    /// are 0, and gi is null.
    /// </summary>
    public TWGoodsTypeInstance()
    {
    }

    /// <summary>
    /// Amount and limit date default to 0 when omitted; gi is not set here.
    /// </summary>
    public TWGoodsTypeInstance(TWGoodsType.Type argType, int argId, int argRewardAmount=0, long argLimitDate=0)
    {
        _type = argType;
        _id = argId;
        _reward_amount = argRewardAmount;
        _limit_date = argLimitDate;
    }

    /// <summary>
    /// Scale factors for the ITEM_UISIZE_TYPE members; they multiply the prefab's current sprite
    /// size, so 1.0 would keep it. They are public, static and writable, so a change affects every
    /// icon scaled afterwards. XSMALL at 0.9 lies between MEDIUM and LARGE rather than below SMALL.
    /// </summary>
    public static float ITEMSIZE_XSMALL = 0.9f;
    public static float ITEMSIZE_SMALL = 0.44f;
    public static float ITEMSIZE_MEDIUM = 0.7f;
    public static float ITEMSIZE_LARGE = 1.04f;
    public static float ITEMSIZE_XLARGE = 1.38f;
    public static float ITEMSIZE_XXLARGE = 1.8f;
    public static float ITEMSIZE_XXXLARGE = 1.95f;


    public TWGoodsType.Type type
    {
        get { return _type; }
        set { _type = value; }
    }

    public int id
    {
        get { return _id; }
        set { _id = value; }
    }

    public int reward_amount
    {
        get { return _reward_amount; }
        set { _reward_amount = value; }
    }

    public long limit_date
    {
        get { return _limit_date; }
        set { _limit_date = value; }
    }

    public TWElementSO gi
    {
        get { return _gi; }
        set { _gi = value; }
    }

    /// <summary>
    /// Chooses the text GetTextItemAmount builds: NUMBER gives the bare amount, DIR_STRING_ONLY
    /// prefixes x, the two CALC_..._AMOUNT members prefix + or -, and the two
    /// CALC_UNIT_CHAPTER_JEWEL members produce an item name, with or without the amount.
    /// </summary>
    public enum AMOUNT_DISPLAY_TYPE
    {
        DIR_STRING_ONLY,
        NUMBER,
        CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT,
        CALC_ADDITION_AMOUNT,
        CALC_SUBTRACTION_AMOUNT,
        CALC_UNIT_CHAPTER_JEWEL_ONLY
    }

    /// <summary>
    /// Each member up to XXXLARGE maps to the ITEMSIZE_ factor with the same suffix; COUNT has no
    /// factor, so SetGoodsTypeGameObject leaves the size as it is and SetItemForPopup scales by
    /// 1.0.
    /// </summary>
    public enum ITEM_UISIZE_TYPE
    {
        ITEM_SIZE_XSMALL,
        ITEM_SIZE_SMALL,
        ITEM_SIZE_MEDIUM,
        ITEM_SIZE_LARGE,
        ITEM_SIZE_XLARGE,
        ITEM_SIZE_XXLARGE,
        ITEM_SIZE_XXXLARGE,
        COUNT
    }

    /// <summary>
    /// Builds a new ScriptableObject for unit, equipment, jewel and the three ticket types from one
    /// JSON object. Numeric fields are read through .n and cast to int where the target needs it,
    /// which truncates any fraction. GetField results are used directly except where HasField or an
    /// explicit test guards them, so the JSON is expected to carry each unguarded key for its type.
    /// </summary>
    public static TWElementSO CreateElementSOFromTypeJSONParam(TWGoodsType.Type argType, JSONObject argJSONParam)
    {
        TWElementSO wResultEso = null;

        switch (argType)
        {
            
            case TWGoodsType.Type.UNIT:
                TWUnitInstance wUnitEso = ScriptableObject.CreateInstance<TWUnitInstance>();

                // The unit id keeps the raw JSON number without an int cast, while the other unit
                // fields below are truncated to int.
                wUnitEso.id = argJSONParam.GetField("unit_id").n;
                wUnitEso.rsc_id = (int)argJSONParam.GetField("unit_rsc_id").n;
                wUnitEso.unit_exp = (int)argJSONParam.GetField("exp").n;
                wUnitEso.level = (int)argJSONParam.GetField("level_now").n;
                wUnitEso.unit_max_lv = (int)argJSONParam.GetField("level_max").n;
                wUnitEso.powerup_bonus_rate = (int)argJSONParam.GetField("powerup_bonus_rate").n;
                wUnitEso.powerup_lv = (int)argJSONParam.GetField("powerup_lv").n;
                wUnitEso.breakout_cnt = (int)argJSONParam.GetField("breakout_cnt").n;
                // missing_lock and awaken count as true only when their value is exactly 1; any
                // other number, including 2, gives false.
                wUnitEso.is_locked = (int)argJSONParam.GetField("missing_lock").n == 1;
                // working_state is cast straight to Unit.UnitState, so the JSON number must match
                // the enum's underlying values.
                wUnitEso.element_state = (Unit.UnitState)argJSONParam.GetField("working_state").n;
                wUnitEso.is_awaken = ((int)argJSONParam.GetField("awaken").n == 1 && true);


                // quality_now is kept only when present and the unit's unit_max_quality is above
                // 0; otherwise _QUALITY_NORMAL is stored, e.g. quality_now 3 with unit_max_quality
                // 0 still ends as _QUALITY_NORMAL.
                if (argJSONParam.HasField("quality_now"))
                {
                    wUnitEso.quality_now_preinit = (int)argJSONParam.GetField("quality_now").n;
                    if (wUnitEso.unit_max_quality <= 0)
                        wUnitEso.quality_now_preinit = wUnitEso._QUALITY_NORMAL;
                }
                else
                    wUnitEso.quality_now_preinit = wUnitEso._QUALITY_NORMAL;
                   
                // The attack slot fills equipment only when atk_mount_state exists and is nonzero;
                // it then takes the instance stored under atk_equipment_id, looked up in
                // Game.equipmentInstanceDic first and in Battle.EquipmentInstanceDic when Game
                // lacks it. Those dictionaries must already hold the equipment before units are
                // parsed, and a missing or zero mount state leaves the slot unassigned.
                if (argJSONParam.HasField("atk_mount_state"))
                {
                    if ((int)argJSONParam.GetField("atk_mount_state").n != 0)
                    {
                        if (Game.equipmentInstanceDic.ContainsKey(argJSONParam.GetField("atk_equipment_id").n))
                            wUnitEso.equipment = Game.equipmentInstanceDic[argJSONParam.GetField("atk_equipment_id").n];
                        else
                            wUnitEso.equipment = Battle.EquipmentInstanceDic[argJSONParam.GetField("atk_equipment_id").n];
                    }
                }

                // Same two-dictionary lookup as the attack slot, driven by the def fields and
                // stored in accessoryA.
                if (argJSONParam.HasField("def_mount_state"))
                {
                    if ((int)argJSONParam.GetField("def_mount_state").n != 0)
                    {
                        if (Game.equipmentInstanceDic.ContainsKey(argJSONParam.GetField("def_equipment_id").n))
                            wUnitEso.accessoryA = Game.equipmentInstanceDic[argJSONParam.GetField("def_equipment_id").n];
                        else
                            wUnitEso.accessoryA = Battle.EquipmentInstanceDic[argJSONParam.GetField("def_equipment_id").n];
                    }
                }

                // Same lookup again, driven by the acc fields and stored in accessoryB.
                if (argJSONParam.HasField("acc_mount_state"))
                {
                    if ((int)argJSONParam.GetField("acc_mount_state").n != 0)
                    {
                        if (Game.equipmentInstanceDic.ContainsKey(argJSONParam.GetField("acc_equipment_id").n))
                            wUnitEso.accessoryB = Game.equipmentInstanceDic[argJSONParam.GetField("acc_equipment_id").n];
                        else
                            wUnitEso.accessoryB = Battle.EquipmentInstanceDic[argJSONParam.GetField("acc_equipment_id").n];
                    }
                }


                wResultEso = wUnitEso;
                break;
            case TWGoodsType.Type.EQUIP:
                // Equipment reads its id untruncated, as units do, while resource id and powerup
                // level are cast to int.
                TWEquipmentInstance wEquipmentEso = ScriptableObject.CreateInstance<TWEquipmentInstance>();

                wEquipmentEso.rsc_id = (int)argJSONParam.GetField("equipment_rsc_id").n;
                wEquipmentEso.id = argJSONParam.GetField("equipment_id").n;
                wEquipmentEso.powerupLevel = (int)argJSONParam.GetField("equipment_powerup_level").n;

                // CreateEquipmentOption is called before any option is appended, and the base
                // option is added ahead of the extra ones.
                wEquipmentEso.CreateEquipmentOption();

                
                JSONObject wBasicOptionData = argJSONParam.GetField("base");
                EquipmentOption wBasicOption = new EquipmentOption();
                wBasicOption.function = (EquipmentOption.OPTION_FUNCTION_TYPE)(int)wBasicOptionData.GetField("type").n;
                // The base capacity is truncated to int, while the extra options below keep the
                // raw number, so a capacity of 12.5 becomes 12 here but stays 12.5 for option1 and
                // option2.
                wBasicOption.value = (int)wBasicOptionData.GetField("capacity").n;
                wEquipmentEso.optionList.Add(wBasicOption);

                // Reads option1 and option2; an entry is skipped when it is absent, has no
                // elements, or its first element's number is 0 or less, e.g. an option1 whose
                // first value is 0 adds nothing.
                for (int i = 1; i <= 2; i++)
                {
                    JSONObject wOption = argJSONParam.GetField("option" + i);
                    if (wOption != null && wOption.Count > 0)
                    {
                        if ((int)wOption[0].n > 0)
                        {
                            EquipmentOption wAdditionalOption = new EquipmentOption();
                            wAdditionalOption.function = (EquipmentOption.OPTION_FUNCTION_TYPE)(int)wOption.GetField("type").n;
                            wAdditionalOption.value = wOption.GetField("capacity").n;
                            wEquipmentEso.optionList.Add(wAdditionalOption);
                        }
                    }
                }
                // equipment_socket_count sets how many socketN fields are read, starting at
                // socket1; a count of 0 reads none, and each numbered field up to the count is
                // expected to exist. Each socket's mount state, jewel shape and jewel id go to
                // AddSocket together with Game.jewelInstanceDic.
                int wSocketCnt = (int)argJSONParam.GetField("equipment_socket_count").n;
                for (int i = 1; i <= wSocketCnt; i++)
                {
                    JSONObject wSocketData = argJSONParam.GetField("socket" + i);
                    wEquipmentEso.AddSocket((Socket.SOCKET_STATE)(int)wSocketData.GetField("mount_state").n, (Jewel.JEWEL_SHAPE)(int)wSocketData.GetField("jewel_shape").n, wSocketData.GetField("jewel_id").n, Game.jewelInstanceDic);
                }

                wResultEso = wEquipmentEso;
                break;
            case TWGoodsType.Type.JEWEL:
                TWJewelInstance wJewelEso = ScriptableObject.CreateInstance<TWJewelInstance>();

                wJewelEso.rsc_id = (int)argJSONParam.GetField("jewel_rsc_id").n;
                wJewelEso.powerupLevel = (int)argJSONParam.GetField("jewel_powerup_level").n;
                wJewelEso.id = argJSONParam.GetField("jewel_id").n;
                // A missing jewel_extend_skill is stored as 0.
                if (argJSONParam.HasField("jewel_extend_skill"))
                {
                    wJewelEso.extend_skill_template_id = (int)argJSONParam.GetField("jewel_extend_skill").n;
                }
                else
                {
                    wJewelEso.extend_skill_template_id = 0;
                }

                // CreateItemStatus is called only after rsc_id, powerupLevel and
                // extend_skill_template_id are set.
                wJewelEso.CreateItemStatus();

                wResultEso = wJewelEso;
                break;
            
            case TWGoodsType.Type.UNIT_TICKET:
                // The three ticket cases read the same ticket_id and ticket_rsc_id keys and differ
                // only in the ScriptableObject type they create.
                TWUnitTicketInstance wUnitticketEso = ScriptableObject.CreateInstance<TWUnitTicketInstance>();
                wUnitticketEso.id = argJSONParam.GetField("ticket_id").n;
                wUnitticketEso.rsc_id = (int)argJSONParam.GetField("ticket_rsc_id").n;

                wResultEso = wUnitticketEso;
                break;
            case TWGoodsType.Type.EQUIPMENT_TICKET:
                TWEquipmentTicketInstance wEquipmentticketEso = ScriptableObject.CreateInstance<TWEquipmentTicketInstance>();
                wEquipmentticketEso.id = argJSONParam.GetField("ticket_id").n;
                wEquipmentticketEso.rsc_id = (int)argJSONParam.GetField("ticket_rsc_id").n;

                wResultEso = wEquipmentticketEso;
                break;
            case TWGoodsType.Type.JEWEL_TICKET:
                TWJewelTicketInstance wJewelticketEso = ScriptableObject.CreateInstance<TWJewelTicketInstance>();
                wJewelticketEso.id = argJSONParam.GetField("ticket_id").n;
                wJewelticketEso.rsc_id = (int)argJSONParam.GetField("ticket_rsc_id").n;

                wResultEso = wJewelticketEso;
                break;
            


            // Types without a case here leave the result null, so callers get null for anything
            // but the six handled types.
            default:
                break;
        }

        return wResultEso;
    }

    /// <summary>
    /// Builds display text for an amount. argType is an int cast to TWGoodsType.Type, argId only
    /// matters in the two name modes, and the amount is not used in CALC_UNIT_CHAPTER_JEWEL_ONLY.
    /// </summary>
    public static string GetTextItemAmount(AMOUNT_DISPLAY_TYPE argDisplayType, float argAmount, int argType = 0, int argId = 0)
    {
        string wStrResult = string.Empty;

        // N0 rounds to a whole number and inserts the current culture's group separator, e.g.
        // 1234.6 gives 1,235 under an English culture.
        string wStrNum = string.Format("{0:N0}", argAmount);

        TWGoodsType.Type wItemtype = (TWGoodsType.Type)argType;

        switch (argDisplayType)
        {
            // With amount 3: NUMBER gives 3, DIR_STRING_ONLY gives x3, CALC_ADDITION_AMOUNT gives
            // +3 and CALC_SUBTRACTION_AMOUNT gives -3.
            case AMOUNT_DISPLAY_TYPE.NUMBER:
                wStrResult = wStrNum;
                break;
            case AMOUNT_DISPLAY_TYPE.DIR_STRING_ONLY:
                wStrResult = "x" + wStrNum;
                break;
            case AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT:
                wStrResult = "+" + wStrNum;
                break;
            case AMOUNT_DISPLAY_TYPE.CALC_SUBTRACTION_AMOUNT:
                wStrResult = "-" + wStrNum;
                break;

            case AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_ONLY:
                // With no positive id, boosters and the three ticket types get a generic localized
                // name, UNIT_EXTRA, UNIT, EQUIP and JEWEL get an empty string, and every other
                // type goes to GetTextItemRscName, whose currency keys ignore the id. A positive
                // id always goes to GetTextItemRscName, so a ticket with id 2 uses its numbered
                // key instead of the generic one.
                if (argId <= 0)
                {
                    if (wItemtype == TWGoodsType.Type.EXPBOOSTER)
                    {
                        wStrResult = LocalizedText.GetText("Common_ExpBooster");
                    }
                    else if (wItemtype == TWGoodsType.Type.GOLDBOOSTER)
                    {
                        wStrResult = LocalizedText.GetText("Common_GoldBosster");
                    }
                    else if (wItemtype == TWGoodsType.Type.EQUIPMENT_TICKET)
                    {
                        wStrResult = LocalizedText.GetText("Common_SummonTicketEquipment");
                    }
                    else if (wItemtype == TWGoodsType.Type.JEWEL_TICKET)
                    {
                        wStrResult = LocalizedText.GetText("Common_SummonTicketJewel");
                    }
                    else if (wItemtype == TWGoodsType.Type.UNIT_TICKET)
                    {
                        wStrResult = LocalizedText.GetText("Common_SummonTicketUnit");
                    }
                    else if (wItemtype != TWGoodsType.Type.UNIT_EXTRA &&
                         wItemtype != TWGoodsType.Type.UNIT &&
                         wItemtype != TWGoodsType.Type.EQUIP &&
                         wItemtype != TWGoodsType.Type.JEWEL)
                    {
                        wStrResult = GetTextItemRscName(wItemtype, argId);
                    }
                }
                else
                {
                    wStrResult = GetTextItemRscName(wItemtype, argId);
                }
                break;

            case AMOUNT_DISPLAY_TYPE.CALC_UNIT_CHAPTER_JEWEL_AND_AMOUNT:
                // Picks the name the same way as CALC_UNIT_CHAPTER_JEWEL_ONLY and appends " x" and
                // the amount; e.g. GOLD with id 0 and amount 1500 gives the ItemSummary_Gold text
                // plus " x1,500", while UNIT with id 0 gives only " x1,500" because its name stays
                // empty.
                if (argId <= 0)
                {
                    string wStrItemName = string.Empty;

                    if (wItemtype == TWGoodsType.Type.EXPBOOSTER)
                    {
                        wStrItemName = LocalizedText.GetText("Common_ExpBooster");
                    }
                    else if (wItemtype == TWGoodsType.Type.GOLDBOOSTER)
                    {
                        wStrItemName = LocalizedText.GetText("Common_GoldBosster");
                    }
                    else if (wItemtype == TWGoodsType.Type.EQUIPMENT_TICKET)
                    {
                        wStrItemName = LocalizedText.GetText("Common_SummonTicketEquipment");
                    }
                    else if (wItemtype == TWGoodsType.Type.JEWEL_TICKET)
                    {
                        wStrItemName = LocalizedText.GetText("Common_SummonTicketJewel");
                    }
                    else if (wItemtype == TWGoodsType.Type.UNIT_TICKET)
                    {
                        wStrItemName = LocalizedText.GetText("Common_SummonTicketUnit");
                    }
                    else if (wItemtype != TWGoodsType.Type.UNIT_EXTRA &&
                        wItemtype != TWGoodsType.Type.UNIT &&
                        wItemtype != TWGoodsType.Type.EQUIP &&
                        wItemtype != TWGoodsType.Type.JEWEL)
                    {
                        wStrItemName = GetTextItemRscName(wItemtype, argId);
                    }

                    wStrResult = wStrItemName + " x" + wStrNum;
                }
                else
                {
                    // For example, UNIT_TICKET with id 3 and amount 5 gives the text for
                    // ItemSummary_UnitTicket_3 followed by " x5".
                    wStrResult = GetTextItemRscName(wItemtype, argId) + " x" + wStrNum;
                }

                break;

        }

        return wStrResult;
    }

    /// <summary>
    /// Shows or hides the direct child named glow; an object without one is left untouched, since
    /// Transform.Find without a path separator searches only direct children.
    /// </summary>
    private static void SetGlowActive(GameObject argGameObject, bool argIsActive)
    {
        if (argGameObject.transform.Find("glow") == null)
        {
            return;
        }
        argGameObject.transform.Find("glow").gameObject.SetActive(argIsActive);
    }

    /// <summary>
    /// Instantiates the prefab under Prefabs/ItemSprites named by the type's integer value and
    /// sizes it to an exact width and height.
    /// </summary>
    private static GameObject GetGoodsTypeGameObjectUISize(TWGoodsType.Type argItemType, float argWidth, float argHeight)
    {
        GameObject wResultObj = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ItemSprites/" + (int)argItemType, typeof(GameObject)));
        if (wResultObj != null)
        {
            SetGoodsTypeGameObject(wResultObj, argWidth, argHeight);
        }

        return wResultObj;
    }

    /// <summary>
    /// Same as the type overload with the id as the prefab name, so type numbers and ids share one
    /// folder of prefab names.
    /// </summary>
    private static GameObject GetGoodsTypeGameObjectUISize(int argItemID, float argWidth, float argHeight)
    {
        GameObject wResultObj = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ItemSprites/" + argItemID, typeof(GameObject)));
        if (wResultObj != null)
        {
            SetGoodsTypeGameObject(wResultObj, argWidth, argHeight);
        }

        return wResultObj;
    }

    /// <summary>
    /// Sets the main sprite to the exact size and scales the glow by the width ratio only, so the
    /// glow keeps its own aspect. For example, a 100-wide sprite set to 50 by 40 gives a ratio of
    /// 0.5, and a 120 by 120 glow becomes 60 by 60. autoResize is switched off on both sprites
    /// before their sizes change.
    /// </summary>
    private static void SetGoodsTypeGameObject(GameObject argGameObject, float argWidth, float argHeight)
    {
        SpriteRoot wSprite = argGameObject.GetComponent<SpriteRoot>();
        wSprite.autoResize = false;

        SpriteRoot wGlowSprite = null;

        if (argGameObject.transform.Find("glow") != null)
        {
            wGlowSprite = argGameObject.transform.Find("glow").GetComponent<SpriteRoot>();
            wGlowSprite.autoResize = false;
        }

        // The ratio is taken before wSprite.width is overwritten on the next line; reversing the
        // order would always give a ratio of 1.
        float wRatio = argWidth / wSprite.width;
        wSprite.width = argWidth;
        wSprite.height = argHeight;

        if (wGlowSprite != null)
        {
            wGlowSprite.width *= wRatio;
            wGlowSprite.height *= wRatio;
        }
    }

    /// <summary>
    /// Scales the loaded icon by a preset factor instead of setting an exact size.
    /// </summary>
    /// <summary>
    /// The icon of a goods type at a UI size, placed at (argX, argY) under its future parent, with
    /// its glow shown or hidden. Unit, equipment and jewel icons with a positive id use the icon of
    /// that id. COUNT leaves the prefab's own size.
    /// </summary>
    public static GameObject CreateGoodsIcon(TWGoodsType.Type argItemType, ITEM_UISIZE_TYPE argSize, int argId = 0, float argX = 0f, float argY = 0f, bool argGlow = false)
    {
        GameObject wResultObj;
        // The id route loads the prefab named by the id itself, e.g. id 1203 loads
        // Prefabs/ItemSprites/1203, while other calls load the prefab named by the type's integer
        // value.
        if (argId > 0 && (argItemType == TWGoodsType.Type.UNIT || argItemType == TWGoodsType.Type.EQUIPMENT || argItemType == TWGoodsType.Type.JEWEL))
        {
            wResultObj = GetGoodsTypeGameObject(argId, argSize);
        }
        else
        {
            wResultObj = GetGoodsTypeGameObject(argItemType, argSize);
        }

        if (wResultObj != null)
        {
            // Only x and y come from the arguments; z is kept from the instantiated prefab.
            wResultObj.transform.localPosition = new Vector3(argX, argY, wResultObj.transform.localPosition.z);
            SetGlowActive(wResultObj, argGlow);
        }
        return wResultObj;
    }

    /// <summary>
    /// Instantiates the type-numbered prefab and scales it by the preset factor for argSize; the id
    /// overload below does the same by id.
    /// </summary>
    private static GameObject GetGoodsTypeGameObject(TWGoodsType.Type argItemType, ITEM_UISIZE_TYPE argSize)
    {
        GameObject wResultObj = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ItemSprites/" + (int)argItemType, typeof(GameObject)));
        if (wResultObj != null)
        {
            SetGoodsTypeGameObject(wResultObj, argSize);
        }

        return wResultObj;
    }

    private static GameObject GetGoodsTypeGameObject(int argItemID, ITEM_UISIZE_TYPE argSize)
    {
        GameObject wResultObj = (GameObject)GameObject.Instantiate((GameObject)Game.contents.Load("Prefabs/ItemSprites/" + argItemID, typeof(GameObject)));
        if (wResultObj != null)
        {
            SetGoodsTypeGameObject(wResultObj, argSize);
        }

        return wResultObj;
    }

    /// <summary>
    /// Multiplies the sprite's current size, and the glow child's when present, by the factor for
    /// argSize, so calling it twice on one object compounds the scale. For example, a 100 by 80
    /// sprite at ITEM_SIZE_SMALL becomes 44 by 35.2. COUNT matches no case and leaves both sizes
    /// unchanged. Unlike the width and height overload, the glow scales by the same factor as the
    /// main sprite.
    /// </summary>
    private static void SetGoodsTypeGameObject(GameObject argGameObject, ITEM_UISIZE_TYPE argSize)
    {
        SpriteRoot wSpriteRoot = argGameObject.GetComponent<SpriteRoot>();
        wSpriteRoot.autoResize = false;
        SpriteRoot wGlowSprite = null;
        if (argGameObject.transform.Find("glow") != null)
        {
            wGlowSprite = argGameObject.transform.Find("glow").GetComponent<SpriteRoot>();
            wGlowSprite.autoResize = false;
        }


        switch (argSize)
        {
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XSMALL:
                wSpriteRoot.width *= ITEMSIZE_XSMALL;
                wSpriteRoot.height *= ITEMSIZE_XSMALL;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_XSMALL;
                    wGlowSprite.height *= ITEMSIZE_XSMALL;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL:
                wSpriteRoot.width *= ITEMSIZE_SMALL;
                wSpriteRoot.height *= ITEMSIZE_SMALL;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_SMALL;
                    wGlowSprite.height *= ITEMSIZE_SMALL;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM:
                wSpriteRoot.width *= ITEMSIZE_MEDIUM;
                wSpriteRoot.height *= ITEMSIZE_MEDIUM;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_MEDIUM;
                    wGlowSprite.height *= ITEMSIZE_MEDIUM;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE:
                wSpriteRoot.width *= ITEMSIZE_LARGE;
                wSpriteRoot.height *= ITEMSIZE_LARGE;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_LARGE;
                    wGlowSprite.height *= ITEMSIZE_LARGE;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE:
                wSpriteRoot.width *= ITEMSIZE_XLARGE;
                wSpriteRoot.height *= ITEMSIZE_XLARGE;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_XLARGE;
                    wGlowSprite.height *= ITEMSIZE_XLARGE;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XXLARGE:
                wSpriteRoot.width *= ITEMSIZE_XXLARGE;
                wSpriteRoot.height *= ITEMSIZE_XXLARGE;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_XXLARGE;
                    wGlowSprite.height *= ITEMSIZE_XXLARGE;
                }
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XXXLARGE:
                wSpriteRoot.width *= ITEMSIZE_XXXLARGE;
                wSpriteRoot.height *= ITEMSIZE_XXXLARGE;
                if (wGlowSprite != null)
                {
                    wGlowSprite.width *= ITEMSIZE_XXXLARGE;
                    wGlowSprite.height *= ITEMSIZE_XXXLARGE;
                }
                break;
        }
    }

    /// <summary>
    /// Scales the child named Sprite rather than the object's own SpriteRoot, then passes the
    /// factor to an ItemIcon component when the object has one. The ratio starts at 1.0, so COUNT
    /// leaves the size unchanged and passes 1.0 to MarkSize; e.g. ITEM_SIZE_LARGE turns a 100 by
    /// 100 child into 104 by 104 and passes 1.04.
    /// </summary>
    private static void SetItemForPopup(GameObject argGameObject, ITEM_UISIZE_TYPE argSize)
    {
        SpriteRoot wSpriteRoot = ((GameObject)argGameObject.transform.Find("Sprite").gameObject).GetComponent<SpriteRoot>();
        wSpriteRoot.autoResize = false;

        float wSizeRatio = 1.0f;
        switch (argSize)
        {
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XSMALL:
                wSizeRatio = ITEMSIZE_XSMALL;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL:
                wSizeRatio = ITEMSIZE_SMALL;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_MEDIUM:
                wSizeRatio = ITEMSIZE_MEDIUM;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE:
                wSizeRatio = ITEMSIZE_LARGE;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE:
                wSizeRatio = ITEMSIZE_XLARGE;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XXLARGE:
                wSizeRatio = ITEMSIZE_XXLARGE;
                break;
            case ITEM_UISIZE_TYPE.ITEM_SIZE_XXXLARGE:
                wSizeRatio = ITEMSIZE_XXXLARGE;
                break;
        }
        wSpriteRoot.width *= wSizeRatio;
        wSpriteRoot.height *= wSizeRatio;

        ItemIcon wIcon = argGameObject.GetComponent<ItemIcon>();
        if (wIcon != null)
        {
            wIcon.MarkSize(wSizeRatio);
        }
    }

    /// <summary>
    /// Maps a goods type to localized text. Currency and booster types use fixed keys and ignore
    /// argID; ticket, unit, equipment and jewel types append argID to their key, e.g. EQUIP or
    /// EQUIPMENT_ORIGINAL_DATA with id 12 both read ItemSummary_EquipInfo_12. Any type without a
    /// case returns an empty string.
    /// </summary>
    public static string GetTextItemRscName(TWGoodsType.Type argTypeID, int argID)
    {
        string wStrRsc = string.Empty;

        
        switch (argTypeID)
        {
            case TWGoodsType.Type.CRYSTAL:
                wStrRsc = LocalizedText.GetText("ItemSummary_Crystal");
                break;
            case TWGoodsType.Type.GOLD:
                wStrRsc = LocalizedText.GetText("ItemSummary_Gold");
                break;
            // ARENAPOINT reads the ActionPoint key, and RUBY below reads the Diamond key.
            case TWGoodsType.Type.ARENAPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_ActionPoint");
                break;
            case TWGoodsType.Type.BATTLEPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_BattlePoint");
                break;
            case TWGoodsType.Type.FRIENDPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_FriendPoint");
                break;
            case TWGoodsType.Type.HONORSPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_HonorsPoint");
                break;
            case TWGoodsType.Type.EFARMINGPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_EFarmingPoint");
                break;
            case TWGoodsType.Type.JFARMINGPOINT:
                wStrRsc = LocalizedText.GetText("ItemSummary_JFarmingPoint"); 
                break;
            case TWGoodsType.Type.RUBY:
                wStrRsc = LocalizedText.GetText("ItemSummary_Diamond");
                break;
            case TWGoodsType.Type.UNIT_TICKET:
                wStrRsc = LocalizedText.GetText("ItemSummary_UnitTicket_" + argID);
                break;
            case TWGoodsType.Type.EQUIPMENT_TICKET:
                wStrRsc = LocalizedText.GetText("ItemSummary_EquipTicket_" + argID);
                break;
            case TWGoodsType.Type.JEWEL_TICKET:
                wStrRsc = LocalizedText.GetText("ItemSummary_JewelTicket_" + argID);
                break;
            case TWGoodsType.Type.EXPBOOSTER:
                wStrRsc = LocalizedText.GetText("ItemSummary_BoosterExperience");
                break;
            case TWGoodsType.Type.GOLDBOOSTER:
                wStrRsc = LocalizedText.GetText("ItemSummary_BoosterGold");
                break;
            case TWGoodsType.Type.UNIT:
            case TWGoodsType.Type.UNIT_ORIGINAL_DATA:
                wStrRsc = LocalizedText.GetText("ItemSummary_UnitInfo_" + argID);
                break;
            case TWGoodsType.Type.EQUIP:
            case TWGoodsType.Type.EQUIPMENT_ORIGINAL_DATA:
                wStrRsc = LocalizedText.GetText("ItemSummary_EquipInfo_" + argID);
                break;
            case TWGoodsType.Type.JEWEL:
            case TWGoodsType.Type.JEWEL_ORIGINAL_DATA:
                wStrRsc = LocalizedText.GetText("ItemSummary_JewelInfo_" + argID);
                break;

            default:
                break;
        }

        return wStrRsc;
    }

    

}
