using UnityEngine;

/// <summary>
/// The wave being fought.
/// </summary>
public class BattleWaveInfo
{
    /// <summary>The camp object of the wave's first living monster, or null.</summary>
    public GameObject currentMonsterController
    {
        get
        {
            Transform camp = Battle.Instance.GetLiveSquadEmenyTransform();
            return (camp != null) ? camp.gameObject : null;
        }
    }
}
