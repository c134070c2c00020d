/*
 * Shows a splash movie behind a black front layer, then asks SceneLoadState to move to the title
 * state. __n4bf5122f344554c53bde2ebb activates Front_BLACK, clears m_BLoadItem and starts
 * SplashSTate. SplashSTate sets the flag after the movie call and two end-of-frame waits, and
 * __ndbc1b4c900ffe48d575b5da5 polls that flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class CommonState : GameStateObject
{
	/// <summary>
	/// Set only by SplashSTate; until then the check in __ndbc1b4c900ffe48d575b5da5 does nothing.
	/// </summary>
	private bool m_BLoadItem;

	// Methods
	public CommonState()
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
		GameObject gameObject = GameUI.uiCommonUI.transform.Find("Front_BLACK").gameObject;
		gameObject.SetActive(true);
		this.m_BLoadItem = false;
		Coroutine splashCoroutine = Game.Instance.StartCoroutine(this.SplashSTate());
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (this.m_BLoadItem)
		{
			// The as cast yields null unless the registered object is a SceneLoadState, and the
			// next line relies on it not being null. The request is repeated on every call while
			// the flag stays set.
			SceneLoadState sceneLoadState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
			sceneLoadState.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE, false, 1f);
		}
		return;
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	public override void __ne77b9a9ae9e30b0dbdb6f510()
	{
		GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.VILLAGE);
		GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.VILLAGE);
	}

	public override void __nbeead77994cf573341ec17b5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	[DebuggerHidden]
	private IEnumerator SplashSTate()
	{
		Handheld.PlayFullScreenMovie("splash.mp4", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		this.m_BLoadItem = true;
	}
}
