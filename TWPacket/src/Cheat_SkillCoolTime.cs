/*
 * Keeps one process-wide on/off flag behind a lazily created singleton; the getter and setter only
 * read and write that flag and have no other effect.
 */
using UnityEngine;

public class Cheat_SkillCoolTime
{
	private static Cheat_SkillCoolTime instance;

	private bool bOnCoolTime = false;

	public static Cheat_SkillCoolTime Instance
	{
		get
		{
			if (Cheat_SkillCoolTime.instance == null)
			{
				Cheat_SkillCoolTime.instance = new Cheat_SkillCoolTime();
			}
			return Cheat_SkillCoolTime.instance;
		}
	}

	public bool IsOnCoolTime
	{
		get
		{
			return this.bOnCoolTime;
		}
		set
		{
			this.bOnCoolTime = value;
		}
	}
}
