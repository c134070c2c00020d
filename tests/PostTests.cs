using System;
using System.Collections.Concurrent;
using GameServerStandIn;
using Xunit;

/// <summary>The post box, the coupon and the achievements, from the start. Each player has checked in
/// today, so no daily board opens on top, and starts with no gold or crystals, so what arrives is counted.</summary>
[Collection("Boot")]
public class PostTests
{
	private static GameServer Server(Action<Account> player)
	{
		GameServer server = new GameServer(0, 0);
		server.Accounts.NewAccount += a =>
		{
			a.LastAttendanceDay = DateTime.UtcNow.Date;
			a.Gold = 0;
			a.CrystalFree = 0;
			player(a);
		};
		return server;
	}

	// The classes of the post box's screens and requests, the coupon's and the achievements'.
	private static readonly string[] PostClasses = { "Post", "TWReqMessage", "Coupon", "WaitForRequest", "Achieve", "TWReqUnitCollectionSetting" };

	/// <summary>No exception thrown in these screens' own classes (other screens are their tests' concern).</summary>
	private static void NoException(string[] log)
	{
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal) && Array.Exists(PostClasses, c => l.Substring(l.IndexOf(" | at ", StringComparison.Ordinal) + 1).Contains(c))), string.Join("\n", log));
	}

	[Fact]
	public void TwoMailsAreTakenOneByOneAndTheRestWithTakeAll()
	{
		Account player = null;
		GameServer server = Server(a => player = a);
		// Newest first: 2000 gold, then the hero (its check popup), then take-all brings the 50 crystals and the 1000 gold.
		string[] log = BootTests.Play(server, "wait 60", "tap PostIcon/Button", "wait 30", "tap 04Button", "wait 30", "tap 04Button", "wait 60",
			"tap BT01_Confirm", "wait 30", "tap 03Button_All", "wait 60", "tap Button_OK", "wait 30", "show");

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_POST_CHECK", StringComparison.Ordinal) && l.Contains("| Priest |")), text);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_POST_GET_ALL_POPUP", StringComparison.Ordinal) && l.EndsWith("| 1000 | 50", StringComparison.Ordinal)), text);
		Assert.True(Array.Exists(log, l => l.EndsWith("Post Scroll List: 0 items", StringComparison.Ordinal)), text);
		NoException(log);
		Assert.True(player.Mails.Count == 0 && player.Gold == 3000 && player.CrystalFree == 50, text);
		Assert.Contains(player.Units, u => u.RscId == GameData.FriendHero);
	}

	[Fact]
	public void ACouponTypedIsRedeemedOnceAndAnEmptyOrUnknownOneIsRefused()
	{
		Account player = null;
		GameServer server = Server(a => player = a);
		ConcurrentQueue<string> served = new ConcurrentQueue<string>();
		server.Log = served.Enqueue;
		// The coupon's crystals come by mail, the newest one.
		string[] log = BootTests.Play(server, "wait 60", "coupon", "wait 60", "coupon NOPE", "wait 60", "coupon WELCOME", "wait 60", "coupon WELCOME", "wait 60",
			"tap PostIcon/Button", "wait 30", "tap 04Button", "wait 30");

		string pages = string.Join("\n", Array.FindAll(served.ToArray(), l => l.StartsWith("coupon ", StringComparison.Ordinal)));
		Assert.Equal("coupon \"NOPE\" -> 400\ncoupon \"WELCOME\" -> 100\ncoupon \"WELCOME\" -> 400", pages);
		NoException(log);
		Assert.True(player.CrystalFree == 50 && player.Coupons.Count == 1, string.Join("\n", log));
	}

	[Fact]
	public void AHeroTakenCountsTowardItsAchievementWhoseRewardIsTakenAndAnUnfinishedOneIsNot()
	{
		Account player = null;
		GameServer server = Server(a => player = a);
		// The hero mail is the second newest; the hero recorded in the collection counts for the earth-book row (3).
		// The daily row (1) wants three battles.
		string[] log = BootTests.Play(server, "wait 60", "tap PostIcon/Button", "wait 30", "tap 04Button 1", "wait 60", "tap BT01_Confirm", "wait 10",
			"tap Close Button", "wait 300", "tap 04Achievement Button", "wait 30", "tap 03Button_Normal", "wait 10", "tap Achievement Scroll List/3/Button",
			"wait 120", "tap Popup/Button", "wait 30", "tap 01Button__Day", "wait 10", "tap Achievement Scroll List/1/Button");

		string text = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_ACHIEVE_REWARD_POPUP", StringComparison.Ordinal) && l.Contains("Earth collector")), text);
		Assert.Contains("tap refused Achievement Scroll List/1/Button: disabled", log);
		NoException(log);
		Assert.True(player.AchievementsRewarded.Count == 1 && player.AchievementsRewarded.Contains(3) && player.CrystalFree == 20 && player.AchievementPoint == 10, text);
	}
}
