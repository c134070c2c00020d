using GarsaTo;

/// <summary>
/// The skills a battle slot's logs are marked with besides the unit's active skill: the marker of a
/// passive (counter) action, the skill a recorded invocation triggers, and how the unit shows its
/// casts (a shout instead of the cast panel).
/// </summary>
public class SlotExtraSkill
{
    public class ShoutInfo
    {
        /// <summary>The unit's casts are shown as a shout.</summary>
        public bool __USE_SHOUT;
    }

    /// <summary>Marks a log as the slot's passive action; it is no skill of the game data (id 0, no pattern).</summary>
    public ActiveSkill pass_skill = new ActiveSkill();

    public ShoutInfo shout_info = new ShoutInfo();

    /// <summary>The skill a recorded invocation triggers, by its id in the game data.</summary>
    public ActiveSkill GetTrigger(int skillId)
    {
        return ActiveSkillSys.GetData(skillId);
    }
}
