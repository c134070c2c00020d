namespace GalvaZa.Bridge
{
	/// <summary>
	/// Opening check of the secret dungeon: released by level, openable, and its close time still
	/// ahead on the server clock.
	/// </summary>
	public static class SecretDungeonInfo
	{
		public static bool SecretStageIsOpen()
		{
			GeneralData data = GeneralData.GetGeneralData();
			return UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.SecretDungeon)
				&& data.IsOpenableSecretDungeon
				&& data.secret_stage_close_time > TWNetwork.EstimatedCurrentServerTime;
		}
	}
}
