/*
 * Plays the reveal of a jewel obtained from a gacha draw and offers confirm or another draw. The
 * setup override starts the jewelGacha_on animation and registers CallBackStep_01 on its AniEvent.
 * That callback, or a press and release while still in the intro, calls OnOncemore(), which
 * advances m_CurrentAnimationState once, fills the jewel details via ResetUI and plays the good or
 * bad reveal. The public fields are read by ResetUI and the one-more handler, so m_NewJewel must
 * be set before the reveal step.
 */
using UnityEngine;
using GarsaTo;

public class JewelGachaDisplayPopupState : PopupState
{
	public enum JewelGachaType
	{
		JEWEL_GACHA_GET,
		JEWEL_GACHA_EVOLVE
	}

	private enum ANIMATION_STATE
	{
		ANI_STATE_NULL,
		ANI_STATE_1,
		ANI_STATE_2
	}

	private Animation m_anim;

	public TWJewelInstance m_NewJewel;

	/// <summary>
	/// Set by a mouse press during the intro; a release afterwards skips to the reveal.
	/// </summary>
	private bool m_bCheckResetCount;

	private ANIMATION_STATE m_CurrentAnimationState = ANIMATION_STATE.ANI_STATE_NULL;

	public bool isOncemore = true;

	public JewelGachaType m_stJewelGachaType;

	public int m_OnceMoreTicketType;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_bWillClosed = true;
		m_bCheckResetCount = false;
		m_CurrentAnimationState = ANIMATION_STATE.ANI_STATE_NULL;
		Transform transform = contents.transform.Find("JewelGachaDisplay");
		AniEvent aniEvent = transform.GetComponent<AniEvent>();
		aniEvent.SetRoutine(CallBackStep_01, 1, null);
		m_anim = transform.gameObject.animation;
		m_anim.Stop();
		m_anim.wrapMode = WrapMode.Once;
		m_anim.Play("jewelGacha_on");
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		Util.SetLocalize(contents.transform, "JewelGachaDisplay/01Text_jewelCacha/Text", LocalizedText.GetText("JewelGachaDisplayPopupState_SummonTicketJewelTitle"));
		Util.SetLocalize(contents.transform, "JewelGachaDisplay/08Button_OK/Text_OK", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "JewelGachaDisplay/09Button_OneMore/Text_OneMore", "Common_OneMoreTime", new object[0]);
	}

	private void ResetUI()
	{
		SpriteText component = contents.transform.Find("JewelGachaDisplay/07JewelName/Text").GetComponent<SpriteText>();
		component.Text = m_NewJewel.displayName;
		SpriteText component2 = contents.transform.Find("JewelGachaDisplay/07JewelName/Text_Ability01").GetComponent<SpriteText>();
		EquipmentOption firstOption = m_NewJewel.option;
		// An option with function NONE hides the ability line; otherwise the line shows the option
		// name followed by e.g. +5% for a rate option or +5 for a flat one.
		if (firstOption.function == EquipmentOption.OPTION_FUNCTION_TYPE.NONE)
		{
			component2.gameObject.SetActive(false);
		}
		else
		{
			component2.gameObject.SetActive(true);
			if (EquipmentOption.IsRate(firstOption.function))
			{
				component2.Text = string.Format("{0} +{1}%", LocalizedText.GetText(EquipmentOption.GetUiText(firstOption.function)), firstOption.value);
			}
			else
			{
				component2.Text = string.Format("{0} +{1}", LocalizedText.GetText(EquipmentOption.GetUiText(firstOption.function)), firstOption.value);
			}
			component2.Color = TWEquipmentInstance.GetNumbColor();
		}
		UIButton uIButton = contents.transform.Find("JewelGachaDisplay/08Button_OK/ClassUp_Button").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnOK);
		uIButton = contents.transform.Find("JewelGachaDisplay/09Button_OneMore/ClassUp_Button").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnOncemore);
		if (m_stJewelGachaType == JewelGachaType.JEWEL_GACHA_EVOLVE)
		{
			Transform transform = contents.transform.Find("JewelGachaDisplay/10Bubble");
			transform.gameObject.SetActive(false);
			// Only in evolve mode is the one-more button greyed out when isOncemore is false; in
			// either mode OnOncemore(ref) ignores taps then.
			if (!isOncemore)
			{
				uIButton = contents.transform.Find("JewelGachaDisplay/09Button_OneMore/ClassUp_Button").GetComponent<UIButton>();
				uIButton.controlIsEnabled = false;
				uIButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				SpriteText component3 = contents.transform.Find("JewelGachaDisplay/09Button_OneMore/Text_OneMore").GetComponent<SpriteText>();
				component3.Color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
		}
		ItemIcon component4 = contents.transform.Find("JewelGachaDisplay/05jewel/Jewel").GetComponent<ItemIcon>();
		component4.SetItem(m_NewJewel);
		component4.SetSize(150f, 150f);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// Both checks require the intro state, so once the reveal has started further clicks do
		// nothing here.
		if (!m_bCheckResetCount && m_CurrentAnimationState == ANIMATION_STATE.ANI_STATE_NULL && Input.GetMouseButtonDown(0))
		{
			m_bCheckResetCount = true;
		}
		if (m_bCheckResetCount && m_CurrentAnimationState == ANIMATION_STATE.ANI_STATE_NULL && Input.GetMouseButtonUp(0))
		{
			OnOncemore();
		}
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	public override void OnDestroyPopup()
	{
		ItemIcon component = contents.transform.Find("JewelGachaDisplay/05jewel/Jewel").GetComponent<ItemIcon>();
		component.Clear();
		component.ReleaseObject();
		m_anim.Stop();
		m_anim = null;
		m_NewJewel = null;
	}

	private void OnOK(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Game.PopSubGameState(false);
	}

	private void OnOncemore(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !isOncemore)
		{
			return;
		}
		// Closes this popup before GameUI starts the next draw with the stored ticket type.
		Game.PopSubGameState(false);
		GameUI component = GameObject.Find("GameUI").GetComponent<GameUI>();
		component.JewelTicketButton(m_OnceMoreTicketType);
	}

	public void OnOncemore()
	{
		// Only the step from ANI_STATE_NULL to ANI_STATE_1 acts; later calls still increment the
		// state, past ANI_STATE_2, with no effect, so the reveal runs once even when the animation
		// callback and a click both fire.
		switch (++m_CurrentAnimationState)
		{
		case ANIMATION_STATE.ANI_STATE_1:
			m_anim.Stop();
			ResetUI();
			// Powerup levels below 4 get the bad reveal, 4 and up the good one.
			if (m_NewJewel.powerupLevel < 4)
			{
				m_anim.Play("jewelGacha_Bad");
			}
			else
			{
				m_anim.Play("jewelGacha_Good");
			}
			break;
		}
	}

	private void CallBackStep_01()
	{
		OnOncemore();
	}
}
