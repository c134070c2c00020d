// Stand-in for the game-service (Game Center / Play Games) plugin component. There is no game service
// here: the player is never signed in, a login attempt is never answered, and nothing is shown or sent.
using System;
using UnityEngine;

public class GameCenterPlugIn : MonoBehaviour
{
	public const int PGS_INIT_CODE_SUCCESS = 0;
	public const int PGS_INIT_CODE_ERROR = 1;
	public const int PGS_LOGIN_SUCCESS = 0;
	public const int PGS_LOAD_ACH_SUCCESS = 0;
	public const int PGS_LOAD_QUEST_SUCCESS = 0;

	public enum ACH_STATE
	{
		IN_PROGRESS,
	}

	public enum ACH_TYPE
	{
		NORMAL,
	}

	public enum QUEST_STATE
	{
		QS_ACCEPTED,
		QS_COMPLETED,
	}

	public enum MILESTONE_STATE
	{
		IN_PROGRESS,
		COMPLETED_NOT_CLAIMED,
	}

	/// <summary>
	/// GameCenterManager leaves the second callback empty.
	/// </summary>
	public void Init(Action<int> setupCallback, Action<int> secondCallback, Action<int> loadAchievementCallback, Action<int> loadQuestCallback, Action<string> questCompletedCallback, bool usePopup)
	{
	}

	public bool IsAuth()
	{
		return false;
	}

	public void SetLoginCallback(Action<int> loginCallback)
	{
	}

	public void LogIn()
	{
	}

	public void LogOut()
	{
	}

	public ACH_STATE GetAchState(string id)
	{
		return default(ACH_STATE);
	}

	public int GetAchTotalStep(string id)
	{
		return 0;
	}

	public ACH_TYPE GetAchType(string id)
	{
		return default(ACH_TYPE);
	}

	public void UnlockAch(string id)
	{
	}

	public void SetStepAch(string id, int step)
	{
	}

	public void ShowAchievement()
	{
	}

	public void ShowLeaderBoard(string leaderBoardId)
	{
	}

	public void ReportToLeaderBoard(string leaderBoardId, long score)
	{
	}

	public QUEST_STATE GetQuestsState(string id)
	{
		return default(QUEST_STATE);
	}

	public MILESTONE_STATE GetMileStoneState(string id)
	{
		return default(MILESTONE_STATE);
	}

	public void RequestCliamed(string id)
	{
	}

	public void IncrementQuest(string id, int count)
	{
	}

	public void ShowQuests()
	{
	}
}
