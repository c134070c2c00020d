using UnityEngine;
using System.Collections.Generic;
using GarsaTo;
using PATTERN = GarsaTo.Pattern.PATTERN;
using PATTERN_TYPE = GarsaTo.Pattern.PATTERN_TYPE;

/// <summary>
/// Static helper that totals effect values for one unit. Each get_Pattern_ValueOnly_* method walks
/// the one source picked by CALL_TYPE. It adds or subtracts only the pattern codes it checks and
/// ignores every other code, so an empty or null source gives 0.
/// </summary>
public static class PatternSys
{
    /// <summary>
    /// Picks the source that get_PatternCount and get_PatternValue read. UNIT reads the unit's own
    /// pattern slots, AWAKEN the awakened-skill list and BUFF the buff list. Both methods must keep
    /// this mapping in step, or the indexes run past the source.
    /// </summary>
    public enum CALL_TYPE
    {
        UNIT = 0,
        AWAKEN,
        BUFF,
    }

    /// <summary>
    /// Maps an SP_* code to its BUFF_STAT_* counterpart. Any code not listed, including a
    /// BUFF_STAT_* code passed back in, returns default(PATTERN), which callers have to treat as no
    /// mapping.
    /// </summary>
    public static PATTERN convPATTERN_for_BuffStat(PATTERN pCode)
    {
        PATTERN retPatternCode = default(PATTERN);

        switch (pCode)
        {
            case PATTERN.SP_PATTERN_1200000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_933000;
                break;
            case PATTERN.SP_PATTERN_1300000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_934000;
                break;
            case PATTERN.SP_PATTERN_1400000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_935000;
                break;
            case PATTERN.SP_PATTERN_1500000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_936000;
                break;
            // This case uses a named code rather than an SP_PATTERN_* number, but it still fills
            // the slot between 936000 and 938000; keep it in sequence with its neighbours.
            case PATTERN.SP_CONCENTRATION_DOWN_UNIT_DEFENSE_RATE_DOWN:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_937000;
                break;
            case PATTERN.SP_PATTERN_1700000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_938000;
                break;
            case PATTERN.SP_PATTERN_1800000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_939000;
                break;
            case PATTERN.SP_PATTERN_1900000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_940000;
                break;
            default:
                retPatternCode = default(PATTERN);
                break;
        }

        return retPatternCode;
    }

    /// <summary>
    /// Exact-match tests on PATTERN_TYPE; each returns true for a single member only.
    /// </summary>
    public static bool isAttackMultiply(PATTERN_TYPE pType)
    {
        switch (pType)
        {
            case PATTERN_TYPE.ATTACK_MULTIPLY:
                return true;
        }

        return false;
    }

    public static bool isFixedDefCancleAdd(PATTERN_TYPE pType)
    {
        switch (pType)
        {
            case PATTERN_TYPE.FIXED_DEF_CANCEL_ADD:
                return true;
        }

        return false;
    }

    public static bool isFixedDefCancleMul(PATTERN_TYPE pType)
    {
        switch (pType)
        {
            case PATTERN_TYPE.FIXED_DEF_CANCEL_MUL:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Gives the number of entries get_PatternValue may be asked for with the same arguments. A
    /// null unit or list gives 0, so the summing loops never run and never dereference it. BUFF and
    /// any undefined CALL_TYPE value both read a_BuffInfoList.
    /// </summary>
    public static int get_PatternCount(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList, List<AwakenedSkillInstance> a_AwakenInfoList)
    {
        int retCount = 0; 

        switch (a_CallType)
        {
            case PatternSys.CALL_TYPE.UNIT:
                {
                    if (a_Unit == null)
                        return retCount;

                    // UNIT uses the unit's stored count rather than a list length, so get_Pattern
                    // must accept every index below it.
                    retCount = a_Unit._iPatternCount;
                }
                break;

            case PatternSys.CALL_TYPE.AWAKEN:
                {
                    if (a_AwakenInfoList == null)
                        return retCount;

                    retCount = a_AwakenInfoList.Count;
                }
                break;

            default:
                {
                    if (a_BuffInfoList == null)
                        return retCount;

                    retCount = a_BuffInfoList.Count;
                }
                break;
        }

        return retCount;
    }

    /// <summary>
    /// Returns one entry's value and hands its code back through a_Pattern. a_Index must be below
    /// get_PatternCount for the same arguments, or the list indexing throws. a_Unit is dereferenced
    /// on the UNIT and AWAKEN paths even though get_PatternCount accepts a null unit; only the BUFF
    /// path does not read it.
    /// </summary>
    public static float get_PatternValue(int a_Index, PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList, List<AwakenedSkillInstance> a_AwakenInfoList, out PATTERN a_Pattern)
    {
        float retValue = 0.0f;
        // a_Pattern is set before the switch, so a skipped entry and an undefined CALL_TYPE both
        // come back as default(PATTERN) with value 0.
        a_Pattern = default(PATTERN);

        switch (a_CallType)
        {
            case PatternSys.CALL_TYPE.UNIT:
                {
                    AwakenedSkill pattern = a_Unit.get_Pattern(a_Index);

                    // Only entries whose __ne52d9c508c502347344d8c07 field is 0 are read. Any
                    // other entry returns 0 and leaves a_Pattern at default(PATTERN), so the
                    // summing loops pass over it unless a code they check equals that default.
                    if (pattern.__ne52d9c508c502347344d8c07 == 0)
                    {
                        a_Pattern = pattern.__n4bf5122f344554c53bde2ebb;
                        retValue = pattern.__ndbc1b4c900ffe48d575b5da5;
                        // The unit's skill-data percentage is added to the stored value, so UNIT
                        // and AWAKEN entries report the combined figure. A stored 12 plus 3 gives
                        // 15.
                        retValue += a_Unit.getSkillDataStatPercentage(pattern);
                    }
                }
                break;

            case PatternSys.CALL_TYPE.AWAKEN:
                {
                    AwakenedSkillInstance awaken = a_AwakenInfoList[a_Index];
                    AwakenedSkill pattern = awaken.Pattern_Obj;

                    a_Pattern = pattern.__n4bf5122f344554c53bde2ebb;
                    retValue = pattern.__ndbc1b4c900ffe48d575b5da5;
                    retValue += a_Unit.getSkillDataStatPercentage(pattern);
                }
                break;

            case PatternSys.CALL_TYPE.BUFF:
                {
                    BuffInstance buff = a_BuffInfoList[a_Index];
                    a_Pattern = buff.patternData.__n4bf5122f344554c53bde2ebb;
                    // Buff entries take their value from the buff's skill-level scaling and get no
                    // skill-data percentage added.
                    retValue = buff.getSkillLevelMulValueForAwakenBuff();
                }
                break;
        }
        return retValue;
    }

    /// <summary>
    /// Totals stat effects for one unit, folding flat, HP-percent, CP-scaled and missing-HP-scaled
    /// codes into one figure. a_Unit must be non-null whenever one of those scaled codes is
    /// present, because those branches read it directly.
    /// </summary>
    public static float get_PatternValue_InstantStat(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_HP)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_HP_PERCENT)
            {
                // Turns a percent of base max HP into HP points. A base max HP of 1000 at value 10
                // gives 100.
                float fHpValue = a_Unit.kitPlayerStat.baseStat.maxHp * iValue / 100f;
                // Re-expresses those points as a percent of total HP, so 100 of a 2000 total gives
                // 5. A total HP of 0 makes the float division give infinity or NaN.
                iRetValue = fHpValue * 100f / a_Unit.kitPlayerStat.totalStat.hp;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_AVOID)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_INDIRECT)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_CP)
            {
                // The value is a rate per point of total combat power. CP 5000 at 0.002 adds 10,
                // and zero CP adds nothing.
                iRetValue += a_Unit.getTotalCp() * iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_NAME_HP)
            {

                // The unit is looked up in the left squad first, then the right. Battle.mInstance
                // and both squads must exist. A unit found in neither squad adds nothing for this
                // code.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {

                    float currentHp = slot._pkCurrentHp.getValue();

                    float maxHp = slot._pkMaxHp.getValue();

                    // Missing-HP percentage. Current 300 of max 1200 gives 100 - 25 = 75, and full
                    // health gives 0, which adds nothing. Max HP must be nonzero, otherwise the
                    // float division gives infinity or NaN and that carries into the total.
                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // The full value is reached only at 0 HP. A value of 40 at 75 missing adds 30,
                    // and at 100 missing it adds 40.
                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_SKL_DMG_PERCENT_702200 values; every other code leaves the total unchanged.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgMultiply(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_DMG_PERCENT_702200)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Damage-divide total. Flat, CP-scaled and missing-HP-scaled codes all add here and no code
    /// subtracts, so the result stays at or above 0 while the values are non-negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgDivide(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_DMG_PER_702300)
            {
                iRetValue += iValue;
            }
            else if (pattern == PATTERN.BUFF_SKL_DMG_PER_CP_702301)
            {
                iRetValue += a_Unit.getTotalCp() * iValue;
            }
            else if (pattern == PATTERN.BUFF_SKL_DMG_PER_HP_702304)
            {
                // Same left-then-right lookup as the stat total. The CP and HP branches in this
                // method need a non-null a_Unit.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot._pkCurrentHp.getValue();
                    float maxHp = slot._pkMaxHp.getValue();

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    iRetValue += (iValue * hpRate) / 100.0f;
                }
            }
            else if (pattern == PATTERN.PERCENT_702303)
            {
                // PERCENT_702303 is also read by get_Pattern_ValueOnly_InstantStatDown, so one
                // entry of this code changes both totals.
                iRetValue += iValue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Critical-damage increase. The flat code adds its value, and the CP code adds value times
    /// total combat power.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriticalDmgPercentResultUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_CRI_DMG_PER_703300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.SKL_CRI_DMG_PER_CP_703301)
            {
                iRetValue += a_Unit.getTotalCp() * iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Physical-damage increase combining flat, CP-scaled and missing-HP-scaled codes.
    /// </summary>
    public static float get_Pattern_ValueOnly_PhysicalDmgPercentResultUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_DMG_PER_SKL_TYPE2_705300)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_INDIRECT)
            {
                // BUFF_STAT_INDIRECT is also summed by get_PatternValue_InstantStat, so one such
                // entry raises both totals.
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.SKL_DMG_PER_CP_705302)
            {
                iRetValue += a_Unit.getTotalCp() * iValue;

                continue;
            }
            else if (pattern == PATTERN.SKL_DMG_PER_DAMAGE_705301)
            {
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot._pkCurrentHp.getValue();

                    float maxHp = slot._pkMaxHp.getValue();

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Every branch subtracts, so with non-negative values the result is 0 or below.
    /// </summary>
    public static float get_Pattern_ValueOnly_InstantStatDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_DOWN_801500)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_DOWN_801501)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.PERCENT_702303)
            {
                // Subtracts a fixed 50 for each entry, whatever its value.
                // get_Pattern_ValueOnly_DmgDivide adds this code's value instead, so one entry
                // moves both totals.
                iRetValue -= 50f;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Only SKL_DMG_PERCENT_DOWN_802400 counts, and each entry lowers the total.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgMultiplyDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_DMG_PERCENT_DOWN_802400)
            {
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Subtracting total for damage-divide reductions.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgDivideDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_DMG_PER_DOWN_802500)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_AVOID)
            {
                // Subtracts a fixed 50 for each entry. BUFF_STAT_AVOID adds its own value in
                // get_PatternValue_InstantStat, so one entry moves both totals.
                iRetValue -= 50f;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_DOWN_801501)
            {
                // BUFF_STAT_DOWN_801501 is also subtracted in
                // get_Pattern_ValueOnly_InstantStatDown, so one entry lowers both totals.
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Only SKL_CRI_DMG_PER_DOWN_803500 counts, and each entry lowers the total.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriticalDmgPercentResultDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_CRI_DMG_PER_DOWN_803500)
            {
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Subtracting total for physical-damage reductions.
    /// </summary>
    public static float get_Pattern_ValueOnly_PhysicalDmgPercentResultDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_DMG_PER_DOWN_805500)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.SP_PATTERN_1900000)
            {
                // Subtracts a fixed 10 for each entry, whatever the entry's value.
                // SP_PATTERN_1900000 is also mapped by convPATTERN_for_BuffStat.
                iRetValue -= 10f;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_STAT_AVOID_I_706201 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_AvoidValueI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {

        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_AVOID_I_706201)
            {

                iRetValue += iValue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Gauge percent. One raising code and two lowering codes, so the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_ActiveGaugePercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_AG_O_712300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.INSTANT_STAT_DOWN_812500)
            {
                iRetValue -= iValue;

                continue;
            }

            else if (pattern == PATTERN.SP_CONCENTRATION_DOWN_UNIT_DEFENSE_RATE_DOWN)
            {
                // Subtracts a fixed 50 for each entry, whatever the entry's value. The same code
                // is mapped by convPATTERN_for_BuffStat.
                iRetValue -= 50f;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Critical-rate total. Flat, fallen-opponent and missing-HP codes add, and
    /// CRI_RATE_DOWN_804400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriPercentI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_PRO_U_704200)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_SKL_PRO_D_704201)
            {
                // Counts deaths on the opposing side. A unit found in the left squad reads the
                // right squad's dead count, and the reverse for the right squad.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                int diedUnitCnt = 0;

                if (slot != null)
                {
                    diedUnitCnt = Battle.Instance.enemySquad.get_DiedUnitCount();
                }
                else
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);

                    if (slot != null)
                    {
                        diedUnitCnt = Battle.Instance.heroSquad.get_DiedUnitCount();
                    }
                }

                // Each fallen opponent adds one value. A value of 2 with 3 dead adds 6, and a unit
                // in neither squad adds 0.
                iRetValue += (iValue * diedUnitCnt);

                continue;
            }

            else if (pattern == PATTERN.CRI_RATE_DOWN_804400)
            {
                iRetValue -= iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_SKL_PRO_HP_704202)
            {
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot._pkCurrentHp.getValue();

                    float maxHp = slot._pkMaxHp.getValue();

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    iRetValue += (iValue * hpRate) / 100.0f;
                }
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Magical percent. Two raising codes and one lowering code, plus a missing-HP-scaled code.
    /// </summary>
    public static float get_Pattern_ValueOnly_MagicalPercentI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_MAGICAL_U_706200)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.SKL_MAGICAL_D_806400)
            {
                iRetValue -= iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_SKL_MAGICAL_U_706210)
            {
                // BUFF_SKL_MAGICAL_U_706210 is also read by
                // get_Pattern_ValueOnly_incumbents_708200 as a fixed 50.
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.PER_DMG_SKL_TEXID_706205)
            {
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot._pkCurrentHp.getValue();

                    float maxHp = slot._pkMaxHp.getValue();

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only REC_TEXID_PER_706202 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_RestoreHPPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {

        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.REC_TEXID_PER_706202)
            {

                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only REC_TEXID_HAN_706203 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_HealThresholdImprove(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.REC_TEXID_HAN_706203)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Heal total with two raising codes and one lowering code, so the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_707200(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_707200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_807400)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_U_2_707210)
            {
                // BUFF_SKL_HEAL_U_2_707210 is also read by get_Pattern_ValueOnly_incumbents_709400
                // as a fixed 50.
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Heal total. 708200 adds and 808400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_708200(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_708200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_808400)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_MAGICAL_U_706210)
            {
                // Adds a fixed 50 for each entry. The same code adds its own value in
                // get_Pattern_ValueOnly_MagicalPercentI.
                iRetValue += 50f;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Heal total. 709400 adds and 809200 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_709400(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_709400)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_809200)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_U_2_707210)
            {
                // Adds a fixed 50 for each entry. The same code adds its own value in
                // get_Pattern_ValueOnly_incumbents_707200.
                iRetValue += 50f;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Up and down pair for all-target recovery; the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_AllHpRecoverUpPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_713200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_813400)
            {
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Up and down pair for self recovery; the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_SelfHpRecoverUpPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_710200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_810400)
            {
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Has no lowering code, so it only adds.
    /// </summary>
    public static float get_Pattern_ValueOnly_SelfHpRecoverUpPercent_I(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_710201)
            {
                iRetValue += iValue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Has no lowering code, so it only adds.
    /// </summary>
    public static float get_Pattern_ValueOnly_AllHpRecoverUpPercent_I(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_710202)
            {
                iRetValue += iValue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Critical-recovery total, including a missing-HP-scaled code that uses the same lookup and
    /// formula as the stat total.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriHpRecoverUpPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {

        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_711200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_811400)
            {
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_U_PERCENT_DAMAGE_711201)
            {
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot._pkCurrentHp.getValue();

                    float maxHp = slot._pkMaxHp.getValue();

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Debuff-recovery pair; 714200 adds and 814400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_DebuffRecoverUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_DB_RECOVER_U_714200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_DB_RECOVER_D_814400)
            {
                iRetValue -= iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_SKL_DB_ADD_U_723300 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_StigmaDebuffAddRate(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_DB_ADD_U_723300)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Reads 715200 only; 715201 is totalled separately by get_Pattern_ValueOnly_UseSkillRateUp2.
    /// </summary>
    public static float get_Pattern_ValueOnly_UseSkillRateUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_715200)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Reads 715201 only; 715200 is totalled separately by get_Pattern_ValueOnly_UseSkillRateUp.
    /// </summary>
    public static float get_Pattern_ValueOnly_UseSkillRateUp2(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_715201)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// ATTACK_2_ATTACK_719310 adds its value here and is also counted in
    /// get_Pattern_ValueOnly_DecreaseDamageChange.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_719300(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_SKL_HEAL_U_719300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.ATTACK_2_ATTACK_719310)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Heal-add percent. With a null a_TargetSlot the count-based code adds nothing, while the flat
    /// code still adds.
    /// </summary>
    public static float get_Pattern_ValueOnly_HealAddPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_U_716300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_COUNT_U_716303)
            {
                if (a_TargetSlot != null)
                {
                    // The count-based bonus applies only while the target slot's _eSlotState is 0.
                    // A _eTeamSide of 0 reads the right squad's dead count and any other side
                    // reads the left. For example, a value of 5 with 2 dead adds 10.
                    if (a_TargetSlot._eSlotState == 0)
                    {
                        int diedUnitCnt = 0;

                        if (a_TargetSlot._eTeamSide == 0)
                        {
                            diedUnitCnt = Battle.Instance.enemySquad.get_DiedUnitCount();
                        }
                        else
                        {
                            diedUnitCnt = Battle.Instance.heroSquad.get_DiedUnitCount();
                        }

                        iRetValue += (iValue * diedUnitCnt);
                    }
                }

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_incumbents_817300(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_CP_V_817300)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_incumbents_716301(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_U_2_716301)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_incumbents_716302(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_U_3_716302)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// The 2417200 value is added as stored, with no multiplication by any count in this method.
    /// </summary>
    public static float get_Pattern_ValueOnly_DamagePercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.DAMAGE_FACTOR_UP_717500)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.DAMAGE_FACTOR_UP_BY_BUFF_COUNT_2417200)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Physical-reduction entries add and magical-reduction entries subtract, so the sign of the
    /// result depends on which kind dominates.
    /// </summary>
    public static float get_Pattern_ValueOnly_DecreaseDamageChange(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.P_DECREASE_DAMAGE_PCT_INDIVIDUAL_2218200)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.M_DECREASE_DAMAGE_PCT_INDIVIDUAL_2118200)
            {
                iRetValue -= iValue;

                continue;
            }

            else if (pattern == PATTERN.ATTACK_2_ATTACK_719310)
            {
                // Subtracts 1 for each entry, whatever its value. The same code adds its value in
                // get_Pattern_ValueOnly_incumbents_719300.
                iRetValue -= 1;

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_buff_stat_skill_dmg_per_critical_Damage(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_SKILL_DMG_PER_CRITICAL_DAMAGE_2232500)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_STAT_CRI_PERCENT_2241500 values, separate from the rate totals above.
    /// </summary>
    public static float get_Pattern_ValueOnly_RawCriticalRate(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_CRI_PERCENT_2241500)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_STAT_CRI_D_PERCENT_2242500 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_RawCriticalDamage(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_CRI_D_PERCENT_2242500)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_SkillSTDmgPer(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_BK2_DAMAGE_PERCENT_2260500)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Reads 2317101 only; 2517100 is totalled by get_Pattern_ValueOnly_CoverDamageRateFront.
    /// </summary>
    public static float get_Pattern_ValueOnly_Bk2FrontDamageRate(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_BK2_COVER_DAMAGE_RATE_2317101)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    public static float get_Pattern_ValueOnly_CoverDamageRateFront(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.BUFF_STAT_BK3_COVER_DAMAGE_RATE_2517100)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// The pattern record rsc_id of the game data, or null.
    /// </summary>
    public static Pattern Get(int rsc_id)
    {
        PatternProtocol table = ActiveSkillSys.GetProtocol<PatternProtocol>();
        Pattern pattern = null;
        if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
        {
            table.__n4bf5122f344554c53bde2ebb.TryGetValue(rsc_id, out pattern);
        }
        return pattern;
    }
}
