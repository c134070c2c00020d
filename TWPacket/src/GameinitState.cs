/*
 * Finishes game startup once the data load is done. The guarded start hook asks Game.netInitHelper
 * to load, and CompleteGameInit then prepares timers, textures and the achievement popup before
 * sending the player onward according to tutorial progress. The prologue, the max level battle and
 * the after-max-level-battle step are checked in that order, and the first one not cleared decides
 * where play goes. Leaving the state with __ne52d9c508c502347344d8c07 clears bInitStarted, so the
 * next entry loads again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class GameinitState : GameStateObject
{
	private const int LOCAL_PARSE_HEAD = 5;

	private const int LOCAL_PARSE_UNIT = 10;

	private List<string> supportLanguageList;

	public GameinitState()
	{
		this.supportLanguageList = new List<string>
		{
			"CHI",
			"DEU",
			"ENG",
			"ESP",
			"FRA",
			"JPN",
			"KOR",
			"RUS",
			"ZHO"
		};
	}

	public override IEnumerator __nca358758f6d27e6cf4527293()
	{
		yield break;
	}

	// The start hook runs again whenever the last popup closes; the loading must run only once per entry.
	private bool bInitStarted = false;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		if (this.bInitStarted)
		{
			return;
		}
		this.bInitStarted = true;
		// Loads the game data and the account; NetInitHelper calls CompleteGameInit when it is done.
		Game.netInitHelper.DoInit();
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public void CompleteGameInit()
	{
		// Registers a timer named ACHIEVEMENT_REFRESH that ends at the heart recovery end time in
		// UTC and then calls GameUI.Instance.RefreshAchievementCallback.
		RefreshInstanceManager.AddRefreshInstance("ACHIEVEMENT_REFRESH", Util.GetHeartRecoveryEndTimeUTCTime(), new RefreshInstanceManager.RefreshCallback(GameUI.Instance.RefreshAchievementCallback), RefreshInstanceManager.RefreshType.TIMER_SECIENT, RefreshInstanceManager.RefreshTimeZone.LOCAL_TIME);
		TextureFileManager.RemoveAllTextureFile();
		AchievementPopupState achievementPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
		// Prepares the achievement popup's list pool with 30 items before the village can open it.
		achievementPopupState.InitAchievementListItemPool(30);
		if (Game.IsAutoLogin)
		{
			Game.IsAutoLogin = false;
		}
		// TutorialSkip is set to false here, before any of the checks below read it.
		Game.Instance.TutorialSkip = false;
		if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.Prologue))
		{
			// In a skip, each remaining tutorial step is marked cleared in turn. Each callback
			// starts the next step, so modules are built and the village opens only after the last
			// step is stored.
			if (Game.Instance.TutorialSkip)
			{
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Prologue, delegate
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.MaxLevelBattle, delegate
					{
						TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AfterMaxLevelBattle, delegate
						{
							this.BuildModules();
							Game.GoToVillage();
						});
					});
				});
			}
			else
			{
				// The prologue is reached through the scene load state rather than by switching
				// states directly.
				SceneLoadState sceneLoadState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
				sceneLoadState.TryMoveNextState(Game.GAME_STATE.GAMESTATE_PROLOGUE);
			}
		}
		else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.MaxLevelBattle))
		{
			if (Game.Instance.TutorialSkip)
			{
				TutorialManager.SetTutorialClear(TutorialManager.TutorialType.MaxLevelBattle, delegate
				{
					TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AfterMaxLevelBattle, delegate
					{
						this.BuildModules();
						Game.GoToVillage();
					});
				});
			}
			else
			{
				PrologueState.StartMaxLevelBattle();
			}
		}
		else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AfterMaxLevelBattle))
		{
			// This step has nothing to play here, so it is only marked cleared before going to the
			// village.
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AfterMaxLevelBattle, delegate
			{
				this.BuildModules();
				Game.GoToVillage();
			});
		}
		else
		{
			this.BuildModules();
			Game.GoToVillage();
		}
	}

	/// <summary>
	/// In every path that reaches the village, these three modules are built just before
	/// Game.GoToVillage.
	/// </summary>
	private void BuildModules()
	{
		ModuleBuilder.instance.buildModule(ModuleBuilder.MODULE_TYPE.INAPP, true);
		ModuleBuilder.instance.buildModule(ModuleBuilder.MODULE_TYPE.MERCURY, true);
		ModuleBuilder.instance.buildModule(ModuleBuilder.MODULE_TYPE.GAMECENTER, true);
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// Lets the start hook load again on the next entry into this state.
		this.bInitStarted = false;
	}

	public override void __ne77b9a9ae9e30b0dbdb6f510()
	{
		GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.VILLAGE);
		GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.VILLAGE_BATTLE);
	}

	public override void __nbeead77994cf573341ec17b5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}
}
