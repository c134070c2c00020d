/// <summary>The dying part of a battle slot's unit: a skill that saves the unit ends it.</summary>
public class DyingEffectManager
{
    BattleSquadSlot owner;

    public DyingEffectManager(BattleSquadSlot slot)
    {
        owner = slot;
    }

    /// <summary>The unit gets up from dying and stands in the battle again.</summary>
    public void AppendLimber()
    {
        if (owner.status == BattleSquadSlot.STATUS_TYPE.DYING)
        {
            owner.status = BattleSquadSlot.STATUS_TYPE.ALIVE;
        }
    }
}
