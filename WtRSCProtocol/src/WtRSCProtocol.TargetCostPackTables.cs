/*
 * Converts a group of container messages to and from the protobuf wire format using protobuf-net's
 * `ProtoWriter` and `ProtoReader`. Each Write overload emits every element of a dictionary or list
 * as its own length-delimited sub-message under field 1 (field 2 for the second asset dictionary),
 * or emits integers as varints, and leaves the element body to another Write overload. Each Read
 * method loops over field headers and creates the target object the first time any header appears,
 * registering it with `NoteObject`. It gathers consecutive repeats of a field into the existing
 * collection or a new one and skips any field number it does not handle. Every Read method returns
 * a non-null object, even for an empty message.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

// ReSharper disable All

public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Writes one field-1 sub-message per dictionary entry, in the dictionary's enumeration order;
    /// a null dictionary writes no fields at all.
    /// </summary>
    private static void Write(
        global::GarsaTo.TargetProtocol obj,
        ProtoWriter writer) {
        // The type check is exact, so a derived instance throws instead of being written with only
        // the base type's single field.
        if (obj.GetType() != typeof(global::GarsaTo.TargetProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TargetProtocol), obj.GetType());

        var x = obj._targetDict;

        if (x == null)
            return;

        foreach (global::System.Collections.Generic.KeyValuePair<int,
            global::GarsaTo.Target> x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            // The entry is a `KeyValuePair` struct, so null is passed here instead of the
            // instance, and no object is recorded for this sub-item.
            var x2 = ProtoWriter.StartSubItem(null, writer);

            // Overload resolution picks the writer for `KeyValuePair<int, Target>`, which writes
            // the entry's key and value as the body of the sub-message.
            Write(x1, writer);

            // Closes the length prefix opened by `StartSubItem`; each start must be matched by
            // exactly one end, in nesting order.
            ProtoWriter.EndSubItem(x2, writer);
        }
    }

    /// <summary>
    /// Merges into `obj` when one is passed; otherwise it builds a new instance. Entries read for
    /// field 1 are added to whatever `_targetDict` already holds rather than replacing it.
    /// </summary>
    private static global::GarsaTo.TargetProtocol ReadTargetProtocol(
        global::GarsaTo.TargetProtocol obj,
        ProtoReader reader) {
        int x;

        // `ReadFieldHeader` returns 0 at the end of the message or sub-item, which ends the loop.
        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                // The instance is created even for an unknown field, so a message holding only
                // unknown fields still yields an object registered with the reader.
                if (obj == null) {
                    global::GarsaTo.TargetProtocol x10 = new global::GarsaTo.TargetProtocol();
                    // Registers the new instance with the reader before any of its content is
                    // read, so reference tracking sees it in the same order as the writer did.
                    ProtoReader.NoteObject(x10, reader);
                    obj = x10;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.TargetProtocol x1 = new global::GarsaTo.TargetProtocol();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj._targetDict;

            // Keeps the original reference so the method can later tell whether a new dictionary
            // had to be created.
            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.Dictionary
                        <int, global::GarsaTo.Target>();
            }

            // The current field number is saved so `TryReadFieldHeader` can consume the following
            // headers only while they repeat this same field.
            int field = reader.FieldNumber;

            do {
                // The cast routes `Add` through `ICollection<KeyValuePair<,>>`, which on a
                // `Dictionary` still throws when the stream repeats a key that is already present.
                var x4 = (ICollection<KeyValuePair<int, global::GarsaTo.Target>>) x2;

                // A default pair is passed as the seed; the entry reader returns a new pair,
                // because a struct pair cannot be filled in place.
                var x5 = default(KeyValuePair<int, global::GarsaTo.Target>);

                var x6 = ProtoReader.StartSubItem(reader);

                var x7 = global::WtRSCProtocol.ReadTargetEntry(x5,
                    reader);

                ProtoReader.EndSubItem(x6, reader);

                // The entry is added only after `EndSubItem`, so an entry that fails partway
                // through throws before anything reaches the dictionary.
                x4.Add(x7);
            } while (reader.TryReadFieldHeader(field));

            // Example: if `_targetDict` was null, `x3` is null and `x2` is new, so `x3` becomes
            // `x2` and is assigned; if it already existed, `x3 == x2` gives null and no assignment
            // is needed, since entries went straight into it.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj._targetDict = x3;
            }
        }

        // ReSharper disable once InvertIf
        if (obj == null) {
            // Reached when the message had no fields at all, so an empty input still returns a
            // fresh, registered instance.
            global::GarsaTo.TargetProtocol x9 = new global::GarsaTo.TargetProtocol();
            ProtoReader.NoteObject(x9, reader);
            obj = x9;
        }

        return obj;
    }

    /// <summary>
    /// Writes each list element as a field-1 sub-message, in list order; here the element itself
    /// goes to `StartSubItem`, unlike the dictionary writers, which pass null.
    /// </summary>
    private static void Write(
        global::GarsaTo.EquipmentUndressCostProtocal obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.EquipmentUndressCostProtocal))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.EquipmentUndressCostProtocal), obj.GetType());

        var x = obj.EquipmentUndressCostList;

        if (x == null)
            return;

        foreach (global::GarsaTo.EquipmentUndressCost x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            var x2 = ProtoWriter.StartSubItem(x1, writer);

            Write(x1, writer);

            ProtoWriter.EndSubItem(x2, writer);
        }
    }

    /// <summary>
    /// Appends the elements read for field 1 to any list already on `obj`, keeping their stream
    /// order; other field numbers are skipped.
    /// </summary>
    private static global::GarsaTo.EquipmentUndressCostProtocal ReadEquipmentUndressCostProtocal(
        global::GarsaTo.EquipmentUndressCostProtocal obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                if (obj == null) {
                    global::GarsaTo.EquipmentUndressCostProtocal x8 = new global::GarsaTo.EquipmentUndressCostProtocal();
                    ProtoReader.NoteObject(x8, reader);
                    obj = x8;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.EquipmentUndressCostProtocal x1 = new global::GarsaTo.EquipmentUndressCostProtocal();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj.EquipmentUndressCostList;

            // The original list reference is saved, so only a newly created list is assigned back
            // to the property.
            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.List
                        <global::GarsaTo.EquipmentUndressCost>();
            }

            int field = reader.FieldNumber;

            do {
                var x4 = x2;

                var x5 = ProtoReader.StartSubItem(reader);

                // Passing null as the seed makes the element reader build a new element for each
                // sub-message instead of merging into an existing one.
                var x6 = global::WtRSCProtocol.ReadEquipmentUndressCost(
                    null,
                    reader);

                ProtoReader.EndSubItem(x5, reader);

                x4.Add(x6);
            } while (reader.TryReadFieldHeader(field));

            // Example: with a pre-existing list of 2 items and 3 incoming entries, the list grows
            // to 5 in place and the property is not reassigned.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj.EquipmentUndressCostList = x3;
            }
        }

        if (obj == null) {
            global::GarsaTo.EquipmentUndressCostProtocal x7 = new global::GarsaTo.EquipmentUndressCostProtocal();
            ProtoReader.NoteObject(x7, reader);
            obj = x7;
        }

        return obj;
    }

    /// <summary>
    /// Same layout as the other dictionary writers: one field-1 sub-message per `SkillInvocation`
    /// entry, and nothing written when `_skillInvocationDict` is null.
    /// </summary>
    private static void Write(
        global::GarsaTo.SkillInvocationProtocal obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.SkillInvocationProtocal))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.SkillInvocationProtocal), obj.GetType());

        var x = obj._skillInvocationDict;

        if (x == null)
            return;

        foreach (global::System.Collections.Generic.KeyValuePair<int,
            global::GarsaTo.SkillInvocation> x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            var x2 = ProtoWriter.StartSubItem(null, writer);

            Write(x1, writer);

            ProtoWriter.EndSubItem(x2, writer);
        }
    }

    /// <summary>
    /// Reads repeated field-1 entries into `_skillInvocationDict`, creating the dictionary only
    /// when none exists; a duplicate key throws from `Add`.
    /// </summary>
    private static global::GarsaTo.SkillInvocationProtocal ReadSkillInvocationProtocal(
        global::GarsaTo.SkillInvocationProtocal obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                if (obj == null) {
                    global::GarsaTo.SkillInvocationProtocal x10 = new global::GarsaTo.SkillInvocationProtocal();
                    ProtoReader.NoteObject(x10, reader);
                    obj = x10;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.SkillInvocationProtocal x1 = new global::GarsaTo.SkillInvocationProtocal();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj._skillInvocationDict;

            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.Dictionary
                        <int, global::GarsaTo.SkillInvocation>();
            }

            int field = reader.FieldNumber;

            do {
                var x4 = (ICollection<KeyValuePair<int, global::GarsaTo.SkillInvocation>>) x2;

                var x5 = default(KeyValuePair<int, global::GarsaTo.SkillInvocation>);

                var x6 = ProtoReader.StartSubItem(reader);

                var x7 = 
                    global::WtRSCProtocol.ReadSkillInvocationEntry(x5, reader);

                ProtoReader.EndSubItem(x6, reader);

                x4.Add(x7);
            } while (reader.TryReadFieldHeader(field));

            // Assigns the dictionary back only when it was created in this call.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj._skillInvocationDict = x3;
            }
        }

        // ReSharper disable once InvertIf
        if (obj == null) {
            global::GarsaTo.SkillInvocationProtocal x9 = new global::GarsaTo.SkillInvocationProtocal();
            ProtoReader.NoteObject(x9, reader);
            obj = x9;
        }

        return obj;
    }

    /// <summary>
    /// Writes `UnitEvolutionCostList` elements as consecutive field-1 sub-messages; a null list
    /// produces an empty message.
    /// </summary>
    private static void Write(
        global::GarsaTo.UnitEvolutionCostProtocol obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.UnitEvolutionCostProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitEvolutionCostProtocol), obj.GetType());

        var x = obj.UnitEvolutionCostList;

        if (x == null)
            return;

        foreach (global::GarsaTo.UnitEvolutionCost x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            var x2 = ProtoWriter.StartSubItem(x1, writer);

            Write(x1, writer);

            ProtoWriter.EndSubItem(x2, writer);
        }
    }

    /// <summary>
    /// Appends each field-1 sub-message as a new `UnitEvolutionCost` to the existing or newly
    /// created list; other fields are skipped.
    /// </summary>
    private static global::GarsaTo.UnitEvolutionCostProtocol ReadUnitEvolutionCostProtocol(
        global::GarsaTo.UnitEvolutionCostProtocol obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                if (obj == null) {
                    global::GarsaTo.UnitEvolutionCostProtocol x8 = new global::GarsaTo.UnitEvolutionCostProtocol();
                    ProtoReader.NoteObject(x8, reader);
                    obj = x8;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.UnitEvolutionCostProtocol x1 = new global::GarsaTo.UnitEvolutionCostProtocol();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj.UnitEvolutionCostList;

            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.List
                        <global::GarsaTo.UnitEvolutionCost>();
            }

            int field = reader.FieldNumber;

            do {
                var x4 = x2;

                var x5 = ProtoReader.StartSubItem(reader);

                var x6 = global::WtRSCProtocol.ReadUnitEvolutionCost(
                    null,
                    reader);

                ProtoReader.EndSubItem(x5, reader);

                x4.Add(x6);
            } while (reader.TryReadFieldHeader(field));

            // The list is reassigned only if it was created here, because an existing list has
            // already received the items.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj.UnitEvolutionCostList = x3;
            }
        }

        // ReSharper disable once InvertIf
        if (obj == null) {
            global::GarsaTo.UnitEvolutionCostProtocol x7 = new global::GarsaTo.UnitEvolutionCostProtocol();
            ProtoReader.NoteObject(x7, reader);
            obj = x7;
        }

        return obj;
    }

    /// <summary>
    /// Writes the integers unpacked: each value gets its own field-1 varint header. For example,
    /// [3, 5] becomes two header-plus-varint pairs, not one length-delimited block.
    /// </summary>
    private static void Write(
        global::GarsaTo.UnitBreakOutCostCostProtocol obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.UnitBreakOutCostCostProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitBreakOutCostCostProtocol), obj.GetType());

        var x = obj.CostList;

        if (x == null)
            return;

        foreach (int x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // `WriteInt32` uses plain varint encoding, so a negative cost takes ten bytes on the
            // wire.
            ProtoWriter.WriteInt32(x1, writer);
        }
    }

    /// <summary>
    /// Accepts field 1 in both unpacked and packed form, so data from writers using either encoding
    /// reads into the same `CostList`.
    /// </summary>
    private static global::GarsaTo.UnitBreakOutCostCostProtocol ReadUnitBreakOutCostCostProtocol(
        global::GarsaTo.UnitBreakOutCostCostProtocol obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                if (obj == null) {
                    global::GarsaTo.UnitBreakOutCostCostProtocol x9 = new global::GarsaTo.UnitBreakOutCostCostProtocol();
                    ProtoReader.NoteObject(x9, reader);
                    obj = x9;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.UnitBreakOutCostCostProtocol x1 = new global::GarsaTo.UnitBreakOutCostCostProtocol();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj.CostList;

            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.List
                    <int>();
            }

            // Protobuf-net magic: detect non-packed encoding
            if (reader.WireType != WireType.String) {
                // Unpacked run: each value has its own header, so values are read while the next
                // header still carries this field number.
                var x4 = reader.FieldNumber;

                do {
                    x2.Add(reader.ReadInt32());
                } while (reader.TryReadFieldHeader(x4));
            } else {
                // Packed form: one length-delimited block of back-to-back varints. For example, a
                // block holding the varints 3 and 5 makes `HasSubValue` true twice and adds both
                // values.
                var x6 = ProtoReader.StartSubItem(reader);

                while (ProtoReader.HasSubValue(WireType.Variant, reader)) {
                    x2.Add(reader.ReadInt32());
                }

                ProtoReader.EndSubItem(x6, reader);
            }

            // Whichever branch ran, the list is assigned back only when it was newly created.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj.CostList = x3;
            }
        }

        if (obj == null) {
            global::GarsaTo.UnitBreakOutCostCostProtocol x8 = new global::GarsaTo.UnitBreakOutCostCostProtocol();
            ProtoReader.NoteObject(x8, reader);
            obj = x8;
        }

        return obj;
    }

    /// <summary>
    /// Writes each `_beginnerPackDict` entry as a field-1 sub-message holding a key/value pair; a
    /// null dictionary writes nothing.
    /// </summary>
    private static void Write(
        global::GarsaTo.BeginnerPackProtocol obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.BeginnerPackProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.BeginnerPackProtocol), obj.GetType());

        var x = obj._beginnerPackDict;

        if (x == null)
            return;

        foreach (global::System.Collections.Generic.KeyValuePair<int,
            global::GarsaTo.BeginnerPack> x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            var x2 = ProtoWriter.StartSubItem(null, writer);

            Write(x1, writer);

            ProtoWriter.EndSubItem(x2, writer);
        }
    }

    /// <summary>
    /// Merges repeated field-1 entries into `_beginnerPackDict` through the pair reader; a repeated
    /// key throws, and unknown fields are skipped.
    /// </summary>
    private static global::GarsaTo.BeginnerPackProtocol ReadBeginnerPackProtocol(
        global::GarsaTo.BeginnerPackProtocol obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x != 1) {
                if (obj == null) {
                    global::GarsaTo.BeginnerPackProtocol x9 = new global::GarsaTo.BeginnerPackProtocol();
                    ProtoReader.NoteObject(x9, reader);
                    obj = x9;
                }

                reader.SkipField();
                continue;
            }

            if (obj == null) {
                global::GarsaTo.BeginnerPackProtocol x1 = new global::GarsaTo.BeginnerPackProtocol();
                ProtoReader.NoteObject(x1, reader);
                obj = x1;
            }

            var x2 = obj._beginnerPackDict;

            var x3 = x2;

            if (x2 == null) {
                x2 = new global::System.Collections.Generic.Dictionary
                        <int, global::GarsaTo.BeginnerPack>();
            }

            int field = reader.FieldNumber;

            do {
                var x4 = (ICollection<KeyValuePair<int, global::GarsaTo.BeginnerPack>>) x2;

                var x5 = default(KeyValuePair<int, global::GarsaTo.BeginnerPack>);

                var x6 = ProtoReader.StartSubItem(reader);

                var x7 = 
                    ReadBeginnerPackEntry(x5, reader);

                ProtoReader.EndSubItem(x6, reader);

                x4.Add(x7);
            } while (reader.TryReadFieldHeader(field));

            // Assigns only a newly created dictionary back to the object.
            x3 = x3 == x2 ? null : x2;

            if (x3 != null) {
                obj._beginnerPackDict = x3;
            }
        }

        // ReSharper disable once InvertIf
        if (obj == null) {
            global::GarsaTo.BeginnerPackProtocol x8 = new global::GarsaTo.BeginnerPackProtocol();
            ProtoReader.NoteObject(x8, reader);
            obj = x8;
        }

        return obj;
    }

    /// <summary>
    /// Writes two string-keyed dictionaries under separate field numbers: `_iosAssetDict` as field
    /// 1, then `_andAssetDict` as field 2.
    /// </summary>
    private static void Write(
        global::GarsaTo.VersionAssetProtocol obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.VersionAssetProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.VersionAssetProtocol), obj.GetType());

        var x1 = obj._iosAssetDict;

        // A null first dictionary is skipped without returning, so the second dictionary is still
        // written.
        if (x1 != null) {
            foreach (global::System.Collections.Generic.KeyValuePair<string,
                global::GarsaTo.VersionAsset> x2 in x1) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

                var x3 = ProtoWriter.StartSubItem(null, writer);

                Write(x2, writer);

                ProtoWriter.EndSubItem(x3, writer);
            }
        }

        // Only a null second dictionary ends the method early, because nothing follows it.
        var x8 = obj._andAssetDict;

        if (x8 == null)
            return;

        foreach (global::System.Collections.Generic.KeyValuePair<string,
            global::GarsaTo.VersionAsset> x5 in x8) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);

            var x6 = ProtoWriter.StartSubItem(null, writer);

            Write(x5, writer);

            ProtoWriter.EndSubItem(x6, writer);
        }
    }

    /// <summary>
    /// Handles fields 1 and 2 in separate branches, each merging into its own dictionary. If the
    /// stream interleaves them, as in 1,1,2,1, the last run of field 1 finds the dictionary made by
    /// the first run and adds to it.
    /// </summary>
    private static global::GarsaTo.VersionAssetProtocol ReadVersionAssetProtocol(
        global::GarsaTo.VersionAssetProtocol obj,
        ProtoReader reader) {
        int x;

        while ((x = reader.ReadFieldHeader()) > 0) {
            if (x == 1) {
                if (obj == null) {
                    global::GarsaTo.VersionAssetProtocol x1 = new global::GarsaTo.VersionAssetProtocol();
                    ProtoReader.NoteObject(x1, reader);
                    obj = x1;
                }

                var x2 = obj._iosAssetDict;

                var x3 = x2;

                if (x2 == null) {
                    x2 = new
                        global::System.Collections.Generic
                            .Dictionary<string, global::GarsaTo.VersionAsset>();
                }

                // Repeats of field 1 are read together; a following field-2 header ends this run
                // and is handled on the next pass of the outer loop.
                int field = reader.FieldNumber;

                do {
                    var x4 = (ICollection<KeyValuePair<string, global::GarsaTo.VersionAsset>>) x2;

                    var x5 = default(KeyValuePair<string, global::GarsaTo.VersionAsset>);

                    var x6 = ProtoReader.StartSubItem(reader);

                    var x7 = 
                        ReadVersionAssetEntry(x5, reader);

                    ProtoReader.EndSubItem(x6, reader);

                    // String keys go through the dictionary's `ICollection` `Add`, so a key that
                    // appears twice within one platform's dictionary throws.
                    x4.Add(x7);
                } while (reader.TryReadFieldHeader(field));

                x3 = x3 == x2 ? null : x2;

                if (x3 != null) {
                    obj._iosAssetDict = x3;
                }
            } else if (x == 2) {
                if (obj == null) {
                    global::GarsaTo.VersionAssetProtocol x8 = new global::GarsaTo.VersionAssetProtocol();
                    ProtoReader.NoteObject(x8, reader);
                    obj = x8;
                }

                var x9 = obj._andAssetDict;

                var x10 = x9;

                if (x9 == null) {
                    x9 = new
                        global::System.Collections.Generic
                            .Dictionary<string, global::GarsaTo.VersionAsset>();
                }

                // Uses a separate saved field number so this run stops at the first header that is
                // not field 2.
                int field2 = reader.FieldNumber;

                do {
                    var x11 = (ICollection<KeyValuePair<string, global::GarsaTo.VersionAsset>>) x9;

                    var x12 = default(KeyValuePair<string, global::GarsaTo.VersionAsset>);

                    var x13 =
                        ProtoReader.StartSubItem(reader);

                    var x14 =
                        WtRSCProtocol.ReadVersionAssetEntry(x12, reader);

                    ProtoReader.EndSubItem(x13, reader);

                    x11.Add(x14);
                } while (reader.TryReadFieldHeader(field2));

                // Same rule as for field 1: only a dictionary created in this branch is stored on
                // the object.
                x10 = x10 == x9 ? null : x9;

                if (x10 != null) {
                    obj._andAssetDict = x10;
                }
            } else {
                // Any field other than 1 or 2 is skipped, but the object is still created first so
                // the method returns a registered instance.
                if (obj == null) {
                    global::GarsaTo.VersionAssetProtocol x16 = new global::GarsaTo.VersionAssetProtocol();
                    ProtoReader.NoteObject(x16, reader);
                    obj = x16;
                }

                reader.SkipField();
            }
        }

        // ReSharper disable once InvertIf
        if (obj == null) {
            global::GarsaTo.VersionAssetProtocol x15 = new global::GarsaTo.VersionAssetProtocol();
            ProtoReader.NoteObject(x15, reader);
            obj = x15;
        }

        return obj;
    }

    /// <summary>
    /// Writes each `Package` in `_PackageList` as a field-1 sub-message and passes the element
    /// itself to `StartSubItem`; a null list writes nothing.
    /// </summary>
    private static void Write(
        global::GarsaTo.ShopPackageProtocol obj,
        ProtoWriter writer) {
        if (obj.GetType() != typeof(global::GarsaTo.ShopPackageProtocol))
            TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.ShopPackageProtocol), obj.GetType());

        var x = obj._PackageList;

        if (x == null)
            return;

        foreach (global::GarsaTo.Package x1 in x) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);

            var x2 = ProtoWriter.StartSubItem(x1, writer);
            Write(x1, writer);
            ProtoWriter.EndSubItem(x2, writer);
        }
    }
}
