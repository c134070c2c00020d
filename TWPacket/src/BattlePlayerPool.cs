using System.Collections.Generic;

/// <summary>The battle's units under a magic bind, as the buff dish reports them.</summary>
public class BattlePlayerPool
{
    private List<BattleSquadSlot> m_magicBound = new List<BattleSquadSlot>();

    public void MAGIC_BIND(BattleSquadSlot slot)
    {
        if (!m_magicBound.Contains(slot))
        {
            m_magicBound.Add(slot);
        }
    }

    public void REMOVE_MAGIC_BIND(BattleSquadSlot slot)
    {
        m_magicBound.Remove(slot);
    }
}
