/*
 * Shows a detail popup for one unit. InitState pushes the unit-info sub-state if it is not already
 * stacked, then fills the title, a small model, the normal skill icons and the stat-arrow effects,
 * and OnPopUpPacket can add a summon-again button and a series counter.
 * __n4bf5122f344554c53bde2ebb finds the child objects and wires the touch delegates, and
 * __ne52d9c508c502347344d8c07 removes that wiring and drops the references, so it must come after
 * the binding. __ndbc1b4c900ffe48d575b5da5 reads mouse presses so that a tap off the UI can close
 * the popup. Every path that closes the popup goes through InfoCloseDelegate, which clears the
 * model, pops the sub-state and then runs InfoClosed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public partial class UnitdetailinfoState : PopupState
{
	/// <summary>
	/// The model shown in the 10UnitActor slot. InitState clears it before making a new one, and
	/// PlayAni reads its animation from here.
	/// </summary>
	private UnitActor m_PrevUnitActor;

	/// <summary>
	/// Index into m_PetAniRange of the last animation played by tapping the model. -1 means none
	/// yet, so the first tap plays entry 0.
	/// </summary>
	private int m_PetAniIdx = -1;

	/// <summary>
	/// Gates the mouse check in __ndbc1b4c900ffe48d575b5da5. It is set by InitState and cleared by
	/// InfoCloseDelegate, so mouse presses are ignored once the popup has closed.
	/// </summary>
	private bool m_IsMouseDown;

	/// <summary>
	/// Despite its name, this holds true when the last press hit no UI. A release closes the popup
	/// only while it is true.
	/// </summary>
	private bool m_MouseDownonUI;

	private WrapMode m_PrevCA_WrapMode;

	/// <summary>
	/// Set by SetHoldDuration when InitState runs, not at each press. The hold time is therefore
	/// measured from when the popup opened.
	/// </summary>
	private float m_PressTime;

	/// <summary>
	/// Seconds that must pass after m_PressTime before a release off the UI closes the popup. Zero
	/// allows an immediate close.
	/// </summary>
	private float m_HoldDurationTask;

	private Transform m_JobIcon_Transform;

	/// <summary>
	/// Animation state values that model taps cycle through in this order. Each entry is cast to
	/// TPOCharAnimation.CHAR_ANI_STATE by m_ddPetTouchHandler.
	/// </summary>
	private int[] m_PetAniRange = new int[6];

	private SkillIcon[] m_NormalSkillIcons = new SkillIcon[2];

	private SkillIcon m_AwakenSkillIcon;

	private SkillIcon[] m_EvolutionSkillIcon = new SkillIcon[3];

	/// <summary>
	/// Zero-based index of the selected normal skill icon, or -1. The preview button works only
	/// when this is not -1.
	/// </summary>
	private int m_NormalCurrentSkillNumber = -1;

	/// <summary>
	/// Zero-based index of the selected evolution skill icon, or -1. Each skill handler resets it
	/// before marking its own icon.
	/// </summary>
	private int m_EvolutionCurrentSkillNumber = -1;

	private SpriteText m_ActiveSkillName;

	private TextListItemContainer m_ActiveSkillInfo;

	private UIScrollList m_ActiveSkillInfoList;

	private UIButton m_ActiveSkillPreview;

	private ItemIcon[] m_JewelList = new ItemIcon[5];

	private TWJewelInstance[] m_TWJewelInstanceList = new TWJewelInstance[5];

	private GameObject m_PetRotationButton;

	private Shop m_GachaInfo;

	private Animation m_MaxLvAni;

	private TWUnitInstance m_CurrentInfoUnit;

	private TWPowerUpResultPanel m_PowerUpResultPanel;

	private TWTranscendResultPanel m_TranscendResultPanel;

	/// <summary>
	/// Bound by __n4bf5122f344554c53bde2ebb and set to null by __ne52d9c508c502347344d8c07, so it
	/// is valid only between those two calls.
	/// </summary>
	public TWPowerUpResultPanel PowerUpResultPanel => m_PowerUpResultPanel;

	public TWTranscendResultPanel TranscendResultPanel => m_TranscendResultPanel;

	/// <summary>
	/// Callback run after the popup is popped. It is not cleared on close, so it stays until the
	/// next InitState replaces it.
	/// </summary>
	public System.Action InfoClosed
	{
		get;
		set;
	}

	/// <summary>
	/// Opens the popup on unit: its name, its model under HeroInfoUI/10UnitActor and its skills.
	/// playEffect plays the particle flash, arrowmode marks the stats that went up (null: none).
	/// A release off the UI closes the popup once holdDuration seconds have passed; closed runs after
	/// the popup is popped.
	/// </summary>
	public void InitState(TWUnitInstance unit, bool playEffect, Dictionary<string, float> arrowmode, float holdDuration = 0f, System.Action closed = null)
	{
		// Opens the popup first (its setup binds the icons used below) unless it is already open.
		if (!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO))
		{
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO);
		}
		m_CurrentInfoUnit = unit;
		InfoClosed = closed;
		// Starts the hold timer now, which is the reference point for closing on a release off the
		// UI.
		SetHoldDuration(holdDuration);
		// Enables the mouse check again after an earlier close turned it off.
		m_IsMouseDown = true;
		m_MouseDownonUI = false;
		// The next tap on the model starts again at the first entry of m_PetAniRange.
		m_PetAniIdx = -1;

		Util.SetLocalizeText(contents.transform.Find("HeroInfoUI/01Title/Text").GetComponent<SpriteText>(), unit.displayName);

		// The previous model is cleared before a new one is made, so reopening for another unit
		// leaves no leftover model in the slot.
		Game.ClearUnitActor(m_PrevUnitActor);
		m_PrevUnitActor = TWUnitInstance.MakeHeroSmallActorDisplayer(unit.rsc_id);
		// The rest of the method does not depend on the model. If no actor is made, the slot just
		// stays empty.
		if (m_PrevUnitActor != null)
		{
			m_PrevUnitActor.transform.parent = contents.transform.Find("HeroInfoUI/10UnitActor");
			m_PrevUnitActor.transform.localPosition = new Vector3(0f, 0f, -8f);
		}

		// This needs the icons bound by __n4bf5122f344554c53bde2ebb, and the normal icon slots are
		// indexed the same way as GetActiveSkill.
		for (int i = 0; i < m_NormalSkillIcons.Length; i++)
		{
			m_NormalSkillIcons[i].SetSkill(unit.GetActiveSkill(i));
			m_NormalSkillIcons[i].MarkSelect(false);
		}
		// Clears both selection indices and the info box, so the previous unit's skill text never
		// shows for the new unit.
		m_NormalCurrentSkillNumber = -1;
		m_EvolutionCurrentSkillNumber = -1;
		m_ActiveSkillName.Text = string.Empty;
		SetActiveSkillInfoText(string.Empty);
		m_ActiveSkillPreview.gameObject.SetActive(false);

		m_PetRotationButton.SetActive(false);
		// If playEffect is false, this hides the whole 01EvolutionAni object. The arrows that
		// ActiveStatusArrow then turns on sit under it, so they stay invisible.
		SetParticleType(playEffect);
		ActiveStatusArrow(arrowmode);
		SetVisibleCharacter(true);
	}

	public void SetVisibleCharacter(bool visible)
	{
		if (m_PrevUnitActor != null)
		{
			m_PrevUnitActor.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Offers another summon of shop under the unit got from it; with count above one, the
	/// remaining count of the series is shown.
	/// </summary>
	public void OnPopUpPacket(Shop shop, int count = 1)
	{
		// Kept for m_PetRotationButtonOnTouchHandler. A null shop hides the summon-again button,
		// so that handler cannot be reached.
		m_GachaInfo = shop;
		m_PetRotationButton.SetActive(shop != null);
		if (count > 1)
		{
			// The first argument is the count already used. For example, count 10 with
			// NumOfRestItem 7 passes 3 and 10: the Next button shows and the text gets 7 and 10.
			SetContinueNeedGacha(count - Game.shopManager.NumOfRestItem, count);
		}
	}

	private void SetHoldDuration(float Duration)
	{
		m_HoldDurationTask = Duration;
		m_PressTime = Time.realtimeSinceStartup;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Finds the child objects and wires the touch delegates. The button Data of each skill
		// button holds its SkillIcon, and the handlers read it back from there.
		m_MaxLvAni = contents.transform.Find("HeroInfoUI/01Title/Text_Plus")
			.GetComponent<Animation>();
		m_JobIcon_Transform = contents.transform.Find("HeroInfoUI/02JobIcon");
		for (int i = 0; i < 2; i++)
		{
			// Each button's object name is a one-based number, and the touch handlers parse it
			// back into an index.
			UIButton component = contents.transform.Find("HeroInfoUI/08NormalSkillIcon/SkillIcons/" + (i + 1)).GetComponent<UIButton>();
			component.Data = m_NormalSkillIcons[i] = component.GetComponent<SkillIcon>();
			component.SetInputDelegate(m_ddNormalSkillOnTouchHandler);
		}
		UIButton component2 = contents.transform.Find("HeroInfoUI/08NormalSkillIcon/SkillIcons/3").GetComponent<UIButton>();
		component2.Data = m_AwakenSkillIcon = component2.GetComponent<SkillIcon>();
		component2.SetInputDelegate(m_ddAwakenSkillOnTouchHandler);
		for (int j = 0; j < 3; j++)
		{
			UIButton component3 = contents.transform.Find("HeroInfoUI/09AwakenSkillIcon/SkillIcons/" + (j + 1)).GetComponent<UIButton>();
			component3.Data = m_EvolutionSkillIcon[j] = component3.GetComponent<SkillIcon>();
			component3.SetInputDelegate(m_ddEvolutionSkillOnTouchHandler);
		}
		m_ActiveSkillName = contents.transform.Find("HeroInfoUI/11SkillInfoBox/01Text_SkillName").GetComponent<SpriteText>();
		m_ActiveSkillInfoList = contents.transform.Find("HeroInfoUI/11SkillInfoBox/02Text_SkillInfo").GetComponent<UIScrollList>();
		m_ActiveSkillInfoList.ClearList(true);
		m_ActiveSkillPreview = contents.transform.Find("HeroInfoUI/11SkillInfoBox/Button_SkillPreview").GetComponent<UIButton>();
		m_ActiveSkillPreview.SetInputDelegate(m_ddSkillPreviewOnTouchHandler);
		m_NormalCurrentSkillNumber = -1;
		m_EvolutionCurrentSkillNumber = -1;
		// Jewel icons and instances are created only when their slot is empty, so a second run of
		// this method reuses them.
		for (int k = 0; k < 4; k++)
		{
			if (m_JewelList[k] == null)
			{
				m_JewelList[k] = contents.transform.Find("HeroInfoUI/11SkillInfoBox/jewels/jewel" + (k + 1))
					.GetComponent<ItemIcon>();
			}
			if (m_TWJewelInstanceList[k] == null)
			{
				m_TWJewelInstanceList[k] = ScriptableObject.CreateInstance<TWJewelInstance>();
			}
		}
		m_PowerUpResultPanel = contents.transform.Find("02PowerUpResult")
			.GetComponent<TWPowerUpResultPanel>();
		m_TranscendResultPanel = contents.transform.Find("03Transcend")
			.GetComponent<TWTranscendResultPanel>();

		var buttonInfoClose = contents.transform.Find("00Close_Button").gameObject
			.GetComponent<UIButton>();
		buttonInfoClose.SetInputDelegate(InfoCloseDelegate);

		var buttonNextClose = contents.transform.Find("00Next_Button").gameObject
			.GetComponent<UIButton>();
		buttonNextClose.SetInputDelegate(InfoCloseDelegate);
		// Both the Close and Next buttons close the popup. Next stays hidden until
		// SetContinueNeedGacha shows it.
		buttonNextClose.gameObject.SetActive(false);

		GameObject continueNextButton = contents.transform.Find("HeroInfoUI/Gacha_Number_Left").gameObject;
		continueNextButton.SetActive(false);

		UIButton component4 = contents.transform.Find("HeroInfoUI/10UnitActor").gameObject.GetComponent<UIButton>();
		component4.SetInputDelegate(m_ddPetTouchHandler);
		m_PetRotationButton = contents.transform.Find("Button_SummonMore").gameObject;
		UIButton component5 = m_PetRotationButton.transform.Find("Button_Ok").GetComponent<UIButton>();
		component5.SetInputDelegate(m_PetRotationButtonOnTouchHandler);
		UIButton component6 = contents.transform.Find("Button_Discuss/Button")
			.GetComponent<UIButton>();
		component6.SetInputDelegate(m_UnitReviewButtonOnTouch);
		// Fills the cycle order for model taps. The values are enum states, not positions.
		m_PetAniRange[0] = 1;
		m_PetAniRange[1] = 2;
		m_PetAniRange[2] = 12;
		m_PetAniRange[3] = 11;
		m_PetAniRange[4] = 13;
		m_PetAniRange[5] = 6;
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		// Fills fixed labels with localized text. Each path must exist under contents.
		Util.SetLocalize(contents.transform, "02PowerUpResult/01Result_Success/Text_Success", "Common_PowerUpSuccess", new object[0]);
		Util.SetLocalize(contents.transform, "02PowerUpResult/02Result_Failure/Text_Failure", "Common_PowerUpFail", new object[0]);
		Util.SetLocalize(contents.transform, "Button_SummonMore/Button_Ok/Text", "UnitdetailinfoState_OneMoreSummon", new object[0]);
		Util.SetLocalize(contents.transform, "Button_SummonMore/Button_Ok/Currency/Text_Free", "Common_Free", new object[0]);
		Util.SetLocalize(contents.transform, "Button_SummonMore/Text", "UnitdetailinfoState_HaveAsset", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/05BasicInfoText/00Title", "Common_DefaultInfo", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/05BasicInfoText/01Level", "Common_Level", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/06AbilityInfoText/00Title", "Common_BasicAbility", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/06AbilityInfoText/01ATT", "Common_AttackPoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/06AbilityInfoText/02DEF", "Common_DefencePoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/06AbilityInfoText/03HP", "Common_HelathPoint", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/01Speed", "Common_AttackSpeed", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/02Critical", "Common_CriticalRate", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/03CriDamage", "Common_AddCiriticalRate", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/04Pierce", "Common_IgnoreDefence", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/05Hit", "Common_HitRate", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/06Dodge", "Common_EvasionRate", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/07SpecialAbilityInfoText/00Text_Title", "UnitdetailinfoState_SpecialAbility", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/08NormalSkillIcon/Title_Text", "Common_Skill", new object[0]);
		Util.SetLocalize(contents.transform, "HeroInfoUI/09AwakenSkillIcon/Title_Text", "Common_AwakenSkill", new object[0]);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		// Hides the play-state GUI and the info UI while the popup is up.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// On a press, this records whether the press missed all UI. The early return keeps the
		// same frame from also being treated as a release.
		if (Input.GetMouseButtonDown(0) && m_IsMouseDown)
		{
			m_MouseDownonUI = !Game.DidAnyHitUI();
			return;
		}
		if (Input.GetMouseButtonUp(0) && m_IsMouseDown)
		{
			// Closes the popup only if both the press and the release missed the UI and the hold
			// time has passed. For example, opened at t=10 with holdDuration 2: a release at 11.5
			// does nothing, and one at 12.5 closes.
			if (m_MouseDownonUI && !Game.DidAnyHitUI() && Time.realtimeSinceStartup - m_PressTime >= m_HoldDurationTask)
			{
				// Builds a tap event because InfoCloseDelegate ignores every other event type.
				POINTER_INFO pointerInfo = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);
				InfoCloseDelegate(ref pointerInfo);
			}
			m_MouseDownonUI = false;
		}
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// Undoes __n4bf5122f344554c53bde2ebb. It removes each delegate that method added and sets
		// the bound fields to null, so that method has to run again before the popup is used.
		m_JobIcon_Transform = null;
		// Only the first four jewel slots are released, the same ones __n4bf5122f344554c53bde2ebb
		// fills.
		for (int i = 0; i < 4; i++)
		{
			m_JewelList[i].Clear();
			m_JewelList[i].ReleaseObject();
		}
		// The info list is cleared before its field is set to null, because SetActiveSkillInfoText
		// reads m_ActiveSkillInfoList.
		SetActiveSkillInfoText(string.Empty);
		m_ActiveSkillInfoList = null;
		m_ActiveSkillInfo = null;
		for (int j = 0; j < 2; j++)
		{
			UIButton component = contents.transform.Find("HeroInfoUI/08NormalSkillIcon/SkillIcons/" + (j + 1)).GetComponent<UIButton>();
			if (m_NormalSkillIcons[j] != null)
			{
				m_NormalSkillIcons[j].ReleaseObject();
			}
			m_NormalSkillIcons[j] = null;
			component.Data = null;
			component.RemoveInputDelegate(m_ddNormalSkillOnTouchHandler);
		}
		UIButton component2 = contents.transform.Find("HeroInfoUI/08NormalSkillIcon/SkillIcons/3").GetComponent<UIButton>();
		component2.Data = null;
		component2.RemoveInputDelegate(m_ddAwakenSkillOnTouchHandler);
		for (int k = 0; k < 3; k++)
		{
			UIButton component3 = contents.transform.Find("HeroInfoUI/09AwakenSkillIcon/SkillIcons/" + (k + 1)).GetComponent<UIButton>();
			if (m_EvolutionSkillIcon[k] != null)
			{
				m_EvolutionSkillIcon[k].ReleaseObject();
			}
			m_EvolutionSkillIcon[k] = null;
			component3.Data = null;
			component3.RemoveInputDelegate(m_ddEvolutionSkillOnTouchHandler);
		}
		m_ActiveSkillName = null;
		m_ActiveSkillPreview.RemoveInputDelegate(m_ddSkillPreviewOnTouchHandler);
		m_ActiveSkillPreview = null;

		var buttonInfoClose = contents.transform.Find("00Close_Button").gameObject
			.GetComponent<UIButton>();
		buttonInfoClose.RemoveInputDelegate(InfoCloseDelegate);

		var buttonNextClose = contents.transform.Find("00Next_Button").gameObject
			.GetComponent<UIButton>();
		buttonNextClose.RemoveInputDelegate(InfoCloseDelegate);
		buttonNextClose.gameObject.SetActive(false);

		GameObject continueNextButton = contents.transform.Find("HeroInfoUI/Gacha_Number_Left")
			.gameObject;
		continueNextButton.SetActive(false);

		UIButton component4 = contents.transform.Find("HeroInfoUI/10UnitActor").gameObject.GetComponent<UIButton>();
		component4.RemoveInputDelegate(m_ddPetTouchHandler);
		m_PetRotationButton = contents.transform.Find("Button_SummonMore").gameObject;
		UIButton component5 = m_PetRotationButton.transform.Find("Button_Ok").GetComponent<UIButton>();
		component5.RemoveInputDelegate(m_PetRotationButtonOnTouchHandler);
		UIButton component6 = contents.transform.Find("Button_Discuss/Button")
			.GetComponent<UIButton>();
		component6.RemoveInputDelegate(m_UnitReviewButtonOnTouch);
		if (m_AwakenSkillIcon != null)
		{
			m_AwakenSkillIcon.ReleaseObject();
		}
		m_AwakenSkillIcon = null;
		m_PrevUnitActor = null;
		m_MaxLvAni = null;
		m_CurrentInfoUnit = null;
		m_PowerUpResultPanel = null;
		m_TranscendResultPanel = null;
		m_PetRotationButton = null;
		// If the hero pub popup is stacked and its list had been scrolled, this sets its
		// scrollTrigger flag.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI))
		{
			HeroPubUIPopupState heroPubUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
			if (heroPubUIPopupState.heroScrollList.PrevScrollPosition > 0f)
			{
				heroPubUIPopupState.scrollTrigger = true;
			}
		}
	}

	private int GetValueFromESP(int grade, int wakeup, int baseValue, float growthRate)
	{
		// Adds grade steps of growthRate to the base, scales by 1.1 for each wakeup level, then
		// rounds down. For example, base 100, growth 5, grade 2, wakeup 2 gives (100 + 10) × 1.21
		// = 133.1, which becomes 133.
		return Mathf.FloorToInt(((float)baseValue + growthRate * (float)grade) * Mathf.Pow(1.1f, (float)wakeup));
	}

	public void SetContinueNeedGacha(int currentNumber, int MaxNumber)
	{
		var button = contents.transform.Find("00Close_Button").gameObject
			.GetComponent<UIButton>();
		var button2 = contents.transform.Find("00Next_Button").gameObject
			.GetComponent<UIButton>();
		// Zero shows the Close button. Any other value swaps in the Next button, which also calls
		// InfoCloseDelegate.
		if (currentNumber != 0)
		{
			button.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
		}
		else
		{
			button.gameObject.SetActive(true);
			button2.gameObject.SetActive(false);
		}
		SpriteText component = contents.transform.Find("HeroInfoUI/Gacha_Number_Left").GetComponent<SpriteText>();
		// The text receives the remaining count and the total. For currentNumber 3 of 10, that is
		// 7 and 10.
		Util.SetLocalize(component, "UnitdetailinfoState_ContinueGacha", MaxNumber - currentNumber, MaxNumber);
		component.gameObject.SetActive(true);
	}

	public AnimationState PlayAni(TPOCharAnimation.CHAR_ANI_STATE stateIndex, QueueMode queueMode = QueueMode.PlayNow, PlayMode playMode = PlayMode.StopAll)
	{
		// NONE and COUNT are not real animations, and a clip missing from the model's Animation
		// also returns null. Callers must handle null.
		if (stateIndex == TPOCharAnimation.CHAR_ANI_STATE.NONE)
		{
			return null;
		}
		if (stateIndex == TPOCharAnimation.CHAR_ANI_STATE.COUNT)
		{
			return null;
		}
		string text = TPOCharAnimation.charAniClipName[(int)stateIndex];
		// This needs m_PrevUnitActor to be set, which means InitState has made a model.
		TPOCharAnimation cA = m_PrevUnitActor.GetCA();
		if (cA.animation.GetClip(text) == null)
		{
			return null;
		}
		return cA.animation.PlayQueued(text, queueMode, playMode);
	}

	public void SetParticleType(bool bValue)
	{
		// The flash root is turned on or off as a whole. 02ParticleEff is also turned on when
		// showing, so it plays even if it was left inactive.
		Transform val = contents.transform.Find("01EvolutionAni");
		val.gameObject.SetActive(bValue);
		if (bValue)
		{
			val.Find("02ParticleEff").gameObject.SetActive(bValue);
		}
	}

	private void ActiveStatusArrow(Dictionary<string, float> arrowmode = null)
	{
		Transform val = contents.transform.Find("01EvolutionAni");
		Transform val2 = val.Find("01Arrow");
		Transform val3 = val.Find("03Arrow");
		// A null dictionary hides both arrow groups. Otherwise each arrow shows only if its key is
		// present, and the float values are never read.
		val2.gameObject.SetActive((arrowmode != null) ? true : false);
		val3.gameObject.SetActive((arrowmode != null) ? true : false);
		if (arrowmode != null)
		{
			// The stat keys are lv, atk, def, hp, speed, critical, cridmg, pierce, hit and dodge.
			// Any other key has no effect.
			val2.Find("01Level").gameObject.SetActive(arrowmode.ContainsKey("lv"));
			val2.Find("03Att").gameObject.SetActive(arrowmode.ContainsKey("atk"));
			val2.Find("04DEF").gameObject.SetActive(arrowmode.ContainsKey("def"));
			val2.Find("05Hp").gameObject.SetActive(arrowmode.ContainsKey("hp"));
			val3.Find("01Speed").gameObject.SetActive(arrowmode.ContainsKey("speed"));
			val3.Find("02Critical").gameObject.SetActive(arrowmode.ContainsKey("critical"));
			val3.Find("03CriDamage").gameObject.SetActive(arrowmode.ContainsKey("cridmg"));
			val3.Find("04Pierce").gameObject.SetActive(arrowmode.ContainsKey("pierce"));
			val3.Find("05Hit").gameObject.SetActive(arrowmode.ContainsKey("hit"));
			val3.Find("06Dodge").gameObject.SetActive(arrowmode.ContainsKey("dodge"));
		}
	}

	public void PlayMaxLvAni(bool bplay)
	{
		if (bplay)
		{
			// Rewind is called after Play and sets the clip back to its start.
			m_MaxLvAni.Play("NumberPlusAni");
			m_MaxLvAni.Rewind();
			return;
		}
		// Stopping puts the colour back to yellow and the scale back to one, as fixed values.
		m_MaxLvAni.Stop("NumberPlusAni");
		m_MaxLvAni.Rewind();
		SpriteText component = m_MaxLvAni.GetComponent<SpriteText>();
		component.Color = Color.yellow;
		Transform transform = m_MaxLvAni.transform;
		transform.localScale = Vector3.one;
	}

	private void InfoCloseDelegate(ref POINTER_INFO poInfo)
	{
		// Only taps close the popup, so a press or drag on the Close or Next buttons does nothing.
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.ClearUnitActor(m_PrevUnitActor, false);
		Transform val = contents.transform.Find("01EvolutionAni");
		val.gameObject.SetActive(false);
		m_PetAniIdx = -1;
		// Turning the mouse check off and zeroing the hold timer stops any further release from
		// closing the popup again.
		m_IsMouseDown = false;
		m_PressTime = 0f;
		m_HoldDurationTask = 0f;
		m_PowerUpResultPanel.HidePandel();
		m_TranscendResultPanel.HidePandel();
		PlayMaxLvAni(false);
		// The sub-state is popped before InfoClosed runs, so the callback runs with the popup
		// already gone.
		Game.PopSubGameState(false);
		if (InfoClosed != null)
		{
			InfoClosed();
		}
	}

	private void m_ddPetTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Steps through the six entries and wraps from the last back to the first. Taps after
		// opening play entries 0, 1, 2, 3, 4, 5, 0 and so on.
		m_PetAniIdx++;
		if (m_PetAniIdx >= m_PetAniRange.Length)
		{
			m_PetAniIdx = 0;
		}
		if (m_PetAniIdx < 0)
		{
			return;
		}
		var animationState = PlayAni((TPOCharAnimation.CHAR_ANI_STATE)m_PetAniRange[m_PetAniIdx]);
		if (animationState != null)
		{
			// The chosen animation loops until another tap replaces it.
			animationState.wrapMode = WrapMode.Loop;
		}
	}

	private void m_ddSkillPreviewOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIButton uIButton = poInfo.targetObj as UIButton;
		// The button is told apart by object name. The preview needs a selected normal skill, and
		// its number is passed one-based with the unit's level.
		if (uIButton.name == "Button_SkillPreview")
		{
			if (m_NormalCurrentSkillNumber == -1)
			{
				return;
			}
			var obj = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;
			obj.ShowSkillPreview(m_CurrentInfoUnit.rsc_id, m_NormalCurrentSkillNumber + 1, m_CurrentInfoUnit.level);
		}
		else
		{
			// Taps on other targets go to m_EvolutionSkillBoxOnTouchHandler.
			m_EvolutionSkillBoxOnTouchHandler(ref poInfo);
		}
	}

	private void m_EvolutionSkillBoxOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// With no evolution skill selected, this returns.
		if (m_EvolutionCurrentSkillNumber == -1)
		{
			return;
		}
	}

	private void m_ddNormalSkillOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// The tapped button's Data holds the SkillIcon that __n4bf5122f344554c53bde2ebb stored.
		// Icons holding no ActiveSkill ignore the tap.
		UIButton obj = poInfo.targetObj as UIButton;
		SkillIcon skillIcon = obj.Data as SkillIcon;
		object skill = skillIcon.GetSkill();
		if (!(skill is ActiveSkill))
		{
			return;
		}
		m_ActiveSkillPreview.gameObject.SetActive(true);
		// Unmarks the previous selection in every group before marking the tapped icon.
		if (m_NormalCurrentSkillNumber != -1)
		{
			m_NormalSkillIcons[m_NormalCurrentSkillNumber].MarkSelect(false);
		}
		m_AwakenSkillIcon.MarkSelect(false);
		if (m_EvolutionCurrentSkillNumber != -1)
		{
			m_EvolutionSkillIcon[m_EvolutionCurrentSkillNumber].MarkSelect(false);
		}
		m_EvolutionCurrentSkillNumber = -1;
		// The button's object name, "1" or "2", becomes the zero-based index.
		m_NormalCurrentSkillNumber = int.Parse(obj.name) - 1;
		skillIcon.MarkSelect(true);
		m_ActiveSkillName.Text = (skill as ActiveSkill).__ndbc1b4c900ffe48d575b5da5;
		SetActiveSkillInfoText((skill as ActiveSkill).description);
		Transform transform = contents.transform.Find("HeroInfoUI/11SkillInfoBox/jewels");
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the awakened skill like m_ddNormalSkillOnTouchHandler shows a normal one.
	/// </summary>
	private void m_ddAwakenSkillOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIButton obj = poInfo.targetObj as UIButton;
		SkillIcon skillIcon = obj.Data as SkillIcon;
		object skill = skillIcon.GetSkill();
		if (!(skill is ActiveSkill))
		{
			return;
		}
		// The preview plays normal skills only.
		m_ActiveSkillPreview.gameObject.SetActive(false);
		if (m_NormalCurrentSkillNumber != -1)
		{
			m_NormalSkillIcons[m_NormalCurrentSkillNumber].MarkSelect(false);
		}
		m_AwakenSkillIcon.MarkSelect(false);
		if (m_EvolutionCurrentSkillNumber != -1)
		{
			m_EvolutionSkillIcon[m_EvolutionCurrentSkillNumber].MarkSelect(false);
		}
		m_NormalCurrentSkillNumber = -1;
		m_EvolutionCurrentSkillNumber = -1;
		skillIcon.MarkSelect(true);
		m_ActiveSkillName.Text = (skill as ActiveSkill).__ndbc1b4c900ffe48d575b5da5;
		SetActiveSkillInfoText((skill as ActiveSkill).description);
		// The jewel row, hidden while a normal skill is shown, comes back.
		contents.transform.Find("HeroInfoUI/11SkillInfoBox/jewels").gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows one of the three evolution skills like m_ddNormalSkillOnTouchHandler shows a normal one.
	/// </summary>
	private void m_ddEvolutionSkillOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIButton obj = poInfo.targetObj as UIButton;
		SkillIcon skillIcon = obj.Data as SkillIcon;
		object skill = skillIcon.GetSkill();
		if (!(skill is ActiveSkill))
		{
			return;
		}
		// The preview plays normal skills only.
		m_ActiveSkillPreview.gameObject.SetActive(false);
		if (m_NormalCurrentSkillNumber != -1)
		{
			m_NormalSkillIcons[m_NormalCurrentSkillNumber].MarkSelect(false);
		}
		m_AwakenSkillIcon.MarkSelect(false);
		if (m_EvolutionCurrentSkillNumber != -1)
		{
			m_EvolutionSkillIcon[m_EvolutionCurrentSkillNumber].MarkSelect(false);
		}
		m_NormalCurrentSkillNumber = -1;
		// The button's object name ("1" to "3") becomes the zero-based index.
		m_EvolutionCurrentSkillNumber = int.Parse(obj.name) - 1;
		skillIcon.MarkSelect(true);
		m_ActiveSkillName.Text = (skill as ActiveSkill).__ndbc1b4c900ffe48d575b5da5;
		SetActiveSkillInfoText((skill as ActiveSkill).description);
		// The jewel row, hidden while a normal skill is shown, comes back.
		contents.transform.Find("HeroInfoUI/11SkillInfoBox/jewels").gameObject.SetActive(true);
	}

	/// <summary>
	/// Always clears the list first. An empty string leaves the box blank.
	/// </summary>
	private void SetActiveSkillInfoText(string texts)
	{
		m_ActiveSkillInfoList.ClearList(true);
		if (texts == string.Empty)
		{
			return;
		}
		// The description is wrapped in one list item, sized to the list's visible width, and then
		// the item and list cameras are refreshed.
		UnityEngine.Object @object = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));
		GameObject gameObject = @object as GameObject;
		if (gameObject != null)
		{
			m_ActiveSkillInfo = gameObject.GetComponent<TextListItemContainer>();
			m_ActiveSkillInfo.Init(texts, (int)m_ActiveSkillInfoList.viewableArea.x, 33f);
			m_ActiveSkillInfoList.AddItem(gameObject);
			m_ActiveSkillInfo.ScanChildren();
			m_ActiveSkillInfo.UpdateCamera();
			m_ActiveSkillInfoList.UpdateCamera();
		}
	}

	/// <summary>
	/// This reads m_GachaInfo, which OnPopUpPacket sets. That same call hides this button when no
	/// shop is given.
	/// </summary>
	private void m_PetRotationButtonOnTouchHandler(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Crystal (DIA), RARE and FAVOR shops start another summon. Any other currency type does nothing.
		switch (m_GachaInfo.currencyType)
		{
		case Shop.CurrencyType.DIA:
		case Shop.CurrencyType.RARE:
			GameUI.Instance.RareGachaButton(m_GachaInfo);
			break;
		case Shop.CurrencyType.FAVOR:
			GameUI.Instance.FriendshipGachaButton(m_GachaInfo);
			break;
		}
	}

	private void m_UnitReviewButtonOnTouch(ref POINTER_INFO poInfo)
	{
		if (poInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// Opens the review popup for the unit shown and plays the click sound.
		UnitReviewPopupState.ShowPopup(m_CurrentInfoUnit);
		Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
	}
}
