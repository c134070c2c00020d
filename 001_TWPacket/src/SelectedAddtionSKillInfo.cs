/// <summary>An additional action of ptx: its active skill pub, or -1 for a normal attack.</summary>
public class SelectedAddtionSKillInfo : SelectedSkillInfo
{
    public int pub = -1;

    public void blv()
    {
        ptx = null;
        pub = -1;
    }

    public void blv(BattleSquadSlot slot, int skillIndex)
    {
        ptx = slot;
        pub = skillIndex;
    }
}
