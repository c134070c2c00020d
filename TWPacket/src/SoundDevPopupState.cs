/*
 * A test popup that plays the battle effects placed under "Popup/01Effect". Play starts every
 * BattleEffectHandler there and, when a Bolt exists, calls Leave on it. OK runs the skill-based
 * SetPlayEffect overload and pops the popup. OpenState is an instance method: the caller stores
 * the skill on this object and then pushes the sub-state.
 */
using UnityEngine;
using GarsaTo;

public class SoundDevPopupState : PopupState
{
	public ActiveSkill selectedSkill;
	
	private GameObject effectRoot = null;
	
	public override void __n4bf5122f344554c53bde2ebb()
    {
        _isPopupSubState = true;

		UIButton playButton = contents.transform.Find("Popup/02Button_Play").GetComponent<UIButton>();
		playButton.SetInputDelegate(SetPlayEffect);
		
		UIButton okButton = contents.transform.Find("Popup/03Button_Ok").GetComponent<UIButton>();
		okButton.SetInputDelegate(SetOk);
		
		// Both Play and the skill-based overload work below this root object.
		effectRoot = contents.transform.Find("Popup/01Effect").gameObject;
	}

    public override void __ndbc1b4c900ffe48d575b5da5()
    {

    }

    public override void __n084fed08b978af4d7d196a74()
    {

    }

    public override void __ne52d9c508c502347344d8c07()
    {

	}
	
	private void SetPlayEffect(ref POINTER_INFO ptr)
	{
		// Only a TAP event starts the effects.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		// The search covers all descendants of the root, so every handler starts on each tap.
		BattleEffectHandler[] behList = effectRoot.transform.GetComponentsInChildren<BattleEffectHandler>();
		foreach(BattleEffectHandler beh in behList)
		{
			beh.EffectStart();
		}
		   	
		Bolt bolt    = effectRoot.transform.GetComponentInChildren<Bolt>();
		// Game.avgFrameTime is a shared static value. It is set on every Play tap before the Bolt
		// check, so it changes even when no Bolt is found.
		Game.avgFrameTime = 60f / 1800;
		if(bolt)
		{
			bolt.Leave( effectRoot, 0, 0, 0.1f, false, 1, bolt.transform.parent.gameObject );
		}
	}
	
	private void SetOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// Runs the skill-based overload before leaving the popup.
		SetPlayEffect();
		Game.PopSubGameState( false );
	}
	
	public void OpenState(ActiveSkill _selectedSkill)
	{
		this.selectedSkill = _selectedSkill;
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOUND_DEV_POPUP);
	}
	
	public void SetPlayEffect()
	{		
		// Without a skill stored by OpenState, this returns at once.
		if(selectedSkill == null) return;
		
		// Each nonzero part of the skill effect selects one child group of the root: A, B, M or T.
		GarsaTo.SkillEffect skillEffect = ActiveSkillSys.GetSkillEffect(selectedSkill);
		
		if(skillEffect.activeCut != 0)
		{
			int max = effectRoot.transform.Find("A").transform.childCount;
			for(int i=0; i<max; i++)
			{
				GameObject particleObj = effectRoot.transform.Find("A").transform.GetChild(i).gameObject;
			}
		}
		
		if(skillEffect.centerProjectile != 0)
		{
			int max = effectRoot.transform.Find("B").transform.childCount;
			for(int i=0; i<max; i++)
			{
				GameObject particleObj = effectRoot.transform.Find("B").transform.GetChild(i).gameObject;
			}
		}
		
		if(skillEffect.middleCut != 0)
		{
			int max = effectRoot.transform.Find("M").transform.childCount;
			for(int i=0; i<max; i++)
			{
				GameObject particleObj = effectRoot.transform.Find("M").transform.GetChild(i).gameObject;
			}
		}
		
		if(skillEffect.topCut != 0)
		{
			int max = effectRoot.transform.Find("T").transform.childCount;
			for(int i=0; i<max; i++)
			{
				GameObject particleObj = effectRoot.transform.Find("T").transform.GetChild(i).gameObject;
			}
		}
	}
}
