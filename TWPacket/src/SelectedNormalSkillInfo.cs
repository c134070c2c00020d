/// <summary>A slot whose turn gauge is full: its normal attack, with the gauge it reached (reachedGauge).</summary>
public class SelectedNormalSkillInfo : SelectedSkillInfo
{
    public int reachedGauge;

    public void Clear()
    {
        skillSlot = null;
        reachedGauge = 0;
    }

    public void Select(BattleSquadSlot slot, int gauge)
    {
        skillSlot = slot;
        reachedGauge = gauge;
    }
}
