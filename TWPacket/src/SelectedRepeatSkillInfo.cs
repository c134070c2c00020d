/// <summary>A repeated attack of skillSlot on the same targets (repeatTargets); isRepeatSkill of the targets tells skill or normal.</summary>
public class SelectedRepeatSkillInfo : SelectedSkillInfo
{
    public BattleTargetSet repeatTargets = new BattleTargetSet();

    public void Clear()
    {
        skillSlot = null;
        repeatTargets.Reset();
    }

    public void Select(BattleSquadSlot slot, BattleTargetSet targets, bool option)
    {
        skillSlot = slot;
        repeatTargets.CopyFrom(targets);
        repeatTargets.isRepeatSkill = option;
    }
}
