/*
 * Runs a forced tutorial one step at a time. Init gives it 17 steps and starts at 1. Each
 * CheckNowStateAndProcess call runs only the action for CurProcessNum and then calls the base
 * method. The steps, in order: fill the first party with tutorial units, point at the gacha side
 * icon, open the world map on normal dungeon stage 1, confirm the party, walk through the skill
 * explanation and its toasts, mark the tutorial clear, move to the next stage, and start the
 * ThirdBattle tutorial. Steps that wait on UI call TutorialLock first and put TutorialUnlock
 * inside the callback given to ConditionDelayedAction, next to the condition it waits on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SecondBattleProcess : AbstractTutorialProcess
{
    public override void Init()
    {
        curTutorialType = TutorialManager.TutorialType.SecondBattle;
        processType = TutorialProcessType.Forced;
        maxProcess = 17;

        CurProcessNum = 1;
    }

    public override void CheckNowStateAndProcess(int _ = -1)
    {
        // Both values are read on every call. popupState can be null while the party-select sub
        // state has no PartySelectUIPopupState, and the cases that use it do not check for that.
        var popupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState);
        var pointerInfo = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);

        switch (CurProcessNum)
        {
        // Cases -2 and -1 handle a replay. -2 presses play-again and, once party select is on top
        // with Yes enabled, points at Yes. -1 clicks Yes itself and jumps CurProcessNum to 6,
        // after which the base method runs.
        case -2:
            GameUI.Instance.BattlePlayAgainButton();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
            }, () => (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) && (popupState.YesButton.controlIsEnabled));
            break;
        case -1:
            popupState.OnYesClick(ref pointerInfo);
            CurProcessNum = 6;
            break;
        // ガチャ引っ張ってこれる
        case 1:
            GameUI.Instance.TutorialLock();
            // Only party 0 is changed. With a unit_cnt of 0, 1 or 2, slots 1, 4 and 7 get item IDs
            // taken from three fixed entries of tutorialInstanceDic, overwriting whatever those
            // slots held. With 3 or more units the party is left alone.
            Party myParty = Game.partySet.partyList[0];
            if (myParty.unit_cnt < 3)
            {
                TutorialInstance addTutorialInstance;

                addTutorialInstance = Game.tutorialInstanceDic[112];
                myParty.party_slot_list[1].uuid = addTutorialInstance.ItemID;

                addTutorialInstance = Game.tutorialInstanceDic[111];
                myParty.party_slot_list[4].uuid = addTutorialInstance.ItemID;

                addTutorialInstance = Game.tutorialInstanceDic[121];
                myParty.party_slot_list[7].uuid = addTutorialInstance.ItemID;

                // The changed party is wrapped in a one-element list for TWReqPartyListSetting,
                // after unitEntry has been called for the main party.
                var list = new List<Party>();
                list.Add(myParty);
                Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
                var wrapper = TWNetwork.RequestPacket("TWReqPartyListSetting", new object[]{ list });
            }
            // The explanation waits until Game.isFirstStarting is false. The shop mark is set only
            // when no gacha side icon object exists yet.
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_OUTSIDE_PARTY_ADD_LEADER);
                if (VillageSideIconManager.Instance.GetSideIconObject(IconType.Gacha) == null)
                {
                    VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Shop, 1);
                }
                GameUI.Instance.TutorialUnlock();

            }, () => Game.isFirstStarting == false);
            break;
        // ストーリーガチャボタンを押すよう促す
        case 2:
            // Assumes the gacha icon now exists, since GetSideIconObject's result is dereferenced
            // without a check.
            DungeonGuidePopupState.SetTouchTargetButton(VillageSideIconManager.Instance.GetSideIconObject(IconType.Gacha).transform, 0, 0);
            break;
        // ガチャ開く
        case 3:
            GameUI.Instance.TutorialLock();

            var sideIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Gacha);
            // The click is simulated with the tap pointer built at entry. The popup button is
            // targeted only after the icon's Popup animation has stopped.
            sideIcon.GetComponent<StorySideIcon>().OnButtonClicked(ref pointerInfo);
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(sideIcon.transform.Find("Popup/Button"), 0, 0);
                sideIcon.GetComponent<SideIconPopup>().OpenPopup();
                GameUI.Instance.TutorialUnlock();
            }, () => !sideIcon.transform.Find("Popup").animation.isPlaying);
            break;
        // ダンジョン選択画面に移動
        case 4:
            GameUI.Instance.TutorialLock();
            Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
            // The normal dungeon at index 0 is selected, and stage item 1 is highlighted after the
            // stage list's parent animation stops. Case 5 selects the same index 1.
            var dungeonUI = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 0).GetComponent<UINormalDungeon>();
            dungeonUI.Select();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(UIDungeon.StageList.ScrollList.GetItem(1).transform);
                GameUI.Instance.TutorialUnlock();
            }, () => !UIDungeon.StageList.transform.parent.animation.isPlaying);
            break;
        // ダンジョン攻略
        case 5:
            UIDungeon.StageList.SelectStageAt(1);
            DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
            break;
        case 6:
            popupState.OnYesClick(ref pointerInfo);
            break;
        case 7:
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_USE_SKILL_START);
            break;
        // Cases 8 to 13 show and hide the same toast three times, once per step. Case 13 also
        // calls UpdateScripts after the last hide.
        case 8:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 9:
            GameUI.Instance.HideInfiniteToastPopup();
            break;
        case 10:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 11:
            GameUI.Instance.HideInfiniteToastPopup();
            break;
        case 12:
            GameUI.ToastPopupMessegeWithTextID("Common_startBattleByUseSkillPressStart");
            break;
        case 13:
            GameUI.Instance.HideInfiniteToastPopup();
            UpdateScripts();
            break;
        case 14:
            GameUI.Instance.TutorialLock();
            // The explanation opens and input unlocks only in the clear callback, with the unlock
            // delayed by 0.5 seconds.
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SecondBattle, () =>
            {
                GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.BATTLE_CLEAR_AFTER_GACHA);
                GameUI.Instance.DelayedAction(GameUI.Instance.TutorialUnlock,0.5f);
            });
            break;
        case 15:
            // Found by its full hierarchy path, so renaming any object on that path makes
            // GameObject.Find return null here.
            DungeonGuidePopupState.SetTouchTargetButton(GameObject.Find("Battle/BattleHUD/Normal/ResultUI/Button/Button_NextStage").transform, 0, 0);
            break;
        case 16:
            GameUI.Instance.BattleNextStageButton();
            // Read again after BattleNextStageButton, so the lambdas below capture the
            // party-select state as it is after that call, not the one read at entry.
            popupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState);
            GameUI.Instance.TutorialLock();
            GameUI.Instance.ConditionDelayedAction(() =>
            {
                DungeonGuidePopupState.SetTouchTargetButton(popupState.YesButton.transform);
                GameUI.Instance.TutorialUnlock();
            }, () => (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) && (popupState.YesButton.controlIsEnabled));
            break;
        case 17:
            // Final step: confirms the party, calls UpdateScripts and starts the ThirdBattle
            // tutorial.
            popupState.OnYesClick(ref pointerInfo);
            UpdateScripts();
            TutorialManager.StartTutorial(TutorialManager.TutorialType.ThirdBattle);
            break;

        }

        base.CheckNowStateAndProcess();
    }
}
