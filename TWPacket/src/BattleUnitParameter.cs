using GarsaTo;

/// <summary>
/// Battle flags of the unit in one squad slot (BattleSquadSlot.unitParameter): whether it is
/// rotated out of the line, whether a revive is reserved for it, whether a buff makes it
/// invincible, and the state of its skill card.
/// </summary>
public class BattleUnitParameter
{
    BattleSquadSlot owner;

    /// <summary>ローテーション中: the unit is rotated out and takes no turn.</summary>
    public bool IsRotation;

    /// <summary>復活予約: the unit will be revived, so its squad is not yet wiped out.</summary>
    public bool IsReviveReserved;

    /// <summary>The unit's skill card is laid out and waits to be used.</summary>
    public bool IsSkillCardSetup;

    /// <summary>The unit's skill card was used and recharges.</summary>
    public bool IsSkillCardRechargeNow;

    public BattleUnitParameter(BattleSquadSlot slot)
    {
        owner = slot;
    }

    /// <summary>A buff of the INVINCIBLE pattern is on the slot.</summary>
    public bool IsInvincible
    {
        get
        {
            foreach (BuffInstance buff in owner.m_buff.list)
            {
                if (buff.m_buff != null && buff.m_buff.PATTERN == Pattern.PATTERN.INVINCIBLE)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>The skill frame starts over: no card laid out, none recharging.</summary>
    public void SetSkillFrameInitialize()
    {
        IsSkillCardSetup = false;
        IsSkillCardRechargeNow = false;
    }

    /// <summary>
    /// カードを使ったとき: the laid-out card is taken away. A used card (card true) recharges; SP
    /// (card false) uses no card and starts no recharge.
    /// </summary>
    public void DeleteCard(bool card)
    {
        IsSkillCardSetup = false;
        IsSkillCardRechargeNow = card;
    }
}
