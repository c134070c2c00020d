/*
 * Prepares a tower battle by asking the server to start the current tower floor, with camera and
 * input switched to battle mode. When the server refuses, it stops Game's coroutines and returns
 * to party selection. If the refusal is BATTLE_START_TOWER_OVER_MAXCOUNT, it also requests the
 * tower state and shows it in the treasure tower popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TowerBattleStartState : BattlePrepareState
{
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {     
        GameUI.SetCamera__CullingType( GameUI.CAMERA_CULLING_TYPE.BATTLE );
        GameUI.SetInputCamera__InUIManager( GameUI.CAMERA_INPUT_TYPE.BATTLE );
    }
	
    public override IEnumerator __n67586e98fad27da0b9968bc0()
    {
        // Sends the tower id and floor, then polls once per frame until the request has finished.
        TWNetResult networkResult = TWNetwork.RequestPacket("TWReqBattleStartTower", Battle.Instance.CurrentStage.currentTowerId, Battle.Instance.CurrentTowerFloor);
        while (networkResult.process_finished == false) yield return null;

        if (networkResult.ReceivedPacketSucceeded == false)
        {
            switch (networkResult.ReceivedPacketRetcode)
            {
                case (int)ERROR_CODE.BATTLE_START_TOWER_OVER_MAXCOUNT:
                    {
                        // Stops every coroutine on Game.Instance and pops back to party selection
                        // before fetching the tower state.
                        Game.Instance.StopAllCoroutines();
                        Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);

                        networkResult = TWNetwork.RequestPacket("TWReqTowerState");
                        while (networkResult.process_finished == false) yield return null;

                        if (networkResult.ReceivedPacketSucceeded)
                        {
                            // The popup is refreshed only when the tower state request succeeded.
                            TowerOfTreasureUIPopupState towerPopup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI) as TowerOfTreasureUIPopupState;
                            towerPopup.ShowTowerState();
                        }
                    }
                    break;
                // Every other error code only returns to party selection.
                default:
                    {
                        Game.Instance.StopAllCoroutines();
                        Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
                    }
                    break;
            }
        }
    }
}
