// Stands in for the game's server: the village's requests (badges and notices, attendance, shop packages,
// the beginner bonus, boss raid and booster state, goods, mail).
using System;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class VillageHandlers
	{
		const int WorldBossTries = 3;

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqCombineUserNoti"] = CombineUserNoti;
			s.Handlers["TWReqBossUserState"] = BossUserState;
			s.Handlers["TWReqGoodsState"] = r => Goods(r.Account);
			s.Handlers["TWReqMessageList"] = r => MessageList(r.Account);
			s.Handlers["TWReqFixedEventStateInfo"] = r => Json.EmptyList("fixed_event_state_info");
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
	}
}
