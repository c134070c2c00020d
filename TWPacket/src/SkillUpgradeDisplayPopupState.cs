/*
 * Plays the skill-awaken effect. __n4bf5122f344554c53bde2ebb collects the one-shot and looping
 * particle groups, stops them and finds the skill icon. SetSkillStepUpInfo pushes the sub-state,
 * sets the icon to the unit's active skill and starts the one-shot particles and the
 * "SkillUpgradeDisplay_on" clip. PlayLoop, which is handed to the clip's AniEvent, starts the loop
 * clip and particles and schedules IsCompleted. Only after that does a mouse release close the
 * popup.
 */
using UnityEngine;

public class SkillUpgradeDisplayPopupState : PopupState {
	ParticleSystem[] particle_array;
	ParticleSystem[] particle_array_loop;
	SkillIcon skillIcon;
	
	/// <summary>
	/// Reset in SetSkillStepUpInfo, so each showing waits again before it can be closed.
	/// </summary>
	bool isCompleted = false;
	
	public override void __n4bf5122f344554c53bde2ebb ()
	{
		isLoadedAllContents = true;
	
		// Both groups are stopped here so that nothing plays until SetSkillStepUpInfo starts them.
		particle_array_loop = contents.transform.Find("particle_center_loop").GetComponentsInChildren<ParticleSystem>();
		
		for(int i=0; i < particle_array_loop.Length; i++)
			particle_array_loop[i].Stop();
		
		particle_array = contents.transform.Find("particle_center_once").GetComponentsInChildren<ParticleSystem>();
		
		for(int i=0; i < particle_array.Length; i++)
			particle_array[i].Stop();
		
		skillIcon = contents.transform.Find("01Icon").GetComponent<SkillIcon>();
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{
		base.__n9d1e0e2d9459d06523ad13e2();
		Util.SetLocalize(contents.transform, "Text_UpgradeSuccess", "SkillUpgradeDisplayPopupState_SkillAwakenSuccess", new object[0]);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// Input is ignored until IsCompleted has run.
		if(isCompleted == false)	return;

		if(UnityEngine.Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(false);
		}
	}
	
	public override void __ne52d9c508c502347344d8c07(){ }
	
	public override void OnDestroyPopup ()
	{
		// skillIcon is set only in __n4bf5122f344554c53bde2ebb, so that method must have run
		// before this one.
		skillIcon.ReleaseObject();
	}
	
	/// <summary>
	/// Opens the effect for unit's awakened skill: its icon, then the one-shot particle and the loop.
	/// </summary>
	public void SetSkillStepUpInfo(TWUnitInstance unit)
	{
		isCompleted = false;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_DISPLAY_POPUP);
		skillIcon.SetSkill(unit.GetActiveSkill());
		ShowFirstParticle();
	}

	void ShowFirstParticle()
	{
		for(int i=0; i < particle_array.Length; i++)
		{
			// Stop followed by Play makes each system emit again, even if it is still running from
			// an earlier showing.
			particle_array[i].Stop();
			particle_array[i].Play();
		}
		
		var anim = contents.animation;
		var played = anim.Play("SkillUpgradeDisplay_on");
		var aniEvent = anim.GetComponent<AniEvent>();
		aniEvent.SetRoutine(PlayLoop, 1);
	}
	
	void PlayLoop()
	{
		var anim = contents.animation;
		var played = anim.Play("SkillUpgradeDisplay_Loop");
		
		for(int i=0; i < particle_array_loop.Length; i++)
		{
			particle_array_loop[i].Stop();
			particle_array_loop[i].Play();
		}
		
		// IsCompleted is scheduled through DelayedAction with a delay value of 2f.
		GameUI.Instance.DelayedAction( IsCompleted, 2f);
	}

	void IsCompleted()
	{
		isCompleted = true;
	}
}
