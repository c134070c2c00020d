/// <summary>
/// Opening check of the jewel dungeon: released at its tutorial's start level.
/// </summary>
public static class JewelDungeonInfo
{
	public static bool IsReleased()
	{
		return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.JewelDungeon);
	}
}
