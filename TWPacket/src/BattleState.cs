/*
 * Runs the battle once loading is done, as a GameStateObject whose hooks set up the screen,
 * advance the battle and tear down its sprites. __n4bf5122f344554c53bde2ebb hides the loading and
 * info UI, restores the default loop interval and marks the current stage as tried.
 * __ndbc1b4c900ffe48d575b5da5 forwards to Battle.UpdateBattle, and __ne52d9c508c502347344d8c07
 * frees meshes and destroys the sprite root. It keeps no fields of its own; its work goes through
 * shared singletons such as Battle.Instance and GameUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class BattleState : GameStateObject
{
	// Methods
	public BattleState()
	{
	}

	[DebuggerHidden]
	public override IEnumerator __nca358758f6d27e6cf4527293()
	{
		yield break;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		GameUI.SetVisibleInfoUI(false, true);
		GameUI.Instance.HideToastPopup();
		Game.Instance.SetIntervalGameLoopTime(Game.gameIntervalDefaultValue);
		Game.twSound.PlayCurrentBGM();
		LoadingUI.instance.HideLoading();
		// The stage the battle holds on entry is marked as tried, so CurrentStage must already be
		// set.
		GarsaTo.Stage currentStage = Battle.Instance.CurrentStage;
		Game.dungeonSet.UpdateTriedList(currentStage);
		GameUI.Instance.ChattingButtonTransformZ();
		Battle.Instance.ReserveBattleStateVoice();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		Battle.Instance.UpdateBattle();
	}

	public override void __n084fed08b978af4d7d196a74()
	{
		AchievementManager.Update();
		RefreshInstanceManager.RefreshInstance_UpdateState();
		TWMessenger.Instance.Reconnect();
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// The true argument also collects MeshFilters on inactive children, so meshes on hidden
		// sprites are freed too.
		MeshFilter[] componentsInChildren = Battle.Instance.spriteParent.GetComponentsInChildren<MeshFilter>(true);
		MeshFilter[] meshFilters = componentsInChildren;
		for (int i = 0; i < meshFilters.Length; i++)
		{
			MeshFilter meshFilter = meshFilters[i];
			SpriteRoot component = meshFilter.gameObject.GetComponent<SpriteRoot>();
			if (meshFilter.mesh != null)
			{
				// Only meshes on objects without a SpriteRoot are destroyed and unset here;
				// SpriteRoot objects go away with spriteParent below.
				if (component == null)
				{
					UnityEngine.Object.Destroy(meshFilter.mesh);
					meshFilter.mesh = null;
				}
			}
		}
		UnityEngine.Object.Destroy(Battle.Instance.spriteParent);
		if (GameUI.Instance.IsActiveToastPopup)
		{
			GameUI.Instance.HideToastPopup();
		}
		return;
	}

	public override void __ne77b9a9ae9e30b0dbdb6f510()
	{
		CameraConfig.Instance.ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG.BATTLE_CONFIG);
		GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
		GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
	}

	public override void __nbeead77994cf573341ec17b5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}
}
