// Stands in for the game's server: the village's requests (badges and notices, attendance, shop packages,
// the beginner bonus, booster state, goods, mail).
using System;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class VillageHandlers
	{
		public static void Register(GameServer s)
		{
			s.Handlers["TWReqCombineUserNoti"] = CombineUserNoti;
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
	}
}
