/*
 * Shows the reward for a cleared tower floor. SetReward pushes the reward substate, keeps the next
 * and cancel callbacks, wires the buttons and fills in the title, amount and icon. The popup start
 * plays a one-shot particle effect; one second later it switches to the looping effect and sets
 * rewardOpenEnd. Until that flag is set, taps on either button do nothing. OnNext closes the popup
 * and runs the next callback at most once, while OnCancel runs the cancel callback and leaves the
 * popup open.
 */
using UnityEngine;
using GarsaTo;

public class TowerRewardPopupState : PopupState
{
	private GameObject reward_icon;

	/// <summary>
	/// Set by the delayed action in the popup start. Both OnNext and OnCancel check it.
	/// </summary>
	private bool rewardOpenEnd;

	private System.Action action_onNext;

	private System.Action action_onCancel;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		ParticleSystem ps = contents.transform.Find("Popup/particle_center_once").GetComponent<ParticleSystem>();
		// Stopping before playing restarts the effect from the beginning on each opening.
		ps.Stop(withChildren: true);
		ps.Play(withChildren: true);
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
		actionPerFrame = false;
		rewardOpenEnd = false;
		// One second later the one-shot effect stops, the loop starts and input is accepted.
		GameUI.Instance.DelayedAction(delegate
		{
			ParticleSystem component = contents.transform.Find("Popup/particle_center_loop").GetComponent<ParticleSystem>();
			ps.Stop(withChildren: true);
			component.Stop(withChildren: true);
			component.Play(withChildren: true);
			rewardOpenEnd = true;
		}, 1f);
		Game.twSound.SE_Play("General_PopUp_Good", false);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(false, true);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup/OneButton/Button_Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/TwoButton/Button_Text_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/TwoButton/Button_Text_Next", "Common_NextGame", new object[0]);
	}

	public void OnAddSubGameState()
	{
	}

	public void OnRemoveAllSubGameState()
	{
	}

	public override void OnDestroyPopup()
	{
		// The icon built in SetReward is destroyed here, not pooled.
		if ((bool)reward_icon)
		{
			Object.Destroy(reward_icon);
		}
		reward_icon = null;
		UIButton uIButton = contents.transform.Find("Popup/OneButton/Button").GetComponent<UIButton>();
		uIButton.RemoveInputDelegate(OnNext);
		uIButton = contents.transform.Find("Popup/TwoButton/Button").GetComponent<UIButton>();
		uIButton.RemoveInputDelegate(OnNext);
		uIButton = contents.transform.Find("Popup/TwoButton/Button_Next").GetComponent<UIButton>();
		uIButton.RemoveInputDelegate(OnCancel);
	}

	public void SetReward(BattleResult.BattleResultReward.reward_item reward, System.Action action_next = null, System.Action action_cancel = null)
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TOWER_REWARD_POPUP);
		action_onNext = action_next;
		action_onCancel = action_cancel;
		UIButton uIButton = contents.transform.Find("Popup/OneButton/Button").GetComponent<UIButton>();
		// In the two-button layout, Button (Confirm text) runs OnCancel and Button_Next (Next
		// text) runs OnNext.
		uIButton.SetInputDelegate(OnNext);
		uIButton = contents.transform.Find("Popup/TwoButton/Button").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnCancel);
		uIButton = contents.transform.Find("Popup/TwoButton/Button_Next").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnNext);
		// Only one button shows during a tutorial or on floor 100. Other floors get both confirm
		// and next.
		if (TutorialManager.IsTutorialPlaying || Battle.Instance.CurrentTowerFloor == 100)
		{
			contents.transform.Find("Popup/OneButton").gameObject.SetActive(value: true);
			contents.transform.Find("Popup/TwoButton").gameObject.SetActive(value: false);
		}
		else
		{
			contents.transform.Find("Popup/OneButton").gameObject.SetActive(value: false);
			contents.transform.Find("Popup/TwoButton").gameObject.SetActive(value: true);
		}
		TWGoodsType.Type type = BattleLoot.ConvertLootType2TwGoodsType(reward.DropType);
		int num = reward.Value;
		// For these goods types the shown count is fixed at 1, while reward.Value is still passed
		// as the last argument.
		if (type == TWGoodsType.Type.CARD_POINT || type == TWGoodsType.Type.PVP_TICKET || type == TWGoodsType.Type.GUILD_RAID_TICKET || type == TWGoodsType.Type.HISTORY_TICKET || type == TWGoodsType.Type.SPECTER_STONE || type == TWGoodsType.Type.TOWER_TICKET || type == TWGoodsType.Type.TITLE)
		{
			num = 1;
		}
		Util.SetLocalize(contents.transform, "Popup/Text_Title", "TowerRewardPopupState_ClearCount", Battle.Instance.CurrentTowerFloor.ToString());
		reward_icon = reward.CreateIcon(TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 171f);
		Util.SetLocalize(contents.transform, "Popup/Text_Product", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, num, (int)type, reward.Value));
		if ((bool)reward_icon)
		{
			// The icon goes under Popup/Icon at zero offset and unit scale, on the modeless layer.
			reward_icon.transform.parent = contents.transform.Find("Popup/Icon").transform;
			reward_icon.transform.localPosition = Vector3.zero;
			reward_icon.transform.localScale = Vector3.one;
			reward_icon.layer = Game.modelessLayer;
		}
	}

	private void OnNext(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && rewardOpenEnd)
		{
			// Pops the popup before the callback. The callback is skipped during a tutorial and
			// cleared either way, so it runs at most once.
			Game.PopSubGameState();
			if (!TutorialManager.IsTutorialPlaying && action_onNext != null)
			{
				action_onNext();
			}
			action_onNext = null;
		}
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		// Runs the callback without popping the popup. If no callback is set, the tap does
		// nothing.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && rewardOpenEnd && action_onCancel != null)
		{
			action_onCancel();
		}
	}
}
