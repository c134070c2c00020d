// Stands in for the game's server: the shop and the village's bonuses, answered from the account. Goods are bought
// for crystals or friend points; the packages on sale list what is left to buy and sell for their crystal price;
// the daily check-in, the three-day beginner bonus, the beginner packs (one reward a pack once the player's level
// reaches it) and the boosters. A purchase paid in the store is refused: no
// receipt is checked here, so it counts as unpaid (an inapp_info of "{}" is no store purchase).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	/// <summary>What the shop, the packages and the boosters keep on an account.</summary>
	public class AccountShop
	{
		/// <summary>Sub package (its currency id) → times bought.</summary>
		public readonly Dictionary<int, int> PackagesBought = new Dictionary<int, int>();
		/// <summary>Booster goods type (GOLD_RAISE_15_, EXPERIENCE_RAISE_15_) → its size (in tenths, 15 = x1.5, as
		/// UserStat keeps it) and finish time.</summary>
		public readonly Dictionary<TWGoodsType.Type, KeyValuePair<int, DateTime>> Boosters = new Dictionary<TWGoodsType.Type, KeyValuePair<int, DateTime>>();
		/// <summary>The beginner packs claimed (their ids in the beginner pack table).</summary>
		public readonly HashSet<int> BeginnerPacksTaken = new HashSet<int>();
		/// <summary>The player said it wrote the store review.</summary>
		public bool AppStoreReview;
	}

	public static class ShopHandlers
	{
		/// <summary>Goods rows beside the first shop's gold (Shop.shopId = ShopItem.id): action points and a chest of
		/// gold for crystals, and crystals paid in the store.</summary>
		public const int ActionPoints = 2;
		public const int GoldChest = 3;
		public const int StoreCrystals = 4;
		/// <summary>The limited package on sale: its one sub package (currency id) and the row of its goods (Shop.i_id).</summary>
		public const int LimitedPackage = 101;
		public const int LimitedPackageSub = 1011;
		public const int LimitedPackageDays = 7;

		const int AttendanceDays = 24;
		const int AttendanceSpecials = 4;
		const int BeginnerBonusDays = 3;

		/// <summary>The beginner packs (id → level, kind, goods type the claim's popup names) and their rewards.</summary>
		static readonly int[][] BeginnerPacks =
		{
			new[] { 1, 1, (int)TWGoodsType.Type.JEWEL, (int)TWGoodsType.Type.TABLE_STARTAK_GET_GOLD },
			new[] { 2, 5, (int)TWGoodsType.Type.SILVER, (int)TWGoodsType.Type.BEGINNER_METAL },
			new[] { 3, 10, (int)TWGoodsType.Type.GOLD, (int)TWGoodsType.Type.TABLE_STARTAK_GET_MINERAL },
			new[] { 4, 15, (int)TWGoodsType.Type.DIA, (int)TWGoodsType.Type.TABLE_STARTAK_GET_CRISTAL },
		};
		static readonly TWGoodsType.Type[] BeginnerPackGoods = { TWGoodsType.Type.GOLD, TWGoodsType.Type.GOLD, TWGoodsType.Type.GOLD, TWGoodsType.Type.CRYSTAL };
		static readonly int[] BeginnerPackAmounts = { 3000, 6000, 9000, 50 };

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqShopGoodsBuy"] = GoodsBuy;
			s.Handlers["TWReqCombineShopPackage"] = r => CombineShopPackage(r.Data, r.Account);
			s.Handlers["TWReqShopPackageLimitedState"] = r => LimitedState(r.Data, r.Account);
			s.Handlers["TWReqShopPackageLimitedBuy"] = LimitedBuy;
			s.Handlers["TWReqEventDailyCheck"] = EventDailyCheck;
			s.Handlers["TWReqSupportBeginnerBonusState"] = r => SupportBeginnerBonus(r.Account);
			s.Handlers["TWReqSupportBeginnerBonusAction"] = SupportBeginnerBonusAction;
			s.Handlers["TWReqBoosterState"] = r => BoosterState(r.Account);
			s.Handlers["TWReqSupportBeginnerPackState"] = r => BeginnerPackState(r.Account);
			s.Handlers["TWReqSupportBeginnerPackAction"] = BeginnerPackAction;
			s.Handlers["TWReqWriteAppstoreReview"] = r => { r.Account.Shop.AppStoreReview = true; return new JsonObject(); };
		}

		/// <summary>The goods rows and the limited package: its table row, its item, its shop row (priced by the
		/// ShopItem of its currency id) and its goods (the ShopItems of its i_id, framed by i_item).</summary>
		public static void AddData(GameData data, WtRSC rsc)
		{
			ShopProtocol shops = (ShopProtocol)rsc.Protocols.Find(p => p is ShopProtocol);
			AddGoods(data, shops, ActionPoints, Shop.CurrencyType.DIA, TWGoodsType.Type.ACTION_POINT, 10, 5);
			AddGoods(data, shops, GoldChest, Shop.CurrencyType.DIA, TWGoodsType.Type.GOLD, 100000, 500);
			AddGoods(data, shops, StoreCrystals, Shop.CurrencyType.INAPP_KEY, TWGoodsType.Type.CRYSTAL, 100, 0);

			Package package = new Package();
			package.resource_id = LimitedPackage;
			package.i_type = Package.PackageType.limited;
			package.type = Package.PackageType.PACKAGE_TYPE_LIMITED;
			ShopPackageProtocol packages = new ShopPackageProtocol();
			packages._PackageList = new List<Package> { package };
			rsc.Protocols.Add(packages);
			PackageItem item = new PackageItem();
			item.kind = LimitedPackage;
			item.__n084fed08b978af4d7d196a74 = LimitedPackageSub;
			ShopPackageDetailProtocol items = new ShopPackageDetailProtocol();
			items._PackageItemList = new List<PackageItem> { item };
			rsc.Protocols.Add(items);

			AddGoods(data, shops, LimitedPackageSub, Shop.CurrencyType.DIA, TWGoodsType.Type.Package, 1, 30);
			Shop row = shops.Shops[shops.Shops.Count - 1];
			row.packageKind = LimitedPackage;
			row.i_id = LimitedPackage;
			AddPackageGoods(data, 0, TWGoodsType.Type.GOLD, 5000);
			AddPackageGoods(data, 1, TWGoodsType.Type.ACTION_POINT, 20);

			BeginnerPackProtocol beginner = new BeginnerPackProtocol();
			beginner._beginnerPackDict = new Dictionary<int, BeginnerPack>();
			foreach (int[] p in BeginnerPacks)
				beginner._beginnerPackDict[p[0]] = new BeginnerPack { level = p[1], type = p[2], goodsType = p[3] };
			rsc.Protocols.Add(beginner);
		}

		static void AddGoods(GameData data, ShopProtocol shops, int id, Shop.CurrencyType currency, TWGoodsType.Type goods, int count, int price)
		{
			AddShop(data, shops, id, currency, goods, count, price).i_id = id;
		}

		/// <summary>A shop row (Shop.shopId = ShopItem.id) selling count of the goods for price in the currency.</summary>
		internal static Shop AddShop(GameData data, ShopProtocol shops, int id, Shop.CurrencyType currency, TWGoodsType.Type goods, int count, int price)
		{
			Shop shop = new Shop();
			shop.shopId = id;
			shop.currencyType = currency;
			shop.goodsType_Type = (int)goods;
			shops.Shops.Add(shop);
			ShopItem item = new ShopItem();
			item.id = id;
			item.type = (int)goods;
			item.count = count;
			item.Amount = price;
			item.GoodsID = id;
			data.ShopItems.Add(item);
			return shop;
		}

		static void AddPackageGoods(GameData data, int frame, TWGoodsType.Type goods, int count)
		{
			ShopItem item = new ShopItem();
			item.id = LimitedPackage;
			item.type = (int)goods;
			item.count = count;
			item.i_item = frame;
			item.i_goodsType = (int)goods;
			item.l_countMax = count;
			data.ShopItems.Add(item);
		}

		static Shop FindShop(GameData data, int id)
		{
			ShopProtocol shops = (ShopProtocol)data.Rsc.Protocols.Find(p => p is ShopProtocol);
			Shop shop = shops.Shops.Find(s => s.shopId == id);
			if (shop == null)
				throw new ApiError(ApiError.InvalidArgument);
			return shop;
		}

		/// <summary>A request carrying the store's proof of payment; "{}" (or nothing) is a purchase in the game's currencies.</summary>
		static bool IsStorePurchase(ApiRequest r)
		{
			JsonObject info = r.ReqData["inapp_info"] as JsonObject;
			string text = info == null ? r.Str("inapp_info") : null;
			return info != null ? info.Count > 0 : !string.IsNullOrEmpty(text) && text != "{}";
		}

		/// <summary>Takes the price in the shop row's currency; a row sold in the store is never paid here.</summary>
		static void Pay(Account a, Shop.CurrencyType currency, int price)
		{
			switch (currency)
			{
			case Shop.CurrencyType.DIA:
				if (a.CrystalFree + a.CrystalCash < price)
					throw new ApiError(ApiError.NotEnoughGoods);
				int fromFree = Math.Min(a.CrystalFree, price);
				a.CrystalFree -= fromFree;
				a.CrystalCash -= price - fromFree;
				break;
			case Shop.CurrencyType.FAVOR:
				if (a.FriendPoint < price)
					throw new ApiError(ApiError.NotEnoughGoods);
				a.FriendPoint -= price;
				break;
			default:
				throw new ApiError(ApiError.NotEnoughGoods);
			}
		}

		/// <summary>Adds the goods to the account and to goods_take_info, in the lists CommonPacket.ParseRewardList reads.</summary>
		static void Grant(Account a, TWGoodsType.Type type, int count, JsonObject take)
		{
			string list;
			switch (type)
			{
			case TWGoodsType.Type.GOLD: a.Gold += count; list = "gold_list"; break;
			case TWGoodsType.Type.CRYSTAL: a.CrystalFree += count; list = "crystal_list"; break;
			case TWGoodsType.Type.ACTION_POINT: a.ActionPoint += count; list = "action_point_list"; break;
			case TWGoodsType.Type.BATTLE_POINT: a.BattlePoint += count; list = "battle_point_list"; break;
			default: throw new ApiError(ApiError.InvalidArgument);
			}
			if (take[list] == null)
				take[list] = new JsonArray();
			((JsonArray)take[list]).Add(count);
		}

		/// <summary>Buys the goods row named by currency_id for its price in its shop's currency (the summon rows
		/// are HeroHandlers').</summary>
		static JsonObject GoodsBuy(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("currency_id", -1);
			ShopItem item = r.Data.ShopItems.Find(x => x.id == id);
			if (item == null)
				throw new ApiError(ApiError.InvalidArgument);
			Shop shop = FindShop(r.Data, id);
			if (IsStorePurchase(r) || shop.currencyType == Shop.CurrencyType.INAPP_KEY)
				throw new ApiError(ApiError.NotEnoughGoods);
			JsonObject take = new JsonObject();
			Pay(a, shop.currencyType, item.Amount);
			Grant(a, (TWGoodsType.Type)item.type, item.count, take);
			JsonObject o = new JsonObject();
			o["goods_take_info"] = take;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The packages on sale: the limited one, from the account's creation for a week; the other kinds list nothing.</summary>
		static JsonObject CombineShopPackage(GameData data, Account a)
		{
			JsonObject o = new JsonObject();
			foreach (string kind in new[] { "thrifty", "cooltime_free", "cooltime_paid", "diamond", "starter", "expert", "retention" })
				o["req_shop_package_" + kind + "_state"] = Json.EmptyList("shop_package_" + kind + "_info_state");
			o["req_shop_package_limited_state"] = LimitedState(data, a);
			return o;
		}

		/// <summary>The limited package as CommonPacket.SetPackageInfo reads it: its sale window and, for each sub
		/// package, how many can still be bought.</summary>
		static JsonObject LimitedState(GameData data, Account a)
		{
			JsonObject sub = new JsonObject();
			sub["currency_id"] = LimitedPackageSub;
			sub["count"] = 1 - Bought(a, LimitedPackageSub);
			sub["package_index"] = 0;
			JsonObject package = new JsonObject();
			package["package_id"] = LimitedPackage;
			package["time_open"] = GameServer.DateText(a.Created);
			package["time_close"] = GameServer.DateText(a.Created.AddDays(LimitedPackageDays));
			package["bought_item_list"] = new JsonArray(sub);
			JsonObject o = new JsonObject();
			o["shop_package_limited_info_state"] = new JsonArray(package);
			return o;
		}

		static int Bought(Account a, int sub)
		{
			int n;
			return a.Shop.PackagesBought.TryGetValue(sub, out n) ? n : 0;
		}

		/// <summary>Buys a sub package of the limited package for its crystal price, once, while the package is on
		/// sale; its goods are the ShopItems of its shop row's i_id.</summary>
		static JsonObject LimitedBuy(ApiRequest r)
		{
			Account a = r.Account;
			int packageId = r.Int("package_id", -1);
			int id = r.Int("currency_id", -1);
			if (packageId != LimitedPackage || id != LimitedPackageSub || r.Int("index", -1) != 0 || Bought(a, id) >= 1
				|| DateTime.UtcNow >= a.Created.AddDays(LimitedPackageDays))
				throw new ApiError(ApiError.InvalidArgument);
			if (IsStorePurchase(r))
				throw new ApiError(ApiError.NotEnoughGoods);
			Shop shop = FindShop(r.Data, id);
			Pay(a, shop.currencyType, r.Data.ShopItems.Find(x => x.id == id).Amount);
			JsonObject take = new JsonObject();
			foreach (ShopItem goods in r.Data.ShopItems.FindAll(x => x.id == shop.i_id))
				Grant(a, (TWGoodsType.Type)goods.type, goods.count, take);
			a.Shop.PackagesBought[id] = Bought(a, id) + 1;
			JsonObject o = new JsonObject();
			o["package_id"] = packageId;
			o["goods_take_info"] = take;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The first check on a new UTC day counts one more attendance and pays that day's reward (every
		/// sixth day also a special one); the reply carries the goods the account then holds.</summary>
		static JsonObject EventDailyCheck(ApiRequest r)
		{
			Account a = r.Account;
			DateTime today = DateTime.UtcNow.Date;
			if (a.LastAttendanceDay < today)
			{
				a.LastAttendanceDay = today;
				a.AttendanceCount = a.AttendanceCount % AttendanceDays + 1;
				a.Gold += AttendanceGold(a.AttendanceCount);
				if (a.AttendanceCount % 6 == 0)
					a.CrystalFree += AttendanceCrystal(a.AttendanceCount / 6);
			}

			JsonObject bonus = new JsonObject();
			for (int day = 1; day <= AttendanceDays; day++)
				bonus[day.ToString()] = Reward(TWGoodsType.Type.GOLD, AttendanceGold(day));
			for (int i = 1; i <= AttendanceSpecials; i++)
				bonus[(AttendanceDays + i).ToString()] = Reward(TWGoodsType.Type.CRYSTAL, AttendanceCrystal(i));
			JsonObject o = new JsonObject();
			o["attendance_count"] = a.AttendanceCount;
			o["attendance_bonus"] = bonus;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static int AttendanceGold(int day) { return 500 * day; }
		static int AttendanceCrystal(int special) { return 10 * special; }

		static JsonObject Reward(TWGoodsType.Type type, int amount)
		{
			JsonObject o = new JsonObject();
			o["reward_type"] = (int)type;
			o["reward_amount"] = amount;
			o["ticket_rsc_id"] = 0;
			return o;
		}

		/// <summary>One gold bonus a day for the first three days after the account was made, days 1-3 (bonus_index):
		/// state 0 = not yet, 1 = can be taken, 2 = taken; finish_time ends the three days.</summary>
		static JsonObject SupportBeginnerBonus(Account a)
		{
			int today = DaysIn(a) + 1;
			JsonArray list = new JsonArray();
			for (int day = 1; day <= BeginnerBonusDays; day++)
			{
				JsonObject b = Reward(TWGoodsType.Type.GOLD, BeginnerGold(day));
				b["bonus_index"] = day;
				b["state"] = (a.BeginnerBonusTaken & (1 << day)) != 0 ? 2 : (day <= today ? 1 : 0);
				list.Add(b);
			}
			JsonObject o = new JsonObject();
			o["support_beginner_bonus"] = list;
			o["finish_time"] = GameServer.DateText(a.Created.Date.AddDays(BeginnerBonusDays));
			return o;
		}

		static int DaysIn(Account a) { return (int)(DateTime.UtcNow.Date - a.Created.Date).TotalDays; }
		static int BeginnerGold(int day) { return 1000 * day; }

		/// <summary>Takes the bonus of a day that has come and is not taken yet, within the three days: its gold is
		/// sent to the inbox (the client asks for the message list again).</summary>
		static JsonObject SupportBeginnerBonusAction(ApiRequest r)
		{
			Account a = r.Account;
			int day = r.Int("bonus_index", -1);
			if (day < 1 || day > BeginnerBonusDays || day > DaysIn(a) + 1 || DaysIn(a) >= BeginnerBonusDays || (a.BeginnerBonusTaken & (1 << day)) != 0)
				throw new ApiError(ApiError.InvalidArgument);
			a.BeginnerBonusTaken |= 1 << day;
			a.AddMail(TWGoodsType.Type.GOLD, BeginnerGold(day), 0);
			return SupportBeginnerBonus(a);
		}

		/// <summary>Each beginner pack as TWReqSupportBeginnerPackState reads it: state 0 = the player's level is
		/// below the pack's, 1 = can be claimed, 2 = claimed.</summary>
		public static JsonObject BeginnerPackState(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (int[] p in BeginnerPacks)
			{
				JsonObject pack = new JsonObject();
				pack["pack_rsc_id"] = p[0];
				pack["state"] = a.Shop.BeginnerPacksTaken.Contains(p[0]) ? 2 : (a.Level >= p[1] ? 1 : 0);
				list.Add(pack);
			}
			JsonObject o = new JsonObject();
			o["beginner_pack_progress"] = list;
			return o;
		}

		/// <summary>Claims a beginner pack the player's level has reached, once: its reward goes to the account.</summary>
		static JsonObject BeginnerPackAction(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("pack_rsc_id", -1);
			int i = Array.FindIndex(BeginnerPacks, p => p[0] == id);
			if (i < 0 || a.Level < BeginnerPacks[i][1] || a.Shop.BeginnerPacksTaken.Contains(id))
				throw new ApiError(ApiError.InvalidArgument);
			a.Shop.BeginnerPacksTaken.Add(id);
			JsonObject take = new JsonObject();
			Grant(a, BeginnerPackGoods[i], BeginnerPackAmounts[i], take);
			JsonObject o = BeginnerPackState(a);
			o["goods_take_info"] = take;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Starts the gold and exp boosters (x1.5) on the account for the hours given (TW_ACCOUNT_BOOSTER).</summary>
		public static void StartBoosters(Account a, int hours)
		{
			foreach (TWGoodsType.Type type in new[] { TWGoodsType.Type.GOLD_RAISE_15_, TWGoodsType.Type.EXPERIENCE_RAISE_15_ })
				a.Shop.Boosters[type] = new KeyValuePair<int, DateTime>(15, DateTime.UtcNow.AddHours(hours));
		}

		/// <summary>The account's boosters as TWReqBoosterState reads them.</summary>
		public static JsonObject BoosterState(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<TWGoodsType.Type, KeyValuePair<int, DateTime>> b in a.Shop.Boosters)
			{
				JsonObject o = new JsonObject();
				o["booster_type"] = (int)b.Key;
				o["booster_size"] = b.Value.Key;
				o["booster_finish_time"] = GameServer.DateText(b.Value.Value);
				o["booster_remain_time"] = Math.Max(0, (int)(b.Value.Value - DateTime.UtcNow).TotalSeconds);
				list.Add(o);
			}
			JsonObject state = new JsonObject();
			state["user_id"] = a.UserId;
			state["booster_state"] = list;
			return state;
		}
	}
}
