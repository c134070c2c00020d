/// <summary>
/// One side's chosen active skill: the slot (skillSlot), its skill index (selectedSkillIndex), the icon index
/// (iconIndex = position × 2 + skill) and the skill (activeSkill). isEmpty is true while nothing is chosen.
/// globalCoolTime is that side's global skill delay.
/// </summary>
public class SelectedActiveSkillInfo : SelectedSkillInfo
{
    public bool isEmpty = true;
    public int selectedSkillIndex = -1;
    public int iconIndex = -1;
    public GarsaTo.ActiveSkill activeSkill;
    public BattleGlobalSkillCoolTime globalCoolTime = new BattleGlobalSkillCoolTime();

    public void Clear()
    {
        skillSlot = null;
        isEmpty = true;
        selectedSkillIndex = -1;
        iconIndex = -1;
        activeSkill = null;
    }

    public void Select(BattleSquadSlot slot, int skillIndex)
    {
        if (slot == null)
        {
            Clear();
            return;
        }
        skillSlot = slot;
        isEmpty = false;
        selectedSkillIndex = skillIndex;
        iconIndex = slot.GetMyBattleSquad().GetIndexSquadSlotIsMySelf(slot) * 2 + skillIndex;
        activeSkill = slot.unitInstance.GetActiveSkill(skillIndex);
    }
}
