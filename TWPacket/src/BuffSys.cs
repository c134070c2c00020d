using UnityEngine;
using GarsaTo;

public static class BuffSys {

    /// <summary>The buff record rsc_id of the game data, or null.</summary>
    public static Buff GetBuff(int rsc_id){
		BuffProtocol table = ActiveSkillSys.GetProtocol<BuffProtocol>();
		Buff buff = null;
		if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
		{
			table.__n4bf5122f344554c53bde2ebb.TryGetValue(rsc_id, out buff);
		}
		return buff;
	}

    public static Pattern GetPattern(Buff buff){
		return PatternSys.Get(buff.pattern_rsc_id);
	}

	/// <summary>
	/// A passive: a buff of the PATTERN type, which the unit holds and which works on its own at
	/// the end of each turn.
	/// </summary>
	public static bool IsPassiveBuff(Buff buff){
		return buff != null && buff.type == Buff.BUFF_TYPE.PATTERN;
	}

	public static bool IsActiveSkillRelatedBuff(Buff buff){
		// This checks the pattern's type, not the buff's own type, and looks the pattern up once
		// for each comparison.
		return BuffSys.GetPattern(buff).type == Pattern.PATTERN_TYPE.INVOCATION_ATTACK ||
				BuffSys.GetPattern(buff).type == Pattern.PATTERN_TYPE.RESIST_INVOCATION;
	}
}
