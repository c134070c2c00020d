using System.Collections.Generic;

/// <summary>
/// Chooses the active skill a squad uses next when the AI plays it (the enemy, or the player on
/// auto). The squad lists its candidates by kind, and the first kind that has one wins.
/// </summary>
public static class SkillAI
{
    private static List<SkillAIInfo> s_infos = new List<SkillAIInfo>();
    private static int s_usedInfos = 0;
    private static List<SkillAIInfo> s_candidates = new List<SkillAIInfo>();

    /// <summary>A fresh entry from the shared store, valid until the next gdd.</summary>
    public static SkillAIInfo SkillAiInfo_Get()
    {
        if (s_usedInfos == s_infos.Count)
        {
            s_infos.Add(new SkillAIInfo());
        }
        SkillAIInfo info = s_infos[s_usedInfos++];
        info.SkillAiInfoSetElements(null, -1);
        return info;
    }

    /// <summary>A skill is worth using when some, and at most all, of its targets need it.</summary>
    public static bool _CheckAiInfoSetRange(int count, int targetNumber)
    {
        return count > 0 && count <= targetNumber;
    }

    /// <summary>
    /// The skill mySquad uses next against enemySquad, or null. Healing a hurt ally comes first,
    /// then guarding, attacking, stacking and charging; on the first turn the buffs of the whole
    /// squad are tried before the others.
    /// </summary>
    public static SkillAIInfo gdd(BattleSquad mySquad, BattleSquad enemySquad, bool firstTurn)
    {
        s_usedInfos = 0;
        s_candidates.Clear();

        if (firstTurn)
        {
            mySquad.MyselfAiActiveSkillDelivery_further(ref s_candidates, true);
            if (s_candidates.Count > 0)
            {
                return s_candidates[0];
            }
        }

        mySquad.MyselfAiActiveSkillDelivery_further_1body_recovery(ref s_candidates, true);
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery_further_1body_defense(ref s_candidates, true);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery_further_1body_attack(ref s_candidates, true);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery_further_1body_stack(ref s_candidates, true);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery_further_1body_ct(ref s_candidates, true, false);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery_further_cooltime_count_get(ref s_candidates, true);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.MyselfAiActiveSkillDelivery(ref s_candidates, true);
        }
        if (s_candidates.Count == 0)
        {
            mySquad.SquadSpAccumulatorAdvance(ref s_candidates);
        }

        for (int i = 0; i < s_candidates.Count; ++i)
        {
            SkillAIInfo info = s_candidates[i];
            if (info.caster != null && info.caster.IsSquadSelfAlive && !info.caster.GetSkillAlive(info.activeSkillIndex).IsCharging)
            {
                return info;
            }
        }
        return null;
    }
}
