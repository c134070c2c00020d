/*
 * Converts seven table container types to and from the protobuf wire format by hand, using
 * protobuf-net's ProtoWriter and ProtoReader. Each container holds one collection in the field
 * __n4bf5122f344554c53bde2ebb, either a Dictionary keyed by int or by an enum, or a List, and that
 * collection travels as repeated field 1. Each Write method sends every element as a
 * length-delimited sub-message. The matching Read method rebuilds the collection from those
 * sub-messages. Element and entry bodies are handed to other Write and Read overloads of this
 * partial class, so each pair here only frames field 1 and the collection around them.
 */
using System;
using ProtoBuf.Meta;
using ProtoBuf;
using GarsaTo;

//! Tutorial
public sealed partial class WtRSCProtocol : TypeModel
{
    /// <summary>
    /// Writes every dictionary entry as its own field-1 sub-message. A dictionary with 3 entries
    /// yields three headers, each followed by a length-prefixed entry body. A null dictionary and
    /// an empty one both write nothing, so a reader cannot tell these two cases apart.
    /// </summary>
    static void Write(TutorialProtocol value, ProtoWriter writer)
    {
        // Only the exact type is accepted. An instance of a subclass makes ThrowUnexpectedSubtype
        // throw before any bytes are written, because this method only knows the base type's
        // layout.
        if (((object)value).GetType() != typeof(TutorialProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(TutorialProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.Dictionary<int, GarsaTo.Tutorial> items = value.__n4bf5122f344554c53bde2ebb;
            // A null collection emits no field 1 at all, leaving the message body empty.
            if (items != null)
            {
                // The struct enumerator is driven by hand, and the finally block disposes it even
                // if writing an entry throws partway through.
                global::System.Collections.Generic.Dictionary<int, GarsaTo.Tutorial>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Tutorial> item = enumerator.Current;
                        // Field 1 with WireType.String marks a length-delimited payload. That is
                        // what lets the reader bracket each entry with StartSubItem and
                        // EndSubItem.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The instance argument is null here because the element is a KeyValuePair
                        // struct. The list-based writers below pass the element object instead.
                        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                        // Resolves to the KeyValuePair overload of Write for this key and value
                        // type, which writes the entry's own fields inside the open sub-item.
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Reads fields until the current message or sub-item ends, and returns the instance it was
    /// given, or a new one. An incoming non-null value is merged into: decoded entries are added to
    /// its existing dictionary rather than replacing it.
    /// </summary>
    static TutorialProtocol ReadTutorialProtocol(TutorialProtocol value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Any positive field number is dispatched through the switch.
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        // The instance is created only on first need and registered with
                        // NoteObject, so the reader's object tracking knows about it before its
                        // contents are read.
                        if (value == null) { value = new GarsaTo.TutorialProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.Dictionary<int, GarsaTo.Tutorial> items = value.__n4bf5122f344554c53bde2ebb;
                        // The reference held in original tells the code later whether the
                        // dictionary came from the instance or was created here. Only a newly
                        // created dictionary needs storing back.
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.Dictionary<int, GarsaTo.Tutorial>();
                        {
                            // The current field number is kept so that TryReadFieldHeader can
                            // absorb a run of consecutive field-1 entries in one pass. For
                            // example, with headers 1, 1, 3 the loop reads two entries. The header
                            // for field 3 then fails the check, and the outer while handles it in
                            // the default branch.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                // Every entry is bounded by StartSubItem and EndSubItem. The
                                // length prefix written by Write limits how far the entry reader
                                // can read.
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Tutorial> entry = new global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Tutorial>();
                                // A fresh default pair is filled by the entry reader. It is then
                                // added through ICollection.Add, which throws ArgumentException if
                                // the key is already present. This applies whether the duplicate
                                // is in the same stream or already in a merged-into dictionary.
                                entry = ReadTutorialEntry(entry, reader);
                                ProtoReader.EndSubItem(token, reader);
                                ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Tutorial>>)items).Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // When the instance's own dictionary was filled in place, nothing needs
                        // assigning. Only a dictionary created above is written to the field on
                        // the next line.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                // Unknown field numbers are skipped rather than rejected, but they still force the
                // instance into existence.
                default:
                    if (value == null) { value = new GarsaTo.TutorialProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // An empty message still produces a non-null instance. In that case the collection field
        // keeps whatever the constructor gave it.
        if (value == null) { value = new GarsaTo.TutorialProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! Explore
    static void Write(ExploreProtocol value, ProtoWriter writer)
    {
        // Rejects subclasses of the container type before writing, because only the exact type's
        // layout is handled here.
        if (((object)value).GetType() != typeof(ExploreProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(ExploreProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.Dictionary<int, GarsaTo.Explore> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                // The try/finally around the hand-driven enumerator guarantees disposal even when
                // an entry write fails midway.
                global::System.Collections.Generic.Dictionary<int, GarsaTo.Explore>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Explore> item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The instance argument is null because each entry is a KeyValuePair
                        // value, not a reference object.
                        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the int-keyed dictionary from repeated field 1, adding into the instance's existing
    /// dictionary when one is present. Entry bodies are decoded by ReadExploreEntry.
    /// </summary>
    static ExploreProtocol ReadExploreProtocol(ExploreProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        // Lazy creation and NoteObject registration happen before the first entry
                        // is read, as in the other readers.
                        if (value == null) { value = new GarsaTo.ExploreProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.Dictionary<int, GarsaTo.Explore> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.Dictionary<int, GarsaTo.Explore>();
                        {
                            // Consecutive field-1 headers are consumed inside the do-while. A
                            // later, separated run of field 1 re-enters this case and adds to the
                            // same dictionary.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Explore> entry = new global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Explore>();
                                // A repeated key throws on the Add that follows, so a stream
                                // containing key 7 twice fails instead of keeping the last value.
                                entry = ReadExploreEntry(entry, reader);
                                ProtoReader.EndSubItem(token, reader);
                                ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, GarsaTo.Explore>>)items).Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // A dictionary that already belonged to the instance is left in place.
                        // Only a newly created one is assigned back.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Skipped unknown fields still cause the instance to be created.
                    if (value == null) { value = new GarsaTo.ExploreProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // Guarantees a non-null result even for a zero-length message.
        if (value == null) { value = new GarsaTo.ExploreProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }

    //! RewardRankBossRaid
    static void Write(RewardRankBossRaidProtocol value, ProtoWriter writer)
    {
        // Exact-type guard, as in the dictionary writers.
        if (((object)value).GetType() != typeof(RewardRankBossRaidProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(RewardRankBossRaidProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.List<GarsaTo.RewardRankBossRaid> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.List<GarsaTo.RewardRankBossRaid>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        GarsaTo.RewardRankBossRaid item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // Unlike the dictionary writers, the element object itself is passed to
                        // StartSubItem, since list elements are reference objects rather than
                        // KeyValuePair structs.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        // Resolves to the element overload of Write, which writes that object's
                        // own fields inside the sub-item.
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Appends decoded elements to the instance's list, or to a new list when the field is null.
    /// Order follows the stream.
    /// </summary>
    static RewardRankBossRaidProtocol ReadRewardRankBossRaidProtocol(RewardRankBossRaidProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.RewardRankBossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.List<GarsaTo.RewardRankBossRaid> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        // Reusing an existing list means a merge read appends. For example, a list
                        // already holding 2 elements ends with 5 after reading 3 more.
                        if (items == null) items = new global::System.Collections.Generic.List<GarsaTo.RewardRankBossRaid>();
                        {
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                // Passing null makes the element reader create a fresh object for
                                // every element, so no element is shared between entries.
                                GarsaTo.RewardRankBossRaid entry = ReadRewardRankBossRaid(null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                // A list performs no key check, so duplicate elements are kept,
                                // unlike the dictionary readers, which throw.
                                items.Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // Only a newly created list is stored back into the field.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Unknown fields are skipped once the instance exists.
                    if (value == null) { value = new GarsaTo.RewardRankBossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // A message with no fields still returns a new instance.
        if (value == null) { value = new GarsaTo.RewardRankBossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! BossRaid
    static void Write(BossRaidProtocol value, ProtoWriter writer)
    {
        // A subclass instance is rejected here before anything is written.
        if (((object)value).GetType() != typeof(BossRaidProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(BossRaidProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.List<GarsaTo.BossRaid> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.List<GarsaTo.BossRaid>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        GarsaTo.BossRaid item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The element object is handed to StartSubItem because it is a reference
                        // element, not a pair.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Reads repeated field 1 into a list, appending to any list the instance already holds.
    /// </summary>
    static BossRaidProtocol ReadBossRaidProtocol(BossRaidProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.BossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.List<GarsaTo.BossRaid> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.List<GarsaTo.BossRaid>();
                        {
                            // Consecutive field-1 elements are read in one do-while pass, and each
                            // is bracketed by its own sub-item.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                // A fresh element is built for each entry by passing null to
                                // ReadBossRaid.
                                GarsaTo.BossRaid entry = ReadBossRaid(null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                items.Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // Assignment happens only when the list was created during this read.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Unknown fields are skipped without error.
                    if (value == null) { value = new GarsaTo.BossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // The result is never null, even for empty input.
        if (value == null) { value = new GarsaTo.BossRaidProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! Summon
    static void Write(SummonProtocol value, ProtoWriter writer)
    {
        // The exact-type check throws for subclass instances.
        if (((object)value).GetType() != typeof(SummonProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(SummonProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.Dictionary<int, GarsaTo.SummonItem> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.Dictionary<int, GarsaTo.SummonItem>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        global::System.Collections.Generic.KeyValuePair<int, GarsaTo.SummonItem> item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The instance argument is null because the entry is a KeyValuePair
                        // struct.
                        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Decodes int-keyed entries through ReadSummonItemEntry and merges them into the instance's
    /// dictionary when one exists.
    /// </summary>
    static SummonProtocol ReadSummonProtocol(SummonProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.SummonProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.Dictionary<int, GarsaTo.SummonItem> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.Dictionary<int, GarsaTo.SummonItem>();
                        {
                            // The field number of the run is kept so that TryReadFieldHeader can
                            // continue while the next header is also field 1.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                global::System.Collections.Generic.KeyValuePair<int, GarsaTo.SummonItem> entry = new global::System.Collections.Generic.KeyValuePair<int, GarsaTo.SummonItem>();
                                // The ICollection.Add that follows throws on a key already in the
                                // dictionary, including one placed there before this read began.
                                entry = ReadSummonItemEntry(entry, reader);
                                ProtoReader.EndSubItem(token, reader);
                                ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, GarsaTo.SummonItem>>)items).Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // An in-place fill needs no assignment. A new dictionary is stored on the
                        // next line.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Skipped fields still create the instance.
                    if (value == null) { value = new GarsaTo.SummonProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // The fallback creation covers input with no fields at all.
        if (value == null) { value = new GarsaTo.SummonProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! Boost
    static void Write(BoostProtocol value, ProtoWriter writer)
    {
        // Throws for any runtime type other than the exact container type.
        if (((object)value).GetType() != typeof(BoostProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(BoostProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.Dictionary<int, BoostItem> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.Dictionary<int, BoostItem>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        global::System.Collections.Generic.KeyValuePair<int, BoostItem> item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The instance argument is null for these struct pair entries.
                        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Merges decoded int-keyed entries into the instance's dictionary, creating a dictionary only
    /// when the field is null.
    /// </summary>
    static BoostProtocol ReadBoostProtocol(BoostProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.BoostProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.Dictionary<int, GarsaTo.BoostItem> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.Dictionary<int, GarsaTo.BoostItem>();
                        {
                            // Each pass of the do-while reads one entry. The loop stops at the
                            // first header that is not field 1.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                global::System.Collections.Generic.KeyValuePair<int, GarsaTo.BoostItem> entry = new global::System.Collections.Generic.KeyValuePair<int, GarsaTo.BoostItem>();
                                // After ReadBoostItemEntry fills the pair, a duplicate key makes
                                // the Add throw ArgumentException.
                                entry = ReadBoostItemEntry(entry, reader);
                                ProtoReader.EndSubItem(token, reader);
                                ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<int, GarsaTo.BoostItem>>)items).Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // Only a dictionary created here is assigned to the field.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Fields other than 1 are skipped once the instance exists.
                    if (value == null) { value = new GarsaTo.BoostProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // A non-null instance is returned even when the message has no fields.
        if (value == null) { value = new GarsaTo.BoostProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! SkillEffectSound
    static void Write(SkillEffectSoundProtocol value, ProtoWriter writer)
    {
        // Subclass instances are rejected before writing.
        if (((object)value).GetType() != typeof(SkillEffectSoundProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(SkillEffectSoundProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.List<GarsaTo.SkillEffectSound> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.List<GarsaTo.SkillEffectSound>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        GarsaTo.SkillEffectSound item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The element object is passed to StartSubItem, since list elements are
                        // references.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Appends elements read from repeated field 1 to the instance's list, or to a new list.
    /// </summary>
    static SkillEffectSoundProtocol ReadSkillEffectSoundProtocol(SkillEffectSoundProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.SkillEffectSoundProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.List<GarsaTo.SkillEffectSound> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.List<GarsaTo.SkillEffectSound>();
                        {
                            // A run of consecutive field-1 headers is consumed inside this loop.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                // ReadSkillEffectSound receives null, so it creates each element
                                // fresh.
                                GarsaTo.SkillEffectSound entry = ReadSkillEffectSound(null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                items.Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // An existing list is filled in place. Only a new list is assigned.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Unknown fields are skipped.
                    if (value == null) { value = new GarsaTo.SkillEffectSoundProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // Empty input still yields a new instance.
        if (value == null) { value = new GarsaTo.SkillEffectSoundProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }
    //! Artifact
    static void Write(ArtifactProtocol value, ProtoWriter writer)
    {
        // The exact-type guard rejects subclasses.
        if (((object)value).GetType() != typeof(ArtifactProtocol)) TypeModel.ThrowUnexpectedSubtype(typeof(ArtifactProtocol), ((object)value).GetType());
        {
            global::System.Collections.Generic.Dictionary<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact> items = value.__n4bf5122f344554c53bde2ebb;
            if (items != null)
            {
                global::System.Collections.Generic.Dictionary<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact>.Enumerator enumerator = items.GetEnumerator();
                try
                {
                    for (; enumerator.MoveNext();)
                    {
                        global::System.Collections.Generic.KeyValuePair<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact> item = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The instance argument is null because each entry is a KeyValuePair
                        // struct.
                        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the enum-keyed dictionary through ReadArtifactEntry, merging into any dictionary
    /// the instance already holds.
    /// </summary>
    static ArtifactProtocol ReadArtifactProtocol(ArtifactProtocol value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    {
                        if (value == null) { value = new GarsaTo.ArtifactProtocol(); ProtoReader.NoteObject(value, reader); }
                        global::System.Collections.Generic.Dictionary<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact> items = value.__n4bf5122f344554c53bde2ebb;
                        var original = items;
                        if (items == null) items = new global::System.Collections.Generic.Dictionary<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact>();
                        {
                            // Consecutive field-1 entries are read in one pass, and a later
                            // separate run adds to the same dictionary.
                            int fieldNumber = reader.FieldNumber;
                            do
                            {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                global::System.Collections.Generic.KeyValuePair<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact> entry = new global::System.Collections.Generic.KeyValuePair<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact>();
                                // The entry reader fills the default pair. Two entries decoding to
                                // the same ArtifactType value make the Add that follows throw.
                                entry = ReadArtifactEntry(entry, reader);
                                ProtoReader.EndSubItem(token, reader);
                                ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GarsaTo.Artifact.ArtifactType, GarsaTo.Artifact>>)items).Add(entry);
                            } while (reader.TryReadFieldHeader(fieldNumber));
                        }
                        // An in-place fill leaves the field untouched. A newly created dictionary
                        // is assigned on the next line.
                        if (original == items) items = null;
                        if (items != null) value.__n4bf5122f344554c53bde2ebb = items;
                        break;
                    }
                default:
                    // Other field numbers are skipped, and the instance is created first.
                    if (value == null) { value = new GarsaTo.ArtifactProtocol(); ProtoReader.NoteObject(value, reader); }
                    reader.SkipField();
                    break;
            }
        // A message without fields still returns a non-null instance.
        if (value == null) { value = new GarsaTo.ArtifactProtocol(); ProtoReader.NoteObject(value, reader); }
        return value;
    }

}
