/*
 * Drives a forced seven-step tutorial that walks the player from the village side icon to the
 * equipment dungeon's party selection. Each call runs the step in CurProcessNum, then defers to
 * the base class. Steps that depend on UI appearing lock tutorial input, wait through
 * ConditionDelayedAction until the needed object or sub-state exists, place an arrow with
 * DungeonGuidePopupState, and only then unlock. Because of this, a condition that never holds
 * leaves input locked. Step 5 needs no touch: it selects the dungeon itself and re-enters this
 * method.
 */
using GarsaTo;
using UnityEngine;

public class EquipmentDungeonProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        this.curTutorialType = TutorialManager.TutorialType.EquipmentDungeon;
        this.processType = TutorialProcessType.Forced;

        this.maxProcess = 7;
        // Step 1, the unlock announcement, runs only when the tutorial starts in battle.
        // Everywhere else the flow begins at the side-icon guide.
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
            this.CurProcessNum = 1;
        else
            this.CurProcessNum = 2;
    }

    public override void CheckNowStateAndProcess(int process_index = -1)
    {
        switch (this.CurProcessNum)
        {
            // The battle is started and resumed only from the display's close callback, so combat
            // stays halted while the unlock announcement is shown.
            case 1:
                TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.EquipmentDungeon, () =>
                {
                    UpdateScripts();
                    Battle.Instance.BattleStart();
                    Battle.Instance.ResumeBattle();
                });
                break;

            case 2:
                // The wait polls until the side icon object exists, because scrolling to it or
                // reading its transform earlier would use a null object.
                GameUI.Instance.TutorialLock();
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    VillageSideIconManager.Instance.ScrollTo(IconType.EQUIPMENTDUNGEON_BUTTON, true);
                    DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.EQUIPMENTDUNGEON_BUTTON).transform,
                        0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                    GameUI.Instance.TutorialUnlock();
                },
                () =>
                {
                    return VillageSideIconManager.Instance.GetSideIconObject(IconType.EQUIPMENTDUNGEON_BUTTON) != null;
                });
                break;

            case 3:
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_60_STATE);
                break;

            case 4:
                GameUI.Instance.TutorialLock();
                // The world map sub-state is pushed first, and the focus and arrow run only once
                // it is the top sub-state. The extra 0.5 second delay lets the centring scroll
                // settle before the arrow reads the dungeon's position.
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    WorldMapUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                    // The equipment dungeon is looked up as category EQUIP, index 0, the same
                    // lookup used again for the arrow and in step 5.
                    UIDungeon equipment_dungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.EQUIP, 0).GetComponent<UIEquipmentDungeon>();
                    state.SetFocusCenterScroll(equipment_dungeon);

                    GameUI.Instance.DelayedAction(() =>
                    {
                        DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.EQUIP, 0).transform,
                            0f, 0f, DungeonGuidePopupState.IndicatorType.ARROW);
                        GameUI.Instance.TutorialUnlock();
                    }, 0.5f);
                },
                () =>
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                });
                break;

            case 5:
                UIEquipmentDungeon dungeon = UIDungeon.GetGameObject(Dungeon.DUNGEON_CATEGORY.EQUIP, 0).GetComponent<UIEquipmentDungeon>();
                // Selection is done in code, and the method is re-entered straight after
                // UpdateScripts. Whatever step CurProcessNum then holds runs in the same call,
                // without waiting for another touch.
                dungeon.Select();

                UpdateScripts();
                CheckNowStateAndProcess();
                break;

            case 6:
                GameUI.Instance.TutorialLock();
                // Explain popup 61 opens only once party selection is the top sub-state, which the
                // dungeon selection in step 5 is expected to bring up.
                GameUI.Instance.ConditionDelayedAction(() =>
                {
                    GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.EXPLAIN_61_STATE);
                    GameUI.Instance.TutorialUnlock();
                },
               () =>
               {
                   return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI;
               });
                break;

            case 7:
                TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentDungeon);
                UpdateScripts();
                break;
            
        }
        base.CheckNowStateAndProcess();
    }
}
