/// <summary>A skill the AI may use: which slot (caster) and which of its active skills (activeSkillIndex).</summary>
public class SkillAIInfo
{
    public BattleSquadSlot caster;
    public int activeSkillIndex = -1;

    public void SkillAiInfoSetElements(BattleSquadSlot slot, int skillIndex)
    {
        caster = slot;
        activeSkillIndex = skillIndex;
    }
}
