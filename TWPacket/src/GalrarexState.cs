/*
 * Fades in from the black front layer, then starts the user agreement process once.
 * __n084fed08b978af4d7d196a74 counts m_FadeOut up to 3 on calls where Front_Black_On is not
 * playing, and it plays Front_Black_Off when the count reaches 3. __ndbc1b4c900ffe48d575b5da5
 * starts StartUserAgreeProcess once both animations have stopped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class GalrarexState : GameStateObject
{
	private bool m_BFadein;

	/// <summary>
	/// Set once the agreement process starts, so the process is not started a second time.
	/// </summary>
	private bool m_BFadeing;

	/// <summary>
	/// Capped at 3 and reset to 0 by __n4bf5122f344554c53bde2ebb. Three qualifying calls (counting
	/// 1, 2, 3) start the fade.
	/// </summary>
	private int m_FadeOut;

	// Methods
	public GalrarexState()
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
		this.m_FadeOut = 0;
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		GameObject fadeObject = GameUI.uiCommonUI.transform.Find("Front_BLACK").gameObject;
		if (this.m_FadeOut >= 3)
		{
			if (!fadeObject.animation.IsPlaying("Front_Black_On"))
			{
				if (!fadeObject.animation.IsPlaying("Front_Black_Off") && !this.m_BFadeing)
				{
					ActiveUserManager activeUserManager = ModuleBuilder.instance.GetComponent<ActiveUserManager>();
					activeUserManager.StartUserAgreeProcess();
					this.m_BFadeing = true;
				}
			}
		}
	}

	public override void __n084fed08b978af4d7d196a74()
	{
		GameObject m_FgGameObject = GameUI.uiCommonUI.transform.Find("Front_BLACK").gameObject;
		if (!m_FgGameObject.animation.IsPlaying("Front_Black_On"))
		{
			if (this.m_FadeOut < 3)
			{
				this.m_FadeOut++;
			}
			if (this.m_FadeOut == 3 && !this.m_BFadein)
			{
				// m_BFadein makes this fade-off start only once, even though m_FadeOut stays at 3
				// afterwards.
				bool m_AnimationPlay = m_FgGameObject.animation.Play("Front_Black_Off");
				this.m_BFadein = true;
			}
		}
		return;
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
}
