using System;
using System.Collections.Generic;

/// <summary>
/// One enemy wave of the stage (Game.BEnemy / Game.TOTEnemy), filled by CommonPacket.ParseWaveList
/// from the battle-start answer. The unit infos come from one shared store; before every parse
/// the store and every wave are emptied, so no wave keeps units of an earlier battle.
/// </summary>
public class BattleEnemy
{
    private static List<BattleEnemyUnitInfo> s_unitInfos = new List<BattleEnemyUnitInfo>();
    private static int s_usedUnitInfos = 0;
    private static List<BattleEnemy> s_waves = new List<BattleEnemy>();

    public int wave_id;
    public List<BattleEnemyUnitInfo> list = new List<BattleEnemyUnitInfo>();

    public BattleEnemy()
    {
        s_waves.Add(this);
    }

    public void InitBEnemy()
    {
        wave_id = 0;
        list.Clear();
    }

    public static void manager_clearList()
    {
        for (int i = 0; i < s_usedUnitInfos; ++i)
        {
            s_unitInfos[i].Clear();
        }
        s_usedUnitInfos = 0;
        foreach (BattleEnemy wave in s_waves)
        {
            wave.InitBEnemy();
        }
    }

    public BattleEnemyUnitInfo manager_getInstance()
    {
        if (s_usedUnitInfos == s_unitInfos.Count)
        {
            s_unitInfos.Add(new BattleEnemyUnitInfo());
        }
        return s_unitInfos[s_usedUnitInfos++];
    }

    public void inventory_clear()
    {
        list.Clear();
    }

    public void AddUnitInfo(BattleEnemyUnitInfo info)
    {
        list.Add(info);
    }

    /// <summary>The wave's units in the squad's top row (positions 1 to BattleSquad.MEMBER_SLOT_COUNT).</summary>
    public List<BattleEnemyUnitInfo> _hTopUnits
    {
        get { return list.FindAll(info => info.pos <= BattleSquad.MEMBER_SLOT_COUNT); }
    }

    /// <summary>The wave's units below the top row.</summary>
    public List<BattleEnemyUnitInfo> _hBottomUnits
    {
        get { return list.FindAll(info => info.pos > BattleSquad.MEMBER_SLOT_COUNT); }
    }
}
