// Stands in for the game's server: a mail in an account's inbox (goods sent to the player, taken from the post box),
// and its JSON as TWReqMessageList reads it.
using System;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public class Mail
	{
		/// <summary>PostMessage.MessageType of goods sent as a gift.</summary>
		public const int GiftNotification = 150;
		/// <summary>Days a mail waits in the inbox.</summary>
		public const int KeepDays = 7;

		public long Id;
		public string Sender = "GM";
		public long SenderId;
		public TWGoodsType.Type Type;
		public int Qty;
		/// <summary>The rsc id of a hero, item or ticket sent (0 for currencies).</summary>
		public int RscId;
		public DateTime Expire = DateTime.UtcNow.AddDays(KeepDays);

		public JsonObject Json()
		{
			JsonObject comment = new JsonObject();
			comment["type"] = GiftNotification;
			JsonObject o = new JsonObject();
			o["msgid"] = Id;
			o["sender_name"] = Sender;
			o["sender_userid"] = SenderId;
			o["type"] = (int)Type;
			o["qty"] = Qty;
			o["number"] = RscId;
			o["expire_time"] = GameServer.DateText(Expire);
			o["comment"] = comment;
			return o;
		}
	}
}
