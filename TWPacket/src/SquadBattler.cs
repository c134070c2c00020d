using GarsaTo;

/// <summary>
/// The battle state of one slot's unit as the buff dish asks it: whether it is dying, which
/// immunity it holds itself, and the awakened-skill effects it will have (futureSquadStatus).
/// </summary>
public class SquadBattler
{
    /// <summary>Chances (0 to 1) that the unit's awakened skills dissipate a buff of each kind as it lands.</summary>
    public class AwakenedSkillEffect
    {
        public float dissipateAttackBuff;
        public float dissipateDefenseBuff;
        public float dissipateSkillBuff;
        public float dissipateBonusBuff;
    }

    public class SquadStatus
    {
        public AwakenedSkillEffect awakenedSkillEffect = new AwakenedSkillEffect();
    }

    BattleSquadSlot owner;

    public SquadStatus futureSquadStatus = new SquadStatus();

    public SquadBattler(BattleSquadSlot slot)
    {
        owner = slot;
    }

    /// <summary>The unit has fallen and is playing its dying part.</summary>
    public bool dying
    {
        get { return owner.status == BattleSquadSlot.STATUS_TYPE.DYING; }
    }

    /// <summary>
    /// The immunity the unit holds itself against the buff: the buff's immunity pattern when one
    /// of the unit's awakened skills in battle carries it, else NONE.
    /// </summary>
    public Pattern.PATTERN IsPattern(int buffId)
    {
        Buff buff = BuffSys.GetBuff(buffId);
        if (buff == null)
        {
            return Pattern.PATTERN.NONE;
        }
        Pattern.PATTERN immune = PatternSys.GetBuffPattern(buff.PATTERN);
        if (immune == Pattern.PATTERN.NONE)
        {
            return Pattern.PATTERN.NONE;
        }
        foreach (AwakenedSkillInstance skill in owner.awakenedSkillDish.usableSkills)
        {
            if (skill != null && skill.qly.__n4bf5122f344554c53bde2ebb == immune)
            {
                return immune;
            }
        }
        return Pattern.PATTERN.NONE;
    }
}
