/// <summary>
/// A skill chosen in the battle turn: skillSlot is the slot it belongs to (for an awakened skill, the
/// slot it falls on). The Selected*SkillInfo kinds are the queues BattleATB works through.
/// </summary>
public class SelectedSkillInfo
{
    public BattleSquadSlot skillSlot;
}
