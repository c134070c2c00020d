/*
 * Starts a jewel stage battle from the party setup. The coroutine first sends the friend selection
 * when the main party uses a friend and checks the party restrictions again. It then requests the
 * battle start with the stage ID and the current jewel floor. Any failed request or restriction
 * check stops all coroutines and pops back to party selection.
 */
using System.Collections;
using UnityEngine;

public class JewelBattleStartState : BattlePrepareState
{
	public JewelBattleStartState()
	{
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		this.BattleStateCallBackStartFunc();
	}

	public override void __ne77b9a9ae9e30b0dbdb6f510()
	{
		GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
		GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
	}

	public override IEnumerator __n67586e98fad27da0b9968bc0()
	{
		// When the party takes a friend, the friend selection is sent and the party restrictions are checked
		// again before the battle starts.
		if (Game.partySet.mainParty.UseFriend)
		{
			TWNetResult result = TWNetwork.RequestPacket("TWReqBattleFriendSelect", new object[]
			{
				Battle.Instance.CurrentStage.stageId
			});
			// Waits one frame at a time until the network request reports it has finished.
			while (!result.process_finished)
			{
				yield return null;
			}
			if (!result.ReceivedPacketSucceeded)
			{
				Game.Instance.StopAllCoroutines();
				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
				yield break;
			}
			// After a friend is chosen, the party is checked against the stage again. A failure
			// returns the player to party selection with a notice.
			if (!PartyDeck.CheckRestriction(Battle.Instance.CurrentStage, Game.partySet.mainParty))
			{
				Game.Instance.StopAllCoroutines();
				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
				GameUI.OpenMessagePopupWithTextID("Common_Notice", "PartyDeck_FriendLeaderChange", null);
				yield break;
			}
		}
		TWNetResult battleStartResult = TWNetwork.RequestPacket("TWReqBattleStartJewel", new object[]
		{
			Battle.Instance.CurrentStage.stageId,
			Battle.Instance.CurrentJewelFloor
		});
		while (!battleStartResult.process_finished)
		{
			yield return null;
		}
		// On success the coroutine just ends, and no further step is taken here.
		if (!battleStartResult.ReceivedPacketSucceeded)
		{
			Game.Instance.StopAllCoroutines();
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
		}
	}
}
