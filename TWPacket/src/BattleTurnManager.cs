/// <summary>
/// Gives and ends the turns of single formations (squad slots), for the tutorial steps that lead
/// the player through a battle turn by turn.
/// </summary>
public class BattleTurnManager
{
    /// <summary>The slot's turn ends: an acting slot goes back to waiting. True when it had the turn.</summary>
    public bool SetAllyFormationTurnOver(BattleSquadSlot slot)
    {
        if (slot == null || slot.status != BattleSquadSlot.STATUS_TYPE.ACTIVE)
        {
            return false;
        }
        slot.status = BattleSquadSlot.STATUS_TYPE.WAIT;
        return true;
    }

    /// <summary>
    /// The living slots from position first to last of the player's squad (bEnemy: the enemy's)
    /// get the turn; bResetGauge also empties their action gauge. True when one got it.
    /// </summary>
    public bool SetNextFormationTurn(int first, int last, bool bEnemy, bool bResetGauge)
    {
        BattleSquad squad = bEnemy ? Battle.Instance.enemySquad : Battle.Instance.heroSquad;
        bool hasTurn = false;
        for (int i = first; i <= last; ++i)
        {
            BattleSquadSlot slot = squad.SearchSlot(i);
            if (slot == null || !slot.IsSquadSelfAlive)
            {
                continue;
            }
            slot.status = BattleSquadSlot.STATUS_TYPE.ACTIVE;
            if (bResetGauge)
            {
                slot.actionGauge = 0;
            }
            hasTurn = true;
        }
        return hasTurn;
    }
}
