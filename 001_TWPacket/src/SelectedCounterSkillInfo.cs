/// <summary>A counter attack of ptx on the unit that hit it (pue).</summary>
public class SelectedCounterSkillInfo : SelectedSkillInfo
{
    public BattleSquadSlot pue;

    public void bmd()
    {
        ptx = null;
        pue = null;
    }

    public void bmc(BattleSquadSlot slot, BattleSquadSlot target)
    {
        ptx = slot;
        pue = target;
    }
}
