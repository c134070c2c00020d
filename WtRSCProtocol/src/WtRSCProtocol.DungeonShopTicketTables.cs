/*
 * Converts several table-wrapper messages to and from the protobuf wire format using
 * protobuf-net's ProtoWriter and ProtoReader. Each wrapper carries one repeated field 1, either a
 * list or an int-keyed dictionary, and each element travels as its own length-delimited block
 * bracketed by StartSubItem and EndSubItem. Writers reject derived instances and emit nothing for
 * a null collection. Readers create the wrapper on its first field or at the end, register it with
 * NoteObject, skip unknown fields, and return a non-null object. Dictionary entries are added
 * through ICollection.Add, so a repeated key in the input throws.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using GarsaTo;

public sealed partial class WtRSCProtocol : TypeModel
{
	/// <summary>
	/// Runs the exact-type check before anything is written, so a derived instance throws instead
	/// of being written in this type's layout.
	/// </summary>
	private static void Write(DungeonProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(DungeonProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(DungeonProtocol), obj.GetType());
		}
		// A null dictionary and an empty one both emit no field 1, so after a round trip the
		// reader leaves Dungeons as the freshly constructed object had it.
		Dictionary<int, Dungeon> dungeons = obj.Dungeons;
		if (dungeons != null)
		{
			foreach (KeyValuePair<int, Dungeon> item in dungeons)
			{
				// Field 1 uses the length-delimited wire type, which every nested record needs.
				// The number must match the one checked in the matching reader.
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// The pair is a struct with no object identity, so null is passed instead of the
				// item; the token must reach EndSubItem to close this block.
				SubItemToken token = ProtoWriter.StartSubItem(null, dest);
				// Overload resolution on KeyValuePair<int, Dungeon> picks the entry writer, whose
				// output fills the block just opened.
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Accepts null or an existing instance; with an existing one, entries read here are added to
	/// its current Dungeons rather than replacing them.
	/// </summary>
	private static DungeonProtocol ReadDungeonProtocol(DungeonProtocol obj, ProtoReader source)
	{
		int num;
		// ReadFieldHeader returns zero at the end of the enclosing block or stream, which is the
		// only normal exit from this loop.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				// The instance is created and noted before its children are read, so any reference
				// tracking in the reader already knows this object while nested entries are
				// parsed.
				if (obj == null)
				{
					DungeonProtocol dungeonProtocol = new DungeonProtocol();
					ProtoReader.NoteObject(dungeonProtocol, source);
					obj = dungeonProtocol;
				}
				Dictionary<int, Dungeon> dictionary = obj.Dungeons;
				// Keeps the original reference so that, after the loop, the code can tell whether
				// a new dictionary was made and must be assigned back.
				Dictionary<int, Dungeon> dictionary2 = dictionary;
				if (dictionary == null)
				{
					dictionary = new Dictionary<int, Dungeon>();
				}
				// Capturing the field number lets the inner loop consume only headers that repeat
				// this same field.
				int field = source.FieldNumber;
				bool flag;
				do
				{
					Dictionary<int, Dungeon> dictionary3 = dictionary;
					KeyValuePair<int, Dungeon> keyValuePair = default(KeyValuePair<int, Dungeon>);
					KeyValuePair<int, Dungeon> keyValuePair2 = keyValuePair;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The default pair is only a seed; the entry reader returns the filled pair,
					// and the Add below goes to Dictionary.Add, which throws ArgumentException on
					// a key already present.
					KeyValuePair<int, Dungeon> keyValuePair3 = ReadDungeonEntry(keyValuePair2, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, Dungeon>>)dictionary3).Add(keyValuePair3);
					// TryReadFieldHeader consumes the next header only when it is field 1 again,
					// so consecutive entries are read in one pass; any other header stays for the
					// outer loop.
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				// Example: Dungeons was null, a new dictionary was made, the references differ, so
				// it is assigned. If Dungeons already existed it was filled in place, the
				// references match, and no assignment happens.
				dictionary2 = ((dictionary2 == dictionary) ? null : dictionary);
				if (dictionary2 != null)
				{
					obj.Dungeons = dictionary2;
				}
			}
			else
			{
				// An unknown field still forces the wrapper to exist, so a message holding only
				// unrecognised fields reads as an empty instance, not null.
				if (obj == null)
				{
					DungeonProtocol dungeonProtocol2 = new DungeonProtocol();
					ProtoReader.NoteObject(dungeonProtocol2, source);
					obj = dungeonProtocol2;
				}
				// SkipField discards the payload according to the wire type in the header just
				// read, keeping the stream aligned for the next header.
				source.SkipField();
			}
		}
		// An empty message never enters the loop, and this branch still produces a noted instance,
		// so callers never receive null.
		if (obj == null)
		{
			DungeonProtocol dungeonProtocol3 = new DungeonProtocol();
			ProtoReader.NoteObject(dungeonProtocol3, source);
			obj = dungeonProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Same layout as the dungeon writer, but elements are reference objects, so each one is passed
	/// to StartSubItem.
	/// </summary>
	private static void Write(ShopProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(ShopProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ShopProtocol), obj.GetType());
		}
		// Elements are written in list order, and the reader appends them in that same order.
		List<Shop> shops = obj.Shops;
		if (shops != null)
		{
			foreach (Shop item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Reads consecutive field 1 blocks into Shops; a later non-consecutive run of field 1 reuses
	/// the list already assigned and appends to it.
	/// </summary>
	private static ShopProtocol ReadShopProtocol(ShopProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ShopProtocol shopProtocol = new ShopProtocol();
					ProtoReader.NoteObject(shopProtocol, source);
					obj = shopProtocol;
				}
				List<Shop> list = obj.Shops;
				List<Shop> list2 = list;
				if (list == null)
				{
					list = new List<Shop>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					List<Shop> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Passing null makes ReadShop build a fresh object for every element instead
					// of merging into an earlier one.
					Shop item = ReadShop((Shop)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				// When the existing list is reused its current elements stay in front of the new
				// ones; only a newly created list needs assigning.
				list2 = ((list2 == list) ? null : list);
				if (list2 != null)
				{
					obj.Shops = list2;
				}
			}
			else
			{
				if (obj == null)
				{
					ShopProtocol shopProtocol2 = new ShopProtocol();
					ProtoReader.NoteObject(shopProtocol2, source);
					obj = shopProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ShopProtocol shopProtocol3 = new ShopProtocol();
			ProtoReader.NoteObject(shopProtocol3, source);
			obj = shopProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// The property is named Shops but holds ShopItem records; each is written as a field 1
	/// sub-message exactly like the shop list.
	/// </summary>
	private static void Write(ShopDetailProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(ShopDetailProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ShopDetailProtocol), obj.GetType());
		}
		List<ShopItem> shops = obj.Shops;
		if (shops != null)
		{
			foreach (ShopItem item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Mirrors the shop list reader: lazy creation, consecutive field 1 blocks appended to Shops,
	/// unknown fields skipped.
	/// </summary>
	private static ShopDetailProtocol ReadShopDetailProtocol(ShopDetailProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					ShopDetailProtocol shopDetailProtocol = new ShopDetailProtocol();
					ProtoReader.NoteObject(shopDetailProtocol, source);
					obj = shopDetailProtocol;
				}
				List<ShopItem> list = obj.Shops;
				List<ShopItem> list2 = list;
				if (list == null)
				{
					list = new List<ShopItem>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					List<ShopItem> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// A null seed per element gives each block its own ShopItem instance.
					ShopItem item = ReadShopItem((ShopItem)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				list2 = ((list2 == list) ? null : list);
				if (list2 != null)
				{
					obj.Shops = list2;
				}
			}
			else
			{
				if (obj == null)
				{
					ShopDetailProtocol shopDetailProtocol2 = new ShopDetailProtocol();
					ProtoReader.NoteObject(shopDetailProtocol2, source);
					obj = shopDetailProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			ShopDetailProtocol shopDetailProtocol3 = new ShopDetailProtocol();
			ProtoReader.NoteObject(shopDetailProtocol3, source);
			obj = shopDetailProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Writes the EquipmentPowerupCost list stored in Shops, one field 1 block per element, in list
	/// order.
	/// </summary>
	private static void Write(EquipmentPowerupCostProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(EquipmentPowerupCostProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EquipmentPowerupCostProtocol), obj.GetType());
		}
		List<EquipmentPowerupCost> shops = obj.Shops;
		if (shops != null)
		{
			foreach (EquipmentPowerupCost item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Same list-reading pattern; the order of costs in the stream becomes their order in Shops.
	/// </summary>
	private static EquipmentPowerupCostProtocol ReadEquipmentPowerupCostProtocol(EquipmentPowerupCostProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					EquipmentPowerupCostProtocol equipmentPowerupCostProtocol = new EquipmentPowerupCostProtocol();
					ProtoReader.NoteObject(equipmentPowerupCostProtocol, source);
					obj = equipmentPowerupCostProtocol;
				}
				List<EquipmentPowerupCost> list = obj.Shops;
				List<EquipmentPowerupCost> list2 = list;
				if (list == null)
				{
					list = new List<EquipmentPowerupCost>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					List<EquipmentPowerupCost> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each block is read with a null seed, so each element becomes its own
					// EquipmentPowerupCost object.
					EquipmentPowerupCost item = ReadEquipmentPowerupCost((EquipmentPowerupCost)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				list2 = ((list2 == list) ? null : list);
				if (list2 != null)
				{
					obj.Shops = list2;
				}
			}
			else
			{
				if (obj == null)
				{
					EquipmentPowerupCostProtocol equipmentPowerupCostProtocol2 = new EquipmentPowerupCostProtocol();
					ProtoReader.NoteObject(equipmentPowerupCostProtocol2, source);
					obj = equipmentPowerupCostProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			EquipmentPowerupCostProtocol equipmentPowerupCostProtocol3 = new EquipmentPowerupCostProtocol();
			ProtoReader.NoteObject(equipmentPowerupCostProtocol3, source);
			obj = equipmentPowerupCostProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Writes RewardRankArena elements from Shops as repeated field 1 blocks; a null list writes
	/// nothing.
	/// </summary>
	private static void Write(RewardRankArenaProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(RewardRankArenaProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(RewardRankArenaProtocol), obj.GetType());
		}
		List<RewardRankArena> shops = obj.Shops;
		if (shops != null)
		{
			foreach (RewardRankArena item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Rebuilds Shops from field 1 blocks, adding to an existing list when the passed instance
	/// already has one.
	/// </summary>
	private static RewardRankArenaProtocol ReadRewardRankArenaProtocol(RewardRankArenaProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					RewardRankArenaProtocol rewardRankArenaProtocol = new RewardRankArenaProtocol();
					ProtoReader.NoteObject(rewardRankArenaProtocol, source);
					obj = rewardRankArenaProtocol;
				}
				List<RewardRankArena> list = obj.Shops;
				List<RewardRankArena> list2 = list;
				if (list == null)
				{
					list = new List<RewardRankArena>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					List<RewardRankArena> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					RewardRankArena item = ReadRewardRankArena((RewardRankArena)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				list2 = ((list2 == list) ? null : list);
				if (list2 != null)
				{
					obj.Shops = list2;
				}
			}
			else
			{
				if (obj == null)
				{
					RewardRankArenaProtocol rewardRankArenaProtocol2 = new RewardRankArenaProtocol();
					ProtoReader.NoteObject(rewardRankArenaProtocol2, source);
					obj = rewardRankArenaProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			RewardRankArenaProtocol rewardRankArenaProtocol3 = new RewardRankArenaProtocol();
			ProtoReader.NoteObject(rewardRankArenaProtocol3, source);
			obj = rewardRankArenaProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Writes RewardInvite elements from Shops as repeated field 1 blocks in list order.
	/// </summary>
	private static void Write(RewardInviteProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(RewardInviteProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(RewardInviteProtocol), obj.GetType());
		}
		List<RewardInvite> shops = obj.Shops;
		if (shops != null)
		{
			foreach (RewardInvite item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Same list-reading pattern as the other readers, creating a RewardInvite per block.
	/// </summary>
	private static RewardInviteProtocol ReadRewardInviteProtocol(RewardInviteProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					RewardInviteProtocol rewardInviteProtocol = new RewardInviteProtocol();
					ProtoReader.NoteObject(rewardInviteProtocol, source);
					obj = rewardInviteProtocol;
				}
				List<RewardInvite> list = obj.Shops;
				List<RewardInvite> list2 = list;
				if (list == null)
				{
					list = new List<RewardInvite>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					List<RewardInvite> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					RewardInvite item = ReadRewardInvite((RewardInvite)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				list2 = ((list2 == list) ? null : list);
				if (list2 != null)
				{
					obj.Shops = list2;
				}
			}
			else
			{
				if (obj == null)
				{
					RewardInviteProtocol rewardInviteProtocol2 = new RewardInviteProtocol();
					ProtoReader.NoteObject(rewardInviteProtocol2, source);
					obj = rewardInviteProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			RewardInviteProtocol rewardInviteProtocol3 = new RewardInviteProtocol();
			ProtoReader.NoteObject(rewardInviteProtocol3, source);
			obj = rewardInviteProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Dictionary variant: each TicketUnit pair is one field 1 block, written in the dictionary's
	/// enumeration order, with null passed to StartSubItem because the pair is a struct.
	/// </summary>
	private static void Write(TicketUnitProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(TicketUnitProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(TicketUnitProtocol), obj.GetType());
		}
		Dictionary<int, TicketUnit> shops = obj.Shops;
		if (shops != null)
		{
			foreach (KeyValuePair<int, TicketUnit> item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(null, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Reads pairs into Shops through ICollection.Add, so two entries with the same key throw
	/// instead of the later one overwriting.
	/// </summary>
	private static TicketUnitProtocol ReadTicketUnitProtocol(TicketUnitProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					TicketUnitProtocol ticketUnitProtocol = new TicketUnitProtocol();
					ProtoReader.NoteObject(ticketUnitProtocol, source);
					obj = ticketUnitProtocol;
				}
				Dictionary<int, TicketUnit> dictionary = obj.Shops;
				Dictionary<int, TicketUnit> dictionary2 = dictionary;
				if (dictionary == null)
				{
					dictionary = new Dictionary<int, TicketUnit>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					Dictionary<int, TicketUnit> dictionary3 = dictionary;
					KeyValuePair<int, TicketUnit> keyValuePair = default(KeyValuePair<int, TicketUnit>);
					KeyValuePair<int, TicketUnit> keyValuePair2 = keyValuePair;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The entry reader fills the default seed; the returned pair is what gets
					// added.
					KeyValuePair<int, TicketUnit> keyValuePair3 = ReadTicketUnitEntry(keyValuePair2, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, TicketUnit>>)dictionary3).Add(keyValuePair3);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				dictionary2 = ((dictionary2 == dictionary) ? null : dictionary);
				if (dictionary2 != null)
				{
					obj.Shops = dictionary2;
				}
			}
			else
			{
				if (obj == null)
				{
					TicketUnitProtocol ticketUnitProtocol2 = new TicketUnitProtocol();
					ProtoReader.NoteObject(ticketUnitProtocol2, source);
					obj = ticketUnitProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			TicketUnitProtocol ticketUnitProtocol3 = new TicketUnitProtocol();
			ProtoReader.NoteObject(ticketUnitProtocol3, source);
			obj = ticketUnitProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Same dictionary layout as the TicketUnit writer, with TicketJewel values.
	/// </summary>
	private static void Write(TicketJewelProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(TicketJewelProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(TicketJewelProtocol), obj.GetType());
		}
		Dictionary<int, TicketJewel> shops = obj.Shops;
		if (shops != null)
		{
			foreach (KeyValuePair<int, TicketJewel> item in shops)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(null, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}

	/// <summary>
	/// Reads TicketJewel pairs into Shops; a new dictionary is assigned only when Shops was null on
	/// entry.
	/// </summary>
	private static TicketJewelProtocol ReadTicketJewelProtocol(TicketJewelProtocol obj, ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (obj == null)
				{
					TicketJewelProtocol ticketJewelProtocol = new TicketJewelProtocol();
					ProtoReader.NoteObject(ticketJewelProtocol, source);
					obj = ticketJewelProtocol;
				}
				Dictionary<int, TicketJewel> dictionary = obj.Shops;
				Dictionary<int, TicketJewel> dictionary2 = dictionary;
				if (dictionary == null)
				{
					dictionary = new Dictionary<int, TicketJewel>();
				}
				int field = source.FieldNumber;
				bool flag;
				do
				{
					Dictionary<int, TicketJewel> dictionary3 = dictionary;
					KeyValuePair<int, TicketJewel> keyValuePair = default(KeyValuePair<int, TicketJewel>);
					KeyValuePair<int, TicketJewel> keyValuePair2 = keyValuePair;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// The returned pair's key decides the dictionary slot; a repeated key in the
					// stream throws on the Add below.
					KeyValuePair<int, TicketJewel> keyValuePair3 = ReadTicketJewelEntry(keyValuePair2, source);
					ProtoReader.EndSubItem(token, source);
					((ICollection<KeyValuePair<int, TicketJewel>>)dictionary3).Add(keyValuePair3);
					flag = source.TryReadFieldHeader(field);
				}
				while (flag);
				dictionary2 = ((dictionary2 == dictionary) ? null : dictionary);
				if (dictionary2 != null)
				{
					obj.Shops = dictionary2;
				}
			}
			else
			{
				if (obj == null)
				{
					TicketJewelProtocol ticketJewelProtocol2 = new TicketJewelProtocol();
					ProtoReader.NoteObject(ticketJewelProtocol2, source);
					obj = ticketJewelProtocol2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			TicketJewelProtocol ticketJewelProtocol3 = new TicketJewelProtocol();
			ProtoReader.NoteObject(ticketJewelProtocol3, source);
			obj = ticketJewelProtocol3;
		}
		return obj;
	}

	/// <summary>
	/// Writes Skills as field 1 pair blocks keyed by int, following the same struct-pair bracketing
	/// as the other dictionary writers.
	/// </summary>
	private static void Write(ActiveSkillProtocol obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(ActiveSkillProtocol))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ActiveSkillProtocol), obj.GetType());
		}
		Dictionary<int, ActiveSkill> skills = obj.Skills;
		if (skills != null)
		{
			foreach (KeyValuePair<int, ActiveSkill> item in skills)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(null, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}
}
