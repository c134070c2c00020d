/// <summary>The rune (awakened) skills the battle's slots hold, as the tutorial asks them.</summary>
public class RuneEffect
{
    /// <summary>The slot still holds an awakened skill in this battle.</summary>
    public bool IsExistRuneSkill(BattleSquadSlot slot)
    {
        return slot != null && slot.awakenedSkillDish.usableSkills.Count > 0;
    }
}
