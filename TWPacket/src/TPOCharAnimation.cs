/*
 * Drives a character's legacy Unity Animation through a state machine keyed by CHAR_ANI_STATE,
 * whose integer value indexes charAniClipName to get the clip name. Callers set AniState or
 * SetAniState_Immediately to start a clip. Once Init has run, Update calls SetAni every frame,
 * which watches for the current clip to finish and moves on, for example from an attack back to
 * idle or stun, or from a finished death fade to removal. Tints and the death and resurrection
 * fades go through the material of the SpriteManager found by SetInfo, so SetInfo must run before
 * any color change has effect. Battle bookkeeping goes through the parent's UnitActor and its
 * BattleSquadSlot, looked up in the enemy squad first and then the hero squad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Strings;
using GarsaTo;

[ExecuteInEditMode]
public sealed class TPOCharAnimation : MonoBehaviour
{	
	public List<SpriteRoot> aniParts = new List<SpriteRoot>();

	public enum ANI_PART_ON_OFF
	{
		ON,
		OFF,
	}

	public enum FLIP_TYPE
	{
		NONE,
		HORIZONTAL,
	}
	/// <summary>
	/// Init reads this: HORIZONTAL turns the object 180 degrees about Y, and NONE leaves it
	/// unrotated.
	/// </summary>
	public FLIP_TYPE flipType = FLIP_TYPE.HORIZONTAL;

	public enum WINDING_ORDER
	{
		CLOCKWISE,
		CCLOCKWISE,
	}

	/// <summary>
	/// Image id stored by SetInfo and handed to Game.Instance.unitCache.Release in OnDestroy; it
	/// stays -1 if SetInfo never ran.
	/// </summary>
	public int charImageNumber = -1;

	private Rect charRect;
	
	/// <summary>
	/// While true, Update skips SetAni, so the state machine cannot replace a clip started by
	/// PlayAnimation or PlayAnimationWithLoop; it is cleared by WaitAndPlayAni or
	/// StopAnimationWithLoop.
	/// </summary>
	private bool bRequstWaitAndPlayAni;
	
	/// <summary>
	/// Set only by Init; until then Update does nothing.
	/// </summary>
	private bool bInitialized;
	
	private Camera renderCamera;
	
	/// <summary>
	/// Component-level wrap mode saved by PlayAnimationWithLoop and put back by
	/// StopAnimationWithLoop.
	/// </summary>
	private WrapMode prevWrapMode;

	/// <summary>
	/// Both setters return early when given this value, so setting the current state again never
	/// restarts its clip.
	/// </summary>
	private CHAR_ANI_STATE aniState;

	/// <summary>
	/// True between SetStun and UnsetStun; while set, finished attack, damage, skill, buff and
	/// taken-damage clips lead to B_STUN instead of IDLE_ORIGIN.
	/// </summary>
	private bool bStun = false;
	/// <summary>
	/// Set when AniState enters one of the four damage states; the next non-damage state restores
	/// m_originColor once and clears it.
	/// </summary>
	private bool isDamageColoring = false;

	/// <summary>
	/// Shared by PlayAnimation, WaitAndPlayAni and PlayAnimationWithLoop; WaitAndPlayAni reads it
	/// only after its wait, so a later call in between changes the clip it plays.
	/// </summary>
	private string animationName;

	/// <summary>
	/// Each value is an index into charAniClipName, so a new state must go at the same position in
	/// both; COUNT is the only value with no entry.
	/// </summary>
	public enum CHAR_ANI_STATE
	{
		NONE,
		IDLE_ORIGIN,
		WALK,
		SELECT_UP,
		SELECT_LOOP,
		SELECT_DOWN,
		CHEER,
		B_SUMMON,
		B_SUMMON2,
		B_DIE,
		B_ATTACK,
		B_DAMAGE,
		B_BUFF,
		B_SKILL,
		B_SKILL2,
		B_SKILL3,
		B_SKILL4,
		B_SKILL5,
		B_CHAR_IDLE, // 카드 UI 캐릭터의 idle.
		B_STUN,
		B_DAMAGE_ONGROUND, // 다맞구 누웠는 애니매이션.
		B_RESURRECT, // 부활.
		B_CHAR_TAKEN_DAMAGE, // 카드 UI 캐릭터의 다맞는 애니매이션... 스킬등이 결합될 수도 있으니 일단은 이렇게.
		B_CHAR_DIE, // 카드 UI 캐릭터의 다어는 애니매이션.
		B_RESURRECT_END, // 부활 끝.
		WAIT,
		CAST,
		DANCE,
		CONFUSION,
		InCurse,
		Confused,
		IDLE_LOOP,
		ENTER_ARENA,
		ENTERARENA_ENEMY,
		MAGICSTONEARENA_MINE,
		MAGICSTONEARENA_ENEMY,
		CHAR_ANI_IDLE_ACTION1,
		CHAR_ANI_IDLE_ACTION2,
		STANDBY,
		READY,
		PICKED,
		PLACED,
		TAUNT,
		WIN,
		WIN_01,
		JOY_01,
		STONECONTACT_01,
		BATTLE_STANBY,
		DAMAGE_04,
		IDLE2,
		SPECIAL1,
		STAND,
		RADDY, // 한 번만 재생하는 등장 동작.
		COUNT, // number of states; no clip.
	}

	/// <summary>
	/// Entry i is the clip for state i, 53 names for NONE through RADDY. Some states share a clip:
	/// B_CHAR_IDLE uses "B_summon", B_RESURRECT uses "B_die", B_DAMAGE_ONGROUND uses "B_damage" and
	/// B_CHAR_TAKEN_DAMAGE uses "idle".
	/// </summary>
	public static string[] charAniClipName = new string[]
	{
		string.Empty,
		"idle",
		"walk",
		"selectup",
		"selectloop",
		"selectdown",
		"cheer",
		"B_summon",
		"B_summon2",
		"B_die",
		"B_attack",
		"B_damage",
		"B_buff",
		"B_skill",
		"B_skill2",
		"B_skill3",
		"B_skill4",
		"B_skill5",
		"B_summon",
		"B_stun",
		"B_damage",
		"B_die",
		"idle",
		"B_damage",
		"idle", // B_RESURRECT_END: back to standing after the resurrection.
		"wait",
		"cast",
		"dance",
		"confusion",
		"incurse",
		"confused",
		"idle_loop",
		"enter_arena",
		"enterarena_enemy",
		"magicstonearena_mine",
		"magicstonearena_enemy",
		"idle_action1",
		"idle_action2",
		"standby",
		"ready",
		"picked",
		"placed",
		"taunt",
		"win",
		"win_01",
		"joy_01",
		"stonecontact_01",
		"battle_stanby",
		"damage_04",
		"idle2",
		"special1",
		"stand",
		"raddy",
	};

	/// <summary>
	/// The clip state PlayQueued queued last; wrapMode reads and sets its wrap mode.
	/// </summary>
	private AnimationState queuedState;

	/// <summary>
	/// Queues the state's clip on this animation. NONE and COUNT have no clip and queue nothing.
	/// </summary>
	public TPOCharAnimation PlayQueued( CHAR_ANI_STATE state, QueueMode queueMode, PlayMode playMode )
	{
		// Cleared first so that a call queueing nothing leaves wrapMode on Default instead of an
		// earlier state. Returning this allows chaining such as PlayQueued(s, q, p).wrapMode =
		// WrapMode.Once.
		queuedState = null;
		// States whose named clip is not on this Animation are skipped as well.
		if ( state != CHAR_ANI_STATE.NONE && state != CHAR_ANI_STATE.COUNT && animation.GetClip( GetAnimationName(state) ) != null )
			queuedState = animation.PlayQueued( GetAnimationName(state), queueMode, playMode );
		return this;
	}

	/// <summary>
	/// The wrap mode of the clip queued last by PlayQueued; without one, setting does nothing.
	/// </summary>
	public WrapMode wrapMode
	{
		get { return ( queuedState != null ) ? queuedState.wrapMode : WrapMode.Default; }
		set { if ( queuedState != null ) queuedState.wrapMode = value; }
	}

	private string GetAnimationName(CHAR_ANI_STATE state)
	{
		// Plain array lookup with no range check: COUNT or any value past RADDY lies outside the
		// 53 entries and throws, and NONE yields an empty name.
		return charAniClipName[(int)state];
	}

	public void SetInfo( Unit unit_rsc, int layer, Camera camera )
	{
		// Only charImageID is taken from the unit; layer and camera are passed through unchanged.
		SetInfo( unit_rsc.charImageID, layer, camera );
	}
	
	private SpriteManager already_created_sm;

	public void SetInfo( int image_id, int layer, Camera camera )
	{
		charImageNumber = image_id;

		// Looked up under the parent, not this object; every tint and fade method below changes
		// this SpriteManager's material and does nothing while it is null.
		already_created_sm = transform.parent.gameObject.GetComponentInChildren<SpriteManager>();
		
		already_created_sm.gameObject.layer = layer;
		
		// Layers are set only on skinned meshes under this object, while Init enables those under
		// the whole parent.
		SkinnedMeshRenderer[] smr = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
	
		foreach ( SkinnedMeshRenderer mesh_rendered in smr )
		{
			mesh_rendered.gameObject.layer = layer;
		}
	}
	
	void OnDestroy()
	{
		if ( already_created_sm != null ) 
		{
			if ( already_created_sm.gameObject != null )
			{
				// Reading smr.material gives the renderer its own material instance, which Unity
				// does not destroy with the object, so it is destroyed here together with the
				// shared mesh.
				SkinnedMeshRenderer smr = already_created_sm.gameObject.GetComponent<SkinnedMeshRenderer>();
				if ( smr != null )
				{
					DestroyImmediate( smr.material );
					smr.material = null;

					DestroyImmediate( smr.sharedMesh );
					smr.sharedMesh = null;
				}
			}
		}

		aniParts = null;
		// Hands back the image id recorded by SetInfo.
		Game.Instance.unitCache.Release( charImageNumber );
	}

	public void SetAniState_Immediately( CHAR_ANI_STATE _aniState, float fadeTime = 0.0f )
	{
		// Unlike the AniState setter, this path applies no damage tint and no random start time
		// for looping clips, and it lets the caller choose the cross-fade length.
		if ( aniState == _aniState ) return;
	
		aniState = _aniState;

		if ( aniState == CHAR_ANI_STATE.NONE )
		{
			// When CHAR_ANI_STATE.NONE animation must be stopped
			animation.Stop();
		}
		else
		{
			animation.CrossFade( GetAnimationName(aniState), fadeTime );
		}
	}

	public CHAR_ANI_STATE GetAniState_WithMatchingAsClipName( string clipName )
	{
		// Indexing the Animation gives null for an unknown clip, which tests false and throws with
		// the name. The scan returns the first matching state, so shared names map to the earlier
		// one: "B_damage" gives B_DAMAGE, never B_DAMAGE_ONGROUND, and "idle" gives IDLE_ORIGIN.
		if ( animation[clipName] )
		{
			int index = 0;
			foreach ( string iter in charAniClipName )
			{
				if ( iter.Equals ( clipName ) ) return (CHAR_ANI_STATE)index;
				++index;
			}
			// Reached only when the Animation holds a clip whose name matches no table entry.
			throw new System.Exception ();
		}
		else
			throw new System.Exception ("clipName:"+clipName);
	}
	
	public bool IsStunning
	{
		get { return bStun; }
	}
	
	public void SetStun()
	{
		// The setter ignores an unchanged state, so calling this while already in B_STUN only sets
		// the flag.
		AniState = CHAR_ANI_STATE.B_STUN;
		bStun = true;
	}
	
	public void UnsetStun()
	{
		bStun = false;
		AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
	}
	
	public float GetCurrentAniTime( TPOCharAnimation.CHAR_ANI_STATE type ) // 애니메이션을 다돌린 시간(length)으로 리턴 
	{
		// This is the full clip length in seconds, not the time already played.
		if ( animation != null )
			return animation[GetAnimationName(type)].length;
		return 0.0f;
	}
	
	public CHAR_ANI_STATE AniState
	{
		get { return aniState; }
		set 
		{ 
			if ( aniState == value ) return;

			aniState = value;
		
			string anim_name = GetAnimationName(aniState);
		
			if ( aniState == CHAR_ANI_STATE.NONE )
			{
				// When CHAR_ANI_STATE.NONE animation must be stopped ( Unity 4 only )
				animation.Stop();
			}
			else
			{
				// The four damage states tint the material. B_CHAR_TAKEN_DAMAGE and B_CHAR_DIE use
				// dark red, while B_DAMAGE and B_DAMAGE_ONGROUND use white. Only
				// B_CHAR_TAKEN_DAMAGE also starts the UnitActor's DAMAGED animation, which SetAni
				// later waits on.
				if ( aniState == CHAR_ANI_STATE.B_DAMAGE || 
				     aniState == CHAR_ANI_STATE.B_DAMAGE_ONGROUND ||
				     aniState == CHAR_ANI_STATE.B_CHAR_TAKEN_DAMAGE ||
				     aniState == CHAR_ANI_STATE.B_CHAR_DIE )
				{
					if ( aniState == CHAR_ANI_STATE.B_CHAR_TAKEN_DAMAGE || aniState == CHAR_ANI_STATE.B_CHAR_DIE )
					{
						SetDamageColorRed();	// 카드 UI 캐릭터의 빨간색처리
						
						if ( aniState == CHAR_ANI_STATE.B_CHAR_TAKEN_DAMAGE )
						{
							UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
							ua.PlayUnitActorAni_Immediate(UnitActor.ANI_TYPE.DAMAGED);
						}
					}
					else
					{
						SetDamageColor();
					}
					
					isDamageColoring = true;
				}
				else if ( isDamageColoring )
				{
					SetOriginColor();
					
					isDamageColoring = false;
				}
				
				//make the idle_origin, idle animation to a different time value
				if ( anim_name.Length > 0 )
				{
					// time is in seconds, so a looping clip starts somewhere within its first
					// second, and characters idling together move out of step.
					if ( animation[anim_name].wrapMode == WrapMode.Loop )
					{
						animation[anim_name].time = Random.Range( 0.0f, 1.0f );
					}
					
					// A fade time of zero switches at once instead of blending.
					animation.CrossFade( anim_name, 0.0f );
				}
			}
		}
	}

	/// <summary>
	/// Update calls this every frame. Each branch checks whether the current clip has finished and,
	/// if so, moves on through the AniState setter. States with no branch, such as IDLE_ORIGIN,
	/// WALK and SELECT_LOOP, stay until a caller changes them.
	/// </summary>
	private void SetAni()
	{
		if ( aniState == CHAR_ANI_STATE.NONE )
		{
			// IT IS EXCEPTION.
		}
		else if ( aniState == CHAR_ANI_STATE.IDLE_ORIGIN )
		{
		}
		else if ( aniState == CHAR_ANI_STATE.WALK )
		{
		}
		else if ( aniState == CHAR_ANI_STATE.SELECT_UP )
		{
			// SELECT_UP plays through once and then hands over to SELECT_LOOP.
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false ) 
			{
				AniState = CHAR_ANI_STATE.SELECT_LOOP;
			}
		}
		else if ( aniState == CHAR_ANI_STATE.SELECT_LOOP )
		{
		}
		else if ( aniState == CHAR_ANI_STATE.SELECT_DOWN )
		{
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false ) 
			{
				if ( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE )
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
				else
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.CHEER )
		{
			// CHEER returns to idle only in battle or in the skill preview, and only when its clip
			// is set to play once; a looping cheer stays.
			if ( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI ) || 
				Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE )
			{
				if ( animation.IsPlaying( GetAnimationName(aniState) ) == false )
				{
					if ( animation[GetAnimationName(aniState)].wrapMode == WrapMode.Once )
					{
						AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
					}
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_SUMMON )
		{
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false ) 
			{
				OnSummonEnded();
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_SUMMON2 )
		{
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false )
			{
				OnSummonEnded();
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_DIE )
		{
			// DieChangeColor lowers the sprite alpha each frame. With dieTime 0.04 at speed 1, the
			// alpha drops from 1 to below zero after about 26 frames, or about 13 at double speed,
			// and it then returns false. For AUTO units it returns false at once, so their removal
			// waits only for the die clip.
			UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
			bool ani_playing = animation.IsPlaying( GetAnimationName(aniState) );
			
			bool is_final = DieChangeColor();
			
			if ( is_final == false ) // 죽는 떨림이 중단되면 이팩트의 소멸로 변경한다.
			{
				BattleSquadSlot squad = GetBattleEnemySquad( ua );	// 적군인지 체크해서...
				if ( squad == null )
					squad = GetBattleHeroSquad( ua );	// 아군인지 체크해서...
				
				// A non-AUTO unit whose fade has ended has its die clip cut off.
				if ( ani_playing == true )
				{
					if ( squad.unit_rsc.purpose_type != Unit.PurposeType.AUTO )
					{
						animation.Stop( GetAnimationName(aniState) );
					}
				}
				
				// Removal waits while the squad still plays an effect, and AUTO units also wait
				// for the die clip to stop. Removal marks the slot DISAPPEARING, stops animation
				// through NONE and refills the tint to opaque gray.
				if ( squad.isPlayEffect == false )
				{
					Unit.PurposeType purpose = squad.unit_rsc.purpose_type;
					if ( purpose == Unit.PurposeType.AUTO )
					{
						if ( ani_playing == false )
						{
							squad.status = BattleSquadSlot.STATUS_TYPE.DISAPPEARING;
							AniState = CHAR_ANI_STATE.NONE;

							DieOriginColor();
						}
					}
					else
					{
						squad.status = BattleSquadSlot.STATUS_TYPE.DISAPPEARING;
						AniState = CHAR_ANI_STATE.NONE;

						DieOriginColor();
					}
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_ATTACK || aniState == CHAR_ANI_STATE.B_DAMAGE )
		{
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false ) 
			{
				if ( bStun == false )
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
				else
				{
					AniState = CHAR_ANI_STATE.B_STUN;
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_DAMAGE_ONGROUND || aniState == CHAR_ANI_STATE.B_CHAR_DIE ) // 맞는 애니메이션인 경우 맞은 후 죽는 경우 처리... B_DIE로 넘어감.
		{
			// When the ground or card death clip ends, the slot becomes DYING and B_DIE takes
			// over; DieOriginColor refills dieColor to alpha 1, so the B_DIE fade starts fully
			// opaque.
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false )
			{
				UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
				BattleSquadSlot squad = GetBattleEnemySquad(ua);
				if ( squad == null ) squad = GetBattleHeroSquad(ua);
				
				squad.status = BattleSquadSlot.STATUS_TYPE.DYING;
				AniState = CHAR_ANI_STATE.B_DIE;

				DieOriginColor();
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_RESURRECT )
		{
			// A faster fade on its own color: 0.07 per frame at speed 1 passes zero after about 15
			// frames. The squad then starts its resurrection, and the state goes to NONE, which
			// stops animation.
			UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
			bool is_final = DieChangeColorForSoul();	// B_DIE는 일반적인 표현에 사용하므로 부활용으로.....
			
			if ( is_final == false )
			{
				BattleSquadSlot squad = GetBattleEnemySquad( ua );	// 적군인지 체크해서...
				if ( squad == null )
					squad = GetBattleHeroSquad( ua );	// 아군인지 체크해서...

				squad.StartResurrect();

				AniState = CHAR_ANI_STATE.NONE;

				DieOriginColorForSoul();
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_CHAR_IDLE )
		{
			// When the "B_summon" clip ends, the slot's message queue is checked for either of two
			// skill ids. The first match restores HP and clears the queue and buff texts; the
			// first id heals by the skill's effectValue, the second by a fixed 50.
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false )
			{
				UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
				BattleSquadSlot squad = GetBattleEnemySquad(ua);
				if ( squad == null ) squad = GetBattleHeroSquad(ua);

				bool bReturnFromDie = false;

				if ( squad.showMessageQue.Count > 0 )
				{
					foreach ( ShowMessageInfo ifnomation in squad.showMessageQue ) 
					{
						if ( ifnomation.skillInfo.skillId == 7203100 )	// 7203100 - 기혼자
						{
							// The break right after Clear stops the loop before it advances over
							// the collection it has just emptied.
							squad.showMessageQue.Clear();
							squad.effectInfoTexts.ClearTextsForBuff();
							squad.dyingEffectManager.AppendLimber();
							squad.effectInfoTexts.RecoveryHPWithAmount( ifnomation.skillInfo.effectValue, true, null );
							bReturnFromDie = true;
							break;
						}
						else if ( ifnomation.skillInfo.skillId == 1003101 )	// 1003101 - 부활
						{
							squad.showMessageQue.Clear();
							squad.effectInfoTexts.ClearTextsForBuff();
							squad.dyingEffectManager.AppendLimber();
							squad.effectInfoTexts.RecoveryHPWithAmount( 50, true, null );
							bReturnFromDie = true;
							break;
						}
					}
				}
				
				// Only a revived unit loses its stun here; UnsetStun already moves to IDLE_ORIGIN,
				// so the next line then changes nothing.
				if ( bReturnFromDie == true && bStun == true ) UnsetStun();

				AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_STUN )
		{
			// The unit leaves stun for idle only after the clip has stopped and UnsetStun has
			// cleared bStun.
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false )
			{
				if ( bStun == false )
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
				else
				{
					AniState = CHAR_ANI_STATE.B_STUN;
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_SKILL ||
			aniState == CHAR_ANI_STATE.B_SKILL2 ||
			aniState == CHAR_ANI_STATE.B_SKILL3 ||
			aniState == CHAR_ANI_STATE.B_SKILL4 ||
			aniState == CHAR_ANI_STATE.B_SKILL5 ||
			aniState == CHAR_ANI_STATE.B_BUFF ) 
		{
			if ( animation.IsPlaying( GetAnimationName(aniState) ) == false ) 
			{
				if ( bStun == false )
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
				else
				{
					AniState = CHAR_ANI_STATE.B_STUN;
				}
			}
		}
		else if ( aniState == CHAR_ANI_STATE.B_CHAR_TAKEN_DAMAGE ) 
		{
			// This state's own clip is "idle", so its end is judged by clip 6 of the UnitActor's
			// animation instead, and the red tint is cleared before leaving.
			UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
			if ( ua.animation.IsPlaying( UnitActorAnis.GetAniName(6) ) == false )
			{
				SetOriginColor();

				if ( bStun == false )
				{
					AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
				}
				else
				{
					AniState = CHAR_ANI_STATE.B_STUN;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets idle first, then looks the actor up in both squads; each match is marked ALIVE and has
	/// its magnification updated, and only a hero slot also gets ApplyActiveSkill2(true).
	/// </summary>
	private void OnSummonEnded()
	{
		AniState = CHAR_ANI_STATE.IDLE_ORIGIN;
		
		UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
		
		BattleSquadSlot hero_squad = GetBattleHeroSquad( ua );
		BattleSquadSlot enemy_squad = GetBattleEnemySquad( ua );

		if ( hero_squad != null )
		{
			hero_squad.status = BattleSquadSlot.STATUS_TYPE.ALIVE;
			hero_squad.ApplyActiveSkill2(true);
			hero_squad.unitActor.UpdateMagnification();
		}

		if ( enemy_squad != null )
		{
			enemy_squad.status = BattleSquadSlot.STATUS_TYPE.ALIVE;
			enemy_squad.unitActor.UpdateMagnification();
		}
	}

	public void Init()
	{
		// Must run once before Update will drive SetAni; HORIZONTAL mirrors the model by a 180
		// degree Y rotation, not by a negative scale.
		FLIP_TYPE flip_type = flipType;
		
		if ( flip_type == FLIP_TYPE.NONE )
		{
			gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		else if ( flip_type == FLIP_TYPE.HORIZONTAL )
		{
			gameObject.transform.localRotation = Quaternion.Euler(0, 180.0f, 0);
		}

		// Renderers are enabled across the whole parent hierarchy, not only under this object.
		SkinnedMeshRenderer[] smr = transform.parent.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach( SkinnedMeshRenderer mr in smr )
		{
			mr.enabled = true;
		}
		
		bInitialized = true;
	}
	// Update is called once per frame
	void Update()
	{
		if ( bInitialized == true )
		{
			if ( bRequstWaitAndPlayAni == false )
			{
				SetAni();
			}
		}
	}
	
	public void PlayAnimation( string name, float waitTime, float fadeTime, float animationTime )
	{
		 // SetAni stays paused from here until the coroutine has started the clip.
		 bRequstWaitAndPlayAni = true;
		 animationName = name;
		 
		 Coroutine co = StartCoroutine( WaitAndPlayAni( waitTime, fadeTime, animationTime ) );
	}
	
	public void PlayAnimationWithLoop( string name )
	{
		// The flag is set before the clip check, so when the clip is missing, SetAni stays paused
		// until StopAnimationWithLoop is called.
		bRequstWaitAndPlayAni = true;
		animationName = name;
		
		// sometimes error may occur.
		if ( animation.GetClip( animationName ) == null )
		{
			GameUI.ToastPopupMessege("Cannot find " + name + " animation!", 0 );
			return;
		}
		
		animation.CrossFade( animationName, 0.0f );
		// Saves and overrides the Animation component's wrap mode, not this clip state's own.
		prevWrapMode = animation.wrapMode;
		animation.wrapMode = WrapMode.Loop;
	}
	
	public void StopAnimationWithLoop()
	{
		bRequstWaitAndPlayAni = false;
		// Without an earlier successful PlayAnimationWithLoop, this writes whatever prevWrapMode
		// holds, which is WrapMode.Default if it was never set.
		animation.wrapMode = prevWrapMode;
	}
	
	IEnumerator WaitAndPlayAni( float waitTime, float fadeTime, float animationTime )
	{
		yield return new WaitForSeconds(waitTime);
		
		// Start time is picked in seconds between 0 and animationTime, for example 0.4 with
		// animationTime 1.5, so characters given the same clip play out of step.
		animation[animationName].time = Random.Range(0.0f, animationTime);
		animation.CrossFade( animationName, fadeTime );

		bRequstWaitAndPlayAni = false;
	}
	
	/// <summary>
	/// Finds ua's slot in the ally squad: the skill preview popup's squad while that sub-state is
	/// stacked, otherwise the running battle's. Callers try GetBattleEnemySquad first and fall back
	/// to this.
	/// </summary>
	private BattleSquadSlot GetBattleHeroSquad( UnitActor ua )
	{
		BattleSquadSlot returnval = null;

		if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI ) )
		{	   	  
			SkillPreviewPopupState spps = (SkillPreviewPopupState)Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI );
			returnval = spps.allySquad.GetSquadSlot( ua );
		} 
		else {

			returnval = Battle.Instance.heroSquad.GetSquadSlot( ua );
		}

		return returnval;
	}
	
	private BattleSquadSlot GetBattleEnemySquad( UnitActor ua )
	{
		BattleSquadSlot returnval = null;

		if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI ) )
		{
			SkillPreviewPopupState spps = (SkillPreviewPopupState)Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI );
			returnval = spps.enemySquad.GetSquadSlot( ua );
		} 
		else {

			returnval = Battle.Instance.enemySquad.GetSquadSlot( ua );
		}
		
		return returnval;
	}
		
	/// <summary>
	/// Matches the four states that apply a damage tint in the AniState setter.
	/// </summary>
	public bool IsPlayingDamageAnimation()
	{
		bool returnValue = false;
		if ( AniState == CHAR_ANI_STATE.B_DAMAGE ||
			AniState == CHAR_ANI_STATE.B_CHAR_TAKEN_DAMAGE ||
			AniState == CHAR_ANI_STATE.B_DAMAGE_ONGROUND ||
			AniState == CHAR_ANI_STATE.B_CHAR_DIE )
		{
			returnValue = true;
		}
		
		return returnValue;
	}
	
	public void SetColor( UnityEngine.Color color )
	{
		// Passing true includes inactive children; the tint methods below change only the
		// SpriteManager material.
		SpriteRoot[] sprite_roots = gameObject.GetComponentsInChildren<SpriteRoot>(true);
		foreach ( SpriteRoot sprite_root in sprite_roots )
		{
			sprite_root.SetColor( color );
		}
	}

	/// <summary>
	/// Tints for the SpriteManager material: m_originColor is the resting gray that damage states
	/// return to, m_damageColor is white for hits, m_damageColorRed marks card UI hits and deaths,
	/// and m_darkColor is darker than the resting gray.
	/// </summary>
	private static Color m_damageColorRed = new Color( 0.5f, 0.0f, 0.0f, 1.0f );
	private static Color m_damageColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	
	private static Color m_originColor = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
	private static Color m_darkColor = new Color( 0.25f, 0.25f, 0.25f, 1.0f );	//닷지효과.

	public void SetDamageColorRed()
	{
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = m_damageColorRed;
		}
	}
	
	public void SetDamageColor()
	{
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = m_damageColor;
		}
	}
	
	public void SetOriginColor()
	{
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = m_originColor;
		}
	}
	
	public void SetDarkColor()
	{
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = m_darkColor;
		}
	}
	
	/// <summary>
	/// Alpha lost per frame by the die fades, before the battle speed multiplier is applied.
	/// </summary>
	private static float dieTime = 0.04f;
	private static float dieTimeSoul = 0.07f;
	
	/// <summary>
	/// Working colors whose alpha the fades lower; DieOriginColor and DieOriginColorForSoul refill
	/// them from dieOriginalColor.
	/// </summary>
	private Color dieColor;
	private Color dieColorSoul;
	
	private static Color dieOriginalColor =  new Color( 0.5f, 0.5f, 0.5f, 1.0f );
	
	public void DieOriginColor() {
		dieColor = dieOriginalColor;
		
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = dieColor;
		}	
	}
	
	/// <summary>
	/// Returns true while the fade should go on, and false at once for an AUTO unit. Otherwise it
	/// returns false once alpha is below zero; the check comes before the decrement, so the frame
	/// that crosses zero still writes a negative alpha. Without a SpriteManager it returns true.
	/// </summary>
	public bool DieChangeColor()
	{
		SpriteManager sm = already_created_sm;
		UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();
		BattleSquadSlot squad = GetBattleEnemySquad(ua);
		if ( squad == null ) {
			squad = GetBattleHeroSquad(ua);
		}
		
		if ( squad != null ) {
			if ( squad.unit_rsc.purpose_type == Unit.PurposeType.AUTO ) {
				return false;
			} 
		}

		if ( sm )
		{
			if ( dieColor.a < 0.0f )
				return false;
				
			dieColor.a -= dieTime * Game.battle.GetCurSpeedMultifly();
			
			sm.renderer.material.color = dieColor;
		}
		
		return true;
	}
	
	public void DieOriginColorForSoul() {
		dieColorSoul = dieOriginalColor;
		
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			sm.renderer.material.color = dieColorSoul;
		}	
	}
	
	/// <summary>
	/// Same steps as DieChangeColor without the AUTO check, using dieColorSoul and dieTimeSoul.
	/// </summary>
	public bool DieChangeColorForSoul()
	{
		SpriteManager sm = already_created_sm;
		
		if ( sm )
		{
			if ( dieColorSoul.a < 0.0f )
				return false;

			dieColorSoul.a -= dieTimeSoul * Game.battle.GetCurSpeedMultifly();
			
			sm.renderer.material.color = dieColorSoul;
		}
		
		return true;
	}

	private static float resurrectTime = 0.03f;
	private static Color m_resurrectOriginColor = new Color( 0.5f, 0.5f, 0.5f, 0.0f);
	
	/// <summary>
	/// Coroutine that fades the material from transparent gray to opaque, starting after the
	/// current frame ends. Each step adds 0.03 times the speed multiplier and waits at least 0.01
	/// s, so at speed 1 it takes 34 steps (0.99 after 33, 1.02 after 34).
	/// </summary>
	public IEnumerator ResurrectChangeColor()
	{
		yield return new WaitForEndOfFrame();
		
		SpriteManager sm = already_created_sm;
		if ( sm )
		{
			Color resurrect_color = m_resurrectOriginColor;

			while ( resurrect_color.a < 1.0f )
			{
				resurrect_color.a += resurrectTime * Game.battle.GetCurSpeedMultifly();
				sm.renderer.material.color = resurrect_color;
				
				yield return new WaitForSeconds( 0.01f );
			}

			// Pins alpha to exactly 1 after the overshoot of the last step.
			resurrect_color.a = 1.0f;

			sm.renderer.material.color = resurrect_color;
		}
		
		yield return null;
	}

	/// <summary>
	/// Plays index 2 of UnitActorAnis for STANID magnification and 3 otherwise on the given actor;
	/// the result of Play is dropped.
	/// </summary>
	public void PlayCastScale( UnitActor ua )
	{
		int anim_state = 2;	// cast_up
		if ( ua.GetMagnificationType() != UnitActor.MAGNIFICATION_TYPE.STANID ) anim_state = 3;	// cast_uppls

		bool playsucceed = ua.animation.Play( UnitActorAnis.GetAniName(anim_state) );
	}

	/// <summary>
	/// Same choice between 4 and 5; IsPlayReturnScale checks the same pair on the parent's
	/// UnitActor.
	/// </summary>
	public void PlayReturnScale( UnitActor ua )
	{
		int anim_state = 4;	// cast_end
		if ( ua.GetMagnificationType() != UnitActor.MAGNIFICATION_TYPE.STANID ) anim_state = 5;	// cast_endpls
		
		bool playsucceed = ua.animation.Play( UnitActorAnis.GetAniName(anim_state) );
	}

	public bool IsPlayReturnScale()
	{
		UnitActor ua = (UnitActor)transform.parent.gameObject.GetComponent<UnitActor>();

		int anim_state = 4;	// cast_end
		if ( ua.GetMagnificationType() != UnitActor.MAGNIFICATION_TYPE.STANID ) anim_state = 5;	// cast_endpls

		return ua.animation.IsPlaying( UnitActorAnis.GetAniName(anim_state) );
	}
}
