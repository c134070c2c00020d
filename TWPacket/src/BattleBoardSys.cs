/// <summary>The board the battle's units stand on, as damage asks it.</summary>
public class BattleBoardSys
{
    /// <summary>
    /// The slot only marches through the fight and cannot fall: in a training or tutorial-test
    /// battle a blow that would kill leaves the unit at 1 HP.
    /// </summary>
    public bool IsMarch(BattleSquadSlot slot)
    {
        if (slot == null || Battle.Instance == null)
        {
            return false;
        }
        return Battle.Instance.CurState == Battle.BATTLE_STATE.TRAINING
            || Battle.Instance.CurState == Battle.BATTLE_STATE.BATTLE_TUTORIAL_TEST;
    }
}
