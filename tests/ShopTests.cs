using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The shop and the village's bonuses, played from the village through the input lines: goods bought
/// for crystals and one refused, an in-app purchase that the billing stand-in leaves unpaid, the limited
/// package bought for its crystal price, the daily check board, the three-day bonus, a booster's icon and
/// the starter reward claimed.
/// </summary>
[Collection("Boot")]
public class ShopTests
{
	/// <summary>Closes the daily check board, the village's first notice.</summary>
	private static readonly string[] CloseBoard = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 10" };

	[Fact]
	public void ShopBuysTwoGoodsAndRefusesOneForWantOfCrystals()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard,
			new[] { "tap GoldGroup/Button", "wait 10", "tap 02TopMenu/3", "wait 5" },
			Buy("ShopItemList/1/FrameButton"), new[] { "tap Popup_Buy/Popup/Button", "wait 5" },
			Buy("ShopItemList/3/FrameButton"), new[] { "tap Confirm_Button", "wait 5", "tap 02TopMenu/4", "wait 5" },
			Buy("ShopItemList/2/FrameButton")));

		string all = string.Join("\n", log);
		List<int> bought = FindAll(log, "popup SUBSTATE_SHOP_BUY_POPUP");
		int refused = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal));
		Assert.True(bought.Count == 2 && bought[0] < refused && refused < bought[1] && NoException(log), all);
		lock (server.Accounts)
		{
			// 1,000 gold for 10 crystals and 10 action points for 5; the 100,000 gold for 500 crystals was refused.
			Assert.Equal(100 - 10 - 5, player[0].CrystalFree + player[0].CrystalCash);
			Assert.Equal(10000 + 500 + 1000, player[0].Gold);
			Assert.Equal(Account.MaxActionPoint + 10, player[0].ActionPoint);
		}
	}

	[Fact]
	public void InAppPurchaseEndsUnpaidWithNothingGranted()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard,
			new[] { "tap GemstoneGroup/Button", "wait 10" }, Buy("ShopItemList/4/FrameButton")));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_POPUP", StringComparison.Ordinal) && l.Contains("ShopPopupState_FailBuyCrystal")) && NoException(log), all);
		Assert.DoesNotContain(log, l => l.StartsWith("popup SUBSTATE_SHOP_BUY_POPUP", StringComparison.Ordinal));
		lock (server.Accounts)
		{
			Assert.Equal(100, player[0].CrystalFree + player[0].CrystalCash);
		}
	}

	[Fact]
	public void PackageShowsAndIsBoughtForItsCrystalPrice()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard,
			new[] { "tap PackageIcon101/Button", "wait 10", "tap PackageGoodsItemContainer_0/04Button/FrameButton_normal", "wait 30" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_PACKAGE_GENERAL", StringComparison.Ordinal)) && NoException(log), all);
		lock (server.Accounts)
		{
			Assert.Equal(100 - 30, player[0].CrystalFree + player[0].CrystalCash);
			Assert.Equal(10000 + 500 + 5000, player[0].Gold);
		}
	}

	[Fact]
	public void DailyCheckBoardShowsAndItsRewardArrives()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, CloseBoard);

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_DAILY_BONUS_UI", StringComparison.Ordinal)) && Array.IndexOf(log, "popup closed SUBSTATE_DAILY_BONUS_UI") > 0 && NoException(log), all);
		lock (server.Accounts)
		{
			Assert.Equal(1, player[0].AttendanceCount);
			Assert.Equal(10000 + 500, player[0].Gold);
		}
	}

	[Fact]
	public void ThreeDaysBonusGivesTheFirstDaysReward()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard,
			new[] { "tap 3DaysRewardIcon/Button", "wait 10", "tap 02Middle/ScrollList/ThreeDaysBonusListItemContainer(Clone)/Button/FrameButton_normal 0", "wait 30", "show", "tap Popup_3DaysBonus/Popup/Close_Button", "wait 10", "show" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.Contains("ThreeDaysBonusListItemContainer(Clone)/Button/FrameButton_normal: ThreeDaysBonusListItemContainer_Received")) && NoException(log), all);
		// The day's gold is sent to the inbox, after the new player's four mails.
		Assert.True(Array.Exists(log, l => l.EndsWith("PostIcon/Button: Common_Mail | 5", StringComparison.Ordinal)), all);
		lock (server.Accounts)
		{
			Assert.Equal(5, player[0].Mails.Count);
			Assert.Equal(1000, player[0].Mails[4].Qty);
		}
	}

	[Fact]
	public void RunningBoosterShowsItsIcon()
	{
		GameServer server = new GameServer(0, 0);
		// TW_ACCOUNT_BOOSTER=2: the gold and exp boosters run for two hours.
		server.Accounts.NewAccount += a => ShopHandlers.StartBoosters(a, 2);
		string[] log = BootTests.Play(server, Lines(CloseBoard, new[] { "show" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/GoldBoosterIcon/Button: X1.5")) && NoException(log), all);
		Assert.Contains(log, l => l.Contains("LeftSideIconGroup/ScrollList/Mover/ExpBoosterIcon/Button: X1.5"));
	}

	[Fact]
	public void StarterRewardIsClaimedAndTheStoreReviewWritten()
	{
		GameServer server = new GameServer(0, 0);
		Account[] player = Made(server);
		string[] log = BootTests.Play(server, Lines(CloseBoard,
			new[] { "tap StarterRewardIcon/Button", "wait 10", "tap StarterRewardListItemContainer(Clone)/Button/FrameButton_normal 0", "wait 20", "tap Button_OK", "wait 60", "tap Confirm_Button", "wait 20" }));

		string all = string.Join("\n", log);
		Assert.True(Array.Exists(log, l => l.StartsWith("popup SUBSTATE_STARTER_PACKAGE_GET_POPUP", StringComparison.Ordinal) && l.Contains("Common_StarterRewardBegnner1"))
			&& Array.Exists(log, l => l.StartsWith("popup SUBSTATE_MESSAGE_2BUTTON_POPUP", StringComparison.Ordinal) && l.Contains("Common_AppstoreReview")) && NoException(log), all);
		lock (server.Accounts)
		{
			// The level 1 pack's 3,000 gold; the level 5 pack is still locked.
			Assert.Equal(10000 + 500 + 3000, player[0].Gold);
			Assert.Equal(new[] { 1 }, player[0].Shop.BeginnerPacksTaken);
			Assert.True(player[0].Shop.AppStoreReview);
		}
	}

	[Fact]
	public void FragmentsTakenAreAddedToThoseOfTheirKindHeld()
	{
		if (UserStat.MyStat == null) new UnityEngine.GameObject("UserStat").AddComponent<UserStat>();
		UserStat.MyStat.SetFragment(GarsaTo.TWGoodsType.Type.Fragment, 10001, 15);
		List<TWGoodsTypeInstance> taken = new List<TWGoodsTypeInstance>();

		// Goods taken (a purchase's, a mail's) bring five fragments of the kind held.
		CommonPacket.ParseRewardList(taken, new JSONObject("{\"fragment_list\":[{\"fragment_type\":" + (int)GarsaTo.TWGoodsType.Type.Fragment + ",\"fragment_rsc_id\":10001,\"fragment_count\":5}]}"));

		Assert.Equal(20, UserStat.MyStat.GetFragment(GarsaTo.TWGoodsType.Type.Fragment, 10001));
		Assert.Equal((10001, 5), (taken[0].id, taken[0].reward_amount));
	}

	/// <summary>Taps a row of the shop list and says yes to its buy popup.</summary>
	private static string[] Buy(string row)
	{
		return new[] { "tap " + row, "wait 5", "tap BT01_Yes", "wait 20" };
	}

	private static string[] Lines(params string[][] parts)
	{
		List<string> lines = new List<string>();
		foreach (string[] part in parts)
			lines.AddRange(part);
		return lines.ToArray();
	}

	/// <summary>The new player's account; the slot holds it once it is made.</summary>
	private static Account[] Made(GameServer server)
	{
		Account[] made = new Account[1];
		server.Accounts.NewAccount += a => made[0] = a;
		return made;
	}

	private static List<int> FindAll(string[] log, string prefix)
	{
		List<int> found = new List<int>();
		for (int i = 0; i < log.Length; i++)
			if (log[i].StartsWith(prefix, StringComparison.Ordinal)) found.Add(i);
		return found;
	}

	/// <summary>No exception in the village (the boot's own are other screens').</summary>
	private static bool NoException(string[] log)
	{
		int village = Array.IndexOf(log, "state GAMESTATE_PLAY");
		return village >= 0 && Array.FindIndex(log, village, l => l.StartsWith("exception ", StringComparison.Ordinal)) < 0;
	}
}
