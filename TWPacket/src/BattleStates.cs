/*
 * Loads a battle in four stages that each report progress, then switches the game to
 * GAMESTATE_BATTLE. BattlePrepareState's __nca358758f6d27e6cf4527293 resets the load counters and
 * runs BattleStateStart on Game.Instance, which calls the overridable hooks
 * __n01ba4719c80b6fe911b091a7 and __ne7cf46a078fed4fafd0b5e3a inside its stages. BattlestartState
 * and EquipmentBattleStartState inherit that load and override __n67586e98fad27da0b9968bc0 to send
 * the server start request, returning to party selection on a failed request. The loading bar is
 * driven through shared GameUI fields: totalLoadCount, curLoadCount and isUpdateProgressBar.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using GarsaTo;


public class BattlePrepareState : GameStateObject
{   
    public BattlePrepareState() : base() { }

    [System.Diagnostics.DebuggerHidden]
    public override System.Collections.IEnumerator __nca358758f6d27e6cf4527293()
    {
        // The counters are reset before any stage runs, so the bar fraction is computed from 0 out
        // of 4.
        CalcTotalLoadCount();
        yield return Game.Instance.StartCoroutine(BattleStateStart());
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {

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

    public override void __nbeead77994cf573341ec17b5()
    {
    }

    public override void __n2b4c342f5433ebe591a1da77()
    {
    }

    /// <summary>
    /// This is the default first step of stage one, and it runs before SetBattleObject. A subclass
    /// may override it to load something else.
    /// </summary>
    protected virtual void __n01ba4719c80b6fe911b091a7()
    {
        Battle.Instance.BattleStateLoadBase();
	}

	[DebuggerHidden]
	protected IEnumerator BattleStateStart()
    {
        GameUI.GoProgressStart();
        __n01ba4719c80b6fe911b091a7();
        Battle.Instance.m_BattleBundle.SetBattleObject();
        Battle.Instance.LoadIconMaterials();
        GameUI.GoProgressFinish("load UI bundle, icon assets");
        // isUpdateProgressBar is cleared in BattleStateCallBackStartFunc. The load runs while SCENE_LOAD is the
        // state, so each stage moves the bar itself, as PlayState's load does.
        BattleStateCallBackStartFunc();
        // Waits frame by frame while isUpdateProgressBar is true. BattlestartState and
        // EquipmentBattleStartState also clear it from __ndbc1b4c900ffe48d575b5da5.
        while (GameUI.isUpdateProgressBar)
        {
            yield return null;
        }
        // Ends each stage at the end of a frame, so the next stage's work starts in a later frame.
        yield return new WaitForEndOfFrame();

        GameUI.GoProgressStart();
        Battle.Instance.InitSquads();
        GameUI.GoProgressFinish("load map, slot init");
        BattleStateCallBackStartFunc();
        while (GameUI.isUpdateProgressBar)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        GameUI.GoProgressStart();
        Battle.Instance.m_BattleBundle.Restart();
        GameUI.GoProgressFinish("load BSUI, EF, battle effects");
        BattleStateCallBackStartFunc();
        while (GameUI.isUpdateProgressBar)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        GameUI.GoProgressStart();
        Battle.Instance.SetupPartyAndFirstWave();
        // Subclass hook that runs inside the fourth stage after SetupPartyAndFirstWave. It is empty here.
        __ne7cf46a078fed4fafd0b5e3a();
        GameUI.GoProgressFinish("load char, init special");
        BattleStateCallBackStartFunc();
        while (GameUI.isUpdateProgressBar)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        Game.SetGameState(Game.GAME_STATE.GAMESTATE_BATTLE);
	}

	/// <summary>
	/// The default does nothing; both subclasses override it with the server start request.
	/// </summary>
	[DebuggerHidden]
    public virtual IEnumerator __n67586e98fad27da0b9968bc0()
    {
        yield break;
    }

    protected virtual void __ne7cf46a078fed4fafd0b5e3a()
    {
    }

    /// <summary>
    /// Four matches the number of GoProgressStart/GoProgressFinish pairs in BattleStateStart.
    /// </summary>
    protected void CalcTotalLoadCount()
    {
        GameUI.totalLoadCount = 4f;
        GameUI.curLoadCount = 0f;
        GameUI.GoProgressInit();
    }

    protected void BattleStateCallBackStartFunc()
    {
		// Acts only while isUpdateProgressBar is set, and clears it, so each raised flag writes
		// the bar once.
		if (GameUI.isUpdateProgressBar)
		{
			// With totalLoadCount 4, a count of 0 gives 0.3 and 4 gives 1.0. A count of 2 gives
			// 0.3 + 0.5 × 0.7 = 0.65.
			LoadingUI.instance.SetProgrss(0.3f + (GameUI.curLoadCount / GameUI.totalLoadCount) * 0.7f, 0f);
			GameUI.isUpdateProgressBar = false;
		}

	}

}

public class BattlestartState : BattlePrepareState
{
    public BattlestartState() : base() { }

	public override void __ndbc1b4c900ffe48d575b5da5()
    {
        // Runs on every call of this hook, so a raised progress flag is written to the loading bar
        // and cleared between stages as well.
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    [System.Diagnostics.DebuggerHidden]
    public override System.Collections.IEnumerator __n67586e98fad27da0b9968bc0()
    {
        // The friend request goes first, and only when the party takes a friend. Its failure ends the method
        // before the start request is sent.
        if (Game.partySet.mainParty.UseFriend)
        {
            // The stage id is the only argument. process_finished is then polled once per frame.
            TWNetResult friendResult = TWNetwork.RequestPacket("TWReqBattleFriendSelect", new object[] { Battle.Instance.CurrentStage.stageId });
            while (!friendResult.process_finished)
            {
                yield return null;
            }
            if (!friendResult.ReceivedPacketSucceeded)
            {
                // Stops every coroutine on Game.Instance, including the battle load started there
                // if it is still running, then pops back to the party select sub-state.
                Game.Instance.StopAllCoroutines();
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
                yield break;
            }
        }

        TWNetResult startResult = TWNetwork.RequestPacket("TWReqBattleStartNormal", new object[] { Battle.Instance.CurrentStage.stageId });
        while (!startResult.process_finished)
        {
            yield return null;
        }
        if (!startResult.ReceivedPacketSucceeded)
        {
            Game.Instance.StopAllCoroutines();
            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
        }
        else if (UserDataManager.GetCurrentUserData.IsPushSettingOnCheck(PushSettingData.PUSH_TYPE.AP_RECHARGED_PUSH))
        {
            // Reached only after a successful start with AP recharge pushes enabled. When energy
            // is below its default limit, the pending AP push is unregistered before it is
            // registered again.
            if (UserStat.MyStat.Energy < UserStat.MyStat.EnergyDefaultLimit)
            {
                PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED);
                PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.AP_RECHARGED, 0);
            }
        }
    }
}

public class EquipmentBattleStartState : BattlePrepareState
{
    public EquipmentBattleStartState() : base() { }
    
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        BattleStateCallBackStartFunc();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    [System.Diagnostics.DebuggerHidden]
    public override System.Collections.IEnumerator __n67586e98fad27da0b9968bc0()
    {
        if (Game.partySet.mainParty.UseFriend)
        {
            TWNetResult friendResult = TWNetwork.RequestPacket("TWReqBattleFriendSelect", new object[] { Battle.Instance.CurrentStage.stageId });
            while (!friendResult.process_finished)
            {
                yield return null;
            }
            if (!friendResult.ReceivedPacketSucceeded)
            {
                Game.Instance.StopAllCoroutines();
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
                yield break;
            }
            // Checked only when a friend is used, and only after the friend request succeeds. A
            // failing deck check also shows a notice popup chosen by text IDs.
            if (!PartyDeck.CheckRestriction(Battle.Instance.CurrentStage, Game.partySet.mainParty))
            {
                Game.Instance.StopAllCoroutines();
                Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
                GameUI.OpenMessagePopupWithTextID("Common_Notice", "PartyDeck_FriendLeaderChange", null);
                yield break;
            }
        }

        // Unlike the normal start, this request sends CurrentEquipFloor after the stage id, and a
        // success registers no recharge push.
        TWNetResult startResult = TWNetwork.RequestPacket("TWReqBattleStartEquipment", new object[] { Battle.Instance.CurrentStage.stageId, Battle.Instance.CurrentEquipFloor });
        while (!startResult.process_finished)
        {
            yield return null;
        }
        if (!startResult.ReceivedPacketSucceeded)
        {
            Game.Instance.StopAllCoroutines();
            Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI, true);
        }
    }
}
