/*
 * Turns animation events from clips on this GameObject into scene changes: showing or hiding the
 * sprites and texts under it, switching child objects on or off, and playing sounds and camera
 * clips. StartColorChange collects the SpriteRoot and SpriteText children once into cached arrays
 * and unhides them. It then starts the AniEventPump coroutine, which writes each child's color
 * back and polls every 0.0416 s until the object's animation stops. FinishColorChange stops all
 * coroutines and disables the component. The outline coroutine reads the same cached text array,
 * so it does something only after StartColorChange has filled it. SetRoutine and OnCompleted form
 * a separate repeat-count callback chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class AniEvent : MonoBehaviour
{
	/// <summary>
	/// Filled on the first StartColorChange and not refreshed afterwards, so children added later
	/// are neither unhidden nor recolored; emptied in OnDestroy.
	/// </summary>
	SpriteRoot[] AlphaBlendSpriteChilds;
	SpriteText[] AlphaBlendTextChilds;
	/// <summary>
	/// Invoked by OnCompleted once per call until RepeatCount runs out, then set to null.
	/// </summary>
	System.Action CompletedCallback;
	/// <summary>
	/// Remaining OnCompleted calls; it is decremented after each CompletedCallback run.
	/// </summary>
	int RepeatCount;
	/// <summary>
	/// Invoked once, after the last repeat, and then set to null.
	/// </summary>
	System.Action RoutineCompletedCallback;
	/// <summary>
	/// Loop flag for AniEventPump. StartColorChange sets it; the pump clears it when the animation
	/// stops or is missing, and FinishColorChange clears it too.
	/// </summary>
	bool pumpIsRunning = false;
	/// <summary>
	/// Loop flag for UpdateOutLineColor.
	/// </summary>
	bool isOutLineAni = false;
	bool test;
	/// <summary>
	/// Static scratch vector shared by every instance, used to copy a color before writing it back.
	/// </summary>
	static Vector4 m_vector = new Vector4(0, 0, 0, 0);
	/// <summary>
	/// Created lazily by AnimationEventAdded; entries are only added, never removed.
	/// </summary>
	List<string> animationEventNames;
	
	/// <summary>
	/// Starts the pump at once, so any object carrying this component begins with its sprites and
	/// texts unhidden.
	/// </summary>
	private void Start ()
	{		
		StartColorChange();
	}

	/// <summary>
	/// Started by name from StartColorChange. It first writes each cached child's own color back,
	/// skipping null entries, and then polls about 24 times a second while pumpIsRunning.
	/// </summary>
	IEnumerator AniEventPump ()
	{
		if( AlphaBlendSpriteChilds!= null && AlphaBlendSpriteChilds.Length >0 )
		{
			foreach( SpriteRoot child in AlphaBlendSpriteChilds )
			{
				if( child != null ) 
				{
					m_vector.Set( child.Color.r, child.Color.g, child.Color.b, child.Color.a );
					child.SetColor((Color)m_vector);
				}
			}
		}
				
		if( AlphaBlendTextChilds != null && AlphaBlendTextChilds.Length > 0 )
		{
			foreach( SpriteText child in AlphaBlendTextChilds )
			{
				if( child!= null ) 
				{
					m_vector.Set( child.Color.r, child.Color.g, child.Color.b,child.Color.a );
					child.Color = (Color)m_vector;
				}
			}
		}
		
		//Loop
		while( pumpIsRunning )
		{
			yield return new WaitForSeconds(0.0416f);
			// The loop ends on the first poll where the legacy Animation component is missing or
			// no longer playing. Ending it does not disable the component.
			if(gameObject.animation)
			{
				if( gameObject.animation.isPlaying == false)
				{
					pumpIsRunning = false;
				}
			}
			else
			{
				pumpIsRunning = false;
			}
		}
	}


	/**
	 * Animation Event version
	 */
	public bool AnimationEventAdded( string animationEventName )
	{
		if( animationEventNames == null )
			animationEventNames = new List<string>();

		// There is duplicated Animation Event!
		foreach( string aniEvent in animationEventNames ) {
			if( aniEvent == animationEventName ) {
				return true;
			}
		}
		animationEventNames.Add( animationEventName );
		return false;
	}

	public void MenuBoardIn_End_AnimationEvent()
	{
		// Both child paths must exist under this object, or reading .gameObject from a null Find
		// result throws. The open button is hidden and the close button shown, each reset to
		// opaque white.
		GameObject openButton = gameObject.transform.Find("MenuopenButtonGroup").Find("Menuopen Button").gameObject;
		openButton.GetComponent<UIButton>().Hide(true);
		openButton.GetComponent<UIButton>().SetColor(new Color(1f, 1f, 1f, 1f));

		GameObject closeButton = gameObject.transform.Find("MenucloseButtonGroup").Find("Menuclose Button").gameObject;
		closeButton.GetComponent<UIButton>().Hide(false);
		closeButton.GetComponent<UIButton>().SetColor(new Color(1f, 1f, 1f, 1f));
	}

#region Battle
	/// <summary>
	/// Both start events restart the pump through StartColorChange, which also re-enables the
	/// component if FinishColorChange disabled it.
	/// </summary>
	public void ItemAniAlphaBlendStart_End_AnimationEvent()
	{
		StartColorChange();
	}

	public void ItemAniAlphaBlendRecursuvelyStart_End_AnimationEvent()
	{
		StartColorChange ();
	}

	/// <summary>
	/// Stops the color change; it sets no color itself.
	/// </summary>
	public void OnlySpriteSetColor_Start_AnimationEvent()
	{
		FinishColorChange();
	}

	public void ItemAniAlphaBlendFinish_End_AnimationEvent()
	{
		FinishColorChange();
	}

	public void CardScaleUpAni_End_AnimationEvent()
	{
		// Chains into the "Card_magic_rotate" clip on the same Animation component, which must be
		// present.
		gameObject.animation.Play ("Card_magic_rotate");
	}
	
	public void CombatDamageNumberAni_End_AnimationEvent()
	{
		// Deactivating the object also stops its running coroutines.
		gameObject.SetActive( false );
	}

	public void FinishedAnimationObjectSetInactive_End_AnimationEvent()
	{
		gameObject.SetActive (false);
	}
#endregion

#region GUI_Animations

	//EZGUI Animation is not helpful for hiding sprites,
	//because the EZGUI Animation does not works on LateUpdate method.
	//So, we have to imitate 1 Frame step activity for hiding and ordering the GUI Objects.
	//1st Step: Play the hiding animation and disable to play animation
	//2nd Step: At the moment the animation is OFF, make the game object's sprites to be invisible.
	public void Hide_EZ_GUI_Object_AnimationEvent()
	{
		// Only this object's own SpriteRoot and SpriteText are hidden, not its children. Alpha is
		// reset to 1 so that the object appears fully opaque when it is shown again.
		SpriteRoot contentHSpriteRoot = gameObject.GetComponent<SpriteRoot> ();
		if (contentHSpriteRoot != null) {
			contentHSpriteRoot.Hide (true);
			contentHSpriteRoot.SetColor (new Color (1f, 1f, 1f, 1f));
		}

		SpriteText contentHSpriteText = gameObject.GetComponent<SpriteText> ();
		if (contentHSpriteText != null) {
			contentHSpriteText.Hide (true);
			contentHSpriteText.SetColor (new Color (1f, 1f, 1f, 1f));

		}
	}

	public void SummonDisplayUI_ActivateHeroModel_AnimationEvent()
	{
		// Only the inner lookup is null-checked; "07CharacterEF" must exist.
		Transform heroModel = gameObject.transform.Find("07CharacterEF").Find("HeroModel");
		if (heroModel != null) {
			heroModel.gameObject.SetActive (true);
		}
	}

	public void Hide_Sprite_AnimationEvent()
	{
		// Both hide events go through SetInvisibleSprites.
		SetInvisibleSprites ();
	}
	
	public void Hide_AllChildrenSpritesAndTextSprites_AnimationEvent()
	{
		SetInvisibleSprites ();
	}

	public void Finish_BuffIconOff()
	{
		// Returns the icon to a "BuffIconPool" child of its grandparent and zeroes its local
		// position. A SpriteRoot on this object and that pool object must both exist.
		SpriteRoot spriteRoot = gameObject.GetComponent<SpriteRoot> ();
		spriteRoot.Hide (true);
		Transform parent = spriteRoot.gameObject.transform.parent.parent;
		spriteRoot.gameObject.transform.parent = parent.Find ("BuffIconPool");
		spriteRoot.gameObject.transform.localPosition = Vector3.zero;
	}

#endregion

#region Achievement
	public void FinishAchievementGuide_OFF_ANI()
	{
		Game.instance.FinishAchievementGuide ();

	}
#endregion

#region WorldBoss
	public void WorldBossEarthquakeAniCompleted()
	{
		// Stops whatever clip the field camera is playing.
		Game.fieldCam.animation.Stop ();
	}
#endregion
#region Tutorial
	public void TutorialPunirLandingQuake()
	{
		// The camera shakes only while the BeforeMaxLevelBattle tutorial is not yet cleared.
		if( TutorialManager.IsTutorialCleared( TutorialManager.TutorialType.BeforeMaxLevelBattle ) )
			return;
		
		Game.fieldCam.animation.Play ("CameraEarthquake_short");
	}
#endregion
	
	/// <summary>
	/// With count 3, OnCompleted runs action on calls 1, 2 and 3 and runs routineAction after the
	/// third, and a fourth call returns at once. A count of 0 or less still runs action once,
	/// because --0 gives -1.
	/// </summary>
	public void SetRoutine(System.Action action, int count = 1, System.Action routineAction = null)
	{
		CompletedCallback = action;
		RepeatCount = count;
		RoutineCompletedCallback = routineAction;
	}

	public void OnCompleted()
	{
		if(CompletedCallback == null) return;
		
		CompletedCallback();
		
		if(--RepeatCount <= 0)
		{
			CompletedCallback = null;
			
			if(RoutineCompletedCallback == null) return;
			
			RoutineCompletedCallback();
			RoutineCompletedCallback = null;
		}
	}	
	
	/// <summary>
	/// Fades out "Item/sprite" in five steps scheduled at 0, 0.05, 0.10, 0.15 and 0.20 s. Each step
	/// lowers the alpha of every sprite and text under it, inactive ones included, by 0.2, so a
	/// starting alpha of 1 reaches about 0. Each step queries the children again, so children added
	/// between steps are faded too.
	/// </summary>
	public void HiddenItemByOneSecond()
	{
		GameObject item = transform.Find ("Item/sprite").gameObject;
		
		for( int idx=0; idx < 5; idx++ )
		{
			GameUI.Instance.DelayedAction (() => 
            {
			    SpriteRoot[] sprite = item.GetComponentsInChildren<SpriteRoot>(true);

			    foreach( SpriteRoot s in sprite )
			    {
				    Color color = s.Color;
				    color.a -= 0.2f;
				    s.Color = color;
			    }

			    SpriteText[] text = item.GetComponentsInChildren<SpriteText>(true);

			    foreach( SpriteText t in text )
			    {
				    Color txtColor = t.Color;
				    txtColor.a -= 0.2f;
				    t.Color = txtColor;
			    }
            }, 0.05f * idx);			
		}
	}

	private void OnDestroy()
	{
		// Drops the references to the cached children when the object is destroyed.
		if( AlphaBlendSpriteChilds != null )
		{
			for( int i = 0; i < AlphaBlendSpriteChilds.Length; ++i )
				AlphaBlendSpriteChilds[ i ] = null;
			
			AlphaBlendSpriteChilds = null;
		}
		
		if( AlphaBlendTextChilds != null )
		{
			for( int i = 0; i < AlphaBlendTextChilds.Length; ++i )
				AlphaBlendTextChilds[ i ] = null;
			
			AlphaBlendTextChilds = null;
		}
	}

	public void SetInvisibleSprites ()
	{
		// Without the includeInactive argument, inactive children are skipped; this object's own
		// components are included.
		SpriteRoot[] sprite = gameObject.GetComponentsInChildren<SpriteRoot>();
		
		foreach( SpriteRoot s in sprite )
		{
			s.Hide(true);
		}
		
		SpriteText[] text = gameObject.GetComponentsInChildren<SpriteText>();
		
		foreach( SpriteText t in text )
		{
			t.Hide(true);
		}

    }
	
	/// <summary>
	/// The arrays are collected only when null, so later calls reuse the first set.
	/// </summary>
	public void StartColorChange ()
	{
		if( enabled == false )
		{
			enabled = true;
		}
		
		pumpIsRunning = true;

		if (AlphaBlendSpriteChilds == null) AlphaBlendSpriteChilds = gameObject.GetComponentsInChildren<SpriteRoot> ();
		foreach (SpriteRoot child in AlphaBlendSpriteChilds)
			child.Hide (false);

		if (AlphaBlendTextChilds == null) AlphaBlendTextChilds = gameObject.GetComponentsInChildren<SpriteText> ();
		foreach (SpriteText child in AlphaBlendTextChilds)
			child.Hide (false);

		// This also stops an outline coroutine started by StartOutLineColorChange, and it
		// guarantees that only one pump runs.
		StopAllCoroutines();
		StartCoroutine( "AniEventPump" );
    }
	
	public void FinishColorChange ()
	{
		// Setting enabled to false does not stop coroutines, so they are stopped explicitly first.
		StopAllCoroutines();
		
		pumpIsRunning = false;
		isOutLineAni = false;
		enabled = false;
    }
	
	public void FinishColorChangeAndHide ()
	{
		// Hides the sprites first, then stops the color change.
		SetInvisibleSprites();
		FinishColorChange();
	}

	public void SetInvisible()
	{
		// A BonusMobCounter must sit on the parent.
		transform.parent.gameObject.GetComponent<BonusMobCounter>().SetVisible( false );
	}
#region Sound

	// for Unit animatiooon

	// combat
	public void OnEvent_Enchant()
	{
		Game.twSound.SE_Play("General_Item_Consolidation", false);
	}

	public void OnPrologueSound(int num)
	{
		// Event values 1 to 12 each play one sound effect; any other value does nothing.
		switch (num) {
		case 1:
			Game.twSound.SE_Play("p1.Start_star_0sec", false);
			break;
		case 2:
			Game.twSound.SE_Play("p2.Whoosh_star_4.5-5.0sec", false);
			break;
		case 3:
			Game.twSound.SE_Play("p3.Arrive_star_10.5Sec", false);
			break;
		case 4:
			Game.twSound.SE_Play("p4.PassBy_star_13Sec", false);
			break;
		case 5:
			Game.twSound.SE_Play("p5.Appear_RuneBoard_16Sec", false);
			break;
		case 6:
			Game.twSound.SE_Play("p6.PutIn_Runex5_16~Sec", false);
			break;
		case 7:
			Game.twSound.SE_Play("p7.Appear_Monsterx4_26~Sec", false);
			break;
		case 8:
			Game.twSound.SE_Play("p8.Appear_Dragon_30Sec", false);
			break;
		case 9:
			Game.twSound.SE_Play("p8.Impact_DragonEye_37Sec", false);
			break;
		case 10:
			Game.twSound.SE_Play("p9.Awake_Dragon_49Sec", false);
			break;
		case 11:
			Game.twSound.SE_Play("p9.Beam_Volcano_39Sec", false);
			break;
		case 12:
			Game.twSound.SE_Play("p10.Fly&Landing_Dragon_56Sec", false);
			break;
		default:
			break;
		}
	}

	// for Event 승천의 기린 Animation Event
	public void OnEvent_Jump_start()
	{
		// Needs a live Battle instance with its canvas.
		Battle.Instance.battleCanvasRoot.BattleMessage.ShowCutOutText ();
    }
	
#endregion Sound

#region OutLine_Control
	/// <summary>
	/// Started by name so that FinishOutLineColorChange can stop it by name.
	/// </summary>
	public void StartOutLineColorChange ()
	{
		isOutLineAni = true;
		StartCoroutine( "UpdateOutLineColor" );
    }
	
	public void FinishOutLineColorChange ()
	{
		isOutLineAni = false;
		StopCoroutine("UpdateOutLineColor");

	}

	IEnumerator UpdateOutLineColor()
	{
		// The coroutine ends at once unless StartColorChange has already cached a non-empty text
		// array.
		if( AlphaBlendTextChilds != null && AlphaBlendTextChilds.Length > 0 )
		{
			while(isOutLineAni)
			{
				foreach( SpriteText child in AlphaBlendTextChilds )
				{
					if( child!= null ) 
					{
						child.UpdateOutLineColor();
					}
				}
				// WaitForSeconds resumes no earlier than the next frame, so at usual frame rates
				// this runs about once per frame.
				yield return new WaitForSeconds(0.01f);
			}
		}
	}
#endregion
	
	/// <summary>
	/// Cached result of a scene search for "Narration". Each handler refills it when it is null,
	/// and segment 7 OFF clears it.
	/// </summary>
	GameObject m_narrationObj;
	/// <summary>
	/// Each ON/OFF pair switches the child whose name is its number.
	/// </summary>
	public void Prologue_Naration_1__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("1").gameObject.SetActive (true);
	}
	public void Prologue_Naration_1__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("1").gameObject.SetActive (false);
	}

	public void Prologue_Naration_2__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("2").gameObject.SetActive (true);
	}
	public void Prologue_Naration_2__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("2").gameObject.SetActive (false);
	}

	public void Prologue_Naration_3__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("3").gameObject.SetActive (true);
	}
	public void Prologue_Naration_3__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("3").gameObject.SetActive (false);
	}

	public void Prologue_Naration_4__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("4").gameObject.SetActive (true);
	}
	public void Prologue_Naration_4__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("4").gameObject.SetActive (false);
	}

	public void Prologue_Naration_5__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("5").gameObject.SetActive (true);
	}
	public void Prologue_Naration_5__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("5").gameObject.SetActive (false);
	}

	public void Prologue_Naration_6__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("6").gameObject.SetActive (true);
	}
	public void Prologue_Naration_6__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("6").gameObject.SetActive (false);
	}

	public void Prologue_Naration_7__ON()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("7").gameObject.SetActive (true);
	}
	public void Prologue_Naration_7__OFF()
	{
		if (m_narrationObj == null)	m_narrationObj = GameObject.Find ("Narration");
		m_narrationObj.transform.Find ("7").gameObject.SetActive (false);
		// Cleared so that a later prologue searches the scene again.
		m_narrationObj = null;
	}

	public void SideIconDisable()
	{
		gameObject.SetActive (false);
	}

	public void SideIconEnable()
	{
		gameObject.SetActive (true);
	}

}
