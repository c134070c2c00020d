/*
 * Part of a protobuf-net TypeModel that routes each numeric type key to the reader for one type.
 * The runtime supplies the key, an existing object or null, and the ProtoReader. Deserialize only
 * converts the object to the key's type and returns what the reader produces; it does no reading
 * of its own. Keys 0 to 55 name table types such as TicketUnitProtocol and WtRSC, 56 is their base
 * MetaInfo, 57 to 123 name the records those tables hold, and 124 to 157 name the key/value pairs
 * of their dictionaries. A key's meaning comes only from its case here, so renumbering a case
 * sends data to the wrong reader.
 */
using System.Collections.Generic;
using ProtoBuf.Meta;


public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one object whose type is picked by key, the counterpart of Serialize: each key from 0
    /// to 157 maps to the reader for the same type that Serialize writes under it. value is the
    /// instance to read into, or null; the result is the instance read. A key outside 0 to 157
    /// matches no case and reads nothing.
    /// </summary>
    protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source)
    {
        // Each case returns directly, and C# allows no fall-through, so each key reaches exactly
        // one reader. The final return null is reached only by keys outside 0 to 157, including
        // negative ones.
        switch(key) {
        // Where the key's type is a class, as it is for every table and record type shown, a null
        // value stays null through the cast. An object of any other type throws
        // InvalidCastException before the reader is called; for example, key 0 with a ShopProtocol
        // fails here.
        case 0:
            return ReadDungeonProtocol((global::GarsaTo.DungeonProtocol)value, source);
        case 1:
            return ReadShopProtocol((global::GarsaTo.ShopProtocol)value, source);
        case 2:
            return ReadShopDetailProtocol((global::GarsaTo.ShopDetailProtocol)value, source);
        case 3:
            return ReadEquipmentPowerupCostProtocol((global::GarsaTo.EquipmentPowerupCostProtocol)value, source);
        case 4:
            return ReadRewardRankArenaProtocol((global::GarsaTo.RewardRankArenaProtocol)value, source);
        case 5:
            return ReadRewardInviteProtocol((global::GarsaTo.RewardInviteProtocol)value, source);
        // TicketUnitProtocol keeps its rows in Shops, an int-keyed map of TicketUnit. The pair
        // type of that map has its own reader at key 125, and the row type is at key 77.
        case 6:
            return ReadTicketUnitProtocol((global::GarsaTo.TicketUnitProtocol)value, source);
        // TicketJewelProtocol has the same shape through its own Shops map: pairs are read at key
        // 126 and TicketJewel rows at key 79.
        case 7:
            return ReadTicketJewelProtocol((global::GarsaTo.TicketJewelProtocol)value, source);
        case 8:
            return ReadActiveSkillProtocol((global::GarsaTo.ActiveSkillProtocol)value, source);
        // UnitProtocol's only field maps int keys to Unit. Its pair reader is at key 128 and the
        // Unit reader is at key 81.
        case 9:
            return ReadUnitProtocol((global::GarsaTo.UnitProtocol)value, source);
        case 10:
            return ReadJewelProtocol((global::GarsaTo.JewelProtocol)value, source);
        case 11:
            return ReadEquipmentProtocol((global::GarsaTo.EquipmentProtocol)value, source);
        case 12:
            return ReadJewelCostProtocol((global::GarsaTo.JewelCostProtocol)value, source);
        // UnitFragmentProtocol maps int keys to UnitFragment records. Pairs are at key 131 and
        // records are at key 86.
        case 13:
            return ReadUnitFragmentProtocol((global::GarsaTo.UnitFragmentProtocol)value, source);
        case 14:
            return ReadGeneralProtocol((global::GarsaTo.GeneralProtocol)value, source);
        case 15:
            return ReadSkillEffectProtocol((global::GarsaTo.SkillEffectProtocol)value, source);
        case 16:
            return ReadAchievementProtocol((global::GarsaTo.AchievementProtocol)value, source);
        // TutorialProtocol maps int keys to Tutorial. Pairs are at key 134 and Tutorial records
        // are at key 89.
        case 17:
            return ReadTutorialProtocol((global::GarsaTo.TutorialProtocol)value, source);
        case 18:
            return ReadExploreProtocol((global::GarsaTo.ExploreProtocol)value, source);
        case 19:
            return ReadRewardRankBossRaidProtocol((global::GarsaTo.RewardRankBossRaidProtocol)value, source);
        case 20:
            return ReadBossRaidProtocol((global::GarsaTo.BossRaidProtocol)value, source);
        case 21:
            return ReadSummonProtocol((global::GarsaTo.SummonProtocol)value, source);
        case 22:
            return ReadBoostProtocol((global::GarsaTo.BoostProtocol)value, source);
        case 23:
            return ReadSkillEffectSoundProtocol((global::GarsaTo.SkillEffectSoundProtocol)value, source);
        case 24:
            return ReadArtifactProtocol((global::GarsaTo.ArtifactProtocol)value, source);
        // TargetProtocol's _targetDict maps int keys to Target. Pairs are at key 139 and Target
        // records are at key 101.
        case 25:
            return ReadTargetProtocol((global::GarsaTo.TargetProtocol)value, source);
        case 26:
            return ReadEquipmentUndressCostProtocal((global::GarsaTo.EquipmentUndressCostProtocal)value, source);
        case 27:
            return ReadSkillInvocationProtocal((global::GarsaTo.SkillInvocationProtocal)value, source);
        // UnitEvolutionCostProtocol holds a list rather than a map, so it has no pair key. Its
        // UnitEvolutionCost elements are at key 104.
        case 28:
            return ReadUnitEvolutionCostProtocol((global::GarsaTo.UnitEvolutionCostProtocol)value, source);
        // This table's only field is a List<int>, and no case in this switch names an int reader.
        // Key 29 is therefore the only key its data touches.
        case 29:
            return ReadUnitBreakOutCostCostProtocol((global::GarsaTo.UnitBreakOutCostCostProtocol)value, source);
        case 30:
            return ReadBeginnerPackProtocol((global::GarsaTo.BeginnerPackProtocol)value, source);
        // VersionAssetProtocol holds two maps from string keys to VersionAsset. Both share the
        // pair reader at key 142 and the record reader at key 106.
        case 31:
            return ReadVersionAssetProtocol((global::GarsaTo.VersionAssetProtocol)value, source);
        case 32:
            return ReadShopPackageProtocol((global::GarsaTo.ShopPackageProtocol)value, source);
        case 33:
            return ReadShopPackageDetailProtocol((global::GarsaTo.ShopPackageDetailProtocol)value, source);
        case 34:
            return ReadLegendEffectProtocol((global::GarsaTo.LegendEffectProtocol)value, source);
        case 35:
            return ReadEnemyPositionProtocol((global::GarsaTo.EnemyPositionProtocol)value, source);
        case 36:
            return ReadInAppInfoProtocol((global::GarsaTo.InAppInfoProtocol)value, source);
        case 37:
            return ReadSupportBeginnerBonusProtocol((global::GarsaTo.SupportBeginnerBonusProtocol)value, source);
        // WaveDetailProtocol maps int keys to WaveDetail. Pairs are at key 145 and WaveDetail
        // records are at key 112.
        case 38:
            return ReadWaveDetailProtocol((global::GarsaTo.WaveDetailProtocol)value, source);
        case 39:
            return ReadDungeonClearRewardProtocol((global::GarsaTo.DungeonClearRewardProtocol)value, source);
        case 40:
            return ReadFixedUnitInfoProtocol((global::GarsaTo.FixedUnitInfoProtocol)value, source);
        case 41:
            return ReadFixedEquipmentInfoProtocol((global::GarsaTo.FixedEquipmentInfoProtocol)value, source);
        case 42:
            return ReadFixedJewelInfoProtocol((global::GarsaTo.FixedJewelInfoProtocol)value, source);
        case 43:
            return ReadPushMsgInfoProtocol((global::GarsaTo.PushMsgInfoProtocol)value, source);
        case 44:
            return ReadInitAccountProtocol((global::GarsaTo.InitAccountProtocol)value, source);
        case 45:
            return ReadFormulaProtocol((global::GarsaTo.FormulaProtocol)value, source);
        case 46:
            return ReadRewardDataProtocol((global::GarsaTo.RewardDataProtocol)value, source);
        // TicketEquipmentProtocol maps int keys to TicketEquipment. Its pair reader is at key 152,
        // separate from the other ticket pairs at 125 and 126, and its records are at key 78. Only
        // the number matters, not the position in the switch.
        case 47:
            return ReadTicketEquipmentProtocol((global::GarsaTo.TicketEquipmentProtocol)value, source);
        // WtRSC's Protocols is declared as a List<MetaInfo>, so the element type it names is
        // MetaInfo, whose reader is at key 56, rather than any one table type.
        case 48:
            return ReadWtRSC((global::GarsaTo.WtRSC)value, source);
        // UserLevelProtocol holds a list of UserLevel. The element reader is at key 60, and lists
        // need no pair key.
        case 49:
            return ReadUserLevelProtocol((global::GarsaTo.UserLevelProtocol)value, source);
        case 50:
            return ReadAwakenedSkillProtocol((global::GarsaTo.AwakenedSkillProtocol)value, source);
        case 51:
            return ReadPatternProtocol((global::GarsaTo.PatternProtocol)value, source);
        case 52:
            return ReadBuffProtocol((global::GarsaTo.BuffProtocol)value, source);
        // UnitLevelProtocol holds a list of UnitLevel records, each of which wraps a List<int>.
        // The elements are read at key 87.
        case 53:
            return ReadUnitLevelProtocol((global::GarsaTo.UnitLevelProtocol)value, source);
        // UnitPowerupCostProtocol lists UnitCostPowerup, which is read at key 64 and declares no
        // members of its own.
        case 54:
            return ReadUnitPowerupCostProtocol((global::GarsaTo.UnitPowerupCostProtocol)value, source);
        // UnitPowerupRateProtocol lists UnitPowerupRate, which is read at key 65 and also declares
        // no members.
        case 55:
            return ReadUnitPowerupRateProtocol((global::GarsaTo.UnitPowerupRateProtocol)value, source);
        // MetaInfo is the base of every table type shown, so this cast also accepts any of those
        // subclasses and passes them to ReadMetaInfo unchanged.
        case 56:
            return ReadMetaInfo((global::GarsaTo.MetaInfo)value, source);
        // From here up to key 123 the keys name record types, and the same cast rules as at key 0
        // apply to each.
        case 57:
            return ReadSecProtoInt((global::GarsaTo.SecProtoInt)value, source);
        case 58:
            return ReadSecProtoFloat((global::GarsaTo.SecProtoFloat)value, source);
        case 59:
            return ReadSecProtoDouble((global::GarsaTo.SecProtoDouble)value, source);
        case 60:
            return ReadUserLevel((global::GarsaTo.UserLevel)value, source);
        case 61:
            return ReadAwakenedSkill((global::GarsaTo.AwakenedSkill)value, source);
        case 62:
            return ReadPattern((global::GarsaTo.Pattern)value, source);
        case 63:
            return ReadBuff((global::GarsaTo.Buff)value, source);
        case 64:
            return ReadUnitCostPowerup((global::GarsaTo.UnitCostPowerup)value, source);
        case 65:
            return ReadUnitPowerupRate((global::GarsaTo.UnitPowerupRate)value, source);
        case 66:
            return ReadAchievement((global::GarsaTo.Achievement)value, source);
        case 67:
            return ReadDungeon((global::GarsaTo.Dungeon)value, source);
        case 68:
            return ReadStage((global::GarsaTo.Stage)value, source);
        case 69:
            return ReadDungeonItem((global::GarsaTo.DungeonItem)value, source);
        case 70:
            return ReadPackage((global::GarsaTo.Package)value, source);
        case 71:
            return ReadPackageItem((global::GarsaTo.PackageItem)value, source);
        case 72:
            return ReadShop((global::GarsaTo.Shop)value, source);
        case 73:
            return ReadShopItem((global::GarsaTo.ShopItem)value, source);
        case 74:
            return ReadEquipmentPowerupCost((global::GarsaTo.EquipmentPowerupCost)value, source);
        case 75:
            return ReadRewardRankArena((global::GarsaTo.RewardRankArena)value, source);
        case 76:
            return ReadRewardInvite((global::GarsaTo.RewardInvite)value, source);
        // TicketUnit carries unit_id and count. This is the row reader for the values in
        // TicketUnitProtocol.Shops.
        case 77:
            return ReadTicketUnit((global::GarsaTo.TicketUnit)value, source);
        case 78:
            return ReadTicketEquipment((global::GarsaTo.TicketEquipment)value, source);
        case 79:
            return ReadTicketJewel((global::GarsaTo.TicketJewel)value, source);
        case 80:
            return ReadActiveSkill((global::GarsaTo.ActiveSkill)value, source);
        case 81:
            return ReadUnit((global::GarsaTo.Unit)value, source);
        case 82:
            return ReadJewel((global::GarsaTo.Jewel)value, source);
        case 83:
            return ReadEquipment((global::GarsaTo.Equipment)value, source);
        case 84:
            return ReadJewelCost((global::GarsaTo.JewelCost)value, source);
        case 85:
            return ReadSkillEffect((global::GarsaTo.SkillEffect)value, source);
        case 86:
            return ReadUnitFragment((global::GarsaTo.UnitFragment)value, source);
        case 87:
            return ReadUnitLevel((global::GarsaTo.UnitLevel)value, source);
        case 88:
            return ReadTWGoodsType((global::GarsaTo.TWGoodsType)value, source);
        case 89:
            return ReadTutorial((global::GarsaTo.Tutorial)value, source);
        case 90:
            return ReadActiveSkillPatternInfo((global::GarsaTo.ActiveSkillPatternInfo)value, source);
        case 91:
            return ReadAwakeningJewelCondition((global::GarsaTo.AwakeningJewelCondition)value, source);
        case 92:
            return ReadExploreRewardItem((global::GarsaTo.ExploreRewardItem)value, source);
        case 93:
            return ReadExplore((global::GarsaTo.Explore)value, source);
        case 94:
            return ReadRewardRankBossRaid((global::GarsaTo.RewardRankBossRaid)value, source);
        case 95:
            return ReadBossRaid((global::GarsaTo.BossRaid)value, source);
        case 96:
            return ReadSummonItem((global::GarsaTo.SummonItem)value, source);
        case 97:
            return ReadBoostItem((global::GarsaTo.BoostItem)value, source);
        case 98:
            return ReadSkillEffectSound((global::GarsaTo.SkillEffectSound)value, source);
        case 99:
            return ReadArtifact((global::GarsaTo.Artifact)value, source);
        // Artifact.LevelData is nested inside Artifact but has its own key, separate from Artifact
        // at 99. Int-keyed pairs of it are read at key 156.
        case 100:
            return ReadArtifactLevelData((global::GarsaTo.Artifact.LevelData)value, source);
        case 101:
            return ReadTarget((global::GarsaTo.Target)value, source);
        case 102:
            return ReadEquipmentUndressCost((global::GarsaTo.EquipmentUndressCost)value, source);
        case 103:
            return ReadSkillInvocation((global::GarsaTo.SkillInvocation)value, source);
        case 104:
            return ReadUnitEvolutionCost((global::GarsaTo.UnitEvolutionCost)value, source);
        case 105:
            return ReadBeginnerPack((global::GarsaTo.BeginnerPack)value, source);
        case 106:
            return ReadVersionAsset((global::GarsaTo.VersionAsset)value, source);
        case 107:
            return ReadLegendEffect((global::GarsaTo.LegendEffect)value, source);
        case 108:
            return ReadEnemyPositionList((global::GarsaTo.EnemyPositionList)value, source);
        case 109:
            return ReadEnemyPosition((global::GarsaTo.EnemyPosition)value, source);
        case 110:
            return ReadInAppInfo((global::GarsaTo.InAppInfo)value, source);
        case 111:
            return ReadSupportBeginnerBonus((global::GarsaTo.SupportBeginnerBonus)value, source);
        case 112:
            return ReadWaveDetail((global::GarsaTo.WaveDetail)value, source);
        // WaveUnit has only a record key, and none of the pair keys from 124 onward carries a
        // WaveUnit value.
        case 113:
            return ReadWaveUnit((global::GarsaTo.WaveUnit)value, source);
        case 114:
            return ReadDungeonClearReward((global::GarsaTo.DungeonClearReward)value, source);
        case 115:
            return ReadDungeonClearRewardItem((global::GarsaTo.DungeonClearRewardItem)value, source);
        case 116:
            return ReadFixedUnitInfo((global::GarsaTo.FixedUnitInfo)value, source);
        case 117:
            return ReadFixedEquipmentInfo((global::GarsaTo.FixedEquipmentInfo)value, source);
        case 118:
            return ReadFixedJewelInfo((global::GarsaTo.FixedJewelInfo)value, source);
        case 119:
            return ReadTWPushType((global::GarsaTo.TWPushType)value, source);
        case 120:
            return ReadPushMsg((global::GarsaTo.PushMsg)value, source);
        case 121:
            return ReadPushMsgInfo((global::GarsaTo.PushMsgInfo)value, source);
        case 122:
            return ReadRewardDataInfo((global::GarsaTo.RewardDataInfo)value, source);
        case 123:
            return ReadRewardDataGroup((global::GarsaTo.RewardDataGroup)value, source);
        // Keys 124 to 157 name KeyValuePair types, which are structs, so value is unboxed instead
        // of cast. Unboxing null to a struct throws NullReferenceException, so for null the
        // conditional passes default(KeyValuePair) instead, with key 0 and a null Dungeon. A
        // non-null value must be a boxed pair with exactly these type arguments, or the unbox
        // throws InvalidCastException. Unboxing copies the pair, so the reader works on a copy and
        // never changes the caller's boxed pair.
        case 124:
            return ReadDungeonEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Dungeon>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Dungeon>)value, source);
        // This pair is the entry type of TicketUnitProtocol.Shops. A null value gives the reader
        // key 0 and a null TicketUnit.
        case 125:
            return ReadTicketUnitEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketUnit>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketUnit>)value, source);
        case 126:
            return ReadTicketJewelEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketJewel>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketJewel>)value, source);
        case 127:
            return ReadActiveSkillEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.ActiveSkill>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.ActiveSkill>)value, source);
        // The entry type of UnitProtocol's map. A null value becomes key 0 with a null Unit.
        case 128:
            return ReadUnitEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Unit>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Unit>)value, source);
        case 129:
            return ReadJewelEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Jewel>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Jewel>)value, source);
        case 130:
            return ReadEquipmentEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Equipment>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Equipment>)value, source);
        // The entry type of UnitFragmentProtocol's map, with TicketUnit-like id and count records
        // as values.
        case 131:
            return ReadUnitFragmentEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.UnitFragment>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.UnitFragment>)value, source);
        case 132:
            return ReadSkillEffectEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillEffect>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillEffect>)value, source);
        case 133:
            return ReadAchievementEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Achievement>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Achievement>)value, source);
        // The entry type of TutorialProtocol's map. A null value becomes key 0 with a null
        // Tutorial.
        case 134:
            return ReadTutorialEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Tutorial>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Tutorial>)value, source);
        case 135:
            return ReadExploreEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Explore>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Explore>)value, source);
        case 136:
            return ReadSummonItemEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SummonItem>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SummonItem>)value, source);
        case 137:
            return ReadBoostItemEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BoostItem>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BoostItem>)value, source);
        // The key type here is Artifact.ArtifactType rather than int. A null value therefore
        // yields a pair whose key is that type's default, and a pair boxed with int keys fails the
        // unbox.
        case 138:
            return ReadArtifactEntry(value == null ? default(System.Collections.Generic.KeyValuePair<global::GarsaTo.Artifact.ArtifactType, global::GarsaTo.Artifact>) : (System.Collections.Generic.KeyValuePair<global::GarsaTo.Artifact.ArtifactType, global::GarsaTo.Artifact>)value, source);
        // The entry type of TargetProtocol._targetDict.
        case 139:
            return ReadTargetEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Target>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Target>)value, source);
        case 140:
            return ReadSkillInvocationEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillInvocation>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillInvocation>)value, source);
        case 141:
            return ReadBeginnerPackEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BeginnerPack>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BeginnerPack>)value, source);
        // String-keyed pairs, the entry type of both VersionAssetProtocol maps. For a null value
        // the default pair has a null key as well as a null VersionAsset.
        case 142:
            return ReadVersionAssetEntry(value == null ? default(System.Collections.Generic.KeyValuePair<string, global::GarsaTo.VersionAsset>) : (System.Collections.Generic.KeyValuePair<string, global::GarsaTo.VersionAsset>)value, source);
        case 143:
            return ReadLegendEffectEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect>)value, source);
        case 144:
            return ReadEnemyPositionListEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList>)value, source);
        // The entry type of WaveDetailProtocol's map. A null value becomes key 0 with a null
        // WaveDetail.
        case 145:
            return ReadWaveDetailEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail>)value, source);
        case 146:
            return ReadDungeonClearRewardEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward>)value, source);
        // Keys 147 to 149 use long keys. A pair boxed as KeyValuePair<int, FixedUnitInfo> would
        // fail the unbox here with InvalidCastException even though its key would fit, and the
        // default pair has key 0L.
        case 147:
            return ReadFixedUnitInfoEntry(value == null ? default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo>) : (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo>)value, source);
        case 148:
            return ReadFixedEquipmentInfoEntry(value == null ? default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo>) : (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo>)value, source);
        case 149:
            return ReadFixedJewelInfoEntry(value == null ? default(System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo>) : (System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo>)value, source);
        case 150:
            return ReadPushMsgInfoEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo>)value, source);
        // Both halves are strings, so the default pair given for null has a null key and a null
        // value.
        case 151:
            return ReadStringEntry(value == null ? default(System.Collections.Generic.KeyValuePair<string, string>) : (System.Collections.Generic.KeyValuePair<string, string>)value, source);
        // The entry type of TicketEquipmentProtocol's map. A null value becomes key 0 with a null
        // TicketEquipment.
        case 152:
            return ReadTicketEquipmentEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment>)value, source);
        case 153:
            return ReadAwakenedSkillEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill>)value, source);
        case 154:
            return ReadPatternEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern>)value, source);
        case 155:
            return ReadBuffEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff>)value, source);
        // The int-keyed pair of Artifact.LevelData, whose record reader is at key 100.
        case 156:
            return ReadArtifactLevelDataEntry(value == null ? default(System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData>) : (System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData>)value, source);
        // Keyed by string, so a null value gives a pair whose key and PushMsg are both null.
        case 157:
            return ReadPushMsgEntry(value == null ? default(System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg>) : (System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg>)value, source);
        }
        // Only keys that match no case reach this line. source is passed to no reader, so nothing
        // is consumed from it.
        return null;
    }

}
