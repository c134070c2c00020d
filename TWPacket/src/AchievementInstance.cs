using UnityEngine;
using GarsaTo;

public partial class AchievementInstance : TWElementSO
{
	public int currentAmount;
	public int rewardState;
	public int stage;
	
	public AchievementInstance()
	{

	}

	public void Init()
	{
		currentAmount	=	0;
		rewardState		=	0;
		stage		=	(int)Achievement.AchievementType.DEFAULT_AmountToFinish;
	}


	/// <summary>
	/// True once currentAmount reaches AmountToFinish. An AmountToFinish of zero or less counts as
	/// finished at once.
	/// </summary>
	public bool IsFinished
	{
		get
		{
			if(this.currentAmount >= this.Achievement.AmountToFinish)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The achievement's row in the game data (Game.wtRSC), found by rsc_id; null before the data is
	/// loaded or when no row has this id.
	/// </summary>
	public Achievement Achievement
	{
		get
		{
			AchievementProtocol table = ActiveSkillSys.GetProtocol<AchievementProtocol>();
			Achievement row = null;
			if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
			{
				table.__n4bf5122f344554c53bde2ebb.TryGetValue(this.rsc_id, out row);
			}
			return row;
		}
	}

	/// <summary>
	/// Daily and weekly achievements start over each period.
	/// </summary>
	public bool IsPeriodic
	{
		get
		{
			return this.Achievement.Category == Achievement.CATEGORY.DAY || this.Achievement.Category == Achievement.CATEGORY.WEEK;
		}
	}

	public void ShowAchievementCompletePopup()
	{
		// The state is pushed before the popup object is read. If that object is not an
		// AchieveRewardPopupState, the state stays pushed with no achievement set.
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_ACHIEVE_REWARD_POPUP );
		AchieveRewardPopupState achieveRewardPopupState = Game.SubGameStateOBJECT as AchieveRewardPopupState;
		if (null == achieveRewardPopupState)
		{
			return;
		}
		
		achieveRewardPopupState.AchievementSetReward(this);
		
	}
}
