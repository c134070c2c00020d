using UnityEngine;
using GalvaZa.Bridge;

public sealed class UITowerDungeon : UIDungeon
{
	/// <summary>
	/// Clears pending battle info and pushes the tower popup before asking the server. The state
	/// object is fetched before the push and captured for the callback. If the request fails, the
	/// popup is popped again.
	/// </summary>
	// The tower's floor list is built once and parked in the pool, where the tower popup takes it.
	private static bool floorListPreloaded;

	protected override void OpenUI()
	{
		if (!floorListPreloaded)
		{
			TowerOfTreasureUIPopupState.PreloadScrollList();
			floorListPreloaded = true;
		}
		Battle.stTempBattleInfo.Clear();
		TowerOfTreasureUIPopupState towerState = (TowerOfTreasureUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI);
		TWNetwork.RequestPacket("TWReqTowerState").callback_DealWithResp = delegate(TWNetResult result)
		{
			if (result.ReceivedPacketSucceeded)
			{
				towerState.ShowTowerState();
			}
			else
			{
				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI, true);
			}
		};
	}

	/// <summary>
	/// When locked, a toast names the level at which the treasure tower tutorial starts, and false
	/// is returned so the tower does not open.
	/// </summary>
	protected override bool CheckOpenable()
	{
		if (this.IsLocked())
		{
			GameUI.ToastPopupMessege(LocalizedText.GetText("Common_LockContensByLevel", new object[]
			{
				TutorialManager.GetStartLevel(TutorialManager.TutorialType.TreasureTower)
			}), 0);
			return false;
		}
		return true;
	}

	protected override void CloseUI()
	{
	}

	protected override bool IsLocked()
	{
		return !TreasureTowerInfo.TreasureTowerIsOpened();
	}

	protected override void OpenEffect()
	{
		SetNameText();
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.OpenMapEffectOfNormalDungeonCategory(this);
	}

	protected override void CloseEffect(bool bImmediately)
	{
		UnsetNameText(bImmediately);
	}

	protected override void ResumeNameText()
	{
		Coroutine coroutine = base.StartCoroutine(this.ContinueNameText());
	}
}
