using System;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// Static helpers over the awakened skills of the game data (Game.wtRSC), and the battle events
/// that let a unit's awakened skills answer a kill or a death.
/// </summary>
public static class AwakenedSkillSys
{
    /// <summary>When an awakened skill answers: its AwakenedSkill.target holds one of these.</summary>
    public enum ApplyTiming
    {
        ATTACK_KILL = 1,
        GAIN_KILL = 2,
        DIED = 3,
    }

    public static AwakenedSkill GetData(int rscId)
    {
        AwakenedSkillProtocol table = ActiveSkillSys.GetProtocol<AwakenedSkillProtocol>();
        AwakenedSkill skill = null;
        if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
        {
            table.__n4bf5122f344554c53bde2ebb.TryGetValue(rscId, out skill);
        }
        return skill;
    }

    /// <summary>
    /// A kill gives the attacker's awakened skills their turn (ATTACK_KILL, GAIN_KILL), a death the
    /// fallen unit's (DIED). Each of that unit's battle awakened skills whose timing matches queues
    /// its active effect (effectId) on the other unit, with the skill's value.
    /// </summary>
    public static void DispatchAwakenedSkillEvent(ApplyTiming timing, BattleSquadSlot attacker, BattleSquadSlot damaged)
    {
        BattleSquadSlot owner = (timing == ApplyTiming.DIED) ? damaged : attacker;
        BattleSquadSlot other = (timing == ApplyTiming.DIED) ? attacker : damaged;
        if (owner == null || owner.unitInstance == null || Battle.Instance == null || Battle.Instance.atb == null)
        {
            return;
        }

        foreach (AwakenedSkillInstance instance in owner.unitInstance.designatedSkillList)
        {
            AwakenedSkill skill = instance.qly;
            if (skill == null || skill.target != (int)timing)
            {
                continue;
            }
            ActiveSkill effect = ActiveSkillSys.GetData(skill.effectId);
            if (effect == null)
            {
                continue;
            }
            Battle.Instance.atb.bjd(owner, other, effect, (int)skill.value);
        }
    }
}
