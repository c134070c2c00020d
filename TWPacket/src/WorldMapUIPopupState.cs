/*
 * Runs the world map popup: it binds the dungeon slots on a scrolling map to Game.dungeonSet for
 * the chosen difficulty, opens a stage list for a selected dungeon and restores the map when a
 * covering popup leaves. __n4bf5122f344554c53bde2ebb calls Initialize once, picks m_difficult,
 * wires the input delegates and builds the slots, and __ne52d9c508c502347344d8c07 removes the same
 * delegates. A difficulty change goes through the menu and SetDifficultAll, which sets
 * m_lockAllInput while the slots are rebound. The chosen difficulty and slot are saved in user
 * data and read back on rebuild, and the selection is shared through UIDungeon's static fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TWPacket;
using GarsaTo;

public partial class WorldMapUIPopupState : PopupState
{
	/// <summary>
	/// Read-only view of m_lockAllInput. It is true while SetDifficultAll plays a difficulty
	/// change, and every difficulty menu handler returns early while it is set.
	/// </summary>
	public bool isLockAllInput
	{
		get
		{
			return m_lockAllInput;
		}
	}
	
	/// <summary>
	/// The values double as indexes: (int)m_difficult picks the row start from Index, is stored as
	/// NormalDungeonCurModeLevel and picks the secret dungeon. CLOSE_DIFFICULT (-1) means no
	/// difficulty is chosen yet, and it must be replaced before ListInitialize runs, since
	/// Index[-1] would throw.
	/// </summary>
	public enum DungeonDifficult
	{
		CLOSE_DIFFICULT = -1,
		NORMAL = 0,
		HARD = 1,
		HELL = 2
	}
	
	#region CONST
	/// <summary>
	/// Each difficulty shows seven normal dungeons. The reselect formula in SetDifficultClose
	/// multiplies the tens digit of actIdx by CNT_DUNGEON_IN_ROW_NORMAL to reach the row.
	/// </summary>
	public const int CNT_DUNGEON_IN_ROW_NORMAL 		= 7;
	public const int CNT_DUNGEON_IN_ROW_HARD 		= 7;
	public const int CNT_DUNGEON_IN_ROW_HELL 		= 7;
	
	/// <summary>
	/// Start of each difficulty's row in the normal category's dungeon list, seven apart: HARD
	/// covers dungeons[7..13] and HELL covers dungeons[14..20]. BEGIN_HARD_IDX and BEGIN_HELL_IDX +
	/// 3 also serve as the dungeon IDs that gate HARD and HELL.
	/// </summary>
	public const int BEGIN_NORMAL_IDX 				= 0;
	public const int BEGIN_HARD_IDX					= 7;
	public const int BEGIN_HELL_IDX					= 14;
	
	/// <summary>
	/// These follow the actIdx numbering, where the tens digit is the difficulty and the units are
	/// the slot counted from 1. SaveLastSelectedDungeon subtracts 10 or 20 on the same scheme.
	/// </summary>
	public const int BEGIN_DUNGEON_MAP_NORMAL 		= 1;
	public const int BEGIN_DUNGEON_MAP_HARD 		= 11;
	public const int BEGIN_DUNGEON_MAP_HELL 		= 21;
	
	public const int CNT_DUNGEON_SIZEOF_NORMAL 		= 7;
	public const int CNT_DUNGEON_SIZEOF_HARD 		= 17;
	#endregion
	
	#region DUNGEON_SCROLLVIEW
	Vector3 listLocalPosition 						= new Vector3(-300f, -45f, -10f);
	Vector2 listViewableArea 						= new Vector2(540, 670f);
	#endregion
	
	#region STAGE_SCROLLVIEW
	Vector3 stageLocalPosition 						= new Vector3(-300f, -70f, -10f);
	Vector2 stageViewableArea 						= new Vector2(540, 730f);
	#endregion
	
	#region DUNGEON_DIFFICULT
	bool m_lockAllInput 							= false;
	/// <summary>
	/// Found in __n4bf5122f344554c53bde2ebb. SetDifficultClose treats null as the sign that the map
	/// has not been set up yet.
	/// </summary>
	GameObject m_closeBtn 							= null;
	GameObject m_difficultButton 					= null;
	GameObject m_stageRefreshButton 				= null;
	
	/// <summary>
	/// Maps (int)m_difficult to the first dungeon index of its row. The entries follow
	/// DungeonDifficult's order.
	/// </summary>
	int[] Index 									= new int[]
	{
		BEGIN_NORMAL_IDX,
		BEGIN_HARD_IDX, 
		BEGIN_HELL_IDX 
	};
	
	/// <summary>
	/// Stays CLOSE_DIFFICULT until InitializeDungeonDifficult runs. That method picks a default
	/// only while the value is still unset and no mode was saved.
	/// </summary>
	public DungeonDifficult m_difficult 			= DungeonDifficult.CLOSE_DIFFICULT;
	#endregion
	
	#region SecreteStage
	/// <summary>
	/// Set by SetDungeonList. SecretDungeonDifficultyChange does nothing while it is null.
	/// </summary>
	public UISecretDungeon m_uiScretDungeon;
	#endregion
		
	/// <summary>
	/// Holds the whole map as its single item, the ListItemContainer added in Initialize. It stays
	/// null until Initialize runs, and __n4bf5122f344554c53bde2ebb checks that to call Initialize
	/// itself.
	/// </summary>
	UIScrollList m_dungeonListScrollView 			= null;
	UIScrollList m_stageListScrollView 				= null;
	/// <summary>
	/// Added as a component by Initialize. InterruptListOpen closes it and resets openedDugeonId to
	/// -1 each time the stage list closes.
	/// </summary>
	UIDungeonClearReward m_clearReward 				= null;

	/// <summary>
	/// Item 0 of the map scroll list, the container under which every dungeon slot is found. It is
	/// valid only after Initialize has added it.
	/// </summary>
	protected UnityEngine.Transform normalDungeonParent
	{
		get
		{
			return m_dungeonListScrollView.GetItem(0).transform;
		}
	}

	/// <summary>
	/// True when dungeon ID 17 (BEGIN_HELL_IDX + 3) is opened. This gates HELL in
	/// InitializeDungeonDifficult, in the menu colouring and in SetDifficultHell.
	/// </summary>
	protected bool openedRoadOfKingsDungeon
	{
		get
		{
			Dungeon dungeon = Game.dungeonSet.GetDungeonByID(BEGIN_HELL_IDX + 3);
			return dungeon.opened;
		}
	}
	
	/// <summary>
	/// True when dungeon ID 7 (BEGIN_HARD_IDX) is opened, which gates HARD in the same three
	/// places.
	/// </summary>
	protected bool openedDestroyedKingdom
	{
		get
		{
			Dungeon dungeon = Game.dungeonSet.GetDungeonByID(BEGIN_HARD_IDX);
			return dungeon.opened;
		}
	}
	
	/// <summary>
	/// Picks m_difficult before the list is built. A hard-mode tutorial quest forces NORMAL, and a
	/// saved mode level other than -1 is used as it is. With none saved and the difficulty still
	/// unset, it starts at HELL and steps down: to HARD if dungeon 17 is closed, then to NORMAL if
	/// dungeon 7 is closed. The NORMAL check runs last, so a closed 7 wins even when 17 is open.
	/// With none saved and a difficulty already set, that difficulty is kept.
	/// </summary>
	protected void InitializeDungeonDifficult()
	{
		if( TutorialManager.CurrentQuest != null 
			&& TutorialManager.CurrentQuest.CurTutorialType == TutorialManager.TutorialType.HardMode )
		{
			m_difficult = DungeonDifficult.NORMAL;
			return;
		}
		
		int lastDifficult = UserDataManager.GetCurrentUserData.NormalDungeonCurModeLevel;
		
		if( lastDifficult == -1 )
		{
			if( m_difficult == DungeonDifficult.CLOSE_DIFFICULT )
			{	m_difficult = DungeonDifficult.HELL;
				
				if( !this.openedRoadOfKingsDungeon )
					m_difficult = DungeonDifficult.HARD;
				
				if( !this.openedDestroyedKingdom )
					m_difficult = DungeonDifficult.NORMAL;
			}
		}	
		else
		{
			m_difficult = (DungeonDifficult)lastDifficult;
		}
	}
	
	protected void AddDungeon( Dungeon.DUNGEON_CATEGORY cat )
	{
		// Appends a placeholder so SetDungeonList can read dungeons[0] of an empty category.
		// ROADOF_KINGS gets actIdx 998 and DESTROYED_KINGDOM gets 999; any other category gets a
		// Dungeon with its default fields.
		Dungeon dungeon = new Dungeon();
		
		switch( cat )
		{
			case Dungeon.DUNGEON_CATEGORY.ROADOF_KINGS:
				dungeon.category = Dungeon.DUNGEON_CATEGORY.ROADOF_KINGS;
				dungeon.actIdx = 998;
				break;
			case Dungeon.DUNGEON_CATEGORY.DESTROYED_KINGDOM:
				dungeon.category = Dungeon.DUNGEON_CATEGORY.DESTROYED_KINGDOM;
				dungeon.actIdx = 999;
				break;
		}
		
		// The list is chosen by the enum's value, so SetDungeonList's category indexes 8 and 9
		// must equal ROADOF_KINGS and DESTROYED_KINGDOM.
		Game.dungeonSet.categoryList[(int)cat].dungeons.Add(dungeon);
	}
	
	/// <summary>
	/// Fills the slots Normal01 to Normal07 from the normal category, starting at
	/// Index[m_difficult]; for HARD, tempIndex runs 7 to 13. Each slot gets Init and CheatBtn, and
	/// selectedDungeon ends as the last opened slot in that order. The remembered slot replaces it
	/// if the saved mode matches; otherwise it is saved. Last, the map scrolls to it, unless a new
	/// difficulty just opened or party select is stacked.
	/// </summary>
	protected void ListInitialize()
	{
		// set dungeon list
		int tempIndex = Index[(int)m_difficult];
		UnityEngine.Transform tempListTransform = normalDungeonParent;
		UIDungeon selectedDungeon = null; 
		
		// record
		DungeonCategory normalDungeonCategory = Game.dungeonSet.categoryList[0];
		UIDungeon uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal01" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[ tempIndex ] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;
		
		// mel
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal02" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn(  normalDungeonCategory.dungeons[tempIndex] );
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		
		++tempIndex;
		// far
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal03" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[tempIndex] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;

		// world
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal04" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[tempIndex] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;
		
		// hour
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal05" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[tempIndex] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;
		
		// rotague
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal06" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[tempIndex] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;
		
		// grand
		uiDungeon = tempListTransform.Find( "DungeonListPlacement/DungeonList/Normal07" ).gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( normalDungeonCategory.dungeons[tempIndex] );
		uiDungeon.CheatBtn( normalDungeonCategory.dungeons[tempIndex] );		
		if( normalDungeonCategory.dungeons[tempIndex].opened )
			selectedDungeon = uiDungeon;
		++tempIndex;
		
		// remember dungeon
		if( UserDataManager.GetCurrentUserData.NormalDungeonCurDnLevel >= 0 )
		{
			// The saved slot number rebuilds the child name: 3 gives "Normal03" and 10 gives
			// "Normal10". If no child has that name, the last opened slot stays selected.
			if( UserDataManager.GetCurrentUserData.NormalDungeonCurModeLevel == (int)this.m_difficult )
			{
				string dungeonName = "DungeonListPlacement/DungeonList/Normal";
				int lastSelectedDungeon = UserDataManager.GetCurrentUserData.NormalDungeonCurDnLevel;
				if( lastSelectedDungeon < 10 )
				{
					dungeonName = Util.Concat(dungeonName, "0");
				}
				dungeonName = Util.Concat(dungeonName, lastSelectedDungeon.ToString());
				UnityEngine.Transform tempItem = tempListTransform.Find( dungeonName );
				if( tempItem != null )
				{
					selectedDungeon = tempItem.gameObject.GetComponent<UIDungeon>();
				}
			}
			else
			{
				// The saved mode differs from the shown difficulty, so the last opened slot of
				// this difficulty becomes the saved one.
				SaveLastSelectedDungeon(selectedDungeon.Dungeon.actIdx);
			}
		}
		else
		{
			SaveLastSelectedDungeon(selectedDungeon.Dungeon.actIdx);
		}
		
		if( PlayerInfo.IsNewDifficultyOpen == false && Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) == false )
		{
			if( selectedDungeon != null )
			{
				SetFocusCenterScroll( selectedDungeon );	
				
				selectedDungeon.SetNameText();
				
				// Later steps read this: PlayPrevSelectedEffect on show and the reselect in
				// SetDifficultClose.
				UIDungeon.PrevSelectedDungeon = selectedDungeon;
			}
		}
	}
	
	/// <summary>
	/// Binds every dungeon slot on the map. The seven normal slots come from ListInitialize, then
	/// the two slots from categories 8 and 9 (with a placeholder added when one is empty), then one
	/// slot each for categories 1, 2, 4, 5, 6 and 3, each bound to its first dungeon. Initialize
	/// and InitializeDungeonDifficult must have run first.
	/// </summary>
	protected void SetDungeonList()
	{
		UnityEngine.Transform dungeonList = normalDungeonParent;
		DungeonCategory tempCategory;
		UIDungeon uiDungeon;
		
		this.ListInitialize();
		
		tempCategory = Game.dungeonSet.categoryList[8];
		
		if( tempCategory.dungeons.Count == 0 )
		{
			this.AddDungeon( Dungeon.DUNGEON_CATEGORY.ROADOF_KINGS );
		}
				
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/SkyCastle").gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
			
		tempCategory = Game.dungeonSet.categoryList[9];
		
		if( tempCategory.dungeons.Count == 0 )
		{
			this.AddDungeon( Dungeon.DUNGEON_CATEGORY.DESTROYED_KINGDOM );
		}
		
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/Guild").gameObject.GetComponent<UINormalDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
		
		// Tower of Treasure
		tempCategory = Game.dungeonSet.categoryList[1];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/TowerOfTreasure").gameObject.GetComponent<UITowerDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );

		// PVP
		tempCategory = Game.dungeonSet.categoryList[2];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/PVP").gameObject.GetComponent<UIArenaDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
		
		// World Boss
		tempCategory = Game.dungeonSet.categoryList[4];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/WorldBoss").gameObject.GetComponent<UIWorldBossDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
		
		// Equipment Dungeon
		tempCategory = Game.dungeonSet.categoryList[5];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/Equipment").gameObject.GetComponent<UIEquipmentDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
		
		// Jewel Dungeon
		tempCategory = Game.dungeonSet.categoryList[6];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/Jewel").gameObject.GetComponent<UIJewelDungeon>();
		uiDungeon.Init( tempCategory.dungeons[0] );
		
		// Secret Dungeon		
		tempCategory = Game.dungeonSet.categoryList[3];
		uiDungeon = dungeonList.Find("DungeonListPlacement/DungeonList/Secret").gameObject.GetComponent<UISecretDungeon>();
		// Kept so SecretDungeonDifficultyChange can rebind this slot; the Init below binds
		// dungeons[0] until that happens.
		m_uiScretDungeon = uiDungeon as UISecretDungeon;		
		uiDungeon.Init( tempCategory.dungeons[0] );
	}
		
	/// <summary>
	///  worldmap 의 popup이 ui에따라서 켜질때 넘어오는 transform 입니다.
	/// </summary>
	/// <param name='listUI'>
	/// List UI.
	/// </param>
	public void Initialize(UnityEngine.Transform listUI)
	{		
		// Back from a battle the map is on screen before the village's start makes the pool's copy: it keeps the one shown,
		// which goes back to the pool when it closes, and the copy goes.
		if( contents != null && listUI != contents.transform )
		{
			UnityEngine.Object.Destroy( listUI.gameObject );
			return;
		}
		// Parts are found by fixed child paths, and Find returns null for a missing path, so a
		// renamed child fails here at .gameObject.
		this.m_stageListScrollView = listUI.Find("CommonUI/00StageListPlacement/StageList/Stages").gameObject.GetComponent<UIScrollList>();
		
		m_dungeonListScrollView = listUI.Find("ScrollList").gameObject.GetComponent<UIScrollList>();			
		m_dungeonListScrollView.blockInputWhileEasing = true;
		m_dungeonListScrollView.scrollDecelCoef = 0.5f;
		
		// The viewable area is the full screen converted to world units through the GUI camera
		// ratio.
		float worldToPixelRatio = Util.GetScreenToWorldUnit(Game.guiCam);	
		
		m_dungeonListScrollView.viewableArea = new Vector2(UnityEngine.Screen.width * worldToPixelRatio, UnityEngine.Screen.height * worldToPixelRatio);
		
		
		UIListItemContainer bg = listUI.Find("ListItemContainer").gameObject.GetComponent<UIListItemContainer>();
		// The map becomes the list's only item, and normalDungeonParent reads it back as item 0.
		m_dungeonListScrollView.AddItem((IUIListObject)bg);
		
		// WorldBackGround		
		UnityEngine.Transform parent = bg.gameObject.gameObject.transform.Find("DungeonBackPlacement/DungeonBack");
		
		// The two background halves move under the map's DungeonBack so they scroll with it,
		// placed mirror-wise on either side of x = 0.
		UnityEngine.Transform Back01 = listUI.Find("Back01");
        Back01.parent = parent;
        Back01.localPosition = new Vector3(-1545f, 530f * -1, -2);
        Back01.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
        Back01.localScale = new Vector3(1.2f, 1.2f, 1);
		
		UnityEngine.Transform Back02 = listUI.Find("Back02");
        Back02.parent = parent;
        Back02.localPosition = new Vector3(1545, 530f * -1, -2);
        Back02.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
        Back02.localScale = new Vector3(1.2f, 1.2f, 1);
		
		// Kept hidden until __n4bf5122f344554c53bde2ebb shows it.
		m_dungeonListScrollView.gameObject.SetActive(false);
		
		UnityEngine.Transform clearRewardObj = Util.GetChild<UnityEngine.Transform>( listUI, "CommonUI/DungeonClearRewardPreview");
		// Each call adds a new UIDungeonClearReward. __n4bf5122f344554c53bde2ebb calls Initialize
		// only while m_dungeonListScrollView is null.
		m_clearReward = clearRewardObj.gameObject.AddComponent<UIDungeonClearReward>();
		m_clearReward.Init( Util.GetChild<UnityEngine.Transform>( listUI, "CommonUI" ) );
	}
	
	/// <summary>
	/// Announces queued dungeon openings one at a time, 0.5 s apart. It dequeues only while the map
	/// is the top sub state and tells the popup whether more remain. While the queue is not empty
	/// it restarts itself, so with another state on top it keeps waiting in 0.5 s steps.
	/// </summary>
	public IEnumerator ShowSecretDungeonOpenPopup()
	{
		yield return new WaitForSeconds( 0.5f );
		
		if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI )
		{
			int dungeonIndex = Game.dungeonSet.dungeonOpenQueue.Dequeue();
			DungeonModeOpenDisplayPopupState.OpenDungeonModeOpenDisplayPopupState( dungeonIndex, Game.dungeonSet.dungeonOpenQueue.Count > 0 );
		}
		
		if( Game.dungeonSet.dungeonOpenQueue.Count > 0 )
			GameUI.Instance.StartCoroutine( ShowSecretDungeonOpenPopup() );		
	}
	
	/// <summary>
	/// Sets the map up each time it is shown, in this order: Initialize if needed, the difficulty,
	/// the close button, the menus and their delegates, the opened flags, the dungeon slots, then
	/// the secret slot. The order matters because SetDungeonList reads m_difficult and the opened
	/// flags. A friend list request, chained to the secret stage list request, is sent when either
	/// refresh flag is set. Screen-placed parts are positioned with the GUI camera.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{		
		// Back from a battle the village's load shows the map before its start has set the map up: it sets itself up.
		if( m_dungeonListScrollView == null )
			Initialize( contents.transform );
		InitializeDungeonDifficult();
		
		m_dungeonListScrollView.gameObject.SetActive(true);
		
		// Common
 		Transform commonUI = contents.transform.Find("CommonUI");
		commonUI.gameObject.SetActive(true);

		// Enable close button
		m_closeBtn = contents.transform.Find("WorldMapCloseButton").gameObject;	
		m_closeBtn.SetActive(true);
		m_closeBtn.GetComponent<EZScreenPlacement>().enabled = true;
		m_closeBtn.GetComponent<EZScreenPlacement>().PositionOnScreen();
		
		// Difficult Menu
		m_difficultButton = contents.transform.Find("CommonUI/Button_Difficult/Button").gameObject;
		// The difficulty menu starts closed, and OnDifficultButton toggles it.
		m_difficultButton.SetActive( false );
		
		// Stage Refresh Button
		m_stageRefreshButton = contents.transform.Find("CommonUI/00StageListPlacement/StageList/RefreshButton").gameObject;
		
		UIButton btn = null;
		btn = m_closeBtn.GetComponent<UIButton>();
		// Each delegate added here has a matching removal in __ne52d9c508c502347344d8c07, so the
		// two lists must be kept in step.
		btn.SetInputDelegate(OnCloseButton);

		// All three difficulty labels open the same menu.
		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Normal").GetComponent<UIButton>();
		btn.SetInputDelegate(OnDifficultButton);
		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Hard").GetComponent<UIButton>();
		btn.SetInputDelegate(OnDifficultButton);
		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Hell").GetComponent<UIButton>();
		btn.SetInputDelegate(OnDifficultButton);

		btn = m_difficultButton.transform.Find("01").GetComponent<UIButton>();
		btn.SetInputDelegate(SetDifficultNormal);
		btn = m_difficultButton.transform.Find("02").GetComponent<UIButton>();
		btn.SetInputDelegate(SetDifficultHard);
		btn = m_difficultButton.transform.Find("03").GetComponent<UIButton>();
		btn.SetInputDelegate(SetDifficultHell);
		
		// Stage Close Button
		btn = contents.transform.Find("CommonUI/00StageListPlacement/StageList/CloseButton").GetComponent<UIButton>();
		btn.SetInputDelegate(ForceCloseStageListTouch);
		
		btn = m_stageRefreshButton.GetComponent<UIButton>();
		btn.SetInputDelegate(OnSecreteStageRefreshButton);
		
		contents.transform.Find("CommonUI/00StageListPlacement/StageList").localPosition 				= new Vector3(4f, 1100f, -55f);		
				
		
		// Runs before SetDungeonList so the slots read current opened flags.
		Game.dungeonSet.CalculateDungeonOpenSatisfied();
	
		SetDungeonList();		

		// SetDungeonList bound dungeons[0] to the secret slot; this rebinds it to the chosen
		// difficulty's secret dungeon.
		SecretDungeonDifficultyChange();

		if( UIDungeon.PrevSelectedDungeon )
		{
			UIDungeon.PrevSelectedDungeon.PlayPrevSelectedEffect();
		}

		if( UserStat.MyStat.NeedRefreshFriendList || UserStat.MyStat.NeedRefreshSecretStageList ) 
		{
			TWNetResult result = TWNetwork.RequestPacket("TWReqFriendList");
			result.callback_DealWithResp = OnSuccessRequestFriendList;
		}

		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, false);

		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1);		
		
		EZScreenPlacement stageListEZScreen = this.contents.transform.Find("CommonUI/00StageListPlacement").gameObject.GetComponent<EZScreenPlacement>();
		stageListEZScreen.RenderCamera = Game.guiCam;
		stageListEZScreen.PositionOnScreen();
		
		EZScreenPlacement difficultEZ = this.contents.transform.Find("CommonUI/Button_Difficult").gameObject.GetComponent<EZScreenPlacement>();
		difficultEZ.RenderCamera = Game.guiCam;
		difficultEZ.PositionOnScreen();
		
		EZScreenPlacement backBtnEZ = this.contents.transform.Find("WorldMapCloseButton").gameObject.GetComponent<EZScreenPlacement>();
		backBtnEZ.RenderCamera = Game.guiCam;
		backBtnEZ.PositionOnScreen();
	}
	
	/// <summary>
	/// Sets the close button's text from the localization key Common_ToVillage.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize( this.contents.transform, "WorldMapCloseButton/Text", "Common_ToVillage", new object[0]);
	}
	
	/// <summary>
	/// Undoes __n4bf5122f344554c53bde2ebb. It closes the stage list with deselect, clears any list
	/// that was opened, hides the common UI and the map, and removes each delegate added on show.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		InterruptListOpen(true);
		UIStageList stageList = UIDungeon.StageList;
		// Back from a tower, arena or raid battle the map opened no stage list.
		if( stageList != null )
			stageList.Clear();
		
		this.contents.transform.Find("CommonUI").gameObject.SetActive( false );
		
		UIButton btn = null;
		m_closeBtn.GetComponent<EZScreenPlacement>().enabled = false;
		btn = m_closeBtn.GetComponent<UIButton>();
		btn.RemoveInputDelegate(OnCloseButton);

		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Normal").GetComponent<UIButton>();
		btn.RemoveInputDelegate(OnDifficultButton);
		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Hard").GetComponent<UIButton>();
		btn.RemoveInputDelegate(OnDifficultButton);
		btn = contents.transform.Find("CommonUI/Button_Difficult/DifficultButton/Hell").GetComponent<UIButton>();
		btn.RemoveInputDelegate(OnDifficultButton);

		btn = m_difficultButton.transform.Find("01").GetComponent<UIButton>();
		btn.RemoveInputDelegate(SetDifficultNormal);
		btn = m_difficultButton.transform.Find("02").GetComponent<UIButton>();
		btn.RemoveInputDelegate(SetDifficultHard);
		btn = m_difficultButton.transform.Find("03").GetComponent<UIButton>();
		btn.RemoveInputDelegate(SetDifficultHell);
		
		// Stage Close Button
		btn = contents.transform.Find("CommonUI/00StageListPlacement/StageList/CloseButton").GetComponent<UIButton>();
		btn.RemoveInputDelegate(ForceCloseStageListTouch);
		
		btn = m_stageRefreshButton.GetComponent<UIButton>();
		btn.RemoveInputDelegate(OnSecreteStageRefreshButton);
		
		m_dungeonListScrollView.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Forwards the timer tick only while the secret dungeon is the selected one; the stage list is
	/// then expected to be a UISecretStageList.
	/// </summary>
	public void OnInAppMessageTimerTimeUpdate ()
	{		
		if( UIDungeon.DungeonSelected is UISecretDungeon ) 
		{		
			( UIDungeon.StageList as UISecretStageList ).UpdateTimerForSecretStage();			
		}
	}	
	
	/// <summary>
	/// Hides the map, close button and common UI while another popup covers this one, and closes
	/// any open stage list.
	/// </summary>
	/// <summary>
	/// The secret dungeon on the map shows the secret dungeon of the chosen difficulty (the
	/// category's dungeons follow DungeonDifficult's order); a category with fewer keeps its first.
	/// </summary>
	void SecretDungeonDifficultyChange()
	{
		if( m_uiScretDungeon == null || m_difficult == DungeonDifficult.CLOSE_DIFFICULT )
			return;

		List<Dungeon> dungeons = Game.dungeonSet.categoryList[3].dungeons;
		// For example, HELL (2) with a single secret dungeon falls back to index 0.
		int index = (int)m_difficult < dungeons.Count ? (int)m_difficult : 0;
		m_uiScretDungeon.Init( dungeons[index] );
	}

	/// <summary>
	/// SetDifficultClose reverses this: it shows the same parts again and reselects the dungeon
	/// that was deselected here.
	/// </summary>
	void SetDifficultOpen()
	{
		normalDungeonParent.Find("DungeonListPlacement").gameObject.SetActive( false );
		
		m_closeBtn.SetActive( false );
		
		contents.transform.Find("CommonUI").gameObject.SetActive( false );
		
		if( UIDungeon.PrevSelectedDungeon != null )
		{
			InterruptListOpen();
			UIDungeon.PrevSelectedDungeon.StopPrevSelectedEffect();
			UIDungeon.PrevSelectedDungeon.Deselect(true);
		}
	}
	
	void SetDifficultClose()
	{
		// The popup comes on top before its start has found its parts (m_closeBtn): the start shows them.
		if( m_closeBtn == null )
			return;
		contents.transform.Find("CommonUI").gameObject.SetActive( true );
		m_closeBtn.SetActive( true );
		normalDungeonParent.Find("DungeonListPlacement").gameObject.SetActive( true );

		// Unless a tutorial plays, the dungeon selected before the cover is reselected. A normal
		// dungeon is found by its slot index from actIdx; for example, 13 gives 7*1+3-1 = 9. The
		// secret dungeon is chosen when its category was selected or the refresh shortcut is set,
		// and clearing the flag limits the shortcut to one reselect. Other categories only get
		// their highlight back.
		if ( UIDungeon.PrevSelectedDungeon != null )
		{
			if (!TutorialManager.IsTutorialPlaying)
			{
				Dungeon.DUNGEON_CATEGORY currentCategory = UIDungeon.PrevSelectedDungeon.Dungeon.category;
	
				if ( !GeneralData.GetGeneralData().isSecretDungeonShortCut && ( currentCategory == Dungeon.DUNGEON_CATEGORY.NORMAL ))
				{
					int dungeonIndex = UIDungeon.PrevSelectedDungeon.Dungeon.actIdx;
					UINormalDungeon uiNormalDungeon = UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, CNT_DUNGEON_IN_ROW_NORMAL*(dungeonIndex/10)+dungeonIndex%10-1 ).GetComponent<UINormalDungeon>();
					uiNormalDungeon.Select();
				}
				else if ( GeneralData.GetGeneralData().isSecretDungeonShortCut || (currentCategory == Dungeon.DUNGEON_CATEGORY.SECRET ))
				{
					GeneralData.GetGeneralData().isSecretDungeonShortCut = false;
					UISecretDungeon uiSecretDungeon = UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.SECRET, 0 ).GetComponent<UISecretDungeon>();
					uiSecretDungeon.Select ();
				}
			}
		}
		
		if( UIDungeon.PrevSelectedDungeon )
		{
			UIDungeon.PrevSelectedDungeon.PlayPrevSelectedEffect();
		}
	}
	
	/// <summary>
	/// Runs a difficulty change. Input is locked, the stage list closed and the old selection
	/// deselected. The secret slot and the seven normal slots are then rebound while the change
	/// animation plays, and ListInitialize also saves or restores the remembered slot. The loop
	/// polls every 0.03 s and unlocks once the animation ends.
	/// </summary>
	IEnumerator SetDifficultAll( DungeonDifficult difficult )
	{
		m_lockAllInput = true;
		
		InterruptListOpen(true);
		
		m_difficult = difficult;
		if( UIDungeon.PrevSelectedDungeon != null )
		{	
			UIDungeon.PrevSelectedDungeon.StopPrevSelectedEffect();
			UIDungeon.PrevSelectedDungeon.Deselect(true);
		}
		
		SecretDungeonDifficultyChange();
		
		UIDungeon.PlayDifficultyChangeAll();
		ListInitialize();
		
		while( UIDungeon.IsPlayingDifficultyChangeAll() )
		{
			yield return new UnityEngine.WaitForSeconds(0.03f);
		}
		
		m_lockAllInput = false;
	}
	
	// 마지막에 선택된 난이도, 스테이지를 기록해서 보여준다
	void SaveLastSelectedDungeon( int dungeonNo )
	{
		// Stores the mode and the slot within it: actIdx 13 in HARD becomes 3, and 25 in HELL
		// becomes 5. ListInitialize turns these back into "Normal03" and "Normal05". With
		// CLOSE_DIFFICULT, only the mode level (-1) is written.
		UserDataManager.GetCurrentUserData.NormalDungeonCurModeLevel = (int)m_difficult;
		if(m_difficult == DungeonDifficult.NORMAL)
		{
			UserDataManager.GetCurrentUserData.NormalDungeonCurDnLevel = dungeonNo;
		}
		else if(m_difficult == DungeonDifficult.HARD)
		{
			UserDataManager.GetCurrentUserData.NormalDungeonCurDnLevel = dungeonNo-10;;
		}
		else if(m_difficult == DungeonDifficult.HELL)
		{
			UserDataManager.GetCurrentUserData.NormalDungeonCurDnLevel = dungeonNo-20;;
		}
	}
	
	/// <summary>
	/// When the map takes focus, starts the opening announcements if no tutorial is playing, no
	/// hard-mode tutorial quest is current and openings are queued. It then sets the HUD for the
	/// map.
	/// </summary>
	public override void __nbeead77994cf573341ec17b5()
	{
		if( !TutorialManager.IsTutorialPlaying 
			&& ( TutorialManager.CurrentQuest == null || TutorialManager.CurrentQuest.CurTutorialType != TutorialManager.TutorialType.HardMode )
			&& Game.dungeonSet.dungeonOpenQueue.Count > 0 )
		{
			Coroutine co = GameUI.Instance.StartCoroutine( ShowSecretDungeonOpenPopup() );
		}
		
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, false);
	}
	
	/// <summary>
	/// The map is covered, so SetDifficultOpen hides it.
	/// </summary>
	public override void __n2b4c342f5433ebe591a1da77()
	{
		SetDifficultOpen();
	}
	
	public override void __n4d7b3ef7300acf70c892d832()
	{
		// Restores the map first, before the focus step below.
		SetDifficultClose();
		// On top, the map takes the focus: the dungeons opened since it was last on top are announced.
		__nbeead77994cf573341ec17b5();
	}
	
	/// <summary>
	/// Passes popup interrupts on to InterruptActionManager.
	/// </summary>
	public void OnPopupInterrupt()
	{
		InterruptActionManager.ProcessInterrupt();
	}
	
	/// <summary>
	/// Closes the stage list. With deselect, the selected dungeon is deselected and the previous
	/// one's highlight plays again; without it, the selection stays. The clear reward preview is
	/// closed in both cases. The list is moved and its animation stopped only while contents
	/// exists.
	/// </summary>
	public void InterruptListOpen( bool deselect = true )
	{
		if( deselect )
		{
			if( UIDungeon.DungeonSelected )
			{
				UIDungeon.DungeonSelected.Deselect(false);
			}
			
			if( UIDungeon.PrevSelectedDungeon )
			{
				UIDungeon.PrevSelectedDungeon.PlayPrevSelectedEffect();
			}
		}
		
		m_clearReward.OnClose();
		m_clearReward.openedDugeonId = -1;
		
		if( contents != null )
		{
			contents.transform.Find("CommonUI/00StageListPlacement/StageList").localPosition = new Vector3(4f, 1200f, -55f);
			contents.transform.Find("CommonUI/00StageListPlacement/StageList").animation.Stop();
		}
	}
	
	/// <summary>
	/// With a dungeon selected, back only closes the stage list, through a made-up tap because
	/// ForceCloseStageListTouch ignores other events. Otherwise the popup closes and the selection
	/// is cleared.
	/// </summary>
	public override void OnClosePopupState()
	{
		if( UIDungeon.DungeonSelected != null )
		{
			POINTER_INFO ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP, null );
			ForceCloseStageListTouch( ref ptr );
		}
		else
		{
			base.OnClosePopupState();
			UIDungeon.DungeonSelectedClear();
		}
	}
	
	/// <summary>
	/// On a tap, toggles the difficulty menu unless a change is playing. The first loop resets
	/// every button to full alpha and white text. When the menu opens, the current difficulty's
	/// label turns yellow, and a harder one drops to 0.6 alpha while its gate dungeon is closed. In
	/// NORMAL, HARD and HELL can be dimmed; in HARD, only HELL can; in HELL, none is.
	/// </summary>
	public void OnDifficultButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		if (m_lockAllInput)
			return;
		
		Transform buttonT = null;
		UIButton btn = null;
		Color tempColor;
		SpriteText txt = null;

		// 버튼 글씨
		for (int nIndex = 0; nIndex < m_difficultButton.transform.childCount; nIndex++)
		{
			// Child names "01", "02" and so on are built from the loop index with one leading
			// zero, so names and childCount must match and this holds up to nine children.
			buttonT = m_difficultButton.transform.Find(Util.Concat("0", (nIndex+1).ToString()));
			btn = buttonT.GetComponent<UIButton>();
			tempColor = btn.Color;
			tempColor.a = 1;
			btn.Color = tempColor;
			
			txt = buttonT.Find("Text").GetComponent<SpriteText>();
			txt.Color = Color.white;
		}
		
		m_difficultButton.SetActive( !m_difficultButton.activeSelf );
		
		if( m_difficultButton.activeSelf )
		{
			Dungeon roadR = Game.dungeonSet.GetDungeonByID( BEGIN_HELL_IDX + 3 );
			Dungeon roadS = Game.dungeonSet.GetDungeonByID( BEGIN_HARD_IDX );
			
			// 숫자별로 나눠서 색칠해줘야 함. 영어로 바뀔 시 숫자 번호가 다시 바뀔 수 있음.
			for (int nIndex = 0; nIndex < m_difficultButton.transform.childCount; nIndex++)
			{
				buttonT = m_difficultButton.transform.Find(Util.Concat("0", (nIndex+1).ToString()));
				btn = buttonT.GetComponent<UIButton>();
				tempColor = btn.Color;
				
				txt = buttonT.Find("Text").GetComponent<SpriteText>();
				Color tempColor2 = txt.Color;
				
				if(m_difficult == DungeonDifficult.NORMAL)
				{
					if (nIndex == 0)
						tempColor2 = Color.yellow;
					else
						tempColor2 = Color.white;
					
					if (nIndex == 1)
					{
						tempColor.a = roadS.opened ? 1 : 0.6f;
						tempColor2.a = roadS.opened ? 1 : 0.6f;
					}
					else if ( nIndex == 2 )
					{
						tempColor.a = roadR.opened ? 1 : 0.6f;
						tempColor2.a = roadR.opened ? 1 : 0.6f;
					}
				}
				else if(m_difficult == DungeonDifficult.HARD)
				{
					if (nIndex == 1)
						tempColor2 = Color.yellow;
					else
						tempColor2 = Color.white;
					
					if (nIndex == 2)
					{
						tempColor.a = roadR.opened ? 1 : 0.6f;
						tempColor2.a = roadR.opened ? 1 : 0.6f;
					}
				}
				else
				{
					if (nIndex == 2)
						tempColor2 = Color.yellow;
					else
						tempColor2 = Color.white;
				}
				btn.Color = tempColor;
				txt.Color = tempColor2;
			}
		}
	}
	
	/// <summary>
	/// Scrolls the map so the dungeon sits in the screen margin beside the stage list frame.
	/// padding = (screen width - frame width in pixels) / 2 in integer math; for example, (1280 -
	/// 1000) / 2 = 140. backOf is the world x of that margin minus the dungeon's x. The target
	/// offset rat is clamped to 0..UnviewableArea and passed as a 0..1 fraction with BackOut
	/// easing.
	/// </summary>
	public void SetFocusCenterScroll( UIDungeon uiDungeon )
	{
		MeshFilter scrollBackMeshF = this.contents.transform.Find("CommonUI/00StageListPlacement/StageList/back/StageList_Frame").gameObject.GetComponent<MeshFilter>();
		
		float worldToPixelRatio = Util.GetScreenToWorldUnit(Game.guiCam);	
		int Width1 = Mathf.FloorToInt(scrollBackMeshF.mesh.bounds.size.x / worldToPixelRatio);
		int Width2 = UnityEngine.Screen.width;			
		float padding = (Width2 - Width1 ) / 2;		
				
		float dungeonBackPosition = uiDungeon.gameObject.transform.position.x;
		
		float backOf = Game.guiCam.ScreenToWorldPoint( new UnityEngine.Vector3( padding, 0, 0) ).x  - dungeonBackPosition;
		
		UnityEngine.GameObject mover = m_dungeonListScrollView.gameObject.transform.Find("Mover").gameObject;
		
		float rat = -(mover.transform.localPosition.x + backOf);
		
		if( rat < 0 ) 
		{
			rat = 0;
		}
		else if( rat > m_dungeonListScrollView.UnviewableArea )
		{
			rat = m_dungeonListScrollView.UnviewableArea;
		}
		
		m_dungeonListScrollView.ScrollListTo( rat / m_dungeonListScrollView.UnviewableArea , 1, EZAnimation.EASING_TYPE.BackOut );
	}
	
	/// <summary>
	/// Used when the village sends the player straight to a dungeon: the map scrolls to it and it is selected.
	/// </summary>
	public void SetSelectDungeon( UIDungeon uiDungeon )
	{
		SetFocusCenterScroll( uiDungeon );
		uiDungeon.Select();
	}
	
	/// <summary>
	/// Same computation as SetFocusCenterScroll but without the clamp, so the fraction can fall
	/// outside 0..1. CheckDockingFromEnd pulls such a position back.
	/// </summary>
	public void FocusCenterScroll( UIDungeon uiDungeon )
	{
		MeshFilter scrollBackMeshF = this.contents.transform.Find("CommonUI/00StageListPlacement/StageList/back/StageList_Frame").gameObject.GetComponent<MeshFilter>();
		
		float worldToPixelRatio = Util.GetScreenToWorldUnit(Game.guiCam);	
		
		int Width1 = Mathf.FloorToInt(scrollBackMeshF.mesh.bounds.size.x / worldToPixelRatio);
		int Width2 = UnityEngine.Screen.width;			
		float padding = (Width2 - Width1 ) / 2;		
		
		float dungeonBackPosition = uiDungeon.gameObject.transform.position.x;
		
		float backOf = Game.guiCam.ScreenToWorldPoint( new UnityEngine.Vector3( padding, 0, 0) ).x  - dungeonBackPosition;
		
		UnityEngine.GameObject mover = m_dungeonListScrollView.gameObject.transform.Find("Mover").gameObject;

		float rat = -(mover.transform.localPosition.x + backOf);
		
		m_dungeonListScrollView.ScrollListTo( rat / m_dungeonListScrollView.UnviewableArea , 1, EZAnimation.EASING_TYPE.BackOut );
	}
	
	/// <summary>
	/// Snaps the scroll position back into 0..1 when it has passed either end.
	/// </summary>
	public void CheckDockingFromEnd()
	{
		if( m_dungeonListScrollView.ScrollPosition > 1)
		{
			m_dungeonListScrollView.ScrollListTo(1);
		}
		
		if( m_dungeonListScrollView.ScrollPosition < 0)
		{
			m_dungeonListScrollView.ScrollListTo(0);
		}
	}
	
	/// <summary>
	/// On a tap, plays the button sound, pops the map's sub game state and clears the dungeon
	/// selection.
	/// </summary>
	protected void OnCloseButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		
		Game.PopSubGameState(false);
		UIDungeon.DungeonSelectedClear();
	}
	
	// 스테이지 목록을 닫아주는 함수. CloseButton에 연결됨.
	void ForceCloseStageListTouch(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// The default deselect ends the dungeon's selection along with its list.
		InterruptListOpen();
	}

	/// <summary>
	/// On a tap, disables the refresh button for 2 seconds and sets the shortcut flag that
	/// SetDifficultClose consumes to reselect the secret dungeon. It then requests the friend list,
	/// which chains to the secret stage list request.
	/// </summary>
	void OnSecreteStageRefreshButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		UIButton refreshButton = ptr.targetObj as UIButton;
		refreshButton.controlIsEnabled = false;
		GameUI.Instance.DelayedAction( () => { refreshButton.controlIsEnabled = true; }, 2f );
		
		GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
		
		TWNetResult result = TWNetwork.RequestPacket("TWReqFriendList");
		result.callback_DealWithResp = OnSuccessRefreshFriendList;
	}	
	
	/// <summary>
	/// Any tap closes the menu, but a change starts only when NORMAL is not already shown; NORMAL
	/// has no gate dungeon.
	/// </summary>
	public void SetDifficultNormal(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		if (m_lockAllInput)
			return;
		
		m_difficultButton.SetActive( false );

		if (m_difficult == DungeonDifficult.NORMAL)
			return;

		Coroutine co = Game.Instance.StartCoroutine(SetDifficultAll( DungeonDifficult.NORMAL ));
	}
	
	/// <summary>
	/// Static and ignores result. It only chains the secret stage list request after the friend
	/// list.
	/// </summary>
	// The hard and hell buttons of the difficulty menu. A difficulty whose first map is still closed
	// (the buttons OnDifficultButton dims) only closes the menu.
	public void SetDifficultHard(ref POINTER_INFO ptr)
	{
		SetDifficultLocked(ref ptr, DungeonDifficult.HARD, this.openedDestroyedKingdom);
	}
	
	public void SetDifficultHell(ref POINTER_INFO ptr)
	{
		SetDifficultLocked(ref ptr, DungeonDifficult.HELL, this.openedRoadOfKingsDungeon);
	}
	
	/// <summary>
	/// Shared by the hard and hell buttons. The menu closes first, then a change starts only for a
	/// difficulty that is new and opened.
	/// </summary>
	void SetDifficultLocked(ref POINTER_INFO ptr, DungeonDifficult difficult, bool opened)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		if (m_lockAllInput)
			return;
		
		m_difficultButton.SetActive( false );

		if (m_difficult == difficult || !opened)
			return;

		Game.Instance.StartCoroutine(SetDifficultAll( difficult ));
	}
	
	static void OnSuccessRequestFriendList( TWNetResult result )
	{
		TWNetResult secretResult = TWNetwork.RequestPacket("TWReqSecretStageList");
	}
	
	/// <summary>
	/// Same chain for the refresh button's request.
	/// </summary>
	static void OnSuccessRefreshFriendList( TWNetResult result )
	{
		TWNetResult secretResult = TWNetwork.RequestPacket("TWReqSecretStageList");
	}

	/// <summary>
	/// A dungeon on the map was selected: the map scrolls so that it stands beside the stage list.
	/// </summary>
	public void OpenMapEffectOfNormalDungeonCategory( UIDungeon uiDungeon )
	{
		SetFocusCenterScroll( uiDungeon );
	}

	/// <summary>
	/// The equipment and jewel dungeons open their own popup; the map only scrolls to them.
	/// </summary>
	public void PopupPartyParts( UIDungeon uiDungeon )
	{
		SetFocusCenterScroll( uiDungeon );
	}

	/// <summary>
	/// Opens the stage list of the selected dungeon: the list plays in from above.
	/// </summary>
	public void StartMapEffectOfNormalDungeonCategory( UIDungeon uiDungeon )
	{
		SetFocusCenterScroll( uiDungeon );
		// The normal list component on the stage scroll list becomes the shared
		// UIDungeon.StageList, which InterruptListOpen's callers and __ne52d9c508c502347344d8c07
		// read.
		UIDungeon.StageList = m_stageListScrollView.GetComponent<UIStageList>();
		UIDungeon.StageList.Init( uiDungeon.Dungeon );
		contents.transform.Find("CommonUI/00StageListPlacement/StageList").animation.Play();
	}

	/// <summary>
	/// The secret dungeon opens its stage list the same way; its list (a UISecretStageList on the
	/// same scroll list, after the normal dungeons' list) holds the player's and the friends' stages.
	/// </summary>
	public void StartMapEffectOfSecretDungeonCategory( UIDungeon uiDungeon )
	{
		SetFocusCenterScroll( uiDungeon );
		m_stageListScrollView.GetComponent<UIStageList>();
		UISecretStageList secretStageList = m_stageListScrollView.GetComponent<UISecretStageList>();
		UIDungeon.StageList = secretStageList;
		secretStageList.Init( uiDungeon.Dungeon );
		contents.transform.Find("CommonUI/00StageListPlacement/StageList").animation.Play();
	}

	/// <summary>
	/// Closes the stage list and leaves the dungeon selected.
	/// </summary>
	public void CloseMapScrollListOfNormalDungeonCategory()
	{
		InterruptListOpen( false );
	}

	/// <summary>
	/// True while the stage list is still moving in or out.
	/// </summary>
	public bool IsTweenPlaying
	{
		get { return contents.transform.Find("CommonUI/00StageListPlacement/StageList").animation.isPlaying; }
	}

	/// <summary>
	/// Back from a battle in a tutorial: the queued open announcements are dropped and the map shows
	/// the battle's dungeon with its stage list open.
	/// </summary>
	public IEnumerator SkipOpenDisplayAndMoveFromBattleToField()
	{
		// Clearing the queue keeps a running ShowSecretDungeonOpenPopup from restarting itself.
		Game.dungeonSet.dungeonOpenQueue.Clear();
		yield return null;
		InterruptListOpen();
		// The battle's normal dungeon is selected (its index as SetDifficultClose reselects it), and the tutorial that moved
		// the map goes on from there.
		int act = Battle.Instance.CurrentDungeon.actIdx;
		UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, CNT_DUNGEON_IN_ROW_NORMAL*(act/10)+act%10-1 ).GetComponent<UINormalDungeon>().Select();
		TutorialManager.CurrentTutorialProcess.UpdateScripts();
		TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess();
	}

	/// <summary>
	/// The world boss dungeon whose boss intro plays when the map next shows it.
	/// </summary>
	private UIWorldBossDungeon bossIntroDungeon;

	/// <summary>
	/// Stores the dungeon; a later call replaces it.
	/// </summary>
	public void SetBossIntroTime(UIWorldBossDungeon dungeon)
	{
		this.bossIntroDungeon = dungeon;
	}
}
