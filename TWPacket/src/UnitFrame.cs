using UnityEngine;

/// <summary>The frame of a battle slot's unit on the field: its touch collider and its shown model.</summary>
public class UnitFrame
{
    BattleSquadSlot owner;

    public UnitFrame(BattleSquadSlot slot)
    {
        owner = slot;
    }

    /// <summary>The unit can be touched (enable) and its frame is shown (visible).</summary>
    public void SetupCollider(bool enable, bool visible)
    {
        if (owner.unitActor == null)
        {
            return;
        }
        BoxCollider collider = owner.unitActor.GetCollider();
        if (collider != null)
        {
            collider.enabled = enable;
        }
        owner.SetShownActor(visible);
    }

    /// <summary>After a card is used the unit's model stands on the field while the unit is summoned.</summary>
    public void UpdateSummoning()
    {
        owner.SetShownActor(owner.IsSummoned);
    }
}
