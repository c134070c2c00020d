/*
 * Runs a forced 19-step tutorial around a battle. Init starts at step 1 in GAMESTATE_PLAY and at
 * step 5 otherwise. The steps point at the gacha icon, pick normal dungeon stage 5, confirm the
 * party, explain skills, strip rune skills from the squad, mark the tutorial clear, end the battle
 * and return to the map. The last steps pick stage 0 and confirm again, setting an emperor first
 * if none exists. As in the other battle tutorials, cases -2 and -1 handle a replay and then jump
 * to step 6.
 */
using UnityEngine;

public class SixthBattleProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        curTutorialType = TutorialManager.TutorialType.SixthBattle;
        processType = TutorialProcessType.Forced;
        maxProcess = 19;

        if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
        {
            CurProcessNum = 1;
        }
        else
        {
            CurProcessNum = 5;
        }
    }

    public override void CheckNowStateAndProcess(int _ = -1)
    {
        var popupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState);
        var worldMapState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState);
        var pointerInfo = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);

        switch (CurProcessNum)
        {
        case -2:
            GameUI.Instance.BattlePlayAgainButton();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
            }, () => (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) && (popupState.YesButton.controlIsEnabled));
            break;
        case -1:
            popupState.OnYesClick(ref pointerInfo);
            // In this file, step 6 is the skill open-confirm explanation.
            CurProcessNum = 6;
            break;
        // ガチャ引っ張ってこれる
        case 1:
            GameUI.Instance.TutorialLock();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                // Runs only when Game.isFirstStarting is false. Unlike the second-battle flow, it
                // sets the shop mark and targets the gacha icon unconditionally.
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Shop, 1);
                DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.Gacha).transform, 0, 0);
                GameUI.Instance.TutorialUnlock();

            }, () => Game.isFirstStarting == false);
            break;
        case 2:
            GameUI.Instance.TutorialLock();
            var sideIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Gacha);
            sideIcon.GetComponent<StorySideIcon>().OnButtonClicked(ref pointerInfo);
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(sideIcon.transform.Find("Popup/Button"), 0, 0);
                sideIcon.GetComponent<SideIconPopup>().OpenPopup();
                GameUI.Instance.TutorialUnlock();
            }, () => !sideIcon.transform.Find("Popup").animation.isPlaying);
            break;
        // ダンジョン選択画面に移動
        case 3:
            GameUI.Instance.TutorialLock();
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
            // Selects normal dungeon 0. Case 4 then selects stage index 5, matching the item
            // highlighted here.
            var rookieDungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 0).GetComponent<UINormalDungeon>();
            rookieDungeon.Select();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(5).transform);
                GameUI.Instance.TutorialUnlock();
            }, () => !UIDungeon.StageList.transform.parent.animation.isPlaying);
            break;
        // ダンジョン攻略
        case 4:
            UIDungeon.StageList.SelectStageAt(5);
            DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
            break;
        case 5:
            popupState.OnYesClick(ref pointerInfo);
            break;
        case 6:
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_USE_SKILL_OPEN_CONFIRM);
            break;
        case 7:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 8:
            GameUI.Instance.HideInfiniteToastPopup();
            break;
        case 9:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 10:
            GameUI.Instance.HideInfiniteToastPopup();
            break;
        case 11:
            // Walks the squad slots from 0 up to IsPossibleNumber and calls RemoveAllRuneSkill on
            // each, followed by an IsExistRuneSkill check, before the parameter-limit explanation
            // opens.
            for (int i = 0; i < Battle.Instance.heroSquad.IsPossibleNumber; ++i)
            {
                var member = Battle.Instance.heroSquad.GetBattleSquadSlotSearchIndex(i);
                member.RemoveAllRuneSkill();
                var unused = Battle.Instance.runeEffect.IsExistRuneSkill(member);
            }
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_USE_SKILL_PARAMETER_LIMIT);
            break;
        case 12:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 13:
            GameUI.Instance.HideInfiniteToastPopup();
            UpdateScripts();
            break;
        case 14:
            // In the clear callback, the tutorial event is reported to MATManager and
            // PartyTrackManager, and then the result screen's OK button is targeted by its
            // hierarchy path.
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SixthBattle, () =>
            {
                MATManager.MeasureEvent(MATManager.EventType.Tutorial);
                PartyTrackManager.SendPartyTrackTutorial();
                DungeonGuidePopupState.SetTouchTargetButton(GameObject.Find("Battle/BattleHUD/Normal/ResultUI/Button/Button_OK").transform, 0, 0);
            });
            break;
        case 15:
            // UpdateScripts is called before BattleEndButton.
            UpdateScripts();
            GameUI.Instance.BattleEndButton();
            break;
        case 16:
            GameUI.Instance.TutorialLock();
            // After 0.5 seconds the world map is pushed and its state read again, since the value
            // read at entry predates the push. StartCoroutine returns after the coroutine's first
            // step, so the unlock happens then, not when the move to the field finishes.
            GameUI.Instance.DelayedAction(() =>
            {
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
                worldMapState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState);
                var coroutine = GameUI.Instance.StartCoroutine(worldMapState.SkipOpenDisplayAndMoveFromBattleToField());
                GameUI.Instance.TutorialUnlock();
            }, 0.5f);
            break;
        case 17:
            // Not locked. The first stage item is targeted once the stage list's parent animation
            // stops.
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(0).transform);
            }, () => !UIDungeon.StageList.transform.parent.animation.isPlaying);
            break;
        case 18:
            UIDungeon.StageList.SelectStageAt(0);
            // Read again after selecting the stage, so Yes is targeted on the party-select state
            // as it stands now.
            popupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState);
            DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
            break;
        case 19:
            // If GetMyWarShopUnit returns null, the item ID of a fixed tutorial instance is set as
            // emperor before Yes is clicked. The popupState used here is the one read at the start
            // of this call.
            var tutorialInstance = Game.tutorialInstanceDic[112];
            var player = UnitManager.GetMyWarShopUnit();
            if (player == null)
            {
                UnitManager.SetEmperor(tutorialInstance.ItemID);
            }
            popupState.OnYesClick(ref pointerInfo);
            UpdateScripts();

            break;
        }

        base.CheckNowStateAndProcess();
    }


}
