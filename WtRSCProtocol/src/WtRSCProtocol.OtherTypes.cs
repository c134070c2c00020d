/*
 * Converts the GarsaTo game-data classes to and from protocol buffer bytes by hand, using
 * protobuf-net's ProtoWriter and ProtoReader. Each type has one Write overload and one ReadX
 * method. A writer first rejects any object whose runtime type is not exactly the declared type,
 * then emits fields in ascending field number. Nested messages, list elements and map entries
 * recurse into the matching Write overload, bracketed by StartSubItem and EndSubItem. A reader
 * loops over field headers until its message or sub-item ends, creating its object lazily or at
 * the end, and merges into any object passed in.
 */
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// Writers and readers for the GarsaTo types that no other part of this class holds, in the
/// layout of their neighbours: a zero, false or null field is not written, a list or map is one
/// repeated field with one length-prefixed entry each, and unknown fields are skipped.
/// </summary>
public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Emits nothing after the type check, so a GeneralProtocol has an empty body. When a parent
    /// nests it as a sub-item, it shows up only as a header and a length of 0.
    /// </summary>
    private static void Write(global::GarsaTo.GeneralProtocol obj, ProtoWriter dest)
    {
        // The comparison is on the exact runtime type. An instance of a class derived from
        // GeneralProtocol therefore throws through ThrowUnexpectedSubtype instead of being written
        // with only the base layout. Every Write overload below opens with the same guard, so no
        // overload ever writes a subclass.
        if (obj.GetType() != typeof(global::GarsaTo.GeneralProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.GeneralProtocol), obj.GetType());
    }

    /// <summary>
    /// Every header falls to the default branch, so no field of the input reaches the object. The
    /// result depends only on whether the caller supplied obj: that instance comes back untouched,
    /// or a new one is made.
    /// </summary>
    private static global::GarsaTo.GeneralProtocol ReadGeneralProtocol(global::GarsaTo.GeneralProtocol obj, ProtoReader source)
    {
        int field;
        // ReadFieldHeader yields the next field number and yields 0 once the end of the enclosing
        // sub-item or stream is reached, which is what ends the loop. For input 08 05 the loop
        // sees field 1 once and then gets 0.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            // The instance is created only when the first header arrives. NoteObject registers the
            // new instance with the reader immediately after construction, before any value is
            // read into it; the readers below keep that order.
            if (obj == null)
            {
                obj = new global::GarsaTo.GeneralProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                // SkipField consumes the value according to the wire type carried by the header
                // just read. A length-delimited field with length 3 skips those 3 bytes, so the
                // next ReadFieldHeader lands on a real header instead of inside stale data.
                source.SkipField();
                break;
            }
        }
        // obj is still null here only when the caller passed null and the input held no fields at
        // all, as with a zero-length sub-item. The method then returns a default instance, so it
        // never returns null.
        if (obj == null)
        {
            obj = new global::GarsaTo.GeneralProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Gathers Package elements from field 1 into _PackageList. Field 1 is the only number acted
    /// on; every other field is skipped.
    /// </summary>
    private static global::GarsaTo.ShopPackageProtocol ReadShopPackageProtocol(global::GarsaTo.ShopPackageProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.ShopPackageProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    // The ?? keeps a list already on obj, whether it came from the caller or from
                    // an earlier run of this case. A second, non-adjacent group of field 1 entries
                    // therefore extends the same list, and a list on a passed-in object is
                    // appended to, never cleared.
                    System.Collections.Generic.List<global::GarsaTo.Package> list = obj._PackageList ?? new System.Collections.Generic.List<global::GarsaTo.Package>();
                    // The header that selected this case already stands for the first element,
                    // hence do rather than while. TryReadFieldHeader(field) consumes the next
                    // header only if it carries the same number. Adjacent entries 0A .. 0A .. 0A
                    // .. are thus read in one visit, and any other header is left for the outer
                    // loop.
                    do
                    {
                        // StartSubItem reads the element's length prefix and bounds the reader to
                        // that many bytes. The element reader's header loop then stops at the
                        // element's end. EndSubItem must follow each element to restore the outer
                        // bound, so the pair always brackets exactly one element.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // null is passed so every element is a new Package, unrelated to elements
                        // already in the list. An element with zero bytes still yields a Package
                        // with default fields and is added, so empty elements keep their place in
                        // the list.
                        list.Add(ReadPackage(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    // The assignment attaches a list created by the ?? on first use. When the list
                    // was already attached, it re-stores the same reference.
                    obj._PackageList = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.ShopPackageProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes each PackageItem of _PackageItemList as field 2, header byte (2&lt;&lt;3)|2 = 0x12,
    /// followed by that item's length and bytes. A null list and an empty list both produce no
    /// output, so the two cannot be told apart once the bytes are read back.
    /// </summary>
    private static void Write(global::GarsaTo.ShopPackageDetailProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.ShopPackageDetailProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.ShopPackageDetailProtocol), obj.GetType());
        if (obj._PackageItemList != null)
        {
            foreach (global::GarsaTo.PackageItem item in obj._PackageItemList)
            {
                // Elements go out in list order and the reader appends them in the order read, so
                // the list order survives a round trip.
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                // The item is handed to StartSubItem as the object being nested. The nested Write
                // then emits the item's own fields, and EndSubItem completes the length that
                // precedes them; calling Write outside this pair would leave the field without a
                // valid length.
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Mirrors the writer's layout: field 2 fills _PackageItemList. Field 1, or any number other
    /// than 2, is skipped, so data sent under field 1 is lost.
    /// </summary>
    private static global::GarsaTo.ShopPackageDetailProtocol ReadShopPackageDetailProtocol(global::GarsaTo.ShopPackageDetailProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.ShopPackageDetailProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 2:
                {
                    // A non-adjacent second group of field 2 entries lands in the same list
                    // through this ??, because the first group already attached it to obj.
                    System.Collections.Generic.List<global::GarsaTo.PackageItem> list = obj._PackageItemList ?? new System.Collections.Generic.List<global::GarsaTo.PackageItem>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Each element is read by ReadPackageItem from null, inside the bounds set
                        // by StartSubItem. The element's loop ends at its own length and never
                        // consumes the next element's header.
                        list.Add(ReadPackageItem(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj._PackageItemList = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.ShopPackageDetailProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Serializes the int-keyed map in __n4bf5122f344554c53bde2ebb as repeated field 1, one
    /// length-delimited entry per pair, with the pair written by the KeyValuePair&lt;int,
    /// LegendEffect&gt; overload. Entry order follows Dictionary enumeration, which has no meaning
    /// once the entries are read back into a dictionary.
    /// </summary>
    private static void Write(global::GarsaTo.LegendEffectProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.LegendEffectProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.LegendEffectProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // null is passed as the nested object because the entry is a KeyValuePair struct
                // rather than a reference the writer could be given. The length prefix is still
                // completed by EndSubItem after the pair is written.
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Rebuilds the map from field 1 entries, each a sub-item holding one key/value pair. When a
    /// passed-in object already has a map, the new pairs are added to that map instead of replacing
    /// it.
    /// </summary>
    private static global::GarsaTo.LegendEffectProtocol ReadLegendEffectProtocol(global::GarsaTo.LegendEffectProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.LegendEffectProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    // Reuses an existing map, so entries from a caller-supplied object and entries
                    // from the input end up in one dictionary.
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.LegendEffect> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.LegendEffect>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // The entry reader is handed default(KeyValuePair<int, LegendEffect>), key
                        // 0 and value null, as its starting pair. It runs inside the sub-item's
                        // length bound.
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect> entry = ReadLegendEffectEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect>), source);
                        // EndSubItem runs before the Add. The reader's bounds are therefore
                        // already restored if the Add below throws.
                        ProtoReader.EndSubItem(token, source);
                        // Dictionary.Add throws ArgumentException for a key that is already
                        // present. Two entries with key 5 in one message abort the whole read
                        // instead of the later one overwriting. The same happens when a passed-in
                        // map already holds a key the input repeats.
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.LegendEffectProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the other map writers, but the values are EnemyPositionList objects. A map
    /// with three keys produces three consecutive field-1 entries, each beginning with byte 0x0A
    /// and its own length.
    /// </summary>
    private static void Write(global::GarsaTo.EnemyPositionProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.EnemyPositionProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.EnemyPositionProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads int-keyed EnemyPositionList entries from field 1 into __n4bf5122f344554c53bde2ebb. A
    /// duplicate key anywhere in the input ends the read with the Dictionary.Add exception.
    /// </summary>
    private static global::GarsaTo.EnemyPositionProtocol ReadEnemyPositionProtocol(global::GarsaTo.EnemyPositionProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.EnemyPositionProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.EnemyPositionList> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.EnemyPositionList>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // The starting pair is key 0 with a null EnemyPositionList. The entry
                        // reader builds the actual pair from the bytes within the current
                        // sub-item.
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList> entry = ReadEnemyPositionListEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.EnemyPositionProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes no fields, so an InAppInfoProtocol always serializes to an empty body whatever the
    /// instance holds.
    /// </summary>
    private static void Write(global::GarsaTo.InAppInfoProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.InAppInfoProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.InAppInfoProtocol), obj.GetType());
    }

    /// <summary>
    /// Every field is skipped, whatever its number or wire type. The returned instance carries only
    /// what its constructor set, or what the passed-in object already held.
    /// </summary>
    private static global::GarsaTo.InAppInfoProtocol ReadInAppInfoProtocol(global::GarsaTo.InAppInfoProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.InAppInfoProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.InAppInfoProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Like InAppInfoProtocol, the body is always empty after the exact-type check.
    /// </summary>
    private static void Write(global::GarsaTo.SupportBeginnerBonusProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.SupportBeginnerBonusProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.SupportBeginnerBonusProtocol), obj.GetType());
    }

    /// <summary>
    /// Reading cannot change any member of SupportBeginnerBonusProtocol, because each header goes
    /// to SkipField.
    /// </summary>
    private static global::GarsaTo.SupportBeginnerBonusProtocol ReadSupportBeginnerBonusProtocol(global::GarsaTo.SupportBeginnerBonusProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.SupportBeginnerBonusProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.SupportBeginnerBonusProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the int → WaveDetail map as one field-1 entry per pair, through the
    /// KeyValuePair&lt;int, WaveDetail&gt; overload. A null map emits nothing.
    /// </summary>
    private static void Write(global::GarsaTo.WaveDetailProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.WaveDetailProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.WaveDetailProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Collects field 1 entries into the WaveDetail map. A caller-supplied map is extended, and a
    /// repeated key throws from Dictionary.Add.
    /// </summary>
    private static global::GarsaTo.WaveDetailProtocol ReadWaveDetailProtocol(global::GarsaTo.WaveDetailProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.WaveDetailProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.WaveDetail> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.WaveDetail>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Starts each entry from key 0 and a null WaveDetail; EndSubItem then
                        // restores the outer bound before the pair is stored.
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail> entry = ReadWaveDetailEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.WaveDetailProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the int → DungeonClearReward map held in __n4bf5122f344554c53bde2ebb, one
    /// length-delimited field-1 entry per pair.
    /// </summary>
    private static void Write(global::GarsaTo.DungeonClearRewardProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.DungeonClearRewardProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.DungeonClearRewardProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads DungeonClearReward entries from field 1; all other field numbers are skipped.
    /// </summary>
    private static global::GarsaTo.DungeonClearRewardProtocol ReadDungeonClearRewardProtocol(global::GarsaTo.DungeonClearRewardProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.DungeonClearRewardProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.DungeonClearReward> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.DungeonClearReward>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward> entry = ReadDungeonClearRewardEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward>), source);
                        ProtoReader.EndSubItem(token, source);
                        // Stored with Add, so a key seen twice stops the read with
                        // ArgumentException rather than keeping either value.
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.DungeonClearRewardProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// The keys here are long, so the KeyValuePair&lt;long, FixedUnitInfo&gt; overload writes each
    /// entry. Changing the key type would change which overload C# picks for the Write call below.
    /// </summary>
    private static void Write(global::GarsaTo.FixedUnitInfoProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedUnitInfoProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedUnitInfoProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads long-keyed FixedUnitInfo entries from field 1 into __n4bf5122f344554c53bde2ebb.
    /// </summary>
    private static global::GarsaTo.FixedUnitInfoProtocol ReadFixedUnitInfoProtocol(global::GarsaTo.FixedUnitInfoProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedUnitInfoProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedUnitInfo> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedUnitInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // The starting pair is key 0L with a null FixedUnitInfo, and the
                        // long-keyed entry reader fills it from the sub-item.
                        System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo> entry = ReadFixedUnitInfoEntry(default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedUnitInfoProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the long → FixedEquipmentInfo map as repeated field 1, entry by entry, in dictionary
    /// enumeration order.
    /// </summary>
    private static void Write(global::GarsaTo.FixedEquipmentInfoProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedEquipmentInfoProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedEquipmentInfoProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads FixedEquipmentInfo entries from field 1. As elsewhere, a map already on a passed-in
    /// object is appended to, and duplicate keys throw.
    /// </summary>
    private static global::GarsaTo.FixedEquipmentInfoProtocol ReadFixedEquipmentInfoProtocol(global::GarsaTo.FixedEquipmentInfoProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedEquipmentInfoProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedEquipmentInfo> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedEquipmentInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo> entry = ReadFixedEquipmentInfoEntry(default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedEquipmentInfoProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the long → FixedJewelInfo map, one field-1 entry (header 0x0A) per pair.
    /// </summary>
    private static void Write(global::GarsaTo.FixedJewelInfoProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedJewelInfoProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedJewelInfoProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads FixedJewelInfo entries from field 1; a read that ends without any field 1 leaves the
    /// map as it was on obj.
    /// </summary>
    private static global::GarsaTo.FixedJewelInfoProtocol ReadFixedJewelInfoProtocol(global::GarsaTo.FixedJewelInfoProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedJewelInfoProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedJewelInfo> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<long, global::GarsaTo.FixedJewelInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo> entry = ReadFixedJewelInfoEntry(default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedJewelInfoProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the int → PushMsgInfo map as repeated field 1. The values are PushMsgInfo objects,
    /// which themselves hold a string-keyed map written further below.
    /// </summary>
    private static void Write(global::GarsaTo.PushMsgInfoProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.PushMsgInfoProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.PushMsgInfoProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads int-keyed PushMsgInfo entries. Each value's inner map is read by the entry reader
    /// inside the same length bound.
    /// </summary>
    private static global::GarsaTo.PushMsgInfoProtocol ReadPushMsgInfoProtocol(global::GarsaTo.PushMsgInfoProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.PushMsgInfoProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.PushMsgInfo> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.PushMsgInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo> entry = ReadPushMsgInfoEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.PushMsgInfoProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes two nested messages: GameType as field 1 (header 0x0A) and ProtocolType as field 2
    /// (header 0x12). Each goes through the Write overload for its own type inside a
    /// length-delimited sub-item. A null member is left out entirely.
    /// </summary>
    private static void Write(global::GarsaTo.InitAccountProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.InitAccountProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.InitAccountProtocol), obj.GetType());
        if (obj.GameType != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(obj.GameType, dest);
            Write(obj.GameType, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        if (obj.ProtocolType != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(obj.ProtocolType, dest);
            Write(obj.ProtocolType, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Fields 1 and 2 each carry one nested message rather than a list, so a repeat of the same
    /// number does not add anything new.
    /// </summary>
    private static global::GarsaTo.InitAccountProtocol ReadInitAccountProtocol(global::GarsaTo.InitAccountProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.InitAccountProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The current GameType, possibly null, is handed to ReadSecProtoInt as its
                    // starting object. The assignment stores what that reader returns, so a second
                    // field 1 builds on the first result instead of starting from null.
                    obj.GameType = ReadSecProtoInt(obj.GameType, source);
                    ProtoReader.EndSubItem(token, source);
                }
                break;
            case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // Same handling as field 1, for ProtocolType: the existing value is passed in
                    // and the returned object replaces the reference.
                    obj.ProtocolType = ReadSecProtoInt(obj.ProtocolType, source);
                    ProtoReader.EndSubItem(token, source);
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.InitAccountProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the string → string map Formulas as repeated field 1, each pair written by the
    /// KeyValuePair&lt;string, string&gt; overload inside its own length-delimited entry.
    /// </summary>
    private static void Write(global::GarsaTo.FormulaProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FormulaProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FormulaProtocol), obj.GetType());
        if (obj.Formulas != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in obj.Formulas)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads Formulas from field 1. Entries go through ReadStringEntry starting from a pair whose
    /// key and value are both null.
    /// </summary>
    private static global::GarsaTo.FormulaProtocol ReadFormulaProtocol(global::GarsaTo.FormulaProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FormulaProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<string, string> map = obj.Formulas ?? new System.Collections.Generic.Dictionary<string, string>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<string, string> entry = ReadStringEntry(default(System.Collections.Generic.KeyValuePair<string, string>), source);
                        ProtoReader.EndSubItem(token, source);
                        // Dictionary<string, string>.Add throws ArgumentException for a repeated
                        // key, and ArgumentNullException if the entry reader returns a null key.
                        // Either one aborts the whole read.
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.Formulas = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FormulaProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes each RewardDataGroup in RewardDatas as field 1. Every group's own fields, including
    /// its nested RewardDataInfo list, sit inside that group's length prefix.
    /// </summary>
    private static void Write(global::GarsaTo.RewardDataProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.RewardDataProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.RewardDataProtocol), obj.GetType());
        if (obj.RewardDatas != null)
        {
            foreach (global::GarsaTo.RewardDataGroup item in obj.RewardDatas)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads RewardDataGroup elements from field 1, each starting from null. List order matches the
    /// order of the entries in the input.
    /// </summary>
    private static global::GarsaTo.RewardDataProtocol ReadRewardDataProtocol(global::GarsaTo.RewardDataProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.RewardDataProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.List<global::GarsaTo.RewardDataGroup> list = obj.RewardDatas ?? new System.Collections.Generic.List<global::GarsaTo.RewardDataGroup>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // A group with a nested list is read completely within its sub-item before
                        // the next field-1 header is tried, so its inner entries never leak into
                        // this outer list.
                        list.Add(ReadRewardDataGroup(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.RewardDatas = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.RewardDataProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the int → TicketEquipment map in __n4bf5122f344554c53bde2ebb as repeated field 1.
    /// </summary>
    private static void Write(global::GarsaTo.TicketEquipmentProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.TicketEquipmentProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TicketEquipmentProtocol), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads TicketEquipment entries from field 1, adding each pair once EndSubItem has returned
    /// the reader to this level.
    /// </summary>
    private static global::GarsaTo.TicketEquipmentProtocol ReadTicketEquipmentProtocol(global::GarsaTo.TicketEquipmentProtocol obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.TicketEquipmentProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.TicketEquipment> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.TicketEquipment>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment> entry = ReadTicketEquipmentEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment>), source);
                        ProtoReader.EndSubItem(token, source);
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.TicketEquipmentProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes each MetaInfo in Protocols as field 1; the whole WtRSC body is just that sequence of
    /// length-delimited entries.
    /// </summary>
    private static void Write(global::GarsaTo.WtRSC obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.WtRSC))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.WtRSC), obj.GetType());
        if (obj.Protocols != null)
        {
            foreach (global::GarsaTo.MetaInfo item in obj.Protocols)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads the Protocols list from field 1. Separate runs of field 1 entries, even with other
    /// fields between them, all end up in one list.
    /// </summary>
    private static global::GarsaTo.WtRSC ReadWtRSC(global::GarsaTo.WtRSC obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.WtRSC();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.List<global::GarsaTo.MetaInfo> list = obj.Protocols ?? new System.Collections.Generic.List<global::GarsaTo.MetaInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        list.Add(ReadMetaInfo(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.Protocols = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.WtRSC();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Field 1 arrives as a length-delimited string and is stored as a string in
    /// __n4bf5122f344554c53bde2ebb; nothing here turns it into a double. If field 1 occurs twice,
    /// the later string replaces the earlier.
    /// </summary>
    private static global::GarsaTo.SecProtoDouble ReadSecProtoDouble(global::GarsaTo.SecProtoDouble obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.SecProtoDouble();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.__n4bf5122f344554c53bde2ebb = source.ReadString();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.SecProtoDouble();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes exp as field 1 and energy as field 2, both varint. exp = 300 produces 08 AC 02, and
    /// energy = 0 adds nothing. A negative value such as -1 is written as a 10-byte varint, because
    /// int32 varints are sign-extended to 64 bits.
    /// </summary>
    private static void Write(global::GarsaTo.UserLevel obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.UserLevel))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UserLevel), obj.GetType());
        if (obj.exp != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.exp, dest);
        }
        if (obj.energy != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.energy, dest);
        }
    }

    /// <summary>
    /// Fields are accepted in any order and a later value of the same number wins. The input 08 05
    /// 08 07 leaves exp = 7.
    /// </summary>
    private static global::GarsaTo.UserLevel ReadUserLevel(global::GarsaTo.UserLevel obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.UserLevel();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.exp = source.ReadInt32();
                break;
            case 2:
                obj.energy = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.UserLevel();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes up to 14 fields of an AwakenedSkill. Enum members are cast to int and written as
    /// varints. The two float members use Fixed32 and always take 4 value bytes plus a one-byte
    /// header, whatever the value.
    /// </summary>
    private static void Write(global::GarsaTo.AwakenedSkill obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.AwakenedSkill))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.AwakenedSkill), obj.GetType());
        // __n4bf5122f344554c53bde2ebb is compared against 0, the enum's zero value. An enum member
        // whose underlying value is 0 is therefore never written, and reading back yields 0 for it
        // as well.
        if (obj.__n4bf5122f344554c53bde2ebb != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.__n4bf5122f344554c53bde2ebb, dest);
        }
        // A float compares equal to 0 for both 0.0f and -0.0f, so -0.0f is not written and comes
        // back as 0.0f. NaN is unequal to 0 and is written.
        if (obj.__ndbc1b4c900ffe48d575b5da5 != 0)
        {
            // Header (2<<3)|5 = 0x15, followed by the float's four little-endian bytes: 1.5f
            // becomes 15 00 00 C0 3F.
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.__ndbc1b4c900ffe48d575b5da5, dest);
        }
        if (obj.__ne52d9c508c502347344d8c07 != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__ne52d9c508c502347344d8c07, dest);
        }
        if (obj.__n67586e98fad27da0b9968bc0 != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__n67586e98fad27da0b9968bc0, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.pattern != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.pattern, dest);
        }
        if (obj.pattern_id != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.pattern_id, dest);
        }
        if (obj.effectId != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.effectId, dest);
        }
        if (obj.target != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.target, dest);
        }
        if (obj.equipment_type != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.equipment_type, dest);
        }
        if (obj.range_type != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.range_type, dest);
        }
        // Only true is written, as header 0x60 then 01. false is represented by the field's
        // absence, and the reader leaves is_rate untouched in that case.
        if (obj.is_rate)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.is_rate, dest);
        }
        if (obj.value != 0)
        {
            // Field 13 with wire type 5 gives header 0x6D, so value = 1.5f becomes 6D 00 00 C0 3F.
            ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.value, dest);
        }
        if (obj.stacked_skill != 0)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.stacked_skill, dest);
        }
    }

    /// <summary>
    /// Reads the 14 AwakenedSkill fields. Enum members take the raw Int32 through a cast, and C#
    /// accepts any int in an enum, so an undefined number such as 999 is stored as-is rather than
    /// rejected.
    /// </summary>
    private static global::GarsaTo.AwakenedSkill ReadAwakenedSkill(global::GarsaTo.AwakenedSkill obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.AwakenedSkill();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                // Field 1 and fields 5 to 7 are all read into members of type Pattern.PATTERN.
                obj.__n4bf5122f344554c53bde2ebb = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 2:
                obj.__ndbc1b4c900ffe48d575b5da5 = source.ReadSingle();
                break;
            case 3:
                obj.__ne52d9c508c502347344d8c07 = source.ReadInt32();
                break;
            case 4:
                obj.__n67586e98fad27da0b9968bc0 = source.ReadInt32();
                break;
            case 5:
                obj.type = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 6:
                obj.pattern = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 7:
                obj.pattern_id = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 8:
                obj.effectId = source.ReadInt32();
                break;
            case 9:
                obj.target = source.ReadInt32();
                break;
            case 10:
                // Field 10 is cast to Equipment.EQUIPMENT_TYPE and field 11 to
                // AwakenedSkill.RANGE_TYPE. Both are nested enum types defined on other classes.
                obj.equipment_type = (global::GarsaTo.Equipment.EQUIPMENT_TYPE)source.ReadInt32();
                break;
            case 11:
                obj.range_type = (global::GarsaTo.AwakenedSkill.RANGE_TYPE)source.ReadInt32();
                break;
            case 12:
                obj.is_rate = source.ReadBoolean();
                break;
            case 13:
                obj.value = source.ReadSingle();
                break;
            case 14:
                obj.stacked_skill = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.AwakenedSkill();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Pattern's five varint fields and its text as field 6, header (6&lt;&lt;3)|2 = 0x32,
    /// followed by the UTF-8 byte count and the bytes. A null text is omitted.
    /// </summary>
    private static void Write(global::GarsaTo.Pattern obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Pattern))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Pattern), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__n4bf5122f344554c53bde2ebb, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.purpose_type != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.purpose_type, dest);
        }
        if (obj.sprite_Index != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.sprite_Index, dest);
        }
        if (obj.animType != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.animType, dest);
        }
        if (obj.text != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            ProtoWriter.WriteString(obj.text, dest);
        }
    }

    /// <summary>
    /// Reads Pattern. type, purpose_type and animType are cast to PATTERN_TYPE, PURPOSE_TYPE and
    /// ACTION_FONT_ANIM, each nested in Pattern.
    /// </summary>
    private static global::GarsaTo.Pattern ReadPattern(global::GarsaTo.Pattern obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Pattern();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.__n4bf5122f344554c53bde2ebb = source.ReadInt32();
                break;
            case 2:
                obj.type = (global::GarsaTo.Pattern.PATTERN_TYPE)source.ReadInt32();
                break;
            case 3:
                obj.purpose_type = (global::GarsaTo.Pattern.PURPOSE_TYPE)source.ReadInt32();
                break;
            case 4:
                obj.sprite_Index = source.ReadInt32();
                break;
            case 5:
                obj.animType = (global::GarsaTo.Pattern.ACTION_FONT_ANIM)source.ReadInt32();
                break;
            case 6:
                // The last field-6 string in the input wins. Strings are not merged or
                // concatenated.
                obj.text = source.ReadString();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Pattern();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the six Buff fields as varints in field order 1 to 6. The enum members type, PATTERN
    /// and pattern_id are cast to int first.
    /// </summary>
    private static void Write(global::GarsaTo.Buff obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Buff))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Buff), obj.GetType());
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.PATTERN != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.PATTERN, dest);
        }
        if (obj.pattern_id != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.pattern_id, dest);
        }
        if (obj.pattern_rsc_id != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.pattern_rsc_id, dest);
        }
        if (obj.intensity != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.intensity, dest);
        }
        if (obj.duration != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.duration, dest);
        }
    }

    /// <summary>
    /// Reads Buff. Field 1 is cast to Buff.BUFF_TYPE, and fields 2 and 3 to Pattern.PATTERN.
    /// </summary>
    private static global::GarsaTo.Buff ReadBuff(global::GarsaTo.Buff obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Buff();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.type = (global::GarsaTo.Buff.BUFF_TYPE)source.ReadInt32();
                break;
            case 2:
                obj.PATTERN = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 3:
                obj.pattern_id = (global::GarsaTo.Pattern.PATTERN)source.ReadInt32();
                break;
            case 4:
                obj.pattern_rsc_id = source.ReadInt32();
                break;
            case 5:
                obj.intensity = source.ReadInt32();
                break;
            case 6:
                obj.duration = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Buff();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// UnitCostPowerup has no written fields, so its serialized body is empty.
    /// </summary>
    private static void Write(global::GarsaTo.UnitCostPowerup obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.UnitCostPowerup))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitCostPowerup), obj.GetType());
    }

    /// <summary>
    /// All fields are skipped, so the instance returned has only its constructor's state or the
    /// passed-in object's state.
    /// </summary>
    private static global::GarsaTo.UnitCostPowerup ReadUnitCostPowerup(global::GarsaTo.UnitCostPowerup obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.UnitCostPowerup();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.UnitCostPowerup();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// UnitPowerupRate also serializes to an empty body after the type check.
    /// </summary>
    private static void Write(global::GarsaTo.UnitPowerupRate obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.UnitPowerupRate))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitPowerupRate), obj.GetType());
    }

    /// <summary>
    /// No field number is recognized, so nothing from the input changes a UnitPowerupRate.
    /// </summary>
    private static global::GarsaTo.UnitPowerupRate ReadUnitPowerupRate(global::GarsaTo.UnitPowerupRate obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.UnitPowerupRate();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.UnitPowerupRate();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Achievement. PurposeType and Category are enums cast to int; name and description are
    /// strings under fields 7 and 8, with headers 0x3A and 0x42. The rest are plain int varints.
    /// </summary>
    private static void Write(global::GarsaTo.Achievement obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Achievement))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Achievement), obj.GetType());
        if (obj.PurposeType != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.PurposeType, dest);
        }
        if (obj.Category != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.Category, dest);
        }
        if (obj.PurposeTarget != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.PurposeTarget, dest);
        }
        if (obj.AmountToFinish != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.AmountToFinish, dest);
        }
        if (obj.ConditionType != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.ConditionType, dest);
        }
        if (obj.icon_id != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.icon_id, dest);
        }
        if (obj.name != null)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            ProtoWriter.WriteString(obj.name, dest);
        }
        if (obj.description != null)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
            ProtoWriter.WriteString(obj.description, dest);
        }
        if (obj.grade_lv != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.grade_lv, dest);
        }
        if (obj.gems != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.gems, dest);
        }
        if (obj.bonus_type != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.bonus_type, dest);
        }
        if (obj.bonus_amount != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.bonus_amount, dest);
        }
    }

    /// <summary>
    /// Reads Achievement. Field 1 is cast to Achievement.PURPOSE_TYPE and field 2 to
    /// Achievement.CATEGORY; ConditionType and bonus_type stay plain ints.
    /// </summary>
    private static global::GarsaTo.Achievement ReadAchievement(global::GarsaTo.Achievement obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Achievement();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.PurposeType = (global::GarsaTo.Achievement.PURPOSE_TYPE)source.ReadInt32();
                break;
            case 2:
                obj.Category = (global::GarsaTo.Achievement.CATEGORY)source.ReadInt32();
                break;
            case 3:
                obj.PurposeTarget = source.ReadInt32();
                break;
            case 4:
                obj.AmountToFinish = source.ReadInt32();
                break;
            case 5:
                obj.ConditionType = source.ReadInt32();
                break;
            case 6:
                obj.icon_id = source.ReadInt32();
                break;
            case 7:
                obj.name = source.ReadString();
                break;
            case 8:
                obj.description = source.ReadString();
                break;
            case 9:
                obj.grade_lv = source.ReadInt32();
                break;
            case 10:
                obj.gems = source.ReadInt32();
                break;
            case 11:
                obj.bonus_type = source.ReadInt32();
                break;
            case 12:
                obj.bonus_amount = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Achievement();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Dungeon's scalar fields 1 to 5, then every Stage in stages as field 6 (header 0x32),
    /// each within its own length-delimited sub-item.
    /// </summary>
    private static void Write(global::GarsaTo.Dungeon obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Dungeon))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Dungeon), obj.GetType());
        if (obj.dungeonId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.dungeonId, dest);
        }
        if (obj.category != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.category, dest);
        }
        if (obj.actIdx != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.actIdx, dest);
        }
        // opened and Rewarded are written only when true. A Dungeon with both false carries
        // neither field.
        if (obj.opened)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.opened, dest);
        }
        if (obj.Rewarded)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.Rewarded, dest);
        }
        if (obj.stages != null)
        {
            foreach (global::GarsaTo.Stage item in obj.stages)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads Dungeon, including its stages list from field 6. category is cast to
    /// Dungeon.DUNGEON_CATEGORY.
    /// </summary>
    private static global::GarsaTo.Dungeon ReadDungeon(global::GarsaTo.Dungeon obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Dungeon();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.dungeonId = source.ReadInt32();
                break;
            case 2:
                obj.category = (global::GarsaTo.Dungeon.DUNGEON_CATEGORY)source.ReadInt32();
                break;
            case 3:
                obj.actIdx = source.ReadInt32();
                break;
            case 4:
                obj.opened = source.ReadBoolean();
                break;
            case 5:
                obj.Rewarded = source.ReadBoolean();
                break;
            case 6:
                {
                    // Appends to an existing stages list. Reading into a Dungeon that already has
                    // stages therefore yields the old stages followed by the new ones.
                    System.Collections.Generic.List<global::GarsaTo.Stage> list = obj.stages ?? new System.Collections.Generic.List<global::GarsaTo.Stage>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Each Stage is read from null within its own length bound by ReadStage.
                        list.Add(ReadStage(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.stages = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Dungeon();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes up to 19 Stage fields. Fields 1 to 15 use one-byte headers. Field 16 onward needs
    /// two, because 16&lt;&lt;3 = 128 no longer fits a single varint byte: squadNum = 2 is written
    /// as 80 01 02.
    /// </summary>
    private static void Write(global::GarsaTo.Stage obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Stage))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Stage), obj.GetType());
        if (obj.stageId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.stageId, dest);
        }
        if (obj.stage_idx != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.stage_idx, dest);
        }
        if (obj.category != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.category, dest);
        }
        // Opened, NewStage and ClearStage are each written as a varint 01 only when true.
        if (obj.Opened)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.Opened, dest);
        }
        if (obj.NewStage)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.NewStage, dest);
        }
        if (obj.ClearStage)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.ClearStage, dest);
        }
        if (obj.ClearStar != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.ClearStar, dest);
        }
        if (obj.RestrictionType != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.RestrictionType, dest);
        }
        if (obj.adventure_point != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.adventure_point, dest);
        }
        if (obj.boss_icon_rsc != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.boss_icon_rsc, dest);
        }
        if (obj.BossUnit != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.BossUnit, dest);
        }
        if (obj.rewardType != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rewardType, dest);
        }
        if (obj.rewardID != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rewardID, dest);
        }
        if (obj.rewardAmount != 0)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rewardAmount, dest);
        }
        if (obj.GAMEDATA_IDX != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.GAMEDATA_IDX, dest);
        }
        if (obj.squadNum != 0)
        {
            ProtoWriter.WriteFieldHeader(16, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.squadNum, dest);
        }
        if (obj.spotUid != 0)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.spotUid, dest);
        }
        if (obj.currentTowerId != 0)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.currentTowerId, dest);
        }
        if (obj.currentBossId != 0)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.currentBossId, dest);
        }
    }

    /// <summary>
    /// Reads Stage. category shares the Dungeon.DUNGEON_CATEGORY enum with Dungeon.category, and
    /// the remaining fields are int or bool.
    /// </summary>
    private static global::GarsaTo.Stage ReadStage(global::GarsaTo.Stage obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Stage();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.stageId = source.ReadInt32();
                break;
            case 2:
                obj.stage_idx = source.ReadInt32();
                break;
            case 3:
                obj.category = (global::GarsaTo.Dungeon.DUNGEON_CATEGORY)source.ReadInt32();
                break;
            case 4:
                obj.Opened = source.ReadBoolean();
                break;
            case 5:
                obj.NewStage = source.ReadBoolean();
                break;
            case 6:
                obj.ClearStage = source.ReadBoolean();
                break;
            case 7:
                obj.ClearStar = source.ReadInt32();
                break;
            case 8:
                obj.RestrictionType = source.ReadInt32();
                break;
            case 9:
                obj.adventure_point = source.ReadInt32();
                break;
            case 10:
                obj.boss_icon_rsc = source.ReadInt32();
                break;
            case 11:
                obj.BossUnit = source.ReadInt32();
                break;
            case 12:
                obj.rewardType = source.ReadInt32();
                break;
            case 13:
                obj.rewardID = source.ReadInt32();
                break;
            case 14:
                obj.rewardAmount = source.ReadInt32();
                break;
            case 15:
                obj.GAMEDATA_IDX = source.ReadInt32();
                break;
            case 16:
                obj.squadNum = source.ReadInt32();
                break;
            case 17:
                obj.spotUid = source.ReadInt32();
                break;
            case 18:
                obj.currentTowerId = source.ReadInt32();
                break;
            case 19:
                obj.currentBossId = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Stage();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// DungeonItem emits nothing after the type check.
    /// </summary>
    private static void Write(global::GarsaTo.DungeonItem obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.DungeonItem))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.DungeonItem), obj.GetType());
    }

    /// <summary>
    /// All DungeonItem fields on the wire are skipped.
    /// </summary>
    private static global::GarsaTo.DungeonItem ReadDungeonItem(global::GarsaTo.DungeonItem obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.DungeonItem();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.DungeonItem();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Package. i_type and type are both Package.PackageType values cast to int, under
    /// fields 1 and 2; resource_id is field 3.
    /// </summary>
    private static void Write(global::GarsaTo.Package obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Package))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Package), obj.GetType());
        if (obj.i_type != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.i_type, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.resource_id != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.resource_id, dest);
        }
    }

    /// <summary>
    /// Reads Package. Fields 1 and 2 are both cast to Package.PackageType and assigned to separate
    /// members.
    /// </summary>
    private static global::GarsaTo.Package ReadPackage(global::GarsaTo.Package obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Package();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.i_type = (global::GarsaTo.Package.PackageType)source.ReadInt32();
                break;
            case 2:
                obj.type = (global::GarsaTo.Package.PackageType)source.ReadInt32();
                break;
            case 3:
                obj.resource_id = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Package();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes PackageItem's three int fields. A PackageItem whose three fields are all 0 has an
    /// empty body, and its parent entry is then just 12 00.
    /// </summary>
    private static void Write(global::GarsaTo.PackageItem obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.PackageItem))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.PackageItem), obj.GetType());
        if (obj.index != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.index, dest);
        }
        if (obj.kind != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.kind, dest);
        }
        if (obj.__n084fed08b978af4d7d196a74 != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__n084fed08b978af4d7d196a74, dest);
        }
    }

    /// <summary>
    /// Reads PackageItem's three int fields. Any other number is skipped.
    /// </summary>
    private static global::GarsaTo.PackageItem ReadPackageItem(global::GarsaTo.PackageItem obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.PackageItem();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.index = source.ReadInt32();
                break;
            case 2:
                obj.kind = source.ReadInt32();
                break;
            case 3:
                obj.__n084fed08b978af4d7d196a74 = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.PackageItem();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Shop. currencyType is an enum cast to int under field 2; the other five members are
    /// plain int varints.
    /// </summary>
    private static void Write(global::GarsaTo.Shop obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Shop))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Shop), obj.GetType());
        if (obj.shopId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.shopId, dest);
        }
        if (obj.currencyType != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.currencyType, dest);
        }
        if (obj._type != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj._type, dest);
        }
        if (obj.packageKind != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.packageKind, dest);
        }
        if (obj.i_id != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.i_id, dest);
        }
        if (obj.goodsType_Type != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.goodsType_Type, dest);
        }
    }

    /// <summary>
    /// Reads Shop. Field 2 is cast to Shop.CurrencyType.
    /// </summary>
    private static global::GarsaTo.Shop ReadShop(global::GarsaTo.Shop obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Shop();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.shopId = source.ReadInt32();
                break;
            case 2:
                obj.currencyType = (global::GarsaTo.Shop.CurrencyType)source.ReadInt32();
                break;
            case 3:
                obj._type = source.ReadInt32();
                break;
            case 4:
                obj.packageKind = source.ReadInt32();
                break;
            case 5:
                obj.i_id = source.ReadInt32();
                break;
            case 6:
                obj.goodsType_Type = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Shop();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the 15 int members of ShopItem as varints, each skipped when 0. A ShopItem with only
    /// Amount = 1 becomes 78 01, since (15&lt;&lt;3)|0 = 120 = 0x78.
    /// </summary>
    private static void Write(global::GarsaTo.ShopItem obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.ShopItem))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.ShopItem), obj.GetType());
        if (obj.id != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.id, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.type, dest);
        }
        if (obj.count != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.count, dest);
        }
        if (obj.__n084fed08b978af4d7d196a74 != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__n084fed08b978af4d7d196a74, dest);
        }
        if (obj.__ne52d9c508c502347344d8c07 != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__ne52d9c508c502347344d8c07, dest);
        }
        if (obj.__ne77b9a9ae9e30b0dbdb6f510 != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__ne77b9a9ae9e30b0dbdb6f510, dest);
        }
        if (obj.scale != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.scale, dest);
        }
        if (obj.g_count != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.g_count, dest);
        }
        if (obj.buyLimitCount != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.buyLimitCount, dest);
        }
        if (obj.i_item != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.i_item, dest);
        }
        if (obj.i_goodsType != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.i_goodsType, dest);
        }
        if (obj.l_countMax != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.l_countMax, dest);
        }
        if (obj.GoodsID != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.GoodsID, dest);
        }
        if (obj.MajorVersion != 0)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.MajorVersion, dest);
        }
        if (obj.Amount != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.Amount, dest);
        }
    }

    /// <summary>
    /// Reads ShopItem. All 15 fields are int32 varints, and a repeated number keeps the last value
    /// read.
    /// </summary>
    private static global::GarsaTo.ShopItem ReadShopItem(global::GarsaTo.ShopItem obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.ShopItem();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.id = source.ReadInt32();
                break;
            case 2:
                obj.type = source.ReadInt32();
                break;
            case 3:
                obj.count = source.ReadInt32();
                break;
            case 4:
                obj.__n084fed08b978af4d7d196a74 = source.ReadInt32();
                break;
            case 5:
                obj.__ne52d9c508c502347344d8c07 = source.ReadInt32();
                break;
            case 6:
                obj.__ne77b9a9ae9e30b0dbdb6f510 = source.ReadInt32();
                break;
            case 7:
                obj.scale = source.ReadInt32();
                break;
            case 8:
                obj.g_count = source.ReadInt32();
                break;
            case 9:
                obj.buyLimitCount = source.ReadInt32();
                break;
            case 10:
                obj.i_item = source.ReadInt32();
                break;
            case 11:
                obj.i_goodsType = source.ReadInt32();
                break;
            case 12:
                obj.l_countMax = source.ReadInt32();
                break;
            case 13:
                obj.GoodsID = source.ReadInt32();
                break;
            case 14:
                obj.MajorVersion = source.ReadInt32();
                break;
            case 15:
                obj.Amount = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.ShopItem();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// EquipmentPowerupCost writes no fields, only the type check.
    /// </summary>
    private static void Write(global::GarsaTo.EquipmentPowerupCost obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.EquipmentPowerupCost))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.EquipmentPowerupCost), obj.GetType());
    }

    /// <summary>
    /// Every field of an incoming EquipmentPowerupCost is skipped.
    /// </summary>
    private static global::GarsaTo.EquipmentPowerupCost ReadEquipmentPowerupCost(global::GarsaTo.EquipmentPowerupCost obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.EquipmentPowerupCost();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.EquipmentPowerupCost();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// RewardRankArena writes nothing beyond the type check.
    /// </summary>
    private static void Write(global::GarsaTo.RewardRankArena obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.RewardRankArena))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.RewardRankArena), obj.GetType());
    }

    /// <summary>
    /// No RewardRankArena field is read; every header goes to SkipField.
    /// </summary>
    private static global::GarsaTo.RewardRankArena ReadRewardRankArena(global::GarsaTo.RewardRankArena obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.RewardRankArena();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.RewardRankArena();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes ActiveSkill. Three strings go under fields 2 to 4, and two nested messages under
    /// fields 9 and 10 (headers 0x4A and 0x52). The rest are int varints, with effectValue last as
    /// field 11.
    /// </summary>
    private static void Write(global::GarsaTo.ActiveSkill obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.ActiveSkill))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.ActiveSkill), obj.GetType());
        if (obj.skillId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.skillId, dest);
        }
        if (obj.__ndbc1b4c900ffe48d575b5da5 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(obj.__ndbc1b4c900ffe48d575b5da5, dest);
        }
        if (obj.__NAME != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(obj.__NAME, dest);
        }
        if (obj.description != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(obj.description, dest);
        }
        if (obj.__n4bf5122f344554c53bde2ebb != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__n4bf5122f344554c53bde2ebb, dest);
        }
        if (obj.scopeId != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.scopeId, dest);
        }
        if (obj.active_skill_pattern_info_Index != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.active_skill_pattern_info_Index, dest);
        }
        if (obj.__NEW_SHOT_DIST != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__NEW_SHOT_DIST, dest);
        }
        if (obj.__NEW_mv_spd != null)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
            // The nested __NEW_mv_spd is written by the Write overload for its own type, inside a
            // sub-item whose length EndSubItem completes.
            SubItemToken token = ProtoWriter.StartSubItem(obj.__NEW_mv_spd, dest);
            Write(obj.__NEW_mv_spd, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        if (obj.__NEW_PATTERN_ID != null)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(obj.__NEW_PATTERN_ID, dest);
            Write(obj.__NEW_PATTERN_ID, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        if (obj.effectValue != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.effectValue, dest);
        }
    }

    /// <summary>
    /// Reads ActiveSkill. The string and int fields are assigned directly, while fields 9 and 10
    /// are read as nested messages within their length bounds.
    /// </summary>
    private static global::GarsaTo.ActiveSkill ReadActiveSkill(global::GarsaTo.ActiveSkill obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.ActiveSkill();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.skillId = source.ReadInt32();
                break;
            case 2:
                obj.__ndbc1b4c900ffe48d575b5da5 = source.ReadString();
                break;
            case 3:
                obj.__NAME = source.ReadString();
                break;
            case 4:
                obj.description = source.ReadString();
                break;
            case 5:
                obj.__n4bf5122f344554c53bde2ebb = source.ReadInt32();
                break;
            case 6:
                obj.scopeId = source.ReadInt32();
                break;
            case 7:
                obj.active_skill_pattern_info_Index = source.ReadInt32();
                break;
            case 8:
                obj.__NEW_SHOT_DIST = source.ReadInt32();
                break;
            case 9:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The current __NEW_mv_spd, possibly null, is handed to ReadSecProtoInt as its
                    // starting object. The assignment keeps the object that reader returns.
                    obj.__NEW_mv_spd = ReadSecProtoInt(obj.__NEW_mv_spd, source);
                    ProtoReader.EndSubItem(token, source);
                }
                break;
            case 10:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    obj.__NEW_PATTERN_ID = ReadSecProtoInt(obj.__NEW_PATTERN_ID, source);
                    ProtoReader.EndSubItem(token, source);
                }
                break;
            case 11:
                obj.effectValue = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.ActiveSkill();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes up to 33 Unit fields. awaken_skills is written unpacked: one header 0x60 per element,
    /// so [3, 7] becomes 60 03 60 07. Fields 25 to 28 are Fixed32 floats, and field 33 needs the
    /// two-byte header 88 02.
    /// </summary>
    private static void Write(global::GarsaTo.Unit obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Unit))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Unit), obj.GetType());
        if (obj.rsc_id != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rsc_id, dest);
        }
        if (obj.tid != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.tid, dest);
        }
        if (obj.name != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(obj.name, dest);
        }
        if (obj.purpose_type != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.purpose_type, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.status != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.status, dest);
        }
        if (obj.img_id != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.img_id, dest);
        }
        if (obj.charImageID != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.charImageID, dest);
        }
        if (obj.resource != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.resource, dest);
        }
        if (obj.rsc_type != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rsc_type, dest);
        }
        if (obj.active_skill != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.active_skill, dest);
        }
        if (obj.awaken_skills != null)
        {
            // A null awaken_skills and an empty one both write nothing, so either reads back as
            // whatever list the target object already had.
            foreach (int item in obj.awaken_skills)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);
                ProtoWriter.WriteInt32(item, dest);
            }
        }
        if (obj.class_type != 0)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.class_type, dest);
        }
        if (obj.is_flip)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.is_flip, dest);
        }
        if (obj.rarity != 0)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rarity, dest);
        }
        if (obj.tier != 0)
        {
            ProtoWriter.WriteFieldHeader(16, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.tier, dest);
        }
        if (obj.icon_piece_id != 0)
        {
            ProtoWriter.WriteFieldHeader(17, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.icon_piece_id, dest);
        }
        if (obj.hp != 0)
        {
            ProtoWriter.WriteFieldHeader(18, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.hp, dest);
        }
        if (obj.attack != 0)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.attack, dest);
        }
        if (obj.defense != 0)
        {
            ProtoWriter.WriteFieldHeader(20, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.defense, dest);
        }
        if (obj.speed != 0)
        {
            ProtoWriter.WriteFieldHeader(21, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.speed, dest);
        }
        if (obj.hp_growth != 0)
        {
            ProtoWriter.WriteFieldHeader(22, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.hp_growth, dest);
        }
        if (obj.attack_growth != 0)
        {
            ProtoWriter.WriteFieldHeader(23, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.attack_growth, dest);
        }
        if (obj.defense_growth != 0)
        {
            ProtoWriter.WriteFieldHeader(24, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.defense_growth, dest);
        }
        if (obj.critical != 0)
        {
            // critical uses field 25 with wire type 5: (25<<3)|5 = 205, written as header CD 01
            // and then four float bytes.
            ProtoWriter.WriteFieldHeader(25, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.critical, dest);
        }
        if (obj.escape_block != 0)
        {
            ProtoWriter.WriteFieldHeader(26, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.escape_block, dest);
        }
        if (obj.up_speed != 0)
        {
            ProtoWriter.WriteFieldHeader(27, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.up_speed, dest);
        }
        if (obj.low_speed != 0)
        {
            ProtoWriter.WriteFieldHeader(28, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.low_speed, dest);
        }
        if (obj.sell_price != 0)
        {
            ProtoWriter.WriteFieldHeader(29, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.sell_price, dest);
        }
        if (obj.Tribe != 0)
        {
            ProtoWriter.WriteFieldHeader(30, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.Tribe, dest);
        }
        if (obj.m_grade != 0)
        {
            ProtoWriter.WriteFieldHeader(31, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.m_grade, dest);
        }
        if (obj.RscAttributeId != 0)
        {
            ProtoWriter.WriteFieldHeader(32, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.RscAttributeId, dest);
        }
        if (obj.underling_cost != 0)
        {
            ProtoWriter.WriteFieldHeader(33, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.underling_cost, dest);
        }
    }

    /// <summary>
    /// Reads Unit. Enum members are cast to Unit.PurposeType, Unit.AttributeType and
    /// Unit.ClassType; all others are int, bool, string or float.
    /// </summary>
    private static global::GarsaTo.Unit ReadUnit(global::GarsaTo.Unit obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Unit();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.rsc_id = source.ReadInt32();
                break;
            case 2:
                obj.tid = source.ReadInt32();
                break;
            case 3:
                obj.name = source.ReadString();
                break;
            case 4:
                obj.purpose_type = (global::GarsaTo.Unit.PurposeType)source.ReadInt32();
                break;
            case 5:
                obj.type = (global::GarsaTo.Unit.AttributeType)source.ReadInt32();
                break;
            case 6:
                obj.status = source.ReadInt32();
                break;
            case 7:
                obj.img_id = source.ReadInt32();
                break;
            case 8:
                obj.charImageID = source.ReadInt32();
                break;
            case 9:
                obj.resource = source.ReadInt32();
                break;
            case 10:
                obj.rsc_type = source.ReadInt32();
                break;
            case 11:
                obj.active_skill = source.ReadInt32();
                break;
            case 12:
                {
                    // awaken_skills is appended to, so entries from the input follow any ints
                    // already in a passed-in list.
                    System.Collections.Generic.List<int> list = obj.awaken_skills ?? new System.Collections.Generic.List<int>();
                    do
                    {
                        // Each element is read as a single varint after its own header. This case
                        // matches the writer's unpacked layout of one header per element.
                        list.Add(source.ReadInt32());
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.awaken_skills = list;
                }
                break;
            case 13:
                obj.class_type = (global::GarsaTo.Unit.ClassType)source.ReadInt32();
                break;
            case 14:
                obj.is_flip = source.ReadBoolean();
                break;
            case 15:
                obj.rarity = source.ReadInt32();
                break;
            case 16:
                obj.tier = source.ReadInt32();
                break;
            case 17:
                obj.icon_piece_id = source.ReadInt32();
                break;
            case 18:
                obj.hp = source.ReadInt32();
                break;
            case 19:
                obj.attack = source.ReadInt32();
                break;
            case 20:
                obj.defense = source.ReadInt32();
                break;
            case 21:
                obj.speed = source.ReadInt32();
                break;
            case 22:
                obj.hp_growth = source.ReadInt32();
                break;
            case 23:
                obj.attack_growth = source.ReadInt32();
                break;
            case 24:
                obj.defense_growth = source.ReadInt32();
                break;
            case 25:
                obj.critical = source.ReadSingle();
                break;
            case 26:
                obj.escape_block = source.ReadSingle();
                break;
            case 27:
                obj.up_speed = source.ReadSingle();
                break;
            case 28:
                obj.low_speed = source.ReadSingle();
                break;
            case 29:
                obj.sell_price = source.ReadInt32();
                break;
            case 30:
                obj.Tribe = source.ReadInt32();
                break;
            case 31:
                obj.m_grade = source.ReadInt32();
                break;
            case 32:
                obj.RscAttributeId = source.ReadInt32();
                break;
            case 33:
                obj.underling_cost = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Unit();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Equipment. type and rarity are enums cast to int, and basic_option_rate is a Fixed32
    /// float under field 7 (header 0x3D).
    /// </summary>
    private static void Write(global::GarsaTo.Equipment obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Equipment))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Equipment), obj.GetType());
        if (obj.rsc_id != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rsc_id, dest);
        }
        if (obj.type != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.type, dest);
        }
        if (obj.rarity != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.rarity, dest);
        }
        if (obj.rank != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.rank, dest);
        }
        if (obj.grade != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.grade, dest);
        }
        if (obj.tier != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.tier, dest);
        }
        if (obj.basic_option_rate != 0)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle(obj.basic_option_rate, dest);
        }
        if (obj.sell_price != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.sell_price, dest);
        }
        if (obj.unmount_price != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.unmount_price, dest);
        }
    }

    /// <summary>
    /// Reads Equipment. Field 2 is cast to Equipment.EQUIPMENT_TYPE and field 3 to
    /// Equipment.EQUIPMENT_RARITY.
    /// </summary>
    private static global::GarsaTo.Equipment ReadEquipment(global::GarsaTo.Equipment obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Equipment();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.rsc_id = source.ReadInt32();
                break;
            case 2:
                obj.type = (global::GarsaTo.Equipment.EQUIPMENT_TYPE)source.ReadInt32();
                break;
            case 3:
                obj.rarity = (global::GarsaTo.Equipment.EQUIPMENT_RARITY)source.ReadInt32();
                break;
            case 4:
                obj.rank = source.ReadInt32();
                break;
            case 5:
                obj.grade = source.ReadInt32();
                break;
            case 6:
                obj.tier = source.ReadInt32();
                break;
            case 7:
                obj.basic_option_rate = source.ReadSingle();
                break;
            case 8:
                obj.sell_price = source.ReadInt32();
                break;
            case 9:
                obj.unmount_price = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Equipment();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes SkillEffect. __MV_TYPE and __SCOPE_TYPE are enums under fields 1 and 2, and
    /// __NEW_PATTERN_ID is a nested message under field 12 (header 0x62). The remaining members are
    /// int varints or a true-only bool.
    /// </summary>
    private static void Write(global::GarsaTo.SkillEffect obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.SkillEffect))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.SkillEffect), obj.GetType());
        if (obj.__MV_TYPE != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.__MV_TYPE, dest);
        }
        if (obj.__SCOPE_TYPE != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.__SCOPE_TYPE, dest);
        }
        if (obj.__HIT_EFFECT_ID != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__HIT_EFFECT_ID, dest);
        }
        if (obj.__HIT_PATTERN_ID != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.__HIT_PATTERN_ID, dest);
        }
        if (obj.effectA != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.effectA, dest);
        }
        if (obj.effectB != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.effectB, dest);
        }
        if (obj.isUsingMagicCircle)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(obj.isUsingMagicCircle, dest);
        }
        if (obj.activeCut != 0)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.activeCut, dest);
        }
        if (obj.centerProjectile != 0)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.centerProjectile, dest);
        }
        if (obj.middleCut != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.middleCut, dest);
        }
        if (obj.topCut != 0)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.topCut, dest);
        }
        if (obj.__NEW_PATTERN_ID != null)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(obj.__NEW_PATTERN_ID, dest);
            Write(obj.__NEW_PATTERN_ID, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads SkillEffect. Fields 1 and 2 are cast to SkillEffect.MOVE_TYPE and
    /// SkillEffect.SCOPE_TYPE.
    /// </summary>
    private static global::GarsaTo.SkillEffect ReadSkillEffect(global::GarsaTo.SkillEffect obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.SkillEffect();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.__MV_TYPE = (global::GarsaTo.SkillEffect.MOVE_TYPE)source.ReadInt32();
                break;
            case 2:
                obj.__SCOPE_TYPE = (global::GarsaTo.SkillEffect.SCOPE_TYPE)source.ReadInt32();
                break;
            case 3:
                obj.__HIT_EFFECT_ID = source.ReadInt32();
                break;
            case 4:
                obj.__HIT_PATTERN_ID = source.ReadInt32();
                break;
            case 5:
                obj.effectA = source.ReadInt32();
                break;
            case 6:
                obj.effectB = source.ReadInt32();
                break;
            case 7:
                obj.isUsingMagicCircle = source.ReadBoolean();
                break;
            case 8:
                obj.activeCut = source.ReadInt32();
                break;
            case 9:
                obj.centerProjectile = source.ReadInt32();
                break;
            case 10:
                obj.middleCut = source.ReadInt32();
                break;
            case 11:
                obj.topCut = source.ReadInt32();
                break;
            case 12:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The existing __NEW_PATTERN_ID is handed to ReadSecProtoInt as its starting
                    // object, and the result replaces the reference.
                    obj.__NEW_PATTERN_ID = ReadSecProtoInt(obj.__NEW_PATTERN_ID, source);
                    ProtoReader.EndSubItem(token, source);
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.SkillEffect();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Explore. finishTime is a plain int32 varint under field 3, so its range is that of
    /// int.
    /// </summary>
    private static void Write(global::GarsaTo.Explore obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Explore))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Explore), obj.GetType());
        if (obj.exploreId != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.exploreId, dest);
        }
        if (obj.state != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.state, dest);
        }
        if (obj.finishTime != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.finishTime, dest);
        }
        if (obj.requireStaminaPoint != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.requireStaminaPoint, dest);
        }
    }

    /// <summary>
    /// Reads Explore. Field 2 is cast to Explore.State.
    /// </summary>
    private static global::GarsaTo.Explore ReadExplore(global::GarsaTo.Explore obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Explore();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.exploreId = source.ReadInt32();
                break;
            case 2:
                obj.state = (global::GarsaTo.Explore.State)source.ReadInt32();
                break;
            case 3:
                obj.finishTime = source.ReadInt32();
                break;
            case 4:
                obj.requireStaminaPoint = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Explore();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// SummonItem serializes to an empty body.
    /// </summary>
    private static void Write(global::GarsaTo.SummonItem obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.SummonItem))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.SummonItem), obj.GetType());
    }

    /// <summary>
    /// Nothing is read into a SummonItem; each field is skipped.
    /// </summary>
    private static global::GarsaTo.SummonItem ReadSummonItem(global::GarsaTo.SummonItem obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.SummonItem();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.SummonItem();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// SkillEffectSound writes nothing after the type check.
    /// </summary>
    private static void Write(global::GarsaTo.SkillEffectSound obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.SkillEffectSound))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.SkillEffectSound), obj.GetType());
    }

    /// <summary>
    /// All SkillEffectSound fields on the wire are skipped.
    /// </summary>
    private static global::GarsaTo.SkillEffectSound ReadSkillEffectSound(global::GarsaTo.SkillEffectSound obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.SkillEffectSound();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.SkillEffectSound();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes Artifact's int → Artifact.LevelData map as repeated field 1. The value type is nested
    /// in Artifact, and its pair gets the KeyValuePair&lt;int, Artifact.LevelData&gt; overload.
    /// </summary>
    private static void Write(global::GarsaTo.Artifact obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.Artifact))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Artifact), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads the LevelData map from field 1, through ReadArtifactLevelDataEntry for each entry.
    /// </summary>
    private static global::GarsaTo.Artifact ReadArtifact(global::GarsaTo.Artifact obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.Artifact();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<int, global::GarsaTo.Artifact.LevelData> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<int, global::GarsaTo.Artifact.LevelData>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData> entry = ReadArtifactLevelDataEntry(default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData>), source);
                        ProtoReader.EndSubItem(token, source);
                        // A level key present twice ends the read with the Dictionary.Add
                        // exception.
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.Artifact();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// VersionAsset emits no fields.
    /// </summary>
    private static void Write(global::GarsaTo.VersionAsset obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.VersionAsset))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.VersionAsset), obj.GetType());
    }

    /// <summary>
    /// Every VersionAsset field is skipped when read.
    /// </summary>
    private static global::GarsaTo.VersionAsset ReadVersionAsset(global::GarsaTo.VersionAsset obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.VersionAsset();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.VersionAsset();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes two unpacked int lists: all of legend_skill as field 1 (header 08) first, then all of
    /// legendSkillRscID as field 2 (header 10).
    /// </summary>
    private static void Write(global::GarsaTo.LegendEffect obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.LegendEffect))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.LegendEffect), obj.GetType());
        if (obj.legend_skill != null)
        {
            foreach (int item in obj.legend_skill)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(item, dest);
            }
        }
        if (obj.legendSkillRscID != null)
        {
            foreach (int item in obj.legendSkillRscID)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(item, dest);
            }
        }
    }

    /// <summary>
    /// Reads both lists, appending to any list already on obj. Interleaved input 08 01 10 09 08 02
    /// still yields legend_skill [1, 2] and legendSkillRscID [9], because each case re-enters and
    /// extends its own list.
    /// </summary>
    private static global::GarsaTo.LegendEffect ReadLegendEffect(global::GarsaTo.LegendEffect obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.LegendEffect();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.List<int> list = obj.legend_skill ?? new System.Collections.Generic.List<int>();
                    do
                    {
                        list.Add(source.ReadInt32());
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.legend_skill = list;
                }
                break;
            case 2:
                {
                    System.Collections.Generic.List<int> list = obj.legendSkillRscID ?? new System.Collections.Generic.List<int>();
                    do
                    {
                        list.Add(source.ReadInt32());
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.legendSkillRscID = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.LegendEffect();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// InAppInfo writes only the type check and no fields.
    /// </summary>
    private static void Write(global::GarsaTo.InAppInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.InAppInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.InAppInfo), obj.GetType());
    }

    /// <summary>
    /// Every InAppInfo field is skipped.
    /// </summary>
    private static global::GarsaTo.InAppInfo ReadInAppInfo(global::GarsaTo.InAppInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.InAppInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.InAppInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// WaveDetail writes no fields, so each WaveDetail inside a WaveDetailProtocol entry has an
    /// empty body.
    /// </summary>
    private static void Write(global::GarsaTo.WaveDetail obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.WaveDetail))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.WaveDetail), obj.GetType());
    }

    /// <summary>
    /// Every WaveDetail field is skipped.
    /// </summary>
    private static global::GarsaTo.WaveDetail ReadWaveDetail(global::GarsaTo.WaveDetail obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.WaveDetail();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.WaveDetail();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// FixedUnitInfo writes no fields.
    /// </summary>
    private static void Write(global::GarsaTo.FixedUnitInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedUnitInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedUnitInfo), obj.GetType());
    }

    /// <summary>
    /// No FixedUnitInfo field is read from the input.
    /// </summary>
    private static global::GarsaTo.FixedUnitInfo ReadFixedUnitInfo(global::GarsaTo.FixedUnitInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedUnitInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedUnitInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// FixedEquipmentInfo writes no fields.
    /// </summary>
    private static void Write(global::GarsaTo.FixedEquipmentInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedEquipmentInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedEquipmentInfo), obj.GetType());
    }

    /// <summary>
    /// Every FixedEquipmentInfo field is skipped.
    /// </summary>
    private static global::GarsaTo.FixedEquipmentInfo ReadFixedEquipmentInfo(global::GarsaTo.FixedEquipmentInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedEquipmentInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedEquipmentInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// FixedJewelInfo writes no fields.
    /// </summary>
    private static void Write(global::GarsaTo.FixedJewelInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.FixedJewelInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.FixedJewelInfo), obj.GetType());
    }

    /// <summary>
    /// Every FixedJewelInfo field is skipped.
    /// </summary>
    private static global::GarsaTo.FixedJewelInfo ReadFixedJewelInfo(global::GarsaTo.FixedJewelInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.FixedJewelInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.FixedJewelInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes a string → PushMsg map as repeated field 1, through the KeyValuePair&lt;string,
    /// PushMsg&gt; overload.
    /// </summary>
    private static void Write(global::GarsaTo.PushMsgInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.PushMsgInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.PushMsgInfo), obj.GetType());
        if (obj.__n4bf5122f344554c53bde2ebb != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg> item in obj.__n4bf5122f344554c53bde2ebb)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads the string-keyed PushMsg map from field 1.
    /// </summary>
    private static global::GarsaTo.PushMsgInfo ReadPushMsgInfo(global::GarsaTo.PushMsgInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.PushMsgInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                {
                    System.Collections.Generic.Dictionary<string, global::GarsaTo.PushMsg> map = obj.__n4bf5122f344554c53bde2ebb ?? new System.Collections.Generic.Dictionary<string, global::GarsaTo.PushMsg>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg> entry = ReadPushMsgEntry(default(System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg>), source);
                        ProtoReader.EndSubItem(token, source);
                        // Add throws ArgumentException for a repeated key and
                        // ArgumentNullException if the entry reader returns a null key.
                        map.Add(entry.Key, entry.Value);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.__n4bf5122f344554c53bde2ebb = map;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.PushMsgInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes RewardDataInfo. TriggerType is an enum cast to int under field 1, followed by three
    /// int varints under fields 2 to 4.
    /// </summary>
    private static void Write(global::GarsaTo.RewardDataInfo obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.RewardDataInfo))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.RewardDataInfo), obj.GetType());
        if (obj.TriggerType != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)obj.TriggerType, dest);
        }
        if (obj.MaxValue != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.MaxValue, dest);
        }
        if (obj.FromRewardValue != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.FromRewardValue, dest);
        }
        if (obj.RewardValue != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.RewardValue, dest);
        }
    }

    /// <summary>
    /// Reads RewardDataInfo. Field 1 is cast to TWGoodsType.Type, and fields 2 to 4 are plain ints.
    /// </summary>
    private static global::GarsaTo.RewardDataInfo ReadRewardDataInfo(global::GarsaTo.RewardDataInfo obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.RewardDataInfo();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.TriggerType = (global::GarsaTo.TWGoodsType.Type)source.ReadInt32();
                break;
            case 2:
                obj.MaxValue = source.ReadInt32();
                break;
            case 3:
                obj.FromRewardValue = source.ReadInt32();
                break;
            case 4:
                obj.RewardValue = source.ReadInt32();
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.RewardDataInfo();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes RewardDataGroup: Level and LoopValue as varints, then each RewardDataInfo in
    /// RewardInfo as field 3 (header 0x1A), each in its own sub-item.
    /// </summary>
    private static void Write(global::GarsaTo.RewardDataGroup obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::GarsaTo.RewardDataGroup))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.RewardDataGroup), obj.GetType());
        if (obj.Level != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.Level, dest);
        }
        if (obj.LoopValue != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(obj.LoopValue, dest);
        }
        if (obj.RewardInfo != null)
        {
            foreach (global::GarsaTo.RewardDataInfo item in obj.RewardInfo)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads RewardDataGroup, filling RewardInfo from field 3 in input order.
    /// </summary>
    private static global::GarsaTo.RewardDataGroup ReadRewardDataGroup(global::GarsaTo.RewardDataGroup obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new global::GarsaTo.RewardDataGroup();
                ProtoReader.NoteObject(obj, source);
            }
            switch (field)
            {
            case 1:
                obj.Level = source.ReadInt32();
                break;
            case 2:
                obj.LoopValue = source.ReadInt32();
                break;
            case 3:
                {
                    System.Collections.Generic.List<global::GarsaTo.RewardDataInfo> list = obj.RewardInfo ?? new System.Collections.Generic.List<global::GarsaTo.RewardDataInfo>();
                    do
                    {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Each RewardDataInfo is read from null within its own length bound.
                        // Elements are never merged with entries already in the list, only
                        // appended after them.
                        list.Add(ReadRewardDataInfo(null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(field));
                    obj.RewardInfo = list;
                }
                break;
            default:
                source.SkipField();
                break;
            }
        }
        if (obj == null)
        {
            obj = new global::GarsaTo.RewardDataGroup();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

}
