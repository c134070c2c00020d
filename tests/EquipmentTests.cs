using System;
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

/// <summary>
/// Equipment, jewels and sockets, artifacts and the store house from the start: the hero screen's
/// equipment tab, the village's artifact and store-house buildings, against the server's account.
/// </summary>
[Collection("Boot")]
public class EquipmentTests
{
	private static readonly string[] EquipmentTab = { "tap 02Hero Button", "wait 60", "tap 01Left_SubTab/03", "wait 60" };

	// The store house shows once the first start is over, when the day's first notice, the daily
	// check board, closes.
	private static readonly string[] StoreHouse = { "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 60", "tap MainBackground/08StoreHouse", "wait 30", "touch", "wait 30" };

	/// <summary>A new player who checked in today (no daily board on top) unless the test's set-up says
	/// otherwise; the server's api lines are kept.</summary>
	private sealed class Run
	{
		public readonly GameServer Server = new GameServer(0, 0);
		public readonly List<string> Apis = new List<string>();
		public Account Player;
		public string[] Log;
		public string Text;

		public Run(Action<Account> setUp = null)
		{
			Server.Log = line => { lock (Apis) Apis.Add(line); };
			Server.Accounts.NewAccount += a =>
			{
				a.LastAttendanceDay = DateTime.UtcNow.Date;
				if (setUp != null) setUp(a);
				Player = a;
			};
		}

		public Run Play(params string[][] lines)
		{
			List<string> all = new List<string>();
			foreach (string[] part in lines) all.AddRange(part);
			Log = BootTests.Play(Server, all.ToArray());
			Text = string.Join("\n", Log) + "\n--- server\n" + string.Join("\n", Apis);
			return this;
		}

		public int Count(string api)
		{
			return Apis.FindAll(l => l == api + " -> 100").Count;
		}

		public bool Popup(string state, string text)
		{
			return Array.Exists(Log, l => l.StartsWith("popup " + state, StringComparison.Ordinal) && l.Contains(text));
		}
	}

	private static void FirstVisitToday(Account a)
	{
		a.LastAttendanceDay = DateTime.MinValue;
	}

	[Fact]
	public void TwoItemsAreWornAndOneIsTakenOff()
	{
		// The first sword goes on, then the ring (the list's second item once the sword is worn); the sword comes off for its unmount price.
		Run run = new Run().Play(EquipmentTab, new[] {
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 05Popup/Button01", "wait 120",
			"tap row0/SlotsRow/ItemSlot(Clone) 1", "wait 30", "tap 05Popup/Button01", "wait 120",
			"tap 01Equipment/1", "wait 30", "tap 04Popup/Button01", "wait 30", "tap Confirm_Button", "wait 60" });

		AccountUnit hero = run.Player.Units.Find(u => u.Worn[1] != 0);
		Assert.True(run.Count("TWReqEquipmentMount") == 2 && run.Count("TWReqEquipmentUNMount") == 1, run.Text);
		Assert.True(hero != null && hero.Worn[0] == 0 && run.Player.Items.Equipments.Exists(e => e.Id == hero.Worn[1] && e.RscId == EquipmentHandlers.Ring), run.Text);
		Assert.True(run.Player.Items.Equipments.Count == 4 && run.Player.Gold == 10000 - 50, run.Text);
	}

	[Fact]
	public void AnItemIsPoweredUpTwiceAndThenRefusedForWantOfGold()
	{
		// 500 and 1,000 gold; the third power-up costs 1,500 and only 100 are left.
		Run run = new Run(a => a.Gold = 1600).Play(EquipmentTab, new[] {
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 05Popup/Button02", "wait 30",
			"tap 03PowerUp_Button", "wait 120", "tap 03PowerUp_Button", "wait 120", "tap 03PowerUp_Button", "wait 30" });

		Assert.True(run.Count("TWReqEquipmentPowerup") == 2 && run.Popup("SUBSTATE_MESSAGE_2BUTTON_POPUP", "Common_GuideNeedGold"), run.Text);
		Assert.True(run.Player.Items.Equipments[0].PowerupLevel == 2 && run.Player.Gold == 100, run.Text);
	}

	[Fact]
	public void OneItemAndThenTwoAreSold()
	{
		// The amulet from its popup, then the two swords in sell mode.
		Run run = new Run().Play(EquipmentTab, new[] {
			"tap row0/SlotsRow/ItemSlot(Clone) 3", "wait 30", "tap 05Popup/Button03", "wait 30", "tap Confirm_Button", "wait 60",
			"tap 02Title/Button", "wait 30", "tap row0/SlotsRow/ItemSlot(Clone) 0", "tap row0/SlotsRow/ItemSlot(Clone) 1", "wait 10",
			"tap 07BT_Sell/Button_Sell", "wait 30", "tap Confirm_Button", "wait 60" });

		Assert.True(run.Count("TWReqGoodsSale") == 2, run.Text);
		Assert.True(run.Player.Items.Equipments.Count == 1 && run.Player.Items.Equipments[0].RscId == EquipmentHandlers.Ring && run.Player.Gold == 10000 + 300, run.Text);
	}

	[Fact]
	public void SlotsExpandAndASecondExpansionWithoutCrystalsIsRefused()
	{
		// 50 of the 100 crystals buy five slots; the next five cost 100.
		Run run = new Run().Play(EquipmentTab, new[] {
			"tap row12/ItemSlot(Clone)", "wait 30", "tap BT02_UP", "wait 60", "tap row13/ItemSlot(Clone)", "wait 30", "tap BT02_UP", "wait 30" });

		Assert.True(run.Count("TWReqEquipmentSlotExpand") == 1 && run.Popup("SUBSTATE_MESSAGE_2BUTTON_POPUP", "Common_GuideNeedGemStone"), run.Text);
		Assert.True(run.Player.EquipmentSlots == 55 && run.Player.CrystalFree == 50, run.Text);
	}

	[Fact]
	public void AJewelIsSocketedAndUnsocketed()
	{
		// The sword's circle socket, chosen from its own popup, takes a red jewel; the jewel comes out for its unmount price.
		Run run = new Run().Play(EquipmentTab, new[] {
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 05Popup/jewelry01/BT_Frame", "wait 30",
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 08BT_JewelSelect/Button_Select", "wait 60",
			"tap 05Popup/jewelry01/BT_Frame", "wait 30", "tap 04Popup/Button01", "wait 30", "tap Confirm_Button", "wait 60" });

		Assert.True(run.Count("TWReqJewelMount") == 1 && run.Count("TWReqJewelUNMount") == 1, run.Text);
		Assert.True(run.Player.Items.Equipments.TrueForAll(e => e.Sockets.TrueForAll(s => s.JewelId == 0)) && run.Player.Gold == 10000 - 20, run.Text);
	}

	[Fact]
	public void AJewelIsPoweredUpWithThreeMaterialsAndOneMaterialIsRefused()
	{
		Run run = new Run().Play(EquipmentTab, new[] {
			"tap row1/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 05Popup/Button02", "wait 30",
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "tap 03PowerUp_Button", "wait 30",
			"tap row0/SlotsRow/ItemSlot(Clone) 1", "tap row0/SlotsRow/ItemSlot(Clone) 2", "wait 10", "tap 03PowerUp_Button", "wait 120" });

		Assert.True(run.Count("TWReqJewelPowerup") == 1, run.Text);
		Assert.True(run.Player.Items.Jewels.Count == 2 && run.Player.Items.Jewels.Exists(j => j.PowerupLevel == 1) && run.Player.Gold == 10000 - 300, run.Text);
	}

	[Fact]
	public void AFailedJewelPowerUpLeavesTheShopButtonWorking()
	{
		// The server refuses the power-up; once its error and the jewel screen are closed, the top bar's crystal button opens the shop.
		Run run = new Run();
		run.Server.FailApis["TWReqJewelPowerup"] = 1001;
		run.Play(EquipmentTab, new[] {
			"tap row1/SlotsRow/ItemSlot(Clone) 0", "wait 30", "tap 05Popup/Button02", "wait 30",
			"tap row0/SlotsRow/ItemSlot(Clone) 0", "tap row0/SlotsRow/ItemSlot(Clone) 1", "tap row0/SlotsRow/ItemSlot(Clone) 2", "wait 10", "tap 03PowerUp_Button", "wait 60",
			"tap Confirm_Button", "wait 30", "key back", "wait 30", "tap GemstoneGroup/Button", "wait 30" });

		Assert.True(run.Popup("SUBSTATE_MESSAGE_POPUP", "Error") && run.Popup("SUBSTATE_SHOP_UI", "Common_Shop"), run.Text);
		Assert.True(run.Player.Items.Jewels.Count == 5 && run.Player.Gold == 10000, run.Text);
	}

	[Fact]
	public void TwoArtifactUpgradesGoThroughAndAThirdIsRefusedForWantOfHonor()
	{
		// 100 and 150 of 300 honor points; the third level costs 200. The artifacts open at level 4.
		Run run = new Run(a => { a.Exp = GameData.UserLevelExp[9]; a.HonorsPoint = 300; }).Play(new[] {
			"wait 120", "tap 10Artifact", "wait 30", "touch", "wait 30", "tap ARTIFACT_TYPE_ATK/FrameButton/FrameButton_normal", "wait 30",
			"tap Button_Upgrade", "wait 30", "tap BT01_Yes", "wait 60", "touch", "wait 30",
			"tap Button_Upgrade", "wait 30", "tap BT01_Yes", "wait 60", "touch", "wait 30", "tap Button_Upgrade", "wait 30" });

		Assert.True(run.Count("TWReqArtifactLevelup") == 2 && run.Popup("SUBSTATE_ARTIFACT_LEVELUP_POPUP", "LV.2"), run.Text);
		Assert.True(run.Popup("SUBSTATE_MESSAGE_POPUP", "Common_NeedHonorPoint") && run.Player.Items.Artifacts[1] == 2 && run.Player.HonorsPoint == 50, run.Text);
	}

	[Fact]
	public void AUnitAnEquipmentAndAJewelTicketAreChangedIntoTheirGoods()
	{
		Run run = new Run(FirstVisitToday).Play(StoreHouse, new[] { "show",
			"tap 02GoodsList/0", "wait 20", "tap 03Button_Buy", "wait 60", "tap 00Close_Button", "wait 30",
			"tap 02GoodsList/1", "wait 20", "tap 03Button_Buy", "wait 60", "tap 08Button_OK/ClassUp_Button", "wait 30",
			"tap 02GoodsList/2", "wait 20", "tap 03Button_Buy", "wait 60" });

		// Each ticket's row shows the one the player holds.
		for (int row = 0; row < 3; row++)
			Assert.True(Array.Exists(run.Log, l => l.EndsWith("/02GoodsList/" + row + ": 1", StringComparison.Ordinal)), run.Text);
		Assert.True(run.Count("TWReqTicketChange") == 3 && run.Popup("SUBSTATE_EQUIP_GACHA_DISPLAY_UI", "") && run.Popup("SUBSTATE_JEWEL_GACHA_DISPLAY_UI", ""), run.Text);
		Assert.True(run.Player.Items.Tickets.Count == 0 && run.Player.Units.Exists(u => u.RscId == GameData.FriendHero), run.Text);
		Assert.True(run.Player.Items.Equipments.Count == 5 && run.Player.Items.Jewels.Count == 6, run.Text);
	}

	[Fact]
	public void AHeroIsSummonedFromFragmentsAndASummonWithTooFewIsRefused()
	{
		// Fifteen fragments, ten a summon.
		Run run = new Run(FirstVisitToday).Play(StoreHouse, new[] {
			"tap Tap_02Fragment", "wait 20", "tap 02GoodsList/3", "wait 20", "tap Popup04_HeroInfo/03Button_Ok", "wait 60", "touch", "wait 30",
			"tap 02GoodsList/3", "wait 20", "tap Popup04_HeroInfo/03Button_Ok", "wait 30" });

		Assert.True(run.Count("TWReqMarketSummonMarketBuy") == 1 && run.Popup("SUBSTATE_FRAGMENT_SUMMON_DISPLAY_POPUP", "Priest"), run.Text);
		Assert.True(run.Popup("SUBSTATE_MESSAGE_POPUP", "StoreHouseUIItemList_FragmentLimit") && run.Player.Items.Fragments[EquipmentHandlers.FragmentHero] == 5, run.Text);
		Assert.True(run.Player.Units.Exists(u => u.RscId == EquipmentHandlers.FragmentHero), run.Text);
	}

	[Fact]
	public void AJewelAtItsMaximumLevelCanBeExtendedAndOneBelowItCannot()
	{
		// Each time with three other unmounted jewels of its shape and level.
		Dictionary<long, TWJewelInstance> held = new Dictionary<long, TWJewelInstance>(Game.jewelInstanceDic);
		try
		{
			bool[] can = new bool[2];
			for (int below = 0; below < 2; below++)
			{
				Game.jewelInstanceDic.Clear();
				for (long id = 1; id <= 4; id++)
				{
					TWJewelInstance jewel = UnityEngine.ScriptableObject.CreateInstance<TWJewelInstance>();
					jewel.id = id;
					jewel.shape = (GarsaTo.Jewel.JEWEL_SHAPE)1;
					jewel.powerupLevel = GeneralData.jewel_powerup_lv_max - below;
					Game.jewelInstanceDic[id] = jewel;
				}
				can[below] = Game.jewelInstanceDic[1].CanGenerateExtendLv1();
			}
			Assert.True(can[0]);
			Assert.False(can[1]);
		}
		finally
		{
			Game.jewelInstanceDic.Clear();
			foreach (KeyValuePair<long, TWJewelInstance> pair in held) Game.jewelInstanceDic.Add(pair.Key, pair.Value);
		}
	}
}
