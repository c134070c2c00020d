/*
 * Lists the equipment dungeon stages in rows of two, preselects a stage and passes the chosen one
 * to party select. The setup override shows the equipment background and the EF energy icon, wires
 * the buttons, builds the nine party icons once and plays the lobby music. Open fills the list
 * through UpdateSelectedStage. That method taps the first uncleared stage, or the stage with idx 6
 * if every stage is cleared, and then updates the start button. SelectDungeon records the stage
 * and its idx, and OnStartDelegate sends them into Battle before pushing party select.
 * OnDestroyPopup releases the icons and the list so the next opening rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EquipmentDungeonPopupState : PopupState {
	Transform base_ui;
	UIScrollList scrollList;
	
	GarsaTo.Stage selectedStageData;
	int lastSelectStage;

	/// <summary>
	/// Number of stage cells in one scroll list row.
	/// </summary>
	readonly int ROW_COUNT = 2;
	List<UnitIcon> partyIconList;
	
	public EquipmentDungeonPopupState() : base() {
	}

	public override void __n4bf5122f344554c53bde2ebb() {
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		
		base_ui = contents.transform.Find("SpecialDungeonUI");
		scrollList = base_ui.Find("03Middle_SubPanel/02DungeonList").GetComponent<UIScrollList>();

		Transform bg = Util.GetChild<Transform>(base_ui, "09Background/Background_Equipment");
		if (bg != null) {
			bg.gameObject.SetActive(true);
		}

		Transform bg2 = Util.GetChild<Transform>(base_ui, "09Background/Background_Jewel");
		if (bg2 != null) {
			bg2.gameObject.SetActive(false);
		}
		
		base_ui.Find("02Top_TapMenu/EnergyGroup/Icon_EFpoint").gameObject.SetActive(true);
		base_ui.Find("02Top_TapMenu/EnergyGroup/Icon_JFpoint").gameObject.SetActive(false);
		
		// 여기서 데이터 정보 갱신. 파이널 스테이지의 정보가 필요.
		UserStat.MyStat.UpdateEFarmingPUI();

		UIButton btn = null;
		btn = base_ui.Find("Close_Button").GetComponent<UIButton>();
		// OnCloseDelegate has two overloads; converting to the input delegate picks the one taking
		// ref POINTER_INFO. The same holds for OnStartDelegate below.
		btn.SetInputDelegate(OnCloseDelegate);

		// 초기화 코드.
		btn = base_ui.Find("03Middle_SubPanel/01DungeonInfoPanel/04Start_Button").GetComponent<UIButton>();
		btn.SetInputDelegate(OnStartDelegate);
		
		Transform rootT = base_ui.Find("03Middle_SubPanel/01DungeonInfoPanel/01Right_Party/Party");
		// Built only while the list is null. OnDestroyPopup sets it back to null, so each opening
		// after a destroy rebuilds the nine icons from the children named "1" to "9".
		if( partyIconList == null )
		{
			partyIconList = new List<UnitIcon>();
			
			for (int i=1; i<=9; ++i)
			{
				var icon = rootT.Find(i.ToString()).GetComponent<UnitIcon>();
				if( icon == null ) icon = rootT.Find(i.ToString()).gameObject.AddComponent<UnitIcon>();
				
				icon.Clear();
				
				btn = icon.GetComponent<UIButton>();
				// OnPartyUnitSelectDelegate is removed from each party icon's button.
				btn.RemoveInputDelegate( OnPartyUnitSelectDelegate );
				
				partyIconList.Add( icon );
			}
		}


		Game.twSound.Play("4.MASTER_WONDERTACTICS_Lobby", true, 1f);

		HelpPopupState.SetHelpIcon(  contents.transform , "SpecialDungeonUI/03Middle_SubPanel/HelpButton", HelpPopupState.MenuIndex.AcientDungeon_Info );

		GameObject upTimeobj = base_ui.Find("02Top_TapMenu/EnergyGroup/Time").gameObject;
		upTimeobj.SetActive(true);
		Util.SetLocalize( upTimeobj.transform , "Time_Text", "" );
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2() {
		Util.SetLocalize( contents.transform, "SpecialDungeonUI/01Title/Text", "Common_AcientDungeon", new object[0]);
		Util.SetLocalize( contents.transform, "SpecialDungeonUI/03Middle_SubPanel/02InfoBox/Info_Title", "Common_DungeonInfo", new object[0]);
		Util.SetLocalize( contents.transform, "SpecialDungeonUI/03Middle_SubPanel/01DungeonInfoPanel/04Start_Button/Text_YES", "Common_TeamSelect", new object[0]);
	}
	
	/// <summary>
	/// Repeats the GUI visibility settings of setup: the play-state GUI stays hidden and the info
	/// UI shown.
	/// </summary>
	public override void __n4d7b3ef7300acf70c892d832() {
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}
	
	/// <summary>
	/// Only acts while party select is on the sub-state stack, and then rebuilds the stage list and
	/// updates the time.
	/// </summary>
	public void OnSelectPartyIconButton() {
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) == false ) return;
		
		// 화면 다시 돌리기
		OnCloseDelegate();
	} // OnSelectPartyIconButton
	
	private void OnCloseDelegate() {		
		UpdateSelectedStage();
		UpdateUpTime();
	}

	private void OnStartDelegate() {
	} // onClickStartDelegate
	
	private void UpdateSelectedStage() {
		scrollList.ClearList( true );
		
		GameObject SpecialDungeonBox = (GameObject)Game.contents.Load( "Prefabs/ListItems/SpecialDungeonListItemContainer", typeof( GameObject ) );
		
		GeneralData generalData = GeneralData.GetGeneralData();
		
		// The row count is the ceiling of stages over ROW_COUNT: 5 stages give (5 + 1) / 2 = 3
		// rows.
		for (var i=0 ; i<(generalData.equipmentStageDataList.Count + ROW_COUNT - 1) / ROW_COUNT ; i++ ) {
			var c = scrollList.CreateItem( SpecialDungeonBox ) as MultiListItemContainer;
			// A row holds ROW_COUNT stage cells, the prefab's children; a blank row's are made blank.
			for ( int k = c.transform.childCount; k < ROW_COUNT; k++ )
				c.transform.Find( "Stage" + ( k + 1 ) ).gameObject.AddComponent<SpecialDungeonListItemContainer>();
			
			c.init( scrollList , i );
			
			
			// Only the last row can be partial. With 5 stages, row 2 gets GetRange(4, 1); with 6
			// stages, it gets GetRange(4, 2).
			if( i == ((generalData.equipmentStageDataList.Count + ROW_COUNT - 1) / ROW_COUNT-1) ) {
				if(generalData.equipmentStageDataList.Count % ROW_COUNT != 0)
				{
					c.update( generalData.equipmentStageDataList.GetRange(i * ROW_COUNT , generalData.equipmentStageDataList.Count % ROW_COUNT).ToArray());
				}
				else
				{
					c.update( generalData.equipmentStageDataList.GetRange(i * ROW_COUNT , ROW_COUNT).ToArray());
				}
			}
			else {
				c.update( generalData.equipmentStageDataList.GetRange(i * ROW_COUNT , ROW_COUNT).ToArray());
			}
		}
		
		// Inactive items are included. The first uncleared stage in list order is marked ready and
		// tapped as if by the player, and the search stops there.
		var items = scrollList.GetComponentsInChildren<SpecialDungeonListItemContainer>( true );
		var isAllCleared = true;
		
		for( int i = 0 ; i < items.Length ; ++i ) {
			var item = items[i];
			
			if( item.IsStageCleared == false ) {
				isAllCleared = false;
						
				item.SetReadyState( true ); // 선택된 스테이지로
					
				var ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP );
				
				item.OnClickButton( ref ptr );

				break;
			}
		} // for i
		
		if(isAllCleared) {
			// 다 클리어 한 경우 마지막 스테이지를 초기 표시 스테이지로...
			for( int i = 0 ; i < items.Length ; ++i ) {
				var item = items[i];

				// Only an item whose Data.idx is 6 is tapped. If none matches, no stage is tapped
				// here.
				if(item.Data.idx == 6  ) { 
					var ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP );
					
					item.OnClickButton( ref ptr );
					break;
				}
			} // for i
		}
		
		scrollList.UpdateCamera();
		
		// Runs last, so the start button's state follows whatever selection the taps above made.
		UpdateInfo();
	} // UpdateSelectedStage
	
	public override void __ndbc1b4c900ffe48d575b5da5() {
	}

	public override void __ne52d9c508c502347344d8c07() {
	}
	
	/// <summary>
	/// Moves the UI far off to the side at x 10000, releases the party icons and the list, and
	/// drops the selected stage, so the next opening starts with no selection.
	/// </summary>
	public override void OnDestroyPopup() {
		base_ui.localPosition = new Vector3( 10000f, 0f, 0f );
		foreach( var icon in partyIconList ) {
			icon.Clear();
			icon.ReleaseObject();
		}
		partyIconList.Clear();
		partyIconList = null;
		
		scrollList.ClearList( true );
		scrollList = null;
		
		OnStartDelegate();
		
		selectedStageData = null;
	}
	
	/// <summary>
	/// The stored idx later becomes Battle.Instance.CurrentEquipFloor when the team select button
	/// is pressed.
	/// </summary>
	public void SelectDungeon( SpecialDungeonListData data ) {
		selectedStageData =	data.stage;
		lastSelectStage = data.idx;

		UpdateUpTime();
	} // OnShowStageInfo()
	
	private void OnPartyUnitSelectDelegate( ref POINTER_INFO ptr ) {
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		
		var btn = ptr.targetObj as UIButton;

		// Opens unit info only for a button that carries data.
		if( btn.Data != null ) {
			UnitInfoPopupState.ShowDisplay( btn.Data as TWUnitInstance, PopupState.PopupPosition.POSITION_UNIT_INFO, false );
		}		
	} // OnPartyUnitSelectDelegate()
	
	private void OnCloseDelegate( ref POINTER_INFO ptr ) {
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		
		Game.PopSubGameState(false);
	} // OnCloseDelegate()		

	
	/// <summary>
	/// Appends the localized currency name to the number, so type GOLD with 300 gives "300"
	/// followed by the gold text. Other types give the number alone.
	/// </summary>
	private string ToCurencyTypeText( int type , int current ) {
		string text = current.ToString();
		
		switch( (GarsaTo.TWGoodsType.Type)type ) {
		case GarsaTo.TWGoodsType.Type.ENERGY : text += LocalizedText.GetText( "Common_Energy" ); break;
		case GarsaTo.TWGoodsType.Type.GOLD : text += LocalizedText.GetText( "Common_Gold" ); break;
		case GarsaTo.TWGoodsType.Type.CRYSTAL : text += LocalizedText.GetText( "Common_Crystal" ); break;
		}
		
		return text;
	} // ToCurencyTypeText()
	
	/// <summary>
	/// Pops the current sub-state before pushing the hero pub with its tab fields. OpenRGModeUI
	/// pushes without popping, so this popup stays underneath.
	/// </summary>
	private static void OpenHeroUI() {
		Game.PopSubGameState();
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}
	
	private static void OpenRGModeUI() {
		HeroPubUIPopupState.defaultTabIdx = 2;
		HeroPubUIPopupState.selectedTabNum = 3;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}

	/// <summary>
	/// Fills the stage list and the time once the farming state has arrived from the server.
	/// </summary>
	public void Open() {
		UpdateSelectedStage();
		UpdateUpTime();
	}

	// The EF energy and the time to its next point.
	private void UpdateUpTime() {
		UserStat.MyStat.UpdateEFarmingPUI();
	}

	// The team select button works once a stage is chosen.
	private void UpdateInfo() {
		base_ui.Find("03Middle_SubPanel/01DungeonInfoPanel/04Start_Button").GetComponent<UIButton>().controlIsEnabled = selectedStageData != null;
	}

	/// <summary>
	/// Team select: the chosen stage goes to the party select popup, which starts the battle.
	/// </summary>
	private void OnStartDelegate( ref POINTER_INFO ptr ) {
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		if( selectedStageData == null ) return;

		Game.twSound.SE_Play("UI_Button_Choose", false);
		// The battle info is built from the chosen stage.
		Battle.stTempBattleInfo.Init(selectedStageData, 0L, 0);
		// The previous floor is saved before CurrentEquipFloor is overwritten with the chosen
		// stage's idx.
		Battle.Instance.PrevEquipFloor = Battle.Instance.CurrentEquipFloor;
		Battle.Instance.CurrentEquipFloor = lastSelectStage;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}
}
