using GarsaTo;

/// <summary>
/// World-boss raid state and its opening checks. The instance lives in GeneralData.worldbossInfo:
/// tryRemaining is the number of tries left today, lastCheckDayOfYear the server day on which it
/// was last reset.
/// </summary>
public class WorldBossInfo
{
	public int tryRemaining;
	public int lastCheckDayOfYear;

	/// <summary>
	/// The first world-boss dungeon of the dungeon data, or null.
	/// </summary>
	private static Dungeon GetWorldBossDungeon()
	{
		foreach (DungeonCategory category in Game.dungeonSet.categoryList)
		{
			foreach (Dungeon dungeon in category.dungeons)
			{
				if (dungeon.category == Dungeon.DUNGEON_CATEGORY.WORLD_BOSS || dungeon.category == Dungeon.DUNGEON_CATEGORY.WorldBossDungeon)
					return dungeon;
			}
		}
		return null;
	}

	public static bool IsExistWorldBossDungeonInfo()
	{
		return GetWorldBossDungeon() != null;
	}

	/// <summary>
	/// Released by level, and its dungeon is there and opened.
	/// </summary>
	public static bool IsOpen()
	{
		Dungeon dungeon = GetWorldBossDungeon();
		return IsOpenWorldBossContents() && dungeon != null && dungeon.opened;
	}

	public static bool IsOpenWorldBossContents()
	{
		return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.Worldboss);
	}

	/// <summary>
	/// The current battle category is the world boss.
	/// </summary>
	public static bool IsWorldBossRaid()
	{
		Dungeon.DUNGEON_CATEGORY category = Game.dungeonSet.curDungeonCategory;
		return category == Dungeon.DUNGEON_CATEGORY.WORLD_BOSS || category == Dungeon.DUNGEON_CATEGORY.WorldBossDungeon;
	}

	public static bool IsShowTryCount()
	{
		return IsOpen();
	}

	/// <summary>
	/// A ranking reward is waiting when the raid has a rewardable result.
	/// </summary>
	public static bool IsCanReceiveBossReward()
	{
		return IsOpen() && Game.bossRaid.boolRankReward;
	}
}
