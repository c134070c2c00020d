/*
 * Static lookups over unit game data: a unit by resource id, its active and weapon skills, its
 * class name and the awakened skill for a slot. Slot lookups for a unit instance use two ranges.
 * Normal slots are resolved from the master unit's awaken list, with awakened units first looking
 * for a skill whose pattern type matches the slot. Premium slots follow and come from the
 * instance's advanced skill list.
 */
using UnityEngine;

using GarsaTo;

public static partial class UnitSys
{
    //----------------------------------------------------------
	// 슬롯에 해당하는 패턴의 각성 스킬
	//----------------------------------------------------------
	public static AwakenedSkill GetAwakenSkillForSlot(Unit unit, int slotIndex)
	{
		AwakenedSkill awakenSkill = null;

		foreach(var awakenItem in unit.awaken_skills)
		{
			AwakenedSkill tempSkill = AwakenedSkillSys.GetData(awakenItem);
			// Slot index 2 gives type 591002; the range check passes only for slotIndex 0 to 4000,
			// and the first awaken skill whose type equals it wins, with null when none does.
			Pattern.PATTERN slotType = (Pattern.PATTERN)(591000 + slotIndex);            
			if((int)slotType >= 591000 && (int)slotType <= 595000)
			{
				if(slotType == tempSkill.type)
				{
					awakenSkill = tempSkill; break;
				}
			}
		}

		return awakenSkill;
	}

    //----------------------------------------------------------
    // Active 스킬 구하기.
    //----------------------------------------------------------
    public static ActiveSkill GetActiveSkill(Unit unit)
    {
        if(unit != null)
        {
            return ActiveSkillSys.GetData(unit.active_skill);
        }

        return null;
    }

    //----------------------------------------------------------
    // 각성 스킬
    //----------------------------------------------------------
    public static AwakenedSkill GetAwakenSkill(Unit unit, int slotIndex)
    {
		AwakenedSkill awakenSkill = null;

		// Only slots 0 to 4 that fall within the unit's list give a skill; any other index returns
		// null.
		if(slotIndex < 5)
		{
			if(unit.awaken_skills.Count > slotIndex)
			{
				awakenSkill = AwakenedSkillSys.GetData(unit.awaken_skills[slotIndex]);
			}
		}
		return awakenSkill;
    }

    //----------------------------------------------------------
    // 클래스 이름을 가져온다.
    //----------------------------------------------------------
    public static string GetClassNameWithUnit(Unit unit)
    {
		switch (unit.class_type)
		{
		case Unit.ClassType.Defense:	return LocalizedText.GetText("UnitSys_Defense");
		case Unit.ClassType.Attack:		return LocalizedText.GetText("UnitSys_Attack");
		case Unit.ClassType.Support:	return LocalizedText.GetText("UnitSys_Support");
		// Any other class type also gets the support text.
		default: return LocalizedText.GetText("UnitSys_Support");
		}
    }

    //----------------------------------------------------------
	// 각성 스킬 (각성한 유닛은 각성 슬롯 스킬을 우선한다)
	//----------------------------------------------------------
	public static AwakenedSkill GetAwakenSkill(TWUnitInstance unitInst,  int slotIndex)
	{
		AwakenedSkill awakenSkill = null;

		// Normal slots come first and premium slots after them: with 3 normal and 2 premium, slot
		// 1 is normal, slot 4 is premium index 1 and slot 5 returns null.
		int normalCount = unitInst.awakened_skill_num;
		int premiumCount = unitInst.advancedSkillList_Count;

		if(slotIndex < normalCount) // 일반 슬롯이면
		{
			if(unitInst.is_awaken == true)
			{
				awakenSkill = GetAwakenSkillForSlot(unitInst.rsc_master, slotIndex);
			}

			// Falls back to the master unit's list by position, which needs at least normalCount
			// entries.
			if(awakenSkill == null)
			{
				awakenSkill = AwakenedSkillSys.GetData(unitInst.rsc_master.awaken_skills[slotIndex]);
			}
		}
		else if(slotIndex < normalCount + premiumCount) // 프리미엄 슬롯이면
		{
			int premiumIndex = slotIndex - normalCount;
			awakenSkill = unitInst.GetAdvancedSkill(premiumIndex);
		}

		return awakenSkill;
	}

    //----------------------------------------------------------
    // 게임 데이터의 유닛
    //----------------------------------------------------------
    /// <summary>The unit of the game data with that resource id, or null.</summary>
    public static Unit GetUnit(int rscId)
    {
        // The unit table is read through ActiveSkillSys.GetProtocol; a null table, a null
        // dictionary or a missing key leaves the result null.
        UnitProtocol table = ActiveSkillSys.GetProtocol<UnitProtocol>();
        Unit unit = null;
        if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
        {
            table.__n4bf5122f344554c53bde2ebb.TryGetValue(rscId, out unit);
        }
        return unit;
    }

    //----------------------------------------------------------
    // 무기 스킬 (무기에 걸린 각성 스킬이 쓰는 액티브 스킬)
    //----------------------------------------------------------
    /// <summary>
    /// The active skill the unit's weapon awakened skill (equipment_type EQUIPMENT_WEAPON) uses, or
    /// null when it has none.
    /// </summary>
    public static ActiveSkill GetWeaponSkill(Unit unit)
    {
        if (unit == null || unit.awaken_skills == null)
        {
            return null;
        }
        // The first weapon-type awakened skill in list order decides; ids that resolve to null are
        // skipped.
        foreach (int awakenId in unit.awaken_skills)
        {
            AwakenedSkill awakenSkill = AwakenedSkillSys.GetData(awakenId);
            if (awakenSkill != null && awakenSkill.equipment_type == Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON)
            {
                return ActiveSkillSys.GetData(awakenSkill.effectId);
            }
        }
        return null;
    }
}
