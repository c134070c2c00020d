using UnityEngine;

/// <summary>The texts a battle slot shows over its unit (buff texts, HP recovered), with the HP change they tell of.</summary>
public class EffectInfoTexts
{
    BattleSquadSlot owner;

    public EffectInfoTexts(BattleSquadSlot slot)
    {
        owner = slot;
    }

    /// <summary>The buff texts still waiting or playing on the slot's HUD are dropped.</summary>
    public void ClearTextsForBuff()
    {
        if (owner.effctFont != null)
        {
            owner.effctFont.StopEffectFont();
        }
    }

    /// <summary>The unit recovers `amount` HP (up to its maximum); with show, the slot's HP display follows at once.</summary>
    public void RecoveryHPWithAmount(int amount, bool show, GameObject effect)
    {
        owner.ApplyHPdamage(amount, true, false);
        if (show)
        {
            owner.RefreshDurabilityBar();
        }
        if (effect != null)
        {
            Util.PlayAnimation(effect);
        }
    }
}
