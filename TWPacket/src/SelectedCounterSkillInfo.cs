/// <summary>A counter attack of skillSlot on the unit that hit it (counterTarget).</summary>
public class SelectedCounterSkillInfo : SelectedSkillInfo
{
    public BattleSquadSlot counterTarget;

    public void Clear()
    {
        skillSlot = null;
        counterTarget = null;
    }

    public void Select(BattleSquadSlot slot, BattleSquadSlot target)
    {
        skillSlot = slot;
        counterTarget = target;
    }
}
