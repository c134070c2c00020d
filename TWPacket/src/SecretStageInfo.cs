/*
 * Holds one secret-stage entry, either the player's own (Game.dungeonSet.localInfo) or another
 * player's (Game.dungeonSet.friendList), and derives its display state. UpdateStruct sets
 * dungeonClearFlag from isOpen, then picks state from ownership, the close time and the clear and
 * death flags. The static helpers search, count and remove entries across those global lists.
 */
using System.Collections.Generic;

public class SecretStageInfo
{
	public enum SecretDungeonState
	{
		NONE,
		NOT_ENOUGH_STAR,
		OPENABLE,
		ALREADY_FOUGHT,
		AVAILABLE,
		EXPIRED
	}

	public int id;
	public long userID;
	public int dungeonClearFlag;
	public int specialFlag;
	public int nationId;
	public bool isOpen;
	public long closeTime;
	public bool isClear;
	public bool bDead;
	public SecretDungeonState state;
	// As the stage list sends them: the fragment it rewards, its stage, the level (1 beginner, 2
	// intermediate, 3 advanced) it was opened at, and whether the player has fought it.
	public int fragmentResourceID;
	public int stageID;
	public int openLevel;
	public bool isAttend;

	public void ClearAll()
	{
		id = 0;
		userID = 0;
		dungeonClearFlag = 0;
		specialFlag = 0;
		nationId = 0;
		isOpen = false;
		closeTime = 0;
		isClear = false;
		bDead = false;
		state = SecretDungeonState.NONE;
		fragmentResourceID = 0;
		stageID = 0;
		openLevel = 0;
		isAttend = false;
	}

	/// <summary>
	/// Own entry: when not opened it is OPENABLE only while the general data allows opening and its
	/// shared close time is still ahead, otherwise NOT_ENOUGH_STAR. When opened it is EXPIRED once
	/// that time has passed or the stage is cleared, and otherwise AVAILABLE if bDead is set or
	/// ALREADY_FOUGHT if not. Other players' entries use their own closeTime.
	/// </summary>
	public void UpdateStruct()
	{
		// The flag is set once the stage is opened (stage_state 1), as the lists and the open reply say.
		dungeonClearFlag = isOpen ? 1 : 0;
		if(userID == UserStat.MyStat.Userid)
		{
			if(dungeonClearFlag == 0)
			{
                if (GeneralData.GetGeneralData().IsOpenableSecretDungeon == true)
                {
                    if ((GeneralData.GetGeneralData().secret_stage_close_time - TWNetwork.EstimatedCurrentServerTime) > 0)
                    {
                        state = SecretDungeonState.OPENABLE;
                    }
                    else
                    {
                        state = SecretDungeonState.NOT_ENOUGH_STAR;
                    }
                }
                else
                {
                    state = SecretDungeonState.NOT_ENOUGH_STAR;
                }
			}
			else
			{
                if((GeneralData.GetGeneralData().secret_stage_close_time - TWNetwork.EstimatedCurrentServerTime) > 0 && isClear == false)
                {
                    if (bDead)
                    {
                        state = SecretDungeonState.AVAILABLE;
                    }
                    else
                    {
                        state = SecretDungeonState.ALREADY_FOUGHT;
                    }
                }
                else
                {
                    state = SecretDungeonState.EXPIRED;
                }
			}
		}
		else
		{
			// The comparison is strict: with closeTime 1000 and server time 1000 the entry is
			// EXPIRED, while at server time 999 it is still AVAILABLE.
			if((closeTime - TWNetwork.EstimatedCurrentServerTime) > 0 && isClear == false)
			{
                state = SecretDungeonState.AVAILABLE;
			}
			else
			{
				state = SecretDungeonState.EXPIRED;
			}
		}
	}

	public static SecretStageInfo FindInfoByPlayIndex(int id)
	{
		// The own entry is checked first, so it wins over a friend with the same id; after
		// ClearAll its id is 0, so a lookup of 0 returns it.
		if(Game.dungeonSet.localInfo.id == id)
		{
			return Game.dungeonSet.localInfo;
		}
		else
		{
			foreach(SecretStageInfo info in Game.dungeonSet.friendList)
			{
				if(info.id == id)
				{
					return info;
				}
			}

			return null;
		}
	}

	public static SecretStageInfo FindInfoByClientUid(long userID)
	{
		// Matched against the signed-in user's id rather than against localInfo.userID.
		if(UserStat.MyStat.Userid == userID)
		{
			return Game.dungeonSet.localInfo;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.userID == userID)
			{
				return info;
			}
		}

		return null;
	}

	/// <summary>
	/// Counts the own entry plus each friend entry whose isOpen is set; GetClearedCount below does
	/// the same with isClear.
	/// </summary>
	public static int GetCurrentCount()
	{
		int nCnt = 0;

		if(Game.dungeonSet.localInfo.isOpen == true)
		{
			nCnt += 1;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.isOpen == true)
			{
				nCnt += 1;
			}
		}

		return nCnt;
	}

	public static int GetClearedCount()
	{
		int nCnt = 0;

		if(Game.dungeonSet.localInfo.isClear == true)
		{
			nCnt += 1;
		}

		foreach(SecretStageInfo info in Game.dungeonSet.friendList)
		{
			if(info.isClear == true)
			{
				nCnt += 1;
			}
		}

		return nCnt;
	}

	public static void Remove(SecretStageInfo info)
	{
		// The own entry is reset in place rather than removed; a friend entry is removed only when
		// present, and only its first occurrence.
		if(Game.dungeonSet.localInfo == info)
		{
			Game.dungeonSet.localInfo.ClearAll();
		}
		else
		{
			if(Game.dungeonSet.friendList.Contains(info))
			{
				bool b = Game.dungeonSet.friendList.Remove(info);
			}
		}
	}

	public GarsaTo.Stage GetStageType()
	{
		// Searches every category and returns null when no stage has stageID.
		return Game.dungeonSet.GetStageByID(stageID);
	}
}
