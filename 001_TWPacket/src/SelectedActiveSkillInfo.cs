/// <summary>
/// One side's chosen active skill: the slot (ptx), its skill index (pug), the icon index
/// (pui = position × 2 + skill) and the skill (puh). ptw is true while nothing is chosen.
/// bmi is that side's global skill delay.
/// </summary>
public class SelectedActiveSkillInfo : SelectedSkillInfo
{
    public bool ptw = true;
    public int pug = -1;
    public int pui = -1;
    public GarsaTo.ActiveSkill puh;
    public BattleGlobalSkillCoolTime bmi = new BattleGlobalSkillCoolTime();

    public void bmk()
    {
        ptx = null;
        ptw = true;
        pug = -1;
        pui = -1;
        puh = null;
    }

    public void bmk(BattleSquadSlot slot, int skillIndex)
    {
        if (slot == null)
        {
            bmk();
            return;
        }
        ptx = slot;
        ptw = false;
        pug = skillIndex;
        pui = slot.GetMyBattleSquad().GetIndexSquadSlotIsMySelf(slot) * 2 + skillIndex;
        puh = slot.unitInstance.GetActiveSkill(skillIndex);
    }
}
