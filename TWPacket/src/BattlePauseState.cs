/*
 * Shows the battle pause menu. The play button is bound by name to "BattlePauseResumeButton". The
 * stop button opens a two-button confirmation whose message depends on the current dungeon's
 * category, and the confirmation is given a cached static action that calls
 * Battle.Instance.GiveUp. OnClosePopupState calls GameUI.Instance.BattlePauseResumeButton.
 */
using GarsaTo;
using JsonFx.Json;
using Jurassic;
using Jurassic.Library;
using ProtoBuf;
using System;
using UnityEngine;

public class BattlePauseState : PopupState
{
    /// <summary>
    /// Created on the first stop tap and reused afterwards, so every later confirmation gets the
    /// same delegate instance.
    /// </summary>
    private static System.Action exitConfirmedAction;

    public BattlePauseState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        isEnableMask = true;
        GameObject playObject = contents.transform.Find("Button_Play").gameObject;
        UIButton playButton = playObject.GetComponent<UIButton>();
        IUIObject playControl = playButton;
        GameUI.SetMethodUIControls(playControl, "BattlePauseResumeButton");
        UIButton stopButton = null;
        GameObject stopObject = contents.transform.Find("Button_Stop").gameObject;
        stopButton = stopObject.GetComponent<UIButton>();
        stopButton.SetInputDelegate(new EZInputDelegate(this.OnStopButton));
        // The frame's TimeScaleIndependentAnimation is enabled only when Battle.Instance.pausedByPlayer is true;
        // otherwise it keeps its prefab state.
        if (Battle.Instance.pausedByPlayer)
        {
            TimeScaleIndependentAnimation frameAnimation = contents.transform.Find("Frame").gameObject.GetComponent<TimeScaleIndependentAnimation>();
            frameAnimation.enabled = true;
        }
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
    }

    private void OnStopButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        Dungeon.DUNGEON_CATEGORY category = Battle.Instance.CurrentDungeon.category;
        String messageId = "BattlePauseState_BattleStop";
        // Dungeon and test share the default message; treasure, PvP and raid each get their own.
        // Any other category keeps the default set above.
        switch (category)
        {
            case Dungeon.DUNGEON_CATEGORY.DC_DUNGEON:
            case Dungeon.DUNGEON_CATEGORY.DC_TEST:
                messageId = "BattlePauseState_BattleStop";
                break;
            case Dungeon.DUNGEON_CATEGORY.DC_TREASURE:
                messageId = "BattlePauseState_BattleStopTreasure";
                break;
            case Dungeon.DUNGEON_CATEGORY.DC_PVP:
                messageId = "BattlePauseState_BattleStopPvP";
                break;
            case Dungeon.DUNGEON_CATEGORY.DC_RAID:
                messageId = "BattlePauseState_BossBattleExit";
                break;
        }
        String titleId = "Common_Notice";
        String textId = messageId;
        String noId = "Common_No";
        String exitId = "Common_Exit";
        if (exitConfirmedAction == null)
        {
            exitConfirmedAction = new System.Action(BattlePauseState.ExitBattle);
        }
        GameUI.OpenMessageTwoButtonPopupWithTextID(titleId, textId, noId, exitId, exitConfirmedAction, null);
    }

    public override void OnClosePopupState()
    {
        // Calls the same resume method that the play button is bound to by name.
        GameUI.Instance.BattlePauseResumeButton();
    }

    private static void ExitBattle()
    {
        Battle.Instance.GiveUp();
    }
}
