/*
 * Runs a forced ten-step tutorial that leads the player into the secret dungeon. Init starts at
 * step 1 during a battle and at step 2 otherwise. Inside a battle, step 1 shows an opening display
 * and then starts the battle. Outside one, the steps point at the dungeon side icon, move the
 * world map to the secret dungeon, pick its first stage, explain it in two popups, press the
 * beginner level and finally mark the tutorial clear. If the secret dungeon cannot be opened, step
 * 2 clears the tutorial at once instead.
 */
using System;
using UnityEngine;

public class SecretDungeonProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        curTutorialType = TutorialManager.TutorialType.SecretDungeon;
        processType = TutorialProcessType.Forced;
        maxProcess = 10;
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
        {
            CurProcessNum = 1;
            return;
        }

        CurProcessNum = 2;
    }

    public override void CheckNowStateAndProcess(int _ = -1)
    {
        // Read once per call. Case 4 pushes the world map state after this read and still uses the
        // captured value inside its callbacks.
        var worldMapState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState);

        switch (CurProcessNum)
        {
        case 1:
            // The callback turns off isShowOpenDisplay before starting the battle, then calls
            // UpdateScripts.
            TutorialOpenDisplayPopupState.ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType.SecretDungeonEnterBattle, ()=> {
                Battle.Instance.battleInfo.isShowOpenDisplay = false;
                UpdateScripts();
                Battle.Instance.StartOpenDisplayBattle();
            });
            break;
        case 2:
            GameUI.Instance.TutorialLock();
            // Waits until the dungeon side icon exists.
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                // When the secret dungeon is not openable, the tutorial is marked clear and
                // CurProcessNum is set to 11. No case matches 11, so the recursive call only
                // reaches the base method.
                if (GeneralData.GetGeneralData().IsOpenableSecretDungeon == false)
                {
                    TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SecretDungeon, null);
                    CurProcessNum = 11;
                    GameUI.Instance.TutorialUnlock();
                    CheckNowStateAndProcess();
                    return;
                }
                // Scrolls the side icons so the dungeon icon is in view before it is targeted.
                VillageSideIconManager.Instance.ScrollTo(IconType.Dungeon, true);
                DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.Dungeon).transform, 0, 0);
                GameUI.Instance.TutorialUnlock();
            }, () => VillageSideIconManager.Instance.GetSideIconObject(IconType.Dungeon) != null);
            break;
        case 3:
            Battle.Instance.PauseBattle();
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.SECRET_DUNGEON_OPEN);
            break;
        case 4:
            GameUI.Instance.TutorialLock();
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                // Runs once the world map is the top sub state. The secret dungeon at index 0 is
                // centred, and the touch target is set 0.5 seconds later.
                worldMapState.SetFocusCenterScroll(UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.SECRET, 0).GetComponent<UISecretDungeon>());
                GameUI.Instance.DelayedAction(() =>
                {
                    DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.SECRET, 0).transform, 0, 0);
                    GameUI.Instance.TutorialUnlock();
                }, 0.5f);
            }, () => Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
            break;
        case 5:
            GameUI.Instance.TutorialLock();
            worldMapState.m_uiScretDungeon.Select();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(0).transform);
                GameUI.Instance.TutorialUnlock();
            }, () =>
            {
                // The condition looks up the stage list by a fixed path under the world map popup,
                // so a renamed child would make Find return null here.
                GameObject scrollList = worldMapState.UiPopup.transform.Find("CommonUI/00StageListPlacement/StageList").gameObject;
                return !scrollList.animation.isPlaying;
            });
            break;
        case 6:
            // Selects stage 0, the same item case 5 pointed at.
            UIDungeon.StageList.SelectStageAt(0);
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.SECRET_DUNGEON_01);
            break;
        case 7:
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.SECRET_DUNGEON_02);
            break;
        case 8:
            var dungeonStartButton = SecretDungeonUIPopupState.main.UiPopup.transform.Find("02Button_Level/BT_Beginner").GetComponent<UIButton>();
            DungeonGuidePopupState.SetTouchTargetButton(dungeonStartButton.transform);
            break;
        case 9:
            // Unlike the default pointer used elsewhere, this tap pointer targets the beginner
            // button itself. The OK button is pointed at only after that button's Object child
            // stops animating.
            var pointer = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, SecretDungeonUIPopupState.main.UiPopup.transform.Find("02Button_Level/BT_Beginner").GetComponent<UIButton>());
            SecretDungeonUIPopupState.main.OnBeginer(ref pointer);
            GameUI.Instance.TutorialLock();

            GameUI.Instance.ConditionDelayedAction(() =>
            {
                var okButton = SecretDungeonUIPopupState.main.UiPopup.transform.Find("07Button_Ok").GetComponent<UIButton>();
                DungeonGuidePopupState.SetTouchTargetButton(okButton.transform);
                GameUI.Instance.TutorialUnlock();
            }, () => !pointer.targetObj.gameObject.transform.Find("Object").animation.isPlaying);
            break;

        case 10:
            // The secret dungeon request is sent from the clear callback. UpdateScripts is called
            // right after SetTutorialClear returns.
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SecretDungeon, () =>
            {
                SecretDungeonUIPopupState.main.SendSecretDungeonRequest();
            });
            UpdateScripts();
            break;
        }

        base.CheckNowStateAndProcess();
    }
}
