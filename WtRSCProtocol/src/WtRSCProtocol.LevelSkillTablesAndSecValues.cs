/*
 * Writes and reads protobuf-net wrapper messages whose only serialized member,
 * __n4bf5122f344554c53bde2ebb, is protobuf field 1. For most types that member is a list or an
 * int-keyed dictionary of rows; for the SecProto types it is a single string. Each writer sends
 * every element as its own length-delimited field 1 sub-message and hands the element body to the
 * Write overload for the element type. Each reader loops over field headers and creates the target
 * object lazily, registering it with NoteObject. It appends runs of field 1 elements to the
 * existing collection or a new one, and skips unknown fields. Every element read or write is
 * bracketed by a StartSubItem/EndSubItem pair whose token must be handed back in strictly nested
 * order.
 */
using GarsaTo;

public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
        /// <summary>
        /// Emits every UserLevel in the list as a repeated field 1, each one a length-prefixed
        /// sub-message. The value must be non-null, because its GetType is called first and a null
        /// value throws NullReferenceException there.
        /// </summary>
        private static void Write(UserLevelProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            // Only the exact declared type is accepted. A subclass instance makes
            // ThrowUnexpectedSubtype throw, because this writer emits only the one member declared
            // on UserLevelProtocol.
            if ((object)((object)value).GetType() != (object)typeof(UserLevelProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(UserLevelProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.List<UserLevel> existing = value.__n4bf5122f344554c53bde2ebb;
            // A null list writes nothing, and so does an empty one. A reader therefore sees
            // identical bytes for both and cannot restore which one was sent.
            if (existing != null)
            {
                global::System.Collections.Generic.List<global::GarsaTo.UserLevel> items = existing;
                // The using block disposes the List enumerator. Changing the list while it is
                // being written makes MoveNext throw InvalidOperationException.
                using (global::System.Collections.Generic.List<global::GarsaTo.UserLevel>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::GarsaTo.UserLevel item = enumerator.Current;
                        // WireType.String means length-delimited, the protobuf wire type for
                        // embedded messages, not text. One header is written per element, so a
                        // list of three rows produces three separate field 1 entries.
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        // The token returned here must be passed to EndSubItem after the nested
                        // Write, which closes the length-delimited block. Starts and ends must
                        // stay balanced, or the enclosing message's framing is corrupted.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        // Overload resolution picks the UserLevel writer, which fills the block
                        // that StartSubItem opened.
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Reads fields until ReadFieldHeader returns 0, which marks the end of the current message
        /// or sub-item. It returns the passed-in instance with rows appended, or a new instance,
        /// and it never returns null.
        /// </summary>
        private static UserLevelProtocol ReadUserLevelProtocol(UserLevelProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    // The target is created lazily on the first field seen. NoteObject registers
                    // it with the reader right after construction, before any nested rows are read
                    // into it.
                    if (value == null)
                    {
                        global::GarsaTo.UserLevelProtocol created = new global::GarsaTo.UserLevelProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Merge semantics apply: rows are appended to any list the instance already
                    // holds, and a missing list is replaced by a fresh one. For example, an
                    // instance holding 2 rows that reads 3 more ends with 5.
                    global::System.Collections.Generic.List<global::GarsaTo.UserLevel> list = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.List<global::GarsaTo.UserLevel> original = list;
                    if (list == null) { list = new global::System.Collections.Generic.List<global::GarsaTo.UserLevel>(); }
                    // The field number is captured so the do-while can consume a run of
                    // consecutive field 1 entries without going back through the outer loop for
                    // each one.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.List<global::GarsaTo.UserLevel> target = list;
                        // Each row is its own length-delimited block. ReadUserLevel is given null,
                        // so every row is a newly built UserLevel, and EndSubItem returns the
                        // reader to the enclosing message.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::GarsaTo.UserLevel item = ReadUserLevel(null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // A reference comparison decides whether to store the list. If the instance's
                    // own list was reused, it was filled in place and nothing is assigned; only a
                    // list created in this call is written back. For example, original null plus a
                    // new list means the list is assigned.
                    original = ((object)original == (object)list ? null : list);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    // Unknown fields also force the instance to exist, so a message with only
                    // unrecognised fields yields an empty object rather than null.
                    if (value == null)
                    {
                        global::GarsaTo.UserLevelProtocol created = new global::GarsaTo.UserLevelProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // SkipField discards the payload of whatever wire type the header named, so
                    // unrecognised field numbers are tolerated rather than rejected.
                    reader.SkipField();
                }
            // Covers a message with no fields at all, such as a zero-length sub-item. The caller
            // still receives a fresh, registered instance.
            if (value == null)
            {
                global::GarsaTo.UserLevelProtocol created = new global::GarsaTo.UserLevelProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes each key/value pair of the int-keyed AwakenedSkill dictionary as a field 1
        /// sub-message. Pairs go out in the dictionary's enumeration order, which the code does not
        /// sort by key.
        /// </summary>
        private static void Write(AwakenedSkillProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(AwakenedSkillProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(AwakenedSkillProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.Dictionary<int, AwakenedSkill> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill> items = existing;
                using (global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill> item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        // KeyValuePair is a struct, so null is passed to StartSubItem instead of
                        // an object reference. The KeyValuePair<int, AwakenedSkill> overload of
                        // Write then fills the block from the pair.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Has the same shape as ReadUserLevelProtocol but builds a Dictionary&lt;int,
        /// AwakenedSkill&gt;. Entries read from the stream are added to any dictionary the instance
        /// already holds.
        /// </summary>
        private static AwakenedSkillProtocol ReadAwakenedSkillProtocol(AwakenedSkillProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.AwakenedSkillProtocol created = new global::GarsaTo.AwakenedSkillProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill> map = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill> original = map;
                    if (map == null) { map = new global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill>(); }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.Dictionary<int, global::GarsaTo.AwakenedSkill> target = map;
                        // Each entry reader starts from default(KeyValuePair), which is key 0 and
                        // a null AwakenedSkill, and returns the pair it filled from the block.
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill> empty = default(global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill>);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill> entry = empty;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill> item = ReadAwakenedSkillEntry(entry, reader);
                        // After the block is closed, the pair is added through
                        // ICollection<KeyValuePair>, which uses Dictionary's Add rather than the
                        // indexer. A key that repeats in the stream, or already exists in the
                        // instance, throws ArgumentException instead of overwriting.
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill>>)target).Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // As with the lists, only a dictionary created in this call is assigned back.
                    // An existing one was already filled in place.
                    original = ((object)original == (object)map ? null : map);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.AwakenedSkillProtocol created = new global::GarsaTo.AwakenedSkillProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.AwakenedSkillProtocol created = new global::GarsaTo.AwakenedSkillProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Uses the same pair-per-field-1 layout as the AwakenedSkill writer, here for Pattern
        /// values keyed by int. An empty or null dictionary produces no bytes.
        /// </summary>
        private static void Write(PatternProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(PatternProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(PatternProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.Dictionary<int, Pattern> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern> items = existing;
                using (global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern> item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Rebuilds the int-keyed Pattern table. Two runs of field 1 separated by another field
        /// still land in one dictionary, because the first run's map is assigned to the instance
        /// before the outer loop resumes and is found again on the next run.
        /// </summary>
        private static PatternProtocol ReadPatternProtocol(PatternProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.PatternProtocol created = new global::GarsaTo.PatternProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern> map = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern> original = map;
                    if (map == null) { map = new global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern>(); }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Pattern> target = map;
                        // The default pair (0, null) is the seed that ReadPatternEntry starts from
                        // for every block.
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern> empty = default(global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern>);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern> entry = empty;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern> item = ReadPatternEntry(entry, reader);
                        // Duplicate keys are fatal: two entries with key 7 make the second Add
                        // throw, which aborts the whole read of this message.
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern>>)target).Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    original = ((object)original == (object)map ? null : map);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.PatternProtocol created = new global::GarsaTo.PatternProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.PatternProtocol created = new global::GarsaTo.PatternProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes the Buff table keyed by int in the same way. Write(item, writer) resolves to the
        /// KeyValuePair&lt;int, Buff&gt; overload, and the null passed to StartSubItem reflects the
        /// struct element.
        /// </summary>
        private static void Write(BuffProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(BuffProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BuffProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.Dictionary<int, Buff> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff> items = existing;
                using (global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff> item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Mirrors the Buff writer: each field 1 block becomes one KeyValuePair built by
        /// ReadBuffEntry and is added to the instance's map.
        /// </summary>
        private static BuffProtocol ReadBuffProtocol(BuffProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.BuffProtocol created = new global::GarsaTo.BuffProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The map is taken from the instance before the run, so newly read buffs join
                    // existing entries. With a null map, a new Dictionary is filled and assigned
                    // after the run.
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff> map = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff> original = map;
                    if (map == null) { map = new global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff>(); }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.Dictionary<int, global::GarsaTo.Buff> target = map;
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff> empty = default(global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff>);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff> entry = empty;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff> item = ReadBuffEntry(entry, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff>>)target).Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // For example, the instance had no map and two blocks were read: map differs
                    // from original (null), so the new two-entry dictionary is stored.
                    original = ((object)original == (object)map ? null : map);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.BuffProtocol created = new global::GarsaTo.BuffProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.BuffProtocol created = new global::GarsaTo.BuffProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes UnitLevel rows front to back. Because the reader appends in arrival order, row
        /// order survives a round trip.
        /// </summary>
        private static void Write(UnitLevelProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(UnitLevelProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(UnitLevelProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.List<UnitLevel> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.List<global::GarsaTo.UnitLevel> items = existing;
                using (global::System.Collections.Generic.List<global::GarsaTo.UnitLevel>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::GarsaTo.UnitLevel item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        // The row object itself is passed to StartSubItem, as for the other
                        // class-typed list elements in this file.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Reads a UnitLevel list. When the caller passes an existing instance, rows are appended
        /// to it, so a caller wanting replacement rather than merging must clear the list first.
        /// </summary>
        private static UnitLevelProtocol ReadUnitLevelProtocol(UnitLevelProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitLevelProtocol created = new global::GarsaTo.UnitLevelProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::System.Collections.Generic.List<global::GarsaTo.UnitLevel> list = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.List<global::GarsaTo.UnitLevel> original = list;
                    if (list == null) { list = new global::System.Collections.Generic.List<global::GarsaTo.UnitLevel>(); }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.List<global::GarsaTo.UnitLevel> target = list;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Passing null to ReadUnitLevel means no row is reused; each block yields
                        // a newly read UnitLevel added at the end.
                        global::GarsaTo.UnitLevel item = ReadUnitLevel(null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // For example, a null list and two blocks give a new list of 2 that gets
                    // assigned. A list already holding 4 plus two blocks leaves the same list
                    // holding 6, with no assignment.
                    original = ((object)original == (object)list ? null : list);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitLevelProtocol created = new global::GarsaTo.UnitLevelProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.UnitLevelProtocol created = new global::GarsaTo.UnitLevelProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes the UnitCostPowerup list as repeated field 1 sub-messages. The element overload
        /// of Write is chosen by the element type UnitCostPowerup, not by the wrapper's name.
        /// </summary>
        private static void Write(UnitPowerupCostProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(UnitPowerupCostProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(UnitPowerupCostProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.List<UnitCostPowerup> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup> items = existing;
                using (global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::GarsaTo.UnitCostPowerup item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Reads UnitCostPowerup rows into __n4bf5122f344554c53bde2ebb using the same lazy-create,
        /// run-reading and conditional-assign steps as the other list readers.
        /// </summary>
        private static UnitPowerupCostProtocol ReadUnitPowerupCostProtocol(UnitPowerupCostProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitPowerupCostProtocol created = new global::GarsaTo.UnitPowerupCostProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup> list = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup> original = list;
                    if (list == null) { list = new global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup>(); }
                    // This branch is entered only for field 1, so fieldNumber is 1 here. It is
                    // taken from the reader so that the run check matches the header just
                    // consumed.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.List<global::GarsaTo.UnitCostPowerup> target = list;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::GarsaTo.UnitCostPowerup item = ReadUnitCostPowerup(null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // If the instance arrived with a list, it now holds the appended rows and the
                    // field is left as it was. Otherwise the freshly built list becomes the
                    // member.
                    original = ((object)original == (object)list ? null : list);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitPowerupCostProtocol created = new global::GarsaTo.UnitPowerupCostProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.UnitPowerupCostProtocol created = new global::GarsaTo.UnitPowerupCostProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes the UnitPowerupRate list, one length-delimited field 1 block per rate entry, in
        /// list order.
        /// </summary>
        private static void Write(UnitPowerupRateProtocol value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(UnitPowerupRateProtocol)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(UnitPowerupRateProtocol), ((object)value).GetType()); }
            global::System.Collections.Generic.List<UnitPowerupRate> existing = value.__n4bf5122f344554c53bde2ebb;
            if (existing != null)
            {
                global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate> items = existing;
                using (global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate>.Enumerator enumerator = items.GetEnumerator())
                    while (enumerator.MoveNext())
                    {
                        global::GarsaTo.UnitPowerupRate item = enumerator.Current;
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
            }
        }
        /// <summary>
        /// Reads UnitPowerupRate rows. An empty message returns a new instance whose list is
        /// whatever construction left, because field 1 never appeared to replace it.
        /// </summary>
        private static UnitPowerupRateProtocol ReadUnitPowerupRateProtocol(UnitPowerupRateProtocol value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitPowerupRateProtocol created = new global::GarsaTo.UnitPowerupRateProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate> list = value.__n4bf5122f344554c53bde2ebb;
                    global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate> original = list;
                    if (list == null) { list = new global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate>(); }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.List<global::GarsaTo.UnitPowerupRate> target = list;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Each block is decoded by ReadUnitPowerupRate into a new object and then
                        // appended.
                        global::GarsaTo.UnitPowerupRate item = ReadUnitPowerupRate(null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        target.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    original = ((object)original == (object)list ? null : list);
                    if (original != null) { value.__n4bf5122f344554c53bde2ebb = original; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.UnitPowerupRateProtocol created = new global::GarsaTo.UnitPowerupRateProtocol();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.UnitPowerupRateProtocol created = new global::GarsaTo.UnitPowerupRateProtocol();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Despite Int in the type name, the member written here is a string. It goes out as one
        /// length-delimited field 1 value, and only null suppresses it.
        /// </summary>
        private static void Write(SecProtoInt value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(SecProtoInt)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SecProtoInt), ((object)value).GetType()); }
            string text = value.__n4bf5122f344554c53bde2ebb;
            if (text != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(text, writer);
            }
        }
        /// <summary>
        /// If field 1 appears more than once, each occurrence overwrites the previous string, so
        /// the last one in the stream wins. This differs from the list readers, which accumulate.
        /// </summary>
        private static SecProtoInt ReadSecProtoInt(SecProtoInt value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.SecProtoInt created = new global::GarsaTo.SecProtoInt();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    string text = reader.ReadString();
                    // The assignment happens only for a non-null result, so a null from ReadString
                    // leaves the current string untouched.
                    if (text != null) { value.__n4bf5122f344554c53bde2ebb = text; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.SecProtoInt created = new global::GarsaTo.SecProtoInt();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            // A SecProtoInt read from an empty message comes back with its string member as
            // construction left it.
            if (value == null)
            {
                global::GarsaTo.SecProtoInt created = new global::GarsaTo.SecProtoInt();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Uses the same layout as SecProtoInt: the payload is stored and sent as a string, not as
        /// a Fixed32 float on the wire.
        /// </summary>
        private static void Write(SecProtoFloat value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(SecProtoFloat)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SecProtoFloat), ((object)value).GetType()); }
            string text = value.__n4bf5122f344554c53bde2ebb;
            if (text != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(text, writer);
            }
        }
        /// <summary>
        /// Reads back what the SecProtoFloat writer produced. No numeric parsing happens here, and
        /// the string is stored exactly as read.
        /// </summary>
        private static SecProtoFloat ReadSecProtoFloat(SecProtoFloat value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field == 1)
                {
                    if (value == null)
                    {
                        global::GarsaTo.SecProtoFloat created = new global::GarsaTo.SecProtoFloat();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Each field 1 occurrence replaces the stored string, so repeated fields keep
                    // only the last value.
                    string text = reader.ReadString();
                    if (text != null) { value.__n4bf5122f344554c53bde2ebb = text; }
                }
                else
                {
                    if (value == null)
                    {
                        global::GarsaTo.SecProtoFloat created = new global::GarsaTo.SecProtoFloat();
                        global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                }
            if (value == null)
            {
                global::GarsaTo.SecProtoFloat created = new global::GarsaTo.SecProtoFloat();
                global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }
        /// <summary>
        /// Writes the double wrapper exactly like the int and float wrappers: the string member as
        /// field 1, skipped when null. No Fixed64 double value is written.
        /// </summary>
        private static void Write(SecProtoDouble value, global::ProtoBuf.ProtoWriter writer)
        {
            if ((object)((object)value).GetType() != (object)typeof(SecProtoDouble)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(SecProtoDouble), ((object)value).GetType()); }
            string text = value.__n4bf5122f344554c53bde2ebb;
            if (text != null)
            {
                // The header and string are written together, so a non-null member always produces
                // a complete field 1 entry.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(text, writer);
            }
        }
}
