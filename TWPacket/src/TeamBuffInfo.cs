/*
 * Pairs a battle slot with the awakened skill it contributes as a team buff. TeamBuffControl
 * passes its add, get, count and reset calls straight to TeamBuff, and also applies the buffs to
 * units. SetSquad removes each living slot's applied team buffs and re-adds every listed buff
 * except those whose source is that same slot, so a unit does not receive its own buff.
 * ClearTeamBuff only removes them. Both skip slots whose IsSquadSelfAlive is false, so those units
 * keep whatever buffs they had.
 */
using GarsaTo;

public class TeamBuffInfo
{
    private BattleSquadSlot m_BattleSquadSlot;
    private AwakenedSkill m_AwakenedSkill;

    public TeamBuffInfo(BattleSquadSlot _slot, AwakenedSkill _skill)
    {
        m_BattleSquadSlot = _slot;
        m_AwakenedSkill = _skill;
    }

    public BattleSquadSlot BSSLOT
    {
        set { m_BattleSquadSlot = value; }
        get { return m_BattleSquadSlot; }
    }

    public AwakenedSkill AWAKENSKILL
    {
        set { m_AwakenedSkill = value; }
        get { return m_AwakenedSkill; }
    }
}


public class TeamBuffControl
{
    public static void ResetBuff(TeamBuff _buff)
    {
        _buff.Clear();
    }

    public static void SetSkill(TeamBuff _buff, BattleSquadSlot _slot, AwakenedSkill _skill)
    {
        _buff.AddBuff(_slot, _skill);
    }

    public static TeamBuffInfo GetTeamBuffInfo(TeamBuff _buff, int _index)
    {
        return _buff.GetBuff(_index);
    }

    /// <summary>
    /// Despite the name, this returns the number of buffs in the list.
    /// </summary>
    public static int GetState(TeamBuff _buff)
    {
        return _buff.GetCount();
    }

    public static void ClearTeamBuff(BattleSquadSlot[] _slots)
    {
        foreach (BattleSquadSlot slot in _slots)
        {
            if (false == slot.IsSquadSelfAlive)
                continue;

            TWUnitInstance _unit = slot.unitInstance;
            _unit.RemoveAppliedTeamBuffs();
        }
    }

    public static void SetSquad(TeamBuff _buff, BattleSquadSlot[] _allSlots)
    {
        foreach (BattleSquadSlot slot in _allSlots)
        {
            if (false == slot.IsSquadSelfAlive)
                continue;

            TWUnitInstance _unit = slot.unitInstance;
            _unit.RemoveAppliedTeamBuffs();

            // Buffs are re-added in list order after the removal above, so calling SetSquad again
            // does not stack them.
            for (int i = 0; i < _buff.GetCount(); ++i)
            {
                TeamBuffInfo _info = TeamBuffControl.GetTeamBuffInfo(_buff, i);
                // Reference comparison: only the exact slot object that supplied the buff is
                // excluded.
                if (_info.BSSLOT == slot) //같은유닛
                    continue;

                _unit.AddAppliedTeamBuff(_info.AWAKENSKILL);
            }
        }
    }
}
