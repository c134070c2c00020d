/// <summary>
/// Opening check of the equipment dungeon: released at its tutorial's start level.
/// </summary>
public static class EquipmentDungeonInfo
{
	public static bool IsReleased()
	{
		return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.EquipmentDungeon);
	}
}
