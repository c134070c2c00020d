using UnityEngine;
using GarsaTo;

public static class BuffSys {

    public static Pattern GetPattern(Buff buff){
		return PatternSys.Get(buff.pattern_rsc_id);
	}

	public static bool IsActiveSkillRelatedBuff(Buff buff){
		// This checks the pattern's type, not the buff's own type, and looks the pattern up once
		// for each comparison.
		return BuffSys.GetPattern(buff).type == Pattern.PATTERN_TYPE.INVOCATION_ATTACK ||
				BuffSys.GetPattern(buff).type == Pattern.PATTERN_TYPE.RESIST_INVOCATION;
	}
}
