/*
 * Runs the arena tutorial as a forced, numbered sequence of steps. Init picks the first step and
 * CheckNowStateAndProcess dispatches on CurProcessNum, then calls the base version. Most steps
 * lock tutorial input, wait on a UI condition through ConditionDelayedAction, point an arrow at a
 * target and unlock again. The two OnLogin overloads are the callbacks: one for the opening
 * display and one for the server's PVP user-state reply. The reply handler selects the arena
 * dungeon and re-enters the dispatch itself. The last step may fill three arena parties, then
 * marks the tutorial cleared.
 */
using System;
using UnityEngine;
using GarsaTo;

public class ArenaProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        curTutorialType = TutorialManager.TutorialType.Arena;
        processType = TutorialProcessType.Forced;
        // The step count ends at ReadyEnd, so ReadyEnd is the final case the dispatch handles.
        maxProcess = (int)ArenaProcessStep.ReadyEnd;
        startLevel = 7;

        // In the play state the sequence opens with the announcement display at LoginStart; in any
        // other state it skips straight to guiding the player to the PVP side icon.
        if (Game.GAME_STATE.GAMESTATE_PLAY == Game.GameState)
        {
            CurProcessNum = (int)ArenaProcessStep.LoginStart;
        }
        else
        {
            CurProcessNum = (int)ArenaProcessStep.GoToArena;
        }
    }

    public override void CheckNowStateAndProcess(int index = -1)
    {
        switch ((ArenaProcessStep)CurProcessNum)
        {
        case ArenaProcessStep.LoginStart:
            {
                // The display's close callback is the parameterless OnLogin overload, which also
                // locks the battle and checks tutorial touch.
                TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.Arena, OnLogin);
            }
            break;
        case ArenaProcessStep.GoToArena:
            {
                // Input stays locked until the action below runs, because the only unlock is
                // inside that action.
                GameUI.Instance.TutorialLock();
                System.Action action = () =>
                {
                    VillageSideIconManager.Instance.LockSideIcon(IconType.PVP_Icon, false);
                    // The arrow uses the icon object fetched again here; the condition on the next
                    // call makes sure that object exists before this code runs.
                    DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.PVP_Icon).transform, x: 0, y: 0, type: DungeonGuidePopupState.IndicatorType.ARROW);
                    GameUI.Instance.TutorialUnlock();
                };
                // The action is handed over with a test that the PVP side icon object is present,
                // which keeps a null transform away from the arrow.
                GameUI.Instance.ConditionDelayedAction(action, () => (null != VillageSideIconManager.Instance.GetSideIconObject(IconType.PVP_Icon)));
            }
            break;
        case ArenaProcessStep.MaxLevelBattle:
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARENA2);
            break;
        case ArenaProcessStep.IntoArena:
            {
                GameUI.Instance.TutorialLock();
                // The world map sub-state is pushed first; the action is tied to a check that this
                // sub-state is on top.
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                System.Action action = () =>
                {
                    WorldMapUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                    state.SetFocusCenterScroll(UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.PVP).GetComponent<UIArenaDungeon>());
                    // The arrow and the unlock wait a further 0.5 seconds after the focus scroll
                    // is requested.
                    GameUI.Instance.DelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.PVP).transform, x: 0, y: 0, type: DungeonGuidePopupState.IndicatorType.ARROW);
                        GameUI.Instance.TutorialUnlock();
                    }, .5f);
                };
                GameUI.Instance.ConditionDelayedAction(action, () => (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI));
            }
            break;
        case ArenaProcessStep.LoginEnd:
            {
                // With no PVP dungeon the step shows the fourth arena explanation and returns
                // early, so the base CheckNowStateAndProcess at the end is skipped on this path.
                if (false == ArenaInfo.IsExistPvpDungeon())
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARENA4);
                    UpdateScripts();
                    return;
                }
                else
                {
                    // The reply goes to the OnLogin(TWNetResult) overload, which runs the next
                    // step only on success.
                    TWNetwork.RequestPacket("TWReqPVPUserState")
                        .callback_DealWithResp = this.OnLogin;
                }
            }
            break;
        case ArenaProcessStep.ArenaListEnd:
            {
                GameUI.Instance.TutorialLock();
                System.Action action = () =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARENA3);
                    GameUI.Instance.TutorialUnlock();
                };
                // The third arena explanation waits until the party select UI is the top
                // sub-state.
                GameUI.Instance.ConditionDelayedAction(action, () => (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI));
            }
            break;
        case ArenaProcessStep.ReadyEnd:
            {
                // Party index 7 with no units triggers filling parties 7, 8 and 9; for example, if
                // a war shop unit exists, its id goes into slot 0 of each of the three before one
                // list request is sent.
                if (Game.partySet.partyList[7].unit_cnt == 0)
                {
                    var partyList = new System.Collections.Generic.List<Party>();

                    for (int i = 0; i < 3; i++)
                    {
                        var party = Game.partySet.partyList[7 + i];
                        if (null != UnitManager.GetMyWarShopUnit())
                            party.party_slot_list[0].uuid = UnitManager.GetMyWarShopUnit().id;

                        partyList.Add(party);
                    }
                    TWNetwork.RequestPacket("TWReqPartyListSetting", new object[] { partyList });
                }

                // The clear is requested whether or not the parties were filled.
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Arena);
                UpdateScripts();
            }
            break;
        }

        // Every case except the early return in LoginEnd reaches this call.
        base.CheckNowStateAndProcess();
    }

    /// <summary>
    /// Callback for the opening display: UpdateScripts first, then the battle is locked and checked
    /// for tutorial touch.
    /// </summary>
    void OnLogin()
    {
        UpdateScripts();

        Battle.Instance.Lock();
        Battle.Instance.CheckTouchableTutorial();
    }

    void OnLogin(TWNetResult result)
    {
        if (result.ReceivedPacketSucceeded)
        {
            // On success the arena dungeon's UI object is selected before the next step is
            // dispatched, so that step starts with the arena chosen.
            UIArenaDungeon dungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.PVP).GetComponent<UIArenaDungeon>();
            dungeon.Select();

            UpdateScripts();
            CheckNowStateAndProcess();
        }
        else
        {
            // On failure the same explanation as the no-PVP-dungeon case is shown, and no further
            // step is dispatched.
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.TUTORIAL_ARENA4);
            UpdateScripts();
        }
    }
}
