/// <summary>A slot whose turn gauge is full: its normal attack, with the gauge it reached (puf).</summary>
public class SelectedNormalSkillInfo : SelectedSkillInfo
{
    public int puf;

    public void bmg()
    {
        ptx = null;
        puf = 0;
    }

    public void bmg(BattleSquadSlot slot, int gauge)
    {
        ptx = slot;
        puf = gauge;
    }
}
