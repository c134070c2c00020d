/*
 * Shows a notice when a dungeon stage or difficulty mode opens, then selects that stage on the
 * world map once the notice closes. OpenDungeonModeOpenDisplayPopupState stores the stage code,
 * derives the mode from it and pushes the sub-state. The per-frame override closes the popup on a
 * mouse release after the opening animation ends. OnDestroyPopup switches the world map's
 * difficulty first when the new mode differs from the current stage's mode, then waits for the
 * map's tween before selecting the stage.
 */
using System;
using UnityEngine;

using static GarsaTo.Dungeon;

public class DungeonModeOpenDisplayPopupState : PopupState
{
    public enum DungeonMode
    {
        Normal,
        Hard,
        Hell,
        Unknown
    }

    public const int openAfterClear = 999;

    public const int hardOpenVeryEasyAfterClear = 7201;
    public const int hellOpenVeryEasyAfterClear = 20005;

    public const int hellOpenAfterClear = 6290;

    private int stageCode;
    private bool isGoWorldMap = false;

    private DungeonMode dm;

    UnityEngine.Vector2 imgSize = new Vector2(148.5f, 133.5f);

    private SpriteText text;
    private Transform img;

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        // Mouse input is ignored while Notice_on plays; the first release after that closes the
        // popup.
        UnityEngine.Animation anim = contents.GetComponent<UnityEngine.Animation>();
        if (anim.IsPlaying("Notice_on"))
            return;

        if(Input.GetMouseButtonUp(0))
        {
            Game.PopSubGameState(false);
        }
    }

    public override void OnDestroyPopup()
    {
        
        if (dm != DungeonMode.Unknown)
        {
            // Compares the new mode with the tens digit of the current stage's id; a mismatch
            // means the map's difficulty must change before the stage can be selected.
            if(Battle.Instance.CurrentDungeon != null && (int)dm != (Battle.Instance.CurrentStage.stageId / 10))
            {
                WorldMapUIPopupState worldMap = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
                GameUI.Instance.LockInput();

                // The world map's difficulty handlers take pointer input, so a tap is built and
                // passed to them.
                POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP);
                switch (dm)
                {
                    case DungeonMode.Normal:
                        worldMap.SetDifficultNormal(ref ptr);
                        break;
                    case DungeonMode.Hard:
                        worldMap.SetDifficultHard(ref ptr);
                        break;
                    case DungeonMode.Hell:
                        break;
                }

                // Selection waits until the world map stops tweening, then unlocks input. The
                // index is 7 per mode plus the stage digit minus one; for example, code 12 gives 7
                // * 1 + 2 - 1 = 8.
                GameUI.Instance.ConditionDelayedAction(
                    delegate ()
                    {
                        GameUI.Instance.UnlockInput();
                        UINormalDungeon ui = UIDungeon.GetGameObject(
                                DUNGEON_CATEGORY.USUAL, 7 * (stageCode / 10) + stageCode % 10 - 1
                             ).GetComponent<UINormalDungeon>();
                        ui.Select();
                    },
                    delegate () { return !worldMap.IsTweenPlaying; }
                    );
                // Returns here so the direct selection below does not also run.
                return;
            }
        }

        UINormalDungeon uiNormalDungeon = UIDungeon.GetGameObject(
                DUNGEON_CATEGORY.USUAL, 7 * (stageCode / 10) + stageCode % 10 - 1
             ).GetComponent<UINormalDungeon>();
        uiNormalDungeon.Select();

        // Stage code 2 also opens an explanation popup after the selection.
        if (stageCode == 2)
        {
            GameUI.OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.DUNGEON_NORMAL_MAP_2_INNER);
        }
    }

    private void PlayLoop()
    {
        Animation animation = contents.GetComponent<UnityEngine.Animation>();
        animation.wrapMode = WrapMode.Loop;
        animation.Play("Notice_loop");
    }

    public override void OnClosePopupState()
    {
    }

    public static void OpenDungeonModeOpenDisplayPopupState(int stageCode, bool waitTouch = false)
    {
        DungeonModeOpenDisplayPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_MODE_OPEN_DISPLAY_UI) as DungeonModeOpenDisplayPopupState;
        state.stageCode = stageCode;
        state.isGoWorldMap = waitTouch;
        // A code whose units digit is 1 marks a newly opened mode, with the mode in the tens
        // digit: 11 gives 11 / 10 = 1, Hard, and 1 gives Normal. A code such as 23, or 999, gives
        // Unknown.
        if (stageCode != DungeonModeOpenDisplayPopupState.openAfterClear && stageCode % 10 == 1)
        {
            state.dm = (DungeonMode)(stageCode / 10);
        }
        else
        {
            state.dm = DungeonMode.Unknown;
        }
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_MODE_OPEN_DISPLAY_UI);
    }

    string GetModeString()
    {
        switch(dm)
        {
            case DungeonMode.Normal:
                return LocalizedText.GetText("Common_NormalMode");

            case DungeonMode.Hard:
                return LocalizedText.GetText("Common_HardMode");

            case DungeonMode.Hell:
                return LocalizedText.GetText("Common_HellMode");
                
            default:
                return System.String.Empty;
        }
    }

    void OnTouchCallBack()
    {
        PlayLoop();
    }
}
