using UnityEngine;

/// <summary>
/// Skill upgrade success effect: a one-shot particle and animation, then a loop. A release closes
/// it only 2 seconds after the loop starts.
/// </summary>
public class SkillUpgradeDisplayPopupState : PopupState {
	ParticleSystem[] particle_array;
	ParticleSystem[] particle_array_loop;
	SkillIcon skillIcon;
	
	bool isCompleted = false;
	
	public override void OnLoadedAllContentsImp ()
	{
		isLoadedAllContents = true;
	
		particle_array_loop = contents.transform.Find("particle_center_loop").GetComponentsInChildren<ParticleSystem>();
		
		// Both particle groups are stopped at load so that nothing shows before the one-shot
		// effect begins.
		for(int i=0; i < particle_array_loop.Length; i++)
			particle_array_loop[i].Stop();
		
		particle_array = contents.transform.Find("particle_center_once").GetComponentsInChildren<ParticleSystem>();
		
		for(int i=0; i < particle_array.Length; i++)
			particle_array[i].Stop();
		
		skillIcon = contents.transform.Find("01Icon").GetComponent<SkillIcon>();
	}
	
	public override void Localize ()
	{
		base.Localize();
		Util.SetLocalize(contents.transform, "Text_UpgradeSuccess", "SkillUpgradeDisplayPopupState_SkillAwakenSuccess", new object[0]);
	}
	
	public override void OnUpdateImp()
	{
		if(isCompleted == false)	return;

		if(UnityEngine.Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(false);
		}
	}
	
	public override void OnInvisible(){ }
	
	public override void OnFocusOutImp ()
	{
		skillIcon.ReleaseObject();
	}
	
	void ShowFirstParticle()
	{
		for(int i=0; i < particle_array.Length; i++)
		{
			// Calling Stop before Play restarts each system from the beginning even if it is still
			// emitting.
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
		
		GameUI.Instance.DelayedAction( IsCompleted, 2f);
	}

	void IsCompleted()
	{
		isCompleted = true;
	}
}
