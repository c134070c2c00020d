using System.Collections.Generic;

/// <summary>
/// There is one entry for the local player, in DungeonSet.localInfo, and one per friend, in
/// friendList.
/// </summary>
public class SecretStageInfo
{
	public enum SecretDungeonState
	{
		NONE,
		LOCAL_USER_TODAY_IMPOSSIBLE,
		LOCAL_USER_POSSIBLE,
		FRIEND_IMPOSSIBLE,
		FRIEND_POSSIBLE,
		CLOSED
	}

	public int playIndex;
	public long clientUid;
	public int dungeonClearFlag;
	public int specialFlag;
	public int nationId;
	public bool bOpen;
	public long dwExpiredTime;
	public bool bClear;
	public bool bDead;
	public SecretDungeonState currUserAndFriendState;

	public void Reset()
	{
		playIndex = 0;
		clientUid = 0;
		dungeonClearFlag = 0;
		specialFlag = 0;
		nationId = 0;
		bOpen = false;
		dwExpiredTime = 0;
		bClear = false;
		bDead = false;
		currUserAndFriendState = SecretDungeonState.NONE;
	}

	/// <summary>
	/// All time checks are strictly greater than zero, so the exact close or expiry moment counts
	/// as over.
	/// </summary>
	public void CheckSecretState()
	{
		if(clientUid == UserStat.MyStat.Userid)
		{
			// A zero clear flag means the player's own stage. Any other flag puts the own entry
			// into the FRIEND_* states, where it is playable only while it is dead, not cleared
			// and before the close time.
			if(dungeonClearFlag == 0)
			{
                if (GeneralData.GetGeneralData().IsOpenableSecretDungeon == true)
                {
                    if ((GeneralData.GetGeneralData().secret_stage_close_time - TWNetwork.EstimatedCurrentServerTime) > 0)
                    {
                        currUserAndFriendState = SecretDungeonState.LOCAL_USER_POSSIBLE;
                    }
                    else
                    {
                        currUserAndFriendState = SecretDungeonState.LOCAL_USER_TODAY_IMPOSSIBLE;
                    }
                }
                else
                {
                    currUserAndFriendState = SecretDungeonState.LOCAL_USER_TODAY_IMPOSSIBLE;
                }
			}
			else
			{
                if((GeneralData.GetGeneralData().secret_stage_close_time - TWNetwork.EstimatedCurrentServerTime) > 0 && bClear == false)
                {
                    if (bDead)
                    {
                        currUserAndFriendState = SecretDungeonState.FRIEND_POSSIBLE;
                    }
                    else
                    {
                        currUserAndFriendState = SecretDungeonState.FRIEND_IMPOSSIBLE;
                    }
                }
                else
                {
                    currUserAndFriendState = SecretDungeonState.CLOSED;
                }
			}
		}
		else
		{
			// A friend's entry depends on its own dwExpiredTime, not on the global close time.
			if((dwExpiredTime - TWNetwork.EstimatedCurrentServerTime) > 0 && bClear == false)
			{
                currUserAndFriendState = SecretDungeonState.FRIEND_POSSIBLE;
			}
			else
			{
				currUserAndFriendState = SecretDungeonState.CLOSED;
			}
		}
	}

	/// <summary>
	/// The local entry is checked first, so after Reset a playIndex of 0 always resolves to
	/// localInfo.
	/// </summary>
	public static SecretStageInfo FindInfoByPlayIndex(int playIndex)
	{
		if(Game.dungeonSet.localInfo.playIndex == playIndex)
		{
			return Game.dungeonSet.localInfo;
		}
		else
		{
			foreach(SecretStageInfo info in Game.dungeonSet.friendList)
			{
				if(info.playIndex == playIndex)
				{
					return info;
				}
			}

			return null;
		}
	}

	public static SecretStageInfo FindInfoByClientUid(long clientUid)
	{
		// The player's own uid always returns localInfo, even when it has been reset.
		if(UserStat.MyStat.Userid == clientUid)
		{
			return Game.dungeonSet.localInfo;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.clientUid == clientUid)
			{
				return info;
			}
		}

		return null;
	}

	public static int GetOpenedSecretStageCnt()
	{
		int nCnt = 0;

		if(Game.dungeonSet.localInfo.bOpen == true)
		{
			nCnt += 1;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.bOpen == true)
			{
				nCnt += 1;
			}
		}

		return nCnt;
	}

	public static int GetClearSecretStageCnt()
	{
		int nCnt = 0;

		if(Game.dungeonSet.localInfo.bClear == true)
		{
			nCnt += 1;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.bClear == true)
			{
				nCnt += 1;
			}
		}

		return nCnt;
	}

	/// <summary>
	/// localInfo is reset in place rather than dropped, so references to it stay valid. Friends are
	/// removed by reference.
	/// </summary>
	public static void Remove(SecretStageInfo info)
	{
		if(Game.dungeonSet.localInfo == info)
		{
			Game.dungeonSet.localInfo.Reset();
		}
		else
		{
			if(Game.dungeonSet.friendList.Contains(info))
			{
				bool b = Game.dungeonSet.friendList.Remove(info);
			}
		}
	}
}
