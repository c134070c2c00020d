/*
 * Plays the hero power-up animation, then hands the result to the unit detail screen. The caller
 * sets unit, isSuccess and beforAndAfterStatus before __n4bf5122f344554c53bde2ebb runs, because
 * that method builds the hero actor from unit.rsc_id. It hides the play-state GUI, plays
 * "Training001" once and queues joy and stone-contact clips on the actor.
 * __ndbc1b4c900ffe48d575b5da5 finishes when the clip ends or after a press and release, popping
 * this state and setting up UnitdetailinfoState. OnDestroyPopup stops sounds and releases the
 * actor, clip and status dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpUIPopupState : PopupState {
	Animation _anim;
	UnitActor _unitActor;
	/// <summary>
	/// Set by a mouse press. Once it is set, the clip-end check is bypassed, and only a release
	/// ends the popup.
	/// </summary>
	bool _skiped = false;
	
	public bool isSuccess = false;
	public TWUnitInstance unit;
	/// <summary>
	/// Passed unchanged to UnitdetailinfoState.InitState. OnDestroyPopup clears this same
	/// dictionary object, so the caller's reference is emptied as well.
	/// </summary>
	public Dictionary<string,float> beforAndAfterStatus;

	public override void __n4bf5122f344554c53bde2ebb ()
	{
		_skiped = false;
		
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
		
		Transform popup = this.contents.transform;
		Transform TrainingDispaly = popup.Find("TrainingDispaly");
		
		Util.SetLocalize(TrainingDispaly, "01Title/Title_Frame/Text", "Common_HeroPowerUp", new object[0]);

		_anim = TrainingDispaly.gameObject.animation;
		
		_anim.Stop();
		_anim.wrapMode = WrapMode.Once;
		bool success = _anim.Play("Training001");
		
		// Clears any actor kept from an earlier showing before a new one is built.
		Game.ClearUnitActor(_unitActor, false);
		_unitActor = TWUnitInstance.MakeHeroSmallActorDisplayer(unit.rsc_id, UnitActor.SETTING_TYPE.UNIT_DETAIL_INFO_UI3, true);
		_unitActor.transform.parent = _anim.transform.Find("03Chracter");
		_unitActor.transform.localPosition = new Vector3(0, 0, -8);
		
		TPOCharAnimation TPOChar = _unitActor.GetComponentInChildren<TPOCharAnimation>();
		
		// JOY_01 plays at a quarter of its speed, and STONECONTACT_01 is queued to follow it.
		AnimationState ttt = TPOChar.animation.PlayQueued(TPOCharAnimation.charAniClipName[(int)TPOCharAnimation.CHAR_ANI_STATE.JOY_01]);
		ttt.speed = 0.25f;
		AnimationState tt = TPOChar.animation.PlayQueued(TPOCharAnimation.charAniClipName[(int)TPOCharAnimation.CHAR_ANI_STATE.STONECONTACT_01]);
		Game.twSound.SE_Play("General_Character_Consolidation", false);

	}
	
	public override void __n4d7b3ef7300acf70c892d832 ()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{		
		if(_skiped == false)
		{
			// "Training001" uses WrapMode.Once, so isPlaying turns false when it finishes.
			if(_anim.isPlaying == false)
			{
				Game.PopSubGameState();
				
				UnitdetailinfoState detailState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;
				// InitState receives unit before unit is set to null below.
				detailState.InitState(unit, isSuccess, beforAndAfterStatus, 0, null);
				detailState.PowerUpResultPanel.ShowPanel(isSuccess);
				
				detailState.SetParticleType(true);
				
				// Chain on the detail screen: STONECONTACT_01 now, then WIN_01, then a looping
				// BATTLE_STANBY on success or DAMAGE_04 on failure.
				detailState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.STONECONTACT_01, QueueMode.PlayNow, PlayMode.StopAll).wrapMode = WrapMode.Once;
				detailState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.WIN_01, QueueMode.CompleteOthers, PlayMode.StopAll).wrapMode = WrapMode.Once;
				
				detailState.PlayAni((isSuccess ? TPOCharAnimation.CHAR_ANI_STATE.BATTLE_STANBY : TPOCharAnimation.CHAR_ANI_STATE.DAMAGE_04)
				                             , QueueMode.CompleteOthers, PlayMode.StopAll).wrapMode = WrapMode.Loop;
				unit = null;
				
				if(isSuccess)
				{
					Game.twSound.SE_Play("General_PopUp_Good", false);
				}
				else
				{
					Game.twSound.SE_Play("General_PopUp_Bad", false);
				}
				// Returning keeps the same call from also reading the mouse after the state has
				// been popped.
				return;
			}
		}	

		// A press at any point before the end counts as a skip, and the release is handled in a
		// later call.
		if(Input.GetMouseButtonDown(0))
		{
			_skiped = true;
		}
		else if(_skiped == true)
		{
			// Because this is an else-if, a press and a release in the same call are not both
			// acted on.
			if(Input.GetMouseButtonUp(0))
			{
				// Same hand-off as the natural end above.
				Game.PopSubGameState();
				
				UnitdetailinfoState detailState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;
				detailState.InitState(unit, isSuccess, beforAndAfterStatus, 0, null);
				detailState.PowerUpResultPanel.ShowPanel(isSuccess);
				
				detailState.SetParticleType(true);
				
									
				detailState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.STONECONTACT_01, QueueMode.PlayNow, PlayMode.StopAll).wrapMode = WrapMode.Once;
				detailState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.WIN_01, QueueMode.CompleteOthers, PlayMode.StopAll).wrapMode = WrapMode.Once;
				
				detailState.PlayAni((isSuccess ? TPOCharAnimation.CHAR_ANI_STATE.BATTLE_STANBY : TPOCharAnimation.CHAR_ANI_STATE.DAMAGE_04)
				                             , QueueMode.CompleteOthers, PlayMode.StopAll).wrapMode = WrapMode.Loop;										
				
				unit = null;

				if(isSuccess)
				{
					Game.twSound.SE_Play("General_PopUp_Good", false);
				}
				else
				{
					Game.twSound.SE_Play("General_PopUp_Bad", false);
				}
			}
		}
	}	
	
	public override void __ne52d9c508c502347344d8c07(){ }
	
	public override void OnDestroyPopup ()
	{
		Game.twSound.SE_AllStop();
		
		if(_unitActor != null)
		{
			_unitActor.gameObject.SetActive(false);
			Game.ClearUnitActor(_unitActor, false);
			_unitActor = null;
		}
		
		if(_anim != null)
		{
			_anim.Stop();
			_anim = null;
		}

		// Clearing empties the caller's dictionary as well as dropping this reference.
		if(beforAndAfterStatus != null)
		{
			beforAndAfterStatus.Clear();
			beforAndAfterStatus = null;
		}

		_skiped = false;
	}
}
