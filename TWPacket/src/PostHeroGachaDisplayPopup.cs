/*
 * Shows one hero received from the gacha. The setup method finds the PostHeroGachaDisplay child
 * under contents, plays its intro clip followed by a queued result clip, and binds the OK and
 * hero-info buttons. SetHeroInfo fills the star, name and class labels and places a unit icon. It
 * also stores the unit in _unit so the hero-info button can open the unit detail sub-state for it.
 * Both buttons first pop this sub-state, and OnDestroyPopup releases the icon and stops the
 * animation.
 */
using System;
using UnityEngine;

public class PostHeroGachaDisplayPopup : PopupState
{
	private UnitIcon _unitIcon;

	private Animation _animation;

	private TWUnitInstance _unit;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		Transform transform = contents.transform;
		Transform transform2 = transform.Find("PostHeroGachaDisplay");
		_animation = transform2.gameObject.animation;
		_animation.Stop();
		// Once makes each clip play a single time, and PlayQueued starts PostHeroGacha_Result only
		// after PostHeroGacha ends, so the result view follows the intro.
		_animation.wrapMode = WrapMode.Once;
		bool flag = _animation.Play("PostHeroGacha");
		_animation.PlayQueued("PostHeroGacha_Result");
		IUIObject iUIObject = transform2.transform.Find("08Button_OK/ClassUp_Button").gameObject.GetComponent<UIButton>();
		iUIObject.SetInputDelegate(OkButtonCB);
		IUIObject iUIObject2 = transform2.transform.Find("09Button_HeroInfo/ClassUp_Button").gameObject.GetComponent<UIButton>();
		iUIObject2.SetInputDelegate(HeroInfoButtonCB);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "PostHeroGachaDisplay/08Button_OK/Text_OK", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "PostHeroGachaDisplay/09Button_HeroInfo/Text_HeroInfo", "Common_ShowDetail", new object[0]);
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	public override void OnDestroyPopup()
	{
		if (_unitIcon != null)
		{
			_unitIcon.ReleaseObject();
			UnityEngine.Object.Destroy(_unitIcon);
		}
		_unitIcon = null;
		_animation.Stop();
	}

	private void OkButtonCB(ref POINTER_INFO ptr)
	{
		// Only a release acts, so a press or drag over the button does not close the popup.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		Game.PopSubGameState(false);
	}

	private void HeroInfoButtonCB(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// This popup is popped first, and then the unit detail sub-state is fetched from Game and
		// filled with the stored _unit.
		Game.PopSubGameState(false);
		UnitdetailinfoState unitdetailinfoState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;
		unitdetailinfoState.InitState(_unit, true, null, 3f, null);
		// IDLE2 plays at once and only one time, and SPECIAL1 and then STAND are queued with
		// CompleteOthers, so they run in that order after it.
		unitdetailinfoState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.IDLE2, QueueMode.PlayNow, PlayMode.StopAll).wrapMode = WrapMode.Once;
		AnimationState special = unitdetailinfoState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.SPECIAL1, QueueMode.CompleteOthers, PlayMode.StopAll);
		AnimationState stand = unitdetailinfoState.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.STAND, QueueMode.CompleteOthers, PlayMode.StopAll);
	}

	public void SetHeroInfo(TWUnitInstance _unit)
	{
		this._unit = _unit;
		Transform transform = contents.transform.Find("PostHeroGachaDisplay");
		string text = string.Empty;
		// One "*" is added per grade of the rarity's class limit: a limit of 3 gives "***", and 0
		// leaves the label empty.
		for (int i = 0; i < _unit.GetRarity().GetClassLimit_Grade(); i++)
		{
			text += "*";
		}
		SpriteText component = transform.transform.Find("06Star/Text").GetComponent<SpriteText>();
		component.Text = text;
		SpriteText component2 = transform.transform.Find("07EquipName/Text").GetComponent<SpriteText>();
		component2.Text = _unit.rsc_master.name;
		SpriteText component3 = transform.transform.Find("07EquipName/Text_Type").GetComponent<SpriteText>();
		component3.Text = UnitSys.GetClassNameWithUnit(_unit.rsc_master);
		// The icon is created on the first call and reused on later ones, then reparented under
		// 05Equip/Equip with zero offset and unit scale so it fits the slot.
		if (_unitIcon == null)
		{
			_unitIcon = UnitIcon.Create(_unit, null);
		}
		else
		{
			_unitIcon.SetUnit(_unit);
		}
		_unitIcon.transform.parent = transform.transform.Find("05Equip/Equip");
		_unitIcon.transform.localPosition = Vector3.zero;
		_unitIcon.transform.localScale = Vector3.one;
		_unitIcon.gameObject.SetActive(true);
	}
}
