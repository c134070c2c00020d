/*
 * Prepares a secret battle on top of BattlePrepareState. Its network coroutine first confirms the
 * friend choice when the main party uses a friend, then sends TWReqBattleStartSecret with the
 * stage, owner and secret stage ids. A failure of either request stops Game's coroutines and pops
 * back to the party select UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretBattleStartState : BattlePrepareState
{
    public SecretBattleStartState()
        : base()
    {
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    public override IEnumerator __n67586e98fad27da0b9968bc0()
    {
        if (Game.partySet.mainParty.UseFriend)
        {
            TWNetResult tempResult1 = TWNetwork.RequestPacket("TWReqBattleFriendSelect", new System.Object[] { Battle.Instance.CurrentStage.stageId });

            while (!tempResult1.process_finished)
                yield return null;

            if (!tempResult1.ReceivedPacketSucceeded)
            {
                int result_code = tempResult1.ReceivedPacketRetcode;

                Game.Instance.StopAllCoroutines();
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
                // Stopping here means the start request is never sent after a failed friend
                // selection.
                yield break;
            }
        }

        TWNetResult tempResult = TWNetwork.RequestPacket("TWReqBattleStartSecret",
            new System.Object[] { Battle.Instance.CurrentStage.stageId, Battle.Instance.secretOwnerUserId, Battle.Instance.secretStageId });

        while (!tempResult.process_finished)
            yield return null;

        if (!tempResult.ReceivedPacketSucceeded)
        {
            int result_code = tempResult.ReceivedPacketRetcode;

            Game.Instance.StopAllCoroutines();
            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
        }
        else
        {
            if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.AP_RECHARGED_PUSH))
            {
                // After a successful start, while energy is below its default limit and the AP
                // recharged push setting is on, that local push is unregistered and then
                // registered anew.
                if (UserStat.MyStat.Energy < UserStat.MyStat.EnergyDefaultLimit)
                {
                    PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED);
                    PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED);
                }
            }
        }
    }
}
