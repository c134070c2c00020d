/*
 * Pairs a BattleSquad with a slot index and resolves it to a BattleSquadSlot on demand. Instances
 * come from the shared Pool, are filled by Reset(squad, pos), and return to no squad and position
 * -1 through the pool's reset delegate.
 */
using System;
using MemoryManagement;

public class BattleSquadPos
{
    private const int PoolSize = 18;

    /// <summary>
    /// Declared above Pool because static initializers run in textual order; below it, Pool would
    /// get a null delegate.
    /// </summary>
    private static Action<BattleSquadPos> ResetAction = Reset;

    public static ObjectPoolWithCollectiveReset<BattleSquadPos> Pool 
        = new ObjectPoolWithCollectiveReset<BattleSquadPos>(PoolSize, ResetAction, null);

    private BattleSquad _battleSquad;
    private int _pos;

    public BattleSquadPos()
    {
        Reset();
    }

    public void Reset()
    {
        _battleSquad = null;
        // -1 marks that no position is assigned.
        _pos = -1;
    }

    public void Reset(BattleSquad battleSquad, int pos)
    {
        _battleSquad = battleSquad;
        _pos = pos;
    }

    public int BattleSquadPosition
    {
        get
        {
            return _pos;
        }
    }

    public BattleSquad BattleSquad
    {
        get
        {
            return _battleSquad;
        }
    }

    public BattleSquadSlot BattleSquadSlot
    {
        get
        {
            // Valid only after Reset(squad, pos) has set a squad and an in-range index.
            return BattleSquad.squadSlots[BattleSquadPosition];
        }
    }

    private static void Reset(BattleSquadPos item)
    {
        item.Reset();
    }
}
