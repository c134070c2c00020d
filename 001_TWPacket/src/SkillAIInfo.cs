/// <summary>A skill the AI may use: which slot (qmc) and which of its active skills (qmd).</summary>
public class SkillAIInfo
{
    public BattleSquadSlot qmc;
    public int qmd = -1;

    public void SkillAiInfoSetElements(BattleSquadSlot slot, int skillIndex)
    {
        qmc = slot;
        qmd = skillIndex;
    }
}
