/*
 * Serializes a MetaInfo, or one of its listed subtypes, into a protobuf stream through
 * protobuf-net's ProtoWriter. The method tests the runtime type against a fixed chain of subtypes.
 * The first match is wrapped as a length-delimited nested message under its own field number from
 * 1000 upward, and the Write overload for that subtype fills it. After any subtype block,
 * MetaInfo's own value goes out as field 1. A plain MetaInfo skips the subtype block, and a
 * runtime type outside the chain is rejected before field 1 is written.
 */
using GarsaTo;

public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Expects a non-null instance: with null, every is test below fails, and instance.GetType() in
  /// the final else-if throws NullReferenceException. The method only appends field headers and
  /// values and writes no outer length, so dest must already sit where the fields of a MetaInfo
  /// message belong.
  /// </summary>
  private static void Write(MetaInfo instance, global::ProtoBuf.ProtoWriter dest)
  {
    // One token variable serves every branch because at most one branch runs. Its value only
    // matters between a StartSubItem and the EndSubItem that follows it.
    global::ProtoBuf.SubItemToken token;
    // Tests run top to bottom and only the first true branch runs. A class that passes several is
    // checks, such as one deriving from an earlier listed type, takes the earliest branch, so
    // reordering the chain can change the field number written.
    if (instance is WtRSC)
    {
      // Field 1000 with wire type String makes the key (1000 << 3) | 2 = 8002, written as the
      // varint bytes 0xC2 0x3E. This number is what marks the nested payload as a WtRSC in the
      // output.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1000, global::ProtoBuf.WireType.String, dest);
      // StartSubItem opens a length-delimited nested message and returns the token that EndSubItem
      // needs to close it. The subtype's own fields therefore go inside that nested message rather
      // than beside field 1.
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      // The cast selects the WtRSC overload of Write. Without it, overload resolution would pick
      // this same method by the static type MetaInfo and recurse without end.
      Write((WtRSC)instance, dest);
      // EndSubItem must get the token from the StartSubItem just above, so the nested message is
      // closed before control moves on to field 1. Dropping this call would leave the sub-item
      // unclosed.
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UserLevelProtocol)
    {
      // Each later branch repeats the same four steps with the next number. UserLevelProtocol gets
      // 1001, and through DungeonClearRewardProtocol at 1048 a branch's field number is its
      // position in the chain plus 1000.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1001, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UserLevelProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is AwakenedSkillProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1002, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((AwakenedSkillProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is PatternProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1003, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((PatternProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is BuffProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1004, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((BuffProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitLevelProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1005, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitLevelProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitPowerupCostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1006, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitPowerupCostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitPowerupRateProtocol)
    {
      // UnitPowerupRateProtocol is tested after UnitPowerupCostProtocol. As with every pair in the
      // chain, position, not the names, decides which branch a type satisfying both tests would
      // take.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1007, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitPowerupRateProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is DungeonProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1008, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((DungeonProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ShopProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1009, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ShopProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ShopDetailProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1010, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ShopDetailProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is EquipmentPowerupCostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1011, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((EquipmentPowerupCostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is RewardRankArenaProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1012, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((RewardRankArenaProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is RewardInviteProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1013, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((RewardInviteProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is TicketUnitProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1014, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((TicketUnitProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is TicketEquipmentProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1015, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((TicketEquipmentProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is TicketJewelProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1016, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((TicketJewelProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ActiveSkillProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1017, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ActiveSkillProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitProtocol)
    {
      // An instance of a class that derives from UnitProtocol but has no branch of its own still
      // matches here. It is written with 1018 through the UnitProtocol overload, unless an earlier
      // test already caught it.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1018, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is JewelProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1019, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((JewelProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is EquipmentProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1020, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((EquipmentProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is JewelCostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1021, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((JewelCostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitFragmentProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1022, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitFragmentProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is GeneralProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1023, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      // Field numbers in this chain have to stay distinct. Giving this branch a number already
      // used above would make two subtypes indistinguishable in the output.
      Write((GeneralProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is SkillEffectProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1024, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((SkillEffectProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is AchievementProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1025, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((AchievementProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is TutorialProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1026, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((TutorialProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ExploreProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1027, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ExploreProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is RewardRankBossRaidProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1028, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((RewardRankBossRaidProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is BossRaidProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1029, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((BossRaidProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is SummonProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1030, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((SummonProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is BoostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1031, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((BoostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is SkillEffectSoundProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1032, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((SkillEffectSoundProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ArtifactProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1033, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ArtifactProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is TargetProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1034, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((TargetProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is EquipmentUndressCostProtocal)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1035, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((EquipmentUndressCostProtocal)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is SkillInvocationProtocal)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1036, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((SkillInvocationProtocal)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitEvolutionCostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1037, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitEvolutionCostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is UnitBreakOutCostCostProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1038, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((UnitBreakOutCostCostProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is BeginnerPackProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1039, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((BeginnerPackProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is VersionAssetProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1040, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      // A sub-item is opened and closed even if the overload writes no fields, which yields a
      // header followed by a zero length. For 1040 the key is 1040 * 8 + 2 = 8322, so an empty
      // payload comes out as 0x82 0x41 0x00.
      Write((VersionAssetProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ShopPackageProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1041, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ShopPackageProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is ShopPackageDetailProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1042, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((ShopPackageDetailProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is LegendEffectProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1043, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((LegendEffectProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is EnemyPositionProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1044, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((EnemyPositionProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is InAppInfoProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1045, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((InAppInfoProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is SupportBeginnerBonusProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1046, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((SupportBeginnerBonusProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is WaveDetailProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1047, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((WaveDetailProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is DungeonClearRewardProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1048, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((DungeonClearRewardProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is FixedUnitInfoProtocol)
    {
      // Numbering stops being consecutive here, with FixedUnitInfoProtocol at 1050. No branch in
      // this method writes 1049, 1051, 1053, 1055, 1056, 1060 or 1061, so those keys never come
      // out of it.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1050, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((FixedUnitInfoProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is FixedEquipmentInfoProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1052, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((FixedEquipmentInfoProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is FixedJewelInfoProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1054, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((FixedJewelInfoProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is PushMsgInfoProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1057, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((PushMsgInfoProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is InitAccountProtocol)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1058, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((InitAccountProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is FormulaProtocol)
    {
      // FormulaProtocol at 1059 and RewardDataProtocol at 1062 are the last two subtypes checked.
      // A MetaInfo subtype added later needs its own branch before the final else-if, or it
      // reaches ThrowUnexpectedSubtype.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1059, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((FormulaProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance is RewardDataProtocol)
    {
      // 1062 with wire type String gives key 1062 * 8 + 2 = 8498, the varint bytes 0xB2 0x42.
      // Every subtype header in this chain takes two bytes, since all keys from 8002 to 8498 lie
      // between 128 and 16383.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1062, global::ProtoBuf.WireType.String, dest);
      token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
      Write((RewardDataProtocol)instance, dest);
      global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
    else if (instance.GetType() != typeof(MetaInfo))
    {
      // This is reached only when no listed subtype matched. An exact MetaInfo fails the check
      // above and falls through to field 1 with no sub-item. Any other runtime type, such as a
      // MetaInfo subclass absent from the chain, makes ThrowUnexpectedSubtype throw, so field 1 is
      // never written for it.
      ThrowUnexpectedSubtype(typeof(MetaInfo), instance.GetType());
    }

    // The base value is read only after the subtype block. On the wire, the nested subtype message
    // therefore comes first and field 1 follows it.
    int num = instance.__n4bf5122f344554c53bde2ebb;
    // A zero value is skipped entirely, so an instance whose field holds 0 produces no bytes for
    // field 1. A plain MetaInfo holding 0 makes this method write nothing at all.
    if (num != 0)
    {
      // Field 1 as Variant gives key (1 << 3) | 0 = 8, the single byte 0x08.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
      // Under the protobuf int32 varint rule, 5 becomes 0x05 and 300 becomes 0xAC 0x02. A negative
      // value such as -1 is sign-extended and takes ten bytes.
      global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
    }
  }
}
