/*
 * Runs the forced fifth-battle tutorial over seventeen numbered steps. Each
 * CheckNowStateAndProcess call performs the step for CurProcessNum, then calls the base method.
 * The steps cover the story side icon and its popup, dungeon and stage selection, the battle
 * itself, the result screen and the next battle; step 17 starts the sixth-battle tutorial.
 * Negative steps handle a lost battle: -2 guides the replay button, and -1 restarts and jumps to
 * step 7. Waiting steps lock tutorial input and unlock inside the deferred action.
 */
using System.Linq;
using UnityEngine;
using GarsaTo;

public class FifthBattleProcess : AbstractTutorialProcess
{
	#region implemented abstract members of 

	public override void Init ()
	{
		curTutorialType = TutorialManager.TutorialType.FifthBattle;
		
		processType = TutorialProcessType.Forced;
		
		maxProcess = 17;
		
		CurProcessNum = 1;
	}
	
	public override void CheckNowStateAndProcess( int eventcode = -1 ) 
	{
		POINTER_INFO ptr;
		
		PartySelectUIPopupState psuips = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI)
			as PartySelectUIPopupState;

        // This single tap with no button is passed to every simulated click in this method.
        ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP, null );
        switch ( CurProcessNum )
		{
		case -2:	// 전투 패배
            GameUI.Instance.BattlePlayAgainButton();
            // Step -2 takes no lock; the arrow's condition requires the party select state on top
            // with its Yes button enabled.
            GameUI.Instance.ConditionDelayedAction(()=> 
            { DungeonGuidePopupState.SetTouchTargetButton( psuips.YesButton.transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW); }, 
                ()=>{ return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI && psuips.YesButton.controlIsEnabled; } );
				
            break;
			
		case -1:	// 전투 종료상태에서 
			psuips.OnYesClick( ref ptr );	// 덱선택 팝업창 없이 전투 시작
		
			// Yes has been clicked directly, so the sequence continues at step 7, skipping steps 1
			// to 6.
			CurProcessNum = 7;
			break;
		
#region 튜토리얼 진행			
		case 1:	// 강화파편으로 강화가능한 캐릭터를 보여주며 설명
			GameUI.Instance.TutorialLock();
			
			// The condition waits for Game.isFirstStarting to be false. If the story side icon
			// does not exist yet, it is requested and a story notification mark of 1 is set, so
			// step 2 can point at it.
			GameUI.Instance.ConditionDelayedAction(()=> 
			                      {
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIFTH_BATTLE_EXPLAIN1 );
				
				// 우편 아이콘 열어줘야 함
				if ( VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0) == null )
				{
					
					VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0);
					// 파편 아이콘을 미리 띄워 놓음.
					VillageNotificationMarkCenter.Instance.SetMark( VillageNotificationMarkCenter.NotificationType.Story, 1 );
				}
				GameUI.Instance.TutorialUnlock();
			},()=>{ return !Game.isFirstStarting; } );
				
			break;
		
		case 2:	// 이미 마운트 돼있지 않으면 마운트하여 우편 보상을 얻게함
			TutorialInstance ti = Game.tutorialInstanceDic[ 501 ];
			
			// TWReqJewelMount is sent only when the jewel for entry 501 is not mounted. It passes
			// the entry-401 item, the value 1 and the 501 item id; the arrow is placed either way.
			if ( Game.jewelInstanceDic[ ti.ItemID ].IsMounted == false )
			{
				long dropItem_instanceId = ti.ItemID;
				ti = Game.tutorialInstanceDic[ 401 ];	// 염력완드
				
		TWNetResult rs = TWNetwork.RequestPacket("TWReqJewelMount",  new object[]{ ti.ItemID, 1, dropItem_instanceId } );
			}
			DungeonGuidePopupState.SetTouchTargetButton( VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
			break;
			
			
		case 3: // 강화파편을 누르면 출력되는 팝업창 설명.
			GameUI.Instance.TutorialLock();
			GameObject icon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0);
			// The story icon click is simulated with the shared tap. The popup button arrow then
			// waits until the Popup child's animation has stopped.
			icon.GetComponent<StorySideIcon>().OnButtonClicked( ref ptr );
			
			GameUI.Instance.ConditionDelayedAction(()=> 
			                      { DungeonGuidePopupState.SetTouchTargetButton( icon.transform.Find("Popup/Button"), 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
				
				icon.GetComponent<SideIconPopup>().OpenPopup();
				GameUI.Instance.TutorialUnlock();
			},()=>{ return icon.transform.Find("Popup").animation.isPlaying == false; } );
			break;
			
			
		case 4:	// 다섯번째 전투 준비 UI
			GameUI.Instance.TutorialLock();
			Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI );
			
			// Selects normal dungeon 0 for the player; the arrow waits until the stage list's
			// parent animation is no longer playing.
			UINormalDungeon normalSelectDungeonUI = UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, 0 ).GetComponent<UINormalDungeon>();
			normalSelectDungeonUI.Select();
			
			GameUI.Instance.ConditionDelayedAction(()=>
			                              { DungeonGuidePopupState.SetTouchTargetButton( UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.NORMAL, 0 ).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW); 
				GameUI.Instance.TutorialUnlock();
			},()=>{ return UIDungeon.StageList.transform.parent.animation.isPlaying != true; 
			} );

			
			break;
			
		case 5:
			// Selects stage index 4, where FirstBattleProcess selects index 0.
			UIDungeon.StageList.SelectStageAt(4);
			
			DungeonGuidePopupState.SetTouchTargetButton( psuips.YesButton.transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
			// 전투 대기 화면상의 UI
			break;
			
		case 6:
			psuips.OnYesClick( ref ptr );
			break;	// 덱선택 팝업창 없이 전투 시작
		case 7:
			GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIFTH_BATTLE_EXPLAIN2 );
			break;
		
		// Steps 8 to 13 alternate a skill toast with hiding it, three times; only step 13 also
		// runs UpdateScripts.
		case 8:
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;	// 스킬 시전
		case 9:	// 껏다 켜기
			GameUI.Instance.HideInfiniteToastPopup();
			break;
		
		case 10:
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;	// 스킬 시전
		case 11:	// 껏다 켜기
			GameUI.Instance.HideInfiniteToastPopup();
			break;
		case 12:
			GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
			break;	// 스킬 시전
		case 13:	// 껏다 켜기
			GameUI.Instance.HideInfiniteToastPopup();
			UpdateScripts();
			break;
		
		case 14:	// 클리어 튜토리얼 완료를 세팅해준다.
			GameUI.Instance.TutorialLock();
			// Input stays locked until half a second after the third explanation opens, and that
			// explanation opens in the clear callback.
			TutorialManager.SetTutorialClear ( TutorialManager.TutorialType.FifthBattle,
				()=>{
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.FIFTH_BATTLE_EXPLAIN3 );
				GameUI.Instance.DelayedAction(()=> {GameUI.Instance.TutorialUnlock();},0.5f );
			}); 
			break;
			
		case 15:
			// The Next Stage button is found by its full scene path, so renaming any object on
			// that path breaks this step.
			DungeonGuidePopupState.SetTouchTargetButton( UnityEngine.GameObject.Find("Battle/BattleHUD/Normal/ResultUI/Button/Button_NextStage").transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW); 
			break;
			
		case 16:
			GameUI.Instance.BattleNextStageButton ();
			
			// Looked up again after BattleNextStageButton instead of reusing the instance taken at
			// entry. The Yes arrow waits for that state to be on top with Yes enabled.
			psuips = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
			
			GameUI.Instance.TutorialLock();
			GameUI.Instance.ConditionDelayedAction(()=>
			{ DungeonGuidePopupState.SetTouchTargetButton( psuips.YesButton.transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
				GameUI.Instance.TutorialUnlock();},
                ()=>{ return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI && psuips.YesButton.controlIsEnabled; } );
				
			break;
		case 17:
			psuips.OnYesClick( ref ptr );	// 덱선택 팝업창 없이 전투 시작
			
			UpdateScripts();
			
			TutorialManager.StartTutorial( TutorialManager.TutorialType.SixthBattle );
			
			break;
			
#endregion
		}
		
		//튜토리얼을 확인하고 다음 step으로 넘어갈 처리
		base.CheckNowStateAndProcess();
	}
	#endregion
}
