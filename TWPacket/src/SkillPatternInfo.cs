/// <summary>
/// The active-skill patterns the battle and its AI look for in a skill (ActiveSkillSys.HasPattern).
/// </summary>
public class SkillPatternInfo
{
    public enum ACTIVE_SKILL_PATTERN
    {
        ACTIVE_HIT_SINGLE,
        ACTIVE_HIT_MULTI_3RD,
        ACTIVE_BUFF_SINGLE,
        ACTIVE_DEBUFF_SINGLE,
        AI_SELF_TARGET,
        SQUAD_SWEETS_MODERATION,
        SQUAD_SWEETS_NATURAL,
        SQUAD_SWEETS_SUPER,
        PP_COMBINATION_ATTACK,
        PP_COMBINATION_ATTACK_2,
        PP_STATUS_EFFECT,
        PP_STATUS_EFFECT_2,
        DANCE_STEP_0,
        DANCE_STEP_1,
        DANCE_STEP_2,
        BUFF_FOR_VALENTINE_1,
        BUFF_FOR_VALENTINE_2,
    }
}
