/*
 * Runs the forced first-battle tutorial over twenty-three numbered steps. Each
 * CheckNowStateAndProcess call performs the step for CurProcessNum, then calls the base method.
 * Step 1 rewrites the first party to the story type with two tutorial units and sends it to the
 * server. Steps 2 to 5 lead through dungeon and stage 0 into battle, steps 6 to 20 script turns,
 * skill prompts and explanations, and steps 21 to 23 clear the tutorial and end the battle.
 * Negative steps handle a defeat: -2 guides the replay button, and -1 restarts and resumes at step
 * 5.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;

public class FirstBattleProcess : AbstractTutorialProcess
{
	#region implemented abstract members of 

	public override void Init ()
	{
		curTutorialType = TutorialManager.TutorialType.FirstBattle;
		
		processType = TutorialProcessType.Forced;
		
		maxProcess = 23;
		
		// 새로운 기사의 등장. "스토리" 아이콘을 누르고 있을 때 새로운 기사(기 아벤트라)가 등장하며 신수 파편을 가지고 있다고 설명합니다. 파편을 취합한다는 설명도 들어갑니다.
		CurProcessNum = 1;
	}
	
	public override void CheckNowStateAndProcess( int eventcode = -1 ) 
	{
		POINTER_INFO ptr;
		
		PartySelectUIPopupState psuips = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI)
			as PartySelectUIPopupState;
		
		// This single tap with no button is passed to every simulated Yes click in this method.
		ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP, null );
		
		switch( CurProcessNum )
		{
			case -2:	// 전투 패배
				GameUI.Instance.BattlePlayAgainButton();
				
				GameUI.Instance.ConditionDelayedAction(()=> 
				{
					DungeonGuidePopupState.SetTouchTargetButton( psuips.YesButton.transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
				},()=>{
					return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI && psuips.YesButton.controlIsEnabled;
				});
				
			break;
			
			case -1:	// 전투 종료상태에서 
				psuips.OnYesClick( ref ptr );	// 덱선택 팝업창 없이 전투 시작
			
				CurProcessNum = 5;
			break;
		
			case 1:
			{
				GameUI.Instance.TutorialLock();
				
				Party firstParty = Game.partySet.partyList[0];
				
				TutorialInstance ti = Game.tutorialInstanceDic[ 112 ];	// 새로운 기사 - 기 아벤트라
				
				// The entry-112 item is set as emperor only when there is no war shop unit. Steps
				// 10 and 13 fall back to the same item in that case.
				if ( UnitManager.GetMyWarShopUnit() == null )
					UnitManager.SetEmperor( ti.ItemID );	// 기사
				
				//				시작 덱.
				if ( firstParty.PARTY_TYPE != PartySet.PARTY_TYPE.MY_PARTY_STORY )
				{
					// - 2 파편은 두 개, 이 값은 파편으로 설정
					firstParty.party_slot_list[3].uuid = ti.ItemID;	// 새로운 기사 - 기 아벤트라
					
					ti = Game.tutorialInstanceDic[ 111 ];	// 가 아벤트라 나이팅게일
					firstParty.party_slot_list[4].uuid = ti.ItemID;	// 신규 획득한 인스턴스(나이팅게일)
					
					
					//세팅이 바뀌었으니 서버에 보낸다
					List<Party> partyList = new List<Party>();
					partyList.Add( firstParty );
					
					Game.partySet.SetCurrentPartyType(PartySet.PARTY_TYPE.MY_PARTY_STORY, false);
					TWNetResult tr = TWNetwork.RequestPacket( "TWReqPartyListSetting", partyList );
				}
				
				GameUI.Instance.ConditionDelayedAction(()=>
				{ DungeonGuidePopupState.SetTouchTargetButton( GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/01NormalDungeonButton"), 0.0f, 20.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock(); },
				()=>{ 
					// Requires Game.isFirstStarting to be false and the first party to report the
					// story type. This is met both by a party rewritten above and by one that
					// already had that type.
					return !Game.isFirstStarting && firstParty.PARTY_TYPE == PartySet.PARTY_TYPE.MY_PARTY_STORY; 
				});
			}
			break;
			case 2:
				GameUI.Instance.TutorialLock();
				
				Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI );
				
				GameUI.Instance.ConditionDelayedAction(()=>
				{ DungeonGuidePopupState.SetTouchTargetButton( UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, 0 ).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock(); },
				()=>{ return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI; } );
				
			break;
			
			case 3:
				GameUI.Instance.TutorialLock();
				
				UINormalDungeon normalSelectDungeonUI = UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, 0 ).GetComponent<UINormalDungeon>();
				normalSelectDungeonUI.Select();
				
				GameUI.Instance.ConditionDelayedAction(()=>
				{ DungeonGuidePopupState.SetTouchTargetButton( UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, 0 ).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock(); },
				()=>{ return UIDungeon.StageList.transform.parent.animation.isPlaying != true; 
				});
				
			break;
			
			case 4:
				// Stage index 0 is selected for the player before the arrow moves to Yes.
				UIDungeon.StageList.SelectStageAt(0);
				
				DungeonGuidePopupState.SetTouchTargetButton( psuips.YesButton.transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
				// 전투 대기 화면상의 UI
			break;
			
			case 5:
				psuips.OnYesClick( ref ptr );	// 덱선택 팝업창 없이 전투 시작
			break;
			case 6:
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIRST_BATTLE_EXPLAIN1 );
			break;
			
			case 7:		// 우리측 스토리 직책 포지션 캐릭터들을 약간 확대해서 보여줌. 둘은 서로 인접함.
				BattleSquadSlot storyFormation1 = Battle.Instance.storySquadUI.SearchSlot(0);
				BattleSquadSlot storyFormation2 = Battle.Instance.storySquadUI.SearchSlot(1);
				
				// Focuses both story slots together, each indicator shifted by -50 on y.
				DungeonGuidePopupState.SetFocusingButton( storyFormation1.indicator.transform, storyFormation2.indicator.transform, 0.0f, -50.0f, 0.0f, -50.0f );
			break;
			
			case 8:		// 왼쪽의 캐릭터가 기사, 오른쪽이 각각 NPC 캐릭터라고 알려줌
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIRST_BATTLE_EXPLAIN2 );
			break;
			
			case 9:
				GameUI.ToastPopupMessegeWithTextID("FirstBattleProcess_useSkill");
				
				DungeonGuidePopupState.SetTouchTargetButton( UnityEngine.GameObject.Find("Battle/BattleHUD/Common/BattleSkillIconUI/SkillIconFrame_001/03SkillIcon/01").transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
			break;
			
			case 10:	// 스탬프를 사용 후, 사용자 턴으로 넘기기
				// Ends the turn of the war shop unit's slot, or of the entry-112 unit's slot when
				// there is none. It then requests the next formation turn with 0, 0 and calls
				// AllMoveBarPointer.
				if ( UnitManager.GetMyWarShopUnit() != null )
					Battle.Instance.turnManager.SetAllyFormationTurnOver( Battle.Instance.squadUI.SearchByUnitId( UnitManager.GetMyWarShopUnit().id ) );
				else
				{
					TutorialInstance ti = Game.tutorialInstanceDic[ 112 ];	// 새로운 기사 - 기 아벤트라
					Battle.Instance.turnManager.SetAllyFormationTurnOver( Battle.Instance.squadUI.SearchByUnitId( ti.ItemID ) );
				}
				
				bool hasAllyTurn = Battle.Instance.turnManager.SetNextFormationTurn( 0, 0, false, false );
				
				Battle.Instance.AllMoveBarPointer();
			break;
			case 11:	// 스탬프 사용 막음
				GameUI.Instance.HideInfiniteToastPopup();
			break;
			case 12:
				// Each squad slot has its extra popup UI removed and its turn ended before the
				// third explanation opens.
				for ( int slotIndex = 0; slotIndex < Battle.Instance.squadUI.slotCount; slotIndex++ ) // 전체 패널 Off
				{
					BattleSquadSlot InfoSet1 = Battle.Instance.squadUI.SearchSlot( slotIndex );
					
					InfoSet1.RemoveAdditionalPopupUI();
					
					bool deactivate = Battle.Instance.turnManager.SetAllyFormationTurnOver( InfoSet1 );
				}
				
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIRST_BATTLE_EXPLAIN3 );
			break;
			case 13:
				BattleSquadSlot InfoSet;
				
				if ( UnitManager.GetMyWarShopUnit() != null )
					InfoSet = Battle.Instance.squadUI.SearchByUnitId( UnitManager.GetMyWarShopUnit().id );
				else
				{
					TutorialInstance ti = Game.tutorialInstanceDic[ 112 ];	// 새로운 기사 - 기 아벤트라
					InfoSet = Battle.Instance.squadUI.SearchByUnitId( ti.ItemID );
				}
				
				DungeonGuidePopupState.SetDimOnly( 3f, InfoSet.indicator.transform, -15.0f, -145.0f, DungeonGuidePopupState.IndicatorType.ARROW ); // 가이드 팝업을 y좌표를 움직여서 보여주도록 변경
			break;
			
			// Step 14 has no case and runs only the base call.
			case 15:
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIRST_BATTLE_EXPLAIN4 );
			break;

			case 16:
				// Raises the toast by 30 for this step. The condition waits for CurProcessNum to
				// reach 17, and the action then lowers it by the same 30, so a toast at y 0 goes
				// to 30 and back to 0.
				Vector3 oldPos = GameUI.uiCommonUI.transform.Find("ToastPopup").localPosition;
				
				oldPos.y += 30.0f;
				
				GameUI.uiCommonUI.transform.Find("ToastPopup").localPosition = oldPos;
				
				GameUI.ToastPopupMessegeWithTextID("FirstBattleProcess_useSkill");
				DungeonGuidePopupState.SetTouchTargetButton( 
					UnityEngine.GameObject.Find("Battle/BattleHUD/Common/BattleSkillIconUI/SkillIconFrame_002/03SkillIcon/02").transform,
					0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
				
				GameUI.Instance.ConditionDelayedAction (()=> {
					
					Vector3 recoverPos = GameUI.uiCommonUI.transform.Find("ToastPopup").localPosition;
					
					recoverPos.y -= 30.0f;
					
					GameUI.uiCommonUI.transform.Find("ToastPopup").localPosition = recoverPos;
				}, 
				()=>{ return CurProcessNum == 17; });
			break;
			
			case 17:		// 스탬프를 사용 후, 사용자 턴으로 넘기기
				// Unlike step 10, no slot's turn is ended first, and the next formation turn is
				// requested with 1, 1.
				bool hasAllyTurn2 = Battle.Instance.turnManager.SetNextFormationTurn( 1, 1, false, false );
				Battle.Instance.AllMoveBarPointer();
			break;
			case 18:	// 스탬프 사용 막음
				GameUI.Instance.HideInfiniteToastPopup();
			break;
			case 19:	// 랜덤으로 스킬 사용
				GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;
			case 20:	// 껏다 켜기
				GameUI.Instance.HideInfiniteToastPopup();
				
				UpdateScripts();
			break;
			case 21:
				// Input stays locked through the clear and is unlocked half a second after the
				// fifth explanation opens in its callback.
				GameUI.Instance.TutorialLock();
			
				TutorialManager.SetTutorialClear ( TutorialManager.TutorialType.FirstBattle, ()=>{ GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIRST_BATTLE_EXPLAIN5 );
				GameUI.Instance.DelayedAction(()=> {GameUI.Instance.TutorialUnlock();},0.5f );
				}); 
				// 다음 단계에 무엇을 하라는 설명
			break;
		case 22:
			// The OK button is found by its full scene path, so renaming any object on that path
			// breaks this step.
			DungeonGuidePopupState.SetTouchTargetButton( UnityEngine.GameObject.Find("Battle/BattleHUD/Normal/ResultUI/Button/Button_OK").transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW); 
			break;
		case 23:
			// UpdateScripts runs before BattleEndButton, the last action of this tutorial.
			UpdateScripts();
			GameUI.Instance.BattleEndButton();
			break;
		}
		
		//튜토리얼을 확인하고 다음 step으로 넘어갈 처리
		base.CheckNowStateAndProcess();
	}
	
	#endregion
}
