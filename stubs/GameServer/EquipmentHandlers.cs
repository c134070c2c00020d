// Stands in for the game's server: equipment (wear, take off, power up, sell, slots), jewels in sockets
// (mount, unmount, power up), artifacts and the store house (tickets changed into goods, heroes summoned
// from fragments). The game data gets the equipment, jewel and artifact rows the client reads; the account
// keeps its items in AccountItems.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class EquipmentHandlers
	{
		public const int Weapon = 40001;
		public const int Ring = 40002;
		public const int Amulet = 40003;
		public const int RedJewel = 50001;
		public const int YellowJewel = 50002;
		/// <summary>Ticket rsc ids: a unit ticket for the Priest, an equipment ticket for a sword, a jewel ticket for a red jewel.</summary>
		public const int UnitTicket = 60001;
		public const int EquipmentTicket = 60002;
		public const int JewelTicket = 60003;
		/// <summary>The hero summoned from fragments, and how many fragments a summon takes.</summary>
		public const int FragmentHero = GameData.FriendHero;
		public const int FragmentCost = 10;
		/// <summary>Gold of an equipment power-up per grade and level (GeneralData.equip_powerup_cost_per_level).</summary>
		public const int PowerupCostPerLevel = 500;
		public const int PowerupMaxLevel = 15;
		public const int JewelMaxLevel = 10;
		public const int JewelPowerupGold = 300;
		public const int JewelMaterials = 3;
		/// <summary>Equipment slots a new player has, those bought per expansion and the crystals of the first one (GeneralData).</summary>
		public const int BasicSlots = 50;
		public const int SlotExpandQty = 5;
		public const int SlotExpandCost = 50;
		public const int ArtifactTypes = 14;
		public const int ArtifactMaxLevel = 10;

		/// <summary>Each equipment's base option (function, value at level 0) and its sockets' shapes.</summary>
		static readonly Dictionary<int, EquipmentOption> BaseOptions = new Dictionary<int, EquipmentOption>
		{
			{ Weapon, new EquipmentOption(1, 10, Jewel.JEWEL_SHAPE.JEWEL_SHAPE_CIRCLE, Jewel.JEWEL_SHAPE.FREE) },
			{ Ring, new EquipmentOption(3, 8, Jewel.JEWEL_SHAPE.JEWEL_SHAPE_HEART) },
			{ Amulet, new EquipmentOption(5, 6) },
		};

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqEquipmentList"] = r => EquipmentList(r.Account);
			s.Handlers["TWReqJewelList"] = r => JewelList(r.Account);
			s.Handlers["TWReqEquipmentMount"] = EquipmentMount;
			s.Handlers["TWReqEquipmentUNMount"] = EquipmentUnmount;
			s.Handlers["TWReqEquipmentPowerup"] = EquipmentPowerup;
			s.Handlers["TWReqEquipmentSlotExpand"] = EquipmentSlotExpand;
			s.Handlers["TWReqGoodsSale"] = GoodsSale;
			s.Handlers["TWReqJewelMount"] = JewelMount;
			s.Handlers["TWReqJewelUNMount"] = JewelUnmount;
			s.Handlers["TWReqJewelPowerup"] = JewelPowerup;
			s.Handlers["TWReqArtifactState"] = r => ArtifactState(r.Account);
			s.Handlers["TWReqArtifactLevelup"] = ArtifactLevelup;
			s.Handlers["TWReqTicketList"] = r => TicketList(r.Account);
			s.Handlers["TWReqTicketChange"] = TicketChange;
			s.Handlers["TWReqFragmentList"] = r => FragmentList(r.Account);
			s.Handlers["TWReqMarketSummonMarketList"] = r => SummonMarketList(r.Account);
			s.Handlers["TWReqMarketSummonMarketBuy"] = SummonMarketBuy;
		}

		/// <summary>The equipment, jewel, jewel cost and artifact tables of the game data.</summary>
		public static void AddData(GameData data, WtRSC rsc)
		{

			EquipmentProtocol equipments = new EquipmentProtocol();
			equipments.__n4bf5122f344554c53bde2ebb = new Dictionary<int, Equipment>
			{
				{ Weapon, NewEquipment(Weapon, Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON) },
				{ Ring, NewEquipment(Ring, Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A) },
				{ Amulet, NewEquipment(Amulet, Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B) },
			};
			rsc.Protocols.Add(equipments);

			JewelProtocol jewels = new JewelProtocol();
			jewels.__n4bf5122f344554c53bde2ebb = new Dictionary<int, Jewel>
			{
				{ RedJewel, NewJewel(RedJewel, Jewel.JEWEL_SHAPE.JEWEL_SHAPE_CIRCLE, Jewel.JEWEL_COLOR.JEWEL_COLOR_RED, 11) },
				{ YellowJewel, NewJewel(YellowJewel, Jewel.JEWEL_SHAPE.JEWEL_SHAPE_HEART, Jewel.JEWEL_COLOR.JEWEL_COLOR_YELLOW, 13) },
			};
			rsc.Protocols.Add(jewels);

			JewelCostProtocol jewelCosts = new JewelCostProtocol();
			JewelCost cost = new JewelCost();
			cost.rarity = 1;
			cost.gold = JewelPowerupGold;
			jewelCosts.__n4bf5122f344554c53bde2ebb = new List<JewelCost> { cost };
			rsc.Protocols.Add(jewelCosts);

			ArtifactProtocol artifacts = new ArtifactProtocol();
			artifacts.__n4bf5122f344554c53bde2ebb = new Dictionary<Artifact.ArtifactType, Artifact>();
			for (int type = 1; type <= ArtifactTypes; type++)
			{
				Artifact artifact = new Artifact();
				artifact.__n4bf5122f344554c53bde2ebb = new Dictionary<int, Artifact.LevelData>();
				for (int level = 0; level <= ArtifactMaxLevel; level++)
				{
					Artifact.LevelData row = new Artifact.LevelData();
					row.__n4bf5122f344554c53bde2ebb = ArtifactCost(level);
					row.__ndbc1b4c900ffe48d575b5da5 = 100 * level;
					artifact.__n4bf5122f344554c53bde2ebb.Add(level, row);
				}
				artifacts.__n4bf5122f344554c53bde2ebb.Add((Artifact.ArtifactType)type, artifact);
			}
			rsc.Protocols.Add(artifacts);
		}

		/// <summary>Honor points that buy an artifact level: 100 for level 1, 50 more for each level after.</summary>
		public static int ArtifactCost(int level)
		{
			return level <= 0 ? 0 : 50 + 50 * level;
		}

		static Equipment NewEquipment(int id, Equipment.EQUIPMENT_TYPE type)
		{
			Equipment e = new Equipment();
			e.rsc_id = id;
			e.type = type;
			e.rarity = Equipment.EQUIPMENT_RARITY.COMMON;
			e.rank = 1;
			e.grade = 1;
			e.tier = 1;
			e.basic_option_rate = 1f;
			e.sell_price = 100;
			e.unmount_price = 50;
			return e;
		}

		static Jewel NewJewel(int id, Jewel.JEWEL_SHAPE shape, Jewel.JEWEL_COLOR color, int option)
		{
			Jewel j = new Jewel();
			j.id = id;
			j.jewel_category = (int)shape;
			j.jewel_color = (int)color;
			j.grade = 1;
			j.sell_price = 50;
			j.unmount_price = 20;
			j.option_function = option;
			j._option = new List<SecProtoFloat>();
			for (int level = 0; level <= JewelMaxLevel; level++)
			{
				SecProtoFloat value = new SecProtoFloat();
				value.SecretKey = 1 + level;
				j._option.Add(value);
			}
			return j;
		}

		/// <summary>A new player's items: two swords, a ring and an amulet, four red jewels and a yellow one, one
		/// ticket of each kind, and fifteen of the Priest's fragments.</summary>
		public static void Start(Account a)
		{
			a.Items.NextId = a.UserId * 1000 + 500;
			foreach (int rsc in new[] { Weapon, Weapon, Ring, Amulet })
				AddEquipment(a, rsc);
			foreach (int rsc in new[] { RedJewel, RedJewel, RedJewel, RedJewel, YellowJewel })
				AddJewel(a, rsc);
			AddTicket(a, (int)TWGoodsType.Type.UNIT_TICKET, UnitTicket);
			AddTicket(a, (int)TWGoodsType.Type.EQUIPMENT_TICKET, EquipmentTicket);
			AddTicket(a, (int)TWGoodsType.Type.JEWEL_TICKET, JewelTicket);
			a.Items.Fragments[FragmentHero] = 15;
		}

		/// <summary>Gives the account a new equipment of this rsc id, its sockets empty.</summary>
		public static AccountEquipment AddEquipment(Account a, int rscId)
		{
			AccountEquipment e = new AccountEquipment();
			e.Id = ++a.Items.NextId;
			e.RscId = rscId;
			EquipmentOption option;
			if (BaseOptions.TryGetValue(rscId, out option))
				e.Sockets.AddRange(Array.ConvertAll(option.Sockets, shape => new AccountSocket { Shape = shape }));
			a.Items.Equipments.Add(e);
			return e;
		}

		public static AccountJewel AddJewel(Account a, int rscId)
		{
			AccountJewel j = new AccountJewel();
			j.Id = ++a.Items.NextId;
			j.RscId = rscId;
			a.Items.Jewels.Add(j);
			return j;
		}

		static void AddTicket(Account a, int type, int rscId)
		{
			AccountTicket t = new AccountTicket();
			t.Id = ++a.Items.NextId;
			t.Type = type;
			t.RscId = rscId;
			a.Items.Tickets.Add(t);
		}

		/// <summary>An equipment as CommonPacket.ParseEquipment reads it.</summary>
		public static JsonObject EquipmentJson(AccountEquipment e)
		{
			EquipmentOption option;
			BaseOptions.TryGetValue(e.RscId, out option);
			JsonObject o = new JsonObject();
			o["equipment_id"] = e.Id;
			o["equipment_rsc_id"] = e.RscId;
			o["equipment_powerup_level"] = e.PowerupLevel;
			JsonObject baseOption = new JsonObject();
			baseOption["type"] = option != null ? option.Function : 0;
			baseOption["capacity"] = option != null ? option.Value * (5 + e.PowerupLevel) / 5 : 0;
			o["base"] = baseOption;
			o["equipment_socket_count"] = e.Sockets.Count;
			for (int i = 0; i < e.Sockets.Count; i++)
			{
				JsonObject socket = new JsonObject();
				socket["mount_state"] = e.Sockets[i].JewelId != 0 ? 1 : 0;
				socket["jewel_shape"] = (int)e.Sockets[i].Shape;
				socket["jewel_id"] = e.Sockets[i].JewelId;
				o["socket" + (i + 1)] = socket;
			}
			return o;
		}

		/// <summary>A jewel as CommonPacket.ParseJewel reads it.</summary>
		public static JsonObject JewelJson(AccountJewel j)
		{
			JsonObject o = new JsonObject();
			o["jewel_id"] = j.Id;
			o["jewel_rsc_id"] = j.RscId;
			o["jewel_powerup_level"] = j.PowerupLevel;
			return o;
		}

		/// <summary>Writes the unit's worn equipment as CommonPacket.ParseUnit reads it (weapon, accessory A, accessory B).</summary>
		public static void WriteWorn(AccountUnit u, JsonObject o)
		{
			string[] slots = { "atk", "def", "acc" };
			for (int i = 0; i < slots.Length; i++)
			{
				o[slots[i] + "_mount_state"] = u.Worn[i] != 0 ? 1 : 0;
				if (u.Worn[i] != 0)
					o[slots[i] + "_equipment_id"] = u.Worn[i];
			}
		}

		/// <summary>The login's lists of equipment, jewels, tickets, fragments and the summon market.</summary>
		public static void AddObjectLists(Account a, JsonObject o)
		{
			o["req_jewel_list"] = JewelList(a);
			o["req_equipment_list"] = EquipmentList(a);
			o["req_ticket_list"] = TicketList(a);
			o["req_fragment_list"] = FragmentList(a);
			o["req_market_summon_market_list"] = SummonMarketList(a);
		}

		static JsonObject EquipmentList(Account a)
		{
			JsonObject o = new JsonObject();
			o["equipment_list"] = Json.Array(a.Items.Equipments.ConvertAll(EquipmentJson));
			return o;
		}

		static JsonObject JewelList(Account a)
		{
			JsonObject o = new JsonObject();
			o["jewel_list"] = Json.Array(a.Items.Jewels.ConvertAll(JewelJson));
			return o;
		}

		static AccountEquipment FindEquipment(Account a, long id)
		{
			AccountEquipment e = a.Items.Equipments.Find(x => x.Id == id);
			if (e == null)
				throw new ApiError(ApiError.InvalidArgument);
			return e;
		}

		static AccountJewel FindJewel(Account a, long id)
		{
			AccountJewel j = a.Items.Jewels.Find(x => x.Id == id);
			if (j == null)
				throw new ApiError(ApiError.InvalidArgument);
			return j;
		}

		static AccountUnit FindUnit(Account a, long id)
		{
			AccountUnit u = a.FindUnit(id);
			if (u == null)
				throw new ApiError(ApiError.InvalidArgument);
			return u;
		}

		static Equipment Row(ApiRequest r, int rscId)
		{
			foreach (MetaInfo protocol in r.Data.Rsc.Protocols)
			{
				Equipment row;
				EquipmentProtocol table = protocol as EquipmentProtocol;
				if (table != null && table.__n4bf5122f344554c53bde2ebb.TryGetValue(rscId, out row))
					return row;
			}
			throw new ApiError(ApiError.InvalidArgument);
		}

		static Jewel JewelRow(ApiRequest r, int rscId)
		{
			foreach (MetaInfo protocol in r.Data.Rsc.Protocols)
			{
				Jewel row;
				JewelProtocol table = protocol as JewelProtocol;
				if (table != null && table.__n4bf5122f344554c53bde2ebb.TryGetValue(rscId, out row))
					return row;
			}
			throw new ApiError(ApiError.InvalidArgument);
		}

		/// <summary>The unit's slot (0 weapon, 1 accessory A, 2 accessory B) of an equipment type; -1 for none.</summary>
		static int Slot(Equipment.EQUIPMENT_TYPE type)
		{
			switch (type)
			{
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON: return 0;
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A: return 1;
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B: return 2;
			}
			return -1;
		}

		/// <summary>The unit that wears this equipment, or null.</summary>
		static AccountUnit Wearer(Account a, long equipmentId)
		{
			return a.Units.Find(u => Array.IndexOf(u.Worn, equipmentId) >= 0);
		}

		static void SpendGold(Account a, int gold)
		{
			if (a.Gold < gold)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.Gold -= gold;
		}

		/// <summary>Removes an equipment and the jewels in its sockets; the ids go to the lists the client deletes.</summary>
		static void Destroy(Account a, AccountEquipment e, JsonArray equipments, JsonArray jewels)
		{
			foreach (AccountSocket socket in e.Sockets)
			{
				if (socket.JewelId != 0)
				{
					a.Items.Jewels.RemoveAll(j => j.Id == socket.JewelId);
					jewels.Add(socket.JewelId);
				}
			}
			a.Items.Equipments.Remove(e);
			equipments.Add(e.Id);
		}

		/// <summary>Puts the equipment on the unit in its type's slot; what the slot held is destroyed with its jewels.</summary>
		static JsonObject EquipmentMount(ApiRequest r)
		{
			Account a = r.Account;
			AccountUnit unit = FindUnit(a, r.Long("unit_id"));
			AccountEquipment e = FindEquipment(a, r.Long("equipment_id"));
			Equipment row = Row(r, e.RscId);
			int slot = Slot(row.type);
			if (slot < 0 || Wearer(a, e.Id) != null)
				throw new ApiError(ApiError.InvalidArgument);
			JsonArray deletedEquipments = new JsonArray();
			JsonArray deletedJewels = new JsonArray();
			AccountEquipment old = a.Items.Equipments.Find(x => x.Id == unit.Worn[slot]);
			if (old != null)
				Destroy(a, old, deletedEquipments, deletedJewels);
			unit.Worn[slot] = e.Id;
			JsonObject o = new JsonObject();
			o["unit_id"] = unit.Id;
			o["equipment_id"] = e.Id;
			o["equipment_type"] = (int)row.type;
			o["delete_equipment_list"] = deletedEquipments;
			o["delete_jewel_list"] = deletedJewels;
			return o;
		}

		/// <summary>Takes off what the unit wears in the slot of equipment_type, for the equipment's unmount price in gold.</summary>
		static JsonObject EquipmentUnmount(ApiRequest r)
		{
			Account a = r.Account;
			AccountUnit unit = FindUnit(a, r.Long("unit_id"));
			Equipment.EQUIPMENT_TYPE type = (Equipment.EQUIPMENT_TYPE)r.Int("equipment_type", -1);
			int slot = Slot(type);
			if (slot < 0 || unit.Worn[slot] == 0)
				throw new ApiError(ApiError.InvalidArgument);
			SpendGold(a, Row(r, FindEquipment(a, unit.Worn[slot]).RscId).unmount_price);
			unit.Worn[slot] = 0;
			JsonObject o = new JsonObject();
			o["unit_id"] = unit.Id;
			o["equipment_type"] = (int)type;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Gold of the next power-up: the cost per level times the grade and the level reached.</summary>
		public static int PowerupCost(int grade, int level)
		{
			return PowerupCostPerLevel * Math.Max(1, grade) * (level + 1);
		}

		/// <summary>Raises the equipment one level for its gold; every power-up succeeds.</summary>
		static JsonObject EquipmentPowerup(ApiRequest r)
		{
			Account a = r.Account;
			AccountEquipment e = FindEquipment(a, r.Long("equipment_id"));
			if (e.PowerupLevel >= PowerupMaxLevel)
				throw new ApiError(ApiError.InvalidArgument);
			SpendGold(a, PowerupCost(Row(r, e.RscId).grade, e.PowerupLevel));
			e.PowerupLevel++;
			JsonObject o = new JsonObject();
			o["success"] = 1;
			o["equipment"] = EquipmentJson(e);
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Five more equipment slots for crystals; each expansion costs one step more than the last.</summary>
		static JsonObject EquipmentSlotExpand(ApiRequest r)
		{
			Account a = r.Account;
			int bought = Math.Max(0, a.EquipmentSlots - BasicSlots) / SlotExpandQty;
			int cost = SlotExpandCost * (bought + 1);
			if (a.CrystalFree + a.CrystalCash < cost)
				throw new ApiError(ApiError.NotEnoughGoods);
			int fromFree = Math.Min(a.CrystalFree, cost);
			a.CrystalFree -= fromFree;
			a.CrystalCash -= cost - fromFree;
			a.EquipmentSlots += SlotExpandQty;
			JsonObject o = new JsonObject();
			o["cur_equipment_total_slot"] = a.EquipmentSlots;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Sells unworn equipment (with the jewels in it) and unsocketed jewels for their sell prices.</summary>
		static JsonObject GoodsSale(ApiRequest r)
		{
			Account a = r.Account;
			JsonArray list = r.ReqData["sale_goods_list"] as JsonArray;
			if (list == null || list.Count == 0)
				throw new ApiError(ApiError.InvalidArgument);
			List<AccountEquipment> equipments = new List<AccountEquipment>();
			List<AccountJewel> jewels = new List<AccountJewel>();
			foreach (JsonNode n in list)
			{
				JsonObject goods = n as JsonObject;
				long id = goods != null ? Json.Long(goods, "goods_id", 0) : 0;
				TWGoodsType.Type type = (TWGoodsType.Type)(goods != null ? Json.Long(goods, "goods_type", -1) : -1);
				if (type == TWGoodsType.Type.EQUIPMENT && Wearer(a, id) == null)
					equipments.Add(FindEquipment(a, id));
				else if (type == TWGoodsType.Type.RING && Socketed(a, id) == null)
					jewels.Add(FindJewel(a, id));
				else
					throw new ApiError(ApiError.InvalidArgument);
			}
			JsonArray sold = new JsonArray();
			foreach (AccountEquipment e in equipments)
			{
				a.Gold += Row(r, e.RscId).sell_price;
				JsonArray deletedEquipments = new JsonArray();
				JsonArray deletedJewels = new JsonArray();
				Destroy(a, e, deletedEquipments, deletedJewels);
				sold.Add(Goods(TWGoodsType.Type.EQUIPMENT, e.Id));
				foreach (JsonNode jewel in deletedJewels)
					sold.Add(Goods(TWGoodsType.Type.RING, Json.Long(jewel, 0)));
			}
			foreach (AccountJewel j in jewels)
			{
				a.Gold += JewelRow(r, j.RscId).sell_price;
				a.Items.Jewels.Remove(j);
				sold.Add(Goods(TWGoodsType.Type.RING, j.Id));
			}
			JsonObject o = new JsonObject();
			o["sale_goods_list"] = sold;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static JsonObject Goods(TWGoodsType.Type type, long id)
		{
			JsonObject o = new JsonObject();
			o["goods_type"] = (int)type;
			o["goods_id"] = id;
			return o;
		}

		/// <summary>The equipment whose socket holds this jewel, or null.</summary>
		static AccountEquipment Socketed(Account a, long jewelId)
		{
			return a.Items.Equipments.Find(e => e.Sockets.Exists(s => s.JewelId == jewelId));
		}

		/// <summary>The socket of socket_index (from 1) of the equipment.</summary>
		static AccountSocket Socket(ApiRequest r, AccountEquipment e)
		{
			int index = r.Int("socket_index");
			if (index < 1 || index > e.Sockets.Count)
				throw new ApiError(ApiError.InvalidArgument);
			return e.Sockets[index - 1];
		}

		/// <summary>Puts an unsocketed jewel into an empty socket of its shape, or into a free socket.</summary>
		static JsonObject JewelMount(ApiRequest r)
		{
			Account a = r.Account;
			AccountEquipment e = FindEquipment(a, r.Long("equipment_id"));
			AccountSocket socket = Socket(r, e);
			AccountJewel j = FindJewel(a, r.Long("jewel_id"));
			Jewel.JEWEL_SHAPE shape = (Jewel.JEWEL_SHAPE)JewelRow(r, j.RscId).jewel_category;
			if (socket.JewelId != 0 || Socketed(a, j.Id) != null || (socket.Shape != shape && socket.Shape != Jewel.JEWEL_SHAPE.FREE))
				throw new ApiError(ApiError.InvalidArgument);
			socket.JewelId = j.Id;
			JsonObject o = new JsonObject();
			o["equipment_id"] = e.Id;
			o["jewel_id"] = j.Id;
			return o;
		}

		/// <summary>Takes the jewel out of the socket for its unmount price in gold.</summary>
		static JsonObject JewelUnmount(ApiRequest r)
		{
			Account a = r.Account;
			AccountEquipment e = FindEquipment(a, r.Long("equipment_id"));
			AccountSocket socket = Socket(r, e);
			if (socket.JewelId == 0)
				throw new ApiError(ApiError.InvalidArgument);
			AccountJewel j = FindJewel(a, socket.JewelId);
			SpendGold(a, JewelRow(r, j.RscId).unmount_price);
			socket.JewelId = 0;
			JsonObject o = new JsonObject();
			o["equipment_id"] = e.Id;
			o["jewel_id"] = j.Id;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Raises the base jewel one level, consuming three other unsocketed jewels and the jewel cost's gold.</summary>
		static JsonObject JewelPowerup(ApiRequest r)
		{
			Account a = r.Account;
			AccountJewel target = FindJewel(a, r.Long("jewel_id_base"));
			JsonArray ids = r.ReqData["jewel_id_material"] as JsonArray;
			List<AccountJewel> materials = new List<AccountJewel>();
			foreach (JsonNode n in ids ?? new JsonArray())
			{
				AccountJewel m = FindJewel(a, Json.Long(n, 0));
				if (m == target || materials.Contains(m) || Socketed(a, m.Id) != null)
					throw new ApiError(ApiError.InvalidArgument);
				materials.Add(m);
			}
			if (materials.Count != JewelMaterials || target.PowerupLevel >= JewelMaxLevel)
				throw new ApiError(ApiError.InvalidArgument);
			SpendGold(a, JewelPowerupGold);
			JsonArray removed = new JsonArray();
			foreach (AccountJewel m in materials)
			{
				a.Items.Jewels.Remove(m);
				removed.Add(m.Id);
			}
			target.PowerupLevel++;
			JsonObject o = new JsonObject();
			o["jewel_id_base"] = target.Id;
			o["jewel_id_material"] = removed;
			o["jewel_powerup_level"] = target.PowerupLevel;
			o["jewel_powerup_skill"] = 1;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The artifacts raised so far, as TWReqArtifactState reads them.</summary>
		public static JsonObject ArtifactState(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<int, int> artifact in a.Items.Artifacts)
			{
				JsonObject o1 = new JsonObject();
				o1["artifact_id"] = artifact.Key;
				o1["artifact_level"] = artifact.Value;
				list.Add(o1);
			}
			JsonObject o = new JsonObject();
			o["artifact_state_list"] = list;
			return o;
		}

		/// <summary>Raises the artifact one level for the honor points of that level.</summary>
		static JsonObject ArtifactLevelup(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("artifact_id");
			int level;
			a.Items.Artifacts.TryGetValue(id, out level);
			if (id < 1 || id > ArtifactTypes || level >= ArtifactMaxLevel)
				throw new ApiError(ApiError.InvalidArgument);
			int cost = ArtifactCost(level + 1);
			if (a.HonorsPoint < cost)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.HonorsPoint -= cost;
			a.Items.Artifacts[id] = level + 1;
			JsonObject o = ArtifactState(a);
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static JsonObject TicketList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (AccountTicket t in a.Items.Tickets)
			{
				JsonObject o1 = new JsonObject();
				o1["ticket_type"] = t.Type;
				o1["ticket_id"] = t.Id;
				o1["ticket_rsc_id"] = t.RscId;
				list.Add(o1);
			}
			JsonObject o = new JsonObject();
			o["ticket_list"] = list;
			return o;
		}

		/// <summary>Changes the ticket into what it names: the unit, equipment or jewel of its rsc id.</summary>
		static JsonObject TicketChange(ApiRequest r)
		{
			Account a = r.Account;
			long id = r.Long("ticket_id");
			AccountTicket t = a.Items.Tickets.Find(x => x.Id == id);
			if (t == null)
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject o = new JsonObject();
			switch (t.RscId)
			{
				case UnitTicket:
					if (a.Units.Count >= a.UnitSlots)
						throw new ApiError(ApiError.InvalidArgument);
					o["goods_type"] = (int)TWGoodsType.Type.UNIT_INSTANCE;
					o["goods_created"] = a.AddUnit(GameData.FriendHero).ToJson();
					break;
				case EquipmentTicket:
					o["goods_type"] = (int)TWGoodsType.Type.EQUIPMENT_INSTANCE;
					o["goods_created"] = EquipmentJson(AddEquipment(a, Weapon));
					break;
				default:
					o["goods_type"] = (int)TWGoodsType.Type.JEWEL_INSTANCE;
					o["goods_created"] = JewelJson(AddJewel(a, RedJewel));
					break;
			}
			a.Items.Tickets.Remove(t);
			return o;
		}

		static JsonObject FragmentList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<int, int> f in a.Items.Fragments)
			{
				JsonObject o1 = new JsonObject();
				o1["fragment_type"] = (int)TWGoodsType.Type.Fragment;
				o1["fragment_rsc_id"] = f.Key;
				o1["fragment_count"] = f.Value;
				list.Add(o1);
			}
			JsonObject o = new JsonObject();
			o["fragment_list"] = list;
			return o;
		}

		/// <summary>The store house's goods: one entry per ticket kind and the fragment summon, select_id from 1.</summary>
		static JsonObject SummonMarketList(Account a)
		{
			JsonArray list = new JsonArray();
			list.Add(Summon(1, TWGoodsType.Type.UNIT_TICKET, 1, UnitTicket));
			list.Add(Summon(2, TWGoodsType.Type.EQUIPMENT_TICKET, 1, EquipmentTicket));
			list.Add(Summon(3, TWGoodsType.Type.JEWEL_TICKET, 1, JewelTicket));
			list.Add(Summon(4, TWGoodsType.Type.Fragment, FragmentCost, FragmentHero));
			JsonObject o = new JsonObject();
			o["unit_info_list"] = list;
			return o;
		}

		static JsonObject Summon(int selectId, TWGoodsType.Type type, int cost, int rscId)
		{
			JsonObject o = new JsonObject();
			o["select_id"] = selectId;
			o["summon_type"] = (int)type;
			o["summon_cost"] = cost;
			o["summon_rsc_id"] = rscId;
			return o;
		}

		/// <summary>Summons the fragment summon's hero for its fragments; only select_id 4 is bought here.</summary>
		static JsonObject SummonMarketBuy(ApiRequest r)
		{
			Account a = r.Account;
			int have;
			a.Items.Fragments.TryGetValue(FragmentHero, out have);
			if (r.Int("select_id") != 4)
				throw new ApiError(ApiError.InvalidArgument);
			if (have < FragmentCost)
				throw new ApiError(ApiError.NotEnoughGoods);
			if (a.Units.Count >= a.UnitSlots)
				throw new ApiError(ApiError.InvalidArgument);
			a.Items.Fragments[FragmentHero] = have - FragmentCost;
			JsonObject o = new JsonObject();
			o["summon_type"] = (int)TWGoodsType.Type.UNIT_INSTANCE;
			o["summon_cost"] = FragmentCost;
			o["summon_unit"] = a.AddUnit(FragmentHero).ToJson();
			return o;
		}

		/// <summary>An equipment's base option and its sockets.</summary>
		class EquipmentOption
		{
			public readonly int Function;
			public readonly int Value;
			public readonly Jewel.JEWEL_SHAPE[] Sockets;

			public EquipmentOption(int function, int value, params Jewel.JEWEL_SHAPE[] sockets)
			{
				Function = function;
				Value = value;
				Sockets = sockets;
			}
		}
	}

	/// <summary>What an account holds besides heroes: equipment, jewels, tickets, fragments (unit rsc id → count)
	/// and artifact levels (artifact type → level).</summary>
	public class AccountItems
	{
		public long NextId;
		public readonly List<AccountEquipment> Equipments = new List<AccountEquipment>();
		public readonly List<AccountJewel> Jewels = new List<AccountJewel>();
		public readonly List<AccountTicket> Tickets = new List<AccountTicket>();
		public readonly SortedDictionary<int, int> Fragments = new SortedDictionary<int, int>();
		public readonly SortedDictionary<int, int> Artifacts = new SortedDictionary<int, int>();
	}

	public class AccountEquipment
	{
		public long Id;
		public int RscId;
		public int PowerupLevel;
		public readonly List<AccountSocket> Sockets = new List<AccountSocket>();
	}

	public class AccountSocket
	{
		public Jewel.JEWEL_SHAPE Shape;
		/// <summary>The jewel in the socket, 0 while empty.</summary>
		public long JewelId;
	}

	public class AccountJewel
	{
		public long Id;
		public int RscId;
		public int PowerupLevel;
	}

	public class AccountTicket
	{
		public long Id;
		/// <summary>The ticket's TWGoodsType (unit, equipment or jewel ticket).</summary>
		public int Type;
		public int RscId;
	}
}
