/// <summary>A repeated attack of ptx on the same targets (puc); isRepeatSkill of the targets tells skill or normal.</summary>
public class SelectedRepeatSkillInfo : SelectedSkillInfo
{
    public BattleTargetSet puc = new BattleTargetSet();

    public void blz()
    {
        ptx = null;
        puc.Reset();
    }

    public void blz(BattleSquadSlot slot, BattleTargetSet targets, bool option)
    {
        ptx = slot;
        puc.CopyFrom(targets);
        puc.isRepeatSkill = option;
    }
}
