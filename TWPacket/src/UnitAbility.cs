/*
 * Works out a unit's combat numbers in three layers and turns them into critical and runaway
 * chances for battle. Base takes the unit's game data, level and unstand; MiddleEnvironment adds
 * pattern modifiers, equipment options and battle-wide bonuses; FinalEnvironment adds the values
 * held by the unit's squad slot, if it has one, and clamps rates into fixed ranges. Each layer
 * holds only the unit reference and recomputes on every read, reaching the layer below through the
 * unit's Ability, so SetTWUnitInstance must run before anything is read. The outer class combines
 * attacker and defender final values into percentages clamped to 0..100 and rounded to two
 * decimals.
 */
using UnityEngine;

public partial class UnitAbility
{
    /// <summary>
    /// Start value of every unit's runaway rate, read through Base.runawayBaseRate;
    /// MiddleEnvironment.runawayPer adds patterns and options to it before
    /// FinalEnvironment.runAwayRate clamps the sum into 0..100.
    /// </summary>
    const float RUNAWAY_ORIGIN_RATE = 0.5f;
    const float RUNAWAY_NEGATIVE_VAL = 600f;
    const float RUNAWAY_NEGATIVE_VAL2 = 3000f;
    const float CRITICAL_ORIGIN_RATE = 1.2f;

    /// <summary>
    /// The unit these layers compute for; GetBaseCriticalRate takes its level as this side of the
    /// level gap, whichever slot is passed as atk.
    /// </summary>
    TWUnitInstance myUnit;

    /// <summary>
    /// None of the three layers caches a result, so a change to the unit, its equipment options or
    /// its squad slot shows on the next read. Each layer reaches the one below through
    /// myUnit.Ability rather than through these fields.
    /// </summary>
    public UnitAbility.Base                BaseEnv   = new UnitAbility.Base();
    public UnitAbility.MiddleEnvironment   MidEnv    = new UnitAbility.MiddleEnvironment();
    public UnitAbility.FinalEnvironment    FinalEnv  = new UnitAbility.FinalEnvironment();

    //=================================================================================================================================================

    public void SetTWUnitInstance(TWUnitInstance mU)
    {
        // Nearly every getter in the three layers dereferences myUnit, directly or through
        // Battle.GetSquadSlot(myUnit.id), so this must run before they are read; the same unit is
        // handed to all three layers so each can compute on its own.
        myUnit = mU;
        BaseEnv.SetTWUnitInstance(myUnit);
        MidEnv.SetTWUnitInstance(myUnit);
        FinalEnv.SetTWUnitInstance(myUnit);
    }
    /// <summary>
    /// Critical chance against the defender, in percent. The sum is the level gap term, this unit's
    /// final critical rate, a rank difference term, a luck term weighted by (6 - rank difference),
    /// the defender's critical resistance taken away, and plusRate from the caller; it is then
    /// clamped to 0..100 and rounded to two decimals. Both slots are required; a null one throws.
    /// </summary>
    public float GetBattleChanceInfo(BattleSquadSlot atk, BattleSquadSlot dfs, float plusRate, bool isRunAway)
    {
        if (atk != null && dfs != null)
        {
            float raQuickRate = 0f;
            float lucRate = 0f;
            float finalCri = 0f;
            float enemyCri = 0f;
            float levelRate = 0f;

            // During a runaway the defender's resistance counts half: a resistance of 8 takes 4
            // off instead of 8.
            if (isRunAway)
            {
                enemyCri = dfs.unitInstance.Ability.FinalEnv.criticalResistRate / 2f;
            }
            else
            {
                enemyCri = dfs.unitInstance.Ability.FinalEnv.criticalResistRate;
            }

            // The level term uses myUnit, not atk.unitInstance, against the defender's level; at
            // equal levels it is 0 and below the defender it is negative.
            levelRate = GetBaseCriticalRate(dfs.unitInstance);
            // Both rank terms scale with the attacker slot's rank difference against the defender.
            // The luck weight falls as that difference grows: with difference 3, rankDiffRate 2
            // and rankPlusLuc 1 the terms are 6 and 3; at difference 6 the luck term is 0, and
            // beyond 6 it turns negative for a positive rankPlusLuc.
            raQuickRate = FinalEnv.rankDiffRate * atk.Battle_RankDiff(dfs);
            lucRate = FinalEnv.rankPlusLuc * (6 - atk.Battle_RankDiff(dfs));
            // Worked case: level 15 against 10 gives 6, criticalRate 10, the rank terms above 6
            // and 3, resistance 8, plusRate 0, so 6 + 10 + 6 + 3 - 8 = 17. In a runaway the
            // resistance counts 4 and the result is 21.
            finalCri = levelRate + FinalEnv.criticalRate + raQuickRate + lucRate + (-enemyCri) + plusRate;

            // Clamped before rounding, so the result stays a valid percentage even when plusRate
            // or a large resistance pushes the sum outside 0..100; a sum of -12 becomes 0 and 130
            // becomes 100.
            if (finalCri > 100f)
            {
                finalCri = 100f;
            }
            else if (finalCri < 0f)
            {
                finalCri = 0f;
            }

            // Two decimal places, the same precision the FinalEnvironment rates are rounded to.
            float returnCri = Util.RoundDecimal(finalCri, 2);

            return returnCri;
        }

        // Reached only when atk or dfs is null; no chance is returned for a missing side.
        throw new UnityException();
    }
    /// <summary>
    /// Level part of the critical chance: CRITICAL_ORIGIN_RATE per level this unit stands above the
    /// defender (negative below it). 15 against 10 gives 6.
    /// </summary>
    float GetBaseCriticalRate(TWUnitInstance dfsUnit)
    {
        return CRITICAL_ORIGIN_RATE * (myUnit.level - dfsUnit.level);
    }

    /// <summary>
    /// Runaway chance against the defender, in percent: this unit's final runaway rate, its level
    /// output times the average level in the attacking slot's status, the same rank difference and
    /// (6 - difference) weighting as the critical chance, minus the defender's runaway block rate.
    /// isRunAway adds a flat 50 before the total is clamped to 0..100 and rounded to two decimals.
    /// </summary>
    public float GetBattleChanceInfo(BattleSquadSlot atk, BattleSquadSlot dfs, bool isRunAway)
    {
        if (atk != null && dfs != null)
        {
            float ra_rankPlusVal = 0f;
            float lucRate = 0;
            float enemyBlock = 0f;

            // The defender's block is already clamped to 0..100 by
            // FinalEnvironment.runawayBlockRate, so it can only lower the chance.
            enemyBlock = dfs.unitInstance.Ability.FinalEnv.runawayBlockRate;
            ra_rankPlusVal = FinalEnv.runawayRankPlusRate * atk.Battle_RankDiff(dfs);
            lucRate = FinalEnv.runawayPlusLuck * (6 - atk.Battle_RankDiff(dfs));
            // Worked case: runAwayRate 0.5, runawayLevOutput 0.2 with average level 20 gives 4,
            // rank difference 2 with runawayRankPlusRate 1 gives 2, runawayPlusLuck 0.5 times (6 -
            // 2) gives 2, block 3: 0.5 + 4 + 2 + 2 - 3 = 5.5.
            float finRunOffChance = FinalEnv.runAwayRate + FinalEnv.runawayLevOutput * atk.chAbi.GetStatus().averageLevel + ra_rankPlusVal + lucRate - enemyBlock;

            float runnableRate = 0f;
            // The flat 50 lands before the clamp, so the 5.5 above becomes 55.5, and a sum of 70
            // becomes 120 and is cut to 100.
            if (isRunAway)
            {
                runnableRate = 50f;
            }


            finRunOffChance = finRunOffChance + runnableRate;
            if (finRunOffChance > 100)
            {
                finRunOffChance = 100;
            }
            else if (finRunOffChance < 0)
            {
                finRunOffChance = 0;
            }

            float val = Util.RoundDecimal(finRunOffChance, 2);
            return val;
        }

        // Thrown only when atk or dfs is null.
        throw new UnityException();
    }

    /// <summary>
    /// This unit's final runaway rate alone, without the level, rank, luck or block terms
    /// GetBattleChanceInfo adds; it is already clamped to 0..100 by FinalEnvironment and rounded
    /// again to two decimals here.
    /// </summary>
    public float RunawayRate
    {
        get
        {
            float rate = FinalEnv.runAwayRate;
            return Util.RoundDecimal(rate, 2);
        }
    }

    /// <summary>
    /// This unit's escape rate minus the given unit's escape block rate. Both are floored at 0 with
    /// no upper cap, and the difference is neither clamped nor rounded, so 12 against 20 gives -8.
    /// tu must be non-null.
    /// </summary>
    public float GetRunawayRateDiff(TWUnitInstance tu)
    {
        float rate = FinalEnv.escapeRate - tu.Ability.FinalEnv.escapeBlockRate;
        return rate;
    }

    /// <summary>
    /// Final escape rate as FinalEnvironment gives it: floored at 0, rounded to two decimals, no
    /// upper cap.
    /// </summary>
    public float EscapeChance
    {
        get
        {
            return FinalEnv.escapeRate;
        }
    }



    /// <summary>
    /// <para>单位 素质能力值【基础能力值】</para>
    /// </summary>
    public partial class Base
    {
        /// <summary>
        /// Set by the outer SetTWUnitInstance; every stat getter below reads it.
        /// </summary>
        TWUnitInstance myUnit;

        public void SetTWUnitInstance(TWUnitInstance mU)
        {
            myUnit = mU;
        }

        /// <summary>
        /// Feeds the shared formula from the unit's current values, read through GetValue. Of these
        /// only level, data, fData, unstand and whether the unit is an enemy change the result.
        /// </summary>
        int getPowerGameValue(int data, float fData)
        {
            int tmp0 = myUnit.unStand.GetValue();
            int tmp1 = myUnit.unWeapons.GetValue();
            int tmp2 = myUnit.curHP.GetValue();
            int tmp3 = myUnit.level;
            int dt0 = data;
            float dt1 = fData;
            float tmp4 = myUnit.unUnstand.GetValue();
            bool tag;
            // Any purpose type other than PURPOSE_TYPE_ENEMY counts as the player's side and gains
            // the unstand term.
            if (myUnit.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TYPE_ENEMY)
            {
                tag = true;
            }
            else
            {
                tag = false;
            }
            return getPowerGameValue(tmp0, tmp1, tmp2, tmp3, dt0, dt1, tmp4, tag);
        }

        /// <summary>
        /// Same as above but from the unit's Raw fields, which back the Ex stats; the two sides
        /// give the same stat only when the Raw level inputs match the GetValue readings.
        /// </summary>
        int getPowerGameValueRaw(int data, float fData)
        {
            int tmp0 = myUnit.unStandRaw;
            int tmp1 = myUnit.unWeaponsRaw;
            int tmp2 = myUnit.curHPRaw;
            int tmp3 = myUnit.level;
            int dt0 = data;
            float dt1 = fData;
            float tmp4 = myUnit.unUnstandRaw;
            bool tag;
            if (myUnit.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TYPE_ENEMY)
            {
                tag = true;
            }
            else
            {
                tag = false;
            }
            return getPowerGameValue(tmp0, tmp1, tmp2, tmp3, dt0, dt1, tmp4, tag);
        }

        /// <summary>
        /// Float twin of getPowerGameValue on the same inputs, left unfloored so fractional growth
        /// is kept.
        /// </summary>
        float getPowerClassValue(float data, float fData)
        {
            int tmp0 = myUnit.unStand.GetValue();
            int tmp1 = myUnit.unWeapons.GetValue();
            int tmp2 = myUnit.curHP.GetValue();
            int tmp3 = myUnit.level;
            float dt0 = data;
            float dt1 = fData;
            float tmp4 = myUnit.unUnstand.GetValue();
            bool tag;
            if (myUnit.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TYPE_ENEMY)
            {
                tag = true;
            }
            else
            {
                tag = false;
            }
            return getPowerClassValue(tmp0, tmp1, tmp2, tmp3, dt0, dt1, tmp4, tag);
        }

        /// <summary>
        /// Float result from the Raw fields, matching getPowerGameValueRaw without the floor.
        /// </summary>
        float getPowerClassValueRaw(float data, float fData)
        {
            int tmp0 = myUnit.unStandRaw;
            int tmp1 = myUnit.unWeaponsRaw;
            int tmp2 = myUnit.curHPRaw;
            int tmp3 = myUnit.level;
            float dt0 = data;
            float dt1 = fData;
            float tmp4 = myUnit.unUnstandRaw;
            bool tag;
            if (myUnit.purposeType == GarsaTo.Unit.PurposeType.PURPOSE_TYPE_ENEMY)
            {
                tag = true;
            }
            else
            {
                tag = false;
            }
            return getPowerClassValue(tmp0, tmp1, tmp2, tmp3, dt0, dt1, tmp4, tag);
        }

        /// <summary>
        /// Every rate getter below passes through this two-decimal rounding.
        /// </summary>
        float getRoundValue(float value)
        {
            return Util.RoundDecimal(value, 2);
        }


        /// <summary>
        /// A stat at the unit's level: data at level 1, fData more for each level above and, for
        /// a player's unit, fData more for each powerup level (unstand), as TWUnitInstance.parameter
        /// counts it. stand, weapons and hp are taken along for the overload's callers; they add
        /// nothing here.
        /// </summary>
        int getPowerGameValue(int stand, int weapons, int hp, int lv, int data, float fData, float unstand, bool isEnemy)
        {
            return Mathf.FloorToInt(getPowerClassValue(stand, weapons, hp, lv, data, fData, unstand, isEnemy));
        }

        float getPowerClassValue(int stand, int weapons, int hp, int lv, float data, float fData, float unstand, bool isEnemy)
        {
            // Level growth counts from level 1, and Mathf.Max keeps it at 0 for level 0 or 1.
            // Example: data 100, fData 3, level 10 gives 127; a non-enemy with unstand 2 adds 6
            // for 133. The int overload floors, so fData 2.5 at level 4 gives 107.5 and then 107.
            float value = data + fData * Mathf.Max(0, lv - 1);
            // Enemies skip this term, so an enemy and a player's unit of the same level differ by
            // fData times unstand.
            if (!isEnemy)
            {
                value += fData * unstand;
            }
            return value;
        }

        /// <summary>
        /// Attack power from the game data's attack and its growth.
        /// </summary>
        public int pAtk
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValue(data.attack, data.attack_growth);
            }
        }

        /// <summary>
        /// pAtk taken from the Raw mirrors.
        /// </summary>
        public int pAtkEx
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValueRaw(data.attack, data.attack_growth);
            }
        }

        /// <summary>
        /// Defense from the game data's defense and its growth, by the same formula as pAtk.
        /// </summary>
        public int pDef
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValue(data.defense, data.defense_growth);
            }
        }

        /// <summary>
        /// pDef taken from the Raw mirrors.
        /// </summary>
        public int pDefEx
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValueRaw(data.defense, data.defense_growth);
            }
        }

        /// <summary>
        /// The game data holds one defense; magic defense grows from it as defense does.
        /// </summary>
        public int pMDef
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValue(data.defense, data.defense_growth);
            }
        }

        /// <summary>
        /// Rank comes from the game data's speed, which has no growth.
        /// </summary>
        public int pRank
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                // With fData 0 neither level nor unstand adds anything, so the result is the game
                // data's speed at every level and for either side.
                return getPowerGameValue(data.speed, 0f);
            }
        }

        public int pRankEx
        {
            get
            {
                GarsaTo.Unit data = myUnit.rsc_master;
                return getPowerGameValueRaw(data.speed, 0f);
            }
        }

        /// <summary>
        /// The rates below are 0 at this layer; patterns in MiddleEnvironment and slot data in
        /// FinalEnvironment give them.
        /// </summary>
        public float runawayBlockBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float escapeBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float criticalResistBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float avoidBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float avoidStatusBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        /// <summary>
        /// Every unit starts from RUNAWAY_ORIGIN_RATE; patterns and slot data add to it.
        /// </summary>
        public float runawayBaseRate
        {
            get
            {
                return this.getRoundValue(RUNAWAY_ORIGIN_RATE);
            }
        }

        public float escapeBlockBaseRate
        {
            get
            {
                // Unlike the zero rates, this one and the critical, up speed and low speed rates
                // below start from the unit's piUnStatus values, rounded to two decimals.
                return this.getRoundValue(myUnit.piUnStatus.EscapeBlock.Value);
            }
        }

        public float criticalDamageBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float criticalBaseRate
        {
            get
            {
                return this.getRoundValue(myUnit.piUnStatus.Critical.Value);
            }
        }

        public float avoidHpBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float moveViolentBaseRate
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float jumpMinusBase
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float fireRes
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float waterRes
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float earthRes
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float windRes
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float fireAtk
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float waterAtk
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float earthAtk
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float windAtk
        {
            get
            {
                return this.getRoundValue(0f);
            }
        }

        public float upSpeedBaseRate
        {
            get
            {
                return this.getRoundValue(myUnit.piUnStatus.UpSpeed.Value);
            }
        }

        public float lowSpeedBaseRate
        {
            get
            {
                return this.getRoundValue(myUnit.piUnStatus.LowSpeed.Value);
            }
        }
    }

    /// <summary>
    /// <para>单位 素质中级值 【介质能力值】</para>
    /// </summary>
    public class MiddleEnvironment
    {
        TWUnitInstance myUnit;

        public void SetTWUnitInstance(TWUnitInstance mU)
        {
            myUnit = mU;
        }

        int getGameValue(int value, float opCommon, float addOther, float itemTmp, float bonus, float hTmp = 0f)
        {
            // Integer stat formula. opCommon is a percent of value, addOther and itemTmp are flat,
            // bonus and hTmp are fractions of value. Each share is floored on its own, then the
            // total is floored. Example: value 200, opCommon 15 gives 30, flat 20 and 10, bonus
            // 0.1 gives 20, hTmp 0.05 gives 10: 200 + 30 + 20 + 10 + 20 + 10 = 290. A negative
            // share floors away from zero, so -7.5 counts as -8.
            return Mathf.FloorToInt(value + Mathf.FloorToInt(value * (opCommon / 100)) + addOther + itemTmp + Mathf.FloorToInt(value * bonus) + Mathf.FloorToInt(value * hTmp));
        }

        float getGameValue(float value, float opCommon, float addOther, float itemTmp, int iroha = 2)
        {
            // Rate formula: a plain sum of base, pattern and both option values, rounded to iroha
            // decimals; nothing is clamped here, that is left to FinalEnvironment.
            return Util.RoundDecimal(value + opCommon + addOther + itemTmp, iroha);
        }

        public int atk
        {
            get
            {
                // Flat attack option plus the rate option as a percent of the base attack,
                // floored, plus the unit's battle rank bonus. The Straight value reads the same
                // two options through GetOptionValueStraight and leaves the rank bonus out, so
                // that bonus enters once. Example: base 200 with a rate option of 5 adds floor(10)
                // = 10 on top of the flat option.
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pAtk * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER_RATE) / 100) + myUnit.GetBattleRankBonus();
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pAtk * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER_RATE) / 100);

                float bonus = 0.0f;
                // The 10% home bonus applies only in battle state, inside a battle-category
                // dungeon, and only to units of the home team. By the && order,
                // Battle.Instance.CurrentDungeon is read only once the game is in battle.
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                }

                // Pattern and SP attack values are summed and used together as one percent of the
                // base attack; each pattern call passes the unit itself and null for the other
                // arguments.
                float SeedModifier = PatternSys.GetPatternAttackPower(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_AttackPower(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                // GetPowerBonusRate goes in as hTmp, a fraction of the base attack like the home
                // bonus.
                return getGameValue(myUnit.Ability.BaseEnv.pAtk, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, myUnit.GetPowerBonusRate());
            }

        }

        /// <summary>
        /// Same as atk but built on pAtkEx, the base attack from the unit's Raw fields; options,
        /// rank bonus, home bonus and patterns are read exactly as for atk.
        /// </summary>
        public int atkEx
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pAtkEx * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER_RATE) / 100) + myUnit.GetBattleRankBonus();
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pAtkEx * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_POWER_RATE) / 100);

                float bonus = 0.0f;
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                }

                float SeedModifier = PatternSys.GetPatternAttackPower(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_AttackPower(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);


            return getGameValue(myUnit.Ability.BaseEnv.pAtkEx, SeedModifier, atkOptionVal,atkOptionVal_Straight, bonus, myUnit.GetPowerBonusRate());
            }
        }

        public int def
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pDef * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER_RATE) / 100);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pDef * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER_RATE) / 100);

                float bonus = 0.0f;
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                    // Defense gets a second 10% when the unit's squad slot belongs to a FLAG
                    // squad, so a home unit in a FLAG squad has bonus 0.2; on base 150 that adds
                    // floor(30) = 30. A unit with no squad slot gets only the home bonus.
                    BattleSquadSlot mySl = Battle.GetSquadSlot(myUnit.id);
                    if(mySl != null && mySl.GetMyBattleSquad().teamType == BattleSquad.TYPE.FLAG)
                    {
                        bonus += 0.1f;
                    }
                }

                // Defense takes its percent from the B pattern and SP B modifiers.
                float SeedModifier = PatternSys.GetPatternB_Defence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_B_Defence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                return getGameValue(myUnit.Ability.BaseEnv.pDef, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, myUnit.GetPowerBonusRate());
            }
        }

        /// <summary>
        /// Mirrors def on pDefEx, with both the home and the FLAG bonus.
        /// </summary>
        public int defEx
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pDefEx * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER_RATE) / 100);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pDefEx * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.DEFENSE_POWER_RATE) / 100);

                float bonus = 0.0f;
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                    BattleSquadSlot mySl = Battle.GetSquadSlot(myUnit.id);
                    if (mySl != null && mySl.GetMyBattleSquad().teamType == BattleSquad.TYPE.FLAG)
                    {
                        bonus += 0.1f;
                    }
                }

                float SeedModifier = PatternSys.GetPatternB_Defence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_B_Defence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                return getGameValue(myUnit.Ability.BaseEnv.pDefEx, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, myUnit.GetPowerBonusRate());
            }
        }

        public int mdef
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.MAGIC_DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pMDef * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.MAGIC_DEFENSE_POWER_RATE) / 100);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.MAGIC_DEFENSE_POWER) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pMDef * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.MAGIC_DEFENSE_POWER_RATE) / 100);

                // Magic defense gets no home or FLAG bonus and passes 0 for hTmp, so only base,
                // patterns and options set it.
                float bonus = 0.0f;

                float SeedModifier = PatternSys.GetPatternC_MDefence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_C_MDefence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                return getGameValue(myUnit.Ability.BaseEnv.pMDef, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, 0f);
            }
        }

        public int rank
        {
            get
            {
                // Rank uses the ATTACK_RANK options, the D pattern modifiers, the home bonus and
                // GetRankBonusRate as hTmp, with no battle rank bonus in the flat part.
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pRank * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK_RATE) / 100);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pRank * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK_RATE) / 100);

                float bonus = 0.0f;
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                }

                float SeedModifier = PatternSys.GetPatternD_Rank(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_D_Rank(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                return getGameValue(myUnit.Ability.BaseEnv.pRank, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, myUnit.GetRankBonusRate());
            }
        }

        public int rankEx
        {
            get
            {
                // Same as rank, built on pRankEx.
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pRankEx * myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK_RATE) / 100);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK) + Mathf.FloorToInt(myUnit.Ability.BaseEnv.pRankEx * myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTACK_RANK_RATE) / 100);

                float bonus = 0.0f;
                if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Battle.Instance.CurrentDungeon.category == GarsaTo.Dungeon.DUNGEON_CATEGORY.DUNGEON_TYPE_BATTLE)
                {
                    if (Battle.Instance.HomeTeamType == myUnit.piUnStatus.TeamType)
                    {
                        bonus = 0.1f;
                    }
                }

                float SeedModifier = PatternSys.GetPatternD_Rank(PatternSys.CALL_TYPE.UNIT, myUnit, null, null) + PatternSys.GetSP_D_Rank(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);

                return getGameValue(myUnit.Ability.BaseEnv.pRankEx, SeedModifier, atkOptionVal, atkOptionVal_Straight, bonus, myUnit.GetRankBonusRate());
            }
        }

        public float runawayPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.RUNAWAY_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.RUNAWAY_PER);
                float SeedModifier = PatternSys.GetPatternRunaway(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Runaway percent: 0.5 from the base plus pattern and both option values. Example:
                // 0.5 + 2 + 1 + 0 = 3.5; with no modifiers it stays 0.5.
                return getGameValue(myUnit.Ability.BaseEnv.runawayBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float runawayRankPlus
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternRunawayRankPlus(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Pattern-only rates like this start from 0 and read no equipment option, so the
                // result is the pattern value rounded to two decimals.
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float runawayLuck
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternRunawayLuck(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float runawayLevel
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternRunawayLevel(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float runawayBlockPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.RUNAWAY_BLOCK_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.RUNAWAY_BLOCK_PER);
                float SeedModifier = PatternSys.GetPatternRunawayBlock(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Runaway block, escape and escape block add the unit's two option values to the
                // base and pattern; escape block starts from the status value in Base.
                return getGameValue(myUnit.Ability.BaseEnv.runawayBlockBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float escapePer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ESCAPE_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ESCAPE_PER);
                float SeedModifier = PatternSys.GetPatternEscape(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.escapeBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float escapeBlockPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ESCAPE_BLOCK_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ESCAPE_BLOCK_PER);
                float SeedModifier = PatternSys.GetPatternEscapeBlock(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.escapeBlockBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float upSpeedPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.UP_SPEED_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.UP_SPEED_PER);
                // Speed rates have no pattern source: the status value from Base plus both option
                // values.
                float SeedModifier = 0f;
                return getGameValue(myUnit.Ability.BaseEnv.upSpeedBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float lowSpeedPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.LOW_SPEED_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.LOW_SPEED_PER);
                float SeedModifier = 0f;
                return getGameValue(myUnit.Ability.BaseEnv.lowSpeedBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float criticaldamageper
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternCriticalDamage(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.criticalDamageBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float criticalper
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.ATTCK_CRITICAL_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.ATTCK_CRITICAL_PER);
                float SeedModifier = PatternSys.GetPatternCriticalPercent(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Critical percent: the status critical value plus pattern and option values;
                // FinalEnvironment.criticalRate floors it at 0 and GetBattleChanceInfo adds it to
                // the level and rank terms.
                return getGameValue(myUnit.Ability.BaseEnv.criticalBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float rankDiffPer
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternRankDiff(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float rankPlusLuck
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternRankPlusLuck(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float criticalResistPer
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.CRITICAL_RESIST_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.CRITICAL_RESIST_PER);
                float SeedModifier = PatternSys.GetPatternCriticalResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Critical resistance from a base of 0, pattern and options; the defender's final
                // version of it is what GetBattleChanceInfo subtracts, halved in a runaway.
                return getGameValue(myUnit.Ability.BaseEnv.criticalResistBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float avoidper
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.AVOID_PER);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.AVOID_PER);
                float SeedModifier = PatternSys.GetPatternAvoidPercent(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.avoidBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float avoidhpper
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternAvoidHPPercent(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.avoidHpBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float avoid_status_per
        {
            get
            {
                float atkOptionVal = myUnit.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.AVOID_ABNORMAL);
                float atkOptionVal_Straight = myUnit.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.AVOID_ABNORMAL);
                float SeedModifier = PatternSys.GetPatternAvoidStatusPercent(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.avoidStatusBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float throwvalue
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternThrowValue(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // Kept to four decimal places; the other rates here use two.
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 4);
            }
        }

        public float moveviolentper
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternMoveViolentPercent(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.moveViolentBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float jumpminus
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternJumpMinus(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.jumpMinusBase, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float slotAtkPer
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                // The slot pattern readers take a fifth argument, also null here.
                float SeedModifier = PatternSys.GetPatternSlotAttack(PatternSys.CALL_TYPE.UNIT, myUnit, null, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.moveViolentBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float slotMDefPer
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternSlotMDefence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float slotDefPer
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                // B defence and D rank patterns are read through their five-argument forms here, a
                // separate call from the four-argument ones def and rank use.
                float SeedModifier = PatternSys.GetPatternB_Defence(PatternSys.CALL_TYPE.UNIT, myUnit, null, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float slotRankPer
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternD_Rank(PatternSys.CALL_TYPE.UNIT, myUnit, null, null, null);
                return getGameValue(0f, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float sealresist
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternSealResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.moveViolentBaseRate, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float fireresist
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternFireResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                // The element resistance and attack rates start from Base values of 0 and add only
                // their pattern modifier.
                return getGameValue(myUnit.Ability.BaseEnv.fireRes, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float waterresist
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternWaterResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.waterRes, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float earthresist
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternEarthResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.earthRes, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float windresist
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternWindResist(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.windRes, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float fireatk
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternFireAtk(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.fireAtk, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float wateratk
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternWaterAtk(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.waterAtk, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float earthatk
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternEarthAtk(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.earthAtk, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }

        public float windatk
        {
            get
            {
                float atkOptionVal = 0f;
                float atkOptionVal_Straight = 0f;
                float SeedModifier = PatternSys.GetPatternWindAtk(PatternSys.CALL_TYPE.UNIT, myUnit, null, null);
                return getGameValue(myUnit.Ability.BaseEnv.windAtk, SeedModifier, atkOptionVal, atkOptionVal_Straight, 2);
            }
        }
    }


    /// <summary>
    /// <para>单位 素质终极值 【终结能力值】</para>
    /// </summary>
    public class FinalEnvironment
    {
        TWUnitInstance myUnit;

        public void SetTWUnitInstance(TWUnitInstance mU)
        {
            myUnit = mU;
        }

        int getGameValue(int value, float op01, float op02, float f1, float f2)
        {
            // Two compounding percent stages: op01 + op02 first, then f1 + f2 on the result.
            // Example: value 290 with 10 gives 290 + 29 = 319; with 20 more, 319 + floor(63.8) =
            // 382. Each stage's share is floored, so a share of -2.5 counts as -3.
            float baseVal = value + Mathf.FloorToInt(value * ((op01 + op02) / 100));
            // The (int) cast cannot drop a fraction here: value is an int and the first share is
            // floored, so baseVal is whole.
            return (int)baseVal + Mathf.FloorToInt(baseVal * ((f1 + f2) / 100));
        }
        float getChargeClassValueC(float value, float op01, float op02)
        {
            // Sum rounded to two decimals, then floored at 0: -3 gives 0 and 140 stays 140. D caps
            // this result at 100, E at 50 and F at 1.
            float baseVal = Util.RoundDecimal(value + op01 + op02, 2);
            float r = 0f;
            if (baseVal > 0)
            {
                r = baseVal;
            }
            else
            {
                r = 0f;
            }
            return r;
        }
        float getChargeClassValueD(float value, float op01, float op02)
        {
            float baseVal = getChargeClassValueC(value, op01, op02);
            if (baseVal > 100)
            {
                baseVal = 100;
            }
            return baseVal;
        }
        float getChargeClassValueE(float value, float op01, float op02)
        {
            float baseVal = getChargeClassValueC(value, op01, op02);
            if (baseVal > 50)
            {
                baseVal = 50;
            }
            return baseVal;
        }
        float getChargeClassValueF(float value, float op01, float op02)
        {
            float baseVal = getChargeClassValueC(value, op01, op02);
            if (baseVal > 1)
            {
                baseVal = 1;
            }
            return baseVal;
        }
        float getChargeClassValueG(float value, float op01, int iroha = 2)
        {
            // Adds op01 as hundredths to value, rounds to iroha decimals and clamps to -100..100,
            // so value 5 with op01 250 gives 7.5 and value 150 gives 100.
            float r = Util.RoundDecimal(value + (op01 / 100), iroha);
            if (r > 0)
            {
                if (r > 100)
                {
                    return 100;
                }
                return r;
            }
            if (r < -100)
            {
                return -100;
            }
            return r;
        }
        int getSumValue(float value, float op01, float op02, float f1, float f2)
        {
            // Flat sum floored once at the end, so fractions from different sources combine before
            // the floor: 0.5 + 0.5 counts as 1.
            return Mathf.FloorToInt(value + op01 + op02 + f1 + f2);
        }
        int getSignedRateValue(float value, float op01, float op02, float f1, float f2)
        {
            // A positive percent raises the value whatever its sign. Both stages take their share
            // from the original value, not the first result, so the two percents add rather than
            // compound: 100 with 10 and 20 gives 110 + 20 = 130, and -100 gives -90 + 20 = -70.
            if (value < 0)
            {
                // For a negative value the floored share is subtracted, and flooring a negative
                // share rounds it down, so the gain is slightly smaller: -105 at 10% has a share
                // of -11 and gives -94, not -94.5.
                float negVal = (int)value - Mathf.FloorToInt(value * ((op01 + op02) / 100));
                return (int)negVal - Mathf.FloorToInt(value * ((f1 + f2) / 100));
            }
            float baseVal = (int)value + Mathf.FloorToInt(value * ((op01 + op02) / 100));
            return (int)baseVal + Mathf.FloorToInt(value * ((f1 + f2) / 100));
        }


        public int openAtk
        {
            get
            {
                float atkOptionVal = 0, op02 = 0, f3 = 0, f4 = 0;
                // The slot's values are read only when the unit has a squad slot; without one each
                // addition is 0 and the middle attack passes through getGameValue unchanged.
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.openAtk;
                    op02 = bs.chBaSAb.openAtkPer;
                    f3 = bs.chAbi.openAtk;
                    f4 = bs.chAbi.openAtkPer;
                }
                // The argument order puts the openAtk values of the slot's chBaSAb and chAbi into
                // the first percent stage and both openAtkPer values into the second. Example:
                // middle attack 290, openAtk values summing to 10 and openAtkPer values to 20 give
                // 382, as worked at getGameValue.
                return getGameValue(myUnit.Ability.MidEnv.atk, atkOptionVal, f3, op02, f4);
            }
        }

        public int openDef
        {
            get
            {
                // Defense alone has Straight slot values and a two-step path: flat values are
                // added first, percents after, through helpers that handle a negative sum.
                float atkOptionVal = 0, atkOptionVal_Straight = 0, op02 = 0, op02_Str = 0, f3 = 0, f3_Str = 0, f4 = 0, f4_Str = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.openDef;
                    op02 = bs.chBaSAb.openDefPer;
                    atkOptionVal_Straight = bs.chBaSAb.openDefStraight;
                    op02_Str = bs.chBaSAb.openDefPerStraight;
                    f3 = bs.chAbi.openDef;
                    f4 = bs.chAbi.openDefPer;
                    f3_Str = bs.chAbi.openDefStraight;
                    f4_Str = bs.chAbi.openDefPerStraight;
                }
                // Middle defense plus the four flat slot values, floored once. Example: def 100
                // with flat values 5, 3, 2, 0 gives 110; large negative flat values can push it
                // below 0.
                int process01 = getSumValue(myUnit.Ability.MidEnv.def, atkOptionVal, f3, atkOptionVal_Straight, f3_Str);
                // Percents are applied by sign: 110 with openDefPer values summing to 10 and
                // Straight percents to 20 gives 110 + 11 + 22 = 143; -50 with the same gives -50 +
                // 5 + 10 = -35.
                return getSignedRateValue(process01, op02, f4, op02_Str, f4_Str);
            }
        }

        public int openMDf
        {
            get
            {
                float atkOptionVal = 0, op02 = 0, f3 = 0, f4 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.openMDf;
                    op02 = bs.chBaSAb.openMDfPer;
                    f3 = bs.chAbi.openMDf;
                    f4 = bs.chAbi.openMDfPer;
                }
                // Magic defense uses the compounding helper like attack.
                int process01 = getGameValue(myUnit.Ability.MidEnv.mdef, atkOptionVal, f3, op02, f4);
                // A result of 0 or below is raised to 1, so this getter returns at least 1.
                return (process01 > 0) ? process01 : 1;
            }
        }

        public int openRan
        {
            get
            {
                float atkOptionVal = 0, op02 = 0, f3 = 0, f4 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.openRan;
                    op02 = bs.chBaSAb.openRanPer;
                    f3 = bs.chAbi.openRan;
                    f4 = bs.chAbi.openRanPer;
                }
                // Final rank follows the openAtk path on the middle rank and has no lower limit.
                return getGameValue(myUnit.Ability.MidEnv.rank, atkOptionVal, f3, op02, f4);
            }
        }

        public float runAwayRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.runAwayRate;
                    op02 = bs.chAbi.runAwayRate;
                }
                // Middle runaway percent plus the two slot sources, rounded and clamped to 0..100
                // by getChargeClassValueD. Example: 3.5 + 1 + 0 = 4.5; a sum of -2 becomes 0. The
                // runaway rank, luck, level and block rates below use the same clamp.
                return getChargeClassValueD(myUnit.Ability.MidEnv.runawayPer, atkOptionVal, op02);
            }
        }

        public float runawayRankPlusRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.runawayRankPlusRate;
                    op02 = bs.chAbi.runawayRankPlusRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.runawayRankPlus, atkOptionVal, op02);
            }
        }

        public float runawayPlusLuck
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.runawayPlusLuck;
                    op02 = bs.chAbi.runawayPlusLuck;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.runawayLuck, atkOptionVal, op02);
            }
        }

        public float runawayLevOutput
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.runawayLevOutput;
                    op02 = bs.chAbi.runawayLevOutput;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.runawayLevel, atkOptionVal, op02);
            }
        }

        public float runawayBlockRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.runawayBlockRate;
                    op02 = bs.chAbi.runawayBlockRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.runawayBlockPer, atkOptionVal, op02);
            }
        }

        public float escapeRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.escapeRate;
                    op02 = bs.chAbi.escapeRate;
                }
                // Escape and escape block use the C helper: floored at 0 with no upper cap, so
                // GetRunawayRateDiff can see values above 100.
                return getChargeClassValueC(myUnit.Ability.MidEnv.escapePer, atkOptionVal, op02);
            }
        }

        public float escapeBlockRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.escapeBlockRate;
                    op02 = bs.chAbi.escapeBlockRate;
                }
                return getChargeClassValueC(myUnit.Ability.MidEnv.escapeBlockPer, atkOptionVal, op02);
            }
        }

        public float criticalDamageRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.criticalDamageRate;
                    op02 = bs.chAbi.criticalDamageRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.criticaldamageper, atkOptionVal, op02);
            }
        }

        public float criticalRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.criticalRate;
                    op02 = bs.chAbi.criticalRate;
                }
                // Critical rate also uses C, floored at 0 with no cap; GetBattleChanceInfo clamps
                // only its final sum.
                return getChargeClassValueC(myUnit.Ability.MidEnv.criticalper, atkOptionVal, op02);
            }
        }

        public float rankDiffRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.rankDiffRate;
                    op02 = bs.chAbi.rankDiffRate;
                }
                // rankDiffRate and rankPlusLuc are clamped to 0..100 before GetBattleChanceInfo
                // multiplies them by the rank difference terms, so a single term there can still
                // pass 100 before the final clamp, as 100 times 3 gives 300.
                return getChargeClassValueD(myUnit.Ability.MidEnv.rankDiffPer, atkOptionVal, op02);
            }
        }

        public float rankPlusLuc
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.rankPlusLuc;
                    op02 = bs.chAbi.rankPlusLuc;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.rankPlusLuck, atkOptionVal, op02);
            }
        }

        public float criticalResistRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.criticalResistRate;
                    op02 = bs.chAbi.criticalResistRate;
                }
                // Resistance uses C, so a defender's resistance can pass 100 and, subtracted in
                // GetBattleChanceInfo, drive the critical chance to 0.
                return getChargeClassValueC(myUnit.Ability.MidEnv.criticalResistPer, atkOptionVal, op02);
            }
        }

        public float avoidRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.avoidRate;
                    op02 = bs.chAbi.avoidRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.avoidper, atkOptionVal, op02);
            }
        }

        public float avoHp
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.avoHp;
                    op02 = bs.chAbi.avoHp;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.avoidhpper, atkOptionVal, op02);
            }
        }

        public float avoidStatusRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.avoidStatusRate;
                    op02 = bs.chAbi.avoidStatusRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.avoid_status_per, atkOptionVal, op02);
            }
        }

        public float moveViolentRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.moveViolentRate;
                    op02 = bs.chAbi.moveViolentRate;
                }
                // The E helper clamps this rate to 0..50, so 70 gives 50.
                return getChargeClassValueE(myUnit.Ability.MidEnv.moveviolentper, atkOptionVal, op02);
            }
        }

        public float jumpMinus
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.jumpMinus;
                    op02 = bs.chAbi.jumpMinus;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.jumpminus, atkOptionVal, op02);
            }
        }

        public float slotAtkRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.slotAtkRate;
                    op02 = bs.chAbi.slotAtkRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.slotAtkPer, atkOptionVal, op02);
            }
        }

        public float slotMDefRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.slotMDefRate;
                    op02 = bs.chAbi.slotMDefRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.slotMDefPer, atkOptionVal, op02);
            }
        }

        public float slotDefRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.slotDefRate;
                    op02 = bs.chAbi.slotDefRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.slotDefPer, atkOptionVal, op02);
            }
        }

        public float slotRankRate
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.slotRankRate;
                    op02 = bs.chAbi.slotRankRate;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.slotRankPer, atkOptionVal, op02);
            }
        }

        public float sResSealEx
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.sResSealEx;
                    op02 = bs.chAbi.sResSealEx;
                }
                // Seal and element resistances take the matching middle value plus the slot's two
                // sources and clamp to 0..100 with D; the Grass and Aqua names read the middle
                // earth and water values.
                return getChargeClassValueD(myUnit.Ability.MidEnv.sealresist, atkOptionVal, op02);
            }
        }

        public float sResFireEx
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.sResFireEx;
                    op02 = bs.chAbi.sResFireEx;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.fireresist, atkOptionVal, op02);
            }
        }

        public float sResAquaEx
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.sResAquaEx;
                    op02 = bs.chAbi.sResAquaEx;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.waterresist, atkOptionVal, op02);
            }
        }

        public float sResGrassEx
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.sResGrassEx;
                    op02 = bs.chAbi.sResGrassEx;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.earthresist, atkOptionVal, op02);
            }
        }

        public float sResWindEx
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.sResWindEx;
                    op02 = bs.chAbi.sResWindEx;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.windresist, atkOptionVal, op02);
            }
        }

        public float fireatk
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.fireatk;
                    op02 = bs.chAbi.fireatk;
                }
                // Fire, aqua and grass attack clamp to 0..100 with D, while windatk uses C and is
                // only floored at 0.
                return getChargeClassValueD(myUnit.Ability.MidEnv.fireatk, atkOptionVal, op02);
            }
        }

        public float aquaatk
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.aquaatk;
                    op02 = bs.chAbi.aquaatk;
                }
                return getChargeClassValueD(myUnit.Ability.MidEnv.wateratk, atkOptionVal, op02);
            }
        }

        public float windatk
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.windatk;
                    op02 = bs.chAbi.windatk;
                }
                return getChargeClassValueC(myUnit.Ability.MidEnv.windatk, atkOptionVal, op02);
            }
        }

        public float grassatk
        {
            get
            {
                float atkOptionVal = 0, op02 = 0;
                BattleSquadSlot bs = Battle.GetSquadSlot(myUnit.id);
                if (bs != null)
                {
                    atkOptionVal = bs.chBaSAb.grassatk;
                    op02 = bs.chAbi.grassatk;
                }
                // grassatk reads the middle earthatk.
                return getChargeClassValueD(myUnit.Ability.MidEnv.earthatk, atkOptionVal, op02);
            }
        }
    }

}
