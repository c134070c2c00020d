// Stands in for the game's server: the post box (TWReqMessageReceive takes one mail, or with msgid 0 all the goods
// counted by amount), the mails a new account starts with, and the coupon page that GameUI.SendCoupon posts its form
// to (a coupon redeemed is sent to the inbox as a mail; the client then asks for the mail list).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class PostHandlers
	{
		/// <summary>The coupon page's path on the game server's host, where TWServerManager.Coupon_URL points by default.</summary>
		public const string CouponPath = "/ci/coupon_page/version2/submit";
		/// <summary>The page's code for a coupon redeemed (the one GameUI.WaitForRequest acts on), and for one refused.</summary>
		public const string CouponRedeemed = "100";
		public const string CouponRefused = "400";
		/// <summary>The coupons the page knows: serial → the crystals sent to the inbox.</summary>
		public static readonly Dictionary<string, int> CouponCrystals = new Dictionary<string, int> { { "WELCOME", 50 } };

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqMessageReceive"] = MessageReceive;
		}

		/// <summary>The mails a new account finds beside the first gold: crystals, a hero and more gold.</summary>
		public static void AddStarterMails(Account a)
		{
			a.AddMail(TWGoodsType.Type.CRYSTAL, 50, 0);
			a.AddMail(TWGoodsType.Type.Hero, 1, GameData.FriendHero);
			a.AddMail(TWGoodsType.Type.GOLD, 2000, 0);
		}

		/// <summary>Takes the mail msgid into the account, or with msgid 0 every unexpired mail of gold or crystals: the
		/// client reads no goods from that reply (it only shows the totals of the goods state), so a hero waits to be taken
		/// by itself. goods_info lists what was taken as CommonPacket.ParseRewardList reads it.</summary>
		static JsonObject MessageReceive(ApiRequest r)
		{
			Account a = r.Account;
			long id = r.Long("msgid", -1);
			DateTime now = DateTime.UtcNow;
			JsonObject goods = new JsonObject();
			if (id == 0)
			{
				foreach (Mail m in a.Mails.FindAll(m => m.Type != TWGoodsType.Type.Hero && m.Expire > now))
					Take(a, m, goods);
			}
			else
			{
				Mail m = a.Mails.Find(x => x.Id == id);
				if (m == null || m.Expire <= now)
					throw new ApiError(ApiError.InvalidArgument);
				Take(a, m, goods);
			}
			JsonObject o = new JsonObject();
			o["msgid"] = id;
			o["user_goods_state"] = a.GoodsJson();
			o["goods_info"] = goods;
			o["booster_state"] = new JsonArray();
			return o;
		}

		static void Take(Account a, Mail m, JsonObject goods)
		{
			string list;
			JsonNode item;
			switch (m.Type)
			{
			case TWGoodsType.Type.GOLD:
				a.Gold += m.Qty;
				list = "gold_list";
				item = m.Qty;
				break;
			case TWGoodsType.Type.CRYSTAL:
				a.CrystalFree += m.Qty;
				list = "crystal_list";
				item = m.Qty;
				break;
			case TWGoodsType.Type.Hero:
				list = "unit_list";
				item = a.AddUnit(m.RscId).ToJson();
				break;
			default:
				throw new ApiError(ApiError.InvalidArgument);
			}
			a.Mails.Remove(m);
			if (goods[list] == null)
				goods[list] = new JsonArray();
			((JsonArray)goods[list]).Add(item);
		}

		/// <summary>Answers the coupon form ({code}): a coupon the page knows, for the account whose platform uid is h,
		/// redeemed once per account, sends its crystals to the inbox; an empty, unknown or used one is refused.</summary>
		public static string Coupon(GameServer s, string form)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					fields[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			string serial, h;
			fields.TryGetValue("coupon", out serial);
			fields.TryGetValue("h", out h);
			serial = (serial ?? string.Empty).Trim().ToUpperInvariant();
			string code = CouponRefused;
			lock (s.Accounts)
			{
				Account a = s.Accounts.FindByPlatform(h);
				int crystals;
				if (a != null && CouponCrystals.TryGetValue(serial, out crystals) && a.Coupons.Add(serial))
				{
					a.AddMail(TWGoodsType.Type.CRYSTAL, crystals, 0);
					code = CouponRedeemed;
				}
			}
			if (s.Log != null)
				s.Log("coupon \"" + serial + "\" -> " + code);
			JsonObject o = new JsonObject();
			o["code"] = code;
			return o.ToJsonString();
		}
	}
}
