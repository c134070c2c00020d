/*
 * Runs the forced explore tutorial as numbered steps. Init picks the first step from the game
 * state and from the reward unit of the battle-for-explore tutorial. Each CheckNowStateAndProcess
 * call performs the action for the current CurProcessNum, then calls the base method. Waiting
 * steps lock tutorial input and give GameUI.ConditionDelayedAction an action plus a readiness
 * check; the action places the arrow or popup and unlocks. Steps 5 to 10 rely on the explore list
 * sub-state pushed in step 4, and step 10 re-enters this method from its clear callback.
 */
using UnityEngine;

public class ExploreProcess : AbstractTutorialProcess
{
	#region implemented abstract members of 

	public override void Init ()
	{
		curTutorialType = TutorialManager.TutorialType.Explore;
		
		processType = TutorialProcessType.Forced;
		
		maxProcess = 10;
		
		// Marks the battle-for-explore tutorial cleared if it is not yet, before the starting step
		// of this one is chosen.
		if( TutorialManager.IsTutorialCleared( TutorialManager.TutorialType.BattleForExplore ) == false )
		{
			TutorialManager.SetTutorialClear( TutorialManager.TutorialType.BattleForExplore );
		}
		
		// Outside the play state, step 1 (reward display and battle release) is skipped.
		if(Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
		{
			CurProcessNum = 1;
		}
		else//이미 전투 종료후 튜토리얼을 진행했을 경우
		{
			TWUnitInstance newInstance = TutorialManager.GetTutorialRewardItem(TutorialManager.TutorialType.BattleForExplore) as TWUnitInstance;
			// Step 2 is chosen only when the reward unit exists and is neither sick nor dead.
			// Otherwise the tutorial is cleared with no callback and CurProcessNum becomes 11, one
			// past maxProcess of 10.
			if( newInstance !=  null && ( newInstance.SickDay() == false && newInstance.IsDead() == false ) )
			{
				CurProcessNum = 2;
			}
			else
			{
				TutorialManager.SetTutorialClear( TutorialManager.TutorialType.Explore, null );
				CurProcessNum = 11;
			}
		}
	}
	
	public override void CheckNowStateAndProcess( int eventcode = -1 )
	{
		// The as cast gives null unless this sub-state is an ExploreListPopupState. Cases 5 to 10
		// use it, so they depend on step 4 having pushed the explore list.
		ExploreListPopupState exploreListPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_LIST_UI)
			as ExploreListPopupState;
		
		ExploreListItemContainer exploreListItemContainer = null;
		
		// A press with no button; steps 6 and 10 replace it with a press on a specific UIButton
		// before passing it by ref.
		POINTER_INFO ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.PRESS, null );
		
		TutorialInstance ti = null;
		
		switch( CurProcessNum )
		{
			case 1:
				TutorialOpenDisplayPopupState.ShowDisplay( TutorialOpenDisplayPopupState.TutorialOpenType.RewardPop,
					()=>{ 
					UpdateScripts();
					
					Battle.Instance.BattleReleaseNGOTO();
				} );
			break;
			
			case 2:
				// The condition lambda returns true only once GetSideIconObject finds the explore
				// icon. The action then points the arrow at it and unlocks input.
				GameUI.Instance.TutorialLock();
				
				// 메인 화면의 탐험 아이콘
				GameUI.Instance.ConditionDelayedAction(()=>
				{
					VillageSideIconManager.Instance.GetSideIconObject(IconType.EXPLORE, 0);
					DungeonGuidePopupState.SetTouchTargetButton( VillageSideIconManager.Instance.GetSideIconObject(IconType.EXPLORE, 0).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},()=>{
					return VillageSideIconManager.Instance.GetSideIconObject(IconType.EXPLORE, 0) != null;
				} );				
				
			break;
			
			case 3:
				GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.EXPLORE_EXPLAIN1 );
			break;
			
			case 4:
				Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_LIST_UI );	// OPEN_EXPLORE_LIST
				
				GameUI.SetVisibleInfoUI( false, true );
				GameUI.Instance.TutorialLock();
				
				// The condition checks that the explore list is the top sub-state, so the second
				// explanation opens only after the push above has taken effect.
				GameUI.Instance.ConditionDelayedAction(()=>
				{ 
					GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.EXPLORE_EXPLAIN2 );
					GameUI.Instance.TutorialUnlock();
				},()=>{ return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_LIST_UI; } );
			break;
			
			case 5:	// 탐험 지역 선택화면의 UI
				DungeonGuidePopupState.SetTouchTargetButton( exploreListPopupState.MyExploreList().transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
			break;
			
			case 6:	// 시작 버튼
				exploreListItemContainer = exploreListPopupState.MyExploreList();
				// Simulates a press on the list item button at Pivot/1 and hands it to
				// OnBtn_ItemState.
				ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.PRESS, exploreListItemContainer.transform.Find("Pivot/1").GetComponent<UIButton>() );
				
				exploreListPopupState.OnBtn_ItemState( ref ptr );
				
				GameUI.Instance.TutorialLock();
				
				// The SpreadFrame arrow, offset by 190 and -40, is placed only once the
				// container's animation has stopped playing.
				GameUI.Instance.ConditionDelayedAction(()=>
				{ 
					DungeonGuidePopupState.SetTouchTargetButton( exploreListItemContainer.transform.Find("Pivot/SpreadFrame"), 190.0f, -40.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					// 다음 단계에 무엇을 하라는 설명
					GameUI.OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.EXPLORE_EXPLAIN3 );
					GameUI.Instance.TutorialUnlock();
				},()=>{ return !exploreListItemContainer.animation.isPlaying; } );
			break;
			
			// Step 7 has no case and runs only the base call.
			case 8:
				Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP, true );
				
				ti = Game.tutorialInstanceDic[ 1601 ];	// 지혜시소ⅵ
				GameUI.Instance.TutorialLock();
				
				GameUI.Instance.ConditionDelayedAction(()=>
				{ 
					DungeonGuidePopupState.SetTouchTargetButton( exploreListPopupState._unitList.FindUnitIconByUnitID(ti.ItemID).transform, 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
				},()=>
				{ 
					// Each check scrolls the unit list to the tutorial unit, then reports whether
					// its icon is found. The arrow is placed only when that icon exists.
					exploreListPopupState._unitList.SetPosition( UnitManager.GetUnit( ti.ItemID ) );
					return exploreListPopupState._unitList.FindUnitIconByUnitID(ti.ItemID) != null;
				});
				
			break;
			
			case 9:	// 기사 고르기
				ti = Game.tutorialInstanceDic[ 1601 ];	// 지혜시소ⅵ
				// Taps the tutorial unit's icon for the player; the Start button arrow is held
				// until that button's control is enabled.
				exploreListPopupState._unitList.TapIcon(UnitManager.GetUnit(ti.ItemID));
				
				exploreListItemContainer = exploreListPopupState.MyExploreList();
				
				GameUI.Instance.TutorialLock();
				
				GameUI.Instance.ConditionDelayedAction(()=>
				{
					DungeonGuidePopupState.SetTouchTargetButton( exploreListItemContainer.transform.Find("Pivot/SelectHero/Start_Btn"), 0.0f, 0.0f, DungeonGuidePopupState.IndicatorType.ARROW);
					GameUI.Instance.TutorialUnlock();
					
				},()=>{ return exploreListItemContainer.transform.Find("Pivot/SelectHero/Start_Btn").GetComponent<UIButton>().controlIsEnabled; });
			break;
			
			case 10:	// 탐색 시작
				// The clear callback presses Start on the explore list and updates scripts. It
				// then re-enters this method, which runs the case for whatever CurProcessNum is at
				// that point, followed by the base call.
				TutorialManager.SetTutorialClear( TutorialManager.TutorialType.Explore, ()=>
				{
					exploreListItemContainer = exploreListPopupState.MyExploreList();
					ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.PRESS,  exploreListItemContainer.transform.Find("Pivot/SelectHero/Start_Btn").GetComponent<UIButton>() );
					
					exploreListItemContainer.OnClick_Start( ref ptr );
					
					UpdateScripts();
					
					CheckNowStateAndProcess();
				});
			break;
		}
		
		//튜토리얼을 확인하고 다음 step으로 넘어갈 처리
		base.CheckNowStateAndProcess();
		
	}

	#endregion
}
