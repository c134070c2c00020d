using GarsaTo;

/// <summary>
/// Arena (PvP) state and its opening checks. The instance lives in GeneralData.arenaInfo; eff is
/// the server time at which the weekly ranking list refreshes.
/// </summary>
public class ArenaInfo
{
	public long eff;

	/// <summary>
	/// The player has reached the level at which the arena is released.
	/// </summary>
	public static bool IsEnableArenaAccessible()
	{
		return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.Arena);
	}

	/// <summary>
	/// The dungeon data hold an arena dungeon.
	/// </summary>
	public static bool IsExistPvpDungeon()
	{
		foreach (DungeonCategory category in Game.dungeonSet.categoryList)
		{
			foreach (Dungeon dungeon in category.dungeons)
			{
				if (dungeon.category == Dungeon.DUNGEON_CATEGORY.PVP || dungeon.category == Dungeon.DUNGEON_CATEGORY.ARENA)
					return true;
			}
		}
		return false;
	}

	public static bool IsOpenPVP()
	{
		return IsEnableArenaAccessible() && IsExistPvpDungeon();
	}

	public static bool IsPlayable()
	{
		return IsOpenPVP();
	}

	/// <summary>
	/// The weekly ranking is open until its refresh time on the server clock.
	/// </summary>
	public static bool IsWeeklyRankingOpen()
	{
		return GeneralData.GetGeneralData().arenaInfo.eff > TWNetwork.EstimatedCurrentServerTime;
	}

	public static bool IsOpenWeeklyPVP()
	{
		return IsOpenPVP() && IsWeeklyRankingOpen();
	}
}
