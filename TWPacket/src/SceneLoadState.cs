/*
 * Stands between game states while a scene loads. TryMoveNextState stops the UI coroutines and the
 * game loop, starts a loading coroutine for the target state, stores the target in nextState and
 * switches the game into this state. MoveToNextState later switches to that stored target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneLoadState : GameStateObject
{
    /// <summary>
    /// This is the target state as an int, where -1 means none is pending. NextState casts it
    /// unchecked, so it yields (GAME_STATE)-1 when nothing is pending.
    /// </summary>
    private int nextState = -1;

    private void HideLoading()
    {
        LoadingUI.instance.HideLoading();
    }

    public override IEnumerator __nca358758f6d27e6cf4527293()
    {
        yield break;
    }

    private bool bLoadingHidden = false;

    public override void __n4bf5122f344554c53bde2ebb()
    {
        GameUI.SetVisibleInfoUI(false, true);

        // The loading screen is hidden only on the first entry, because bLoadingHidden is never
        // reset, so later entries skip this.
        if (!bLoadingHidden)
        {
            HideLoading();

            bLoadingHidden = true;
        }

        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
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

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    public void TryMoveNextState(Game.GAME_STATE nNextState)
    {
        TryMoveNextState(nNextState, true);
    }

    public void TryMoveNextState(Game.GAME_STATE nNextState, float fPercentage)
    {
        TryMoveNextState(nNextState, true, fPercentage);
    }

    /// <summary>
    /// loadingTip picks the loader: true shows the tip and runs LoadingScenePercentage with
    /// fPercentage, and false hides loading and runs LoadingScenePercentageOriginal. The two short
    /// overloads pass true, with fPercentage 1.0 unless one is given.
    /// </summary>
    public void TryMoveNextState(Game.GAME_STATE nNextState, bool loadingTip,  float fPercentage = 1.0f)
    {
        GameUI.Instance.StopAllCoroutines();
        Game.Instance.StopGameLoop();

        GameStateObject gameState = Game.GetGSO(nNextState);

        if (loadingTip)
        {
            LoadingUI.instance.ShowLoadingTip();
            GameUI.Instance.StartCoroutine(GameUI.Instance.LoadingScenePercentage(gameState, fPercentage));
        }
        else
        {
            LoadingUI.instance.HideLoading();
            GameUI.Instance.StartCoroutine(GameUI.Instance.LoadingScenePercentageOriginal(gameState));
        }

        nextState = (int)nNextState;
        Game.SetGameState(Game.GAME_STATE.GAMESTATE_SCENE_LOAD);
    }

    // 단순하게 스테이트만 바꾼다.
    public void MoveToNextState()
    {
        // A state whose load chose the state itself (a battle's load ends in BATTLE) keeps it.
        if (nextState > -1 && Game.GameState == Game.GAME_STATE.GAMESTATE_SCENE_LOAD)
        {
            // Only values below GAMESTATE_NONE are switched to; any other value leaves the game in
            // scene loading.
            if (nextState < (int)(Game.GAME_STATE.GAMESTATE_NONE))
            {
                Game.SetGameState((Game.GAME_STATE)nextState);
            }
        }
    }

    /// <summary>
    /// Called by the loading coroutine once the new scene is in and before the next state loads. The popups of
    /// the state that was left belong to its scene, so the popup stack is emptied.
    /// </summary>
    public void ClearObject()
    {
        Game.ClearSubGameState(true);
    }

    public Game.GAME_STATE NextState
    {
        get { return (Game.GAME_STATE)nextState; }
    }

    public void ResetNextState()
    {
        nextState = -1;
    }

    public override void __nbeead77994cf573341ec17b5()
    {
    }

    public override void __n2b4c342f5433ebe591a1da77()
    {
        
    }
}
