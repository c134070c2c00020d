using GarsaTo;

/// <summary>Checks whether the player may use a skill now, and tells why not.</summary>
public static class SkillExamination
{
    public enum REFUSE_TYPE
    {
        NONE,
        NO_TARGET,
    }

    /// <summary>A skill is refused when no enemy is left standing to take it.</summary>
    public static REFUSE_TYPE Examine(BattleSquadSlot slot, ActiveSkill skill)
    {
        BattleSquad enemy = slot.GetEnemySquad();
        if (enemy == null || enemy.GetAliveNum() == 0)
        {
            return REFUSE_TYPE.NO_TARGET;
        }
        return REFUSE_TYPE.NONE;
    }

    public static void ShowRefusal(REFUSE_TYPE type)
    {
        if (type == REFUSE_TYPE.NO_TARGET)
        {
            GameUI.ToastPopupMessegeWithTextID("SkillExamination_NoTarget");
        }
    }
}
