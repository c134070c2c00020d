using System;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// One option of an equipment or jewel: its function (what it raises) and its value. Functions
/// whose name ends in _PER or _RATE are percentages, the others flat amounts.
/// </summary>
public class EquipmentOption
{
	public enum OPTION_FUNCTION_TYPE
	{
		NONE = 0,

		ATTACK_POWER,
		ATTACK_POWER_RATE,
		DEFENSE_POWER,
		DEFENSE_POWER_RATE,
		MAGIC_DEFENSE_POWER,
		MAGIC_DEFENSE_POWER_RATE,
		ATTACK_RANK,
		ATTACK_RANK_RATE,
		STACK_DAMAGE,
		STACK_DAMAGE_RATE,
		ATTCK_CRITICAL_PER,
		CRITICAL_RESIST_PER,
		AVOID_PER,
		AVOID_ABNORMAL,
		ESCAPE_PER,
		ESCAPE_BLOCK_PER,
		RUNAWAY_PER,
		RUNAWAY_BLOCK_PER,
		UP_SPEED_PER,
		LOW_SPEED_PER,

		OPTION_FUNCTION_TYPE_ATK,
		OPTION_FUNCTION_TYPE_DEF,
		OPTION_FUNCTION_TYPE_HP,
		OPTION_FUNCTION_TYPE_STR,
		OPTION_FUNCTION_TYPE_STAR,
		OPTION_FUNCTION_TYPE_ATK_PER,
		OPTION_FUNCTION_TYPE_DEF_PER,
		OPTION_FUNCTION_TYPE_HP_PER,
		OPTION_FUNCTION_TYPE_STR_PER,
		OPTION_FUNCTION_TYPE_STAR_PER,
		OPTION_FUNCTION_TYPE_AUTO_HP,
		OPTION_FUNCTION_TYPE_AUTO_MP,
		OPTION_FUNCTION_TYPE_AUTOHP,
		OPTION_FUNCTION_TYPE_AUTOMP,
		OPTION_FUNCTION_TYPE_CRITICAL_RATE,
		OPTION_FUNCTION_TYPE_CRITICAL_RES,
		OPTION_FUNCTION_TYPE_CRITICAL_AVOID,
		OPTION_FUNCTION_TYPE_EVASION_RATE,
		OPTION_FUNCTION_TYPE_BLOCK_RATE,
		OPTION_FUNCTION_TYPE_BLOCK_PIERCE,
	}

	public OPTION_FUNCTION_TYPE function;
	public float value;

	/// <summary>
	/// True for the percentage functions (name ending in _PER or _RATE).
	/// </summary>
	public static bool IsRate(OPTION_FUNCTION_TYPE function)
	{
		string name = function.ToString();
		return name.EndsWith("_PER") || name.EndsWith("_RATE");
	}

	/// <summary>
	/// Text id of the function's name.
	/// </summary>
	public static string GetUiText(OPTION_FUNCTION_TYPE function)
	{
		return "EquipmentOption_" + function.ToString();
	}
}
