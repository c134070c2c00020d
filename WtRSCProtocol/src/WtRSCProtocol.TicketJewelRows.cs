/*
 * Provides protobuf encoders and decoders for a set of message classes from the GarsaTo namespace,
 * as part of a partial TypeModel. Each Write overload checks for the exact runtime type, then
 * emits each non-zero int member as a Varint field under a fixed field number. Each Read method
 * loops over field headers until the message ends, assigning members by field number and skipping
 * any number it does not know. It merges into a passed-in instance, or creates and registers one
 * with NoteObject when it reads the first header or finds the input empty. Jewel nests a list of
 * SecProtoFloat sub-messages through the SecProtoFloat overloads, and UnitLevel carries a repeated
 * int list that is read in packed or unpacked form.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using ProtoBuf.Meta;
using GarsaTo;

public sealed partial class WtRSCProtocol : TypeModel {

        /// <summary>
        /// A zero field is not written at all, so a reader cannot tell an explicit 0 from an absent
        /// field; both read back as 0. For example, UnitId 5 is written as the header byte (1
        /// &lt;&lt; 3) | 0 = 0x08 followed by 0x05. A negative int32 still takes ten bytes as a
        /// Varint.
        /// </summary>
        private static void Write(RewardInvite @as, ProtoWriter by)
        {
            // Only the exact type is accepted. A derived instance throws instead of being silently
            // written without its extra members.
            if(@as.GetType() != typeof(global::GarsaTo.RewardInvite))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.RewardInvite), @as.GetType());
            // The member is read once into a local, so the value that is tested against zero is
            // the same one that gets written.
            int num = @as.UnitId;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            // Cost goes out as field 2 with header byte (2 << 3) | 0 = 0x10. A Cost of 300 becomes
            // 0x10 0xAC 0x02: 300 splits into the low seven bits 0x2C, which gets the continuation
            // bit to make 0xAC, and then 300 >> 7 = 2.
            int num1 = @as.Cost;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
            // CountPerOnce is field 3, header 0x18. Fields are written in ascending number order,
            // but the reader below dispatches on each header separately, so it would also accept
            // them in any order.
            int num2 = @as.CountPerOnce;
            if (num2 != 0)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, by);
                ProtoWriter.WriteInt32(num2, by);
            }
        }

        /// <summary>
        /// Returns the passed-in instance, with the fields found in the input overwritten, or a new
        /// instance when null is passed. If a field number repeats, each occurrence overwrites the
        /// member, so the last one wins. For example, the bytes 08 05 10 AC 02 give UnitId 5 and
        /// Cost 300, and leave CountPerOnce unchanged, which is 0 on a new instance.
        /// </summary>
        private static RewardInvite ReadRewardInvite(RewardInvite @as, ProtoReader by)
        {
            // Holds only the field number of the current header. The reader keeps the wire type,
            // which ReadInt32 and SkipField consult.
            int fieldNumber;
            // A header of 0 or less ends the message, either at the end of the stream or at the
            // end of the enclosing sub-item's length.
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                // The wire type is not checked here. Each known case leaves ReadInt32 to interpret
                // the value according to the header just read.
                switch (fieldNumber)
                {
                    case 1:
                        {
                            // NoteObject registers the new instance with the reader before any of
                            // its members are set, so a reference to it can be resolved while it
                            // is still being filled.
                            if (@as == null)
                            {
                                // The same lazy creation is repeated in every case, so whichever
                                // field arrives first creates the object, and later fields find it
                                // already set.
                                RewardInvite rewardInvite = new RewardInvite();
                                ProtoReader.NoteObject(rewardInvite, by);
                                @as = rewardInvite;
                            }
                            // A ten-byte Varint written for a negative value decodes back to the
                            // same int here. For example, FF FF FF FF FF FF FF FF FF 01 yields -1.
                            Int32 num = by.ReadInt32();
                            @as.UnitId = num;
                            break;
                        }
                    // Field 2 feeds Cost. It uses the same creation and assignment pattern as
                    // field 1.
                    case 2:
                        {
                            if (@as == null)
                            {
                                RewardInvite rewardInvite1 = new RewardInvite();
                                ProtoReader.NoteObject(rewardInvite1, by);
                                @as = rewardInvite1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.Cost = num1;
                            break;
                        }
                    // Field 3 feeds CountPerOnce.
                    case 3:
                        {
                            if (@as == null)
                            {
                                RewardInvite rewardInvite2 = new RewardInvite();
                                ProtoReader.NoteObject(rewardInvite2, by);
                                @as = rewardInvite2;
                            }
                            Int32 num2 = by.ReadInt32();
                            @as.CountPerOnce = num2;
                            break;
                        }
                    // Unknown field numbers are skipped, so messages from a peer with newer fields
                    // still load. Their content is dropped and is not kept for writing back out.
                    default:
                        {
                            // The object is created even when the field will be skipped, so a
                            // message with only unknown fields still returns a registered instance
                            // rather than falling through to the fallback below.
                            if (@as == null)
                            {
                                RewardInvite rewardInvite3 = new RewardInvite();
                                ProtoReader.NoteObject(rewardInvite3, by);
                                @as = rewardInvite3;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An input with no fields still yields a fresh object with all members at 0.
            if (@as == null)
            {
                // Reached only when the loop never ran or never created an instance, which happens
                // when the reader is already at the end of the message.
                RewardInvite rewardInvite4 = new RewardInvite();
                ProtoReader.NoteObject(rewardInvite4, by);
                @as = rewardInvite4;
            }
            // The caller gets either its own instance, now changed in place, or the new one that
            // was registered with the reader.
            return @as;
        }

        /// <summary>
        /// The same rule applies here: zero counts and ids are left out, and the receiver sees them
        /// as 0.
        /// </summary>
        private static void Write(TicketUnit @as, ProtoWriter by)
        {
            // Rejects subclasses, matching the exact-type check in every Write overload here.
            if (@as.GetType() != typeof(global::GarsaTo.TicketUnit))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TicketUnit), @as.GetType());
            // unit_id is field 1 and count is field 2, each left out when zero. For a unit_id of 7
            // and a count of 0, only 08 07 is written, which is two bytes.
            int num = @as.unit_id;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.count;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
        }

        /// <summary>
        /// Same merge rule: members absent from the input keep the value they had on a passed-in
        /// instance.
        /// </summary>
        private static TicketUnit ReadTicketUnit(TicketUnit @as, ProtoReader by)
        {
            // The loop ends on the same non-positive header that ends the other readers.
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    // Field 1 sets unit_id. A passed-in instance keeps its count if field 2 never
                    // arrives.
                    case 1:
                        {
                            if (@as == null)
                            {
                                TicketUnit ticketUnit = new TicketUnit();
                                ProtoReader.NoteObject(ticketUnit, by);
                                @as = ticketUnit;
                            }
                            Int32 num = by.ReadInt32();
                            @as.unit_id = num;
                            break;
                        }
                    // Field 2 sets count.
                    case 2:
                        {
                            if (@as == null)
                            {
                                TicketUnit ticketUnit1 = new TicketUnit();
                                ProtoReader.NoteObject(ticketUnit1, by);
                                @as = ticketUnit1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.count = num1;
                            break;
                        }
                    // Unknown numbers are skipped, as in ReadRewardInvite.
                    default:
                        {
                            if (@as == null)
                            {
                                TicketUnit ticketUnit2 = new TicketUnit();
                                ProtoReader.NoteObject(ticketUnit2, by);
                                @as = ticketUnit2;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An input with no fields still produces an instance with unit_id and count at 0.
            if (@as == null)
            {
                TicketUnit ticketUnit3 = new TicketUnit();
                ProtoReader.NoteObject(ticketUnit3, by);
                @as = ticketUnit3;
            }
            return @as;
        }

        /// <summary>
        /// Uses the same two-field layout as TicketUnit: id as field 1 and count as field 2, each
        /// omitted at zero. Bytes written for one of these types therefore decode into the other
        /// with the same values.
        /// </summary>
        private static void Write(TicketEquipment @as, ProtoWriter by)
        {
            if (@as.GetType() != typeof(global::GarsaTo.TicketEquipment))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TicketEquipment), @as.GetType());
            // A zero id is left out just like a zero count, so an equipment entry with id 0 reads
            // back the same as one with no id.
            int num = @as.id;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.count;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
        }

        /// <summary>
        /// Merges id and count into the passed-in instance, or creates one on the first header.
        /// Fields that are absent keep their earlier values, and unknown ones are skipped.
        /// </summary>
        private static TicketEquipment ReadTicketEquipment(TicketEquipment @as, ProtoReader by)
        {
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    // Field 1 sets id.
                    case 1:
                        {
                            if (@as == null)
                            {
                                TicketEquipment ticketEquipment = new TicketEquipment();
                                ProtoReader.NoteObject(ticketEquipment, by);
                                @as = ticketEquipment;
                            }
                            Int32 num = by.ReadInt32();
                            @as.id = num;
                            break;
                        }
                    // Field 2 sets count.
                    case 2:
                        {
                            if (@as == null)
                            {
                                TicketEquipment ticketEquipment1 = new TicketEquipment();
                                ProtoReader.NoteObject(ticketEquipment1, by);
                                @as = ticketEquipment1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.count = num1;
                            break;
                        }
                    default:
                        {
                            if (@as == null)
                            {
                                TicketEquipment ticketEquipment2 = new TicketEquipment();
                                ProtoReader.NoteObject(ticketEquipment2, by);
                                @as = ticketEquipment2;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An empty message still yields an instance with id and count at 0.
            if (@as == null)
            {
                TicketEquipment ticketEquipment3 = new TicketEquipment();
                ProtoReader.NoteObject(ticketEquipment3, by);
                @as = ticketEquipment3;
            }
            return @as;
        }

        /// <summary>
        /// Again writes id as field 1 and count as field 2, left out at zero, so this type shares
        /// its wire form with TicketUnit and TicketEquipment.
        /// </summary>
        private static void Write(TicketJewel @as, ProtoWriter by)
        {
            if (@as.GetType() != typeof(global::GarsaTo.TicketJewel))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TicketJewel), @as.GetType());
            // For an id of 20 and a count of 2, this writes 08 14 10 02.
            int num = @as.id;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.count;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
        }

        /// <summary>
        /// Follows the same merge-and-skip loop as ReadTicketEquipment, assigning field 1 to id and
        /// field 2 to count.
        /// </summary>
        private static TicketJewel ReadTicketJewel(TicketJewel @as, ProtoReader by)
        {
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        {
                            if (@as == null)
                            {
                                TicketJewel ticketJewel = new TicketJewel();
                                ProtoReader.NoteObject(ticketJewel, by);
                                @as = ticketJewel;
                            }
                            Int32 num = by.ReadInt32();
                            @as.id = num;
                            break;
                        }
                    case 2:
                        {
                            if (@as == null)
                            {
                                TicketJewel ticketJewel1 = new TicketJewel();
                                ProtoReader.NoteObject(ticketJewel1, by);
                                @as = ticketJewel1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.count = num1;
                            break;
                        }
                    default:
                        {
                            if (@as == null)
                            {
                                TicketJewel ticketJewel2 = new TicketJewel();
                                ProtoReader.NoteObject(ticketJewel2, by);
                                @as = ticketJewel2;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An empty input produces a zeroed instance, registered with the reader like the
            // others.
            if (@as == null)
            {
                TicketJewel ticketJewel3 = new TicketJewel();
                ProtoReader.NoteObject(ticketJewel3, by);
                @as = ticketJewel3;
            }
            return @as;
        }

        /// <summary>
        /// Scalar fields 1 to 5 follow the zero-omission rule, and the option list follows them as
        /// field 6, then scalar fields 7 to 12. Each option is kept as its own element rather than packed together.
        /// </summary>
        private static void Write(Jewel @as, ProtoWriter by)
        {
            // The exact-type check happens before anything is written, so a rejected subtype
            // leaves no partial output for this message.
            if (@as.GetType() != typeof(global::GarsaTo.Jewel))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Jewel), @as.GetType());
            // Fields 1 to 5 are id, level, protect, lock_flag and count. For an id of 12 and a
            // level of 3, the bytes start 08 0C 10 03.
            int num = @as.id;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.level;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
            int num2 = @as.protect;
            if (num2 != 0)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, by);
                ProtoWriter.WriteInt32(num2, by);
            }
            // lock_flag is written like any other int, so any non-zero value goes out as is and
            // zero is dropped.
            int num3 = @as.lock_flag;
            if (num3 != 0)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, by);
                ProtoWriter.WriteInt32(num3, by);
            }
            int num4 = @as.count;
            if (num4 != 0)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, by);
                ProtoWriter.WriteInt32(num4, by);
            }
            // Each option is written as field 6 with wire type String, so the header byte is (6 <<
            // 3) | 2 = 0x32. It is followed by the element's length and its own fields. A null
            // list writes nothing.
            List<SecProtoFloat> secProtoFloats = @as._option;
            // An empty list also writes nothing, so the reader cannot tell an empty list from a
            // null one.
            if (secProtoFloats != null)
            {
                // List<T>'s enumerator throws InvalidOperationException if the list is changed
                // while it is being written. The finally block disposes the enumerator whether the
                // loop finishes or throws.
                List<SecProtoFloat>.Enumerator enumerator = secProtoFloats.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        SecProtoFloat current = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(6, WireType.String, by);
                        // StartSubItem reserves the length prefix, and EndSubItem fills it in once
                        // the nested Write has written the body, so the two calls must stay
                        // paired around it.
                        SubItemToken subItemToken = ProtoWriter.StartSubItem(current, by);
                        // Calls the Write overload for SecProtoFloat, which writes the element's
                        // own fields into the length-delimited block.
                        Write(current, by);
                        ProtoWriter.EndSubItem(subItemToken, by);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            // Fields 7 to 12 are written after the whole option list, so on the wire the order is
            // 1 to 5, then every 6, then 7 to 12.
            int num5 = @as.jewel_category;
            if (num5 != 0)
            {
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, by);
                ProtoWriter.WriteInt32(num5, by);
            }
            int num6 = @as.jewel_color;
            if (num6 != 0)
            {
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, by);
                ProtoWriter.WriteInt32(num6, by);
            }
            int num7 = @as.grade;
            if (num7 != 0)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.Variant, by);
                ProtoWriter.WriteInt32(num7, by);
            }
            // sell_price is field 10, header (10 << 3) | 0 = 0x50. Field numbers up to 15 still
            // fit in a single header byte.
            int num8 = @as.sell_price;
            if (num8 != 0)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, by);
                ProtoWriter.WriteInt32(num8, by);
            }
            int num9 = @as.unmount_price;
            if (num9 != 0)
            {
                ProtoWriter.WriteFieldHeader(11, WireType.Variant, by);
                ProtoWriter.WriteInt32(num9, by);
            }
            // option_function is field 12, header 0x60. It is the last field written for a Jewel.
            int num10 = @as.option_function;
            if (num10 != 0)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.Variant, by);
                ProtoWriter.WriteInt32(num10, by);
            }
        }

        /// <summary>
        /// Scalars overwrite the passed-in instance's members, while options are appended to the
        /// existing list. Reading into an instance that already has options therefore grows the
        /// list instead of replacing it.
        /// </summary>
        private static Jewel ReadJewel(Jewel @as, ProtoReader by)
        {
            // Here the field number is held in num. The name fieldNumber is used in case 6 for the
            // repeated-field number.
            int num;
            while ((num = by.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    // Fields 1 to 5 are each assigned directly. Each creates the instance first if
                    // no header has done so yet.
                    case 1:
                        {
                            if (@as == null)
                            {
                                Jewel jewel = new Jewel();
                                ProtoReader.NoteObject(jewel, by);
                                @as = jewel;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.id = num1;
                            break;
                        }
                    case 2:
                        {
                            if (@as == null)
                            {
                                Jewel jewel1 = new Jewel();
                                ProtoReader.NoteObject(jewel1, by);
                                @as = jewel1;
                            }
                            Int32 num2 = by.ReadInt32();
                            @as.level = num2;
                            break;
                        }
                    case 3:
                        {
                            if (@as == null)
                            {
                                Jewel jewel2 = new Jewel();
                                ProtoReader.NoteObject(jewel2, by);
                                @as = jewel2;
                            }
                            Int32 num3 = by.ReadInt32();
                            @as.protect = num3;
                            break;
                        }
                    case 4:
                        {
                            if (@as == null)
                            {
                                Jewel jewel3 = new Jewel();
                                ProtoReader.NoteObject(jewel3, by);
                                @as = jewel3;
                            }
                            Int32 num4 = by.ReadInt32();
                            @as.lock_flag = num4;
                            break;
                        }
                    case 5:
                        {
                            if (@as == null)
                            {
                                Jewel jewel4 = new Jewel();
                                ProtoReader.NoteObject(jewel4, by);
                                @as = jewel4;
                            }
                            Int32 num5 = by.ReadInt32();
                            @as.count = num5;
                            break;
                        }
                    // Field 6 carries one SecProtoFloat element per occurrence. The reader must
                    // have wire type String here for the sub-item to be read.
                    case 6:
                        {
                            if (@as == null)
                            {
                                Jewel jewel5 = new Jewel();
                                ProtoReader.NoteObject(jewel5, by);
                                @as = jewel5;
                            }
                            // The original reference is kept so that the code can tell afterwards
                            // whether a new list had to be created.
                            List<SecProtoFloat> secProtoFloats = @as._option;
                            List<SecProtoFloat> secProtoFloats1 = secProtoFloats;
                            if (secProtoFloats == null)
                            {
                                secProtoFloats = new List<SecProtoFloat>();
                            }
                            // Captures 6, so TryReadFieldHeader below continues only while the
                            // next header is also field 6. Any other header is left for the outer
                            // loop.
                            int fieldNumber = by.FieldNumber;
                            // Each element is a length-delimited sub-message. StartSubItem and
                            // EndSubItem bound the nested read to that element's length, so an
                            // element cannot consume the bytes of the next field. Runs of
                            // consecutive field-6 entries are read together in this loop.
                            do
                            {
                                // A local copy of the list reference is taken for each element.
                                // The list itself is the same one throughout the run.
                                List<SecProtoFloat> secProtoFloats2 = secProtoFloats;
                                SubItemToken subItemToken = ProtoReader.StartSubItem(by);
                                // A default (null) instance is passed, so every element is newly
                                // built rather than merged into an existing one.
                                SecProtoFloat secProtoFloat = ReadSecProtoFloat(default(SecProtoFloat), by);
                                ProtoReader.EndSubItem(subItemToken, by);
                                // Elements are appended in the order they arrive, so the written
                                // list order is kept.
                                secProtoFloats2.Add(secProtoFloat);
                            }
                            while (by.TryReadFieldHeader(fieldNumber));
                            // The list is assigned back only when it was newly created. A list
                            // that already existed on the object was appended to in place, so
                            // entries already present are kept and the decoded ones follow them.
                            secProtoFloats1 = (secProtoFloats1 != secProtoFloats ? secProtoFloats : null);
                            if (secProtoFloats1 != null)
                            {
                                @as._option = secProtoFloats1;
                            }
                            break;
                        }
                    // Fields 7 to 12 share one branch, which creates the instance, reads the int
                    // and then picks the member by number.
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        {
                            if (@as == null)
                            {
                                Jewel jewel8 = new Jewel();
                                ProtoReader.NoteObject(jewel8, by);
                                @as = jewel8;
                            }
                            Int32 num7 = by.ReadInt32();
                            // num is still the outer field number, so the inner switch reaches
                            // only 7 to 12.
                            switch (num)
                            {
                                case 7: @as.jewel_category = num7; break;
                                case 8: @as.jewel_color = num7; break;
                                case 9: @as.grade = num7; break;
                                case 10: @as.sell_price = num7; break;
                                case 11: @as.unmount_price = num7; break;
                                // Because the outer cases are limited to 7 to 12, this default is
                                // reached only for field 12.
                                default: @as.option_function = num7; break;
                            }
                            break;
                        }
                    // Any other field number, including 0-free numbers above 12, is skipped
                    // without changing the instance.
                    default:
                        {
                            if (@as == null)
                            {
                                Jewel jewel6 = new Jewel();
                                ProtoReader.NoteObject(jewel6, by);
                                @as = jewel6;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An empty input yields a Jewel with every int at 0 and _option left as the
            // constructor set it.
            if (@as == null)
            {
                Jewel jewel7 = new Jewel();
                ProtoReader.NoteObject(jewel7, by);
                @as = jewel7;
            }
            return @as;
        }

        /// <summary>
        /// Rarity, gold and coin are written only when they are non-zero.
        /// </summary>
        private static void Write(JewelCost @as, ProtoWriter by)
        {
            // The exact-type check comes first, so a subtype is rejected before any field is
            // written.
            if (@as.GetType() != typeof(global::GarsaTo.JewelCost))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.JewelCost), @as.GetType());
            // rarity, gold and coin are fields 1, 2 and 3. For a gold of 1000, this writes 10 E8
            // 07: 1000 has the low seven bits 0x68, which with the continuation bit become 0xE8,
            // and then 1000 >> 7 = 7.
            int num = @as.rarity;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.gold;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
            int num2 = @as.coin;
            if (num2 != 0)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, by);
                ProtoWriter.WriteInt32(num2, by);
            }
        }

        /// <summary>
        /// Merges rarity, gold and coin into the passed-in instance, or into a new one. Absent
        /// fields keep their previous values, which are 0 on a new object.
        /// </summary>
        private static JewelCost ReadJewelCost(JewelCost @as, ProtoReader by)
        {
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    // Field 1 sets rarity. Fields 2 and 3 below set gold and coin in the same way.
                    case 1:
                        {
                            if (@as == null)
                            {
                                JewelCost jewelCost = new JewelCost();
                                ProtoReader.NoteObject(jewelCost, by);
                                @as = jewelCost;
                            }
                            Int32 num = by.ReadInt32();
                            @as.rarity = num;
                            break;
                        }
                    case 2:
                        {
                            if (@as == null)
                            {
                                JewelCost jewelCost1 = new JewelCost();
                                ProtoReader.NoteObject(jewelCost1, by);
                                @as = jewelCost1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.gold = num1;
                            break;
                        }
                    case 3:
                        {
                            if (@as == null)
                            {
                                JewelCost jewelCost2 = new JewelCost();
                                ProtoReader.NoteObject(jewelCost2, by);
                                @as = jewelCost2;
                            }
                            Int32 num2 = by.ReadInt32();
                            @as.coin = num2;
                            break;
                        }
                    // Unknown numbers are skipped after the instance exists, as in the other
                    // readers.
                    default:
                        {
                            if (@as == null)
                            {
                                JewelCost jewelCost3 = new JewelCost();
                                ProtoReader.NoteObject(jewelCost3, by);
                                @as = jewelCost3;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            if (@as == null)
            {
                JewelCost jewelCost4 = new JewelCost();
                ProtoReader.NoteObject(jewelCost4, by);
                @as = jewelCost4;
            }
            return @as;
        }

        /// <summary>
        /// Id and count are written only when they are non-zero.
        /// </summary>
        private static void Write(UnitFragment @as, ProtoWriter by)
        {
            // The exact-type check runs before the id and count fields are considered.
            if (@as.GetType() != typeof(global::GarsaTo.UnitFragment))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitFragment), @as.GetType());
            // id is field 1 and count is field 2. This layout matches TicketUnit, TicketEquipment
            // and TicketJewel on the wire.
            int num = @as.id;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.count;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
        }

        /// <summary>
        /// Uses the same merge loop as the other two-field readers: 1 sets id, 2 sets count, and
        /// anything else is skipped.
        /// </summary>
        private static UnitFragment ReadUnitFragment(UnitFragment @as, ProtoReader by)
        {
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        {
                            if (@as == null)
                            {
                                UnitFragment unitFragment = new UnitFragment();
                                ProtoReader.NoteObject(unitFragment, by);
                                @as = unitFragment;
                            }
                            Int32 num = by.ReadInt32();
                            @as.id = num;
                            break;
                        }
                    case 2:
                        {
                            if (@as == null)
                            {
                                UnitFragment unitFragment1 = new UnitFragment();
                                ProtoReader.NoteObject(unitFragment1, by);
                                @as = unitFragment1;
                            }
                            Int32 num1 = by.ReadInt32();
                            @as.count = num1;
                            break;
                        }
                    default:
                        {
                            if (@as == null)
                            {
                                UnitFragment unitFragment2 = new UnitFragment();
                                ProtoReader.NoteObject(unitFragment2, by);
                                @as = unitFragment2;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            // An input with no fields still returns a new, registered UnitFragment.
            if (@as == null)
            {
                UnitFragment unitFragment3 = new UnitFragment();
                ProtoReader.NoteObject(unitFragment3, by);
                @as = unitFragment3;
            }
            return @as;
        }

        /// <summary>
        /// Writes only the level list. There are no scalar fields, so a UnitLevel whose list is
        /// null or empty writes zero bytes.
        /// </summary>
        private static void Write(UnitLevel @as, ProtoWriter by)
        {
            if (@as.GetType() != typeof(global::GarsaTo.UnitLevel))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.UnitLevel), @as.GetType());
            // Every element is written as its own field-1 Varint, unpacked, and zeros are
            // included, unlike the scalar fields elsewhere. A null list writes nothing, and so
            // does an empty one, so neither can be told apart on the wire.
            List<int> nums = @as.level;
            if (nums != null)
            {
                List<int>.Enumerator enumerator = nums.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // A negative level is written as ten bytes, the same as a negative scalar.
                        // The list [1, 0, 3] becomes 08 01 08 00 08 03, which is six bytes.
                        int num = enumerator.Current;
                        ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                        ProtoWriter.WriteInt32(num, by);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// A non-null passed-in level list is appended to, not cleared, so decoding into an
        /// existing object adds levels after the ones already there.
        /// </summary>
        private static UnitLevel ReadUnitLevel(UnitLevel @as, ProtoReader by)
        {
            // Only field 1 is known. Every other number falls to the default branch and is
            // skipped.
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    // Each run of field-1 headers, whether packed or unpacked, lands here and adds
                    // to the same list.
                    case 1:
                        {
                            if (@as == null)
                            {
                                UnitLevel unitLevel = new UnitLevel();
                                ProtoReader.NoteObject(unitLevel, by);
                                @as = unitLevel;
                            }
                            // The original reference is kept, as in ReadJewel, to decide
                            // afterwards whether a new list must be assigned.
                            List<int> nums = @as.level;
                            List<int> nums1 = nums;
                            if (nums == null)
                            {
                                nums = new List<int>();
                            }
                            // protobuf allows a repeated int32 to arrive either packed, as one
                            // length-delimited block with wire type String, or unpacked, as one
                            // Varint field per element. Both forms are accepted here, so a peer
                            // that writes either form is read correctly.
                            if (by.WireType != WireType.String)
                            {
                                // Captures 1, so the do-while only continues through headers that
                                // repeat field 1.
                                int num = by.FieldNumber;
                                // Consecutive unpacked elements with the same field number are
                                // read in one pass. TryReadFieldHeader only consumes the next
                                // header when it matches, so any other field falls through to the
                                // outer loop.
                                do
                                {
                                    List<int> nums2 = nums;
                                    Int32 num1 = by.ReadInt32();
                                    nums2.Add(num1);
                                }
                                while (by.TryReadFieldHeader(num));
                            }
                            else
                            {
                                // Reads the length prefix of the packed block. For example, 0A 03
                                // 01 00 03 is header (1 << 3) | 2 = 0x0A, then a length of 3, then
                                // the values 1, 0 and 3.
                                SubItemToken subItemToken = ProtoReader.StartSubItem(by);
                                // Inside a packed block, values are read until the sub-item's
                                // length runs out. An empty block (length 0) adds nothing but
                                // still leaves a non-null list on the object.
                                while (ProtoReader.HasSubValue(WireType.Variant, by))
                                {
                                    List<int> nums3 = nums;
                                    Int32 num2 = by.ReadInt32();
                                    nums3.Add(num2);
                                }
                                // Closes the block. The reader then continues after the block's
                                // last byte, where the outer loop reads the next header.
                                ProtoReader.EndSubItem(subItemToken, by);
                            }
                            // The list is written back only when a new one was created above. An
                            // existing list was already filled in place, so the comparison leaves
                            // it as it is.
                            nums1 = (nums1 != nums ? nums : null);
                            if (nums1 != null)
                            {
                                // Runs only for a list created in this call. That list is attached
                                // the first time, and later runs of field 1 find it on the object
                                // and append to it.
                                @as.level = nums1;
                            }
                            break;
                        }
                    // Unknown fields still create the instance, so input with no field 1 yields a
                    // UnitLevel with a null level.
                    default:
                        {
                            if (@as == null)
                            {
                                UnitLevel unitLevel1 = new UnitLevel();
                                ProtoReader.NoteObject(unitLevel1, by);
                                @as = unitLevel1;
                            }
                            by.SkipField();
                            break;
                        }
                }
            }
            if (@as == null)
            {
                UnitLevel unitLevel2 = new UnitLevel();
                ProtoReader.NoteObject(unitLevel2, by);
                @as = unitLevel2;
            }
            return @as;
        }

        /// <summary>
        /// Only the type check runs, so every instance is written as an empty message of zero
        /// bytes.
        /// </summary>
        private static void Write(TWGoodsType @as, ProtoWriter by)
        {
            // This is the only check, so a matching instance produces no bytes at all.
            if (@as.GetType() != typeof(global::GarsaTo.TWGoodsType))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.TWGoodsType), @as.GetType());
        }

        /// <summary>
        /// Every field is skipped, so the result is only ever an empty instance, whatever bytes
        /// arrive. Input with unknown fields still parses without failing.
        /// </summary>
        private static TWGoodsType ReadTWGoodsType(TWGoodsType @as, ProtoReader by)
        {
            // Each header read here is followed by SkipField, so the reader moves past every value
            // without keeping it.
            int fieldNumber;
            while ((fieldNumber = by.ReadFieldHeader()) > 0)
            {
                // The instance is created on the first header, and later headers only skip.
                if (@as == null)
                {
                    TWGoodsType tWGoodsType = new TWGoodsType();
                    ProtoReader.NoteObject(tWGoodsType, by);
                    @as = tWGoodsType;
                }
                by.SkipField();
            }
            // An empty input also produces a new registered instance.
            if (@as == null)
            {
                TWGoodsType tWGoodsType1 = new TWGoodsType();
                ProtoReader.NoteObject(tWGoodsType1, by);
                @as = tWGoodsType1;
            }
            return @as;
        }

        /// <summary>
        /// Twelve int fields take numbers 1 to 12 in declaration order, and each zero value is left
        /// out. These numbers must stay the same on both ends, because the reader matches fields by
        /// number, not by position.
        /// </summary>
        private static void Write(Tutorial @as, ProtoWriter by)
        {
            // As in the other writers, a subtype is rejected before any of the twelve fields is
            // written.
            if (@as.GetType() != typeof(global::GarsaTo.Tutorial))
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::GarsaTo.Tutorial), @as.GetType());
            // Fields 1 to 5 are bgId, messageListId, friendUnitId, npcUnitId and gachaId.
            int num = @as.bgId;
            if (num != 0)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, by);
                ProtoWriter.WriteInt32(num, by);
            }
            int num1 = @as.messageListId;
            if (num1 != 0)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, by);
                ProtoWriter.WriteInt32(num1, by);
            }
            int num2 = @as.friendUnitId;
            if (num2 != 0)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, by);
                ProtoWriter.WriteInt32(num2, by);
            }
            int num3 = @as.npcUnitId;
            if (num3 != 0)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, by);
                ProtoWriter.WriteInt32(num3, by);
            }
            int num4 = @as.gachaId;
            if (num4 != 0)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, by);
                ProtoWriter.WriteInt32(num4, by);
            }
            // coin is field 6 (header 0x30) and gold is field 7 (header 0x38). These numbers
            // differ from JewelCost, where gold is field 2 and coin is field 3.
            int num5 = @as.coin;
            if (num5 != 0)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.Variant, by);
                ProtoWriter.WriteInt32(num5, by);
            }
            int num6 = @as.gold;
            if (num6 != 0)
            {
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, by);
                ProtoWriter.WriteInt32(num6, by);
            }
            // bannerId is field 8 (header 0x40) and mimicId is field 9 (header 0x48).
            int num7 = @as.bannerId;
            if (num7 != 0)
            {
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, by);
                ProtoWriter.WriteInt32(num7, by);
            }
            int num8 = @as.mimicId;
            if (num8 != 0)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.Variant, by);
                ProtoWriter.WriteInt32(num8, by);
            }
            // StartLevel is field 10. A StartLevel of 0 is dropped, so it reads back the same as a
            // missing one.
            int num9 = @as.StartLevel;
            if (num9 != 0)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, by);
                ProtoWriter.WriteInt32(num9, by);
            }
            // RewardType is field 11 (header 0x58), and RewardID follows as field 12 (header
            // 0x60).
            int num10 = @as.RewardType;
            if (num10 != 0)
            {
                ProtoWriter.WriteFieldHeader(11, WireType.Variant, by);
                ProtoWriter.WriteInt32(num10, by);
            }
            int num11 = @as.RewardID;
            if (num11 != 0)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.Variant, by);
                ProtoWriter.WriteInt32(num11, by);
            }
        }
}
