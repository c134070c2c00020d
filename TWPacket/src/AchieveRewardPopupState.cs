/*
 * Shows a reward popup for a finished achievement: __n4bf5122f344554c53bde2ebb resets the popup
 * and plays a one-shot particle, then one second later switches to a looping particle and allows
 * closing. AchievementSetReward fills the title, description, amount text and an icon chosen by
 * the achievement's bonus type, scaled to fit. A tap on the button closes the sub-state only once
 * that delay has passed, and __ne52d9c508c502347344d8c07 destroys the icon and hides the popup.
 */
using System;
using UnityEngine;
using GarsaTo;

public class AchieveRewardPopupState : PopupState
{
	private Transform rewardGUIPopup;
	private GameObject rewardItem;
	/// <summary>
	/// Stays false until the delayed action runs, so taps during the first second are ignored.
	/// </summary>
	private bool isSkip;

	public AchieveRewardPopupState()
	{
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		this.isInputBlocked = true;
		this.isSkip = false;
		this.rewardGUIPopup = this.contents.transform.transform;
		this.contents.transform.transform.Find("Popup/Button").GetComponent<UIButton>().SetInputDelegate(Control_InputDelegate);
		// An icon left from an earlier showing is destroyed before a new one can be made.
		if (this.rewardItem != null)
		{
			UnityEngine.Object.Destroy(this.rewardItem);
		}
		this.rewardItem = null;
		ParticleSystem components = this.contents.transform.transform.Find("Popup/particle_center_once").GetComponent<ParticleSystem>();
		components.Stop(true);
		components.Play(true);
		// components is captured by the closure, so the one-shot effect started here is the one
		// stopped after 1 second.
		GameUI.Instance.DelayedAction(delegate
		{
			ParticleSystem component = this.contents.transform.transform.Find("Popup/particle_center_loop").GetComponent<ParticleSystem>();
			components.Stop(true);
			component.Stop(true);
			component.Play(true);
			this.isSkip = true;
		}, 1f);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
	}

	public override void OnClosePopupState()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		if (this.rewardItem)
		{
			UnityEngine.Object.Destroy(this.rewardItem);
		}
		this.rewardItem = null;
		this.rewardGUIPopup.gameObject.SetActive(false);
	}

	public void AchievementSetReward(AchievementInstance achieveIns)
	{
		TWGoodsType.Type goodsType = (TWGoodsType.Type)achieveIns.Achievement.bonus_type;
		int rewardValue = achieveIns.Achievement.bonus_amount;
		string sUiName = achieveIns.Achievement.name;
		string sUiDesc = achieveIns.Achievement.description;
		this.rewardGUIPopup.gameObject.SetActive(true);
		Util.SetLocalize(this.rewardGUIPopup, "Popup/Text_Title", sUiName);
		Util.SetLocalize(this.rewardGUIPopup, "Popup/Text_Info", sUiDesc);
		Util.SetLocalize(this.rewardGUIPopup, "Popup/Button/Text_YES", "Common_Confirm", new object[0]);
		// Boost items get an icon carrying the amount and a larger scale, and their amount text is
		// built from 1 instead of bonus_amount.
		bool isBoostItem = goodsType == TWGoodsType.Type.Endurance || goodsType == TWGoodsType.Type.Spin || goodsType == TWGoodsType.Type.Magnet;
		switch (goodsType)
		{
		case TWGoodsType.Type.GOLD:
		case TWGoodsType.Type.Cash:
		case TWGoodsType.Type.GreenPass:
		case TWGoodsType.Type.Card:
		case TWGoodsType.Type.Quit:
			this.rewardItem = TWGoodsTypeInstance.CreateGoodsIcon(goodsType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			break;
		case TWGoodsType.Type.Endurance:
		case TWGoodsType.Type.Spin:
		case TWGoodsType.Type.Magnet:
			this.rewardItem = TWGoodsTypeInstance.CreateGoodsIcon(goodsType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, rewardValue, 90f, 99f, false);
			break;
		}
		if (isBoostItem)
		{
			Util.SetLocalize(this.rewardGUIPopup, "Popup/Text_Product", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, 1f, achieveIns.Achievement.bonus_type, 0));
		}
		else
		{
			Util.SetLocalize(this.rewardGUIPopup, "Popup/Text_Product", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.CALC_ADDITION_AMOUNT, rewardValue, achieveIns.Achievement.bonus_type, 0));
		}
		// Bonus types not listed in the switch create no icon, so placement and scaling are
		// skipped.
		if (this.rewardItem)
		{
			this.rewardItem.transform.parent = this.rewardGUIPopup.Find("Popup/Icon").transform;
			this.rewardItem.transform.localPosition = new Vector3(0f, 0f, -1f);
			float width = this.rewardItem.GetComponentInChildren<SpriteRoot>().width;
			float height = this.rewardItem.GetComponentInChildren<SpriteRoot>().height;
			// The shorter side is scaled to 80 units: a 160 by 100 sprite gets 80 / 100 = 0.8, or
			// 1.04 for a boost item.
			float targetSize = 80f;
			float shortSide;
			if (width > height)
			{
				shortSide = height;
			}
			else
			{
				shortSide = width;
			}
			float scale = targetSize / shortSide;
			if (isBoostItem)
			{
				scale *= 1.3f;
			}
			this.rewardItem.transform.localScale = new Vector3(scale, scale, 1f);
		}
		Game.twSound.SE_Play("General_PopUp_Good", false, 1f, 1f);
	}

	private void Control_InputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (!this.isSkip)
		{
			return;
		}
		Game.PopSubGameState(false);
		Game.twSound.PlayCloseFx();
	}
}
