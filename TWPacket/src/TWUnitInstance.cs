/*
 * Holds one unit, owned or enemy: its exp, level, powerup level and quality, each kept as a SecInt
 * with a plain mirror field, plus three equipment slots and the skill lists that other code fills.
 * Stats are not stored but derived on each read from the unit's game data, which rsc_master looks
 * up by rsc_id every time, together with the options of the worn equipment. parameter builds the
 * grow, basic and total layers, and combat power, bonuses and the UnitAbility views read from it.
 * Exp enters through AddExp, which caps it and recomputes the level from the level table, and the
 * paired values must be written through their properties so both copies stay equal. Static
 * factories build hero GameObjects through MakeHeroObject and attach UnitActor, animation and
 * effect components, with a flip, layer and camera for each scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TWUnitInstance : TWElementSO
{
    private const int cUnitElementMaxNum = 6;

    /// <summary>
    /// Total exp gathered over all levels, not exp inside the current level; AddExp caps it at
    /// max_exp, ReCalcLv derives the level from it, and GetExpPer subtracts lv_start_exp to get the
    /// part inside the current level.
    /// </summary>
    public int unit_exp;

    /// <summary>
    /// The level is stored twice: privateUnitLv is what level, ToJson and the stat math read, while
    /// fake_unit_lv is a plain copy written by the same setter. Assign through level so both stay
    /// equal, since GetExpPer_fake reads only the copy.
    /// </summary>
    public SecInt privateUnitLv = new SecInt();
    public int fake_unit_lv;
    /// <summary>
    /// Level cap, and the cap for exp as well: max_exp reads the level table at unit_max_lv - 1, so
    /// this must be at least 1 before AddExp, CalcLvUp or max_exp is used. AllClear sets it to 0.
    /// </summary>
    public int unit_max_lv;
    public int unit_extra_lv;

    /// <summary>
    /// Powerup level pair, written together by powerup_lv; the grow layer of parameter multiplies
    /// growth values by the secure value, and unUnstandRaw hands out the plain copy.
    /// </summary>
    public SecInt privatePowerupLv = new SecInt();
    public int fake_powerup_lv;

    /// <summary>
    /// Equipment-up level pair; equipup_lv has only a setter, and the value is read through
    /// unWeapons (secure copy) and unWeaponsRaw (plain copy).
    /// </summary>
    public SecInt privateEquipupLv = new SecInt();
    public int fake_equipup_lv;

    public int quality;
    public bool is_locked;

    // 조각 아이콘 (게임 데이터의 icon_piece_id)
    public int icon_piece_id;

    /// <summary>
    /// Evolution steps above the game data's rarity, stored as a pair by quality_now_preinit. grade
    /// adds the secure value to the rarity, the same-quality checks compare secure values, and
    /// CanSupport and unStandRaw read the plain copy.
    /// </summary>
    public SecInt privateQualityNowPreinit = new SecInt();
    public int last_quality_preinit;

    /// <summary>
    /// Working state from the server; SickDay treats any value other than NORMAL as out of action,
    /// and AllClear resets it to NORMAL.
    /// </summary>
    public GarsaTo.Unit.UnitState element_state;
    /// <summary>
    /// Fallback for isAdvancedActive, used whenever the battle conditions there do not hold.
    /// </summary>
    public bool isadvanced;

    /// <summary>
    /// Created by the field initializer; the constructor and RefreshElementOptions hand this unit
    /// to it.
    /// </summary>
    public UnitAbility Ability = new UnitAbility();

    /// <summary>
    /// The three worn slots. WearEquipment fills or empties them by the item's own type, and every
    /// option sum, jewel lookup and attachment count visits them in the order weapon, accessory A,
    /// accessory B.
    /// </summary>
    public TWEquipmentInstance equipment;
    public TWEquipmentInstance accessoryA;
    public TWEquipmentInstance accessoryB;

    /// <summary>
    /// Awakened skills added beyond those of the game data: counted in total_awakened_skill_num,
    /// listed first by get_Pattern, searched by ExistLegendSkill, and the only skill list AllClear
    /// empties.
    /// </summary>
    public List<GarsaTo.AwakenedSkill> awakenedSkillList = new List<GarsaTo.AwakenedSkill>();
    /// <summary>
    /// Skills currently designated. isDesignatedSkill resolves each entry by its rsc_id and
    /// compares it with a game-data skill, while activeSkillNum, GetDesignatedSkill and
    /// GetPatternType walk the list by index.
    /// </summary>
    public List<AwakenedSkillInstance> designatedSkillList = new List<AwakenedSkillInstance>();
    public List<AwakenedSkillInstance> designatedAdvancedSkillList = new List<AwakenedSkillInstance>();
    /// <summary>
    /// Filled only through ClearAdvancedSkill and AddAdvancedSkill; linkSkill exposes this same
    /// list.
    /// </summary>
    private List<GarsaTo.AwakenedSkill> advancedSkillList = new List<GarsaTo.AwakenedSkill>();
    /// <summary>
    /// Filled through ClearAwakenedSkill_fromsecure and AddAwakenedSkill_fromsecure and read only
    /// by GetAdvancedSkillRate.
    /// </summary>
    private List<GarsaTo.AwakenedSkill> awakenedSkillList_fromsecure = new List<GarsaTo.AwakenedSkill>();

    /// <summary>
    /// Field initializers have already run, so Ability exists when it receives this.
    /// </summary>
    public TWUnitInstance()
    {
        Ability.SetTWUnitInstance(this);
    }

    /// <summary>
    /// Reads come from privateUnitLv; the setter keeps it and fake_unit_lv equal.
    /// </summary>
    public int level
    {
        get
        {
            return privateUnitLv.GetDvalue();
        }
        set
        {
            privateUnitLv.SetValue(value);
            fake_unit_lv = value;
        }
    }

    /// <summary>
    /// Same paired storage as level: reads come from the secure value, and the setter writes both
    /// copies.
    /// </summary>
    public int powerup_lv
    {
        get
        {
            return privatePowerupLv.GetDvalue();
        }
        set
        {
            privatePowerupLv.SetValue(value);
            fake_powerup_lv = value;
        }
    }

    /// <summary>
    /// Write-only; the value is read back through unWeapons or unWeaponsRaw.
    /// </summary>
    public int equipup_lv
    {
        set
        {
            privateEquipupLv.SetValue(value);
            fake_equipup_lv = value;
        }
    }

    /// <summary>
    /// Reads the secure copy; the setter keeps last_quality_preinit equal to it.
    /// </summary>
    public int quality_now_preinit
    {
        get
        {
            return privateQualityNowPreinit.GetDvalue();
        }
        set
        {
            privateQualityNowPreinit.SetValue(value);
            last_quality_preinit = value;
        }
    }

    /// <summary>
    /// Read from the game data on each access; assignments are accepted and dropped.
    /// </summary>
    public int status_preinit
    {
        get
        {
            return rsc_master.status;
        }
        set
        {
        }
    }

    /// <summary>
    /// Resets identity, exp, levels, state and equipment so the instance can be filled again. The
    /// levels and quality are assigned through their properties so both stored copies return to 0.
    /// The slots are simply nulled. is_locked, quality, the breakout fields and the designated,
    /// advanced and secure skill lists keep their values.
    /// </summary>
    public void AllClear()
    {
        id = 0;
        rsc_id = 0;
        displayName = string.Empty;
        unit_exp = 0;
        level = 0;
        unit_max_lv = 0;
        unit_extra_lv = 0;
        powerup_lv = 0;
        equipup_lv = 0;
        quality_now_preinit = 0;
        element_state = GarsaTo.Unit.UnitState.NORMAL;
        isadvanced = false;
        awakenedSkillList.Clear();
        equipment = null;
        accessoryA = null;
        accessoryB = null;
    }

    /// <summary>
    /// Writes the six fields that SetFromJson reads back, under the same keys; levels and quality
    /// come from the secure values, not from the plain copies. The object is taken from
    /// JSONObjectPool.
    /// </summary>
    public JSONObject ToJson()
    {
        JSONObject json = JSONObjectPool.Get();
        json.AddField("unit_id", id);
        json.AddField("unit_rsc_id", rsc_id);
        json.AddField("unit_lv", privateUnitLv.GetDvalue());
        json.AddField("unit_powerup_lv", privatePowerupLv.GetDvalue());
        json.AddField("unit_quality_now", privateQualityNowPreinit.GetDvalue());
        json.AddField("unit_isadvanced", isadvanced);
        return json;
    }

    /// <summary>
    /// Inverse of ToJson. Each field is assigned through its property, so both stored copies of
    /// level, powerup level and quality are set. rsc_id and the levels are cast to int, while id
    /// takes the field's number without a cast.
    /// </summary>
    public void SetFromJson(JSONObject json)
    {
        id = json.GetField("unit_id").n;
        rsc_id = (int)json.GetField("unit_rsc_id").n;
        level = (int)json.GetField("unit_lv").n;
        powerup_lv = (int)json.GetField("unit_powerup_lv").n;
        quality_now_preinit = (int)json.GetField("unit_quality_now").n;
        isadvanced = json.GetField("unit_isadvanced").b;
    }

    /// <summary>
    /// Maps a slot type to its field; any other type gives null, as does an empty slot.
    /// </summary>
    public TWEquipmentInstance GetWornEquipment(GarsaTo.Equipment.EQUIPMENT_TYPE type)
    {
        TWEquipmentInstance target = null;

        switch (type)
        {
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
                target = equipment;
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
                target = accessoryA;
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
                target = accessoryB;
                break;
        }

        return target;
    }

    /// <summary>
    /// Finds the slot holding the item with this id, checking weapon, then accessory A, then
    /// accessory B. The tests use the slot type's conversion to bool, not a comparison with null.
    /// No match gives null.
    /// </summary>
    public TWEquipmentInstance GetWornEquipment(long equipmentID)
    {
        if (equipment && equipment.id == equipmentID)
        {
            return equipment;
        }

        if (accessoryA && accessoryA.id == equipmentID)
        {
            return accessoryA;
        }

        if (accessoryB && accessoryB.id == equipmentID)
        {
            return accessoryB;
        }

        return null;
    }

    /// <summary>
    /// Reads the active skill from the unit's game data; GetActiveSkill(int), HasActiveSkill and
    /// PatternActiveSkill all end here.
    /// </summary>
    public GarsaTo.ActiveSkill GetActiveSkill()
    {
        return UnitSys.GetActiveSkill(rsc_master);
    }

    /// <summary>
    /// The skill of the unit's weapon (see UnitSys.GetWeaponSkill), or null.
    /// </summary>
    public GarsaTo.ActiveSkill GetWeapon()
    {
        return UnitSys.GetWeaponSkill(rsc_master);
    }

    /// <summary>
    /// The index must be below 5 and below the game data's awakened-skill count, otherwise the
    /// result is null. When isAdvancedActive holds, the slot variant from UnitSys is tried first,
    /// and the plain awakened skill is used if that gives null.
    /// </summary>
    public GarsaTo.AwakenedSkill GetAwakenedSkill(int index)
    {
        GarsaTo.AwakenedSkill returnData = null;

        if (index < 5 &&
            awakened_skill_num > index)
        {
            if (isAdvancedActive)
            {
                returnData = UnitSys.GetAwakenSkillForSlot(rsc_master, index);
            }

            if (returnData == null)
            {
                returnData = UnitSys.GetAwakenSkill(rsc_master, index);
            }
        }

        return returnData;
    }

    /// <summary>
    /// The slot is chosen by the passed item's own type, not by where the item sits. Unwearing
    /// nulls that slot whatever it held and then calls UnMount on the passed item. Items of any
    /// other type change nothing.
    /// </summary>
    public void WearEquipment(TWEquipmentInstance equipment, bool isWear)
    {
        switch (equipment.rsc_info.type)
        {
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
                this.equipment = ((isWear == true) ? equipment : null);
                if (isWear == true)
                {
                    equipment.Mount(this);
                }
                else
                {
                    equipment.UnMount();
                }
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
                accessoryA = ((isWear == true) ? equipment : null);
                if (isWear == true)
                {
                    equipment.Mount(this);
                }
                else
                {
                    equipment.UnMount();
                }
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
                accessoryB = ((isWear == true) ? equipment : null);
                if (isWear == true)
                {
                    equipment.Mount(this);
                }
                else
                {
                    equipment.UnMount();
                }
                break;
        }
    }

    /// <summary>
    /// Sums, over the worn slots, the percent option that matches the unit's attribute type:
    /// ATK_PER for ATK_TYPE, DEF_PER for DEF_TYPE, HP_PER, STAR_PER and STR_PER likewise. Any other
    /// attribute type gives 0.
    /// </summary>
    public float BasicOption_byUnitType()
    {
        float value = 0;
        switch (rsc_master.type)
        {
            case GarsaTo.Unit.AttributeType.ATK_TYPE:
                if (equipment != null)
                {
                    value += equipment.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_ATK_PER);
                }
                if (accessoryA != null)
                {
                    value += accessoryA.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_ATK_PER);
                }
                if (accessoryB != null)
                {
                    value += accessoryB.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_ATK_PER);
                }
                break;
            case GarsaTo.Unit.AttributeType.DEF_TYPE:
                if (equipment != null)
                {
                    value += equipment.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_DEF_PER);
                }
                if (accessoryA != null)
                {
                    value += accessoryA.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_DEF_PER);
                }
                if (accessoryB != null)
                {
                    value += accessoryB.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_DEF_PER);
                }
                break;
            case GarsaTo.Unit.AttributeType.HP_TYPE:
                if (equipment != null)
                {
                    value += equipment.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP_PER);
                }
                if (accessoryA != null)
                {
                    value += accessoryA.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP_PER);
                }
                if (accessoryB != null)
                {
                    value += accessoryB.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP_PER);
                }
                break;
            case GarsaTo.Unit.AttributeType.STAR_TYPE:
                if (equipment != null)
                {
                    value += equipment.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STAR_PER);
                }
                if (accessoryA != null)
                {
                    value += accessoryA.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STAR_PER);
                }
                if (accessoryB != null)
                {
                    value += accessoryB.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STAR_PER);
                }
                break;
            case GarsaTo.Unit.AttributeType.STR_TYPE:
                if (equipment != null)
                {
                    value += equipment.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STR_PER);
                }
                if (accessoryA != null)
                {
                    value += accessoryA.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STR_PER);
                }
                if (accessoryB != null)
                {
                    value += accessoryB.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STR_PER);
                }
                break;
        }

        return value;
    }

    /// <summary>
    /// Plain sum of one option over the three slots, jewels left out; every option_val_ property
    /// reads through here. GetOptionValue further down also adds the jewel and tier part.
    /// </summary>
    public float BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE opType)
    {
        float value = 0;
        if (equipment != null)
        {
            value += equipment.GetOptionValue(opType);
        }
        if (accessoryA != null)
        {
            value += accessoryA.GetOptionValue(opType);
        }
        if (accessoryB != null)
        {
            value += accessoryB.GetOptionValue(opType);
        }

        return value;
    }

    /// <summary>
    /// Adds the option over the worn slots exactly as BasicOption does.
    /// </summary>
    public float BasicOptionRate(EquipmentOption.OPTION_FUNCTION_TYPE opType)
    {
        float value = 0;
        if (equipment != null)
        {
            value += equipment.GetOptionValue(opType);
        }
        if (accessoryA != null)
        {
            value += accessoryA.GetOptionValue(opType);
        }
        if (accessoryB != null)
        {
            value += accessoryB.GetOptionValue(opType);
        }

        return value;
    }

    /// <summary>
    /// Returns the jewel of this shape with the highest powerupLevel among the three slots. The
    /// weapon's jewel is taken first, and an accessory's jewel replaces the current one only when
    /// strictly higher, so on a tie the earlier slot wins. Example: weapon jewel at 3, accessory A
    /// at 3 and accessory B at 5 gives B's jewel; with B at 3 the weapon's stays.
    /// </summary>
    public TWJewelInstance GetJewel(GarsaTo.Jewel.JEWEL_SHAPE shape)
    {
        TWJewelInstance returnData = null; 

        if (equipment != null)
        {
            returnData = equipment.GetJewelInstanceWithShape(shape);
        }

        if (accessoryA != null)
        {
            TWJewelInstance tempData = accessoryA.GetJewelInstanceWithShape(shape);
            if ((returnData == null && tempData != null) ||
                (returnData != null && (tempData != null && returnData.powerupLevel < tempData.powerupLevel)))
            {
                returnData = tempData;
            }
        }

        if (accessoryB != null)
        {
            TWJewelInstance tempData = accessoryB.GetJewelInstanceWithShape(shape);
            if ((returnData == null && tempData != null) ||
                (returnData != null && (tempData != null && returnData.powerupLevel < tempData.powerupLevel)))
            {
                returnData = tempData;
            }
        }

        return returnData;
    }

    /// <summary>
    /// Each option_val_ property is BasicOption for one option type, recomputed on every read;
    /// option_val_dex reads the STAR option.
    /// </summary>
    public float option_val_atk
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_ATK);
        }
    }
    public float option_val_def
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_DEF);
        }
    }
    public float option_val_hp
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP);
        }
    }
    public float option_val_str
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STR);
        }
    }
    public float option_val_dex
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_STAR);
        }
    }
    public float option_val_auto_hp
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_AUTO_HP);
        }
    }
    public float option_val_auto_mp
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_AUTO_MP);
        }
    }
    public float option_val_critical_per
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_CRITICAL_RATE);
        }
    }
    public float option_val_evasion
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_EVASION_RATE);
        }
    }
    public float option_val_block
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_BLOCK_RATE);
        }
    }
    public float option_val_criticalres
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_CRITICAL_RES);
        }
    }
    public float option_val_block_pierce
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_BLOCK_PIERCE);
        }
    }
    public float option_val_critical_avoid
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_CRITICAL_AVOID);
        }
    }
    public float option_val_autohprecovery
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_AUTOHP);
        }
    }
    public float option_val_automprecovery
    {
        get
        {
            return BasicOption(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_AUTOMP);
        }
    }

    /// <summary>
    /// True once the secure level reaches the basic max level of the general game data.
    /// </summary>
    public bool CanUpgrade()
    {
        return privateUnitLv.GetDvalue() >= GeneralData.GetGeneralData().unit_basic_max_lv;
    }

    /// <summary>
    /// Builds a hero icon from the image id of the given game-data unit and forces its sprite to
    /// opaque white. rsc_id must name a known unit, since its img_id is read before the icon is
    /// tested for null.
    /// </summary>
    public static GameObject MakeHeroIcon(int rsc_id, float x, float y, int layerNumber, Camera cam, bool no_title = false)
    {
        GarsaTo.Unit rsc = UnitSys.GetUnit(rsc_id);
        GameObject returnData = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.HERO, null, x, y, layerNumber, rsc.img_id.ToString(), cam, no_title);
        if (returnData != null)
        {
            SpriteRoot icon = returnData.GetComponent<SpriteRoot>();
            icon.SetColor(new Color(1f, 1f, 1f, 1f));
        }
        return returnData;
    }

    /// <summary>
    /// Icon with the fixed image name "000000", renamed "blind", moved to z -1 and tinted white at
    /// alpha 155 of 255, about 61% opaque.
    /// </summary>
    public static GameObject MakeParticleHero(float x, float y, int layerNumber, Camera cam, bool no_title = false)
    {
        GameObject returnData = null;
        returnData = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.HERO, null, x, y, layerNumber, "000000", cam, no_title);
        if (returnData != null)
        {
            returnData.name = "blind";
            returnData.transform.localPosition = new Vector3(0, 0, -1);
            SpriteRoot icon = returnData.GetComponent<SpriteRoot>();
            icon.Color = new Color32(255, 255, 255, 155);
        }
        return returnData;
    }

    /// <summary>
    /// Same icon as MakeHeroIcon, named "heroIcon" and moved to z -1, with the sprite color left as
    /// created.
    /// </summary>
    public static GameObject MakeHeroParticleIcon(int rsc_id, float x, float y, int layerNumber, Camera cam, bool no_title = false)
    {
        GameObject returnData = null;
        GarsaTo.Unit rsc = UnitSys.GetUnit(rsc_id);
        returnData = TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.HERO, null, x, y, layerNumber, rsc.img_id.ToString(), cam, no_title);
        if (returnData != null)
        {
            returnData.name = "heroIcon";
            returnData.transform.localPosition = new Vector3(0, 0, -1);
        }
        return returnData;
    }


    /// <summary>
    /// Builds the actor for this unit's image, sets the flip, binds this unit and enables its box
    /// collider. Animation SetInfo and Init are not called here, so MakeUnitActorBattleEnemy calls
    /// them afterwards.
    /// </summary>
    public UnitActor MakeUnitActor(TPOCharAnimation.FLIP_TYPE type)
    {
        GameObject obj = MakeHeroObject(rsc_master.img_id, true);
        TPOCharAnimation animation = obj.GetComponentInChildren<TPOCharAnimation>();
        animation.flipType = type;
        obj.name = rsc_master.img_id.ToString();
        UnitActor actor = obj.AddComponent<UnitActor>();
        actor.base_unit = this;
        GameObject collider = actor.GetColliderObject();
        BoxCollider box = collider.GetComponent<BoxCollider>();
        box.enabled = true;
        return actor;
    }

    /// <summary>
    /// Builds through the static MakeUnitActor(rsc_id, type), which does not set base_unit, so
    /// base_unit is assigned here before the effect reads CanSupport and IsCanLegendAcquisition
    /// from it. The animation and the effect go on the village GUI layer with the field camera.
    /// </summary>
    public UnitActor MakeSmallUnitActor(TPOCharAnimation.FLIP_TYPE type)
    {
        UnitActor actor = MakeUnitActor(rsc_id, type);
        TPOCharAnimation animation = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
        animation.SetInfo(rsc_master, LayerMask.NameToLayer(WTLayerMaskDef.Village.GUI), Game.fieldCam);
        animation.Init();
        actor.base_unit = this;
        actor.MakeSettingType(UnitActor.SETTING_TYPE.SETTING_TYPE_SMALL);

        UnitEffect effect = actor.gameObject.GetComponentInChildren<UnitEffect>();
        if (effect != null)
        {
            if (actor.base_unit != null)
            {
                effect.SetAuraShow(actor.base_unit.CanSupport(), actor.base_unit.IsCanLegendAcquisition());
                effect.SetEffect(LayerMask.NameToLayer(WTLayerMaskDef.Village.GUI), type, actor.GetMagnification());
            }
        }

        // An AudioSource is added only when the prefab has none, and it does not play on awake.
        if (actor.gameObject.GetComponent<AudioSource>() == null)
        {
            AudioSource source = actor.gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
        }
        return actor;
    }

    /// <summary>
    /// Placeholder hero with image 0: the two monster types face flipped and the two hero types
    /// unflipped, while any other setting type keeps the flip the prefab came with. The object is
    /// named "0" and set up on the battle map layer.
    /// </summary>
    public static UnitActor MakeUnitActorHero(UnitActor.SETTING_TYPE type)
    {
        GameObject obj = MakeHeroObject(0, false);
        TPOCharAnimation animation = obj.GetComponentInChildren<TPOCharAnimation>();

        if (type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER_NPC ||
            type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER)
        {
            animation.flipType = TPOCharAnimation.FLIP_TYPE.HORIZONTAL;
        }
        else if (type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_HERO ||
                 type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_HERO_NPC)
        {
            animation.flipType = TPOCharAnimation.FLIP_TYPE.NONE;
        }
        obj.name = "0";
        UnitActor actor = obj.AddComponent<UnitActor>();
        animation.SetInfo(0, Game.battleMapLayer, Game.fieldCam);
        animation.Init();
        actor.MakeSettingType(type);
        return actor;
    }

    /// <summary>
    /// Minimal factory the others build on: it loads the prefab for the unit's image, sets the
    /// flip, names the object after the image id and adds UnitActor. SetInfo, Init, base_unit and
    /// the collider are left to the callers.
    /// </summary>
    public static UnitActor MakeUnitActor(int rsc_id, TPOCharAnimation.FLIP_TYPE type)
    {
        GarsaTo.Unit rsc = UnitSys.GetUnit(rsc_id);
        GameObject obj = MakeHeroObject(rsc.img_id, true);
        TPOCharAnimation animation = obj.GetComponentInChildren<TPOCharAnimation>();
        animation.flipType = type;
        obj.name = rsc.img_id.ToString();
        UnitActor actor = obj.AddComponent<UnitActor>();
        return actor;
    }

    /// <summary>
    /// Uses the fixed image 999998 for both the prefab and the animation's image number instead of
    /// this unit's image. It flips horizontally, runs Init, then binds this unit as a battle
    /// monster with the collider enabled and both auras on.
    /// </summary>
    public UnitActor MakeUnitActorBattle()
    {
        GameObject obj = MakeHeroObject(999998, true);
        TPOCharAnimation.FLIP_TYPE type = TPOCharAnimation.FLIP_TYPE.HORIZONTAL;
        TPOCharAnimation animation = obj.GetComponentInChildren<TPOCharAnimation>();
        animation.charImageNumber = 999998;
        animation.flipType = type;
        animation.Init();
        obj.name = "lunik_model";
        UnitActor actor = obj.AddComponent<UnitActor>();

        actor.base_unit = this;
        actor.MakeSettingType(UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER);
        GameObject collider = actor.GetColliderObject();
        BoxCollider box = collider.GetComponent<BoxCollider>();
        box.enabled = true;

        UnitEffect effect = actor.gameObject.GetComponentInChildren<UnitEffect>();
        if (effect != null)
        {
            effect.SetAuraShow(true, true);
            effect.SetEffect(Game.battleMapLayer, type, actor.GetMagnification());
        }

        return actor;
    }

    /// <summary>
    /// MakeUnitActor(type) has already set base_unit to this unit, which the aura call below reads
    /// from.
    /// </summary>
    public UnitActor MakeUnitActorBattleEnemy()
    {
        TPOCharAnimation.FLIP_TYPE type = TPOCharAnimation.FLIP_TYPE.HORIZONTAL;
        UnitActor actor = MakeUnitActor(type);
        TPOCharAnimation animation = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
        animation.SetInfo(rsc_master, Game.battleMapLayer, Game.fieldCam);
        animation.Init();
        actor.MakeSettingType(UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER);

        UnitEffect effect = actor.gameObject.GetComponentInChildren<UnitEffect>();
        if (effect != null)
        {
            effect.SetAuraShow(actor.base_unit.CanSupport(), actor.base_unit.IsCanLegendAcquisition());
            effect.SetEffect(Game.battleMapLayer, type, actor.GetMagnification());
        }

        return actor;
    }

    /// <summary>
    /// The flip comes from the game data's is_flip. The actor is set up as a battle hero with no
    /// base_unit and no effect setup.
    /// </summary>
    public static UnitActor MakeUnitActorBattleHero(int rsc_id)
    {
        TPOCharAnimation.FLIP_TYPE type;
        if (UnitSys.GetUnit(rsc_id).is_flip)
        {
            type = TPOCharAnimation.FLIP_TYPE.HORIZONTAL;
        }
        else
        {
            type = TPOCharAnimation.FLIP_TYPE.NONE;
        }
        UnitActor actor = MakeUnitActor(rsc_id, type);
        TPOCharAnimation animation = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
        GarsaTo.Unit rsc = UnitSys.GetUnit(rsc_id);
        animation.SetInfo(rsc, Game.battleMapLayer, Game.fieldCam);
        animation.Init();
        actor.MakeSettingType(UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_HERO);
        return actor;
    }

    /// <summary>
    /// Display actor for UI screens: the animation uses the modeless layer and the GUI camera,
    /// while the effect uses the modeless UI layer. Both aura flags are the inverse of wantShadow,
    /// so the default shows no aura.
    /// </summary>
    public static UnitActor MakeHeroSmallActorDisplayer(int rsc_id, UnitActor.SETTING_TYPE setting_type = UnitActor.SETTING_TYPE.SETTING_TYPE_STANDARD, bool wantShadow = true)
    {
        TPOCharAnimation.FLIP_TYPE type = TPOCharAnimation.FLIP_TYPE.NONE;
        UnitActor actor = MakeUnitActor(rsc_id, type);

        if (actor != null)
        {
            TPOCharAnimation animation = actor.gameObject.GetComponentInChildren<TPOCharAnimation>();
            GarsaTo.Unit rsc = UnitSys.GetUnit(rsc_id);
            animation.SetInfo(rsc, Game.modelessLayer, Game.guiCam);
            animation.Init();
            actor.MakeSettingType(setting_type);

            UnitEffect effect = actor.gameObject.GetComponentInChildren<UnitEffect>();
            if (effect != null)
            {
                effect.SetAuraShow(!wantShadow, !wantShadow);
                effect.SetEffect(Game.modelessUILayer, type, actor.GetMagnification());
            }
        }
        return actor;
    }

    /// <summary>
    /// Only the two NPC setting types build an actor; any other type returns null without loading
    /// anything. Monster NPCs face flipped and hero NPCs unflipped, the collider is enabled, and
    /// both auras are off.
    /// </summary>
    public static UnitActor MakeUnitActor(GarsaTo.Unit rsc, UnitActor.SETTING_TYPE setting_type)
    {
        if (setting_type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER_NPC ||
            setting_type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_HERO_NPC)
        {
            GameObject obj = MakeHeroObject(rsc.img_id, true);
            TPOCharAnimation animation = obj.GetComponentInChildren<TPOCharAnimation>();
            obj.name = rsc.img_id.ToString();

            UnitActor actor = obj.AddComponent<UnitActor>();
            GameObject collider = actor.GetColliderObject();
            BoxCollider box = collider.GetComponent<BoxCollider>();
            box.enabled = true;

            if (setting_type == UnitActor.SETTING_TYPE.SETTING_TYPE_BATTLE_MONSTER_NPC)
            {
                animation.flipType = TPOCharAnimation.FLIP_TYPE.HORIZONTAL;
            }
            else
            {
                animation.flipType = TPOCharAnimation.FLIP_TYPE.NONE;
            }
            animation.SetInfo(rsc, Game.battleMapLayer, Game.fieldCam);
            animation.Init();

            actor.MakeSettingType(setting_type);

            UnitEffect effect = obj.GetComponentInChildren<UnitEffect>();
            if (effect != null)
            {
                effect.SetAuraShow(false, false);
            }

            return actor;
        }

        return null;
    }

    /// <summary>
    /// Looked up by rsc_id on every access. The stats, the checks and the instance factories read
    /// it again and again, so rsc_id must name a known unit before they run.
    /// </summary>
    public GarsaTo.Unit rsc_master
    {
        get
        {
            return UnitSys.GetUnit(rsc_id);
        }
    }

    /// <summary>
    /// Includes inactive children, and passes the inverse of the flag to SpriteRoot.Hide.
    /// </summary>
    public static void SetVisibilityActor(GameObject unit, bool visible)
    {
        SpriteRoot[] roots = unit.GetComponentsInChildren<SpriteRoot>(true);
        foreach (SpriteRoot root in roots)
        {
            root.Hide(!visible);
        }
    }

    /// <summary>
    /// Progress inside the current level, from 0 to 1, or 1 at max level. Example with level
    /// thresholds 0, 100 and 250: at level 2 with 160 exp, (160 - 100) / (249 - 100) gives about
    /// 0.40.
    /// </summary>
    public float GetExpPer()
    {
        if (unit_max_lv <= privateUnitLv.GetDvalue())
        {
            return 1.0f;
        }

        return (float)(unit_exp - lv_start_exp) / (float)(lv_max_exp - lv_start_exp);
    }
    /// <summary>
    /// Same as GetExpPer but tests the plain level copy; lv_start_exp and lv_max_exp still read the
    /// secure level.
    /// </summary>
    public float GetExpPer_fake()
    {
        if (unit_max_lv <= fake_unit_lv)
        {
            return 1.0f;
        }

        return (float)(unit_exp - lv_start_exp) / (float)(lv_max_exp - lv_start_exp);
    }
    /// <summary>
    /// Last exp value of the current level: one less than the next threshold, or one less than the
    /// final threshold at max level. With thresholds 0, 100 and 250, level 2 gives 249.
    /// </summary>
    public int lv_max_exp
    {
        get
        {
            if (privateUnitLv.GetDvalue() >= unit_max_lv)
            {
                return exp_master.level[unit_max_lv - 1] - 1;
            }
            else
            {
                return exp_master.level[privateUnitLv.GetDvalue()] - 1;
            }
        }
    }
    /// <summary>
    /// Exp at which the current level began: 0 for level 1 or below, otherwise the threshold at
    /// index level - 1, so level 2 starts at level[1].
    /// </summary>
    public int lv_start_exp
    {
        get
        {
            if (privateUnitLv.GetDvalue() <= 1)
            {
                return 0;
            }
            else
            {
                return exp_master.level[privateUnitLv.GetDvalue() - 1];
            }
        }
    }
    /// <summary>
    /// Asks the party set whether this unit id stands in a party, without naming a party type; the
    /// two methods below name the assist and arena-defence parties.
    /// </summary>
    public bool IsExistInParty()
    {
        return Game.partySet.isContainParty(id);
    }
    public bool IsExistInAssistParty()
    {
        return Game.partySet.isContainParty(PartySet.PartyType.PartySet_Type_Assist, id);
    }
    /// <summary>
    /// The unit stands in the arena defence party.
    /// </summary>
    public bool IsArenaDefenceUnit()
    {
        return Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, id);
    }
    public bool IsExploring()
    {
        return Game.exploreSet.IsExistInExplore(id);
    }
    /// <summary>
    /// Previews the level that adding num exp would give, without changing the unit. The exp sum is
    /// capped at max_exp, the level is found by the same threshold search as ReCalcLv, and rate is
    /// set to the share of that level covered. Example with thresholds 0, 100, 250, 450 and max
    /// level 4: 80 exp plus 60 is 140, which lies in [100, 250), so it returns 2 and rate is 40 /
    /// 150, about 0.27. At max level rate is 1.
    /// </summary>
    public int CalcLvUp(int num, ref float rate)
    {
        int tryLv = unit_exp + num;

        if (max_exp < tryLv)
        {
            tryLv = max_exp;
        }

        // tryLv holds an exp total, not a level; tryPowerup holds the level found.
        int tryPowerup = 0;
        for (int i = 0; i < unit_max_lv; i++)
        {
            if (i < unit_max_lv - 1)
            {
                if (exp_master.level[i] <= tryLv)
                {
                    if (exp_master.level[i + 1] > tryLv)
                    {
                        tryPowerup = i + 1;
                        break;
                    }
                }
            }
            else
            {
                tryPowerup = unit_max_lv;
                break;
            }
        }

        if (unit_max_lv > tryPowerup)
        {
            rate = (tryLv - exp_master.level[tryPowerup - 1]) / (float)(exp_master.level[tryPowerup] - exp_master.level[tryPowerup - 1]);
        }
        else
        {
            rate = 1.0f;
        }

        return tryPowerup;
    }
    public int max_exp
    {
        get
        {
            return exp_master.level[unit_max_lv - 1];
        }
    }

    /// <summary>
    /// Adds the exp, caps it at max_exp, recomputes the level and returns the new level. Example:
    /// with thresholds ending in 450 and max level 4, a total of 500 exp is cut to 450 and the
    /// level becomes 4.
    /// </summary>
    public int AddExp(int num)
    {
        unit_exp += num;
        if (max_exp < unit_exp)
        {
            unit_exp = max_exp;
        }

        ReCalcLv();
        return privateUnitLv.GetDvalue();
    }

    /// <summary>
    /// Finds the i for which level[i] &lt;= exp &lt; level[i + 1] and sets the level to i + 1;
    /// reaching the last index sets unit_max_lv. Example with thresholds 0, 100, 250, 450: 120 exp
    /// gives level 2 and 450 gives 4. Writing through level keeps both stored copies equal.
    /// </summary>
    private void ReCalcLv()
    {
        int exp = unit_exp;
        int tryPowerup = 0;
        for (int i = 0; i < unit_max_lv; i++)
        {
            if (i < unit_max_lv - 1)
            {
                if (exp_master.level[i] <= exp)
                {
                    if (exp_master.level[i + 1] > exp)
                    {
                        tryPowerup = i + 1;
                        break;
                    }
                }
            }
            else
            {
                tryPowerup = unit_max_lv;
                break;
            }
        }

        level = tryPowerup;
    }

    /// <summary>
    /// Exp and silver-coin material units have no leader skill.
    /// </summary>
    public bool CanLeaderSkill()
    {
        if ((rsc_master.purpose_type == GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN) ||
            (rsc_master.purpose_type == GarsaTo.Unit.PurposeType.MATERIAL_EXP))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Whether data may be used up to power up this unit. This unit must not be an exp or
    /// silver-coin material, data must have the same secure quality, data's level must reach this
    /// unit's unit_max_lv, data's powerup level must reach the general master level, and data must
    /// not be an exp, guild or silver-coin unit.
    /// </summary>
    public bool Material_CanPowerup(TWUnitInstance data)
    {
        if (!IsMaterialTarget())
        {
            return false;
        }

        bool sameQualityFlag = privateQualityNowPreinit.GetDvalue() == data.privateQualityNowPreinit.GetDvalue();
        bool enoughNeedLvFlag = data.privateUnitLv.GetDvalue() >= unit_max_lv;
        bool enoughNeedPowerupLvFlag = (GeneralData.GetGeneralData().powerup_master_lv <= data.privatePowerupLv.GetDvalue());
        bool materialPowerupFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP;
        bool materialQualityFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.GUILD;
        bool materialIssliverFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;

        return sameQualityFlag && enoughNeedLvFlag && enoughNeedPowerupLvFlag && materialPowerupFlag && materialQualityFlag && materialIssliverFlag;
    }

    /// <summary>
    /// Applies exactly the same conditions as Material_CanPowerup.
    /// </summary>
    public bool Material_CanEquipup(TWUnitInstance data)
    {
        if (!IsMaterialTarget())
        {
            return false;
        }

        bool sameQualityFlag = privateQualityNowPreinit.GetDvalue() == data.privateQualityNowPreinit.GetDvalue();
        bool enoughNeedLvFlag = data.privateUnitLv.GetDvalue() >= unit_max_lv;
        bool enoughNeedPowerupLvFlag = (GeneralData.GetGeneralData().powerup_master_lv <= data.privatePowerupLv.GetDvalue());
        bool materialPowerupFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP;
        bool materialQualityFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.GUILD;
        bool materialIssliverFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;

        return sameQualityFlag && enoughNeedLvFlag && enoughNeedPowerupLvFlag && materialPowerupFlag && materialQualityFlag && materialIssliverFlag;
    }

    public bool CanUseMaterial()
    {
        bool isNotCheck = IsExistInParty();
        bool isNotCheckFarm = IsExploring();
        bool isgrayflag = rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP;
        bool iswhiteflag = rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;

        return (isNotCheck || isNotCheckFarm) && isgrayflag && iswhiteflag;
    }

    /// <summary>
    /// True while the secure powerup level is below the general master level and the unit is not an
    /// exp or silver-coin material.
    /// </summary>
    public bool CanPowerup()
    {
        bool isEnoughPowerupLvFlag = privatePowerupLv.GetDvalue() < GeneralData.GetGeneralData().powerup_master_lv;
        bool isgrayflag = rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP;
        bool iswhiteflag = rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;
        return (isEnoughPowerupLvFlag) && (isgrayflag) && (iswhiteflag);
    }

    /// <summary>
    /// Requires CanPowerup on this unit, a secure quality on this unit at least equal to data's,
    /// and data not being an exp, guild or silver-coin unit.
    /// </summary>
    public bool Material_CanSell(TWUnitInstance data)
    {
        if (!CanPowerup())
        {
            return false;
        }

        bool enoughNeedPowerupLvFlag = privateQualityNowPreinit.GetDvalue() >= data.privateQualityNowPreinit.GetDvalue();
        bool materialPowerupFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP;
        bool materialGuildFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.GUILD;
        bool materialSilverFlag = data.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;

        return enoughNeedPowerupLvFlag && materialPowerupFlag && materialGuildFlag && materialSilverFlag;
    }

    public int lead_point
    {
        get
        {
            return rsc_master.underling_cost;
        }
    }

    /// <summary>
    /// Bounds the index by the game data's awakened-skill count, then compares that slot's skill
    /// with the designated list. GetAwakenedSkill also stops at index 5, and its null gives false
    /// here.
    /// </summary>
    public bool isDesignatedSkill(int index)
    {
        if (index < 0)
        {
            return false;
        }

        int skillNum = awakened_skill_num;
        if (skillNum < 1)
        {
            return false;
        }

        if (index >= skillNum)
        {
            return false;
        }

        GarsaTo.AwakenedSkill skill = GetAwakenedSkill(index);
        return isDesignatedSkill(skill);
    }

    /// <summary>
    /// Returns false when no awakened skill is tied to this equipment slot type.
    /// </summary>
    /// <summary>
    /// True when one of the designated skills of this unit is that skill of the game data.
    /// </summary>
    public bool isDesignatedSkill(GarsaTo.AwakenedSkill skill)
    {
        if (skill == null)
        {
            return false;
        }

        // Each designated instance is resolved to its game data by rsc_id and compared with ==;
        // the first match ends the search, and an empty list gives false.
        foreach (AwakenedSkillInstance instance in designatedSkillList)
        {
            if (AwakenedSkillSys.GetData(instance.rsc_id) == skill)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the awakened skill tied to this equipment type, then asks whether it is designated; no
    /// tied skill gives false.
    /// </summary>
    public bool isDesignatedEquipmentSkill(GarsaTo.Equipment.EQUIPMENT_TYPE type)
    {
        GarsaTo.AwakenedSkill skill = GetAwakenedSkillByEquipment(type);
        if (skill == null)
        {
            return false;
        }

        return isDesignatedSkill(skill);
    }

    /// <summary>
    /// Outside the party-select screen and during a stage that is not an honor dungeon, units whose
    /// purpose is not BASIC, GUILD or QUEST_SHOOTING_STAR_BATTLE count as advanced whatever
    /// isadvanced holds. In every other case the stored isadvanced flag decides. Battle.Instance is
    /// read whenever the party-select state is not stacked.
    /// </summary>
    public bool isAdvancedActive
    {
        get
        {
            if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
            {
                GarsaTo.Stage currentStage = Battle.Instance.CurrentStage;
                if (currentStage != null)
                {
                    if (currentStage.category != GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_HONOR)
                    {
                        if (rsc_master.purpose_type != GarsaTo.Unit.PurposeType.BASIC)
                        {
                            if (rsc_master.purpose_type != GarsaTo.Unit.PurposeType.GUILD)
                            {
                                if (rsc_master.purpose_type != GarsaTo.Unit.PurposeType.QUEST_SHOOTING_STAR_BATTLE)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return isadvanced;
        }
    }

    /// <summary>
    /// Collects, in socket order, the jewels of the chosen slot whose socket state is EXIST and
    /// whose powerupLevel is at least powerLine. An empty slot, a slot without sockets or any other
    /// type gives an empty list, never null.
    /// </summary>
    public List<TWJewelInstance> JewelList(GarsaTo.Equipment.EQUIPMENT_TYPE type, int powerLine)
    {
        List<TWJewelInstance> list = new List<TWJewelInstance>();

        switch (type)
        {
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
                if (equipment != null)
                {
                    bool canOpen = equipment.IsHaveSocket();

                    if (canOpen == true)
                    {
                        for (int i = 0; i < equipment.socketCount; i++)
                        {
                            if (equipment.GetSocketState(i) == Socket.SOCKET_STATE.EXIST)
                            {
                                TWJewelInstance jewel = equipment.GetJewelInstance(i);

                                if (jewel.powerupLevel >= powerLine)
                                {
                                    list.Add(jewel);
                                }
                            }
                        }
                    }
                }
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
                if (accessoryA != null)
                {
                    bool canOpen = accessoryA.IsHaveSocket();

                    if (canOpen == true)
                    {
                        for (int i = 0; i < accessoryA.socketCount; i++)
                        {
                            if (accessoryA.GetSocketState(i) == Socket.SOCKET_STATE.EXIST)
                            {
                                TWJewelInstance jewel = accessoryA.GetJewelInstance(i);

                                if (jewel.powerupLevel >= powerLine)
                                {
                                    list.Add(jewel);
                                }
                            }
                        }
                    }
                }
                break;
            case GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
                if (accessoryB != null)
                {
                    bool canOpen = accessoryB.IsHaveSocket();

                    if (canOpen == true)
                    {
                        for (int i = 0; i < accessoryB.socketCount; i++)
                        {
                            if (accessoryB.GetSocketState(i) == Socket.SOCKET_STATE.EXIST)
                            {
                                TWJewelInstance jewel = accessoryB.GetJewelInstance(i);

                                if (jewel.powerupLevel >= powerLine)
                                {
                                    list.Add(jewel);
                                }
                            }
                        }
                    }
                }
                break;
        }
        return list;
    }

    /// <summary>
    /// Counts the designated skills, not the game data's active skills, which active_skill_num
    /// counts.
    /// </summary>
    public int activeSkillNum
    {
        get
        {
            return designatedSkillList.Count;
        }
    }

    /// <summary>
    /// Only the upper bound is checked; a negative index goes on to the list indexer.
    /// </summary>
    public GarsaTo.AwakenedSkill GetDesignatedSkill(int index)
    {
        if (index >= activeSkillNum)
        {
            return null;
        }

        return designatedSkillList[index].qly;
    }


    /// <summary>
    /// NONE for an index past the designated list.
    /// </summary>
    public AwakenedSkillInstance.CREATE_TYPE GetDesignatedSkillCreateType(int index)
    {
        if (index >= activeSkillNum)
        {
            return AwakenedSkillInstance.CREATE_TYPE.NONE;
        }

        return designatedSkillList[index].fym;
    }

    /// <summary>
    /// Decides which designated skill's pattern applies to a buff. The buff's pattern, pattern type
    /// and buff type are read once, then each designated skill in order is tested against a fixed
    /// series of rules, and the first rule that matches returns that skill's pattern_id. An earlier
    /// skill matching a broad rule wins over a later skill with an exact match. No match returns
    /// PATTERN_NONE.
    /// </summary>
    public GarsaTo.Pattern.PATTERN GetPatternType(int buffId)
    {
        GarsaTo.Buff buff = BuffSys.GetBuff(buffId);

        GarsaTo.Pattern.PATTERN pattern = PatternSys.Get(buff.pattern_id);

        GarsaTo.Pattern.PATTERN_TYPE buffType = BuffSys.GetPattern(buff).type;


        for (int skillCount = activeSkillNum, i = 0; i < skillCount; i++)
        {
            GarsaTo.AwakenedSkill skill = GetDesignatedSkill(i);

            // Exact match of the skill's pattern with the buff's, skipped when the buff has no
            // pattern.
            if (pattern != GarsaTo.Pattern.PATTERN.PATTERN_NONE)
            {
                if (skill.pattern_id == pattern)
                {
                    return skill.pattern_id;
                }
            }

            // The remaining tests compare the skill's pattern id with fixed ids, each tied to a
            // set of buff patterns, a buff pattern type or the buff type.
            if ((int)skill.pattern_id == 941001)
            {
                switch (buff.pattern_id)
                {
                    case GarsaTo.Pattern.PATTERN.PATTERN_MAGIC:
                    case GarsaTo.Pattern.PATTERN.PATTERN_SUMMON:
                    case GarsaTo.Pattern.PATTERN.PATTERN_SPECIAL:
                        return skill.pattern_id;
                }
            }

            if ((int)skill.pattern_id == 942001)
            {
                switch (buff.pattern_id)
                {
                    case GarsaTo.Pattern.PATTERN.PATTERN_ATK:
                    case GarsaTo.Pattern.PATTERN.PATTERN_AWAKENED:
                    case GarsaTo.Pattern.PATTERN.PATTERN_HP:
                        return skill.pattern_id;
                }
            }

            if (buffType == GarsaTo.Pattern.PATTERN_TYPE.OFFENSE_SKILL)
            {
                if ((int)skill.pattern_id == 941000 ||
                    (int)skill.pattern_id == 943000)
                {
                    return skill.pattern_id;
                }
            }

            if (buffType == GarsaTo.Pattern.PATTERN_TYPE.STATES)
            {
                if ((int)skill.pattern_id == 932000)
                {
                    return skill.pattern_id;
                }
            }

            if (buffType == GarsaTo.Pattern.PATTERN_TYPE.OFFENSE_SKILL_REVERSE)
            {
                if ((int)skill.pattern_id == 942000 ||
                    (int)skill.pattern_id == 943000)
                {
                    return skill.pattern_id;
                }
            }

            if (buff.type == GarsaTo.Buff.BUFF_TYPE.PATTERN)
            {
                if ((int)skill.pattern_id == 960000)
                {
                    return skill.pattern_id;
                }
            }
        }

        return GarsaTo.Pattern.PATTERN.PATTERN_NONE;
    }


    /// <summary>
    /// True when any designated skill has the fixed pattern id 931000; no designated skills give
    /// false.
    /// </summary>
    public bool is_trap_start
    {
        get
        {
            for (int skillCount = activeSkillNum, i = 0; i < skillCount; i++)
            {
                GarsaTo.AwakenedSkill skill = GetDesignatedSkill(i);
                if ((int)skill.pattern_id == 931000)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Walks the game data's active skills; GetActiveSkill(i) returns the unit's single active
    /// skill for every valid i.
    /// </summary>
    public bool HasActiveSkill(SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern)
    {
        for (int Count = active_skill_num, i = 0; i < Count; i++)
        {
            GarsaTo.ActiveSkill skill = GetActiveSkill(i);
            if (ActiveSkillSys.HasPattern(skill, pattern))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first pattern info the active skills yield for this pattern, or null.
    /// </summary>
    public GarsaTo.ActiveSkillPatternInfo PatternActiveSkill(SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern)
    {
        for (int Count = active_skill_num, i = 0; i < Count; i++)
        {
            GarsaTo.ActiveSkill skill = GetActiveSkill(i);
            GarsaTo.ActiveSkillPatternInfo work = ActiveSkillSys.GetPatternInfo(skill, pattern);
            if (work != null)
            {
                return work;
            }
        }

        return null;
    }

    /// <summary>
    /// Sums basic_option_rate from the game data of each worn item; empty slots add nothing.
    /// </summary>
    public float BasicOptionRate_equipments()
    {
        float value = 0.0f;

        if (equipment != null)
        {
            value += equipment.rsc_info.basic_option_rate;
        }

        if (accessoryA != null)
        {
            value += accessoryA.rsc_info.basic_option_rate;
        }

        if (accessoryB != null)
        {
            value += accessoryB.rsc_info.basic_option_rate;
        }

        return value;
    }

    /// <summary>
    /// Units with a positive id take the player's artifacts, others the enemy's from Battle. The
    /// artifact option matching the unit's attribute type is divided by 10000, so 2500 becomes
    /// 0.25. Any other attribute type gives 0.
    /// </summary>
    public float BasicOptionRate_artifact()
    {
        float value = 0.0f;
        ArtifactInfo info = null;

        if (id > 0)
        {
            info = Game.artifact;
        }
        else
        {
            info = Battle.EnemyArtifact;
        }

        switch (rsc_master.type)
        {
            case GarsaTo.Unit.AttributeType.ATK_TYPE:
                value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_ATK) / 10000f;
                break;
            case GarsaTo.Unit.AttributeType.DEF_TYPE:
                value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_DEF) / 10000f;
                break;
            case GarsaTo.Unit.AttributeType.HP_TYPE:
                value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_HP) / 10000f;
                break;
            case GarsaTo.Unit.AttributeType.STAR_TYPE:
                value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_STAR) / 10000f;
                break;
            case GarsaTo.Unit.AttributeType.STR_TYPE:
                value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_STR) / 10000f;
                break;
        }

        return value;
    }

    /// <summary>
    /// Skill option from the same artifact source as above, scaled the same way.
    /// </summary>
    public float BasicOptionRate_artifactSkill()
    {
        float value = 0.0f;
        ArtifactInfo info = null;

        if (id > 0)
        {
            info = Game.artifact;
        }
        else
        {
            info = Battle.EnemyArtifact;
        }

        value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_SKILL) / 10000f;

        return value;
    }

    /// <summary>
    /// The trophy option counts only for units with a positive id; other units get 0.
    /// </summary>
    public float BasicOptonRate_trophy()
    {
        float value = 0.0f;
        ArtifactInfo info = null;

        if (id > 0)
        {
            info = Game.artifact;
        }
        else
        {
            info = Battle.EnemyArtifact;
        }

        if (id > 0)
        {
            value = info.GetArtifactBasicOption(GarsaTo.Artifact.ArtifactType.ARTIFACT_TYPE_TROPHY) / 10000f;
        }

        return value;
    }



    /// <summary>
    /// Every actor factory builds through here. It marks the image in the unit cache, loads the
    /// model prefab from Prefabs/HeroGroup/&lt;img_id&gt;/ and throws when it is missing, then
    /// instantiates it. If a meta text exists, its UTF-8 JSON is parsed into HeroMetaInfo and
    /// passed to a UnitEffect on core. core then gets TPOCharAnimation and CharTransition where
    /// absent.
    /// </summary>
    private static GameObject MakeHeroObject(int img_id, bool no_title = true)
    {
        Game.Instance.unitCache.AddIfNull(img_id);

        string path = ("Prefabs/HeroGroup/" + img_id.ToString() + "/");
        string hero_model = "model";
        string hero_meta = "meta";
        GameObject exprefab = (GameObject)Game.contents.LoadExcepted(path, hero_model, typeof(GameObject));
        if (exprefab == null)
        {
            throw new Exception("Hero Object is null!\nimg_id : " + img_id.ToString());
        }
        GameObject hero = (GameObject)UnityEngine.Object.Instantiate(exprefab);
        // The prefab must have a direct child named core; Transform.Find gives null otherwise.
        GameObject core = hero.transform.Find("core").gameObject;

        TextAsset text_asset = Game.contents.LoadExcepted(path, hero_meta, typeof(TextAsset)) as TextAsset;
        
        if (text_asset != null)
        {
            UnitEffect effect = core.GetComponent<UnitEffect>();
            if (!effect)
            {
                effect = core.AddComponent<UnitEffect>();
            }

            string metaText = System.Text.Encoding.UTF8.GetString(text_asset.bytes);

            JSONObject jsonObj = JSONObjectPool.Get(metaText);

            HeroMetaInfo heroMetaInfo = new HeroMetaInfo(jsonObj);

            // The pooled object is released only after HeroMetaInfo has been built from it.
            JSONObjectPool.Release(jsonObj);

            effect.Set(heroMetaInfo);
        }

       
        if (!core.GetComponent<TPOCharAnimation>())
        {
            TPOCharAnimation animation = core.AddComponent<TPOCharAnimation>();
        }

        // An added CharTransition starts disabled.
        if (!core.GetComponent<CharTransition>())
        {
            CharTransition transition = core.AddComponent<CharTransition>();
            transition.enabled = false;
        }

        return hero;
    }

    public int active_skill_num
    {
        get
        {
            return rsc_master.GetActiveSkillNum();
        }
    }

    public int awakened_skill_num
    {
        get
        {
            return rsc_master.GetAwakenedSkillNum();
        }
    }

    /// <summary>
    /// Returns the first awakened skill whose equipment_type matches this slot type, or null when
    /// none does.
    /// </summary>
    public GarsaTo.AwakenedSkill GetAwakenedSkillByEquipment(GarsaTo.Equipment.EQUIPMENT_TYPE type)
    {
        GarsaTo.AwakenedSkill skill = null;
        for (int i = 0; i < awakened_skill_num; i++)
        {
            skill = GetAwakenedSkill(i);
            if (skill.equipment_type == type)
            {
                return skill;
            }
        }
        return null;
    }

    /// <summary>
    /// Game-data awakened skills plus those added in awakenedSkillList.
    /// </summary>
    public int total_awakened_skill_num
    {
        get
        {
            return awakened_skill_num + awakenedSkillList_Count;
        }
    }

    /// <summary>
    /// First designated game-data skill whose range type is RANGE_TYPE_ALL, or null when none is.
    /// </summary>
    public GarsaTo.AwakenedSkill GetDesignatedRangeSkill()
    {
        GarsaTo.AwakenedSkill returnData = null;

        for (int Count = awakened_skill_num, i = 0; i < Count; i++)
        {
            GarsaTo.AwakenedSkill skill = GetAwakenedSkill(i);
            if (skill != null)
            {
                if (isDesignatedSkill(i))
                {
                    if (skill.range_type == GarsaTo.AwakenedSkill.RANGE_TYPE.RANGE_TYPE_ALL)
                    {
                        returnData = skill;
                        break;
                    }
                }
            }
        }

        return returnData;
    }

    /// <summary>
    /// Indices below the game data's count are active only when designated, indices in the added
    /// range are always active, and anything beyond is not. Example: 3 game-data skills and 2 added
    /// give true for 3 and 4 and false for 5.
    /// </summary>
    public bool IsActivatedSkill(int index)
    {
        if (index < 0)
        {
            return false;
        }

        int skillNum = awakened_skill_num;
        if (skillNum < 1)
        {
            return false;
        }

        bool flag = false;
        if (index < skillNum)
        {
            GarsaTo.AwakenedSkill skill = GetAwakenedSkill(index);
            flag = isDesignatedSkill(skill);
        }
        else if (index < total_awakened_skill_num)
        {
            flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Empties the list that linkSkill exposes.
    /// </summary>
    public void ClearAdvancedSkill()
    {
        advancedSkillList.Clear();
    }

    /// <summary>
    /// Appends as given, with no test for null or duplicates.
    /// </summary>
    public void AddAdvancedSkill(GarsaTo.AwakenedSkill skill)
    {
        advancedSkillList.Add(skill);
    }

    /// <summary>
    /// Throws UnityException past the end.
    /// </summary>
    public GarsaTo.AwakenedSkill GetAdvancedSkill(int index)
    {
        if (index >= advancedSkillList.Count)
        {
            throw new UnityException();
        }

        return advancedSkillList[index];
    }

    public int advancedSkillList_Count
    {
        get
        {
            return advancedSkillList.Count;
        }
    }

    /// <summary>
    /// Empties the list that GetAdvancedSkillRate sums over.
    /// </summary>
    public void ClearAwakenedSkill_fromsecure()
    {
        awakenedSkillList_fromsecure.Clear();
    }

    public void AddAwakenedSkill_fromsecure(GarsaTo.AwakenedSkill skill)
    {
        awakenedSkillList_fromsecure.Add(skill);
    }

    /// <summary>
    /// Sums value over the skills in the secure list that share the given skill's pattern_id and
    /// are marked is_rate. Null entries are skipped, and no match gives 0.
    /// </summary>
    public float GetAdvancedSkillRate(GarsaTo.AwakenedSkill skill)
    {
        float data = 0.0f;

        for (int Count = awakenedSkillList_fromsecure.Count, i = 0; i < Count; i++)
        {
            GarsaTo.AwakenedSkill work = awakenedSkillList_fromsecure[i];

            if (work != null)
            {
                if (work.pattern_id == skill.pattern_id)
                {
                    if (work.is_rate)
                    {
                        data += work.value;
                    }
                }
            }
        }

        return data;
    }

    /// <summary>
    /// True if any added awakened skill's stacked_skill equals the id.
    /// </summary>
    private bool StackedAwakenedSkill(int toCheckSkillId)
    {
        for (int listIndex = 0; listIndex < awakenedSkillList.Count; ++listIndex)
        {
            if (awakenedSkillList[listIndex].stacked_skill == toCheckSkillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks the legend effect's skill ids in order and returns the game data of the first one
    /// stacked on this unit. A null effect, or no stacked id, gives null.
    /// </summary>
    public GarsaTo.AwakenedSkill ExistLegendSkill(GarsaTo.LegendEffect legend_effect)
    {
        if (legend_effect == null)
        {
            return null;
        }

        for (int i = 0; i < legend_effect.legend_skill.Count; ++i)
        {
            if (StackedAwakenedSkill(legend_effect.legend_skill[i]))
            {
                return AwakenedSkillSys.GetData(legend_effect.legend_skill[i]);
            }
        }
        return null;
    }

    /// <summary>
    /// Indexes the added skills only; throws UnityException past the end.
    /// </summary>
    public GarsaTo.AwakenedSkill GetAddedAwakenedSkill(int index)
    {
        if (index >= awakenedSkillList_Count)
        {
            throw new UnityException();
        }

        return awakenedSkillList[index];
    }

    public int awakenedSkillList_Count
    {
        get
        {
            return awakenedSkillList.Count;
        }
    }

    /// <summary>
    /// Reads the plain quality copy and requires 6 or more.
    /// </summary>
    public bool CanSupport()
    {
        bool flag = false;

        if (last_quality_preinit >= 6)
        {
            flag = true;
        }

        return flag;
    }

    /// <summary>
    /// True when every game-data awakened skill slot is designated, and also when there are none;
    /// the loop does not stop early.
    /// </summary>
    public bool IsCanLegendAcquisition()
    {
        bool legend_acquisition = true;
        for (int i = awakened_skill_num, j = 0; j < i; ++j)
        {
            if (!isDesignatedSkill(j))
            {
                legend_acquisition = false;
            }
        }
        return legend_acquisition;
    }

    //=================================================================================================================================================
    // 상태 (서버 unit 정보)
    //=================================================================================================================================================
    public bool is_awaken;
    /// <summary>
    /// Breakout count: GetGrowthLevel treats 5 or more as fully grown, and GetRankBonusRate
    /// multiplies by it.
    /// </summary>
    public int breakout_cnt;
    /// <summary>
    /// Powerup bonus in percent from the server; GetPowerBonusRate divides it by 100.
    /// </summary>
    public int powerup_bonus_rate;
    public int max_powerup_lv;

    /// <summary>
    /// The purpose of the unit's game data.
    /// </summary>
    public GarsaTo.Unit.PurposeType purposeType
    {
        get
        {
            return rsc_master.purpose_type;
        }
    }

    /// <summary>
    /// The highest powerup level a unit can reach, from the general game data.
    /// </summary>
    public int unit_max_powerup_lv
    {
        get
        {
            return GeneralData.GetGeneralData().powerup_master_lv;
        }
    }

    /// <summary>
    /// A new UnitRace built from the game data on every read.
    /// </summary>
    public UnitRace race
    {
        get
        {
            return new UnitRace(rsc_master);
        }
    }

    /// <summary>
    /// The powerup bonus the server reports, in percent, as a rate.
    /// </summary>
    public float GetPowerBonusRate()
    {
        return powerup_bonus_rate / 100f;
    }

    /// <summary>
    /// Read by the power-up tab as "may be powered up": true while the power-up level is below the
    /// master level (CanPowerup). Its callers refuse a unit with the "is full" message when false.
    /// </summary>
    public bool IsFullPowerUp()
    {
        return CanPowerup();
    }

    /// <summary>
    /// The account's representative unit (the boss unit the player set).
    /// </summary>
    public bool IsLeader()
    {
        return UnitManager.IsLeaderUnit(id);
    }

    /// <summary>
    /// Whether the game's set of new units holds this instance.
    /// </summary>
    public bool IsNewHero()
    {
        return Game.newUnitSet.Contains(this);
    }

    public bool HaveEquip(GarsaTo.Equipment.EQUIPMENT_TYPE type)
    {
        return GetWornEquipment(type) != null;
    }

    /// <summary>
    /// The active skill at this index: a unit holds at most one (see active_skill_num).
    /// </summary>
    public GarsaTo.ActiveSkill GetActiveSkill(int index)
    {
        // Both bounds are checked, then the single active skill is returned whatever the index.
        if (index < 0 || index >= active_skill_num)
            return null;
        return GetActiveSkill();
    }

    /// <summary>
    /// Compares the secure quality values; a null other gives false.
    /// </summary>
    public bool IsSameQuality(TWUnitInstance other)
    {
        return other != null && privateQualityNowPreinit.GetDvalue() == other.privateQualityNowPreinit.GetDvalue();
    }

    /// <summary>
    /// Sum of an option over the worn equipment and the jewels in their sockets.
    /// </summary>
    public float GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE function)
    {
        float value = 0f;
        foreach (TWEquipmentInstance worn in new TWEquipmentInstance[] { equipment, accessoryA, accessoryB })
        {
            if (worn != null)
            {
                // Per slot: the item's own option plus the part its jewels and tier add.
                value += worn.GetOptionValue(function) + worn.GetOptionValueByJewelAndTier(function);
            }
        }
        return value;
    }

    /// <summary>
    /// Sum of an option over the worn equipment's own options, jewels left out.
    /// </summary>
    public float GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE function)
    {
        float value = 0f;
        foreach (TWEquipmentInstance worn in new TWEquipmentInstance[] { equipment, accessoryA, accessoryB })
        {
            if (worn != null)
            {
                value += worn.GetOptionValue(function);
            }
        }
        return value;
    }

    /// <summary>
    /// The unit level table of the game data: level[i] is the total exp at which level i + 1 is
    /// reached.
    /// </summary>
    private GarsaTo.UnitLevel exp_master
    {
        // Scans the loaded protocols on every read and returns the first entry of the first
        // unit-level protocol that has one, or null. The exp methods index its level array
        // directly.
        get
        {
            foreach (GarsaTo.MetaInfo protocol in Game.Instance.wtRSC.Protocols)
            {
                GarsaTo.UnitLevelProtocol levelProtocol = protocol as GarsaTo.UnitLevelProtocol;
                if (levelProtocol != null && levelProtocol.__n4bf5122f344554c53bde2ebb != null && levelProtocol.__n4bf5122f344554c53bde2ebb.Count > 0)
                    return levelProtocol.__n4bf5122f344554c53bde2ebb[0];
            }
            return null;
        }
    }

    /// <summary>
    /// Exp and silver-coin material units are never the target of a powerup.
    /// </summary>
    private bool IsMaterialTarget()
    {
        return rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_EXP
            && rsc_master.purpose_type != GarsaTo.Unit.PurposeType.MATERIAL_SILVER_COIN;
    }

    /// <summary>
    /// The quality a freshly made unit has.
    /// </summary>
    public int _QUALITY_NORMAL
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// The highest quality a unit can be evolved to (the evolution checks stop at 5).
    /// </summary>
    public int unit_max_quality
    {
        get
        {
            return 5;
        }
    }

    /// <summary>
    /// The unit has grown past all its limits (five breakouts), which shows its growth aura.
    /// </summary>
    public bool GetGrowthLevel()
    {
        return breakout_cnt >= 5;
    }

    /// <summary>
    /// The other unit is of the same kind (same game data).
    /// </summary>
    public bool IsSameUnit(TWUnitInstance other)
    {
        return other != null && other.rsc_id == rsc_id;
    }

    /// <summary>
    /// The worn equipment changed: the ability layers take this unit (and its equipment) again.
    /// </summary>
    public void RefreshElementOptions()
    {
        Ability.SetTWUnitInstance(this);
    }

    /// <summary>
    /// Material units (exp, silver coin) wear no equipment.
    /// </summary>
    public bool IsEquipableEquipment()
    {
        return IsMaterialTarget();
    }

    /// <summary>
    /// The unit may be used up as material: it is in no party, not locked, not the
    /// representative unit and not exploring.
    /// </summary>
    public bool IsAssignableUnit()
    {
        return !IsExistInParty() && !is_locked && !IsLeader() && !IsExploring();
    }

    //=================================================================================================================================================
    // 능력치 (게임 데이터의 기본값, 레벨, 강화, 장비 옵션)
    //=================================================================================================================================================
    /// <summary>
    /// The grades a unit can have; a grade is its star count.
    /// </summary>
    public enum GradeType
    {
        GRADE_1 = 1,
        GRADE_2,
        GRADE_3,
        GRADE_4,
        GRADE_5,
        GRADE_6,
    }

    /// <summary>
    /// One set of a unit's stats.
    /// </summary>
    public class UnitStat
    {
        public int hp;
        public int attack;
        public int defense;
        public int speed;
    }

    /// <summary>
    /// The unit's stats in three layers: grow (from the powerup level), basic (game data at the
    /// current level plus grow) and total (basic with the worn equipment's options).
    /// </summary>
    public class UnitParameter
    {
        public UnitStat grow = new UnitStat();
        public UnitStat basic = new UnitStat();
        public UnitStat total = new UnitStat();
    }

    /// <summary>
    /// The unit's base battle rates from its game data, and the team it fights on.
    /// </summary>
    public class UnitStatus
    {
        public float? EscapeBlock;
        public float? Critical;
        public float? UpSpeed;
        public float? LowSpeed;
        public BattleSquad.TYPE TeamType;
    }

    /// <summary>
    /// A read-only view of one of the unit's values.
    /// </summary>
    public class UnitValue
    {
        int value;

        public UnitValue(int v)
        {
            value = v;
        }

        public int GetValue()
        {
            return value;
        }
    }

    /// <summary>
    /// Where a unit's grade stands: its rarity in the game data, the grade it has now and the grade
    /// it can reach by evolving.
    /// </summary>
    public class UnitRarity
    {
        public int rarity;
        public int classType;
        public int plusLevel;
        public int max_grade;

        /// <summary>
        /// The evolution steps taken above the rarity.
        /// </summary>
        public int GetPlusLevelIndex()
        {
            return plusLevel;
        }

        public int GetClassLimit_Grade()
        {
            return max_grade;
        }
    }

    /// <summary>
    /// Grade set from outside through the grade setter; 0 means none is set.
    /// </summary>
    int gradeSet;
    public int max_grade;
    public bool isCodex;
    /// <summary>
    /// Team buffs added by AddAppliedTeamBuff, listed after the awakened skills in the pattern list
    /// and cleared by RemoveAppliedTeamBuffs.
    /// </summary>
    private List<GarsaTo.AwakenedSkill> appliedTeamBuffs = new List<GarsaTo.AwakenedSkill>();

    /// <summary>
    /// The star grade: the game data's rarity plus the evolution steps, unless a display set one.
    /// </summary>
    public int grade
    {
        // A positive value set through the setter overrides the computed grade, and setting 0 or
        // less brings back rarity plus quality steps. Example: rarity 3 with 2 steps gives 5.
        get
        {
            if (gradeSet > 0)
                return gradeSet;
            GarsaTo.Unit data = rsc_master;
            return ((data != null) ? data.rarity : 0) + quality_now_preinit;
        }
        set
        {
            gradeSet = value;
        }
    }

    /// <summary>
    /// Bundles the rarity, the current grade and the steps, with max_grade as rarity plus
    /// unit_max_quality, so rarity 3 gives 8. classType reads grade, so a grade set from outside
    /// shows here too.
    /// </summary>
    public UnitRarity GetRarity()
    {
        UnitRarity rarity = new UnitRarity();
        GarsaTo.Unit data = rsc_master;
        rarity.rarity = (data != null) ? data.rarity : 0;
        rarity.classType = grade;
        rarity.plusLevel = quality_now_preinit;
        rarity.max_grade = rarity.rarity + unit_max_quality;
        return rarity;
    }

    /// <summary>
    /// A grade-1 unit is a beginner's unit, which neither awakens nor is awakened.
    /// </summary>
    public bool IsNoviceGradeUnit()
    {
        // Grade 1 or below.
        return grade <= (int)GradeType.GRADE_1;
    }

    /// <summary>
    /// Level part of a stat: the game data's value at level 1 plus the growth of each level above.
    /// </summary>
    static int LevelStat(int baseValue, int growth, int lv)
    {
        // Example: base 100, growth 12 and level 5 give 100 + 12 * 4 = 148; level 0 or 1 gives the
        // base.
        return baseValue + growth * Mathf.Max(0, lv - 1);
    }

    /// <summary>
    /// Built fresh on each read, so every caller below rebuilds it. Grow is the growth value times
    /// the powerup level, basic adds the level stat to grow, and total adds the flat option plus a
    /// percent of basic, floored together. Missing game data returns all zeros.
    /// </summary>
    public UnitParameter parameter
    {
        get
        {
            UnitParameter param = new UnitParameter();
            GarsaTo.Unit data = rsc_master;
            if (data == null)
                return param;

            // Each powerup level adds one growth step, the same amount a level adds to the level
            // stat.
            int powerup = powerup_lv;
            param.grow.hp = data.hp_growth * powerup;
            param.grow.attack = data.attack_growth * powerup;
            param.grow.defense = data.defense_growth * powerup;
            param.grow.speed = 0;

            // Example: base HP 100, growth 12, level 5 and powerup 2 give 148 + 24 = 172.
            param.basic.hp = LevelStat(data.hp, data.hp_growth, level) + param.grow.hp;
            param.basic.attack = LevelStat(data.attack, data.attack_growth, level) + param.grow.attack;
            param.basic.defense = LevelStat(data.defense, data.defense_growth, level) + param.grow.defense;
            param.basic.speed = data.speed;

            // The percent is taken of basic only, not of basic plus the flat option. Example:
            // basic HP 1000, flat HP option 50 and HP_PER option 10 give 1000 + floor(50 + 100) =
            // 1150.
            param.total.hp = param.basic.hp + Mathf.FloorToInt(GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP) + param.basic.hp * GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.OPTION_FUNCTION_TYPE_HP_PER) / 100f);
            param.total.attack = param.basic.attack + Mathf.FloorToInt(GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER) + param.basic.attack * GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER_RATE) / 100f);
            param.total.defense = param.basic.defense + Mathf.FloorToInt(GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER) + param.basic.defense * GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER_RATE) / 100f);
            // Speed gets only the UP_SPEED_PER percent, with no flat option.
            param.total.speed = param.basic.speed + Mathf.FloorToInt(param.basic.speed * GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.UP_SPEED_PER) / 100f);
            return param;
        }
    }

    /// <summary>
    /// Combat power: the sum of the stats.
    /// </summary>
    static int StatPower(UnitStat stat)
    {
        return stat.hp + stat.attack + stat.defense + stat.speed;
    }

    /// <summary>
    /// Sum of the total stats, equipment included.
    /// </summary>
    public int getTotalCp()
    {
        return StatPower(parameter.total);
    }

    /// <summary>
    /// Sum of the basic stats, without equipment.
    /// </summary>
    public int BaseCP()
    {
        return StatPower(parameter.basic);
    }

    public int BaseHP()
    {
        return parameter.basic.hp;
    }

    public int BaseATK()
    {
        return parameter.basic.attack;
    }

    public int BaseDEF()
    {
        return parameter.basic.defense;
    }

    public int BaseRACE()
    {
        GarsaTo.Unit data = rsc_master;
        return (data != null) ? (int)data.type : 0;
    }

    /// <summary>
    /// The base rates of the game data; the team is the squad the unit stands in during a battle,
    /// otherwise the hero side for the player's own units.
    /// </summary>
    public UnitStatus piUnStatus
    {
        // Missing game data gives 0 rates. With a battle running, the team comes from the squad
        // holding this id; otherwise units in the player's dictionary are heroes and all others
        // enemies.
        get
        {
            UnitStatus status = new UnitStatus();
            GarsaTo.Unit data = rsc_master;
            status.EscapeBlock = (data != null) ? data.escape_block : 0f;
            status.Critical = (data != null) ? data.critical : 0f;
            status.UpSpeed = (data != null) ? data.up_speed : 0f;
            status.LowSpeed = (data != null) ? data.low_speed : 0f;
            BattleSquadSlot slot = (Battle.Instance != null) ? Battle.GetSquadSlot(id) : null;
            if (slot != null && slot.GetMyBattleSquad() != null)
            {
                status.TeamType = slot.GetMyBattleSquad().teamType;
            }
            else
            {
                status.TeamType = Game.unitInstanceDic.ContainsKey(id) ? BattleSquad.TYPE.HERO : BattleSquad.TYPE.ENEMY;
            }
            return status;
        }
    }

    // UnitAbility.Base takes these through GetValue() and again from their plain mirrors (Raw).
    public UnitValue unStand
    {
        get { return new UnitValue(privateQualityNowPreinit.GetDvalue()); }
    }

    public int unStandRaw
    {
        get { return last_quality_preinit; }
    }

    public UnitValue unWeapons
    {
        get { return new UnitValue(privateEquipupLv.GetDvalue()); }
    }

    public int unWeaponsRaw
    {
        get { return fake_equipup_lv; }
    }

    public UnitValue unUnstand
    {
        get { return new UnitValue(privatePowerupLv.GetDvalue()); }
    }

    public int unUnstandRaw
    {
        get { return fake_powerup_lv; }
    }

    public UnitValue curHP
    {
        // Basic HP from a freshly built parameter, not a value lowered during a battle; curHPRaw
        // gives the same number.
        get { return new UnitValue(parameter.basic.hp); }
    }

    public int curHPRaw
    {
        get { return parameter.basic.hp; }
    }

    /// <summary>
    /// The breakout bonus: the server's powerup bonus rate counted once per breakout.
    /// </summary>
    public float GetRankBonusRate()
    {
        // Example: powerup_bonus_rate 5 and 3 breakouts give 0.05 * 3 = 0.15.
        return GetPowerBonusRate() * breakout_cnt;
    }

    public int GetBattleRankBonus()
    {
        // Example: basic attack 1000 at rate 0.15 gives 150.
        return Mathf.FloorToInt(parameter.basic.attack * GetRankBonusRate());
    }

    //=================================================================================================================================================
    // 장비 슬롯
    //=================================================================================================================================================

    public int GetAttachmentCount()
    {
        // Counts the filled slots, from 0 to 3.
        int count = 0;
        foreach (TWEquipmentInstance worn in new TWEquipmentInstance[] { equipment, accessoryA, accessoryB })
        {
            if (worn != null)
                count++;
        }
        return count;
    }

    /// <summary>
    /// The unit can have items mounted: the item popup offers Equip for it, whether or not it wears
    /// anything yet.
    /// </summary>
    public bool isMountedItem()
    {
        return IsEquipableEquipment();
    }

    //=================================================================================================================================================
    // 각성, 초월
    //=================================================================================================================================================
    /// <summary>
    /// The awakened skill an awakening of this unit opens: the first slot's skill of its game data.
    /// </summary>
    public GarsaTo.AwakenedSkill GetFusionIncrement()
    {
        GarsaTo.Unit data = rsc_master;
        return (data != null) ? UnitSys.GetAwakenSkill(data, 0) : null;
    }

    /// <summary>
    /// A unit can be awakened once, unless it is a beginner's unit, a transcend or skill-powerup
    /// material, or has no skill to open.
    /// </summary>
    public bool IsEnableAwaken()
    {
        // Already awakened, or grade 1 or below, ends the check first.
        if (is_awaken || IsNoviceGradeUnit())
            return false;
        if (purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TRANSCEND || purposeType == GarsaTo.Unit.PurposeType.PURPOSE_SKILLPOWERUP)
            return false;
        return GetFusionIncrement() != null;
    }

    /// <summary>
    /// The material is another unit of the same kind, or a skill-powerup material; transcend and
    /// fusion materials never serve.
    /// </summary>
    public bool CanAwaken(TWUnitInstance material)
    {
        // The unit itself, matched by id, cannot be its own material.
        if (material == null || material.id == id)
            return false;
        if (material.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TRANSCEND || material.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_FUSION)
            return false;
        return IsSameUnit(material) || material.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_SKILLPOWERUP;
    }

    /// <summary>
    /// A unit can transcend (break out) until it has grown past all its limits.
    /// </summary>
    public bool CanOfTargetTranscending()
    {
        // Also false for exp and silver-coin material units and for transcend materials.
        return IsMaterialTarget() && purposeType != GarsaTo.Unit.PurposeType.PURPOSE_TRANSCEND && !GetGrowthLevel();
    }

    /// <summary>
    /// Another unit of the same kind, or a transcend material, can be used up for a breakout.
    /// </summary>
    public bool BeMaterialTranscendObject(TWUnitInstance material)
    {
        if (material == null || material.id == id)
            return false;
        return IsSameUnit(material) || material.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TRANSCEND;
    }

    //=================================================================================================================================================
    // 패턴, 팀 버프
    //=================================================================================================================================================
    /// <summary>
    /// The unit's patterns: its awakened skills, then the team buffs applied to it.
    /// </summary>
    public int _iPatternCount
    {
        get { return awakenedSkillList.Count + appliedTeamBuffs.Count; }
    }

    /// <summary>
    /// Indexes the awakened skills first and the team buffs after them. Example: with 2 awakened
    /// skills and 1 buff, index 2 is the buff; past both the list indexer throws.
    /// </summary>
    public GarsaTo.AwakenedSkill get_Pattern(int index)
    {
        if (index < awakenedSkillList.Count)
            return awakenedSkillList[index];
        return appliedTeamBuffs[index - awakenedSkillList.Count];
    }

    public void RemoveAppliedTeamBuffs()
    {
        appliedTeamBuffs.Clear();
    }

    public void AddAppliedTeamBuff(GarsaTo.AwakenedSkill skill)
    {
        // Null skills are ignored.
        if (skill != null)
            appliedTeamBuffs.Add(skill);
    }

    /// <summary>
    /// The team buffs that reach this unit, or null when none do.
    /// </summary>
    public List<GarsaTo.AwakenedSkill> GuardSetID()
    {
        // Hands out the internal list itself, not a copy.
        return (appliedTeamBuffs.Count > 0) ? appliedTeamBuffs : null;
    }

    /// <summary>
    /// Skill levels an awakening adds to the party's skills.
    /// </summary>
    public int getSkillLvOffset()
    {
        return is_awaken ? 1 : 0;
    }

    /// <summary>
    /// The gold the unit sells for, from its game data.
    /// </summary>
    public int cost
    {
        get
        {
            GarsaTo.Unit data = rsc_master;
            return (data != null) ? data.sell_price : 0;
        }
    }

    //=================================================================================================================================================
    // 연계 스킬, 함께 소멸하는 유닛
    //=================================================================================================================================================
    // Units bound to this one (awakening partners) that go with it when it is used up.
    public TWUnitInstance awakeUnit1;
    public TWUnitInstance awakeUnit2;
    public TWUnitInstance awakeUnit3;

    /// <summary>
    /// The link skills are the advanced skills the unit holds.
    /// </summary>
    public List<GarsaTo.AwakenedSkill> linkSkill
    {
        get { return advancedSkillList; }
    }

    public int linkSkillNum
    {
        get { return advancedSkillList.Count; }
    }

    /// <summary>
    /// Stack damage starts from the basic attack.
    /// </summary>
    public int baseStackDamage
    {
        get { return parameter.basic.attack; }
    }

    /// <summary>
    /// Damage is corrected by the powerup and breakout bonuses.
    /// </summary>
    public float GetDamageCorrectionRate()
    {
        // Example: a bonus rate of 0.05 and a rank bonus of 0.15 give 1.2.
        return 1f + GetPowerBonusRate() + GetRankBonusRate();
    }

    //=================================================================================================================================================
    // 스토리 유닛
    //=================================================================================================================================================
    /// <summary>
    /// One of the player's units, other than the player's own unit.
    /// </summary>
    public bool isMyUnitNotPlayer()
    {
        // Excludes the unit whose id equals the player's user id.
        return Game.unitInstanceDic.ContainsKey(id) && id != PlayerInfo.userInfo_UID;
    }

    /// <summary>
    /// A unit the story handed over (a tutorial reward).
    /// </summary>
    public bool isMyYourChild()
    {
        // Matches any tutorial whose ItemID equals this unit's id.
        foreach (TutorialInstance tutorial in Game.tutorialInstanceDic.Values)
        {
            if (tutorial.ItemID == id)
            {
                return true;
            }
        }
        return false;
    }

    //=================================================================================================================================================
    // 스킬 미리보기 (SkillPreviewPopupState가 미리보기 유닛마다 두는 상태)
    //=================================================================================================================================================
    public int curHp;
    public int curSp;
    public int proficiency;
    public int chargedSlot;
    public int currentChargedSp;
    public bool bLastDamaged;
    public List<BattleDamageInfo> _damageInfo;
    public List<TWUnitInstance> _mountedUnits;
    public List<TWEquipmentInstance> _mountInfo;
    /// <summary>The preview plays the pilot's trailer first.</summary>
    public bool isLeadByPilot;

    //=================================================================================================================================================
    // 합성 미리보기, 복수 정렬
    //=================================================================================================================================================
    public int skill_level;
    public int state;
    /// <summary>How far the unit is ready for vengeance; the VENGEANCE sort puts the higher first.</summary>
    public int readyLevel;
    /// <summary>The longest vengeance time of the unit, or null when it has none.</summary>
    public VengeanceTime maxVengeanceTime;

    //=================================================================================================================================================
    // 탐험 상태
    //=================================================================================================================================================
    /// <summary>
    /// The server's working_state holds the unit out of action (anything but NORMAL).
    /// </summary>
    public bool SickDay()
    {
        return element_state != GarsaTo.Unit.UnitState.NORMAL;
    }

    /// <summary>
    /// The unit is no longer the player's (sold or used up as material).
    /// </summary>
    public bool IsDead()
    {
        return !Game.unitInstanceDic.ContainsKey(id);
    }

    /// <summary>
    /// Keeps the unit's big image ("Prefabs/HeroGroup/&lt;img_id&gt;/") loaded in the unit cache.
    /// </summary>
    public void LoadBigPortrait()
    {
        GarsaTo.Unit data = rsc_master;
        if (data != null)
        {
            // Nothing is loaded when the game data is missing.
            Game.Instance.unitCache.AddIfNull(data.img_id);
        }
    }
}
