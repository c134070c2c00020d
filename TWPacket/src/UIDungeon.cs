/*
 * Abstract base for a dungeon button on the world map, with its selection state shared by all
 * buttons through static fields. Each instance joins a static list in Awake. Static fields hold
 * the currently selected button and the most recently selected one. After Init binds a Dungeon, a
 * tap goes to OnDungeonButton, which asks the subclass's CheckOpenable and then calls Select.
 * Select closes earlier selections, runs the subclass's OpenEffect and OpenUI, and then records
 * this button. The title helpers drive the title animation clips and the scrolling name that
 * subclasses use for their effects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using GarsaTo;

public abstract partial class UIDungeon : MonoBehaviour
{
	/// <summary>
	/// Null between Awake and Init; GetGameObject and the difficulty helpers read it from every
	/// listed button.
	/// </summary>
	private Dungeon dungeon = null;
	
	private UIButton uiButton = null;
	private SpriteRoot lockSprite = null;
	private Transform title = null;
	private AutoScrollText titleScrollName = null;

	private static UIStageList uiStageList = null;

	/// <summary>
	/// Shared by every subclass: Awake adds to it, TrimList drops destroyed entries and DestroyAll
	/// empties it.
	/// </summary>
	private static List<UIDungeon> uiDungeonList = new List<UIDungeon>();
	private static UIDungeon uiDungeonSelected;//スライドで画面外に行く時も保存しておくため、静的
	private static UIDungeon uiPrevSelectedDungeon;//直近に選択してほかのダンジョンを選択すると消えるものは、こちらで
	
	protected abstract void OpenUI();
	protected abstract void CloseUI();
	protected abstract bool CheckOpenable();
	protected abstract bool IsLocked();
	
	protected abstract void OpenEffect();	//ダンジョンが選択された時の演出
	protected abstract void CloseEffect(bool bImmediately);
	protected abstract void ResumeNameText();

	/// <summary>
	/// Only the selected button restarts its title animation when it becomes active again.
	/// </summary>
	void	OnEnable()//スライドで見えなくならないよう
	{
		if( DungeonSelected == this )
		{
			ResumeNameText();
		}
	}
	
	public static UIDungeon	DungeonSelected
	{
		get
		{
			return uiDungeonSelected;
		}
	}

	public static UIDungeon	PrevSelectedDungeon
	{
		get
		{
			return uiPrevSelectedDungeon;
		}
		set
		{
			uiPrevSelectedDungeon = value;
		}
	}
	
	/// <summary>
	/// Unlike Deselect, clears both references without running any close effect or CloseUI.
	/// </summary>
	public static void	DungeonSelectedClear()
	{
		uiPrevSelectedDungeon = null;
		uiDungeonSelected = null;
	}

	public static UIStageList	StageList
	{
		get
		{
			return uiStageList;
		}
		// The world map sets the stage list it opens for the selected dungeon.
		set
		{
			uiStageList = value;
		}
	}

	private void	OnDungeonButton( ref POINTER_INFO	info )
	{
		if( info.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}

		// CheckOpenable may show its own message; a false result ends the tap without selecting.
		if( CheckOpenable() == false )
		{
			return;
		}
		
		Select();
	}
	
	void OnUnlockButton( ref POINTER_INFO info )
	{
	}
	
	private void	Awake()
	{
		if( uiDungeonList == null )
		{
			uiDungeonList = new List< UIDungeon >();
		}
		// Dungeon is normally still unbound this early, so IsExist then matches only this same
		// instance.
		if( IsExist( this ) == false )
		{
			uiDungeonList.Add( this );
		}
		
		// Any button that wakes clears the shared selection and stage list for all buttons.
		uiDungeonSelected = null;
		uiPrevSelectedDungeon = null;
		uiStageList = null;
		dungeon = null;
		
		uiButton = transform.Find( "Dungeon" ).GetComponent< UIButton >();
		
		lockSprite = transform.Find( "Lock" ).GetComponent< PackedSprite >();
		title = transform.Find( "Title" );
		titleScrollName = transform.Find( "Title/Title/Text_DungeonName" ).GetComponent< AutoScrollText >();
		titleScrollName.scrollDuration = 2.0f;
	}
	
	/// <summary>
	/// Destroys the components, not their GameObjects.
	/// </summary>
	public static void DestroyAll()
	{
		// Object.Destroy takes effect at the end of the frame, but the list is emptied at once.
		foreach( UIDungeon u in uiDungeonList )
		{
			Destroy(u);
		}
		uiDungeonList.Clear();
	}
	
	public static List< UIDungeon >	DungeonList
	{
		get
		{
			return uiDungeonList;
		}
	}

	/// <summary>
	/// Matches first by instance, then by dungeon id; a button with no Dungeon matches only itself.
	/// </summary>
	public static bool IsExist( UIDungeon uiDungeon )
	{
		//同一インスタンスのチェック
		if( uiDungeonList.Contains( uiDungeon ) )
		{
			return true;
		}
		
		//ダンジョンのチェック
		if( uiDungeon.Dungeon == null )
		{
			return false;
		}		
		foreach( UIDungeon ui in uiDungeonList )
		{
			// Destroyed entries compare equal to null through Unity's overloaded == and are
			// skipped.
			if( ui == null )
			{
				continue;
			}
			if( ui.Dungeon.dungeonId == uiDungeon.Dungeon.dungeonId )
			{
				return true;
			}
		}
		
		return false;
	}

	public static void TrimList()
	{
		// Walks backward so that a removal does not shift the entries still to be visited.
		for( int i=uiDungeonList.Count-1 ; i>=0 ; i-- )
		{
			UIDungeon dungeon = uiDungeonList[i];
			if( dungeon == null )
			{
				uiDungeonList.Remove(dungeon);	
			}
		}
	}
	
	/// <summary>
	/// Returns the button whose dungeon is the index-th entry of that category in Game.dungeonSet,
	/// or null. For example, TOWER with index 1 compares each button's dungeonId with
	/// categoryList[(int)TOWER].dungeons[1].dungeonId.
	/// </summary>
	public static GameObject GetGameObject( Dungeon.DUNGEON_CATEGORY category, int index = 0 )
	{
		TrimList();
		
		foreach( UIDungeon ui in uiDungeonList )
		{
			switch( category )
			{
			case Dungeon.DUNGEON_CATEGORY.NORMAL:
			case Dungeon.DUNGEON_CATEGORY.BTS:
			case Dungeon.DUNGEON_CATEGORY.FARMING_EQUIP:
			case Dungeon.DUNGEON_CATEGORY.FARMING_JEWEL:
			case Dungeon.DUNGEON_CATEGORY.SCENARIO1:
			case Dungeon.DUNGEON_CATEGORY.TOWER:
			case Dungeon.DUNGEON_CATEGORY.PVP:
			case Dungeon.DUNGEON_CATEGORY.SECRET:
			case Dungeon.DUNGEON_CATEGORY.WORLD_BOSS:
				{
					DungeonCategory category2 = Game.dungeonSet.categoryList[(int)category];
					// An out-of-range index returns null on the first pass, and an empty button
					// list also ends in null.
					if( ( 0 <= index ) &&
					    ( index < category2.dungeons.Count ) )
					{
						if( ui.Dungeon.dungeonId == category2.dungeons[index].dungeonId )
						{
							return ui.gameObject;
						}
					}
					else
					{
						return null;
					}
					break;
				}
			// Categories not listed above give null without checking any button.
			default:
				{
					return null;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Only buttons in the NORMAL category play the fade-out clip.
	/// </summary>
	public static void	PlayDifficultyChangeAll()
	{
		TrimList();
		
		foreach( UIDungeon ui in uiDungeonList )
		{
			switch( ui.Dungeon.category )
			{
			case Dungeon.DUNGEON_CATEGORY.NORMAL:
				{
					ui.PlayDifficultyChange();
					break;
				}
			}
		}
	}

	/// <summary>
	/// True while any NORMAL button still plays its Off clip, so callers can poll it after
	/// PlayDifficultyChangeAll.
	/// </summary>
	public static bool	IsPlayingDifficultyChangeAll()
	{
		TrimList();
		
		foreach( UIDungeon ui in uiDungeonList )
		{
			switch( ui.Dungeon.category )
			{
			case Dungeon.DUNGEON_CATEGORY.NORMAL:
				{
					if( ui.IsPlayingDifficultyChange() == true )
					{
						return true;
					}
					break;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Binds the button to its dungeon: taps go to OnDungeonButton, the lock shows while the dungeon is
	/// locked, and the title starts in its idle look.
	/// </summary>
	public virtual void	Init( Dungeon p_dungeon )
	{
		dungeon = p_dungeon;
		uiButton.SetInputDelegate( OnDungeonButton );
		lockSprite.Hide( IsLocked() == false );
		InitNameText();
	}

	public void CheatBtn(Dungeon dungeon)
	{
	}
		
	public Dungeon Dungeon
	{
		get
		{
			return dungeon;
		}
	}

	/// <summary>
	/// Tapping the button that is already selected closes it and opens it again. DungeonSelected is
	/// null during OpenEffect and OpenUI and points at this button only afterwards.
	/// </summary>
	public void Select()
	{
		//選択／選択解除処理(すでに選択されているものがあるか？)
		if( uiDungeonSelected )
		{
			uiDungeonSelected.Deselect(true);
		}
		if( uiPrevSelectedDungeon )
		{
			//選択ダンジョンのすぐ選択解除されるエフェクトを消す
			uiPrevSelectedDungeon.StopPrevSelectedEffect();
			
			uiPrevSelectedDungeon.Deselect(true);
		}
		
		//set
		OpenEffect();
		
		OpenUI();

		uiDungeonSelected = this;
		uiPrevSelectedDungeon = this;
		
		Game.twSound.SE_Play("UI_Button_Click",false);
	}
	
	/// <summary>
	/// Keeps PrevSelectedDungeon, so this button's last-visit effect can still be played or
	/// stopped.
	/// </summary>
	public void Deselect(bool bImmediately)
	{
		CloseEffect(bImmediately);
		uiDungeonSelected = null;
		
		CloseUI();
	}

	/// <summary>
	/// Idle look: animation stopped, scale 0.8 and the title sprite at alpha 75 of 255.
	/// </summary>
	private void	InitNameText()
	{
		title.animation.Stop();
		title .localScale = new Vector3 ( 0.8f , 0.8f , 0.1f );
		title.Find("Title").gameObject.GetComponent<SpriteRoot>().SetColor(new Color32(255,255,255,75));
		titleScrollName.Stop();
	}
	
	public void	SetNameText()
	{
		title.animation.Stop();
		title.animation.Play("Dungeon001_TextAni_On");
		// PlayQueued starts the loop clip only after the On clip completes.
		AnimationState a = title.animation.PlayQueued("Dungeon001_TextAni_Loop");
		titleScrollName.Play();
	}
	
	protected void	UnsetNameText( bool bImmediately=false )
	{
		// An immediate close snaps to the idle scale and colour instead of playing the Off clip.
		if( bImmediately == true )
		{
			title .localScale = new Vector3 ( 0.8f , 0.8f , 0.1f );
			title.Find("Title").gameObject.GetComponent<SpriteRoot>().SetColor(new Color32(255,255,255,75));
		}
		else
		{
			title.animation.Stop();
			title.animation.Play("Dungeon001_TextAni_Off");
		}
		titleScrollName.Stop();
	}

	private void	PlayDifficultyChange()
	{
		title.animation.Stop();
		title.animation.Play("Dungeon001_TextAni_Off");
		titleScrollName.Stop();
	}
	
	private bool	IsPlayingDifficultyChange()
	{
		return title.animation.IsPlaying("Dungeon001_TextAni_Off");
	}

	/// <summary>
	/// Polls every 0.03 seconds until the name text is active and enabled, then resumes on the loop
	/// clip without replaying On.
	/// </summary>
	protected IEnumerator	ContinueNameText()
	{
		while(true)
		{
			if( !titleScrollName.isActiveAndEnabled )
			{
				yield return new WaitForSeconds(0.03f);
				continue;
			}
			else
			{
				break;
			}
		}
		
		title.animation.Stop();
		title.animation.Play("Dungeon001_TextAni_Loop");
		titleScrollName.Play();
	}

	/// <summary>
	/// Animates PrevSelectedDungeon, although the clip name is built from this object's name plus
	/// Ani_Visit.
	/// </summary>
	public void PlayPrevSelectedEffect()
	{
		if( uiPrevSelectedDungeon )
		{
			uiPrevSelectedDungeon.animation.Stop();
			uiPrevSelectedDungeon.animation.Play(this.name +"Ani_Visit");
			uiPrevSelectedDungeon.transform.Find("Title").animation.Stop();
			uiPrevSelectedDungeon.transform.Find("Title").animation.Play("Dungeon001_TextAni_LastVisit");
		}		
	}
	
	public void StopPrevSelectedEffect()
	{
		if( uiPrevSelectedDungeon )
		{
			uiPrevSelectedDungeon.animation.Stop();
			uiPrevSelectedDungeon.transform.Find("Title").animation.Stop();
		}		
	}
}
