/*
 * Serializes and deserializes protobuf messages (Tutorial, ActiveSkillPatternInfo,
 * AwakeningJewelCondition, ExploreRewardItem, RewardRankBossRaid, BossRaid, BoostItem and
 * Artifact.LevelData) for a protobuf-net TypeModel. Each Write overload first rejects any runtime
 * subtype of its type. It then emits the int32 or enum fields in ascending field-number order as
 * varints, skipping any that equal zero. Each Read method loops over field headers until the
 * reader reports none left, creates the target on the first header when none was passed in,
 * assigns known fields and skips unknown ones. ActiveSkillPatternInfo is the one message here with
 * a nested message: a SecProtoInt in field 4, carried inside a length-prefixed sub-item.
 */
using System;
using ProtoBuf.Meta;
public sealed partial class WtRSCProtocol : TypeModel
{
    /// <summary>
    /// Reads a Tutorial message into value, or into a fresh instance when value is null. Fields 1
    /// to 12 are all int32 varints. Only fields present on the wire are assigned, so an existing
    /// instance keeps its current values for absent fields, and a field repeated on the wire ends
    /// with its last value.
    /// </summary>
    private static GarsaTo.Tutorial ReadTutorial(GarsaTo.Tutorial value, ProtoBuf.ProtoReader source)
    {
        // Holds the field number of the header just read; it also picks the property in the shared
        // branch for fields 10 to 12.
        int num;
        // ReadFieldHeader returns 0 at the end of the message or the current sub-item, which ends
        // the loop. Fields may arrive in any order, since each one is handled on its own.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                // Each case creates the instance only when value is still null, so a
                // caller-supplied object is filled in place and is never replaced.
                case 1:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        // The new object is passed to NoteObject right after construction and
                        // before any field is set. Every creation path in these readers follows
                        // that order.
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    // ReadInt32 decodes a varint. A negative int32 comes on the wire as a ten-byte
                    // varint and still decodes to the same negative number here.
                    num2 = source.ReadInt32();
                    value.bgId = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.messageListId = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.friendUnitId = num2;
                    continue;
                case 4:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.npcUnitId = num2;
                    continue;
                case 5:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.gachaId = num2;
                    continue;
                case 6:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.coin = num2;
                    continue;
                case 7:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.gold = num2;
                    continue;
                case 8:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.bannerId = num2;
                    continue;
                case 9:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    value.mimicId = num2;
                    continue;
                // Fields 10, 11 and 12 share one branch. It creates the instance and reads the int
                // once, then routes the value by field number.
                case 10:
                case 11:
                case 12:
                    if (value == null)
                    {
                        GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                        ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                        value = tutorial;
                    }
                    num2 = source.ReadInt32();
                    // For example, a header for field 11 carrying 3 sets RewardType to 3 and
                    // leaves StartLevel and RewardID untouched. Field 12 reaches the final else
                    // because only 10, 11 and 12 enter this branch.
                    if (num == 10) value.StartLevel = num2;
                    else if (num == 11) value.RewardType = num2;
                    else value.RewardID = num2;
                    continue;
            }
            // Reached only for field numbers with no case above. The instance is still created, so
            // a message holding nothing but unknown fields still yields an object.
            if (value == null)
            {
                GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
                ProtoBuf.ProtoReader.NoteObject(tutorial, source);
                value = tutorial;
            }
            // SkipField consumes the unknown field's payload according to its wire type, so the
            // next ReadFieldHeader starts at a real header.
            source.SkipField();
        }
        // Covers a message with no fields at all, such as a zero-length sub-item. The caller then
        // gets a fresh instance rather than null.
        if (value == null)
        {
            GarsaTo.Tutorial tutorial = new GarsaTo.Tutorial();
            ProtoBuf.ProtoReader.NoteObject(tutorial, source);
            value = tutorial;
        }
        return value;
    }
    /// <summary>
    /// Writes an ActiveSkillPatternInfo as three int32 varint fields (1 to 3) followed by an
    /// optional nested SecProtoInt in field 4. value must be non-null, because GetType is called on
    /// it first.
    /// </summary>
    private static void Write(GarsaTo.ActiveSkillPatternInfo value, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted. A derived instance makes ThrowUnexpectedSubtype throw
        // before anything reaches dest, so no partial message is written.
        if (value.GetType() != typeof(GarsaTo.ActiveSkillPatternInfo))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.ActiveSkillPatternInfo), value.GetType());
        }
        // The member is read once into a local, so the test and the write use the same value.
        int num = value.__ne52d9c508c502347344d8c07;
        // Zero is not written. A reader filling a fresh instance leaves the field at whatever the
        // constructor gave it, and a reader filling an existing object keeps that object's current
        // value.
        if (num != 0)
        {
            // Field 1 with wire type Variant (0) gives the tag byte (1 << 3) | 0 = 0x08. The
            // varint of the value follows it.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ne77b9a9ae9e30b0dbdb6f510;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.__n67586e98fad27da0b9968bc0;
        if (num3 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
        // A null nested object produces no field 4 at all, which matches the reader keeping its
        // current nested value when field 4 is absent.
        GarsaTo.SecProtoInt secProtoInt = value.__n4bf5122f344554c53bde2ebb;
        if (secProtoInt != null)
        {
            // Wire type String is the length-delimited type (2), so the tag for field 4 is (4 <<
            // 3) | 2 = 0x22. The nested message's byte length comes next.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
            // StartSubItem opens the length-delimited region. The token it returns must be handed
            // back to EndSubItem on the same writer.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(secProtoInt, dest);
            // Calls the Write overload for SecProtoInt, which writes the nested fields inside the
            // open sub-item.
            Write(secProtoInt, dest);
            // Closes the sub-item so that its length prefix matches the bytes written by the
            // nested Write. The call order StartSubItem, Write, EndSubItem is required.
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads an ActiveSkillPatternInfo. Fields 1 to 3 are plain int32 varints, and field 4 is
    /// merged into the instance's current SecProtoInt rather than replacing it outright.
    /// </summary>
    private static GarsaTo.ActiveSkillPatternInfo ReadActiveSkillPatternInfo(GarsaTo.ActiveSkillPatternInfo value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
                        ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
                        value = activeSkillPatternInfo;
                    }
                    num2 = source.ReadInt32();
                    // Each assignment overwrites the member, so if field 1 appears twice the later
                    // value wins.
                    value.__ne52d9c508c502347344d8c07 = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
                        ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
                        value = activeSkillPatternInfo;
                    }
                    num2 = source.ReadInt32();
                    value.__ne77b9a9ae9e30b0dbdb6f510 = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
                        ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
                        value = activeSkillPatternInfo;
                    }
                    num2 = source.ReadInt32();
                    value.__n67586e98fad27da0b9968bc0 = num2;
                    continue;
                case 4:
                    {
                        if (value == null)
                        {
                            GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
                            ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
                            value = activeSkillPatternInfo;
                        }
                        // The existing nested object, possibly null, is passed to the nested
                        // reader. A second field 4 on the wire therefore adds to the first one's
                        // SecProtoInt instead of starting over.
                        GarsaTo.SecProtoInt secProtoInt = value.__n4bf5122f344554c53bde2ebb;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes. Inside it, ReadFieldHeader returns 0 at the nested message's end
                        // instead of this message's end.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        // ReadSecProtoInt fills secProtoInt in place when it is non-null, or
                        // returns a new SecProtoInt when it is null.
                        GarsaTo.SecProtoInt secProtoInt2 = ReadSecProtoInt(secProtoInt, source);
                        // EndSubItem must follow the nested read with the token from StartSubItem.
                        // It returns the reader to the outer message's limit so the loop continues
                        // with the next outer header.
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        GarsaTo.SecProtoInt secProtoInt3 = secProtoInt2;
                        // The nested object is only stored when the reader returned one, so a null
                        // result never clears an existing value.
                        if (secProtoInt3 != null)
                        {
                            value.__n4bf5122f344554c53bde2ebb = secProtoInt3;
                        }
                        continue;
                    }
            }
            if (value == null)
            {
                GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
                ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
                value = activeSkillPatternInfo;
            }
            // Any field number other than 1 to 4 is skipped here, after the instance has been
            // made.
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.ActiveSkillPatternInfo activeSkillPatternInfo = new GarsaTo.ActiveSkillPatternInfo();
            ProtoBuf.ProtoReader.NoteObject(activeSkillPatternInfo, source);
            value = activeSkillPatternInfo;
        }
        return value;
    }
    /// <summary>
    /// Writes an AwakeningJewelCondition, whose only field is a JEWEL_SHAPE enum sent as an int32
    /// varint in field 1.
    /// </summary>
    private static void Write(GarsaTo.AwakeningJewelCondition value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.AwakeningJewelCondition))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.AwakeningJewelCondition), value.GetType());
        }
        GarsaTo.Jewel.JEWEL_SHAPE jEWEL_SHAPE = value.__n4bf5122f344554c53bde2ebb;
        // The enum is compared with 0, so whichever JEWEL_SHAPE member has the numeric value 0 is
        // never written. A reader filling a fresh instance leaves that member at its constructor
        // value.
        if (jEWEL_SHAPE != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            // The enum goes on the wire as its underlying int value, so renumbering a JEWEL_SHAPE
            // member changes what older readers decode.
            ProtoBuf.ProtoWriter.WriteInt32((int)jEWEL_SHAPE, dest);
        }
    }
    /// <summary>
    /// Reads an AwakeningJewelCondition. Only field 1 is known, and every other field number is
    /// skipped.
    /// </summary>
    private static GarsaTo.AwakeningJewelCondition ReadAwakeningJewelCondition(GarsaTo.AwakeningJewelCondition value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.AwakeningJewelCondition awakeningJewelCondition = new GarsaTo.AwakeningJewelCondition();
                        ProtoBuf.ProtoReader.NoteObject(awakeningJewelCondition, source);
                        value = awakeningJewelCondition;
                    }
                    // The int read from the wire is cast to JEWEL_SHAPE without being checked
                    // against the enum's named members. A number with no matching member is stored
                    // as it is.
                    GarsaTo.Jewel.JEWEL_SHAPE jEWEL_SHAPE = (GarsaTo.Jewel.JEWEL_SHAPE)source.ReadInt32();
                    value.__n4bf5122f344554c53bde2ebb = jEWEL_SHAPE;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.AwakeningJewelCondition awakeningJewelCondition = new GarsaTo.AwakeningJewelCondition();
                ProtoBuf.ProtoReader.NoteObject(awakeningJewelCondition, source);
                value = awakeningJewelCondition;
            }
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.AwakeningJewelCondition awakeningJewelCondition = new GarsaTo.AwakeningJewelCondition();
            ProtoBuf.ProtoReader.NoteObject(awakeningJewelCondition, source);
            value = awakeningJewelCondition;
        }
        return value;
    }
    /// <summary>
    /// Writes an ExploreRewardItem as three int32 varint fields, 1 to 3. Each is left out when it
    /// is zero.
    /// </summary>
    private static void Write(GarsaTo.ExploreRewardItem value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.ExploreRewardItem))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.ExploreRewardItem), value.GetType());
        }
        // Field 1 maps to __n4bf5122f344554c53bde2ebb. ReadExploreRewardItem must keep the same
        // mapping for values to round-trip.
        int num = value.__n4bf5122f344554c53bde2ebb;
        if (num != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ndbc1b4c900ffe48d575b5da5;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.__n084fed08b978af4d7d196a74;
        if (num3 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
    }
    /// <summary>
    /// Reads an ExploreRewardItem with fields 1 to 3 as int32 varints. The field-to-member mapping
    /// matches the Write overload above.
    /// </summary>
    private static GarsaTo.ExploreRewardItem ReadExploreRewardItem(GarsaTo.ExploreRewardItem value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.ExploreRewardItem exploreRewardItem = new GarsaTo.ExploreRewardItem();
                        ProtoBuf.ProtoReader.NoteObject(exploreRewardItem, source);
                        value = exploreRewardItem;
                    }
                    num2 = source.ReadInt32();
                    // Field 1 stores into the same member that the writer takes field 1 from, so a
                    // nonzero value survives a round trip unchanged.
                    value.__n4bf5122f344554c53bde2ebb = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.ExploreRewardItem exploreRewardItem = new GarsaTo.ExploreRewardItem();
                        ProtoBuf.ProtoReader.NoteObject(exploreRewardItem, source);
                        value = exploreRewardItem;
                    }
                    num2 = source.ReadInt32();
                    value.__ndbc1b4c900ffe48d575b5da5 = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.ExploreRewardItem exploreRewardItem = new GarsaTo.ExploreRewardItem();
                        ProtoBuf.ProtoReader.NoteObject(exploreRewardItem, source);
                        value = exploreRewardItem;
                    }
                    num2 = source.ReadInt32();
                    value.__n084fed08b978af4d7d196a74 = num2;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.ExploreRewardItem exploreRewardItem = new GarsaTo.ExploreRewardItem();
                ProtoBuf.ProtoReader.NoteObject(exploreRewardItem, source);
                value = exploreRewardItem;
            }
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.ExploreRewardItem exploreRewardItem = new GarsaTo.ExploreRewardItem();
            ProtoBuf.ProtoReader.NoteObject(exploreRewardItem, source);
            value = exploreRewardItem;
        }
        return value;
    }
    /// <summary>
    /// Writes a RewardRankBossRaid as seven int32 varint fields, 1 to 7. Zero values are omitted
    /// and the rest are written in field order.
    /// </summary>
    private static void Write(GarsaTo.RewardRankBossRaid value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.RewardRankBossRaid))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.RewardRankBossRaid), value.GetType());
        }
        int num = value.__n4bf5122f344554c53bde2ebb;
        if (num != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ndbc1b4c900ffe48d575b5da5;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.__n084fed08b978af4d7d196a74;
        if (num3 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
        // In this type __ne52d9c508c502347344d8c07 is field 4, while in ActiveSkillPatternInfo the
        // same member name is field 1. Field numbers are set per type and cannot be copied from
        // one class to another.
        int num4 = value.__ne52d9c508c502347344d8c07;
        if (num4 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num4, dest);
        }
        int num5 = value.__ne77b9a9ae9e30b0dbdb6f510;
        if (num5 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num5, dest);
        }
        int num6 = value.__n67586e98fad27da0b9968bc0;
        if (num6 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num6, dest);
        }
        // Field 7 has the highest number in this message, so its tag is (7 << 3) | 0 = 0x38, which
        // still fits in one byte.
        int num7 = value.__nca358758f6d27e6cf4527293;
        if (num7 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num7, dest);
        }
    }
    /// <summary>
    /// Reads a RewardRankBossRaid with fields 1 to 7 as int32 varints, using the same
    /// field-to-member mapping as the Write overload above.
    /// </summary>
    private static GarsaTo.RewardRankBossRaid ReadRewardRankBossRaid(GarsaTo.RewardRankBossRaid value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__n4bf5122f344554c53bde2ebb = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__ndbc1b4c900ffe48d575b5da5 = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__n084fed08b978af4d7d196a74 = num2;
                    continue;
                case 4:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    // Field 4 goes to __ne52d9c508c502347344d8c07, which matches the writer's
                    // choice for this type rather than ActiveSkillPatternInfo's field 1.
                    value.__ne52d9c508c502347344d8c07 = num2;
                    continue;
                case 5:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__ne77b9a9ae9e30b0dbdb6f510 = num2;
                    continue;
                case 6:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__n67586e98fad27da0b9968bc0 = num2;
                    continue;
                case 7:
                    if (value == null)
                    {
                        GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                        ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                        value = rewardRankBossRaid;
                    }
                    num2 = source.ReadInt32();
                    // Field 7 stores into __nca358758f6d27e6cf4527293, the only member of this
                    // type that does not appear in the other messages shown.
                    value.__nca358758f6d27e6cf4527293 = num2;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
                ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
                value = rewardRankBossRaid;
            }
            // Unknown fields, for example an 8, are skipped after the instance is made.
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.RewardRankBossRaid rewardRankBossRaid = new GarsaTo.RewardRankBossRaid();
            ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaid, source);
            value = rewardRankBossRaid;
        }
        return value;
    }
    /// <summary>
    /// Writes a BossRaid as three int32 varint fields, 1 to 3. Its members and numbers match the
    /// first three fields of RewardRankBossRaid and those of ExploreRewardItem.
    /// </summary>
    private static void Write(GarsaTo.BossRaid value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.BossRaid))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.BossRaid), value.GetType());
        }
        int num = value.__n4bf5122f344554c53bde2ebb;
        if (num != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ndbc1b4c900ffe48d575b5da5;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.__n084fed08b978af4d7d196a74;
        if (num3 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
    }
    /// <summary>
    /// Reads a BossRaid with fields 1 to 3 as int32 varints. Any other field number is skipped, so
    /// a RewardRankBossRaid payload read here would keep only its first three fields.
    /// </summary>
    private static GarsaTo.BossRaid ReadBossRaid(GarsaTo.BossRaid value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.BossRaid bossRaid = new GarsaTo.BossRaid();
                        ProtoBuf.ProtoReader.NoteObject(bossRaid, source);
                        value = bossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__n4bf5122f344554c53bde2ebb = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.BossRaid bossRaid = new GarsaTo.BossRaid();
                        ProtoBuf.ProtoReader.NoteObject(bossRaid, source);
                        value = bossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__ndbc1b4c900ffe48d575b5da5 = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.BossRaid bossRaid = new GarsaTo.BossRaid();
                        ProtoBuf.ProtoReader.NoteObject(bossRaid, source);
                        value = bossRaid;
                    }
                    num2 = source.ReadInt32();
                    value.__n084fed08b978af4d7d196a74 = num2;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.BossRaid bossRaid = new GarsaTo.BossRaid();
                ProtoBuf.ProtoReader.NoteObject(bossRaid, source);
                value = bossRaid;
            }
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.BossRaid bossRaid = new GarsaTo.BossRaid();
            ProtoBuf.ProtoReader.NoteObject(bossRaid, source);
            value = bossRaid;
        }
        return value;
    }
    /// <summary>
    /// Writes a BoostItem as five int32 varint fields, 1 to 5, in field order. Zero values are left
    /// out.
    /// </summary>
    private static void Write(GarsaTo.BoostItem value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.BoostItem))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.BoostItem), value.GetType());
        }
        int num = value.__n4bf5122f344554c53bde2ebb;
        if (num != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ndbc1b4c900ffe48d575b5da5;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
        int num3 = value.__n084fed08b978af4d7d196a74;
        if (num3 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num3, dest);
        }
        // Fields 4 and 5 here use the same member-to-number mapping as fields 4 and 5 of
        // RewardRankBossRaid.
        int num4 = value.__ne52d9c508c502347344d8c07;
        if (num4 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num4, dest);
        }
        int num5 = value.__ne77b9a9ae9e30b0dbdb6f510;
        if (num5 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num5, dest);
        }
    }
    /// <summary>
    /// Reads a BoostItem with fields 1 to 5 as int32 varints, mirroring the Write overload above.
    /// </summary>
    private static GarsaTo.BoostItem ReadBoostItem(GarsaTo.BoostItem value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                        ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                        value = boostItem;
                    }
                    num2 = source.ReadInt32();
                    value.__n4bf5122f344554c53bde2ebb = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                        ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                        value = boostItem;
                    }
                    num2 = source.ReadInt32();
                    value.__ndbc1b4c900ffe48d575b5da5 = num2;
                    continue;
                case 3:
                    if (value == null)
                    {
                        GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                        ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                        value = boostItem;
                    }
                    num2 = source.ReadInt32();
                    value.__n084fed08b978af4d7d196a74 = num2;
                    continue;
                case 4:
                    if (value == null)
                    {
                        GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                        ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                        value = boostItem;
                    }
                    num2 = source.ReadInt32();
                    value.__ne52d9c508c502347344d8c07 = num2;
                    continue;
                case 5:
                    if (value == null)
                    {
                        GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                        ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                        value = boostItem;
                    }
                    num2 = source.ReadInt32();
                    // Field 5 is the last known field of this type. A sixth or later field number
                    // is skipped by the code below rather than stored.
                    value.__ne77b9a9ae9e30b0dbdb6f510 = num2;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
                ProtoBuf.ProtoReader.NoteObject(boostItem, source);
                value = boostItem;
            }
            source.SkipField();
        }
        if (value == null)
        {
            GarsaTo.BoostItem boostItem = new GarsaTo.BoostItem();
            ProtoBuf.ProtoReader.NoteObject(boostItem, source);
            value = boostItem;
        }
        return value;
    }
    /// <summary>
    /// Writes Artifact.LevelData, a type nested inside Artifact, as two int32 varint fields, 1 and
    /// 2. Zero values are omitted.
    /// </summary>
    private static void Write(GarsaTo.Artifact.LevelData value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(GarsaTo.Artifact.LevelData))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.Artifact.LevelData), value.GetType());
        }
        // A value such as 5 in field 1 encodes as the two bytes 0x08 0x05: the tag, then a
        // one-byte varint.
        int num = value.__n4bf5122f344554c53bde2ebb;
        if (num != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        int num2 = value.__ndbc1b4c900ffe48d575b5da5;
        if (num2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(num2, dest);
        }
    }
    /// <summary>
    /// Reads Artifact.LevelData with fields 1 and 2 as int32 varints. It is named
    /// ReadArtifactLevelData to keep it apart from other LevelData readers.
    /// </summary>
    private static GarsaTo.Artifact.LevelData ReadArtifactLevelData(GarsaTo.Artifact.LevelData value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (value == null)
                    {
                        GarsaTo.Artifact.LevelData levelData = new GarsaTo.Artifact.LevelData();
                        ProtoBuf.ProtoReader.NoteObject(levelData, source);
                        value = levelData;
                    }
                    num2 = source.ReadInt32();
                    value.__n4bf5122f344554c53bde2ebb = num2;
                    continue;
                case 2:
                    if (value == null)
                    {
                        GarsaTo.Artifact.LevelData levelData = new GarsaTo.Artifact.LevelData();
                        ProtoBuf.ProtoReader.NoteObject(levelData, source);
                        value = levelData;
                    }
                    num2 = source.ReadInt32();
                    // Field 2 maps to __ndbc1b4c900ffe48d575b5da5, matching the writer, so the two
                    // fields cannot swap places on a round trip.
                    value.__ndbc1b4c900ffe48d575b5da5 = num2;
                    continue;
            }
            if (value == null)
            {
                GarsaTo.Artifact.LevelData levelData = new GarsaTo.Artifact.LevelData();
                ProtoBuf.ProtoReader.NoteObject(levelData, source);
                value = levelData;
            }
            source.SkipField();
        }
        // An empty LevelData payload still returns a new object, so callers never receive null
        // from this reader.
        if (value == null)
        {
            GarsaTo.Artifact.LevelData levelData = new GarsaTo.Artifact.LevelData();
            ProtoBuf.ProtoReader.NoteObject(levelData, source);
            value = levelData;
        }
        return value;
    }
}
