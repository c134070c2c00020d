/// <summary>
/// An awakened skill that fires in battle: its owner (pty) uses the active effect ptz on the
/// slot ptx.
/// </summary>
public class AwakenedActiveSkillInfo : SelectedSkillInfo
{
    public BattleSquadSlot pty;
    public GarsaTo.ActiveSkill ptz;

    public void bls()
    {
        ptx = null;
        pty = null;
        ptz = null;
    }

    public void bls(BattleSquadSlot slot, BattleSquadSlot target, GarsaTo.ActiveSkill skill, int value)
    {
        pty = slot;
        ptx = target;
        ptz = skill;
    }
}
