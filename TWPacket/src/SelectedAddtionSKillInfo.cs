/// <summary>An additional action of skillSlot: its active skill additionSkillIndex, or -1 for a normal attack.</summary>
public class SelectedAddtionSKillInfo : SelectedSkillInfo
{
    public int additionSkillIndex = -1;

    public void Clear()
    {
        skillSlot = null;
        additionSkillIndex = -1;
    }

    public void Select(BattleSquadSlot slot, int skillIndex)
    {
        skillSlot = slot;
        additionSkillIndex = skillIndex;
    }
}
