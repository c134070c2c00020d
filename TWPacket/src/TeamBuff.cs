/*
 * Holds an ordered list of team buffs, each pairing a squad slot with an awakened skill; entries
 * are added per slot, read by index and removed by slot.
 */
using System;
using System.Collections.Generic;
using GarsaTo;

public class TeamBuff
{
	private List<TeamBuffInfo> buffs;

	public TeamBuff()
	{
		buffs = new List<TeamBuffInfo>();
	}

	public int GetCount()
	{
		return buffs.Count;
	}

	public void Clear()
	{
		for (int a = buffs.Count - 1; a >= 0; a--)
		{
			TeamBuffInfo teamBuffInfo = buffs[a];
			if (teamBuffInfo != null)
			{
				buffs.Remove(teamBuffInfo);
			}
		}
		buffs.Clear();
	}

	public TeamBuffInfo GetBuff(int index)
	{
		// Out-of-range indexes, including any index on an empty list, give null instead of
		// throwing.
		if (index < 0 || index >= buffs.Count)
		{
			return null;
		}
		return buffs[index];
	}

	public void AddBuff(BattleSquadSlot slot, AwakenedSkill skill)
	{
		TeamBuffInfo teamBuffInfo = new TeamBuffInfo(slot, skill);
		buffs.Add(teamBuffInfo);
	}

	public void RemoveBuff(BattleSquadSlot slot)
	{
		for (int i = 0; i < buffs.Count; i++)
		{
			TeamBuffInfo teamBuffInfo = buffs[i];
			// Matches the slot by reference; the break removes only the first matching entry, so
			// later duplicates stay.
			if (teamBuffInfo != null && object.ReferenceEquals(teamBuffInfo.BSSLOT, slot))
			{
				buffs.Remove(teamBuffInfo);
				break;
			}
		}
	}
}
