namespace GalvaZa.Bridge
{
	/// <summary>
	/// Opening check of the treasure tower: released at its tutorial's start level.
	/// </summary>
	public static class TreasureTowerInfo
	{
		public static bool TreasureTowerIsOpened()
		{
			return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.TreasureTower);
		}
	}
}
