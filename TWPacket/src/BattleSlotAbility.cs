using System.Collections.Generic;

/// <summary>
/// Modifiers one battle slot adds on top of its unit's ability (UnitAbility.FinalEnvironment
/// reads them through BattleSquadSlot.chAbi and chBaSAb). Flat values and percentages under the
/// names of the FinalEnvironment figures they feed; all start at 0, which leaves a figure as the
/// unit's own.
/// </summary>
public class BattleSlotAbility
{
    /// <summary>Figures of the squad the slot stands in.</summary>
    public class Status
    {
        /// <summary>Mean level of the squad's living units; 0 when none lives.</summary>
        public float averageLevel;
    }

    BattleSquadSlot owner;

    public float aquaatk;
    public float avoHp;
    public float avoidRate;
    public float avoidStatusRate;
    public float criticalDamageRate;
    public float criticalRate;
    public float criticalResistRate;
    public float escapeBlockRate;
    public float escapeRate;
    public float fireatk;
    public float grassatk;
    public float jumpMinus;
    public float moveViolentRate;
    public float openAtk;
    public float openAtkPer;
    public float openDef;
    public float openDefPer;
    public float openDefPerStraight;
    public float openDefStraight;
    public float openMDf;
    public float openMDfPer;
    public float openRan;
    public float openRanPer;
    public float rankDiffRate;
    public float rankPlusLuc;
    public float runAwayRate;
    public float runawayBlockRate;
    public float runawayLevOutput;
    public float runawayPlusLuck;
    public float runawayRankPlusRate;
    public float sResAquaEx;
    public float sResFireEx;
    public float sResGrassEx;
    public float sResSealEx;
    public float sResWindEx;
    public float slotAtkRate;
    public float slotDefRate;
    public float slotMDefRate;
    public float slotRankRate;
    public float windatk;

    public BattleSlotAbility(BattleSquadSlot slot)
    {
        owner = slot;
    }

    public Status GetStatus()
    {
        Status status = new Status();
        BattleSquad squad = owner.GetMyBattleSquad();
        if (squad == null)
        {
            return status;
        }

        int count = 0;
        int levelSum = 0;
        foreach (BattleSquadSlot slot in squad.squadSlots)
        {
            if (slot == null || !slot.IsUnitDataPossible || slot.IsDead)
            {
                continue;
            }
            levelSum += slot.GetLv();
            count++;
        }
        if (count > 0)
        {
            status.averageLevel = (float)levelSum / count;
        }
        return status;
    }
}
