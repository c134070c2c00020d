// Stands in for the game's server: the black market (heroes for gold; the list changes on its timer or on a
// refresh paid in crystals) and the point market (heroes for honor points, one list a day, a week and a month).
// Each account's offers and what it bought of them are kept here, by user id.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class MarketHandlers
	{
		public const int BlackMarketGoods = 3;
		/// <summary>Hours until the black market lists new goods on its own.</summary>
		public const int BlackMarketHours = 3;
		/// <summary>Crystals a paid refresh costs, times one more than the refreshes paid today (the client's
		/// BalckMarketInfoList.reset_cost_amount).</summary>
		public const int RefreshCostBase = 10;
		/// <summary>refresh_type of TWReqMarketBlackMarketList: 0 = the list (new once its time has come), 1 = paid refresh.</summary>
		public const int RefreshPaid = 1;
		/// <summary>Offers of the day, the week and the month (the client's PointMarketUIItemList.Category 1-3).</summary>
		static readonly int[] PointMarketGoods = { 3, 2, 1 };
		static readonly string[] PointMarketPeriods = { "daily", "weekly", "monthly" };

		class BlackMarket
		{
			public int Generation;
			public DateTime RefreshTime;
			public DateTime RefreshDay;
			public int RefreshCount;
			public bool[] Bought = new bool[BlackMarketGoods];
		}

		class PointMarket
		{
			/// <summary>Per category: the end of the period the bought flags belong to.</summary>
			public DateTime[] Period = new DateTime[PointMarketGoods.Length];
			public bool[][] Bought = new bool[PointMarketGoods.Length][];
		}

		public static void Register(GameServer s)
		{
			Dictionary<long, BlackMarket> black = new Dictionary<long, BlackMarket>();
			Dictionary<long, PointMarket> point = new Dictionary<long, PointMarket>();
			s.Handlers["TWReqMarketBlackMarketList"] = r => BlackMarketList(r, Find(black, r.Account));
			s.Handlers["TWReqMarketBlackMarketBuy"] = r => BlackMarketBuy(r, Find(black, r.Account));
			s.Handlers["TWReqMarketPointMarketList"] = r => PointMarketList(r, Find(point, r.Account));
			s.Handlers["TWReqMarketPointMarketBuy"] = r => PointMarketBuy(r, Find(point, r.Account));
		}

		static T Find<T>(Dictionary<long, T> markets, Account a) where T : new()
		{
			T market;
			if (!markets.TryGetValue(a.UserId, out market))
				markets[a.UserId] = market = new T();
			return market;
		}

		static List<Unit> Heroes(GameData data)
		{
			List<Unit> heroes = new List<Unit>();
			foreach (Unit u in data.Units.Values)
			{
				if (u.purpose_type == Unit.PurposeType.HERO)
					heroes.Add(u);
			}
			heroes.Sort((x, y) => x.rsc_id.CompareTo(y.rsc_id));
			return heroes;
		}

		/// <summary>A hero as the account would get it, with no instance id yet.</summary>
		static JsonObject Offer(int rscId)
		{
			AccountUnit u = new AccountUnit();
			u.RscId = rscId;
			return u.ToJson();
		}

		static Unit BlackMarketHero(GameData data, BlackMarket m, int slot)
		{
			List<Unit> heroes = Heroes(data);
			return heroes[(m.Generation + slot) % heroes.Count];
		}

		static int BlackMarketPrice(Unit hero, int slot) { return 1000 * (hero.rarity + slot); }
		static int BlackMarketGoodsId(BlackMarket m, int slot) { return m.Generation * 10 + slot + 1; }

		static void NewBlackMarketList(BlackMarket m, DateTime now)
		{
			m.Generation++;
			m.Bought = new bool[BlackMarketGoods];
			m.RefreshTime = now.AddHours(BlackMarketHours);
		}

		static JsonObject BlackMarketList(ApiRequest r, BlackMarket m)
		{
			Account a = r.Account;
			DateTime now = DateTime.UtcNow;
			if (m.RefreshDay != now.Date)
			{
				m.RefreshDay = now.Date;
				m.RefreshCount = 0;
			}
			int type = r.Int("refresh_type", 0);
			if (type == RefreshPaid)
			{
				int cost = RefreshCostBase * (m.RefreshCount + 1);
				if (a.CrystalFree + a.CrystalCash < cost)
					throw new ApiError(ApiError.NotEnoughGoods);
				int fromFree = Math.Min(a.CrystalFree, cost);
				a.CrystalFree -= fromFree;
				a.CrystalCash -= cost - fromFree;
				m.RefreshCount++;
				NewBlackMarketList(m, now);
			}
			else if (type != 0)
				throw new ApiError(ApiError.InvalidArgument);
			else if (now >= m.RefreshTime)
				NewBlackMarketList(m, now);

			JsonArray goods = new JsonArray();
			for (int slot = 0; slot < BlackMarketGoods; slot++)
			{
				Unit hero = BlackMarketHero(r.Data, m, slot);
				JsonObject g = new JsonObject();
				g["goods_id"] = BlackMarketGoodsId(m, slot);
				g["goods_price"] = BlackMarketPrice(hero, slot);
				g["goods_type"] = (int)TWGoodsType.Type.UNIT;
				g["goods_bought"] = m.Bought[slot] ? 1 : 0;
				g["goods_detail"] = Offer(hero.rsc_id);
				goods.Add(g);
			}
			JsonObject o = new JsonObject();
			o["market_level"] = 1;
			o["refresh_count"] = m.RefreshCount;
			o["refresh_time"] = GameServer.DateText(m.RefreshTime);
			o["goods_count"] = BlackMarketGoods;
			o["goods_list"] = goods;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Buys the offer at select_index, which must still be goods_id and not bought, for its gold.</summary>
		static JsonObject BlackMarketBuy(ApiRequest r, BlackMarket m)
		{
			Account a = r.Account;
			int slot = r.Int("select_index", -1);
			if (m.Generation == 0 || slot < 0 || slot >= BlackMarketGoods || m.Bought[slot] || r.Int("goods_id", 0) != BlackMarketGoodsId(m, slot))
				throw new ApiError(ApiError.InvalidArgument);
			Unit hero = BlackMarketHero(r.Data, m, slot);
			int price = BlackMarketPrice(hero, slot);
			if (a.Gold < price)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.Gold -= price;
			m.Bought[slot] = true;
			JsonObject o = new JsonObject();
			o["result"] = 0;
			o["goods_type"] = (int)TWGoodsType.Type.UNIT;
			o["goods_detail"] = a.AddUnit(hero.rsc_id).ToJson();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The end of the current day, week (Monday) or month, in UTC.</summary>
		static DateTime PeriodEnd(int category, DateTime now)
		{
			DateTime day = now.Date;
			if (category == 0)
				return day.AddDays(1);
			if (category == 1)
				return day.AddDays(7 - ((int)day.DayOfWeek + 6) % 7);
			return new DateTime(day.Year, day.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1);
		}

		/// <summary>The offers of one period change with it: each starts at another hero.</summary>
		static Unit PointMarketHero(GameData data, int category, DateTime end, int slot)
		{
			List<Unit> heroes = Heroes(data);
			int turn = (int)(end.Ticks / TimeSpan.TicksPerDay) + category;
			return heroes[(turn + slot) % heroes.Count];
		}

		static int PointMarketPrice(int category, int slot) { return 300 * (category + 1) + 100 * slot; }

		/// <summary>The bought flags of the current period; a new period starts with none bought.</summary>
		static bool[] PointMarketBought(PointMarket m, int category, DateTime end)
		{
			if (m.Period[category] != end || m.Bought[category] == null)
			{
				m.Period[category] = end;
				m.Bought[category] = new bool[PointMarketGoods[category]];
			}
			return m.Bought[category];
		}

		static JsonObject PointMarketList(ApiRequest r, PointMarket m)
		{
			Account a = r.Account;
			DateTime now = DateTime.UtcNow;
			JsonObject o = new JsonObject();
			int listIndex = 0;
			for (int c = 0; c < PointMarketGoods.Length; c++)
			{
				DateTime end = PeriodEnd(c, now);
				bool[] bought = PointMarketBought(m, c, end);
				JsonArray goods = new JsonArray();
				JsonArray boughtList = new JsonArray();
				for (int slot = 0; slot < PointMarketGoods[c]; slot++)
				{
					JsonObject g = new JsonObject();
					g["list_index"] = listIndex++;
					g["category"] = c + 1;
					g["goods_type"] = (int)TWGoodsType.Type.C_UNIT;
					g["goods_sub_type"] = 0;
					g["product_id"] = PointMarketHero(r.Data, c, end, slot).rsc_id;
					g["price"] = PointMarketPrice(c, slot);
					g["count"] = 1;
					g["product_count"] = 1;
					g["discount"] = 0;
					g["new_sect"] = true;
					goods.Add(g);
					boughtList.Add(bought[slot] ? 1 : 0);
				}
				string period = PointMarketPeriods[c];
				o[period + "_goods_update_time"] = GameServer.DateText(end);
				o[period + "_goods_list"] = goods;
				o[period + "_goods_bought_list"] = boughtList;
			}
			return o;
		}

		/// <summary>Buys the hero select_id on offer in category buy_type (1-3) for its honor points.</summary>
		static JsonObject PointMarketBuy(ApiRequest r, PointMarket m)
		{
			Account a = r.Account;
			int c = r.Int("buy_type", 0) - 1;
			int id = r.Int("select_id", 0);
			if (c < 0 || c >= PointMarketGoods.Length)
				throw new ApiError(ApiError.InvalidArgument);
			DateTime end = PeriodEnd(c, DateTime.UtcNow);
			bool[] bought = PointMarketBought(m, c, end);
			int slot = 0;
			while (slot < bought.Length && PointMarketHero(r.Data, c, end, slot).rsc_id != id)
				slot++;
			if (slot == bought.Length || bought[slot])
				throw new ApiError(ApiError.InvalidArgument);
			int price = PointMarketPrice(c, slot);
			if (a.HonorsPoint < price)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.HonorsPoint -= price;
			bought[slot] = true;
			JsonObject reward = new JsonObject();
			reward["unit_list"] = Json.Array(new[] { a.AddUnit(id).ToJson() });
			JsonObject o = new JsonObject();
			o["goods_bought"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
