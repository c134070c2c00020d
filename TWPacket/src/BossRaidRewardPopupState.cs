/*
 * Shows a boss raid reward: an icon for Game.bossRaid's reward type, scaled so that its shorter
 * side becomes 80, an acquired-amount text, and a one-shot particle effect followed by a looping
 * one. OpenPopup stores a callback on the registered instance and pushes the sub-state; teardown
 * runs that callback once and then clears it. A mouse button release closes the popup only after
 * two one-second delays have passed.
 */
using System;
using UnityEngine;

public class BossRaidRewardPopupState : PopupState
{
	private bool is_open_complete;

	private GameObject reward_unit_icon;

	private System.Action onClickedButton;
	public BossRaidRewardPopupState() : base()
	{
	}

	/// <summary>
	/// Replaces any earlier callback that has not yet run.
	/// </summary>
	public static void OpenPopup(System.Action callback)
	{
		var itr = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_UI) as BossRaidRewardPopupState);
		itr.onClickedButton = callback;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_REWARD_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// The shared instance is entered again at each opening: taps wait for this opening's effect.
		this.is_open_complete = false;
		var t = this.contents.transform.Find("RewardFrame/Icon").gameObject;
		var type = (GarsaTo.TWGoodsType.Type)Game.bossRaid.reward_type;
		this.reward_unit_icon = TWGoodsTypeInstance.CreateGoodsIcon(type, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_LARGE, 0, 0, 0, false);
		this.reward_unit_icon.layer = Game.modelessLayer;
		this.reward_unit_icon.transform.parent = t.transform;
		this.reward_unit_icon.transform.localScale = Vector3.one;
		this.reward_unit_icon.transform.localPosition = Vector3.zero;
		Util.SetLocalize(this.contents.transform, "RewardFrame/TEXT_Quantity", "Common_Acquire", Game.bossRaid.reward_amount);
		if (this.reward_unit_icon)
		{
			// The scale makes the shorter sprite side 80: a 100 by 64 sprite gets 80 / 64 = 1.25,
			// and token or item icons are enlarged by 1.3 on top of that, to 1.625.
			var width = this.reward_unit_icon.GetComponentInChildren<SpriteRoot>().width;
			var height = this.reward_unit_icon.GetComponentInChildren<SpriteRoot>().height;
			var icon_size = 80f;
			float size;
			if (width > height)
			{
				size = height;
			}
			else
			{
				size = width;
			}
			var scale = icon_size / size;
			if (type == GarsaTo.TWGoodsType.Type.TOKEN
			    || type == GarsaTo.TWGoodsType.Type.IAP_TOKEN
			    || type == GarsaTo.TWGoodsType.Type.ITEM)
			{
				scale *= 1.3f;
			}
			this.reward_unit_icon.transform.localScale = new Vector3(scale, scale, 1f);
		}
		var particle = this.contents.transform.Find("RewardFrame/particle_center_once").GetComponent<ParticleSystem>();
		particle.Stop(true);
		particle.Play(true);
		// After one second the one-shot effect stops and the loop starts; one second after that,
		// releases are accepted.
		GameUI.Instance.DelayedAction(delegate
		{
			// Closed by the back key within that second: its prefab is released, no effect is left.
			if (this.contents == null)
			{
				return;
			}
			var loopParticle = this.contents.transform.Find("RewardFrame/particle_center_loop").GetComponent<ParticleSystem>();
			particle.Stop(true);
			loopParticle.Stop(true);
			loopParticle.Play(true);
			GameUI.Instance.DelayedAction(delegate
			{
				this.is_open_complete = true;
			}, 1f);
		}, 1f);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		base.__n9d1e0e2d9459d06523ad13e2();
		Util.SetLocalize(this.contents.transform, "RewardFrame/TEXT_Title", "BossRaidRewardPreviewPopupState_BossraidReward", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (this.is_open_complete)
		{
			if (Input.GetMouseButtonUp(0))
			{
				Game.PopSubGameState(false);
			}
		}
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	/// <summary>
	/// Destroys the icon created at setup, then runs the callback and clears it, so it runs only
	/// once per OpenPopup.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		if (this.reward_unit_icon)
		{
			UnityEngine.Object.Destroy(this.reward_unit_icon);
		}
		if (this.onClickedButton != null)
		{
			this.onClickedButton();
			this.onClickedButton = null;
		}
	}
}
