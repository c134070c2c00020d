/*
 * Reads a MetaInfo record, or one of its many derived record types, from a protobuf-net stream as
 * part of the WtRSCProtocol type model. A header loop dispatches on field numbers. Field 1 fills
 * the single base value, and each type field switches the current object to its own derived type
 * before handing a length-prefixed nested message to that type's reader elsewhere in this class. A
 * type change after data is already held goes through ProtoReader.Merge, so earlier values follow
 * the object. Every object built here goes to NoteObject before it is filled, and the caller gets
 * back whichever object is current when the loop ends.
 */
using ProtoBuf;
using GarsaTo;

public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one MetaInfo record, or one of its derived record types, from the current reader
    /// position. Field 1 belongs to the base type. Field numbers from 1000 up each pick a derived
    /// type and hold that type's own fields as a nested message. Any other field number is skipped.
    /// The caller may pass an existing instance to fill, or null. The result is never null.
    /// </summary>
    private static GarsaTo.MetaInfo ReadMetaInfo(GarsaTo.MetaInfo metaInfo, global::ProtoBuf.ProtoReader reader)
    {
        // Holds the number from the latest header. It is reassigned at the top of every pass and
        // nothing in the loop body changes it, so the switch always sees the field that was just
        // announced. Its value is not used after the loop.
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the stream or at the end of the enclosing
        // sub-message, so the loop stops there. Field numbers are always positive.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            // Only case 1 uses this slot, to hold the 32-bit value before it is stored. The type
            // cases never write to it or read from it.
            int value;
            // The switch looks at the field number alone. In the type cases, the wire type from
            // the header is left to StartSubItem. That call accepts a length-prefixed or group
            // field and throws a protobuf-net exception for any other wire type, which ends the
            // whole read with no object returned.
            switch (fieldNumber)
            {
            // Field 1 is the only field that belongs to MetaInfo itself. If it arrives before any
            // type field, it creates a plain MetaInfo. A later type field then carries this value
            // over through Merge.
            case 1:
                // The instance is created lazily so that a caller-supplied object is filled in
                // place instead of being replaced.
                if (metaInfo == null)
                {
                    // Only the base type is made here. Which derived type the record finally
                    // becomes is left to any later type field. That field swaps this object out
                    // through Merge, because an instance created as MetaInfo can never pass a
                    // derived-type test.
                    GarsaTo.MetaInfo created = new GarsaTo.MetaInfo();
                    // The new object is registered with the reader before any of its fields are
                    // read. Objects that protobuf-net tracks by reference can then resolve back to
                    // it while it is still being filled.
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    // From here on metaInfo is non-null. A later type field therefore takes the
                    // conversion path instead of passing null to its type reader.
                    metaInfo = created;
                }
                // The value is stored even if the object is already a derived type, because every
                // derived type is also a MetaInfo.
                value = reader.ReadInt32();
                // Example: a record with field 1 = 5 and later field 1 = 9 ends up holding 9. Each
                // occurrence overwrites the stored value on whatever object is current at that
                // moment, base or derived.
                metaInfo.__n4bf5122f344554c53bde2ebb = value;
                break;
            // Field 1000 and every case after it follow the same pattern: convert the current
            // object to the chosen type if needed, then read that type's fields as a
            // length-delimited sub-message. If you change the steps here, change them in every
            // case.
            case 1000:
                // Conversion is needed only when an object already exists and is of another type.
                // When metaInfo is null, nothing is created here, and null is passed on to the
                // type reader below. When the object is already this type, it is reused as is.
                if (metaInfo != null && !(metaInfo is GarsaTo.WtRSC))
                {
                    // The reader and the old object are copied into locals only to feed the Merge
                    // call. This does not touch the stream position.
                    global::ProtoBuf.ProtoReader wtRscReader = reader;
                    // Typed as the base class, so the same code shape serves every case, whatever
                    // derived type the old object may already have from an earlier type field.
                    GarsaTo.MetaInfo wtRscSource = metaInfo;
                    // A new instance is needed because a .NET object's runtime type cannot change.
                    // The old object cannot be turned into a WtRSC in place; its data can only be
                    // copied across.
                    GarsaTo.WtRSC wtRscTarget = new GarsaTo.WtRSC();
                    // The replacement object is registered before Merge fills it, which keeps the
                    // same order as the lazy-creation steps above.
                    global::ProtoBuf.ProtoReader.NoteObject(wtRscTarget, reader);
                    // Merge copies the data already read into the old object, such as field 1,
                    // into the new derived instance. That old data would be lost if the new object
                    // were simply assigned. The old object is then dropped.
                    metaInfo = (GarsaTo.WtRSC) global::ProtoBuf.ProtoReader.Merge(wtRscReader, wtRscSource, wtRscTarget);
                }
                // This cast cannot fail. At this point metaInfo is either null or an instance of
                // this exact type, because of the check above.
                GarsaTo.WtRSC wtRsc = (GarsaTo.WtRSC) metaInfo;
                // StartSubItem limits the reader to the nested message's length, so the type
                // reader sees only its own fields. The token it returns must be passed to the
                // matching EndSubItem, and calls must stay strictly nested.
                SubItemToken wtRscToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                // The type reader may return a different instance than the one passed in, for
                // example when it was given null. That is why its result, not the local variable,
                // is kept.
                GarsaTo.WtRSC wtRscResult = ReadWtRSC(wtRsc, reader);
                // EndSubItem takes the token from this case and puts the outer field limit back.
                // Only then can the loop read the next outer header.
                global::ProtoBuf.ProtoReader.EndSubItem(wtRscToken, reader);
                // Later fields in the same record now apply to the derived object. If another type
                // field follows, the object is converted again by Merge.
                metaInfo = wtRscResult;
                // Control returns to the header loop with the WtRSC as the current object.
                // Example: fields 1000 and then 1 = 2 leave a WtRSC holding 2, as long as
                // ReadWtRSC returned an object, and no plain MetaInfo is created.
                break;
            // Field 1001 picks UserLevelProtocol. Trace for field 1 = 3 followed by field 1001:
            // case 1 makes a MetaInfo holding 3. Here that object is not a UserLevelProtocol, so a
            // new one is built, registered and filled by Merge, and then the nested bytes go to
            // ReadUserLevelProtocol.
            case 1001:
                // The is test also passes for any class derived from UserLevelProtocol. Such an
                // object is kept as it stands, and Merge does not run.
                if (metaInfo != null && !(metaInfo is GarsaTo.UserLevelProtocol))
                {
                    // Each case gives its locals their own prefix because all sections of one
                    // switch share a single declaration space. Declaring a local such as target in
                    // two cases would not compile, so a new case needs fresh names too.
                    global::ProtoBuf.ProtoReader userLevelReader = reader;
                    GarsaTo.MetaInfo userLevelSource = metaInfo;
                    GarsaTo.UserLevelProtocol userLevelTarget = new GarsaTo.UserLevelProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(userLevelTarget, reader);
                    // Merge returns object, so the result is cast back to the chosen type before
                    // it is stored. From this point the current object is the new instance, and
                    // the old one is no longer used here.
                    metaInfo = (GarsaTo.UserLevelProtocol) global::ProtoBuf.ProtoReader.Merge(userLevelReader, userLevelSource, userLevelTarget);
                }
                // When nothing existed yet, metaInfo is null here. The cast then yields null
                // without throwing, because a C# reference cast lets null through.
                GarsaTo.UserLevelProtocol userLevel = (GarsaTo.UserLevelProtocol) metaInfo;
                // Nothing may read from the outer message between this call and the EndSubItem two
                // lines down. The type reader runs entirely inside the limit set here.
                SubItemToken userLevelToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                // If ReadUserLevelProtocol throws, the exception leaves ReadMetaInfo at once.
                // EndSubItem is not reached, and no object is returned to the caller.
                GarsaTo.UserLevelProtocol userLevelResult = ReadUserLevelProtocol(userLevel, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(userLevelToken, reader);
                metaInfo = userLevelResult;
                break;
            // Same convert, read-nested, restore steps as field 1000, with the type and reader for
            // this field.
            case 1002:
                // Field 1002 picks AwakenedSkillProtocol. Trace when 1002 is the first field of
                // the record and the caller passed null: this block is skipped, null reaches
                // ReadAwakenedSkillProtocol, and whatever it returns becomes the current object
                // for the rest of the loop.
                if (metaInfo != null && !(metaInfo is GarsaTo.AwakenedSkillProtocol))
                {
                    global::ProtoBuf.ProtoReader awakenedSkillReader = reader;
                    GarsaTo.MetaInfo awakenedSkillSource = metaInfo;
                    GarsaTo.AwakenedSkillProtocol awakenedSkillTarget = new GarsaTo.AwakenedSkillProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(awakenedSkillTarget, reader);
                    metaInfo = (GarsaTo.AwakenedSkillProtocol) global::ProtoBuf.ProtoReader.Merge(awakenedSkillReader, awakenedSkillSource, awakenedSkillTarget);
                }
                GarsaTo.AwakenedSkillProtocol awakenedSkill = (GarsaTo.AwakenedSkillProtocol) metaInfo;
                SubItemToken awakenedSkillToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.AwakenedSkillProtocol awakenedSkillResult = ReadAwakenedSkillProtocol(awakenedSkill, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(awakenedSkillToken, reader);
                metaInfo = awakenedSkillResult;
                break;
            // Field 1003 picks PatternProtocol. For field 1002 followed by 1003, the
            // AwakenedSkillProtocol left by the first case is merged into a new PatternProtocol
            // here, unless it already passes the is test. So, unless one type derives from the
            // other, the later type field sets the runtime type of the result.
            case 1003:
                if (metaInfo != null && !(metaInfo is GarsaTo.PatternProtocol))
                {
                    global::ProtoBuf.ProtoReader patternReader = reader;
                    GarsaTo.MetaInfo patternSource = metaInfo;
                    GarsaTo.PatternProtocol patternTarget = new GarsaTo.PatternProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(patternTarget, reader);
                    metaInfo = (GarsaTo.PatternProtocol) global::ProtoBuf.ProtoReader.Merge(patternReader, patternSource, patternTarget);
                }
                GarsaTo.PatternProtocol pattern = (GarsaTo.PatternProtocol) metaInfo;
                SubItemToken patternToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.PatternProtocol patternResult = ReadPatternProtocol(pattern, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(patternToken, reader);
                metaInfo = patternResult;
                break;
            // Field 1004 picks BuffProtocol. When a record holds two 1004 fields, the second finds
            // a BuffProtocol already current. It skips the conversion and hands that same instance
            // to ReadBuffProtocol a second time.
            case 1004:
                if (metaInfo != null && !(metaInfo is GarsaTo.BuffProtocol))
                {
                    global::ProtoBuf.ProtoReader buffReader = reader;
                    GarsaTo.MetaInfo buffSource = metaInfo;
                    GarsaTo.BuffProtocol buffTarget = new GarsaTo.BuffProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(buffTarget, reader);
                    metaInfo = (GarsaTo.BuffProtocol) global::ProtoBuf.ProtoReader.Merge(buffReader, buffSource, buffTarget);
                }
                GarsaTo.BuffProtocol buff = (GarsaTo.BuffProtocol) metaInfo;
                SubItemToken buffToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.BuffProtocol buffResult = ReadBuffProtocol(buff, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(buffToken, reader);
                metaInfo = buffResult;
                break;
            // Field 1005 picks UnitLevelProtocol. For 1005 followed by field 1 = 4, the
            // UnitLevelProtocol is current when case 1 runs, provided the reader returned one. The
            // value 4 is stored on it, and no base object is made.
            case 1005:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitLevelProtocol))
                {
                    global::ProtoBuf.ProtoReader unitLevelReader = reader;
                    GarsaTo.MetaInfo unitLevelSource = metaInfo;
                    GarsaTo.UnitLevelProtocol unitLevelTarget = new GarsaTo.UnitLevelProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitLevelTarget, reader);
                    metaInfo = (GarsaTo.UnitLevelProtocol) global::ProtoBuf.ProtoReader.Merge(unitLevelReader, unitLevelSource, unitLevelTarget);
                }
                GarsaTo.UnitLevelProtocol unitLevel = (GarsaTo.UnitLevelProtocol) metaInfo;
                SubItemToken unitLevelToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitLevelProtocol unitLevelResult = ReadUnitLevelProtocol(unitLevel, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitLevelToken, reader);
                metaInfo = unitLevelResult;
                break;
            // Field 1006 picks UnitPowerupCostProtocol. With 1006 and then 1007 in one record,
            // Merge runs at the 1007 case, unless the cost object already counts as a
            // UnitPowerupRateProtocol there.
            case 1006:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitPowerupCostProtocol))
                {
                    global::ProtoBuf.ProtoReader unitPowerupCostReader = reader;
                    GarsaTo.MetaInfo unitPowerupCostSource = metaInfo;
                    GarsaTo.UnitPowerupCostProtocol unitPowerupCostTarget = new GarsaTo.UnitPowerupCostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitPowerupCostTarget, reader);
                    metaInfo = (GarsaTo.UnitPowerupCostProtocol) global::ProtoBuf.ProtoReader.Merge(unitPowerupCostReader, unitPowerupCostSource, unitPowerupCostTarget);
                }
                GarsaTo.UnitPowerupCostProtocol unitPowerupCost = (GarsaTo.UnitPowerupCostProtocol) metaInfo;
                SubItemToken unitPowerupCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitPowerupCostProtocol unitPowerupCostResult = ReadUnitPowerupCostProtocol(unitPowerupCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitPowerupCostToken, reader);
                metaInfo = unitPowerupCostResult;
                break;
            // Field 1007 picks UnitPowerupRateProtocol. Example: field 1 = 8, then 1007. The base
            // MetaInfo holding 8 fails the test, so a UnitPowerupRateProtocol is built and
            // receives 8 through Merge before ReadUnitPowerupRateProtocol reads its own fields.
            case 1007:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitPowerupRateProtocol))
                {
                    global::ProtoBuf.ProtoReader unitPowerupRateReader = reader;
                    GarsaTo.MetaInfo unitPowerupRateSource = metaInfo;
                    GarsaTo.UnitPowerupRateProtocol unitPowerupRateTarget = new GarsaTo.UnitPowerupRateProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitPowerupRateTarget, reader);
                    metaInfo = (GarsaTo.UnitPowerupRateProtocol) global::ProtoBuf.ProtoReader.Merge(unitPowerupRateReader, unitPowerupRateSource, unitPowerupRateTarget);
                }
                GarsaTo.UnitPowerupRateProtocol unitPowerupRate = (GarsaTo.UnitPowerupRateProtocol) metaInfo;
                SubItemToken unitPowerupRateToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitPowerupRateProtocol unitPowerupRateResult = ReadUnitPowerupRateProtocol(unitPowerupRate, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitPowerupRateToken, reader);
                metaInfo = unitPowerupRateResult;
                break;
            // Field 1008 picks DungeonProtocol. DungeonClearRewardProtocol at 1048 is a separate
            // case with its own reader, so the nested message of one is never handed to the reader
            // of the other.
            case 1008:
                if (metaInfo != null && !(metaInfo is GarsaTo.DungeonProtocol))
                {
                    global::ProtoBuf.ProtoReader dungeonReader = reader;
                    GarsaTo.MetaInfo dungeonSource = metaInfo;
                    GarsaTo.DungeonProtocol dungeonTarget = new GarsaTo.DungeonProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(dungeonTarget, reader);
                    metaInfo = (GarsaTo.DungeonProtocol) global::ProtoBuf.ProtoReader.Merge(dungeonReader, dungeonSource, dungeonTarget);
                }
                GarsaTo.DungeonProtocol dungeon = (GarsaTo.DungeonProtocol) metaInfo;
                SubItemToken dungeonToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                // Each reader is named after its type. Check the call name when you add or move a
                // case.
                GarsaTo.DungeonProtocol dungeonResult = ReadDungeonProtocol(dungeon, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(dungeonToken, reader);
                metaInfo = dungeonResult;
                break;
            // Field 1009 picks ShopProtocol. It is distinct from ShopDetailProtocol at 1010 and
            // from the two shop package types at 1041 and 1042. Each number maps to exactly one
            // type and one reader.
            case 1009:
                if (metaInfo != null && !(metaInfo is GarsaTo.ShopProtocol))
                {
                    global::ProtoBuf.ProtoReader shopReader = reader;
                    GarsaTo.MetaInfo shopSource = metaInfo;
                    GarsaTo.ShopProtocol shopTarget = new GarsaTo.ShopProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(shopTarget, reader);
                    metaInfo = (GarsaTo.ShopProtocol) global::ProtoBuf.ProtoReader.Merge(shopReader, shopSource, shopTarget);
                }
                GarsaTo.ShopProtocol shop = (GarsaTo.ShopProtocol) metaInfo;
                SubItemToken shopToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ShopProtocol shopResult = ReadShopProtocol(shop, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(shopToken, reader);
                metaInfo = shopResult;
                break;
            // Field 1010 picks ShopDetailProtocol. Example: fields 1009, then 1 = 6, then 1010.
            // The 6 lands on the ShopProtocol, and Merge carries it into the new
            // ShopDetailProtocol here, unless the shop object already passes this test.
            case 1010:
                if (metaInfo != null && !(metaInfo is GarsaTo.ShopDetailProtocol))
                {
                    global::ProtoBuf.ProtoReader shopDetailReader = reader;
                    GarsaTo.MetaInfo shopDetailSource = metaInfo;
                    GarsaTo.ShopDetailProtocol shopDetailTarget = new GarsaTo.ShopDetailProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(shopDetailTarget, reader);
                    metaInfo = (GarsaTo.ShopDetailProtocol) global::ProtoBuf.ProtoReader.Merge(shopDetailReader, shopDetailSource, shopDetailTarget);
                }
                GarsaTo.ShopDetailProtocol shopDetail = (GarsaTo.ShopDetailProtocol) metaInfo;
                SubItemToken shopDetailToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ShopDetailProtocol shopDetailResult = ReadShopDetailProtocol(shopDetail, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(shopDetailToken, reader);
                metaInfo = shopDetailResult;
                break;
            // Field 1011 picks EquipmentPowerupCostProtocol. The type test and conversion happen
            // before any byte of this field's payload is consumed, so the choice to convert never
            // depends on the nested content.
            case 1011:
                if (metaInfo != null && !(metaInfo is GarsaTo.EquipmentPowerupCostProtocol))
                {
                    global::ProtoBuf.ProtoReader equipmentPowerupCostReader = reader;
                    GarsaTo.MetaInfo equipmentPowerupCostSource = metaInfo;
                    GarsaTo.EquipmentPowerupCostProtocol equipmentPowerupCostTarget = new GarsaTo.EquipmentPowerupCostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(equipmentPowerupCostTarget, reader);
                    metaInfo = (GarsaTo.EquipmentPowerupCostProtocol) global::ProtoBuf.ProtoReader.Merge(equipmentPowerupCostReader, equipmentPowerupCostSource, equipmentPowerupCostTarget);
                }
                GarsaTo.EquipmentPowerupCostProtocol equipmentPowerupCost = (GarsaTo.EquipmentPowerupCostProtocol) metaInfo;
                SubItemToken equipmentPowerupCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.EquipmentPowerupCostProtocol equipmentPowerupCostResult = ReadEquipmentPowerupCostProtocol(equipmentPowerupCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(equipmentPowerupCostToken, reader);
                metaInfo = equipmentPowerupCostResult;
                break;
            // Field 1012 picks RewardRankArenaProtocol. The other reward types sit at 1013, 1028
            // and 1062. Each has its own case, so arena data goes only to
            // ReadRewardRankArenaProtocol.
            case 1012:
                if (metaInfo != null && !(metaInfo is GarsaTo.RewardRankArenaProtocol))
                {
                    global::ProtoBuf.ProtoReader rewardRankArenaReader = reader;
                    GarsaTo.MetaInfo rewardRankArenaSource = metaInfo;
                    GarsaTo.RewardRankArenaProtocol rewardRankArenaTarget = new GarsaTo.RewardRankArenaProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(rewardRankArenaTarget, reader);
                    metaInfo = (GarsaTo.RewardRankArenaProtocol) global::ProtoBuf.ProtoReader.Merge(rewardRankArenaReader, rewardRankArenaSource, rewardRankArenaTarget);
                }
                GarsaTo.RewardRankArenaProtocol rewardRankArena = (GarsaTo.RewardRankArenaProtocol) metaInfo;
                SubItemToken rewardRankArenaToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.RewardRankArenaProtocol rewardRankArenaResult = ReadRewardRankArenaProtocol(rewardRankArena, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(rewardRankArenaToken, reader);
                metaInfo = rewardRankArenaResult;
                break;
            // Field 1013 picks RewardInviteProtocol. An unknown field such as 1049 before it first
            // creates a plain MetaInfo in the default branch, which this case then converts
            // through Merge.
            case 1013:
                if (metaInfo != null && !(metaInfo is GarsaTo.RewardInviteProtocol))
                {
                    global::ProtoBuf.ProtoReader rewardInviteReader = reader;
                    GarsaTo.MetaInfo rewardInviteSource = metaInfo;
                    GarsaTo.RewardInviteProtocol rewardInviteTarget = new GarsaTo.RewardInviteProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(rewardInviteTarget, reader);
                    metaInfo = (GarsaTo.RewardInviteProtocol) global::ProtoBuf.ProtoReader.Merge(rewardInviteReader, rewardInviteSource, rewardInviteTarget);
                }
                GarsaTo.RewardInviteProtocol rewardInvite = (GarsaTo.RewardInviteProtocol) metaInfo;
                SubItemToken rewardInviteToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.RewardInviteProtocol rewardInviteResult = ReadRewardInviteProtocol(rewardInvite, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(rewardInviteToken, reader);
                metaInfo = rewardInviteResult;
                break;
            // Field 1014 picks TicketUnitProtocol, the first of three ticket types. Fields 1015
            // and 1016 follow with their own types, and each one tests and converts the current
            // object on its own.
            case 1014:
                if (metaInfo != null && !(metaInfo is GarsaTo.TicketUnitProtocol))
                {
                    global::ProtoBuf.ProtoReader ticketUnitReader = reader;
                    GarsaTo.MetaInfo ticketUnitSource = metaInfo;
                    GarsaTo.TicketUnitProtocol ticketUnitTarget = new GarsaTo.TicketUnitProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(ticketUnitTarget, reader);
                    metaInfo = (GarsaTo.TicketUnitProtocol) global::ProtoBuf.ProtoReader.Merge(ticketUnitReader, ticketUnitSource, ticketUnitTarget);
                }
                GarsaTo.TicketUnitProtocol ticketUnit = (GarsaTo.TicketUnitProtocol) metaInfo;
                SubItemToken ticketUnitToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.TicketUnitProtocol ticketUnitResult = ReadTicketUnitProtocol(ticketUnit, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(ticketUnitToken, reader);
                metaInfo = ticketUnitResult;
                break;
            // Field 1015 picks TicketEquipmentProtocol. Its nested message goes to
            // ReadTicketEquipmentProtocol, with the same convert, read and restore steps as the
            // cases around it.
            case 1015:
                if (metaInfo != null && !(metaInfo is GarsaTo.TicketEquipmentProtocol))
                {
                    global::ProtoBuf.ProtoReader ticketEquipmentReader = reader;
                    GarsaTo.MetaInfo ticketEquipmentSource = metaInfo;
                    GarsaTo.TicketEquipmentProtocol ticketEquipmentTarget = new GarsaTo.TicketEquipmentProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(ticketEquipmentTarget, reader);
                    metaInfo = (GarsaTo.TicketEquipmentProtocol) global::ProtoBuf.ProtoReader.Merge(ticketEquipmentReader, ticketEquipmentSource, ticketEquipmentTarget);
                }
                GarsaTo.TicketEquipmentProtocol ticketEquipment = (GarsaTo.TicketEquipmentProtocol) metaInfo;
                SubItemToken ticketEquipmentToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                // Field 1015 calls bj, even though the fields around it use single-letter readers.
                GarsaTo.TicketEquipmentProtocol ticketEquipmentResult = ReadTicketEquipmentProtocol(ticketEquipment, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(ticketEquipmentToken, reader);
                metaInfo = ticketEquipmentResult;
                break;
            // Field 1016 picks TicketJewelProtocol. An unknown field 1055 before it leaves a plain
            // MetaInfo from the default branch. That object fails the test here and is dropped
            // once Merge has filled the new TicketJewelProtocol.
            case 1016:
                if (metaInfo != null && !(metaInfo is GarsaTo.TicketJewelProtocol))
                {
                    global::ProtoBuf.ProtoReader ticketJewelReader = reader;
                    GarsaTo.MetaInfo ticketJewelSource = metaInfo;
                    GarsaTo.TicketJewelProtocol ticketJewelTarget = new GarsaTo.TicketJewelProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(ticketJewelTarget, reader);
                    metaInfo = (GarsaTo.TicketJewelProtocol) global::ProtoBuf.ProtoReader.Merge(ticketJewelReader, ticketJewelSource, ticketJewelTarget);
                }
                GarsaTo.TicketJewelProtocol ticketJewel = (GarsaTo.TicketJewelProtocol) metaInfo;
                SubItemToken ticketJewelToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.TicketJewelProtocol ticketJewelResult = ReadTicketJewelProtocol(ticketJewel, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(ticketJewelToken, reader);
                metaInfo = ticketJewelResult;
                break;
            // Field 1017 picks ActiveSkillProtocol. When an earlier 1017 already left an
            // ActiveSkillProtocol, the if is false, and the cast below only retypes the same
            // reference for the reader call.
            case 1017:
                if (metaInfo != null && !(metaInfo is GarsaTo.ActiveSkillProtocol))
                {
                    global::ProtoBuf.ProtoReader activeSkillReader = reader;
                    GarsaTo.MetaInfo activeSkillSource = metaInfo;
                    GarsaTo.ActiveSkillProtocol activeSkillTarget = new GarsaTo.ActiveSkillProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(activeSkillTarget, reader);
                    metaInfo = (GarsaTo.ActiveSkillProtocol) global::ProtoBuf.ProtoReader.Merge(activeSkillReader, activeSkillSource, activeSkillTarget);
                }
                GarsaTo.ActiveSkillProtocol activeSkill = (GarsaTo.ActiveSkillProtocol) metaInfo;
                SubItemToken activeSkillToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ActiveSkillProtocol activeSkillResult = ReadActiveSkillProtocol(activeSkill, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(activeSkillToken, reader);
                metaInfo = activeSkillResult;
                break;
            // Field 1018 picks UnitProtocol. A MetaInfo made by case 1 or by the default branch
            // was created as the base type and is never a UnitProtocol. Reaching this case with
            // such an object therefore always runs Merge.
            case 1018:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitProtocol))
                {
                    global::ProtoBuf.ProtoReader unitReader = reader;
                    GarsaTo.MetaInfo unitSource = metaInfo;
                    GarsaTo.UnitProtocol unitTarget = new GarsaTo.UnitProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitTarget, reader);
                    metaInfo = (GarsaTo.UnitProtocol) global::ProtoBuf.ProtoReader.Merge(unitReader, unitSource, unitTarget);
                }
                GarsaTo.UnitProtocol unit = (GarsaTo.UnitProtocol) metaInfo;
                SubItemToken unitToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitProtocol unitResult = ReadUnitProtocol(unit, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitToken, reader);
                metaInfo = unitResult;
                break;
            // Field 1019 picks JewelProtocol. Fields 1 = 2, then 1019, then 1 = 7 end with 7:
            // Merge carries the 2 over, and the later field 1 overwrites it, provided
            // ReadJewelProtocol returned the object it was given.
            case 1019:
                if (metaInfo != null && !(metaInfo is GarsaTo.JewelProtocol))
                {
                    global::ProtoBuf.ProtoReader jewelReader = reader;
                    GarsaTo.MetaInfo jewelSource = metaInfo;
                    GarsaTo.JewelProtocol jewelTarget = new GarsaTo.JewelProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(jewelTarget, reader);
                    metaInfo = (GarsaTo.JewelProtocol) global::ProtoBuf.ProtoReader.Merge(jewelReader, jewelSource, jewelTarget);
                }
                GarsaTo.JewelProtocol jewel = (GarsaTo.JewelProtocol) metaInfo;
                SubItemToken jewelToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.JewelProtocol jewelResult = ReadJewelProtocol(jewel, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(jewelToken, reader);
                metaInfo = jewelResult;
                break;
            // Field 1020 picks EquipmentProtocol. The other equipment-related types sit at 1011,
            // 1015, 1035 and 1052, each with its own case. Only the number in the header decides
            // which one is built.
            case 1020:
                if (metaInfo != null && !(metaInfo is GarsaTo.EquipmentProtocol))
                {
                    global::ProtoBuf.ProtoReader equipmentReader = reader;
                    GarsaTo.MetaInfo equipmentSource = metaInfo;
                    GarsaTo.EquipmentProtocol equipmentTarget = new GarsaTo.EquipmentProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(equipmentTarget, reader);
                    metaInfo = (GarsaTo.EquipmentProtocol) global::ProtoBuf.ProtoReader.Merge(equipmentReader, equipmentSource, equipmentTarget);
                }
                GarsaTo.EquipmentProtocol equipment = (GarsaTo.EquipmentProtocol) metaInfo;
                SubItemToken equipmentToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.EquipmentProtocol equipmentResult = ReadEquipmentProtocol(equipment, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(equipmentToken, reader);
                metaInfo = equipmentResult;
                break;
            // Field 1021 picks JewelCostProtocol. The length prefix read by StartSubItem bounds
            // ReadJewelCostProtocol. Even a nested message of zero bytes still passes through
            // here, after the conversion above has already happened.
            case 1021:
                if (metaInfo != null && !(metaInfo is GarsaTo.JewelCostProtocol))
                {
                    global::ProtoBuf.ProtoReader jewelCostReader = reader;
                    GarsaTo.MetaInfo jewelCostSource = metaInfo;
                    GarsaTo.JewelCostProtocol jewelCostTarget = new GarsaTo.JewelCostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(jewelCostTarget, reader);
                    metaInfo = (GarsaTo.JewelCostProtocol) global::ProtoBuf.ProtoReader.Merge(jewelCostReader, jewelCostSource, jewelCostTarget);
                }
                GarsaTo.JewelCostProtocol jewelCost = (GarsaTo.JewelCostProtocol) metaInfo;
                SubItemToken jewelCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.JewelCostProtocol jewelCostResult = ReadJewelCostProtocol(jewelCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(jewelCostToken, reader);
                metaInfo = jewelCostResult;
                break;
            // Field 1022 picks UnitFragmentProtocol. For a record made only of field 1022 with the
            // caller passing null, no conversion runs, and the returned object is whatever
            // ReadUnitFragmentProtocol builds from null.
            case 1022:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitFragmentProtocol))
                {
                    global::ProtoBuf.ProtoReader unitFragmentReader = reader;
                    GarsaTo.MetaInfo unitFragmentSource = metaInfo;
                    GarsaTo.UnitFragmentProtocol unitFragmentTarget = new GarsaTo.UnitFragmentProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitFragmentTarget, reader);
                    metaInfo = (GarsaTo.UnitFragmentProtocol) global::ProtoBuf.ProtoReader.Merge(unitFragmentReader, unitFragmentSource, unitFragmentTarget);
                }
                GarsaTo.UnitFragmentProtocol unitFragment = (GarsaTo.UnitFragmentProtocol) metaInfo;
                SubItemToken unitFragmentToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitFragmentProtocol unitFragmentResult = ReadUnitFragmentProtocol(unitFragment, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitFragmentToken, reader);
                metaInfo = unitFragmentResult;
                break;
            // Field 1023 picks GeneralProtocol. Nothing here limits how many type fields one
            // record carries. Three type fields in a row run three rounds of this test, convert
            // and read sequence against the current object.
            case 1023:
                if (metaInfo != null && !(metaInfo is GarsaTo.GeneralProtocol))
                {
                    global::ProtoBuf.ProtoReader generalReader = reader;
                    GarsaTo.MetaInfo generalSource = metaInfo;
                    GarsaTo.GeneralProtocol generalTarget = new GarsaTo.GeneralProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(generalTarget, reader);
                    metaInfo = (GarsaTo.GeneralProtocol) global::ProtoBuf.ProtoReader.Merge(generalReader, generalSource, generalTarget);
                }
                GarsaTo.GeneralProtocol general = (GarsaTo.GeneralProtocol) metaInfo;
                SubItemToken generalToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.GeneralProtocol generalResult = ReadGeneralProtocol(general, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(generalToken, reader);
                metaInfo = generalResult;
                break;
            // Field 1024 picks SkillEffectProtocol. SkillEffectSoundProtocol at 1032 is a separate
            // case, and the shared start of the two names has no effect on dispatch, which uses
            // only the number.
            case 1024:
                if (metaInfo != null && !(metaInfo is GarsaTo.SkillEffectProtocol))
                {
                    global::ProtoBuf.ProtoReader skillEffectReader = reader;
                    GarsaTo.MetaInfo skillEffectSource = metaInfo;
                    GarsaTo.SkillEffectProtocol skillEffectTarget = new GarsaTo.SkillEffectProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(skillEffectTarget, reader);
                    metaInfo = (GarsaTo.SkillEffectProtocol) global::ProtoBuf.ProtoReader.Merge(skillEffectReader, skillEffectSource, skillEffectTarget);
                }
                GarsaTo.SkillEffectProtocol skillEffect = (GarsaTo.SkillEffectProtocol) metaInfo;
                SubItemToken skillEffectToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.SkillEffectProtocol skillEffectResult = ReadSkillEffectProtocol(skillEffect, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(skillEffectToken, reader);
                metaInfo = skillEffectResult;
                break;
            // Field 1025 picks AchievementProtocol. NoteObject inside the block runs only on a
            // conversion. When metaInfo is null, this method creates and registers nothing for
            // this field.
            case 1025:
                if (metaInfo != null && !(metaInfo is GarsaTo.AchievementProtocol))
                {
                    global::ProtoBuf.ProtoReader achievementReader = reader;
                    GarsaTo.MetaInfo achievementSource = metaInfo;
                    GarsaTo.AchievementProtocol achievementTarget = new GarsaTo.AchievementProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(achievementTarget, reader);
                    metaInfo = (GarsaTo.AchievementProtocol) global::ProtoBuf.ProtoReader.Merge(achievementReader, achievementSource, achievementTarget);
                }
                GarsaTo.AchievementProtocol achievement = (GarsaTo.AchievementProtocol) metaInfo;
                SubItemToken achievementToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.AchievementProtocol achievementResult = ReadAchievementProtocol(achievement, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(achievementToken, reader);
                metaInfo = achievementResult;
                break;
            // Field 1026 picks TutorialProtocol. The reader and source locals in the block refer
            // to reader and metaInfo only for the Merge call. Nothing uses them after Merge
            // returns.
            case 1026:
                if (metaInfo != null && !(metaInfo is GarsaTo.TutorialProtocol))
                {
                    global::ProtoBuf.ProtoReader tutorialReader = reader;
                    GarsaTo.MetaInfo tutorialSource = metaInfo;
                    GarsaTo.TutorialProtocol tutorialTarget = new GarsaTo.TutorialProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(tutorialTarget, reader);
                    metaInfo = (GarsaTo.TutorialProtocol) global::ProtoBuf.ProtoReader.Merge(tutorialReader, tutorialSource, tutorialTarget);
                }
                GarsaTo.TutorialProtocol tutorial = (GarsaTo.TutorialProtocol) metaInfo;
                SubItemToken tutorialToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.TutorialProtocol tutorialResult = ReadTutorialProtocol(tutorial, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(tutorialToken, reader);
                metaInfo = tutorialResult;
                break;
            // Field 1027 picks ExploreProtocol. After Merge, only the source local still refers to
            // the old object, and nothing in this method reads it again, so the converted object
            // is the only one carried on.
            case 1027:
                if (metaInfo != null && !(metaInfo is GarsaTo.ExploreProtocol))
                {
                    global::ProtoBuf.ProtoReader exploreReader = reader;
                    GarsaTo.MetaInfo exploreSource = metaInfo;
                    GarsaTo.ExploreProtocol exploreTarget = new GarsaTo.ExploreProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(exploreTarget, reader);
                    metaInfo = (GarsaTo.ExploreProtocol) global::ProtoBuf.ProtoReader.Merge(exploreReader, exploreSource, exploreTarget);
                }
                GarsaTo.ExploreProtocol explore = (GarsaTo.ExploreProtocol) metaInfo;
                SubItemToken exploreToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ExploreProtocol exploreResult = ReadExploreProtocol(explore, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(exploreToken, reader);
                metaInfo = exploreResult;
                break;
            // Field 1028 picks RewardRankBossRaidProtocol, and BossRaidProtocol follows at 1029. A
            // record with both goes through the conversion step again at 1029, unless the first
            // object already passes that case's test.
            case 1028:
                if (metaInfo != null && !(metaInfo is GarsaTo.RewardRankBossRaidProtocol))
                {
                    global::ProtoBuf.ProtoReader rewardRankBossRaidReader = reader;
                    GarsaTo.MetaInfo rewardRankBossRaidSource = metaInfo;
                    GarsaTo.RewardRankBossRaidProtocol rewardRankBossRaidTarget = new GarsaTo.RewardRankBossRaidProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(rewardRankBossRaidTarget, reader);
                    metaInfo = (GarsaTo.RewardRankBossRaidProtocol) global::ProtoBuf.ProtoReader.Merge(rewardRankBossRaidReader, rewardRankBossRaidSource, rewardRankBossRaidTarget);
                }
                GarsaTo.RewardRankBossRaidProtocol rewardRankBossRaid = (GarsaTo.RewardRankBossRaidProtocol) metaInfo;
                SubItemToken rewardRankBossRaidToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.RewardRankBossRaidProtocol rewardRankBossRaidResult = ReadRewardRankBossRaidProtocol(rewardRankBossRaid, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(rewardRankBossRaidToken, reader);
                metaInfo = rewardRankBossRaidResult;
                break;
            // Field 1029 picks BossRaidProtocol. Example: field 1 = 1, then 1029. The plain
            // MetaInfo holding 1 fails the test, a BossRaidProtocol is built and registered, Merge
            // moves the 1 across, and ReadBossRaidProtocol then reads the nested fields.
            case 1029:
                if (metaInfo != null && !(metaInfo is GarsaTo.BossRaidProtocol))
                {
                    global::ProtoBuf.ProtoReader bossRaidReader = reader;
                    GarsaTo.MetaInfo bossRaidSource = metaInfo;
                    GarsaTo.BossRaidProtocol bossRaidTarget = new GarsaTo.BossRaidProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(bossRaidTarget, reader);
                    metaInfo = (GarsaTo.BossRaidProtocol) global::ProtoBuf.ProtoReader.Merge(bossRaidReader, bossRaidSource, bossRaidTarget);
                }
                GarsaTo.BossRaidProtocol bossRaid = (GarsaTo.BossRaidProtocol) metaInfo;
                SubItemToken bossRaidToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.BossRaidProtocol bossRaidResult = ReadBossRaidProtocol(bossRaid, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(bossRaidToken, reader);
                metaInfo = bossRaidResult;
                break;
            // Field 1030 picks SummonProtocol. When the caller passes a SummonProtocol and the
            // record carries only field 1030, this method builds no object. The if is false, and
            // the caller's instance goes straight to ReadSummonProtocol.
            case 1030:
                if (metaInfo != null && !(metaInfo is GarsaTo.SummonProtocol))
                {
                    global::ProtoBuf.ProtoReader summonReader = reader;
                    GarsaTo.MetaInfo summonSource = metaInfo;
                    GarsaTo.SummonProtocol summonTarget = new GarsaTo.SummonProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(summonTarget, reader);
                    metaInfo = (GarsaTo.SummonProtocol) global::ProtoBuf.ProtoReader.Merge(summonReader, summonSource, summonTarget);
                }
                GarsaTo.SummonProtocol summon = (GarsaTo.SummonProtocol) metaInfo;
                SubItemToken summonToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.SummonProtocol summonResult = ReadSummonProtocol(summon, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(summonToken, reader);
                metaInfo = summonResult;
                break;
            // Field 1031 picks BoostProtocol. A caller that passes a plain MetaInfo and a record
            // containing 1031 gets a new BoostProtocol back. The object it passed in serves only
            // as the Merge source and is not returned.
            case 1031:
                if (metaInfo != null && !(metaInfo is GarsaTo.BoostProtocol))
                {
                    global::ProtoBuf.ProtoReader boostReader = reader;
                    GarsaTo.MetaInfo boostSource = metaInfo;
                    GarsaTo.BoostProtocol boostTarget = new GarsaTo.BoostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(boostTarget, reader);
                    metaInfo = (GarsaTo.BoostProtocol) global::ProtoBuf.ProtoReader.Merge(boostReader, boostSource, boostTarget);
                }
                GarsaTo.BoostProtocol boost = (GarsaTo.BoostProtocol) metaInfo;
                SubItemToken boostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.BoostProtocol boostResult = ReadBoostProtocol(boost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(boostToken, reader);
                metaInfo = boostResult;
                break;
            // Field 1032 picks SkillEffectSoundProtocol. The labels here rise by one per case, but
            // C# dispatches on the label values, so the order of cases in the source has no effect
            // on which code runs.
            case 1032:
                if (metaInfo != null && !(metaInfo is GarsaTo.SkillEffectSoundProtocol))
                {
                    global::ProtoBuf.ProtoReader skillEffectSoundReader = reader;
                    GarsaTo.MetaInfo skillEffectSoundSource = metaInfo;
                    GarsaTo.SkillEffectSoundProtocol skillEffectSoundTarget = new GarsaTo.SkillEffectSoundProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(skillEffectSoundTarget, reader);
                    metaInfo = (GarsaTo.SkillEffectSoundProtocol) global::ProtoBuf.ProtoReader.Merge(skillEffectSoundReader, skillEffectSoundSource, skillEffectSoundTarget);
                }
                GarsaTo.SkillEffectSoundProtocol skillEffectSound = (GarsaTo.SkillEffectSoundProtocol) metaInfo;
                SubItemToken skillEffectSoundToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.SkillEffectSoundProtocol skillEffectSoundResult = ReadSkillEffectSoundProtocol(skillEffectSound, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(skillEffectSoundToken, reader);
                metaInfo = skillEffectSoundResult;
                break;
            // Field 1033 picks ArtifactProtocol. A new type field needs a new case with the same
            // steps and a new reader call. A number without a case falls to the default branch,
            // and its payload is skipped unread.
            case 1033:
                if (metaInfo != null && !(metaInfo is GarsaTo.ArtifactProtocol))
                {
                    global::ProtoBuf.ProtoReader artifactReader = reader;
                    GarsaTo.MetaInfo artifactSource = metaInfo;
                    GarsaTo.ArtifactProtocol artifactTarget = new GarsaTo.ArtifactProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(artifactTarget, reader);
                    metaInfo = (GarsaTo.ArtifactProtocol) global::ProtoBuf.ProtoReader.Merge(artifactReader, artifactSource, artifactTarget);
                }
                GarsaTo.ArtifactProtocol artifact = (GarsaTo.ArtifactProtocol) metaInfo;
                SubItemToken artifactToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ArtifactProtocol artifactResult = ReadArtifactProtocol(artifact, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(artifactToken, reader);
                metaInfo = artifactResult;
                break;
            // Field 1034 picks TargetProtocol. The locals are prefixed after the type, so
            // targetTarget is the newly built TargetProtocol and targetSource is the object it
            // replaces.
            case 1034:
                if (metaInfo != null && !(metaInfo is GarsaTo.TargetProtocol))
                {
                    global::ProtoBuf.ProtoReader targetReader = reader;
                    GarsaTo.MetaInfo targetSource = metaInfo;
                    GarsaTo.TargetProtocol targetTarget = new GarsaTo.TargetProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(targetTarget, reader);
                    metaInfo = (GarsaTo.TargetProtocol) global::ProtoBuf.ProtoReader.Merge(targetReader, targetSource, targetTarget);
                }
                GarsaTo.TargetProtocol target = (GarsaTo.TargetProtocol) metaInfo;
                SubItemToken targetToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.TargetProtocol targetResult = ReadTargetProtocol(target, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(targetToken, reader);
                metaInfo = targetResult;
                break;
            // Field 1035 picks EquipmentUndressCostProtocal. After the conversion it follows the
            // shared pattern, with ReadEquipmentUndressCostProtocal reading the nested message
            // inside the limit set by StartSubItem.
            case 1035:
                // The type name is used exactly as declared in the GarsaTo model. Renaming
                // it here alone would not compile.
                if (metaInfo != null && !(metaInfo is GarsaTo.EquipmentUndressCostProtocal))
                {
                    global::ProtoBuf.ProtoReader equipmentUndressCostReader = reader;
                    GarsaTo.MetaInfo equipmentUndressCostSource = metaInfo;
                    GarsaTo.EquipmentUndressCostProtocal equipmentUndressCostTarget = new GarsaTo.EquipmentUndressCostProtocal();
                    global::ProtoBuf.ProtoReader.NoteObject(equipmentUndressCostTarget, reader);
                    metaInfo = (GarsaTo.EquipmentUndressCostProtocal) global::ProtoBuf.ProtoReader.Merge(equipmentUndressCostReader, equipmentUndressCostSource, equipmentUndressCostTarget);
                }
                GarsaTo.EquipmentUndressCostProtocal equipmentUndressCost = (GarsaTo.EquipmentUndressCostProtocal) metaInfo;
                SubItemToken equipmentUndressCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.EquipmentUndressCostProtocal equipmentUndressCostResult = ReadEquipmentUndressCostProtocal(equipmentUndressCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(equipmentUndressCostToken, reader);
                metaInfo = equipmentUndressCostResult;
                break;
            // Field 1036 picks SkillInvocationProtocal. The type and its reader,
            // ReadSkillInvocationProtocal, use the same spelling, so renaming either one means
            // changing this case together with it.
            case 1036:
                if (metaInfo != null && !(metaInfo is GarsaTo.SkillInvocationProtocal))
                {
                    global::ProtoBuf.ProtoReader skillInvocationReader = reader;
                    GarsaTo.MetaInfo skillInvocationSource = metaInfo;
                    GarsaTo.SkillInvocationProtocal skillInvocationTarget = new GarsaTo.SkillInvocationProtocal();
                    global::ProtoBuf.ProtoReader.NoteObject(skillInvocationTarget, reader);
                    metaInfo = (GarsaTo.SkillInvocationProtocal) global::ProtoBuf.ProtoReader.Merge(skillInvocationReader, skillInvocationSource, skillInvocationTarget);
                }
                GarsaTo.SkillInvocationProtocal skillInvocation = (GarsaTo.SkillInvocationProtocal) metaInfo;
                SubItemToken skillInvocationToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.SkillInvocationProtocal skillInvocationResult = ReadSkillInvocationProtocal(skillInvocation, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(skillInvocationToken, reader);
                metaInfo = skillInvocationResult;
                break;
            // Field 1037 picks UnitEvolutionCostProtocol, one of several cost types at 1006, 1011,
            // 1021, 1035 and 1038. Each has its own case, so in this method the nested data of one
            // is never handed to another type's reader.
            case 1037:
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitEvolutionCostProtocol))
                {
                    global::ProtoBuf.ProtoReader unitEvolutionCostReader = reader;
                    GarsaTo.MetaInfo unitEvolutionCostSource = metaInfo;
                    GarsaTo.UnitEvolutionCostProtocol unitEvolutionCostTarget = new GarsaTo.UnitEvolutionCostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitEvolutionCostTarget, reader);
                    metaInfo = (GarsaTo.UnitEvolutionCostProtocol) global::ProtoBuf.ProtoReader.Merge(unitEvolutionCostReader, unitEvolutionCostSource, unitEvolutionCostTarget);
                }
                GarsaTo.UnitEvolutionCostProtocol unitEvolutionCost = (GarsaTo.UnitEvolutionCostProtocol) metaInfo;
                SubItemToken unitEvolutionCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitEvolutionCostProtocol unitEvolutionCostResult = ReadUnitEvolutionCostProtocol(unitEvolutionCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitEvolutionCostToken, reader);
                metaInfo = unitEvolutionCostResult;
                break;
            // Field 1038 picks UnitBreakOutCostCostProtocol. ReadUnitBreakOutCostCostProtocol
            // reads its nested message between the StartSubItem and EndSubItem calls below, the
            // same as in every other type case.
            case 1038:
                // The local names drop the repeated word in the type name, but the type itself
                // must be named exactly as declared.
                if (metaInfo != null && !(metaInfo is GarsaTo.UnitBreakOutCostCostProtocol))
                {
                    global::ProtoBuf.ProtoReader unitBreakOutCostReader = reader;
                    GarsaTo.MetaInfo unitBreakOutCostSource = metaInfo;
                    GarsaTo.UnitBreakOutCostCostProtocol unitBreakOutCostTarget = new GarsaTo.UnitBreakOutCostCostProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(unitBreakOutCostTarget, reader);
                    metaInfo = (GarsaTo.UnitBreakOutCostCostProtocol) global::ProtoBuf.ProtoReader.Merge(unitBreakOutCostReader, unitBreakOutCostSource, unitBreakOutCostTarget);
                }
                GarsaTo.UnitBreakOutCostCostProtocol unitBreakOutCost = (GarsaTo.UnitBreakOutCostCostProtocol) metaInfo;
                SubItemToken unitBreakOutCostToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.UnitBreakOutCostCostProtocol unitBreakOutCostResult = ReadUnitBreakOutCostCostProtocol(unitBreakOutCost, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(unitBreakOutCostToken, reader);
                metaInfo = unitBreakOutCostResult;
                break;
            // Field 1039 picks BeginnerPackProtocol. SupportBeginnerBonusProtocol at 1046 has its
            // own case. Example: an unknown field 1056 and then 1039 yields a BeginnerPackProtocol
            // that Merge builds from the plain MetaInfo made in the default branch.
            case 1039:
                if (metaInfo != null && !(metaInfo is GarsaTo.BeginnerPackProtocol))
                {
                    global::ProtoBuf.ProtoReader beginnerPackReader = reader;
                    GarsaTo.MetaInfo beginnerPackSource = metaInfo;
                    GarsaTo.BeginnerPackProtocol beginnerPackTarget = new GarsaTo.BeginnerPackProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(beginnerPackTarget, reader);
                    metaInfo = (GarsaTo.BeginnerPackProtocol) global::ProtoBuf.ProtoReader.Merge(beginnerPackReader, beginnerPackSource, beginnerPackTarget);
                }
                GarsaTo.BeginnerPackProtocol beginnerPack = (GarsaTo.BeginnerPackProtocol) metaInfo;
                SubItemToken beginnerPackToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.BeginnerPackProtocol beginnerPackResult = ReadBeginnerPackProtocol(beginnerPack, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(beginnerPackToken, reader);
                metaInfo = beginnerPackResult;
                break;
            // Field 1040 picks VersionAssetProtocol. If no field 1 or unknown field came before it
            // and the caller passed null, metaInfo is still null here, and the object comes
            // entirely from ReadVersionAssetProtocol.
            case 1040:
                if (metaInfo != null && !(metaInfo is GarsaTo.VersionAssetProtocol))
                {
                    global::ProtoBuf.ProtoReader versionAssetReader = reader;
                    GarsaTo.MetaInfo versionAssetSource = metaInfo;
                    GarsaTo.VersionAssetProtocol versionAssetTarget = new GarsaTo.VersionAssetProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(versionAssetTarget, reader);
                    metaInfo = (GarsaTo.VersionAssetProtocol) global::ProtoBuf.ProtoReader.Merge(versionAssetReader, versionAssetSource, versionAssetTarget);
                }
                GarsaTo.VersionAssetProtocol versionAsset = (GarsaTo.VersionAssetProtocol) metaInfo;
                SubItemToken versionAssetToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.VersionAssetProtocol versionAssetResult = ReadVersionAssetProtocol(versionAsset, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(versionAssetToken, reader);
                metaInfo = versionAssetResult;
                break;
            // Field 1041 picks ShopPackageProtocol, and 1042 picks its detail type. A record with
            // 1041 and then 1042 converts again at 1042, unless the package object already passes
            // that case's test.
            case 1041:
                if (metaInfo != null && !(metaInfo is GarsaTo.ShopPackageProtocol))
                {
                    global::ProtoBuf.ProtoReader shopPackageReader = reader;
                    GarsaTo.MetaInfo shopPackageSource = metaInfo;
                    GarsaTo.ShopPackageProtocol shopPackageTarget = new GarsaTo.ShopPackageProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(shopPackageTarget, reader);
                    metaInfo = (GarsaTo.ShopPackageProtocol) global::ProtoBuf.ProtoReader.Merge(shopPackageReader, shopPackageSource, shopPackageTarget);
                }
                GarsaTo.ShopPackageProtocol shopPackage = (GarsaTo.ShopPackageProtocol) metaInfo;
                SubItemToken shopPackageToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ShopPackageProtocol shopPackageResult = ReadShopPackageProtocol(shopPackage, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(shopPackageToken, reader);
                metaInfo = shopPackageResult;
                break;
            // Field 1042 picks ShopPackageDetailProtocol. The header loop goes on after this case,
            // so fields that follow the nested message, at any number, are still read as part of
            // the outer record.
            case 1042:
                if (metaInfo != null && !(metaInfo is GarsaTo.ShopPackageDetailProtocol))
                {
                    global::ProtoBuf.ProtoReader shopPackageDetailReader = reader;
                    GarsaTo.MetaInfo shopPackageDetailSource = metaInfo;
                    GarsaTo.ShopPackageDetailProtocol shopPackageDetailTarget = new GarsaTo.ShopPackageDetailProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(shopPackageDetailTarget, reader);
                    metaInfo = (GarsaTo.ShopPackageDetailProtocol) global::ProtoBuf.ProtoReader.Merge(shopPackageDetailReader, shopPackageDetailSource, shopPackageDetailTarget);
                }
                GarsaTo.ShopPackageDetailProtocol shopPackageDetail = (GarsaTo.ShopPackageDetailProtocol) metaInfo;
                SubItemToken shopPackageDetailToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.ShopPackageDetailProtocol shopPackageDetailResult = ReadShopPackageDetailProtocol(shopPackageDetail, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(shopPackageDetailToken, reader);
                metaInfo = shopPackageDetailResult;
                break;
            // Field 1043 picks LegendEffectProtocol. The nested length comes from the prefix that
            // StartSubItem reads, so the fields inside the legend effect message are never seen by
            // this outer loop.
            case 1043:
                if (metaInfo != null && !(metaInfo is GarsaTo.LegendEffectProtocol))
                {
                    global::ProtoBuf.ProtoReader legendEffectReader = reader;
                    GarsaTo.MetaInfo legendEffectSource = metaInfo;
                    GarsaTo.LegendEffectProtocol legendEffectTarget = new GarsaTo.LegendEffectProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(legendEffectTarget, reader);
                    metaInfo = (GarsaTo.LegendEffectProtocol) global::ProtoBuf.ProtoReader.Merge(legendEffectReader, legendEffectSource, legendEffectTarget);
                }
                GarsaTo.LegendEffectProtocol legendEffect = (GarsaTo.LegendEffectProtocol) metaInfo;
                SubItemToken legendEffectToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.LegendEffectProtocol legendEffectResult = ReadLegendEffectProtocol(legendEffect, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(legendEffectToken, reader);
                metaInfo = legendEffectResult;
                break;
            // Field 1044 picks EnemyPositionProtocol. Example: field 1 = 12, then 1044. The result
            // is an EnemyPositionProtocol holding 12, carried over by Merge, if
            // ReadEnemyPositionProtocol returns the object it was given.
            case 1044:
                if (metaInfo != null && !(metaInfo is GarsaTo.EnemyPositionProtocol))
                {
                    global::ProtoBuf.ProtoReader enemyPositionReader = reader;
                    GarsaTo.MetaInfo enemyPositionSource = metaInfo;
                    GarsaTo.EnemyPositionProtocol enemyPositionTarget = new GarsaTo.EnemyPositionProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(enemyPositionTarget, reader);
                    metaInfo = (GarsaTo.EnemyPositionProtocol) global::ProtoBuf.ProtoReader.Merge(enemyPositionReader, enemyPositionSource, enemyPositionTarget);
                }
                GarsaTo.EnemyPositionProtocol enemyPosition = (GarsaTo.EnemyPositionProtocol) metaInfo;
                SubItemToken enemyPositionToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.EnemyPositionProtocol enemyPositionResult = ReadEnemyPositionProtocol(enemyPosition, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(enemyPositionToken, reader);
                metaInfo = enemyPositionResult;
                break;
            // Field 1045 picks InAppInfoProtocol. For a record made only of 1045 with the caller
            // passing null, this method creates nothing itself. Any object comes from
            // ReadInAppInfoProtocol, and the null check after the loop covers the case where none
            // does.
            case 1045:
                if (metaInfo != null && !(metaInfo is GarsaTo.InAppInfoProtocol))
                {
                    global::ProtoBuf.ProtoReader inAppInfoReader = reader;
                    GarsaTo.MetaInfo inAppInfoSource = metaInfo;
                    GarsaTo.InAppInfoProtocol inAppInfoTarget = new GarsaTo.InAppInfoProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(inAppInfoTarget, reader);
                    metaInfo = (GarsaTo.InAppInfoProtocol) global::ProtoBuf.ProtoReader.Merge(inAppInfoReader, inAppInfoSource, inAppInfoTarget);
                }
                GarsaTo.InAppInfoProtocol inAppInfo = (GarsaTo.InAppInfoProtocol) metaInfo;
                SubItemToken inAppInfoToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.InAppInfoProtocol inAppInfoResult = ReadInAppInfoProtocol(inAppInfo, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(inAppInfoToken, reader);
                metaInfo = inAppInfoResult;
                break;
            // Field 1046 picks SupportBeginnerBonusProtocol. A caller passing an instance of this
            // type gets that same instance back when the record has no other type field and the
            // reader returns what it was given.
            case 1046:
                if (metaInfo != null && !(metaInfo is GarsaTo.SupportBeginnerBonusProtocol))
                {
                    global::ProtoBuf.ProtoReader supportBeginnerBonusReader = reader;
                    GarsaTo.MetaInfo supportBeginnerBonusSource = metaInfo;
                    GarsaTo.SupportBeginnerBonusProtocol supportBeginnerBonusTarget = new GarsaTo.SupportBeginnerBonusProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(supportBeginnerBonusTarget, reader);
                    metaInfo = (GarsaTo.SupportBeginnerBonusProtocol) global::ProtoBuf.ProtoReader.Merge(supportBeginnerBonusReader, supportBeginnerBonusSource, supportBeginnerBonusTarget);
                }
                GarsaTo.SupportBeginnerBonusProtocol supportBeginnerBonus = (GarsaTo.SupportBeginnerBonusProtocol) metaInfo;
                SubItemToken supportBeginnerBonusToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.SupportBeginnerBonusProtocol supportBeginnerBonusResult = ReadSupportBeginnerBonusProtocol(supportBeginnerBonus, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(supportBeginnerBonusToken, reader);
                metaInfo = supportBeginnerBonusResult;
                break;
            // Field 1047 picks WaveDetailProtocol. A record with 1047 followed by an unknown 1060
            // keeps the WaveDetailProtocol. The default branch creates an object only when none
            // exists, and then it just skips the payload.
            case 1047:
                if (metaInfo != null && !(metaInfo is GarsaTo.WaveDetailProtocol))
                {
                    global::ProtoBuf.ProtoReader waveDetailReader = reader;
                    GarsaTo.MetaInfo waveDetailSource = metaInfo;
                    GarsaTo.WaveDetailProtocol waveDetailTarget = new GarsaTo.WaveDetailProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(waveDetailTarget, reader);
                    metaInfo = (GarsaTo.WaveDetailProtocol) global::ProtoBuf.ProtoReader.Merge(waveDetailReader, waveDetailSource, waveDetailTarget);
                }
                GarsaTo.WaveDetailProtocol waveDetail = (GarsaTo.WaveDetailProtocol) metaInfo;
                SubItemToken waveDetailToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.WaveDetailProtocol waveDetailResult = ReadWaveDetailProtocol(waveDetail, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(waveDetailToken, reader);
                metaInfo = waveDetailResult;
                break;
            // Field 1048 picks DungeonClearRewardProtocol. When DungeonProtocol at 1008 came
            // first, that object is passed to Merge here, unless it already counts as a
            // DungeonClearRewardProtocol.
            case 1048:
                if (metaInfo != null && !(metaInfo is GarsaTo.DungeonClearRewardProtocol))
                {
                    global::ProtoBuf.ProtoReader dungeonClearRewardReader = reader;
                    GarsaTo.MetaInfo dungeonClearRewardSource = metaInfo;
                    GarsaTo.DungeonClearRewardProtocol dungeonClearRewardTarget = new GarsaTo.DungeonClearRewardProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(dungeonClearRewardTarget, reader);
                    metaInfo = (GarsaTo.DungeonClearRewardProtocol) global::ProtoBuf.ProtoReader.Merge(dungeonClearRewardReader, dungeonClearRewardSource, dungeonClearRewardTarget);
                }
                GarsaTo.DungeonClearRewardProtocol dungeonClearReward = (GarsaTo.DungeonClearRewardProtocol) metaInfo;
                SubItemToken dungeonClearRewardToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.DungeonClearRewardProtocol dungeonClearRewardResult = ReadDungeonClearRewardProtocol(dungeonClearReward, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(dungeonClearRewardToken, reader);
                metaInfo = dungeonClearRewardResult;
                break;
            // Field 1049 has no case, so it reaches the default branch and is skipped. The same
            // holds for 1051, 1053, 1055, 1056, 1060 and 1061.
            case 1050:
                // Field 1050 picks FixedUnitInfoProtocol, the first of three fixed-info types at
                // 1050, 1052 and 1054. Example: 1049 then 1050. The default branch makes a plain
                // MetaInfo and skips 1049's payload, and this case then converts that object.
                if (metaInfo != null && !(metaInfo is GarsaTo.FixedUnitInfoProtocol))
                {
                    global::ProtoBuf.ProtoReader fixedUnitInfoReader = reader;
                    GarsaTo.MetaInfo fixedUnitInfoSource = metaInfo;
                    GarsaTo.FixedUnitInfoProtocol fixedUnitInfoTarget = new GarsaTo.FixedUnitInfoProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(fixedUnitInfoTarget, reader);
                    metaInfo = (GarsaTo.FixedUnitInfoProtocol) global::ProtoBuf.ProtoReader.Merge(fixedUnitInfoReader, fixedUnitInfoSource, fixedUnitInfoTarget);
                }
                GarsaTo.FixedUnitInfoProtocol fixedUnitInfo = (GarsaTo.FixedUnitInfoProtocol) metaInfo;
                SubItemToken fixedUnitInfoToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.FixedUnitInfoProtocol fixedUnitInfoResult = ReadFixedUnitInfoProtocol(fixedUnitInfo, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(fixedUnitInfoToken, reader);
                metaInfo = fixedUnitInfoResult;
                break;
            // Field 1052 picks FixedEquipmentInfoProtocol. The test-and-convert block looks only
            // at the runtime type of metaInfo. It never checks field 1 or any value already
            // stored.
            case 1052:
                if (metaInfo != null && !(metaInfo is GarsaTo.FixedEquipmentInfoProtocol))
                {
                    global::ProtoBuf.ProtoReader fixedEquipmentInfoReader = reader;
                    GarsaTo.MetaInfo fixedEquipmentInfoSource = metaInfo;
                    GarsaTo.FixedEquipmentInfoProtocol fixedEquipmentInfoTarget = new GarsaTo.FixedEquipmentInfoProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(fixedEquipmentInfoTarget, reader);
                    metaInfo = (GarsaTo.FixedEquipmentInfoProtocol) global::ProtoBuf.ProtoReader.Merge(fixedEquipmentInfoReader, fixedEquipmentInfoSource, fixedEquipmentInfoTarget);
                }
                GarsaTo.FixedEquipmentInfoProtocol fixedEquipmentInfo = (GarsaTo.FixedEquipmentInfoProtocol) metaInfo;
                SubItemToken fixedEquipmentInfoToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.FixedEquipmentInfoProtocol fixedEquipmentInfoResult = ReadFixedEquipmentInfoProtocol(fixedEquipmentInfo, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(fixedEquipmentInfoToken, reader);
                metaInfo = fixedEquipmentInfoResult;
                break;
            // Field 1054 picks FixedJewelInfoProtocol, the last of the three fixed-info types. As
            // in the other cases, a null metaInfo skips the block and reaches the type reader as
            // null.
            case 1054:
                if (metaInfo != null && !(metaInfo is GarsaTo.FixedJewelInfoProtocol))
                {
                    global::ProtoBuf.ProtoReader fixedJewelInfoReader = reader;
                    GarsaTo.MetaInfo fixedJewelInfoSource = metaInfo;
                    GarsaTo.FixedJewelInfoProtocol fixedJewelInfoTarget = new GarsaTo.FixedJewelInfoProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(fixedJewelInfoTarget, reader);
                    metaInfo = (GarsaTo.FixedJewelInfoProtocol) global::ProtoBuf.ProtoReader.Merge(fixedJewelInfoReader, fixedJewelInfoSource, fixedJewelInfoTarget);
                }
                GarsaTo.FixedJewelInfoProtocol fixedJewelInfo = (GarsaTo.FixedJewelInfoProtocol) metaInfo;
                SubItemToken fixedJewelInfoToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.FixedJewelInfoProtocol fixedJewelInfoResult = ReadFixedJewelInfoProtocol(fixedJewelInfo, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(fixedJewelInfoToken, reader);
                metaInfo = fixedJewelInfoResult;
                break;
            // Field 1057 picks PushMsgInfoProtocol, the first case after the skipped numbers 1055
            // and 1056. Those two fields before it leave one plain MetaInfo, created only once,
            // which this case then converts.
            case 1057:
                if (metaInfo != null && !(metaInfo is GarsaTo.PushMsgInfoProtocol))
                {
                    global::ProtoBuf.ProtoReader pushMsgInfoReader = reader;
                    GarsaTo.MetaInfo pushMsgInfoSource = metaInfo;
                    GarsaTo.PushMsgInfoProtocol pushMsgInfoTarget = new GarsaTo.PushMsgInfoProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(pushMsgInfoTarget, reader);
                    metaInfo = (GarsaTo.PushMsgInfoProtocol) global::ProtoBuf.ProtoReader.Merge(pushMsgInfoReader, pushMsgInfoSource, pushMsgInfoTarget);
                }
                GarsaTo.PushMsgInfoProtocol pushMsgInfo = (GarsaTo.PushMsgInfoProtocol) metaInfo;
                SubItemToken pushMsgInfoToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.PushMsgInfoProtocol pushMsgInfoResult = ReadPushMsgInfoProtocol(pushMsgInfo, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(pushMsgInfoToken, reader);
                metaInfo = pushMsgInfoResult;
                break;
            // Field 1058 picks InitAccountProtocol. Each conversion allocates one new object, so a
            // record that alternates between two unrelated type fields allocates again at every
            // switch between them.
            case 1058:
                if (metaInfo != null && !(metaInfo is GarsaTo.InitAccountProtocol))
                {
                    global::ProtoBuf.ProtoReader initAccountReader = reader;
                    GarsaTo.MetaInfo initAccountSource = metaInfo;
                    GarsaTo.InitAccountProtocol initAccountTarget = new GarsaTo.InitAccountProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(initAccountTarget, reader);
                    metaInfo = (GarsaTo.InitAccountProtocol) global::ProtoBuf.ProtoReader.Merge(initAccountReader, initAccountSource, initAccountTarget);
                }
                GarsaTo.InitAccountProtocol initAccount = (GarsaTo.InitAccountProtocol) metaInfo;
                SubItemToken initAccountToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.InitAccountProtocol initAccountResult = ReadInitAccountProtocol(initAccount, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(initAccountToken, reader);
                metaInfo = initAccountResult;
                break;
            // Field 1059 picks FormulaProtocol. It is the last case before the skipped numbers
            // 1060 and 1061, which fall to the default branch like any other number without a
            // case.
            case 1059:
                if (metaInfo != null && !(metaInfo is GarsaTo.FormulaProtocol))
                {
                    global::ProtoBuf.ProtoReader formulaReader = reader;
                    GarsaTo.MetaInfo formulaSource = metaInfo;
                    GarsaTo.FormulaProtocol formulaTarget = new GarsaTo.FormulaProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(formulaTarget, reader);
                    metaInfo = (GarsaTo.FormulaProtocol) global::ProtoBuf.ProtoReader.Merge(formulaReader, formulaSource, formulaTarget);
                }
                GarsaTo.FormulaProtocol formula = (GarsaTo.FormulaProtocol) metaInfo;
                SubItemToken formulaToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.FormulaProtocol formulaResult = ReadFormulaProtocol(formula, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(formulaToken, reader);
                metaInfo = formulaResult;
                break;
            // Field 1062 picks RewardDataProtocol, the highest number with a case. Any larger
            // field number reaches the default branch and is skipped.
            case 1062:
                if (metaInfo != null && !(metaInfo is GarsaTo.RewardDataProtocol))
                {
                    global::ProtoBuf.ProtoReader rewardDataReader = reader;
                    GarsaTo.MetaInfo rewardDataSource = metaInfo;
                    GarsaTo.RewardDataProtocol rewardDataTarget = new GarsaTo.RewardDataProtocol();
                    global::ProtoBuf.ProtoReader.NoteObject(rewardDataTarget, reader);
                    metaInfo = (GarsaTo.RewardDataProtocol) global::ProtoBuf.ProtoReader.Merge(rewardDataReader, rewardDataSource, rewardDataTarget);
                }
                GarsaTo.RewardDataProtocol rewardData = (GarsaTo.RewardDataProtocol) metaInfo;
                SubItemToken rewardDataToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                GarsaTo.RewardDataProtocol rewardDataResult = ReadRewardDataProtocol(rewardData, reader);
                global::ProtoBuf.ProtoReader.EndSubItem(rewardDataToken, reader);
                metaInfo = rewardDataResult;
                break;
            // Unknown field numbers, including the gaps between type fields, are skipped, not
            // rejected. Older code can therefore read data that has extra fields.
            default:
                // A base object is still created when only unknown fields arrive. A record with
                // such fields then yields a MetaInfo instead of null, and it is registered the
                // same way as in field 1.
                if (metaInfo == null)
                {
                    // As in case 1, the base type is created only when no object exists yet. If a
                    // derived object is already current, an unknown field leaves both the object
                    // and its type untouched.
                    GarsaTo.MetaInfo created = new GarsaTo.MetaInfo();
                    global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                    metaInfo = created;
                }
                // SkipField uses the wire type from the header just read to jump past the value,
                // including a whole nested message.
                reader.SkipField();
                // Example: a record with only fields 1049 and 1051. The first creates and
                // registers one MetaInfo, the second finds it non-null, and both payloads are
                // skipped, so a single base object is returned.
                break;
            }
        }
        // An empty record, or a stream that ends at once, still produces a fresh base MetaInfo, so
        // callers never get null back.
        if (metaInfo == null)
        {
            // metaInfo is null here only when no field 1 or unknown field was read and no type
            // reader handed back an object. In every other case the loop has already produced the
            // result.
            GarsaTo.MetaInfo emptyInfo = new GarsaTo.MetaInfo();
            // The empty result is registered like every other created object, which keeps
            // reference tracking consistent.
            global::ProtoBuf.ProtoReader.NoteObject(emptyInfo, reader);
            metaInfo = emptyInfo;
        }
        // The returned object may not be the one passed in. Any type field that forced a
        // conversion replaces it, so callers must use the return value.
        return metaInfo;
    }
}
