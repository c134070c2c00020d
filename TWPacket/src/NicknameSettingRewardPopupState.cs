using UnityEngine;

/// <summary>
/// Reward shown once the first nickname is set (Popup_NicknameSettingReward). A tap closes it, and the new
/// player's summon tutorial goes on from its nickname step.
/// </summary>
public class NicknameSettingRewardPopupState : PopupState
{
	private int rewardType;
	private int rewardAmount;

	/// <summary>
	/// a is the reward type, b the amount. They are stored before the push so the popup shows them when it starts.
	/// </summary>
	public void ShowReward(int a, int b)
	{
		rewardType = a;
		rewardAmount = b;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_SETTING_REWARD_POPUP);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Reward", rewardAmount.ToString());
		Transform icon = contents.transform.Find("Popup867x378/Icon_Reward");
		if (icon != null)
			icon.gameObject.SetActive(rewardType > 0);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "NicknameSettingRewardPopupState_Title", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_SETTING_REWARD_POPUP && Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_SETTING_REWARD_POPUP, false);
			AbstractTutorialProcess process = TutorialManager.CurrentTutorialProcess;
			if (process != null && process.CurTutorialType == TutorialManager.TutorialType.SummonHero && process.CurProcessNum == 2)
			{
				process.UpdateScripts();
				process.CheckNowStateAndProcess();
			}
		}
	}
}
