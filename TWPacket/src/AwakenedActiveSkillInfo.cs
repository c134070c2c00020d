/// <summary>
/// An awakened skill that fires in battle: its owner uses the active effect awakenSkill on the
/// slot skillSlot.
/// </summary>
public class AwakenedActiveSkillInfo : SelectedSkillInfo
{
    public BattleSquadSlot owner;
    public GarsaTo.ActiveSkill awakenSkill;

    public void Clear()
    {
        skillSlot = null;
        owner = null;
        awakenSkill = null;
    }

    public void Select(BattleSquadSlot slot, BattleSquadSlot target, GarsaTo.ActiveSkill skill, int value)
    {
        owner = slot;
        skillSlot = target;
        awakenSkill = skill;
    }
}
