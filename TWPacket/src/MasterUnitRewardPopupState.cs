using UnityEngine;

/// <summary>
/// Reward of a master unit after a battle (Popup_MasterReward). BattleResult shows one at a time and waits until
/// this popup has left the stack before showing the next. The popup shows the amounts; the unit is the one
/// the reward went to.
/// </summary>
public class MasterUnitRewardPopupState : PopupState
{
	private int expReward;
	private int goldReward;

	public static void Show(TWUnitInstance unit, int expReward, int goldReward)
	{
		MasterUnitRewardPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP) as MasterUnitRewardPopupState;
		state.expReward = expReward;
		state.goldReward = goldReward;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		Transform tr = contents.transform;
		Util.SetLocalize(tr, "Popup867x378/Text_Exp", expReward.ToString());
		Util.SetLocalize(tr, "Popup867x378/Text_Gold", goldReward.ToString());
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "MasterUnitRewardPopupState_Title", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP && Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MASTER_UNIT_REWARD_POPUP, false);
		}
	}
}
