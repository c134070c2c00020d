/*
 * Serializes and deserializes single map entries for several dictionary types under protobuf-net,
 * using the protobuf map-entry layout where the key is field 1 and the value is field 2. Each
 * Write overload emits one entry's fields and is chosen by C# overload resolution from the pair's
 * key and value types. Each Read...Entry method starts from the pair it is given, reads fields
 * until the entry's sub-item ends, and returns a new pair, so fields absent from the data keep
 * their incoming values. Message values are framed as length-delimited sub-items and handed to
 * per-type Write and Read methods of this class. GetKeyImpl maps a CLR type to its registered
 * numeric key through the static knownTypes lookup.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class WtRSCProtocol : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes one long-keyed entry. Example: key 42 gives the field-1 varint header byte 0x08 (1
    /// shifted left 3, wire type 0) followed by the varint 42, and a present value adds header byte
    /// 0x12 (field 2, wire type 2) and a length-prefixed body.
    /// </summary>
    private static void Write(KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo> kv, ProtoWriter writer)
    {
        long key = kv.Key;
        // The key is written even when it is 0, so every entry from this method carries field 1.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt64(key, writer);
        global::GarsaTo.FixedEquipmentInfo value = kv.Value;
        // A null value leaves field 2 out. The reader then keeps whatever value its caller passed
        // in, so a null does not come back as an explicit null marker.
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            // The length prefix of field 2 covers exactly what is written between StartSubItem and
            // EndSubItem, so the token must be closed with this same writer after the nested
            // write.
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            // Overload resolution picks the FixedEquipmentInfo writer here, not this KeyValuePair
            // overload, because the argument is the value alone.
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads one entry body. The loop ends when ReadFieldHeader returns 0 at the end of the current
    /// sub-item, so fields may come in any order and either may be missing.
    /// </summary>
    private static KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo> ReadFixedEquipmentInfoEntry(KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo> kv, ProtoReader reader)
    {
        long key = kv.Key;
        global::GarsaTo.FixedEquipmentInfo value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    // If field 1 occurs more than once, the last occurrence wins.
                    key = reader.ReadInt64();
                    break;
                case 2:
                    // Passing the current value in lets a repeated field 2 merge into the object
                    // read earlier instead of replacing it.
                    global::GarsaTo.FixedEquipmentInfo subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.FixedEquipmentInfo newValue1 = ReadFixedEquipmentInfo(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    // A null result keeps the previous value, which is the incoming kv.Value if
                    // field 2 has not been seen yet.
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    // Unknown field numbers are skipped, so extra fields from a sender with a
                    // wider schema do not stop the entry from parsing.
                    reader.SkipField();
                    break;
            }
        }
        // KeyValuePair is immutable, so a new pair is built; callers must use the returned pair,
        // not the argument.
        kv = new KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo>(key, value);
        return kv;
    }

    /// <summary>
    /// Same layout as the FixedEquipmentInfo entry: a long key as a field-1 varint and a
    /// FixedJewelInfo as a length-delimited field 2 that is omitted when null.
    /// </summary>
    private static void Write(KeyValuePair<long, global::GarsaTo.FixedJewelInfo> kv, ProtoWriter writer)
    {
        long key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt64(key, writer);
        global::GarsaTo.FixedJewelInfo value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Same loop as the FixedEquipmentInfo reader: last field-1 value wins, field 2 merges into the
    /// current value, and unknown fields are skipped.
    /// </summary>
    private static KeyValuePair<long, global::GarsaTo.FixedJewelInfo> ReadFixedJewelInfoEntry(KeyValuePair<long, global::GarsaTo.FixedJewelInfo> kv, ProtoReader reader)
    {
        long key = kv.Key;
        global::GarsaTo.FixedJewelInfo value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt64();
                    break;
                case 2:
                    global::GarsaTo.FixedJewelInfo subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.FixedJewelInfo newValue1 = ReadFixedJewelInfo(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<long, global::GarsaTo.FixedJewelInfo>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry with a PushMsgInfo value. WriteInt32 uses plain varint, not zigzag, so a
    /// negative key such as -1 is sign-extended and takes ten bytes on the wire.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.PushMsgInfo> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.PushMsgInfo value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads the int key with ReadInt32 to match the writer. A value missing from the data leaves
    /// the caller's kv.Value in the result.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.PushMsgInfo> ReadPushMsgInfoEntry(KeyValuePair<int, global::GarsaTo.PushMsgInfo> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.PushMsgInfo value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.PushMsgInfo subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.PushMsgInfo newValue1 = ReadPushMsgInfo(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.PushMsgInfo>(key, value);
        return kv;
    }

    /// <summary>
    /// Both fields are optional here, and only null is tested. Example: ("", null) writes field 1
    /// with length 0 and no field 2, while (null, "x") writes only field 2.
    /// </summary>
    private static void Write(KeyValuePair<string, string> kv, ProtoWriter writer)
    {
        string key = kv.Key;
        if(key != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(key, writer);}
        string value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);}
    }

    /// <summary>
    /// A key or value absent from the data keeps the incoming pair's string, so an entry with only
    /// field 2 returns kv.Key unchanged.
    /// </summary>
    private static KeyValuePair<string, string> ReadStringEntry(KeyValuePair<string, string> kv, ProtoReader reader)
    {
        string key = kv.Key;
        string value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    string subValue1 = reader.ReadString();
                    // A null ReadString result does not overwrite a key already held.
                    if(subValue1 != null)
                    {
                        key = subValue1;
                    }
                    break;
                case 2:
                    string newValue2 = reader.ReadString();
                    if(newValue2 != null)
                    {
                        value = newValue2;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<string, string>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry with a TicketEquipment value, encoded as varint field 1 and a
    /// length-delimited field 2 that is skipped when null.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.TicketEquipment> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.TicketEquipment value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads a TicketEquipment entry. A second field 2 in the same entry merges into the object
    /// from the first, and the loop stops at the end of the sub-item.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.TicketEquipment> ReadTicketEquipmentEntry(KeyValuePair<int, global::GarsaTo.TicketEquipment> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.TicketEquipment value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.TicketEquipment subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.TicketEquipment newValue1 = ReadTicketEquipment(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.TicketEquipment>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry with an AwakenedSkill value. The key is always written, while the value is
    /// written only when non-null.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.AwakenedSkill> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.AwakenedSkill value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads an AwakenedSkill entry and merges each field-2 occurrence into the value held so far.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.AwakenedSkill> ReadAwakenedSkillEntry(KeyValuePair<int, global::GarsaTo.AwakenedSkill> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.AwakenedSkill value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.AwakenedSkill subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.AwakenedSkill newValue1 = ReadAwakenedSkill(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.AwakenedSkill>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry with a Pattern value, framed as a sub-item so the Pattern writer's output is
    /// length-prefixed.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.Pattern> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.Pattern value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads a Pattern entry. The starting key and value come from kv, so an empty entry body
    /// returns kv's contents.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.Pattern> ReadPatternEntry(KeyValuePair<int, global::GarsaTo.Pattern> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.Pattern value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.Pattern subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.Pattern newValue1 = ReadPattern(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.Pattern>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry with a Buff value, following the same field-1 key and field-2 sub-item
    /// layout.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.Buff> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.Buff value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads a Buff entry. ReadBuff receives the current value, so repeated field-2 occurrences
    /// accumulate into one object.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.Buff> ReadBuffEntry(KeyValuePair<int, global::GarsaTo.Buff> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.Buff value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.Buff subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.Buff newValue1 = ReadBuff(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.Buff>(key, value);
        return kv;
    }

    /// <summary>
    /// Int-keyed entry whose value is the nested LevelData type of Artifact, written through the
    /// LevelData overload inside the sub-item.
    /// </summary>
    private static void Write(KeyValuePair<int, global::GarsaTo.Artifact.LevelData> kv, ProtoWriter writer)
    {
        int key = kv.Key;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt32(key, writer);
        global::GarsaTo.Artifact.LevelData value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads a LevelData entry through ReadArtifactLevelData, keeping the incoming value when field
    /// 2 is absent.
    /// </summary>
    private static KeyValuePair<int, global::GarsaTo.Artifact.LevelData> ReadArtifactLevelDataEntry(KeyValuePair<int, global::GarsaTo.Artifact.LevelData> kv, ProtoReader reader)
    {
        int key = kv.Key;
        global::GarsaTo.Artifact.LevelData value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    key = reader.ReadInt32();
                    break;
                case 2:
                    global::GarsaTo.Artifact.LevelData subValue1 = value;
                    SubItemToken token1 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.Artifact.LevelData newValue1 = ReadArtifactLevelData(subValue1, reader);
                    ProtoReader.EndSubItem(token1, reader);
                    if(newValue1 != null)
                    {
                        value = newValue1;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<int, global::GarsaTo.Artifact.LevelData>(key, value);
        return kv;
    }

    /// <summary>
    /// String-keyed entry with a PushMsg value. A null key omits field 1, and a null value omits
    /// field 2.
    /// </summary>
    private static void Write(KeyValuePair<string, global::GarsaTo.PushMsg> kv, ProtoWriter writer)
    {
        string key = kv.Key;
        if(key != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(key, writer);}
        global::GarsaTo.PushMsg value = kv.Value;
        if(value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(value, writer);
            Write(value, writer);
            ProtoWriter.EndSubItem(token2, writer);}
    }

    /// <summary>
    /// Reads a PushMsg entry. A missing or null key keeps kv.Key, and a missing value keeps
    /// kv.Value.
    /// </summary>
    private static KeyValuePair<string, global::GarsaTo.PushMsg> ReadPushMsgEntry(KeyValuePair<string, global::GarsaTo.PushMsg> kv, ProtoReader reader)
    {
        string key = kv.Key;
        global::GarsaTo.PushMsg value = kv.Value;
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    string subValue1 = reader.ReadString();
                    if(subValue1 != null)
                    {
                        key = subValue1;
                    }
                    break;
                case 2:
                    // The current value is handed to ReadPushMsg so that a repeated field 2 merges
                    // rather than replaces.
                    global::GarsaTo.PushMsg subValue2 = value;
                    SubItemToken token2 = ProtoReader.StartSubItem(reader);
                    global::GarsaTo.PushMsg newValue2 = ReadPushMsg(subValue2, reader);
                    ProtoReader.EndSubItem(token2, reader);
                    if(newValue2 != null)
                    {
                        value = newValue2;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        kv = new KeyValuePair<string, global::GarsaTo.PushMsg>(key, value);
        return kv;
    }

    /// <summary>
    /// Maps a message type to its numeric key using knownTypes. Any type not found there gives -1, so
    /// callers must treat -1 as "unknown type" and not as a valid key.
    /// </summary>
    protected override int GetKeyImpl(System.Type type)
    {
        int key;
        // The lookup uses the type exactly as given, with no walk up its base types here, so a
        // type counts as known only if it is registered itself.
        if(WtRSCProtocol.knownTypes.TryGetValue(type, out key))
        {
            return key;}
        return -1;
    }

}
