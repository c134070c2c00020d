// Stands in for the game's server: the village's requests (badges and notices, attendance, shop packages,
// the beginner bonus, boss raid and booster state, goods, mail).
using System;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class VillageHandlers
	{
		const int AttendanceDays = 24;
		const int AttendanceSpecials = 4;
		const int BeginnerBonusDays = 3;
		const int WorldBossTries = 3;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqCombineUserNoti"] = CombineUserNoti;
			s.Handlers["TWReqEventDailyCheck"] = EventDailyCheck;
			s.Handlers["TWReqCombineShopPackage"] = CombineShopPackage;
			s.Handlers["TWReqSupportBeginnerBonusState"] = r => SupportBeginnerBonus(r.Account);
			s.Handlers["TWReqSupportBeginnerBonusAction"] = SupportBeginnerBonusAction;
			s.Handlers["TWReqBossUserState"] = BossUserState;
			s.Handlers["TWReqBoosterState"] = r => Json.EmptyList("booster_state");
			s.Handlers["TWReqGoodsState"] = r => Goods(r.Account);
			s.Handlers["TWReqMessageList"] = r => MessageList(r.Account);
			s.Handlers["TWReqFixedEventStateInfo"] = r => Json.EmptyList("fixed_event_state_info");
			s.Handlers["TWReqShopGoodsBuy"] = ShopGoodsBuy;
		}

		public static JsonObject Goods(Account a)
		{
			JsonObject o = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The inbox and the achievement progress; no fixed events, no event packages for a new account.</summary>
		static JsonObject CombineUserNoti(ApiRequest r)
		{
			Account a = r.Account;
			JsonObject o = new JsonObject();
			o["req_message_list"] = MessageList(a);
			o["req_achievement_state"] = AchievementHandlers.State(a, r.Data);
			o["req_fixed_event_state_info"] = Json.EmptyList("fixed_event_state_info");
			o["req_shop_package_event_state"] = Json.EmptyList("shop_package_event_info_state");
			return o;
		}

		/// <summary>The account's inbox; its count is the post box badge.</summary>
		static JsonObject MessageList(Account a)
		{
			JsonObject o = new JsonObject();
			o["message_text_list"] = new JsonArray();
			o["inbox_list"] = Json.Array(a.Mails.ConvertAll(m => m.Json()));
			return o;
		}

		/// <summary>The first check on a new UTC day counts one more attendance and pays that day's reward.</summary>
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

		/// <summary>No package is on sale: each part lists nothing.</summary>
		static JsonObject CombineShopPackage(ApiRequest r)
		{
			Account unused = r.Account;
			JsonObject o = new JsonObject();
			foreach (string kind in new[] { "limited", "thrifty", "cooltime_free", "cooltime_paid", "diamond", "starter", "expert", "retention" })
				o["req_shop_package_" + kind + "_state"] = Json.EmptyList("shop_package_" + kind + "_info_state");
			return o;
		}

		/// <summary>One gold bonus a day for the first three days after the account was made:
		/// state 0 = not yet, 1 = can be taken, 2 = taken.</summary>
		static JsonObject SupportBeginnerBonus(Account a)
		{
			int daysIn = (int)(DateTime.UtcNow.Date - a.Created.Date).TotalDays;
			JsonArray list = new JsonArray();
			for (int i = 0; i < BeginnerBonusDays; i++)
			{
				JsonObject b = Reward(TWGoodsType.Type.GOLD, BeginnerGold(i));
				b["bonus_index"] = i;
				b["state"] = (a.BeginnerBonusTaken & (1 << i)) != 0 ? 2 : (i <= daysIn ? 1 : 0);
				list.Add(b);
			}
			JsonObject o = new JsonObject();
			o["support_beginner_bonus"] = list;
			return o;
		}

		static int BeginnerGold(int index) { return 1000 * (index + 1); }

		static JsonObject SupportBeginnerBonusAction(ApiRequest r)
		{
			Account a = r.Account;
			int index = r.Int("bonus_index", -1);
			int daysIn = (int)(DateTime.UtcNow.Date - a.Created.Date).TotalDays;
			if (index < 0 || index >= BeginnerBonusDays || index > daysIn || (a.BeginnerBonusTaken & (1 << index)) != 0)
				throw new ApiError(ApiError.InvalidArgument);
			a.BeginnerBonusTaken |= 1 << index;
			a.Gold += BeginnerGold(index);
			JsonObject o = SupportBeginnerBonus(a);
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static JsonObject BossUserState(ApiRequest r)
		{
			JsonObject league = LoadHandlers.AccountTimeInfo(r.Account);
			JsonObject o = new JsonObject();
			o["refresh_remain_time"] = league["refresh_remain_time_boss"].DeepClone();
			o["refresh_block_time"] = league["refresh_block_time_boss"].DeepClone();
			o["league_start_time"] = league["league_start_time_boss"].DeepClone();
			o["account_finish_time"] = league["account_finish_time_boss"].DeepClone();
			o["rank_reward_rsc_id"] = 0;
			// Not ranked yet.
			JsonObject rank = new JsonObject();
			rank["rank"] = 0;
			rank["rate"] = 0;
			rank["score"] = 0;
			rank["group"] = 0;
			o["rank_user_info"] = rank;
			o["try_count"] = 0;
			return o;
		}

		/// <summary>Buys the shop goods named by currency_id with crystals. A purchase paid in the store (with
		/// inapp_info) is refused: no receipt is checked here, so it counts as unpaid.</summary>
		static JsonObject ShopGoodsBuy(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("currency_id", -1);
			ShopItem item = r.Data.ShopItems.Find(x => x.id == id);
			if (item == null)
				throw new ApiError(ApiError.InvalidArgument);
			JsonNode inapp = r.ReqData["inapp_info"];
			if (inapp != null && !(inapp is JsonValue && string.IsNullOrEmpty(Json.Str(r.ReqData, "inapp_info"))))
				throw new ApiError(ApiError.NotEnoughGoods);
			if (a.CrystalFree + a.CrystalCash < item.Amount)
				throw new ApiError(ApiError.NotEnoughGoods);
			int fromFree = Math.Min(a.CrystalFree, item.Amount);
			a.CrystalFree -= fromFree;
			a.CrystalCash -= item.Amount - fromFree;
			a.Gold += item.count;
			JsonObject o = new JsonObject();
			o["goods_take_info"] = new JsonObject();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}
	}
}
