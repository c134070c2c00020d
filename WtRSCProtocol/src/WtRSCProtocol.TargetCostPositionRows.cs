/*
 * Converts several message types to and from the protobuf wire format with protobuf-net's
 * ProtoWriter and ProtoReader. Each type has one pair of methods: a Write overload that emits only
 * the non-zero int members as varint fields, and a Read method that loops over field headers,
 * assigns each known field number to its member and skips unknown numbers. Each Read method
 * creates and registers an instance when the caller passes null, so it never returns null.
 * EnemyPositionList is the only nesting: its writer and reader call the EnemyPosition pair once
 * per element, between paired StartSubItem and EndSubItem calls that share the writer's or
 * reader's position state.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using GarsaTo;

public sealed partial class WtRSCProtocol : TypeModel {
    /// <summary>
    /// Writes the three int members as fields 1, 2 and 3, in that order. For example, values 0, 7
    /// and 0 produce a single header for field 2 followed by the varint 7. Fields 1 and 3 are left
    /// out, and a reader treats them as absent.
    /// </summary>
    private static void Write(Target obj, ProtoWriter writer) {
        // The check compares exact runtime types, so a subclass of Target goes to
        // ThrowUnexpectedSubtype instead of being written. Without it, members that only the
        // subclass has would be dropped with no error.
        if(obj.GetType() != typeof(Target)) ThrowUnexpectedSubtype(typeof(Target), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        // Zero is the protobuf default for int32, so it is not sent. A reader that finds no field
        // keeps whatever its object already holds, which for a new object is also zero.
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // WriteInt32 uses plain varint encoding rather than zigzag. Under the protobuf
            // standard a negative value therefore takes ten bytes on the wire, while small
            // positive values take one or two.
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
        int field3 = obj.__n084fed08b978af4d7d196a74;
        if(field3 != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field3, writer);
        }
    }
    /// <summary>
    /// Reads fields into obj when it is non-null, which merges the data: any member whose field is
    /// absent keeps its current value. When obj is null a new Target is built instead. The result
    /// is always the instance that was filled.
    /// </summary>
    private static Target ReadTarget(Target obj, ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns zero or less at the end of the current message or sub-item, and
        // that ends the loop. Fields may arrive in any order.
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            // The instance is created on the first field so that a caller-supplied obj is never
            // replaced. NoteObject registers the new object with the reader before any field is
            // stored in it.
            if(obj == null) {
                Target created = new Target();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            // If field 1 appears more than once, each occurrence overwrites the last, so the final
            // value wins.
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                Target created = new Target();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        case 3:
            if(obj == null) {
                Target created = new Target();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value3 = reader.ReadInt32();
            obj.__n084fed08b978af4d7d196a74 = value3;
            continue;
        // An unknown field number still creates the instance, so the object exists even when every
        // field is unknown.
        default:
            if(obj == null) {
                Target created = new Target();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            // SkipField consumes the unknown field's payload according to its wire type. This lets
            // data with extra fields from a wider schema still read cleanly; without it the next
            // header read would start inside that payload.
            reader.SkipField();
            continue;
        }
        // Covers a message with no fields at all, for example a Target whose members were all zero
        // when it was written. The caller then gets a fresh default instance instead of null.
        if(obj == null) {
            Target created = new Target();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Uses the same member names and the same numbers 1 to 3 as Target, plus a fourth member
    /// written as field 4. Zero values are skipped here too.
    /// </summary>
    private static void Write(EquipmentUndressCost obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(EquipmentUndressCost)) ThrowUnexpectedSubtype(typeof(EquipmentUndressCost), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
        int field3 = obj.__n084fed08b978af4d7d196a74;
        if(field3 != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field3, writer);
        }
        int field4 = obj.__ne52d9c508c502347344d8c07;
        if(field4 != default(int)) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field4, writer);
        }
    }
    /// <summary>
    /// Same merge-or-create loop as ReadTarget, with cases for fields 1 to 4. Every other number
    /// goes to SkipField.
    /// </summary>
    private static EquipmentUndressCost ReadEquipmentUndressCost(EquipmentUndressCost obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                EquipmentUndressCost created = new EquipmentUndressCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                EquipmentUndressCost created = new EquipmentUndressCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        case 3:
            if(obj == null) {
                EquipmentUndressCost created = new EquipmentUndressCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value3 = reader.ReadInt32();
            obj.__n084fed08b978af4d7d196a74 = value3;
            continue;
        case 4:
            if(obj == null) {
                EquipmentUndressCost created = new EquipmentUndressCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value4 = reader.ReadInt32();
            // Field 4 is read as a plain varint int32, which matches how the writer encodes it.
            obj.__ne52d9c508c502347344d8c07 = value4;
            continue;
        default:
            if(obj == null) {
                EquipmentUndressCost created = new EquipmentUndressCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            EquipmentUndressCost created = new EquipmentUndressCost();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// The field layout matches EquipmentUndressCost: four int members as fields 1 to 4, each
    /// written only when non-zero. Bytes from one type can therefore be parsed as the other without
    /// error.
    /// </summary>
    private static void Write(SkillInvocation obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(SkillInvocation)) ThrowUnexpectedSubtype(typeof(SkillInvocation), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
        int field3 = obj.__n084fed08b978af4d7d196a74;
        if(field3 != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field3, writer);
        }
        int field4 = obj.__ne52d9c508c502347344d8c07;
        if(field4 != default(int)) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field4, writer);
        }
    }
    /// <summary>
    /// Reads fields 1 to 4 into obj, or into a newly registered instance when obj is null. Absent
    /// fields keep their prior values.
    /// </summary>
    private static SkillInvocation ReadSkillInvocation(SkillInvocation obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                SkillInvocation created = new SkillInvocation();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                SkillInvocation created = new SkillInvocation();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        case 3:
            if(obj == null) {
                SkillInvocation created = new SkillInvocation();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value3 = reader.ReadInt32();
            obj.__n084fed08b978af4d7d196a74 = value3;
            continue;
        case 4:
            if(obj == null) {
                SkillInvocation created = new SkillInvocation();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value4 = reader.ReadInt32();
            obj.__ne52d9c508c502347344d8c07 = value4;
            continue;
        default:
            if(obj == null) {
                SkillInvocation created = new SkillInvocation();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            SkillInvocation created = new SkillInvocation();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Writes only two members, as fields 1 and 2. Fields 3 and higher never come out of this type.
    /// </summary>
    private static void Write(UnitEvolutionCost obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(UnitEvolutionCost)) ThrowUnexpectedSubtype(typeof(UnitEvolutionCost), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
    }
    /// <summary>
    /// Fields 3 and higher are not read here. When such fields appear, for example in data written
    /// for a wider type, they fall through to the default branch and are skipped.
    /// </summary>
    private static UnitEvolutionCost ReadUnitEvolutionCost(UnitEvolutionCost obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                UnitEvolutionCost created = new UnitEvolutionCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                UnitEvolutionCost created = new UnitEvolutionCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        default:
            if(obj == null) {
                UnitEvolutionCost created = new UnitEvolutionCost();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            UnitEvolutionCost created = new UnitEvolutionCost();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Three int members become fields 1 to 3, using the same zero-skipping rule as the other
    /// writers.
    /// </summary>
    private static void Write(BeginnerPack obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(BeginnerPack)) ThrowUnexpectedSubtype(typeof(BeginnerPack), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
        int field3 = obj.__n084fed08b978af4d7d196a74;
        if(field3 != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field3, writer);
        }
    }
    /// <summary>
    /// Reads fields 1 to 3 into obj, or into a new instance when obj is null; unknown numbers are
    /// skipped.
    /// </summary>
    private static BeginnerPack ReadBeginnerPack(BeginnerPack obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                BeginnerPack created = new BeginnerPack();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                BeginnerPack created = new BeginnerPack();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        case 3:
            if(obj == null) {
                BeginnerPack created = new BeginnerPack();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value3 = reader.ReadInt32();
            obj.__n084fed08b978af4d7d196a74 = value3;
            continue;
        default:
            if(obj == null) {
                BeginnerPack created = new BeginnerPack();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            BeginnerPack created = new BeginnerPack();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Writes the list as a repeated, length-delimited field 1, with one entry per element.
    /// </summary>
    private static void Write(EnemyPositionList obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(EnemyPositionList)) ThrowUnexpectedSubtype(typeof(EnemyPositionList), obj.GetType());
        List<EnemyPosition> items = obj.__n4bf5122f344554c53bde2ebb;
        // A null list writes nothing. An empty list also writes nothing, so a reader filling a new
        // object leaves the member null rather than empty.
        if(items == null) return;
        List<EnemyPosition> list = items;
        foreach(EnemyPosition item in list) {
            // WireType.String marks each element as length-delimited. Every element gets its own
            // header because the list is not packed, so three positions produce three field-1
            // entries.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // The token from StartSubItem has to be passed to EndSubItem after the element's
            // fields are written, so that the writer can complete that element's length-delimited
            // entry.
            SubItemToken token = ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Appends every field-1 element to the list. An existing list on obj is extended, not
    /// replaced.
    /// </summary>
    private static EnemyPositionList ReadEnemyPositionList(EnemyPositionList obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                EnemyPositionList created = new EnemyPositionList();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            // The original reference is kept so that the code can tell later whether it had to
            // create the list.
            List<EnemyPosition> list = obj.__n4bf5122f344554c53bde2ebb;
            List<EnemyPosition> original = list;
            if(list == null) list = new List<EnemyPosition>();
            // Saves the current field number so that the loop below only takes further headers
            // with the same number.
            int listField = reader.FieldNumber;
            do {
                List<EnemyPosition> target = list;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                // Passing null makes ReadEnemyPosition build a new EnemyPosition for each element,
                // so elements never share an instance.
                EnemyPosition item = ReadEnemyPosition(null, reader);
                // EndSubItem closes the element that StartSubItem opened; the two calls have to
                // stay paired around ReadEnemyPosition.
                ProtoReader.EndSubItem(token, reader);
                target.Add(item);
            } while(reader.TryReadFieldHeader(listField));
            // The list is stored on obj only when it was newly created here. If the list already
            // existed it was filled in place, and storing it again is unnecessary.
            original = ReferenceEquals(original, list) ? null : list;
            // If field-1 entries are not consecutive, the next run comes back through the outer
            // loop. By then the list is already stored, so it is reused and appended to.
            if(original != null) obj.__n4bf5122f344554c53bde2ebb = original;
            continue;
        default:
            if(obj == null) {
                EnemyPositionList created = new EnemyPositionList();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            EnemyPositionList created = new EnemyPositionList();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// Called by the list writer once per element, inside that element's sub-item. It writes fields
    /// 1 and 2 only when they are non-zero.
    /// </summary>
    private static void Write(EnemyPosition obj, ProtoWriter writer) {
        // As with the other types, a subclass of EnemyPosition is rejected by this exact-type
        // check.
        if(obj.GetType() != typeof(EnemyPosition)) ThrowUnexpectedSubtype(typeof(EnemyPosition), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
    }
    /// <summary>
    /// The list reader calls this with obj set to null. If an element has no fields, the final
    /// check still returns a new EnemyPosition, so the list never receives a null.
    /// </summary>
    private static EnemyPosition ReadEnemyPosition(EnemyPosition obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                EnemyPosition created = new EnemyPosition();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                EnemyPosition created = new EnemyPosition();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        default:
            if(obj == null) {
                EnemyPosition created = new EnemyPosition();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            // Unknown fields inside an element are skipped, and the sub-item boundary set by the
            // caller ends the loop.
            reader.SkipField();
            continue;
        }
        if(obj == null) {
            EnemyPosition created = new EnemyPosition();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
    /// <summary>
    /// The largest writer here: nine int members become fields 1 to 9, in ascending order. Each one
    /// is emitted only when it is non-zero, so an all-zero instance produces no bytes.
    /// </summary>
    private static void Write(SupportBeginnerBonus obj, ProtoWriter writer) {
        if(obj.GetType() != typeof(SupportBeginnerBonus)) ThrowUnexpectedSubtype(typeof(SupportBeginnerBonus), obj.GetType());
        int field1 = obj.__n4bf5122f344554c53bde2ebb;
        if(field1 != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field1, writer);
        }
        int field2 = obj.__ndbc1b4c900ffe48d575b5da5;
        if(field2 != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field2, writer);
        }
        int field3 = obj.__n084fed08b978af4d7d196a74;
        if(field3 != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field3, writer);
        }
        int field4 = obj.__ne52d9c508c502347344d8c07;
        if(field4 != default(int)) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field4, writer);
        }
        // Fields 5 to 9 come from members that none of the smaller types in this partial class
        // write. Numbers 1 to 4 reuse the shared member names.
        int field5 = obj.__ne77b9a9ae9e30b0dbdb6f510;
        if(field5 != default(int)) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field5, writer);
        }
        int field6 = obj.__n67586e98fad27da0b9968bc0;
        if(field6 != default(int)) {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field6, writer);
        }
        int field7 = obj.__nca358758f6d27e6cf4527293;
        if(field7 != default(int)) {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field7, writer);
        }
        int field8 = obj.__nbeead77994cf573341ec17b5;
        if(field8 != default(int)) {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field8, writer);
        }
        int field9 = obj.__n2b4c342f5433ebe591a1da77;
        if(field9 != default(int)) {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
            ProtoWriter.WriteInt32(field9, writer);
        }
    }
    /// <summary>
    /// Reads fields 1 to 9 into obj, or into a new registered instance when obj is null. Any field
    /// absent from the input leaves its member unchanged.
    /// </summary>
    private static SupportBeginnerBonus ReadSupportBeginnerBonus(SupportBeginnerBonus obj, ProtoReader reader) {
        int fieldNumber;
        while((fieldNumber = reader.ReadFieldHeader()) > 0) switch(fieldNumber) {
        case 1:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value1 = reader.ReadInt32();
            obj.__n4bf5122f344554c53bde2ebb = value1;
            continue;
        case 2:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value2 = reader.ReadInt32();
            obj.__ndbc1b4c900ffe48d575b5da5 = value2;
            continue;
        case 3:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value3 = reader.ReadInt32();
            obj.__n084fed08b978af4d7d196a74 = value3;
            continue;
        case 4:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value4 = reader.ReadInt32();
            obj.__ne52d9c508c502347344d8c07 = value4;
            continue;
        case 5:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value5 = reader.ReadInt32();
            obj.__ne77b9a9ae9e30b0dbdb6f510 = value5;
            continue;
        case 6:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value6 = reader.ReadInt32();
            obj.__n67586e98fad27da0b9968bc0 = value6;
            continue;
        case 7:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value7 = reader.ReadInt32();
            obj.__nca358758f6d27e6cf4527293 = value7;
            continue;
        case 8:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            int value8 = reader.ReadInt32();
            obj.__nbeead77994cf573341ec17b5 = value8;
            continue;
        case 9:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            // As with the other cases, a repeated field 9 overwrites the earlier value.
            int value9 = reader.ReadInt32();
            obj.__n2b4c342f5433ebe591a1da77 = value9;
            continue;
        default:
            if(obj == null) {
                SupportBeginnerBonus created = new SupportBeginnerBonus();
                ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            // Field numbers above 9, or zero-wire types with unknown numbers, are consumed here so
            // that reading can go on with the next header.
            reader.SkipField();
            continue;
        }
        // The result is never null, even for an empty sub-message.
        if(obj == null) {
            SupportBeginnerBonus created = new SupportBeginnerBonus();
            ProtoReader.NoteObject(created, reader);
            obj = created;
        }
        return obj;
    }
}
