using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle.perf_target: what one targeting pass of TargetingPattern picked and how long it took.
/// </summary>
public class BattleTargetPerf
{
    public List<BattleSquadSlot> targetSlots = new List<BattleSquadSlot>();
    public float lastTime;

    private float m_beginTime;

    public void Clear()
    {
        targetSlots.Clear();
    }

    public void AddTargetSlot(BattleSquadSlot slot)
    {
        targetSlots.Add(slot);
    }

    public void BeginTime()
    {
        m_beginTime = Time.realtimeSinceStartup;
    }

    public void EndTime()
    {
        lastTime = Time.realtimeSinceStartup - m_beginTime;
    }
}
