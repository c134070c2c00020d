/*
 * Runs the non-forced world boss tutorial in seven steps. It shows an unlock display after battle
 * and guides to the world boss side icon in the village. It then focuses the world map on the
 * world boss dungeon, checks the raid state with the server, and clears the tutorial. Steps that
 * wait for a UI use TutorialLock with condition-gated or delayed actions, so each guide is placed
 * only once its target exists.
 */
using static GarsaTo.Dungeon;

public class BossraidProcess : AbstractTutorialProcess
{
	public BossraidProcess() : base()
	{
	}

	public override void Init()
	{
		curTutorialType = TutorialManager.TutorialType.Worldboss;
		processType = TutorialProcessType.NonForced;
		maxProcess = 7;

		if ( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ) {
			CurProcessNum = 1;
		}
		else {
			CurProcessNum = 2;
		}
	}

	public override void CheckNowStateAndProcess(int nValue = -1)
	{
		switch (CurProcessNum) {
		case 1:
			// Step 1 ends the battle part: after the display, scripts are updated, BP is spent and
			// the world boss info popup opens.
			TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.WORLDBOSS_SHOP, delegate {
                UpdateScripts();
                Battle.Instance.SpendBPAfterBattle();
				Battle.Instance.OpenWorldBossInfoPopup();
			});
			break;
		case 2:
			GameUI.Instance.TutorialLock();
			// Waits for the world boss side icon object to exist, scrolls the side bar to it, and
			// then places the guide.
			GameUI.Instance.ConditionDelayedAction(() => {
                VillageSideIconManager.Instance.ScrollTo(IconType.WorldBossRaid_Icon, true);
                DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.WorldBossRaid_Icon, 0).transform, 0, 0);
                GameUI.Instance.TutorialUnlock();
            }, () => {
                return VillageSideIconManager.Instance.GetSideIconObject(IconType.WorldBossRaid_Icon, 0) != null;
            });
			break;
		case 3:
			GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_WORLDBOSS1);
			break;
		case 4:
			GameUI.Instance.TutorialLock();
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
			// Once the world map is the top substate, it centres on world boss dungeon 0; the
			// guide follows 0.5 seconds later.
			GameUI.Instance.ConditionDelayedAction(() => {
                var worldMapPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                worldMapPopup.SetFocusCenterScroll(UIDungeon.GetGameObject(DUNGEON_CATEGORY.WORLDBOSS, 0).GetComponent<UIWorldBossDungeon>());
                GameUI.Instance.DelayedAction(() => {
                    DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(DUNGEON_CATEGORY.WORLDBOSS, 0).transform, 0, 0);
                    GameUI.Instance.TutorialUnlock();
                }, 0.5f);
            }, () => {
                return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
            });
			break;
		case 5:
			// With no world boss raid, step 5 shows an explanation and returns early, so the base
			// call at the end is skipped on this path.
			if ( !WorldBossInfo.IsWorldBossRaid() ) {
				GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_WORLDBOSS2);
				UpdateScripts();
				return;
			}
			else {
				// The base call runs right after this request is sent. The response callback later
				// selects the world boss dungeon and runs the method again on success, or shows
				// the same explanation on failure.
				var result = TWNetwork.RequestPacket("TWReqBossUserState");
				result.callback_DealWithResp = delegate (TWNetResult r) {
                    if ( r.ReceivedPacketSucceeded ) {
                        var worldBoss = UIDungeon.GetGameObject(DUNGEON_CATEGORY.WORLDBOSS, 0).GetComponent<UIWorldBossDungeon>();
                        worldBoss.Select();
                        UpdateScripts();
                        CheckNowStateAndProcess(-1);
                    }
                    else {
                        GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_WORLDBOSS2);
                         UpdateScripts();
                    }
                };
			}
			break;
		case 6:
			GameUI.Instance.TutorialLock();
			// Input stays locked until the boss raid UI is on top and its explanation opens.
			GameUI.Instance.ConditionDelayedAction(() => {
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_WORLDBOSS3);
                GameUI.Instance.TutorialUnlock();
            }, () => {
                return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI;
            });
			break;
		case 7:
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Worldboss, () => {
                UpdateScripts();
                CheckNowStateAndProcess(-1);
            });
			break;
		}

		base.CheckNowStateAndProcess(-1);
	}
}
