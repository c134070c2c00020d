using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// Static helpers over the active skills of the game data (Game.wtRSC): look-up, the skill's
/// pattern and effect, its icon, and the steps a battle log takes when a skill is pushed.
/// A skill's pattern is its pattern id (ActiveSkill.__n4bf5122f344554c53bde2ebb).
/// </summary>
public static class ActiveSkillSys
{
    /// <summary>The first table of type T in the loaded game data, or null before it is loaded.</summary>
    public static T GetProtocol<T>() where T : MetaInfo
    {
        if (Game.Instance == null || Game.Instance.wtRSC == null || Game.Instance.wtRSC.Protocols == null)
        {
            return null;
        }
        foreach (MetaInfo info in Game.Instance.wtRSC.Protocols)
        {
            T table = info as T;
            if (table != null)
            {
                return table;
            }
        }
        return null;
    }

    public static ActiveSkill GetData(int skillId)
    {
        ActiveSkillProtocol table = GetProtocol<ActiveSkillProtocol>();
        ActiveSkill skill = null;
        if (table != null && table.Skills != null)
        {
            table.Skills.TryGetValue(skillId, out skill);
        }
        return skill;
    }

    /// <summary>The effect entry of the skill (same id as the skill), or null.</summary>
    public static SkillEffect GetSkillEffect(ActiveSkill skill)
    {
        if (skill == null)
        {
            return null;
        }
        SkillEffectProtocol table = GetProtocol<SkillEffectProtocol>();
        SkillEffect effect = null;
        if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
        {
            table.__n4bf5122f344554c53bde2ebb.TryGetValue(skill.skillId, out effect);
        }
        return effect;
    }

    public static bool HasPattern(ActiveSkill skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern)
    {
        return skill != null && skill.__n4bf5122f344554c53bde2ebb == (int)pattern;
    }

    /// <summary>The pattern info of the skill when it has the pattern, else null.</summary>
    public static ActiveSkillPatternInfo GetPatternInfo(ActiveSkill skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern)
    {
        if (!HasPattern(skill, pattern))
        {
            return null;
        }
        return GetPatternInfo(skill);
    }

    /// <summary>
    /// The skill's pattern info, made from the skill's data: its pattern type, its
    /// active_skill_pattern_info_Index, its pattern id and its targeting scope. Null for no skill.
    /// </summary>
    public static ActiveSkillPatternInfo GetPatternInfo(ActiveSkill skill)
    {
        if (skill == null)
        {
            return null;
        }
        ActiveSkillPatternInfo info = new ActiveSkillPatternInfo();
        info.__ne52d9c508c502347344d8c07 = skill.__n4bf5122f344554c53bde2ebb;
        info.__ne77b9a9ae9e30b0dbdb6f510 = skill.active_skill_pattern_info_Index;
        info.__n4bf5122f344554c53bde2ebb = skill.__NEW_PATTERN_ID;
        info.n_Targeting = skill.scopeId;
        return info;
    }

    public static bool IsPatternSkill(ActiveSkill skill)
    {
        return skill != null && skill.__n4bf5122f344554c53bde2ebb != 0;
    }

    /// <summary>An awakened skill with a link pattern ties two units' effects together.</summary>
    public static bool IsLinkPattern(Pattern.PATTERN pattern)
    {
        switch (pattern)
        {
            case Pattern.PATTERN.BIND:
            case Pattern.PATTERN.ASTOLT_BIND:
                return true;
        }
        return false;
    }

    private static bool IsSkillPattern(ActiveSkill skill, Pattern.PATTERN pattern)
    {
        return skill != null && skill.__n4bf5122f344554c53bde2ebb == (int)pattern;
    }

    public static bool IsActAttackUpSquad(ActiveSkill skill)
    {
        return IsSkillPattern(skill, Pattern.PATTERN.ATTACK_UP) || IsSkillPattern(skill, Pattern.PATTERN.ATTACK_POWER);
    }

    public static bool IsActDefenseUpSquad(ActiveSkill skill)
    {
        return IsSkillPattern(skill, Pattern.PATTERN.DEFENSE_UP) || IsSkillPattern(skill, Pattern.PATTERN.SHIELD);
    }

    public static bool IsActCoolTimeDownSquad(ActiveSkill skill)
    {
        return IsSkillPattern(skill, Pattern.PATTERN.SKILL_UP) || IsSkillPattern(skill, Pattern.PATTERN.SPEED_UP);
    }

    public static bool IsActStackUpSquad(ActiveSkill skill)
    {
        return IsSkillPattern(skill, Pattern.PATTERN.SUSTAIN) || IsSkillPattern(skill, Pattern.PATTERN.SUSTAIN_EX);
    }

    public static bool IsActRecoverySquad(ActiveSkill skill)
    {
        if (skill == null)
        {
            return false;
        }
        switch ((Pattern.PATTERN)skill.__n4bf5122f344554c53bde2ebb)
        {
            case Pattern.PATTERN.XFIELD_HP_CHANGE:
            case Pattern.PATTERN.XFIELD_RELIVE_ALL:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_707200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_2_707210:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_708200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_709400:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_710200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_710201:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_710202:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_711200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_713200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_715200:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_715201:
            case Pattern.PATTERN.BUFF_SKL_HEAL_U_719300:
            case Pattern.PATTERN.BUFF_HEAL_INDIVIDUAL_U_716300:
            case Pattern.PATTERN.BUFF_HEAL_INDIVIDUAL_U_2_716301:
            case Pattern.PATTERN.BUFF_HEAL_INDIVIDUAL_U_3_716302:
            case Pattern.PATTERN.BUFF_HEAL_INDIVIDUAL_COUNT_U_716303:
                return true;
        }
        return false;
    }

    public static GameObject CreateIcon(int key, float width, float height, int layer, Camera cam, bool hide = false)
    {
        GameObject icon = new GameObject("SkillIcon_" + key);
        icon.layer = layer;
        if (!TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.TPO_COMMON_ICON, icon.transform, key.ToString(), width, height, cam, hide))
        {
            UnityEngine.Object.Destroy(icon);
            return null;
        }
        return icon;
    }

    public static GameObject CreateSkillIcon(ActiveSkill skill, float width, float height, int layer, Camera cam, bool hide = false)
    {
        if (skill == null)
        {
            return null;
        }
        return CreateIcon(skill.skillId, width, height, layer, cam, hide);
    }

    public static GameObject CreateSkillIcon(int skillId, float width, float height, int layer, Camera cam, bool hide = false)
    {
        return CreateSkillIcon(GetData(skillId), width, height, layer, cam, hide);
    }

    /// <summary>Targets a pushed skill: the log's attack target set is filled from the skill's pattern.</summary>
    public static void ExpandMergePushSkill(ActiveSkill skill, BattleSquadSlot skillBy, ref BattleLog log)
    {
        if (skill == null || skillBy == null)
        {
            return;
        }
        ActiveSkillPatternInfo pattern = new ActiveSkillPatternInfo();
        pattern.__ne52d9c508c502347344d8c07 = skill.__n4bf5122f344554c53bde2ebb;
        pattern.n_Targeting = skill.scopeId;
        TargetingPattern.AttackTargeting(skillBy, ref log.atk_targetset, skill, pattern);
    }

    /// <summary>A reflex answers the unit that attacked before: it becomes the only target.</summary>
    public static void ExpandMergePushSkill(BattleSquadSlot beforeAtker, ref BattleLog log)
    {
        if (beforeAtker == null)
        {
            return;
        }
        TargetingPattern.Aggro(beforeAtker, ref log.atk_targetset);
    }

    /// <summary>The slot a class-changed unit reflects to: the slot it is linked with.</summary>
    public static BattleSquadSlot GetReflexSlot(BattleSquadSlot slot)
    {
        if (slot == null || !slot.is_linked)
        {
            return null;
        }
        return slot.linked_slot;
    }

    /// <summary>True when the damage leaves the slot at 0 HP or less.</summary>
    public static bool hpZero(int damage, BattleSquadSlot slot)
    {
        return slot.battleHealthPoint - damage <= 0;
    }

    /// <summary>Applies a continuous-buff amount to the slot's HP at once (no display).</summary>
    public static void hp_change(int damage, BattleSquadSlot slot)
    {
        slot.ApplyHPdamage(damage, false, true);
    }

    /// <summary>An awakened active skill can fire when it is a pattern skill.</summary>
    public static bool CanFireAwakened(ActiveSkill skill)
    {
        return IsPatternSkill(skill);
    }

    /// <summary>The awakened skill's owner becomes the log's attacker; its targets start empty.</summary>
    public static void SetAwakenedAttacker(BattleSquadSlot attacker, ref BattleLog log)
    {
        log.SetAttacker(attacker, (ActiveSkill)null);
    }

    /// <summary>An awakened attack skill on one target.</summary>
    public static void TargetAwakenedAttack(ActiveSkill skill, BattleSquadSlot target, ref BattleLog log)
    {
        log.PushSkill = skill;
        TargetingPattern.Aggro(target, ref log.atk_targetset);
    }

    public static void TargetAwakenedAttack(ActiveSkill skill, BattleSquadSlot target, ref BattleLog log, int pattern)
    {
        TargetAwakenedAttack(skill, target, ref log);
        log.AllPatternTargets = pattern;
    }

    /// <summary>An awakened buff skill on one ally.</summary>
    public static void foe(ActiveSkill skill, BattleSquadSlot target, ref BattleLog log)
    {
        log.PushSkill = skill;
        TargetingPattern.DefenceTargeting(target, ref log.atk_targetset);
    }
}
