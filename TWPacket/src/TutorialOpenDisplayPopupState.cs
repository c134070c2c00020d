/*
 * Shows a one-button notice for a newly opened feature, chosen by TutorialOpenType, and runs an
 * optional action once it is dismissed. ShowDisplay stores the type and action on the shared
 * sub-state object and pushes that state. The setup method then fills the text, labels the button
 * and starts the opening animation with its burst particle, keeping OK disabled. ParticleContext's
 * callback at the animation's end switches to the looping particle and enables OK half a second
 * later. OK pops the state and then calls the stored action, and ShowDisplay drops requests while
 * the notice is stacked or closing.
 */
using System;
using System.Runtime.CompilerServices;
using JsonFx.Json;
using UnityEngine;

public class TutorialOpenDisplayPopupState : PopupState
{
	/// <summary>
	/// Values start at 1, and only the first five have a text case in m_GetTextOfType.
	/// </summary>
	public enum TutorialOpenType
	{
		ExistNews = 1,
		ExistNewsButNotChaptersGo,
		ArrivedBlackMerchant,
		ArrivedPointMerchant,
		OpenedArtifactRoments,
		// Contents the tutorial processes announce; they have no text of their own yet.
		Arena,
		WORLDBOSS_SHOP,
		RewardPop,
		SecretDungeonEnterBattle,
		EquipmentDungeon,
		TUTORIAL_OPEN_TOWER,
		HardMode,
		JewelDungeon,
		BuildingIntroduce
	}

	/// <summary>
	/// Written by ShowDisplay before the push and read when the popup is filled and when OK is
	/// released.
	/// </summary>
	private TutorialOpenDisplayPopupState.TutorialOpenType m_tutorialOpenType;

	private Action m_endAction;

	private UIButton m_oKButton;

	// Set while OK pops the notice: the pop that empties the stack starts the village again, whose tutorial check
	// would show the same notice once more before its end action moves the tutorial on.
	private bool m_closing;

	/// <summary>
	/// Carries the burst particle and the owning popup from the setup method to the animation-end
	/// callback, and from there through DelayedAction to the step that enables OK.
	/// </summary>
	private sealed class ParticleContext
	{
		internal ParticleSystem onceParticle;

		internal TutorialOpenDisplayPopupState owner;

		public ParticleContext()
		{
		}

		/// <summary>
		/// Stops the burst and restarts the looping particle from its beginning by calling Stop
		/// before Play, then schedules OK to be enabled 0.5 s later.
		/// </summary>
		internal void OnOpenAnimationEnd()
		{
			ParticleSystem component = this.owner.contents.transform.Find("particle_center_loop").GetComponent<ParticleSystem>();
			this.onceParticle.Stop(true);
			component.Stop(true);
			component.Play(true);
			GameUI.Instance.DelayedAction(new Action(this.EnableOkButton), 0.5f);
		}

		internal void EnableOkButton()
		{
			this.owner.m_oKButton.controlIsEnabled = true;
		}
	}

	public TutorialOpenDisplayPopupState()
	{
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		TutorialOpenDisplayPopupState.ParticleContext context = new TutorialOpenDisplayPopupState.ParticleContext();
		context.owner = this;
		this.m_bAttatch = true;
		SpriteText component = this.contents.transform.Find("02Frame/01Text_UserLevel").GetComponent<SpriteText>();
		component.Text = this.m_GetTextOfType();
		base.m_SetupCommon();
		this.m_oKButton = this.contents.transform.Find("Button/Button_Input").GetComponent<UIButton>();
		this.m_oKButton.SetInputDelegate(new EZInputDelegate(this.OKButtonInputDelegate));
		// OK stays disabled until EnableOkButton runs, which is the end of the open animation plus
		// 0.5 s, so the notice cannot be dismissed in the middle of the animation.
		this.m_oKButton.controlIsEnabled = false;
		// Only ExistNews labels the button Common_Move. ExistNewsButNotChaptersGo shows the same
		// text but gets Common_Confirm, like every other type.
		if (this.m_tutorialOpenType == TutorialOpenDisplayPopupState.TutorialOpenType.ExistNews)
		{
			Util.SetLocalize(this.m_oKButton.transform, "ButtonText_YES", "Common_Move", new object[0]);
		}
		else
		{
			Util.SetLocalize(this.m_oKButton.transform, "ButtonText_YES", "Common_Confirm", new object[0]);
		}
		// The types with no text of their own (the tutorials' contents) show the new quest's.
		if (component.Text == string.Empty)
		{
			Util.SetLocalize(this.contents.transform, "02Frame/01Text_UserLevel", "TutorialOpenDisplayPopupState_HasArrivedQuest", new object[0]);
		}
		context.onceParticle = this.contents.transform.Find("particle_center_once").GetComponent<ParticleSystem>();
		// Calling Stop before Play makes the burst start over even if it is still playing from an
		// earlier showing.
		context.onceParticle.Stop(true);
		context.onceParticle.Play(true);
		Animation animation = this.contents.animation;
		AniEvent aniEvent = animation.GetComponent<AniEvent>();
		aniEvent.SetRoutine(new Action(context.OnOpenAnimationEnd), 1, null);
		animation.wrapMode = WrapMode.Once;
		animation.Play("Popup_Tutorial");
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// Undoes the SetInputDelegate call made when the popup was filled.
		this.m_oKButton.RemoveInputDelegate(new EZInputDelegate(this.OKButtonInputDelegate));
	}

	private string m_GetTextOfType()
	{
		// Types with no case, Arena through BuildingIntroduce, return this empty string, and the
		// setup method replaces it.
		string result = string.Empty;
		switch (this.m_tutorialOpenType)
		{
		case TutorialOpenDisplayPopupState.TutorialOpenType.ExistNews:
		case TutorialOpenDisplayPopupState.TutorialOpenType.ExistNewsButNotChaptersGo:
			result = LocalizedText.GetText("TutorialOpenDisplayPopupState_ExistNewsAtVillage", new object[0]);
			break;
		case TutorialOpenDisplayPopupState.TutorialOpenType.ArrivedBlackMerchant:
			result = LocalizedText.GetText("TutorialOpenDisplayPopupState_HasArrivedBlackMarket", new object[0]);
			break;
		case TutorialOpenDisplayPopupState.TutorialOpenType.ArrivedPointMerchant:
			result = LocalizedText.GetText("TutorialOpenDisplayPopupState_HasArrivedPointMarket", new object[0]);
			break;
		case TutorialOpenDisplayPopupState.TutorialOpenType.OpenedArtifactRoments:
			result = LocalizedText.GetText("TutorialOpenDisplayPopupState_HasOpendArtifact", new object[0]);
			break;
		}
		return result;
	}

	private void OKButtonInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// The flag covers only the pop call. The end action runs after the flag is cleared, so an
		// end action that calls ShowDisplay is not turned away by the closing check.
		this.m_closing = true;
		Game.PopSubGameState(false);
		this.m_closing = false;
		if (this.m_endAction != null)
		{
			this.m_endAction();
		}
	}

	public static void ShowDisplay(TutorialOpenDisplayPopupState.TutorialOpenType tutorialOpenType, Action endAction = null)
	{
		// A request made while the notice is already stacked is dropped, so the type and end
		// action keep the values of the notice on screen.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI))
		{
			return;
		}
		// A request is dropped the same way during OK's pop, which leaves the stored fields
		// untouched for the end action that follows.
		if ((Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI) as TutorialOpenDisplayPopupState).m_closing)
		{
			return;
		}
		TutorialOpenDisplayPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI) as TutorialOpenDisplayPopupState;
		subGSO.m_tutorialOpenType = tutorialOpenType;
		subGSO.m_endAction = endAction;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI);
	}
}
