using UnityEngine;

/// <summary>
/// The arena rank reward (Popup_ArenaRankReward): opened from the arena's rank-info button, or by the reward
/// reply with the grade reached and what runs once it is closed (the random bonus, if there is one).
/// </summary>
public class ArenaRankRewardPopupState : PopupState
{
	private RankerInfo.ArenaGrade grade;
	private System.Action onClose;

	public static void Show(RankerInfo.ArenaGrade grade, System.Action onClose)
	{
		ArenaRankRewardPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI) as ArenaRankRewardPopupState;
		state.grade = grade;
		state.onClose = onClose;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Grade", "ArenaRankRewardPopupState_" + grade.ToString(), new object[0]);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "ArenaRankRewardPopupState_Title", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI || !Input.GetMouseButtonUp(0))
			return;

		System.Action action = onClose;
		onClose = null;
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_INFO_UI, false);
		if (action != null)
			action();
	}
}
