/*
 * On a successful logout reply, resets player data, stats and first-time flags and clears the
 * party list. It then forces a garbage collection, unloads unused assets and moves the scene-load
 * state to the title. Other statuses only release the callback.
 */
using System;
using NordaZa;
using UnityEngine;

public class HubLogout : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            PlayerInfo.ReleaseDataOnLogout();
            UserStat.MyStat.Init();

            Game.isInReview = false;
            Game.isFirstLoading = true;
            Game.isFirstStarting = true;
            
            StarterRewardPopupState.isPopByAccountCreate = false;
            Game.isFirstNormalDungeonCleared = false;
            Game.isFirstReachLevel3_10 = false;
            Game.isFirstReachLevel30_50 = false;
            Game.isFirstClosePostBox = false;

            // Clearing the party list first lets its entries be reclaimed by the GC.Collect and
            // UnloadUnusedAssets calls that follow.
            Game.partySet.partyListClearAll();
            System.GC.Collect();

            Game.contents.UnloadUnusedAssets();
            
            SceneLoadState _scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
            _scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE);
        }

        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
