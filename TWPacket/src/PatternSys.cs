/*
 * Totals effect values for one battle unit from one of three sources: the unit's own pattern
 * slots, an awakened-skill list or a buff list. Every total uses the same loop: get_PatternCount
 * sets the bound, get_PatternValue returns each entry's value and code, and the caller keeps only
 * the codes it checks, adding the value, subtracting it, or adding or subtracting a fixed amount.
 * Some branches scale the value by total combat power, HP figures, the squad slot's missing-HP
 * percentage or the opposing squad's dead count, and these read the shared Battle.Instance squads.
 * The Get*Total and Get*Mult wrappers all pass through two private helpers that take a plus code
 * and an optional minus code. A last group looks up Pattern records in the PatternProtocol table
 * and classifies PATTERN_TYPE values.
 */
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
        /// <summary>
        /// UNIT is fixed at 0, and AWAKEN and BUFF follow at 1 and 2. get_PatternCount sends any
        /// value other than UNIT and AWAKEN to the buff list, while get_PatternValue returns 0 for
        /// any value outside these three.
        /// </summary>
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
        // Starts at default(PATTERN). The default branch writes that same value again, so an
        // unmapped code gives the same result whether or not the switch assigns it.
        PATTERN retPatternCode = default(PATTERN);

        // Each of the eight listed sources maps to its own target, and the targets run from 933000
        // to 940000 in step with the sources. A new case should take a target no other case uses,
        // or two sources would become indistinguishable to callers of GetBuffPattern.
        switch (pCode)
        {
            // First of eight mapped codes. Every case assigns and then breaks, so no case falls
            // through into the next.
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
            // SP_PATTERN_1900000 is also read by
            // get_Pattern_ValueOnly_PhysicalDmgPercentResultDown, which subtracts a fixed 10 for
            // each entry. Changing the mapping here does not change that total.
            case PATTERN.SP_PATTERN_1900000:
                retPatternCode = PATTERN.BUFF_STAT_PATTERN_940000;
                break;
            default:
                retPatternCode = default(PATTERN);
                break;
        }

        // GetBuffPattern passes this result through unchanged, so the mapping here is the only
        // place that decides it.
        return retPatternCode;
    }

    /// <summary>
    /// Exact-match tests on PATTERN_TYPE; each returns true for a single member only.
    /// </summary>
    public static bool isAttackMultiply(PATTERN_TYPE pType)
    {
        // A switch with a single case, so every other PATTERN_TYPE, INVOCATION_ATTACK included,
        // falls to the false return. IsAttackBuff widens the test by also accepting
        // INVOCATION_ATTACK.
        switch (pType)
        {
            case PATTERN_TYPE.ATTACK_MULTIPLY:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True only for FIXED_DEF_CANCEL_ADD. IsDefenseBuff ORs this test with isFixedDefCancleMul and
    /// a RESIST_INVOCATION comparison.
    /// </summary>
    public static bool isFixedDefCancleAdd(PATTERN_TYPE pType)
    {
        switch (pType)
        {
            case PATTERN_TYPE.FIXED_DEF_CANCEL_ADD:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True only for FIXED_DEF_CANCEL_MUL, the multiplying counterpart of isFixedDefCancleAdd. The
    /// two tests never both return true for the same value.
    /// </summary>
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
        // 0 is the result on every null-source path. The summing loops then run no times and
        // return their starting value, which is 0 for the totals and 1 for get_PatternMult.
        int retCount = 0; 

        // The branches match get_PatternValue's except for the fallback. Here any CALL_TYPE
        // outside the enum reads the buff list, while get_PatternValue returns default(PATTERN)
        // with value 0 for such a value, so every counted entry then adds nothing.
        switch (a_CallType)
        {
            case PatternSys.CALL_TYPE.UNIT:
                {
                    // Only the unit is checked on this path, so both lists may be null when
                    // a_CallType is UNIT.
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

                    // The awakened list's length is the bound. The unit is not checked on this
                    // path.
                    retCount = a_AwakenInfoList.Count;
                }
                break;

            default:
                {
                    // Reached for BUFF and for any value outside the enum. Both read the buff
                    // list.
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
        // Stays 0 for a UNIT slot that fails the field test and for any CALL_TYPE outside the
        // three cases.
        float retValue = 0.0f;
        // a_Pattern is set before the switch, so a skipped entry and an undefined CALL_TYPE both
        // come back as default(PATTERN) with value 0.
        a_Pattern = default(PATTERN);

        switch (a_CallType)
        {
            case PatternSys.CALL_TYPE.UNIT:
                {
                    // Each summing loop asks for every index from 0 to _iPatternCount - 1, so
                    // get_Pattern has to serve that whole range. The entry's fields are read at
                    // once with no null check.
                    AwakenedSkill pattern = a_Unit.get_Pattern(a_Index);

                    // Only entries whose __ne52d9c508c502347344d8c07 field is 0 are read. Any
                    // other entry returns 0 and leaves a_Pattern at default(PATTERN), so the
                    // summing loops pass over it unless a code they check equals that default.
                    if (pattern.__ne52d9c508c502347344d8c07 == 0)
                    {
                        // The code comes from __n4bf5122f344554c53bde2ebb and the base value from
                        // __ndbc1b4c900ffe48d575b5da5. The AWAKEN path reads the same two fields,
                        // so unit slots and awakened skills share one entry shape.
                        a_Pattern = pattern.__n4bf5122f344554c53bde2ebb;
                        retValue = pattern.__ndbc1b4c900ffe48d575b5da5;
                        // The unit's skill-data percentage is added to the stored value, so UNIT
                        // and AWAKEN entries report the combined figure. A stored 12 plus 3 gives
                        // 15.
                        retValue += a_Unit.GetAdvancedSkillRate(pattern);
                    }
                }
                break;

            case PatternSys.CALL_TYPE.AWAKEN:
                {
                    // Indexes the list directly. An index at or past Count throws
                    // ArgumentOutOfRangeException, and get_PatternCount keeps the loops below that
                    // bound when both calls receive the same list.
                    AwakenedSkillInstance awaken = a_AwakenInfoList[a_Index];
                    // Unlike the UNIT path, this path has no field test, so every awakened entry
                    // hands back its code and value.
                    AwakenedSkill pattern = awaken.qly;

                    a_Pattern = pattern.__n4bf5122f344554c53bde2ebb;
                    retValue = pattern.__ndbc1b4c900ffe48d575b5da5;
                    // The same skill-data addition as the UNIT path. A stored 8 with a rate of 2
                    // reports 10.
                    retValue += a_Unit.GetAdvancedSkillRate(pattern);
                }
                break;

            case PatternSys.CALL_TYPE.BUFF:
                {
                    // Indexed exactly like the awakened list, with the bound taken from
                    // a_BuffInfoList.Count.
                    BuffInstance buff = a_BuffInfoList[a_Index];
                    // The code comes from the buff's m_buff record instead of an AwakenedSkill. A
                    // buff and an awakened skill with the same code therefore feed the same
                    // totals.
                    a_Pattern = buff.m_buff.PATTERN;
                    // Buff entries take their value from the buff's skill-level scaling and get no
                    // skill-data percentage added.
                    retValue = buff.getSkillLevelMulValueForAwakenBuff();
                }
                break;
        }
        // a_Pattern and the return value are both assigned on every path, including the case for
        // an undefined CALL_TYPE.
        return retValue;
    }

    /// <summary>
    /// Totals stat effects for one unit, folding flat, HP-percent, CP-scaled and missing-HP-scaled
    /// codes into one figure. a_Unit must be non-null whenever one of those scaled codes is
    /// present, because those branches read it directly.
    /// </summary>
    public static float get_PatternValue_InstantStat(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // Single accumulator for all six branches. The HP-percent and missing-HP branches add
        // fractional amounts, so the sum can carry a fraction even when the stored values are
        // whole.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        // The count is taken once before the loop. If the source list shrank during the loop, the
        // indexing in get_PatternValue would throw.
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        // get_PatternValue overwrites this through the out parameter on every pass, so the initial
        // value is never compared.
        PATTERN pattern = default(PATTERN);

        // Each entry is tested against the six codes in turn, and an entry whose code matches none
        // of them adds nothing.
        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Flat HP is added as stored, so an entry of 40 adds 40.
            if (pattern == PATTERN.BUFF_STAT_HP)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_HP_PERCENT)
            {
                // Turns a percent of base max HP into HP points. A base max HP of 1000 at value 10
                // gives 100.
                float fHpValue = a_Unit.parameter.basic.hp * iValue / 100f;
                // Re-expresses those points as a percent of total HP, so 100 of a 2000 total gives
                // 5. A total HP of 0 makes the float division give infinity or NaN.
                iRetValue += fHpValue * 100f / a_Unit.parameter.total.hp;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_AVOID)
            {
                // An avoid entry of 15 adds 15 here, as a flat amount in the same sum as the HP
                // codes.
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_STAT_INDIRECT)
            {
                // Added as stored, like the flat HP and avoid codes, so all of them mix into one
                // figure with no separate scaling.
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

                // A null from the left squad means the unit is not there, and the right squad is
                // then searched with the same id.
                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {

                    // Both readings are stored as float, so currentHp / maxHp below is a float
                    // division. With integer operands, 300 / 1200 would give 0.
                    float currentHp = slot.battleHealthPoint;

                    float maxHp = slot.unitHealthMaximum;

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

        // Returns the raw sum with no clamping, so callers decide how the figure is applied.
        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_SKL_DMG_PERCENT_702200 values; every other code leaves the total unchanged.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgMultiply(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // A single-code total. Entries of 10, 5 and 5 give 20.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 702200 is not read by get_Pattern_ValueOnly_DmgDivide, which checks 702300, 702301,
            // 702304 and 702303, so no entry counts in both totals.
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
        // Starts at 0 and only adds, so a source with no matching entry returns 0.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // This loop has no continue statements. The else-if chain alone keeps one entry from
            // matching two branches.
            if (pattern == PATTERN.BUFF_SKL_DMG_PER_702300)
            {
                iRetValue += iValue;
            }
            else if (pattern == PATTERN.BUFF_SKL_DMG_PER_CP_702301)
            {
                // CP 8000 at a rate of 0.001 adds 8. This branch reads a_Unit, so any entry of
                // this code needs a non-null unit.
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
                    float currentHp = slot.battleHealthPoint;
                    float maxHp = slot.unitHealthMaximum;

                    // Current 600 of max 1200 gives 100 - 50 = 50 missing.
                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // A value of 20 at 50 missing adds 10.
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

        // Example: one 702300 entry of 5 and one 702303 entry of 10, on a unit at full HP with a
        // 702304 entry, give 15.
        return iRetValue;
    }

    /// <summary>
    /// Critical-damage increase. The flat code adds its value, and the CP code adds value times
    /// total combat power.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriticalDmgPercentResultUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // Starts at 0, and both branches only add.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Flat critical damage. Entries of 12 and 8 give 20.
            if (pattern == PATTERN.SKL_CRI_DMG_PER_703300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.SKL_CRI_DMG_PER_CP_703301)
            {
                // CP 5000 at 0.002 adds 10. This branch reads a_Unit, so a caller passing a null
                // unit has to make sure no 703301 entry is in the source.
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
        // Four codes are summed here: one flat code, one code shared with the stat total, one
        // CP-scaled code and one missing-HP code.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Flat code. An entry of 7 adds 7.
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
                // CP-scaled like the other *_CP_* codes. CP 2000 at 0.005 adds 10.
                iRetValue += a_Unit.getTotalCp() * iValue;

                continue;
            }
            else if (pattern == PATTERN.SKL_DMG_PER_DAMAGE_705301)
            {
                // The same hero-then-enemy lookup and missing-HP formula as the other HP-scaled
                // codes. A unit in neither squad adds nothing.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot.battleHealthPoint;

                    float maxHp = slot.unitHealthMaximum;

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // A value of 30 at full HP, 1000 of 1000, adds 0. At 250 of 1000 it adds 22.5.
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
        // Starts at 0 and only moves down while values are non-negative.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Both 801500 and 801501 subtract their stored value, so entries of 10 and 5 give -15.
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

        // Example: two PERCENT_702303 entries and one 801500 entry of 10 give -50 - 50 - 10 =
        // -110.
        return iRetValue;
    }

    /// <summary>
    /// Only SKL_DMG_PERCENT_DOWN_802400 counts, and each entry lowers the total.
    /// </summary>
    public static float get_Pattern_ValueOnly_DmgMultiplyDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // No matching entry leaves the result at 0, so the method never returns a positive value
        // while stored values are non-negative.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_DMG_PERCENT_DOWN_802400)
            {
                // Entries of 5 and 7 give -12.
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
        // Three codes, all subtracting: two by their value and one by a fixed 50.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 802500 subtracts its stored value. An entry of 10 gives -10.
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

        // Example: one 802500 entry of 10 and one BUFF_STAT_AVOID entry give -10 - 50 = -60.
        return iRetValue;
    }

    /// <summary>
    /// Only SKL_CRI_DMG_PER_DOWN_803500 counts, and each entry lowers the total.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriticalDmgPercentResultDown(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // Starts at 0 and can only fall.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            if (pattern == PATTERN.SKL_CRI_DMG_PER_DOWN_803500)
            {
                // get_Pattern_ValueOnly_CriticalDmgPercentResultUp reads 703300 and 703301 but not
                // 803500, so the raising and lowering figures come back separately and the caller
                // combines them.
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
        // Two codes, one subtracting its value and one a fixed amount.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 805500 subtracts its stored value.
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

        // Example: one 805500 entry of 4 and two SP_PATTERN_1900000 entries give -4 - 10 - 10 =
        // -24.
        return iRetValue;
    }

    /// <summary>
    /// Adds only BUFF_STAT_AVOID_I_706201 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_AvoidValueI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {

        // Starts at 0 and only adds, so the result is 0 or more while values are non-negative.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 706201 is not read by get_PatternValue_InstantStat, which sums BUFF_STAT_AVOID
            // instead, so the two avoid figures stay apart.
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
        // One raising code and two lowering codes share this accumulator.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 712300 raises the gauge by its stored value.
            if (pattern == PATTERN.BUFF_STAT_AG_O_712300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.INSTANT_STAT_DOWN_812500)
            {
                // 812500 lowers the gauge by its stored value.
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

        // Example: a 712300 entry of 30 and one SP_CONCENTRATION_DOWN_UNIT_DEFENSE_RATE_DOWN entry
        // give 30 - 50 = -20.
        return iRetValue;
    }

    /// <summary>
    /// Critical-rate total. Flat, fallen-opponent and missing-HP codes add, and
    /// CRI_RATE_DOWN_804400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_CriPercentI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // Mixes four codes: a flat add, a count-scaled add, a flat subtract and a missing-HP add.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 704200 adds its value as stored.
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

                // Stays 0 when the unit is in neither squad, so the product below adds nothing.
                int diedUnitCnt = 0;

                // A unit found in the hero squad reads the enemy squad's count without looking up
                // an enemy slot.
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
                // 804400 subtracts its value, so 704200 at 10 with 804400 at 4 gives 6.
                iRetValue -= iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_SKL_PRO_HP_704202)
            {
                // The missing-HP code uses the same lookup as BUFF_STAT_NAME_HP. It is the last
                // branch, so it needs no continue.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot.battleHealthPoint;

                    float maxHp = slot.unitHealthMaximum;

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // A value of 10 at 40 missing adds 4.
                    iRetValue += (iValue * hpRate) / 100.0f;
                }
            }
        }

        // Example: 704200 at 5, 704201 at 2 with 3 fallen opponents, and 804400 at 1 give 5 + 6 -
        // 1 = 10.
        return iRetValue;
    }

    /// <summary>
    /// Magical percent. Two raising codes and one lowering code, plus a missing-HP-scaled code.
    /// </summary>
    public static float get_Pattern_ValueOnly_MagicalPercentI(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // Three value codes and one missing-HP code feed this total.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 706200 adds its stored value.
            if (pattern == PATTERN.BUFF_SKL_MAGICAL_U_706200)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.SKL_MAGICAL_D_806400)
            {
                // 806400 subtracts its stored value. 706200 at 20 with 806400 at 5 gives 15.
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
                // The same hero-then-enemy lookup as the other HP-scaled codes. It needs a
                // non-null a_Unit and existing squads.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot.battleHealthPoint;

                    float maxHp = slot.unitHealthMaximum;

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // A value of 50 at 20 missing adds 10.
                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        // The result can be negative when 806400 entries outweigh the raising codes.
        return iRetValue;
    }

    /// <summary>
    /// Adds only REC_TEXID_PER_706202 values.
    /// </summary>
    public static float get_Pattern_ValueOnly_RestoreHPPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {

        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 5 and 10 give 15. The neighbouring code 706203 is counted only by
            // get_Pattern_ValueOnly_HealThresholdImprove.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 3 and 4 give 7. 706202 does not count here.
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
        // Two raising codes and one lowering code.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 707200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_707200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_807400)
            {
                // 807400 subtracts its value.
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

        // Example: 707200 at 10, 707210 at 5 and 807400 at 20 give -5.
        return iRetValue;
    }

    /// <summary>
    /// Heal total. 708200 adds and 808400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_708200(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // One raising pair, one lowering code and one fixed-amount code.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 708200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_708200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_808400)
            {
                // 808400 subtracts its value.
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

        // Example: one 708200 entry of 20, one 808400 entry of 5 and one 706210 entry give 20 - 5
        // + 50 = 65.
        return iRetValue;
    }

    /// <summary>
    /// Heal total. 709400 adds and 809200 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_incumbents_709400(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // One raising code, one lowering code and one fixed-amount code.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 709400 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_709400)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_809200)
            {
                // 809200 subtracts its value.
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

        // Example: one 709400 entry of 10 and two 707210 entries give 10 + 50 + 50 = 110.
        return iRetValue;
    }

    /// <summary>
    /// Up and down pair for all-target recovery; the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_AllHpRecoverUpPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // An up-and-down pair sharing one accumulator.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 713200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_713200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_813400)
            {
                // 813400 subtracts its value.
                iRetValue -= iValue;

                continue;
            }
        }

        // 713200 at 15 with 813400 at 20 gives -5.
        return iRetValue;
    }

    /// <summary>
    /// Up and down pair for self recovery; the net can be negative.
    /// </summary>
    public static float get_Pattern_ValueOnly_SelfHpRecoverUpPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // An up-and-down pair sharing one accumulator.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 710200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_710200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_810400)
            {
                // 810400 subtracts its value.
                iRetValue -= iValue;

                continue;
            }
        }

        // 710200 at 12 with 810400 at 2 gives 10.
        return iRetValue;
    }

    /// <summary>
    /// Has no lowering code, so it only adds.
    /// </summary>
    public static float get_Pattern_ValueOnly_SelfHpRecoverUpPercent_I(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Reads 710201 only. get_Pattern_ValueOnly_SelfHpRecoverUpPercent reads 710200 and
            // 810400, so neither method counts the other's codes.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 710202 is numbered with the self codes 710200 and 710201, not with the 713200 read
            // by get_Pattern_ValueOnly_AllHpRecoverUpPercent, so the two all-target totals share
            // no code.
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

        // A flat add, a flat subtract and a missing-HP add share this accumulator.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 711200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_711200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_D_811400)
            {
                // 811400 subtracts its value.
                iRetValue -= iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_HEAL_U_PERCENT_DAMAGE_711201)
            {
                // The same hero-then-enemy lookup as the other HP-scaled codes. A unit in neither
                // squad adds nothing for this code.
                BattleSquadSlot slot = Battle.Instance.heroSquad.GetSquadSlot(a_Unit.id);

                if (slot == null)
                {
                    slot = Battle.Instance.enemySquad.GetSquadSlot(a_Unit.id);
                }

                if (slot != null)
                {
                    float currentHp = slot.battleHealthPoint;

                    float maxHp = slot.unitHealthMaximum;

                    float hpRate = 100f - (currentHp / maxHp * 100.0f);

                    // A value of 40 at 25 missing adds 10.
                    iRetValue += (iValue * hpRate) / 100.0f;
                }

                continue;
            }
        }

        // The result can be negative when 811400 entries outweigh the raising codes.
        return iRetValue;
    }

    /// <summary>
    /// Debuff-recovery pair; 714200 adds and 814400 subtracts.
    /// </summary>
    public static float get_Pattern_ValueOnly_DebuffRecoverUp(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null)
    {
        // An up-and-down pair sharing one accumulator.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 714200 adds its value.
            if (pattern == PATTERN.BUFF_SKL_DB_RECOVER_U_714200)
            {
                iRetValue += iValue;

                continue;
            }
            else if (pattern == PATTERN.BUFF_SKL_DB_RECOVER_D_814400)
            {
                // 814400 subtracts its value, so 714200 at 30 with 814400 at 10 gives 20.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 5 and 5 give 10.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 2 and 3 give 5.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 4 and 6 give 10.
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
        // Two codes, both adding their stored values.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 719300 adds its stored value.
            if (pattern == PATTERN.BUFF_SKL_HEAL_U_719300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.ATTACK_2_ATTACK_719310)
            {
                // An entry of 15 adds 15 here, while get_Pattern_ValueOnly_DecreaseDamageChange
                // lowers its own total by only 1 for the same entry.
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
        // One flat code and one count-based code. Only the count-based one reads the target slot
        // and the squads.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 716300 adds its value whatever the target slot is.
            if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_U_716300)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.BUFF_HEAL_INDIVIDUAL_COUNT_U_716303)
            {
                // The null check guards only the count-based code. Without a slot, its entries are
                // skipped entirely.
                if (a_TargetSlot != null)
                {
                    // The count-based bonus applies only while the target slot's _eSlotState is 0.
                    // A _eTeamSide of 0 reads the right squad's dead count and any other side
                    // reads the left. For example, a value of 5 with 2 dead adds 10.
                    if (a_TargetSlot._eSlotState == 0)
                    {
                        // Stays 0 until the squad branch below fills it.
                        int diedUnitCnt = 0;

                        // The side comes from teamType. HERO reads the enemy squad's dead count,
                        // and any other type reads the hero squad's.
                        if (a_TargetSlot.teamType == BattleSquad.TYPE.HERO)
                        {
                            diedUnitCnt = Battle.Instance.enemySquad.get_DiedUnitCount();
                        }
                        else
                        {
                            diedUnitCnt = Battle.Instance.heroSquad.get_DiedUnitCount();
                        }

                        // A value of 3 with 4 dead adds 12. With no dead units it adds 0.
                        iRetValue += (iValue * diedUnitCnt);
                    }
                }

                continue;
            }
        }

        // Example: 716300 at 10 and 716303 at 5 with 2 dead give 20.
        return iRetValue;
    }

    /// <summary>
    /// Sums only BUFF_CP_V_817300 values as stored. Unlike the *_CP_* branches of the damage
    /// totals, this code is not multiplied by total combat power here.
    /// </summary>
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

    /// <summary>
    /// Sums only BUFF_HEAL_INDIVIDUAL_U_2_716301 values. get_Pattern_ValueOnly_HealAddPercent reads
    /// 716300 and 716303 and the next method reads 716302, so each heal-individual code has its own
    /// total.
    /// </summary>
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

    /// <summary>
    /// Sums only BUFF_HEAL_INDIVIDUAL_U_3_716302 values as stored. Entries of 4 and 6 give 10, and
    /// a null source gives 0.
    /// </summary>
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
        // Two codes, both adding their stored values.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // 717500 adds its value as stored.
            if (pattern == PATTERN.DAMAGE_FACTOR_UP_717500)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.DAMAGE_FACTOR_UP_BY_BUFF_COUNT_2417200)
            {
                // Example: 717500 at 10 with 2417200 at 6 gives 16.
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
        // Adds, subtracts and counts in one accumulator, so the result can take either sign.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Physical-reduction entries add their value.
            if (pattern == PATTERN.P_DECREASE_DAMAGE_PCT_INDIVIDUAL_2218200)
            {
                iRetValue += iValue;

                continue;
            }

            else if (pattern == PATTERN.M_DECREASE_DAMAGE_PCT_INDIVIDUAL_2118200)
            {
                // Magical-reduction entries subtract their value.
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

        // Example: a 2218200 entry of 20, a 2118200 entry of 5 and two 719310 entries give 20 - 5
        // - 1 - 1 = 13.
        return iRetValue;
    }

    /// <summary>
    /// Sums only BUFF_STAT_SKILL_DMG_PER_CRITICAL_DAMAGE_2232500 values as stored. The method reads
    /// no critical-damage figure of its own, and a null or empty source gives 0.
    /// </summary>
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Kept apart from CRITICAL_PERCENT in GetPatternCriticalPercent and from the codes in
            // get_Pattern_ValueOnly_CriPercentI. Entries of 3 and 2 give 5.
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Kept apart from CRITICAL_DAMAGE in GetPatternCriticalDamage. Entries of 10 and 15
            // give 25.
            if (pattern == PATTERN.BUFF_STAT_CRI_D_PERCENT_2242500)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Sums only BUFF_STAT_BK2_DAMAGE_PERCENT_2260500 values as stored. A null or empty source
    /// gives 0.
    /// </summary>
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
        // A single-code total that only adds.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Entries of 8 and 2 give 10.
            if (pattern == PATTERN.BUFF_STAT_BK2_COVER_DAMAGE_RATE_2317101)
            {
                iRetValue += iValue;

                continue;
            }
        }

        return iRetValue;
    }

    /// <summary>
    /// Sums only BUFF_STAT_BK3_COVER_DAMAGE_RATE_2517100 values, the counterpart of the 2317101
    /// code read by get_Pattern_ValueOnly_Bk2FrontDamageRate.
    /// </summary>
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
    /// The pattern itself when the game data holds its record, else PATTERN_NONE.
    /// </summary>
    public static Pattern.PATTERN Get(Pattern.PATTERN pattern)
    {
        // Casts the enum to its int value and reuses the record lookup. A code missing from the
        // table, or a table not yet loaded, becomes PATTERN_NONE, so callers compare against
        // PATTERN_NONE rather than checking for null.
        return (Get((int)pattern) != null) ? pattern : Pattern.PATTERN.PATTERN_NONE;
    }

    /// <summary>
    /// The pattern record rsc_id of the game data, or null.
    /// </summary>
    public static Pattern Get(int rsc_id)
    {
        // The table is fetched from ActiveSkillSys.GetProtocol on every call and nothing is cached
        // here, so a table loaded later is seen by the next call.
        PatternProtocol table = ActiveSkillSys.GetProtocol<PatternProtocol>();
        // Stays null for a missing table, a missing dictionary or a missing key.
        Pattern pattern = null;
        // Both the table and its __n4bf5122f344554c53bde2ebb dictionary are checked before
        // TryGetValue is called.
        if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
        {
            // A miss leaves the result without a record instead of throwing, and the null then
            // reaches the caller.
            table.__n4bf5122f344554c53bde2ebb.TryGetValue(rsc_id, out pattern);
        }
        return pattern;
    }

    /// <summary>
    /// Sums the values of the entries whose code is a_Plus and subtracts those whose code is
    /// a_Minus (NONE for no subtraction), reading the source that a_CallType picks.
    /// </summary>
    private static float get_PatternTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList, List<AwakenedSkillInstance> a_AwakenInfoList, PATTERN a_Plus, PATTERN a_Minus)
    {
        // Starts at 0, so a source with no matching entry returns 0.
        float iRetValue = 0.0f;

        float iValue = 0.0f;
        // Uses the same count as every other total, so a null source gives 0 here as well.
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // a_Plus is tested first. If the same code were passed as both plus and minus, every
            // entry would add and none would subtract.
            if (pattern == a_Plus)
            {
                iRetValue += iValue;
            }
            else if (a_Minus != PATTERN.NONE && pattern == a_Minus)
            {
                iRetValue -= iValue;
            }
        }

        // Plus entries of 30 and 20 with a minus entry of 10 give 40.
        return iRetValue;
    }

    /// <summary>
    /// Multiplies (1 + value / 100) over the entries whose code is a_Plus and (1 - value / 100)
    /// over those whose code is a_Minus, so no matching entry gives 1.
    /// </summary>
    private static float get_PatternMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList, List<AwakenedSkillInstance> a_AwakenInfoList, PATTERN a_Plus, PATTERN a_Minus)
    {
        // Starts at 1, so an empty source, or one with no matching entry, leaves the multiplier
        // neutral.
        float fRetValue = 1.0f;

        float iValue = 0.0f;
        int itrCnt = PatternSys.get_PatternCount(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList);

        PATTERN pattern = default(PATTERN);

        for (int i = 0; i < itrCnt; i++)
        {
            iValue = PatternSys.get_PatternValue(i, a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, out pattern);

            // Each matching entry multiplies into the product, so its position in the list does
            // not change the result.
            if (pattern == a_Plus)
            {
                // Percent to factor: an entry of 20 becomes 1.2.
                fRetValue *= 1.0f + iValue / 100.0f;
            }
            else if (a_Minus != PATTERN.NONE && pattern == a_Minus)
            {
                // An entry of 10 becomes 0.9. A minus value of 100 makes the whole product 0, and
                // a value above 100 makes it negative.
                fRetValue *= 1.0f - iValue / 100.0f;
            }
        }

        // Factors multiply rather than add. Plus 20 and plus 10 give 1.2 × 1.1 = 1.32, not 1.3,
        // and plus 20 with minus 10 gives 1.08.
        return fRetValue;
    }

    /// <summary>
    /// Total attack power, in percent of pAtk (ATTACK_POWER).
    /// </summary>
    public static float GetPatternAttackPower(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Passes NONE as the minus code, so ATTACK_POWER entries only add. Entries of 30 and 15
        // give 45, and a null source gives 0.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ATTACK_POWER, PATTERN.NONE);
    }

    /// <summary>
    /// Total SP attack power, in percent of pAtk (SP_ATTACK_POWER).
    /// </summary>
    public static float GetSP_AttackPower(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Reads SP_ATTACK_POWER alone. ATTACK_POWER entries are summed by GetPatternAttackPower,
        // so neither figure includes the other's code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SP_ATTACK_POWER, PATTERN.NONE);
    }

    /// <summary>
    /// Total defence, in percent of pDef (B_DEFENCE).
    /// </summary>
    public static float GetPatternB_Defence(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // The plain sum of B_DEFENCE values, with no minus code, and 0 when none match.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.B_DEFENCE, PATTERN.NONE);
    }

    /// <summary>
    /// Total SP defence, in percent of pDef (SP_B_DEFENCE).
    /// </summary>
    public static float GetSP_B_Defence(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SP_B_DEFENCE only. B_DEFENCE entries are left out, so a caller wanting both adds the two
        // results.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SP_B_DEFENCE, PATTERN.NONE);
    }

    /// <summary>
    /// Total magic defence, in percent of pMDef (C_MDEFENCE).
    /// </summary>
    public static float GetPatternC_MDefence(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // C_MDEFENCE values summed as stored, so 10 and 10 give 20.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.C_MDEFENCE, PATTERN.NONE);
    }

    /// <summary>
    /// Total SP magic defence, in percent of pMDef (SP_C_MDEFENCE).
    /// </summary>
    public static float GetSP_C_MDefence(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SP_C_MDEFENCE only, with no subtraction code, kept apart from C_MDEFENCE.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SP_C_MDEFENCE, PATTERN.NONE);
    }

    /// <summary>
    /// Total rank, in percent of pRank (D_RANK).
    /// </summary>
    public static float GetPatternD_Rank(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // D_RANK entries add, and no code lowers this total.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.D_RANK, PATTERN.NONE);
    }

    /// <summary>
    /// Total SP rank, in percent of pRank (SP_D_RANK).
    /// </summary>
    public static float GetSP_D_Rank(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SP_D_RANK entries only, kept apart from D_RANK.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SP_D_RANK, PATTERN.NONE);
    }

    /// <summary>
    /// Total runaway rate (RUNAWAY).
    /// </summary>
    public static float GetPatternRunaway(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RUNAWAY entries add. The other RUNAWAY_* codes each have their own wrapper below and are
        // not summed here.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RUNAWAY, PATTERN.NONE);
    }

    /// <summary>
    /// Total runaway rank plus rate (RUNAWAY_RANK_PLUS).
    /// </summary>
    public static float GetPatternRunawayRankPlus(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RUNAWAY_RANK_PLUS only. Plain RUNAWAY entries are left to GetPatternRunaway.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RUNAWAY_RANK_PLUS, PATTERN.NONE);
    }

    /// <summary>
    /// Total runaway luck (RUNAWAY_LUCK).
    /// </summary>
    public static float GetPatternRunawayLuck(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RUNAWAY_LUCK only, so a single entry of 5 returns 5.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RUNAWAY_LUCK, PATTERN.NONE);
    }

    /// <summary>
    /// Total runaway level output (RUNAWAY_LEVEL).
    /// </summary>
    public static float GetPatternRunawayLevel(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RUNAWAY_LEVEL entries summed, with no minus code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RUNAWAY_LEVEL, PATTERN.NONE);
    }

    /// <summary>
    /// Total runaway block rate (RUNAWAY_BLOCK).
    /// </summary>
    public static float GetPatternRunawayBlock(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RUNAWAY_BLOCK entries summed. The total stays at 0 or above while stored values are
        // non-negative.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RUNAWAY_BLOCK, PATTERN.NONE);
    }

    /// <summary>
    /// Total escape rate (ESCAPE).
    /// </summary>
    public static float GetPatternEscape(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // ESCAPE entries only. ESCAPE_BLOCK and ESCAPE_SUCCESS_RATE are totalled by their own
        // wrappers.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ESCAPE, PATTERN.NONE);
    }

    /// <summary>
    /// Total escape block rate (ESCAPE_BLOCK).
    /// </summary>
    public static float GetPatternEscapeBlock(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // ESCAPE_BLOCK entries only, kept apart from ESCAPE.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ESCAPE_BLOCK, PATTERN.NONE);
    }

    /// <summary>
    /// Total critical damage rate (CRITICAL_DAMAGE).
    /// </summary>
    public static float GetPatternCriticalDamage(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CRITICAL_DAMAGE entries only. The 2242500 code is totalled separately by
        // get_Pattern_ValueOnly_RawCriticalDamage.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CRITICAL_DAMAGE, PATTERN.NONE);
    }

    /// <summary>
    /// Total critical rate (CRITICAL_PERCENT).
    /// </summary>
    public static float GetPatternCriticalPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CRITICAL_PERCENT entries only. This total shares no code with
        // get_Pattern_ValueOnly_CriPercentI or get_Pattern_ValueOnly_RawCriticalRate.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CRITICAL_PERCENT, PATTERN.NONE);
    }

    /// <summary>
    /// Total rank difference rate (RANK_DIFF).
    /// </summary>
    public static float GetPatternRankDiff(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RANK_DIFF entries summed as stored. No rank figure is read here.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RANK_DIFF, PATTERN.NONE);
    }

    /// <summary>
    /// Total rank plus luck (RANK_PLUS_LUCK).
    /// </summary>
    public static float GetPatternRankPlusLuck(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RANK_PLUS_LUCK entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RANK_PLUS_LUCK, PATTERN.NONE);
    }

    /// <summary>
    /// Total critical resist rate (CRITICAL_RESIST).
    /// </summary>
    public static float GetPatternCriticalResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CRITICAL_RESIST only, and no down code subtracts from it.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CRITICAL_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total avoid rate (AVOID_PERCENT).
    /// </summary>
    public static float GetPatternAvoidPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AVOID_PERCENT only. It is separate from BUFF_STAT_AVOID in get_PatternValue_InstantStat
        // and from 706201 in get_Pattern_ValueOnly_AvoidValueI.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AVOID_PERCENT, PATTERN.NONE);
    }

    /// <summary>
    /// Total avoid HP rate (AVOID_HP_PERCENT).
    /// </summary>
    public static float GetPatternAvoidHPPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AVOID_HP_PERCENT only. No HP figure is read, and the stored values are simply summed.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AVOID_HP_PERCENT, PATTERN.NONE);
    }

    /// <summary>
    /// Total status avoid rate (AVOID_STATUS_PERCENT).
    /// </summary>
    public static float GetPatternAvoidStatusPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AVOID_STATUS_PERCENT entries only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AVOID_STATUS_PERCENT, PATTERN.NONE);
    }

    /// <summary>
    /// Total throw value (THROW_VALUE).
    /// </summary>
    public static float GetPatternThrowValue(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // THROW_VALUE entries summed, and a null source list gives 0.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.THROW_VALUE, PATTERN.NONE);
    }

    /// <summary>
    /// Total violent move rate (MOVE_VIOLENT_PERCENT).
    /// </summary>
    public static float GetPatternMoveViolentPercent(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // MOVE_VIOLENT_PERCENT entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.MOVE_VIOLENT_PERCENT, PATTERN.NONE);
    }

    /// <summary>
    /// Total jump minus (JUMP_MINUS).
    /// </summary>
    public static float GetPatternJumpMinus(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // JUMP_MINUS entries are added, not subtracted, since the minus is only in the code's
        // name. Entries of 2 and 3 return 5.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.JUMP_MINUS, PATTERN.NONE);
    }

    /// <summary>
    /// Total slot attack rate (SLOT_ATTACK).
    /// </summary>
    public static float GetPatternSlotAttack(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SLOT_ATTACK entries summed. Which entries count depends only on their code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SLOT_ATTACK, PATTERN.NONE);
    }

    /// <summary>
    /// Total slot magic defence rate (SLOT_MDEFENCE).
    /// </summary>
    public static float GetPatternSlotMDefence(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SLOT_MDEFENCE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SLOT_MDEFENCE, PATTERN.NONE);
    }

    /// <summary>
    /// Total seal resist (SEAL_RESIST).
    /// </summary>
    public static float GetPatternSealResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SEAL_RESIST entries only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SEAL_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total fire resist (FIRE_RESIST).
    /// </summary>
    public static float GetPatternFireResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIRE_RESIST only. It is one of four element-resist wrappers, and each reads its own code
        // with no minus code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIRE_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total water resist (WATER_RESIST).
    /// </summary>
    public static float GetPatternWaterResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // WATER_RESIST only, so fire, earth and wind resist entries do not count.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.WATER_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total earth resist (EARTH_RESIST).
    /// </summary>
    public static float GetPatternEarthResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // EARTH_RESIST only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.EARTH_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total wind resist (WIND_RESIST).
    /// </summary>
    public static float GetPatternWindResist(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // WIND_RESIST only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.WIND_RESIST, PATTERN.NONE);
    }

    /// <summary>
    /// Total fire attack (FIRE_ATK).
    /// </summary>
    public static float GetPatternFireAtk(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIRE_ATK only. It is one of four element-attack wrappers, each kept apart from the
        // matching resist code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIRE_ATK, PATTERN.NONE);
    }

    /// <summary>
    /// Total water attack (WATER_ATK).
    /// </summary>
    public static float GetPatternWaterAtk(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // WATER_ATK only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.WATER_ATK, PATTERN.NONE);
    }

    /// <summary>
    /// Total earth attack (EARTH_ATK).
    /// </summary>
    public static float GetPatternEarthAtk(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // EARTH_ATK only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.EARTH_ATK, PATTERN.NONE);
    }

    /// <summary>
    /// Total wind attack (WIND_ATK).
    /// </summary>
    public static float GetPatternWindAtk(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // WIND_ATK only.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.WIND_ATK, PATTERN.NONE);
    }

    /// <summary>
    /// Total attack buffs less attack debuffs (ATTACK_UP less ATTACK_DOWN).
    /// </summary>
    public static float GetBuffMultTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Additive form of the attack pair. ATTACK_UP 20 with ATTACK_DOWN 5 gives 15, while
        // GetBuffMult on the same entries gives 1.2 × 0.95 = 1.14.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ATTACK_UP, PATTERN.ATTACK_DOWN);
    }

    /// <summary>
    /// Total defense buffs less defense debuffs (DEFENSE_UP less DEFENSE_DOWN).
    /// </summary>
    public static float GetDefenseBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // DEFENSE_UP adds and DEFENSE_DOWN subtracts, so with only down entries the result is
        // negative.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEFENSE_UP, PATTERN.DEFENSE_DOWN);
    }

    /// <summary>
    /// Total skill damage buffs less skill damage debuffs (SKILL_UP less SKILL_DOWN).
    /// </summary>
    public static float GetSkillDamageBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SKILL_UP minus SKILL_DOWN, so 10 up and 10 down cancel to 0.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SKILL_UP, PATTERN.SKILL_DOWN);
    }

    /// <summary>
    /// Total bonus buffs (BONUS_UP).
    /// </summary>
    public static float GetBonusBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // BONUS_UP only. AWAKEN_BONUS_UP is read as a product by GetAwakenBonusBuffMult instead.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.BONUS_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic buffs (LEADER_MAGIC_UP).
    /// </summary>
    public static float GetLeaderMagicBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_UP only. The more specific LEADER_MAGIC_* codes below are not included.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic defense buffs (LEADER_MAGIC_DEFENSE_UP).
    /// </summary>
    public static float GetLeaderMagicDefenseBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_DEFENSE_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_DEFENSE_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic attack buffs (LEADER_MAGIC_ATTACK_UP).
    /// </summary>
    public static float GetLeaderMagicAttackBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_ATTACK_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_ATTACK_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic heal buffs (LEADER_MAGIC_HEAL_UP).
    /// </summary>
    public static float GetLeaderMagicHealBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_HEAL_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_HEAL_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic damage buffs (LEADER_MAGIC_DAMAGE_UP).
    /// </summary>
    public static float GetLeaderMagicDamageBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_DAMAGE_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_DAMAGE_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic duration buffs (LEADER_MAGIC_DURATION_UP).
    /// </summary>
    public static float GetLeaderMagicDurationBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_DURATION_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_DURATION_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic cool-time buffs (LEADER_MAGIC_COOLTIME_UP).
    /// </summary>
    public static float GetLeaderMagicCoolTimeBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_COOLTIME_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_COOLTIME_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic AP reduction (LEADER_MAGIC_REDUCE_AP).
    /// </summary>
    public static float GetLeaderMagicReduceAPBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_REDUCE_AP entries add like the others. The reduction lies in the code, not
        // in a negative sign here.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_REDUCE_AP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic AP charge (LEADER_MAGIC_CHARGE_AP).
    /// </summary>
    public static float GetLeaderMagicChargeAPBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_CHARGE_AP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_CHARGE_AP, PATTERN.NONE);
    }

    /// <summary>
    /// Total leader magic targetting buffs (LEADER_MAGIC_TARGETTING_UP).
    /// </summary>
    public static float GetLeaderMagicTargettingBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // LEADER_MAGIC_TARGETTING_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.LEADER_MAGIC_TARGETTING_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total awaken attack buffs (AWAKEN_ATTACK_UP).
    /// </summary>
    public static float GetAwakenAttackBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Additive AWAKEN_ATTACK_UP total. GetAwakenAttackBuffMult reads the same code as a
        // product, so entries of 10 and 10 give 20 here and 1.21 there.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_ATTACK_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total awaken defense buffs (AWAKEN_DEFENSE_UP).
    /// </summary>
    public static float GetAwakenDefenseBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Additive AWAKEN_DEFENSE_UP total. One entry of 15 gives 15 here and 1.15 from
        // GetAwakenDefenseBuffMult.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DEFENSE_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total awaken heal buffs (AWAKEN_HEAL_UP).
    /// </summary>
    public static float GetAwakenHealBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Additive AWAKEN_HEAL_UP total, read as a product by GetAwakenHealBuffMult.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_HEAL_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total awaken duration buffs (AWAKEN_DURATION_UP).
    /// </summary>
    public static float GetAwakenDurationBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Additive AWAKEN_DURATION_UP total, read as a product by GetAwakenDurationBuffMult.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DURATION_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total awaken cool-time buffs (AWAKEN_COOLTIME_UP).
    /// </summary>
    public static float GetAwakenCoolTimeBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_COOLTIME_UP entries summed. No multiplying wrapper reads this code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_COOLTIME_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed attack buffs (FIXED_ATTACK).
    /// </summary>
    public static float GetFixedAttackBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_ATTACK entries summed as stored, with no minus code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_ATTACK, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed defense buffs (FIXED_DEFENSE).
    /// </summary>
    public static float GetFixedDefenseBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_DEFENSE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_DEFENSE, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed skill damage buffs (FIXED_SKILL_DAMAGE).
    /// </summary>
    public static float GetFixedSkillDamageBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_SKILL_DAMAGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_SKILL_DAMAGE, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed bonus buffs (FIXED_BONUS).
    /// </summary>
    public static float GetFixedBonusBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_BONUS entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_BONUS, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed magic buffs (FIXED_MAGIC).
    /// </summary>
    public static float GetFixedMagicBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_MAGIC entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_MAGIC, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed heal buffs (FIXED_HEAL).
    /// </summary>
    public static float GetFixedHealBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_HEAL entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_HEAL, PATTERN.NONE);
    }

    /// <summary>
    /// Total fixed duration buffs (FIXED_DURATION).
    /// </summary>
    public static float GetFixedDurationBuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // FIXED_DURATION entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.FIXED_DURATION, PATTERN.NONE);
    }

    /// <summary>
    /// Total charging points gained (PLUS_CHARGING_POINT).
    /// </summary>
    public static float GetPlusChargingPointTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // PLUS_CHARGING_POINT entries summed. Losses are read separately by
        // GetMinusChargingPointTotal.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.PLUS_CHARGING_POINT, PATTERN.NONE);
    }

    /// <summary>
    /// Total charging points lost (MINUS_CHARGING_POINT).
    /// </summary>
    public static float GetMinusChargingPointTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // MINUS_CHARGING_POINT entries are summed as positive numbers, so entries of 3 and 2 give
        // 5, not -5.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.MINUS_CHARGING_POINT, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of squad attack buffs (ATTACK_UP against ATTACK_DOWN); 1 when none applies.
    /// </summary>
    public static float GetBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Uses the same plus and minus codes as GetAttackBuffMult, so the two return equal results
        // for equal arguments.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ATTACK_UP, PATTERN.ATTACK_DOWN);
    }

    /// <summary>
    /// Multiplier of squad defense buffs (DEFENSE_UP against DEFENSE_DOWN); 1 when none applies.
    /// </summary>
    public static float GetDefenseBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // A product over DEFENSE_UP and DEFENSE_DOWN. Up 10 and down 10 give 1.1 × 0.9 = 0.99, not
        // 1.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEFENSE_UP, PATTERN.DEFENSE_DOWN);
    }

    /// <summary>
    /// Multiplier of attack buffs (ATTACK_UP against ATTACK_DOWN); 1 when none applies.
    /// </summary>
    public static float GetAttackBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // ATTACK_UP 25 gives 1.25, and two such entries give 1.5625.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ATTACK_UP, PATTERN.ATTACK_DOWN);
    }

    /// <summary>
    /// Multiplier of skill damage buffs (SKILL_UP against SKILL_DOWN); 1 when none applies.
    /// </summary>
    public static float GetSkillDamageBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // SKILL_UP 50 with SKILL_DOWN 20 gives 1.5 × 0.8 = 1.2.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.SKILL_UP, PATTERN.SKILL_DOWN);
    }

    /// <summary>
    /// Multiplier of awaken bonus buffs (AWAKEN_BONUS_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenBonusBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_BONUS_UP only, with no down code, so with non-negative values the result is at
        // least 1.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_BONUS_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken heal buffs (AWAKEN_HEAL_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenHealBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_HEAL_UP entries of 10 and 20 give 1.1 × 1.2 = 1.32.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_HEAL_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken damage buffs (AWAKEN_DAMAGE_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenDamageBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_DAMAGE_UP has no additive wrapper here, so this product is its only total.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DAMAGE_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken attack buffs (AWAKEN_ATTACK_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenAttackBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_ATTACK_UP as a product. GetAwakenAttackBuffTotal gives the sum for the same
        // entries.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_ATTACK_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken defense buffs (AWAKEN_DEFENSE_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenDefenseBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_DEFENSE_UP as a product. One entry of 50 gives 1.5.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DEFENSE_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken duration buffs (AWAKEN_DURATION_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenDurationBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_DURATION_UP as a product. No matching entry gives 1.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DURATION_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken charging time buffs (AWAKEN_CHARGING_TIME_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenChargingTimeBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_CHARGING_TIME_UP entries multiply in, so an entry of 25 gives 1.25.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_CHARGING_TIME_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken targetting buffs (AWAKEN_TARGETTING_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenTargettingBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_TARGETTING_UP entries multiply in, with no minus code.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_TARGETTING_UP, PATTERN.NONE);
    }

    /// <summary>
    /// Multiplier of awaken delay buffs (AWAKEN_DELAY_UP); 1 when none applies.
    /// </summary>
    public static float GetAwakenDelayBuffMult(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // AWAKEN_DELAY_UP entries multiply in, so two entries of 10 give 1.21.
        return PatternSys.get_PatternMult(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.AWAKEN_DELAY_UP, PATTERN.NONE);
    }

    // デバフ耐性アップ。
    public static float GetResistDebuffTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_DEBUFF entries summed, with no minus code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_DEBUFF, PATTERN.NONE);
    }

    // 催眠耐性アップ。
    public static float GetResistHypnosisTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_HYPNOSIS entries summed. INVOKE_HYPNOSIS is totalled separately by
        // GetInvokeHypnosisTotal.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_HYPNOSIS, PATTERN.NONE);
    }

    // 妨害耐性アップ / 妨害発動体補正。
    public static float GetResistObstructTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_OBSTRUCT entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_OBSTRUCT, PATTERN.NONE);
    }

    // 衰弱耐性アップ / 衰弱発動体補正。
    public static float GetResistWeakenTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_WEAKEN entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_WEAKEN, PATTERN.NONE);
    }

    // 洗脳耐性アップ。
    public static float GetResistBrainwashTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_BRAINWASH entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_BRAINWASH, PATTERN.NONE);
    }

    // 毒耐性アップ。
    public static float GetResistPoisonTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_POISON entries summed. RESIST_POISON_NEEDLE and INVOKE_POISON each have their own
        // wrapper.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_POISON, PATTERN.NONE);
    }

    // 即死耐性アップ。
    public static float GetResistInstantDeathTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_INSTANT_DEATH entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_INSTANT_DEATH, PATTERN.NONE);
    }

    // 盲目耐性アップ。
    public static float GetResistBlindTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_BLIND entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_BLIND, PATTERN.NONE);
    }

    // 毒針耐性アップ / 毒針発動。
    public static float GetResistPoisonNeedleTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_POISON_NEEDLE entries only, kept apart from RESIST_POISON.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_POISON_NEEDLE, PATTERN.NONE);
    }

    // 魅了耐性アップ。
    public static float GetResistCharmTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_CHARM entries summed. INVOKE_CHARM is totalled by GetInvokeCharmTotal.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_CHARM, PATTERN.NONE);
    }

    // 混乱耐性アップ。
    public static float GetResistConfusionTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_CONFUSION entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_CONFUSION, PATTERN.NONE);
    }

    // 悪臭耐性アップ。
    public static float GetResistStenchTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_STENCH entries summed. INVOKE_STENCH has its own wrapper.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_STENCH, PATTERN.NONE);
    }

    // 挑発耐性アップ。
    public static float GetResistProvokeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_PROVOKE entries summed. INVOKE_PROVOKE has its own wrapper.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_PROVOKE, PATTERN.NONE);
    }

    // 酒乱耐性アップ。
    public static float GetResistDrunkTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // RESIST_DRUNK entries summed. INVOKE_DRUNK has its own wrapper.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.RESIST_DRUNK, PATTERN.NONE);
    }

    // 調子要素アップ。
    public static float GetConditionUpTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CONDITION_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CONDITION_UP, PATTERN.NONE);
    }

    // 爆弾入手確率アップ。
    public static float GetBombGetRateUpTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // BOMB_GET_RATE_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.BOMB_GET_RATE_UP, PATTERN.NONE);
    }

    // 催涙入手確率アップ。
    public static float GetTearGasGetRateUpTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // TEAR_GAS_GET_RATE_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.TEAR_GAS_GET_RATE_UP, PATTERN.NONE);
    }

    // 詠唱速度アップ。
    public static float GetCastSpeedUpTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CAST_SPEED_UP entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CAST_SPEED_UP, PATTERN.NONE);
    }

    // 死の宣告顕現日数減衰率。
    public static float GetDeathSentenceDaysDecayTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Reads DEATH_SENTENCE_DAYS_DECAY, a different code from the DEATH_SENTENCE_DECAY read by
        // GetDeathSentenceDecayTotal, so the two totals never share an entry.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEATH_SENTENCE_DAYS_DECAY, PATTERN.NONE);
    }

    // 逃走時の判定成功率。
    public static float GetEscapeSuccessRateTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // ESCAPE_SUCCESS_RATE entries only, kept apart from ESCAPE and ESCAPE_BLOCK.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ESCAPE_SUCCESS_RATE, PATTERN.NONE);
    }

    // イレギュラー呪文発動率。
    public static float GetIrregularSpellRateTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // IRREGULAR_SPELL_RATE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.IRREGULAR_SPELL_RATE, PATTERN.NONE);
    }

    // 術師素質。
    public static float GetCasterAptitudeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // CASTER_APTITUDE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.CASTER_APTITUDE, PATTERN.NONE);
    }

    // 腐敗入手確率(減)。
    public static float GetRotGetRateDownTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // ROT_GET_RATE_DOWN entries are added, not subtracted. The lowering lies in the code, not
        // in the sign here.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.ROT_GET_RATE_DOWN, PATTERN.NONE);
    }

    // 医学知識得意度。
    public static float GetMedicalKnowledgeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // MEDICAL_KNOWLEDGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.MEDICAL_KNOWLEDGE, PATTERN.NONE);
    }

    // 機械知識得意度。
    public static float GetMachineKnowledgeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // MACHINE_KNOWLEDGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.MACHINE_KNOWLEDGE, PATTERN.NONE);
    }

    // 魔業知識得意度。
    public static float GetMagicWorkKnowledgeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // MAGIC_WORK_KNOWLEDGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.MAGIC_WORK_KNOWLEDGE, PATTERN.NONE);
    }

    // 教育知識得意度。
    public static float GetEducationKnowledgeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // EDUCATION_KNOWLEDGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.EDUCATION_KNOWLEDGE, PATTERN.NONE);
    }

    // 獣令犬愛好度。
    public static float GetBeastDogFondnessTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // BEAST_DOG_FONDNESS entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.BEAST_DOG_FONDNESS, PATTERN.NONE);
    }

    // デバフ強化。
    public static float GetDebuffEnhanceTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // DEBUFF_ENHANCE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEBUFF_ENHANCE, PATTERN.NONE);
    }

    // 死の宣告顕現日数減衰率。
    public static float GetDeathSentenceDecayTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // Reads DEATH_SENTENCE_DECAY, not the DEATH_SENTENCE_DAYS_DECAY read by
        // GetDeathSentenceDaysDecayTotal.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEATH_SENTENCE_DECAY, PATTERN.NONE);
    }

    // 死の宣告付き与ダメ。
    public static float GetDeathSentenceDamageTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // DEATH_SENTENCE_DAMAGE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.DEATH_SENTENCE_DAMAGE, PATTERN.NONE);
    }

    // 催眠発動体補正。
    public static float GetInvokeHypnosisTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_HYPNOSIS entries summed, kept apart from RESIST_HYPNOSIS.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_HYPNOSIS, PATTERN.NONE);
    }

    // 毒発動体補正。
    public static float GetInvokePoisonTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_POISON entries summed, kept apart from RESIST_POISON.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_POISON, PATTERN.NONE);
    }

    // 悪臭発動体補正。
    public static float GetInvokeStenchTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_STENCH entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_STENCH, PATTERN.NONE);
    }

    // 挑発発動体補正。
    public static float GetInvokeProvokeTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_PROVOKE entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_PROVOKE, PATTERN.NONE);
    }

    // 魅了発動体補正。
    public static float GetInvokeCharmTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_CHARM entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_CHARM, PATTERN.NONE);
    }

    // 酒乱発動体補正。
    public static float GetInvokeDrunkTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // INVOKE_DRUNK entries summed as stored.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.INVOKE_DRUNK, PATTERN.NONE);
    }

    // 必殺のゲージ減少攻撃。
    public static float GetGaugeReduceAttackTotal(PatternSys.CALL_TYPE a_CallType, TWUnitInstance a_Unit, List<BuffInstance> a_BuffInfoList = null, List<AwakenedSkillInstance> a_AwakenInfoList = null, BattleSquadSlot a_TargetSlot = null)
    {
        // GAUGE_REDUCE_ATTACK entries summed as stored, with no minus code.
        return PatternSys.get_PatternTotal(a_CallType, a_Unit, a_BuffInfoList, a_AwakenInfoList, PATTERN.GAUGE_REDUCE_ATTACK, PATTERN.NONE);
    }

    /// <summary>
    /// Gives the pattern that, already on a slot, blocks a buff of pCode: its BUFF_STAT_*
    /// counterpart, or NONE when it has none.
    /// </summary>
    public static PATTERN GetBuffPattern(PATTERN pCode)
    {
        // Delegates wholly to convPATTERN_for_BuffStat, so any code outside its eight cases comes
        // back as default(PATTERN).
        return PatternSys.convPATTERN_for_BuffStat(pCode);
    }

    /// <summary>
    /// True for ATTACK_MULTIPLY, which isAttackMultiply also accepts, and for INVOCATION_ATTACK.
    /// </summary>
    public static bool IsAttackBuff(PATTERN_TYPE pType)
    {
        return pType == PATTERN_TYPE.ATTACK_MULTIPLY || pType == PATTERN_TYPE.INVOCATION_ATTACK;
    }

    /// <summary>
    /// True for RESIST_INVOCATION and, through the two helpers above, for FIXED_DEF_CANCEL_ADD and
    /// FIXED_DEF_CANCEL_MUL. Each helper is a single comparison, so this amounts to three equality
    /// tests.
    /// </summary>
    public static bool IsDefenseBuff(PATTERN_TYPE pType)
    {
        return pType == PATTERN_TYPE.RESIST_INVOCATION || PatternSys.isFixedDefCancleAdd(pType) || PatternSys.isFixedDefCancleMul(pType);
    }

    /// <summary>
    /// True for OFFENSE_SKILL and OFFENSE_SKILL_REVERSE. GetPatternByteType tests only the reverse
    /// member.
    /// </summary>
    public static bool IsSkillDamageBuff(PATTERN_TYPE pType)
    {
        return pType == PATTERN_TYPE.OFFENSE_SKILL || pType == PATTERN_TYPE.OFFENSE_SKILL_REVERSE;
    }

    /// <summary>
    /// True when the pattern rsc_id names is of the reversing kind (OFFENSE_SKILL_REVERSE); an
    /// unknown id gives false.
    /// </summary>
    public static bool GetPatternByteType(int rsc_id)
    {
        // The record is looked up in the table on every call. A missing table or an unknown id
        // gives null.
        Pattern pattern = PatternSys.Get(rsc_id);

        // The null test comes first, so the type is read only from a record that was found.
        return pattern != null && pattern.type == PATTERN_TYPE.OFFENSE_SKILL_REVERSE;
    }
}
