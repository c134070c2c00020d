/*
 * Converts a set of message types to and from the protobuf wire format through protobuf-net's
 * low-level ProtoWriter and ProtoReader calls. Each Write method first rejects subclasses, then
 * emits only the fields that differ from their default, each as a field header followed by its
 * value. Each Read method loops over field headers until the reader reports none left. It creates
 * the target object lazily on the first field, skips unknown field numbers, and still returns a
 * new instance when the input holds no fields. Nested messages and list items are bracketed by
 * StartSubItem/EndSubItem, which frames them as length-delimited. The KeyValuePair overloads
 * encode one map entry as key in field 1 and value in field 2, delegating the value to its type's
 * own Write or Read method.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
public sealed partial class WtRSCProtocol : TypeModel {
/// <summary>
/// Writes the three int32 members as varint fields 1 to 3, skipping any member that is zero. For
/// example, values 5, 0 and 7 produce only headers 1 and 3, so a reader leaves the middle member
/// unassigned.
/// </summary>
private static void Write(global::GarsaTo.WaveUnit item, ProtoWriter dest) {
		// Only the exact declared type is accepted, because a subclass would lose every member
		// this method does not know about.
		if(((global::GarsaTo.WaveUnit)item).GetType() != typeof(global::GarsaTo.WaveUnit)) ThrowUnexpectedSubtype(typeof(global::GarsaTo.WaveUnit), ((global::GarsaTo.WaveUnit)item).GetType());
		global::System.Int32 field1Value;
		field1Value = ((global::GarsaTo.WaveUnit)item).__n4bf5122f344554c53bde2ebb;
		// Zero is the protobuf default for int32, so leaving it out keeps the message short
		// without changing what a standard reader decodes.
		if (field1Value != 0) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field1Value, dest);
		}
		global::System.Int32 field2Value;
		field2Value = ((global::GarsaTo.WaveUnit)item).__ndbc1b4c900ffe48d575b5da5;
		if (field2Value != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field2Value, dest);
		}
		global::System.Int32 field3Value;
		field3Value = ((global::GarsaTo.WaveUnit)item).__n084fed08b978af4d7d196a74;
		if (field3Value != 0) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field3Value, dest);
		}
	}
/// <summary>
/// A non-null value is merged into, with later fields overwriting earlier ones. A null value makes
/// the method build a new object. The loop stops when ReadFieldHeader returns 0, which happens at
/// the end of the stream or at the end of the enclosing sub-item.
/// </summary>
private static global::GarsaTo.WaveUnit ReadWaveUnit(global::GarsaTo.WaveUnit value, ProtoReader source) {
			int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				default:
					// Unknown field numbers still force creation, so the caller gets an object
					// back even if every field was skipped.
					if(value == null) { value = new global::GarsaTo.WaveUnit(); ProtoReader.NoteObject(value, source); }
					source.SkipField();
					continue;
				case 1:
	{
					if(value == null) { value = new global::GarsaTo.WaveUnit(); ProtoReader.NoteObject(value, source); }
						// fieldNumber is reused to hold the decoded value. This is harmless
						// because the loop condition overwrites it with the next header before it
						// is read again.
						fieldNumber = source.ReadInt32();
						value.__n4bf5122f344554c53bde2ebb = fieldNumber;
						continue;
				}
				case 2:
	{
					if(value == null) { value = new global::GarsaTo.WaveUnit(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__ndbc1b4c900ffe48d575b5da5 = fieldNumber;
						continue;
				}
				case 3:
	{
					if(value == null) { value = new global::GarsaTo.WaveUnit(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__n084fed08b978af4d7d196a74 = fieldNumber;
						continue;
				}
		}
	}
			// Reached when the input had no fields at all. The method then returns a
			// default-constructed instance rather than null.
			if(value == null) {
				value = new global::GarsaTo.WaveUnit();
				ProtoReader.NoteObject(value, source);
			}
		return value;
	}
/// <summary>
/// The list member is written as repeated field 1, with one header per element, and each element is
/// encoded as a length-delimited sub-message. A null list and an empty list both produce no output.
/// </summary>
private static void Write(global::GarsaTo.DungeonClearReward item, ProtoWriter dest) {
		if(((global::GarsaTo.DungeonClearReward)item).GetType() != typeof(global::GarsaTo.DungeonClearReward)) ThrowUnexpectedSubtype(typeof(global::GarsaTo.DungeonClearReward), ((global::GarsaTo.DungeonClearReward)item).GetType());
		global::System.Collections.Generic.List<global::GarsaTo.DungeonClearRewardItem> rewardItems;
		rewardItems = ((global::GarsaTo.DungeonClearReward)item).__n4bf5122f344554c53bde2ebb;
		if (rewardItems != null) {
			foreach (global::GarsaTo.DungeonClearRewardItem rewardItem in rewardItems) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// StartSubItem reserves the length prefix and EndSubItem fills it in once the
				// item's size is known. The two must stay paired around the nested Write call.
				SubItemToken token = ProtoWriter.StartSubItem(rewardItem, dest);
				Write(rewardItem, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
	}
/// <summary>
/// Reads repeated field 1 into the list member, appending to any list the passed-in value already
/// holds.
/// </summary>
private static global::GarsaTo.DungeonClearReward ReadDungeonClearReward(global::GarsaTo.DungeonClearReward value, ProtoReader source) {
			int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				default:
					if(value == null) { value = new global::GarsaTo.DungeonClearReward(); ProtoReader.NoteObject(value, source); }
					source.SkipField();
					continue;
				case 1:
	{
					if(value == null) { value = new global::GarsaTo.DungeonClearReward(); ProtoReader.NoteObject(value, source); }
		// The existing list is kept so that a merge appends to it instead of discarding elements
		// read earlier.
		List<global::GarsaTo.DungeonClearRewardItem> rewardItems = value.__n4bf5122f344554c53bde2ebb;
		List<global::GarsaTo.DungeonClearRewardItem> originalItems = rewardItems;
		if(rewardItems == null) rewardItems = new List<global::GarsaTo.DungeonClearRewardItem>();
		// Remembers the field number so that the do/while can keep consuming consecutive entries
		// of this same repeated field.
		int listFieldNumber = source.FieldNumber;
		// The first element's header was already read by the outer loop, so the body runs before
		// TryReadFieldHeader checks for the next one. For example, three back-to-back field-1
		// entries are read in one visit to this case. If another field interleaves, the outer loop
		// returns here later and keeps appending to the same list.
		do {
			List<global::GarsaTo.DungeonClearRewardItem> targetItems = rewardItems;
			// Each element is its own length-delimited block. StartSubItem limits the nested read
			// to that length, and EndSubItem moves the reader past it.
			SubItemToken subToken = ProtoReader.StartSubItem(source);
			// Passing null makes every element a new object rather than a merge into an earlier
			// one.
			global::GarsaTo.DungeonClearRewardItem rewardItem = ReadDungeonClearRewardItem(null, source);
			ProtoReader.EndSubItem(subToken, source);
			targetItems.Add(rewardItem);
		} while (source.TryReadFieldHeader(listFieldNumber));
		// If the list came from the object it is already attached, and originalItems becomes null
		// so no assignment happens. Only a freshly created list is stored back on the object.
		originalItems = (object)originalItems == (object)rewardItems ? null : rewardItems;
		if (originalItems != null) ((global::GarsaTo.DungeonClearReward)value).__n4bf5122f344554c53bde2ebb = originalItems;
						continue;
				}
		}
	}
			if(value == null) {
				value = new global::GarsaTo.DungeonClearReward();
				ProtoReader.NoteObject(value, source);
			}
		return value;
	}
/// <summary>
/// Same scheme as the three-field message, extended to a fourth int32 at field 4. Each field is
/// written only when nonzero.
/// </summary>
private static void Write(global::GarsaTo.DungeonClearRewardItem item, ProtoWriter dest) {
		if(((global::GarsaTo.DungeonClearRewardItem)item).GetType() != typeof(global::GarsaTo.DungeonClearRewardItem)) ThrowUnexpectedSubtype(typeof(global::GarsaTo.DungeonClearRewardItem), ((global::GarsaTo.DungeonClearRewardItem)item).GetType());
		global::System.Int32 field1Value;
		field1Value = ((global::GarsaTo.DungeonClearRewardItem)item).__n4bf5122f344554c53bde2ebb;
		if (field1Value != 0) {
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field1Value, dest);
		}
		global::System.Int32 field2Value;
		field2Value = ((global::GarsaTo.DungeonClearRewardItem)item).__ndbc1b4c900ffe48d575b5da5;
		if (field2Value != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field2Value, dest);
		}
		global::System.Int32 field3Value;
		field3Value = ((global::GarsaTo.DungeonClearRewardItem)item).__n084fed08b978af4d7d196a74;
		if (field3Value != 0) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field3Value, dest);
		}
		global::System.Int32 field4Value;
		field4Value = ((global::GarsaTo.DungeonClearRewardItem)item).__ne52d9c508c502347344d8c07;
		if (field4Value != 0) {
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(field4Value, dest);
		}
	}
/// <summary>
/// Fills the four int32 members from varint fields 1 to 4. A field that appears twice keeps its
/// last value.
/// </summary>
private static global::GarsaTo.DungeonClearRewardItem ReadDungeonClearRewardItem(global::GarsaTo.DungeonClearRewardItem value, ProtoReader source) {
			int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				default:
					if(value == null) { value = new global::GarsaTo.DungeonClearRewardItem(); ProtoReader.NoteObject(value, source); }
					source.SkipField();
					continue;
				case 1:
	{
					if(value == null) { value = new global::GarsaTo.DungeonClearRewardItem(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__n4bf5122f344554c53bde2ebb = fieldNumber;
						continue;
				}
				case 2:
	{
					if(value == null) { value = new global::GarsaTo.DungeonClearRewardItem(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__ndbc1b4c900ffe48d575b5da5 = fieldNumber;
						continue;
				}
				case 3:
	{
					if(value == null) { value = new global::GarsaTo.DungeonClearRewardItem(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__n084fed08b978af4d7d196a74 = fieldNumber;
						continue;
				}
				case 4:
	{
					if(value == null) { value = new global::GarsaTo.DungeonClearRewardItem(); ProtoReader.NoteObject(value, source); }
						fieldNumber = source.ReadInt32();
						value.__ne52d9c508c502347344d8c07 = fieldNumber;
						continue;
				}
		}
	}
			if(value == null) {
				value = new global::GarsaTo.DungeonClearRewardItem();
				ProtoReader.NoteObject(value, source);
			}
		return value;
	}
/// <summary>
/// The type has no serialized members, so a valid instance produces an empty message. Only the
/// exact-type check runs.
/// </summary>
private static void Write(global::GarsaTo.TWPushType item, ProtoWriter dest) {
		if(((global::GarsaTo.TWPushType)item).GetType() != typeof(global::GarsaTo.TWPushType)) ThrowUnexpectedSubtype(typeof(global::GarsaTo.TWPushType), ((global::GarsaTo.TWPushType)item).GetType());
	}
/// <summary>
/// With no known fields, every header present is skipped. The result is always a plain new
/// instance, or the passed-in one untouched.
/// </summary>
private static global::GarsaTo.TWPushType ReadTWPushType(global::GarsaTo.TWPushType value, ProtoReader source) {
			int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				default:
					if(value == null) { value = new global::GarsaTo.TWPushType(); ProtoReader.NoteObject(value, source); }
					source.SkipField();
					continue;
			}
		}
			if(value == null) {
				value = new global::GarsaTo.TWPushType();
				ProtoReader.NoteObject(value, source);
			}
		return value;
	}
/// <summary>
/// Both string members are written as length-delimited fields 1 and 2. Only null is omitted, so an
/// empty string is still written as a zero-length field.
/// </summary>
private static void Write(global::GarsaTo.PushMsg item, ProtoWriter dest) {
		if(((global::GarsaTo.PushMsg)item).GetType() != typeof(global::GarsaTo.PushMsg)) ThrowUnexpectedSubtype(typeof(global::GarsaTo.PushMsg), ((global::GarsaTo.PushMsg)item).GetType());
		global::System.String field1Text;
		field1Text = ((global::GarsaTo.PushMsg)item).__n4bf5122f344554c53bde2ebb;
		if (field1Text != null) {
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(field1Text, dest);
		}
		global::System.String field2Text;
		field2Text = ((global::GarsaTo.PushMsg)item).__ndbc1b4c900ffe48d575b5da5;
		if (field2Text != null) {
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			ProtoWriter.WriteString(field2Text, dest);
		}
	}
/// <summary>
/// Reads string fields 1 and 2 into the two members. Unknown fields are skipped.
/// </summary>
private static global::GarsaTo.PushMsg ReadPushMsg(global::GarsaTo.PushMsg value, ProtoReader source) {
			int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				default:
					if(value == null) { value = new global::GarsaTo.PushMsg(); ProtoReader.NoteObject(value, source); }
					source.SkipField();
					continue;
				case 1:
	{
					if(value == null) { value = new global::GarsaTo.PushMsg(); ProtoReader.NoteObject(value, source); }
		System.String field1Text = source.ReadString();
		// The null check keeps a merged object's current text if the reader yields no string. A
		// decoded empty string is still assigned.
		if(field1Text != null) value.__n4bf5122f344554c53bde2ebb = field1Text;
						continue;
				}
				case 2:
	{
					if(value == null) { value = new global::GarsaTo.PushMsg(); ProtoReader.NoteObject(value, source); }
		System.String field2Text = source.ReadString();
		if(field2Text != null) value.__ndbc1b4c900ffe48d575b5da5 = field2Text;
						continue;
				}
		}
	}
			if(value == null) {
				value = new global::GarsaTo.PushMsg();
				ProtoReader.NoteObject(value, source);
			}
		return value;
	}
/// <summary>
/// One dictionary entry is encoded as a small message. The key is always written to field 1, even
/// when it is zero, so the entry never loses its key. A null value leaves out field 2 entirely.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.Dungeon> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.Dungeon value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						// The value is length-delimited. The token from StartSubItem must be
						// passed to EndSubItem after the nested Write so that the length prefix
						// can be filled in.
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Starts from the incoming pair's key and value, so a field missing from the input keeps the
/// incoming part. For example, an entry containing only field 1 = 4, read into a default pair,
/// yields key 4 with a null value.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.Dungeon> ReadDungeonEntry(KeyValuePair<int, global::GarsaTo.Dungeon> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.Dungeon value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								// A repeated key field overwrites the earlier one, so the last
								// occurrence wins.
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.Dungeon o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									// The current value is handed to ReadDungeon, so a second
									// field 2 in the same entry merges into the object built by
									// the first.
									global::GarsaTo.Dungeon tmp = ReadDungeon(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					// KeyValuePair is immutable, so a new pair is built from the collected key and
					// value and returned. The argument itself is not modified.
					kvp = new KeyValuePair<int, global::GarsaTo.Dungeon>(key,value);
					return kvp;
	}
/// <summary>
/// Same entry layout as the other map entries: the key is always written, and the TicketUnit value
/// is written only when non-null.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.TicketUnit> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.TicketUnit value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Decodes one entry of an int-to-TicketUnit map, defaulting to the parts of the incoming pair.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.TicketUnit> ReadTicketUnitEntry(KeyValuePair<int, global::GarsaTo.TicketUnit> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.TicketUnit value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.TicketUnit o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									global::GarsaTo.TicketUnit tmp = ReadTicketUnit(o, reader);
									ProtoReader.EndSubItem(token, reader);
										// Replaces the value only when the nested read produced an
										// object. Otherwise the incoming value stays.
										if(tmp != null) value = tmp;
								}
								break;
								// Unknown fields inside the entry are skipped, so only fields 1
								// and 2 affect the result.
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.TicketUnit>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-TicketJewel entry: the key as a varint in field 1, then the non-null value as a
/// sub-message in field 2.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.TicketJewel> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.TicketJewel value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-TicketJewel entry. Missing fields keep the key and value of the pair passed in.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.TicketJewel> ReadTicketJewelEntry(KeyValuePair<int, global::GarsaTo.TicketJewel> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.TicketJewel value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.TicketJewel o = value;
									// The nested read is confined to the sub-item's length, so a
									// malformed value cannot consume the fields that follow it in
									// the entry.
									SubItemToken token = ProtoReader.StartSubItem(reader);
									global::GarsaTo.TicketJewel tmp = ReadTicketJewel(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.TicketJewel>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-ActiveSkill entry, with the key always present and the value present only when
/// non-null.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.ActiveSkill> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.ActiveSkill value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-ActiveSkill entry. A value already present in the incoming pair is merged into
/// rather than replaced.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.ActiveSkill> ReadActiveSkillEntry(KeyValuePair<int, global::GarsaTo.ActiveSkill> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.ActiveSkill value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.ActiveSkill o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									// ReadActiveSkill gets the current value, so fields from the
									// input overwrite members of the existing object.
									global::GarsaTo.ActiveSkill tmp = ReadActiveSkill(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.ActiveSkill>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-Unit entry. A zero key is still written, because the header is emitted without
/// a default check.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.Unit> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.Unit value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-Unit entry and returns a new pair built from the last key and value seen.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.Unit> ReadUnitEntry(KeyValuePair<int, global::GarsaTo.Unit> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.Unit value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.Unit o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									// The nested Unit read merges into the incoming value and
									// stops at the end of the length-delimited block.
									global::GarsaTo.Unit tmp = ReadUnit(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.Unit>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-Jewel entry: key in field 1 and, if non-null, the value as a length-delimited
/// field 2.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.Jewel> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.Jewel value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-Jewel entry. With no fields present, the incoming pair is returned unchanged in
/// content.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.Jewel> ReadJewelEntry(KeyValuePair<int, global::GarsaTo.Jewel> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.Jewel value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.Jewel o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									global::GarsaTo.Jewel tmp = ReadJewel(o, reader);
									ProtoReader.EndSubItem(token, reader);
										// Keeps the previous Jewel if the nested read returned
										// null.
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.Jewel>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-Equipment entry with the same key-then-value field order as the other entry
/// writers.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.Equipment> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.Equipment value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-Equipment entry. Fields may arrive in either order, since each is handled
/// independently by its case.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.Equipment> ReadEquipmentEntry(KeyValuePair<int, global::GarsaTo.Equipment> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.Equipment value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.Equipment o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									// The incoming Equipment, if any, receives the decoded fields
									// in place of a new object.
									global::GarsaTo.Equipment tmp = ReadEquipment(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.Equipment>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-UnitFragment entry. A null fragment leaves the entry with only its key.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.UnitFragment> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.UnitFragment value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
/// <summary>
/// Reads an int-to-UnitFragment entry. Key and value default to the parts of the pair passed in.
/// </summary>
private static KeyValuePair<int, global::GarsaTo.UnitFragment> ReadUnitFragmentEntry(KeyValuePair<int, global::GarsaTo.UnitFragment> kvp, ProtoReader reader) {
					int key = kvp.Key;
					global::GarsaTo.UnitFragment value = kvp.Value;
					int field;
					while((field = reader.ReadFieldHeader()) > 0) switch(field) {
								case 1: key = reader.ReadInt32(); break;
								case 2: {
										global::GarsaTo.UnitFragment o = value;
									SubItemToken token = ProtoReader.StartSubItem(reader);
									// The fragment's bytes are read inside the sub-item bounds,
									// and EndSubItem then positions the reader after them.
									global::GarsaTo.UnitFragment tmp = ReadUnitFragment(o, reader);
									ProtoReader.EndSubItem(token, reader);
										if(tmp != null) value = tmp;
								}
								break;
								default: reader.SkipField(); break;
						}
					kvp = new KeyValuePair<int, global::GarsaTo.UnitFragment>(key,value);
					return kvp;
	}
/// <summary>
/// Writes an int-to-SkillEffect entry: the varint key first, then the non-null effect framed by
/// StartSubItem and EndSubItem.
/// </summary>
private static void Write(KeyValuePair<int, global::GarsaTo.SkillEffect> kvp, ProtoWriter writer) {
					int key = kvp.Key;
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(key, writer);
					global::GarsaTo.SkillEffect value = kvp.Value;
				if(value != null) {
						ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
						SubItemToken token = ProtoWriter.StartSubItem(value, writer);
						Write(value, writer);
						ProtoWriter.EndSubItem(token, writer);
				}
	}
}
