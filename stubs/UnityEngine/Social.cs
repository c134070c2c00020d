// Stands in for the Unity engine: Social and its achievement platforms. No game-center account is signed in here.
using System;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>No platform here: the callback gets an empty list.</summary>
		public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback)
		{
			callback?.Invoke(new SocialPlatforms.IAchievement[0]);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
