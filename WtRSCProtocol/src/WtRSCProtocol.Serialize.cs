/*
 * Implements the write side of a protobuf-net type model: the library passes in an integer key
 * that identifies the type of the object being written, and this override uses it to pick a
 * strongly typed Write overload. Each case casts the boxed value to one type and passes it to a
 * Write method along with the same ProtoWriter, so all output for a call goes to that one writer.
 * Keys 0 to 123 cover the GarsaTo message types, including the Protocol wrappers, the plain data
 * types, and the nested Artifact.LevelData. Keys 124 to 157 cover KeyValuePair types, which
 * protobuf-net writes as dictionary entries.
 */
using System.Collections.Generic;
using ProtoBuf.Meta;


public sealed partial class WtRSCProtocol : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// protobuf-net's TypeModel maps a type to an integer key and then calls this override with
    /// that key, the boxed object and the active writer. Nothing is returned. The only effect is
    /// what the chosen Write overload puts into dest. The key itself is never passed to Write and
    /// is not written out here. It only selects the branch, so the numbers matter in-process only
    /// and must agree with the mapping that produced them.
    /// </summary>
    protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest)
    {
        // A key with no matching case falls out of the switch and the method returns without
        // writing anything and without raising an error. A wrong or out-of-range key therefore
        // gives silently missing data rather than an exception.
        switch(key) {
        case 0:
            // The cast decides which Write overload the compiler binds to, so each case must cast
            // to exactly the type its key stands for. If value is of another type, the cast throws
            // InvalidCastException before dest is touched. For example, passing a ShopProtocol
            // under key 0 fails here rather than writing ShopProtocol data through the
            // DungeonProtocol path.
            Write((global::GarsaTo.DungeonProtocol)value, dest);
            // Returning straight after each Write keeps the method to exactly one Write call per
            // invocation. Nothing after the switch needs to run.
            return;
        case 1:
            Write((global::GarsaTo.ShopProtocol)value, dest);
            return;
        case 2:
            Write((global::GarsaTo.ShopDetailProtocol)value, dest);
            return;
        case 3:
            Write((global::GarsaTo.EquipmentPowerupCostProtocol)value, dest);
            return;
        case 4:
            Write((global::GarsaTo.RewardRankArenaProtocol)value, dest);
            return;
        case 5:
            Write((global::GarsaTo.RewardInviteProtocol)value, dest);
            return;
        case 6:
            Write((global::GarsaTo.TicketUnitProtocol)value, dest);
            return;
        case 7:
            Write((global::GarsaTo.TicketJewelProtocol)value, dest);
            return;
        case 8:
            Write((global::GarsaTo.ActiveSkillProtocol)value, dest);
            return;
        case 9:
            Write((global::GarsaTo.UnitProtocol)value, dest);
            return;
        case 10:
            Write((global::GarsaTo.JewelProtocol)value, dest);
            return;
        case 11:
            Write((global::GarsaTo.EquipmentProtocol)value, dest);
            return;
        case 12:
            Write((global::GarsaTo.JewelCostProtocol)value, dest);
            return;
        case 13:
            Write((global::GarsaTo.UnitFragmentProtocol)value, dest);
            return;
        case 14:
            // Keys 0 through 55 dispatch the wrapper types. Their order follows no naming pattern:
            // GeneralProtocol sits at 14 between UnitFragmentProtocol and SkillEffectProtocol. A
            // key cannot be inferred from a type name. Look it up in this table instead.
            Write((global::GarsaTo.GeneralProtocol)value, dest);
            return;
        case 15:
            Write((global::GarsaTo.SkillEffectProtocol)value, dest);
            return;
        case 16:
            Write((global::GarsaTo.AchievementProtocol)value, dest);
            return;
        case 17:
            Write((global::GarsaTo.TutorialProtocol)value, dest);
            return;
        case 18:
            Write((global::GarsaTo.ExploreProtocol)value, dest);
            return;
        case 19:
            Write((global::GarsaTo.RewardRankBossRaidProtocol)value, dest);
            return;
        case 20:
            Write((global::GarsaTo.BossRaidProtocol)value, dest);
            return;
        case 21:
            Write((global::GarsaTo.SummonProtocol)value, dest);
            return;
        case 22:
            Write((global::GarsaTo.BoostProtocol)value, dest);
            return;
        case 23:
            Write((global::GarsaTo.SkillEffectSoundProtocol)value, dest);
            return;
        case 24:
            Write((global::GarsaTo.ArtifactProtocol)value, dest);
            return;
        case 25:
            Write((global::GarsaTo.TargetProtocol)value, dest);
            return;
        case 26:
            Write((global::GarsaTo.EquipmentUndressCostProtocal)value, dest);
            return;
        case 27:
            Write((global::GarsaTo.SkillInvocationProtocal)value, dest);
            return;
        case 28:
            Write((global::GarsaTo.UnitEvolutionCostProtocol)value, dest);
            return;
        case 29:
            Write((global::GarsaTo.UnitBreakOutCostCostProtocol)value, dest);
            return;
        case 30:
            Write((global::GarsaTo.BeginnerPackProtocol)value, dest);
            return;
        case 31:
            Write((global::GarsaTo.VersionAssetProtocol)value, dest);
            return;
        case 32:
            Write((global::GarsaTo.ShopPackageProtocol)value, dest);
            return;
        case 33:
            Write((global::GarsaTo.ShopPackageDetailProtocol)value, dest);
            return;
        case 34:
            Write((global::GarsaTo.LegendEffectProtocol)value, dest);
            return;
        case 35:
            Write((global::GarsaTo.EnemyPositionProtocol)value, dest);
            return;
        case 36:
            Write((global::GarsaTo.InAppInfoProtocol)value, dest);
            return;
        case 37:
            Write((global::GarsaTo.SupportBeginnerBonusProtocol)value, dest);
            return;
        case 38:
            Write((global::GarsaTo.WaveDetailProtocol)value, dest);
            return;
        case 39:
            Write((global::GarsaTo.DungeonClearRewardProtocol)value, dest);
            return;
        case 40:
            Write((global::GarsaTo.FixedUnitInfoProtocol)value, dest);
            return;
        case 41:
            Write((global::GarsaTo.FixedEquipmentInfoProtocol)value, dest);
            return;
        case 42:
            Write((global::GarsaTo.FixedJewelInfoProtocol)value, dest);
            return;
        case 43:
            Write((global::GarsaTo.PushMsgInfoProtocol)value, dest);
            return;
        case 44:
            Write((global::GarsaTo.InitAccountProtocol)value, dest);
            return;
        case 45:
            Write((global::GarsaTo.FormulaProtocol)value, dest);
            return;
        case 46:
            Write((global::GarsaTo.RewardDataProtocol)value, dest);
            return;
        case 47:
            Write((global::GarsaTo.TicketEquipmentProtocol)value, dest);
            return;
        case 48:
            // Key 48 is cast to WtRSC, a type without the Protocol suffix, placed among the
            // Protocol wrapper keys. It is handled like every other case, by a single cast and
            // Write call.
            Write((global::GarsaTo.WtRSC)value, dest);
            return;
        case 49:
            Write((global::GarsaTo.UserLevelProtocol)value, dest);
            return;
        case 50:
            Write((global::GarsaTo.AwakenedSkillProtocol)value, dest);
            return;
        case 51:
            Write((global::GarsaTo.PatternProtocol)value, dest);
            return;
        case 52:
            Write((global::GarsaTo.BuffProtocol)value, dest);
            return;
        case 53:
            Write((global::GarsaTo.UnitLevelProtocol)value, dest);
            return;
        case 54:
            Write((global::GarsaTo.UnitPowerupCostProtocol)value, dest);
            return;
        case 55:
            Write((global::GarsaTo.UnitPowerupRateProtocol)value, dest);
            return;
        case 56:
            // From key 56 onward the cases switch to the non-wrapper GarsaTo types, starting with
            // MetaInfo. Each has its own key, separate from any Protocol type with a similar name.
            // For example, Dungeon is 67 while DungeonProtocol is 0.
            Write((global::GarsaTo.MetaInfo)value, dest);
            return;
        case 57:
            // Keys 57, 58 and 59 each cast to a separate type. Because overload resolution follows
            // the static type of the cast, they reach three different Write overloads even though
            // the switch treats them alike.
            Write((global::GarsaTo.SecProtoInt)value, dest);
            return;
        case 58:
            Write((global::GarsaTo.SecProtoFloat)value, dest);
            return;
        case 59:
            Write((global::GarsaTo.SecProtoDouble)value, dest);
            return;
        case 60:
            Write((global::GarsaTo.UserLevel)value, dest);
            return;
        case 61:
            Write((global::GarsaTo.AwakenedSkill)value, dest);
            return;
        case 62:
            Write((global::GarsaTo.Pattern)value, dest);
            return;
        case 63:
            Write((global::GarsaTo.Buff)value, dest);
            return;
        case 64:
            Write((global::GarsaTo.UnitCostPowerup)value, dest);
            return;
        case 65:
            Write((global::GarsaTo.UnitPowerupRate)value, dest);
            return;
        case 66:
            Write((global::GarsaTo.Achievement)value, dest);
            return;
        case 67:
            Write((global::GarsaTo.Dungeon)value, dest);
            return;
        case 68:
            Write((global::GarsaTo.Stage)value, dest);
            return;
        case 69:
            Write((global::GarsaTo.DungeonItem)value, dest);
            return;
        case 70:
            Write((global::GarsaTo.Package)value, dest);
            return;
        case 71:
            Write((global::GarsaTo.PackageItem)value, dest);
            return;
        case 72:
            Write((global::GarsaTo.Shop)value, dest);
            return;
        case 73:
            Write((global::GarsaTo.ShopItem)value, dest);
            return;
        case 74:
            Write((global::GarsaTo.EquipmentPowerupCost)value, dest);
            return;
        case 75:
            Write((global::GarsaTo.RewardRankArena)value, dest);
            return;
        case 76:
            Write((global::GarsaTo.RewardInvite)value, dest);
            return;
        case 77:
            Write((global::GarsaTo.TicketUnit)value, dest);
            return;
        case 78:
            Write((global::GarsaTo.TicketEquipment)value, dest);
            return;
        case 79:
            Write((global::GarsaTo.TicketJewel)value, dest);
            return;
        case 80:
            Write((global::GarsaTo.ActiveSkill)value, dest);
            return;
        case 81:
            Write((global::GarsaTo.Unit)value, dest);
            return;
        case 82:
            Write((global::GarsaTo.Jewel)value, dest);
            return;
        case 83:
            Write((global::GarsaTo.Equipment)value, dest);
            return;
        case 84:
            Write((global::GarsaTo.JewelCost)value, dest);
            return;
        case 85:
            Write((global::GarsaTo.SkillEffect)value, dest);
            return;
        case 86:
            Write((global::GarsaTo.UnitFragment)value, dest);
            return;
        case 87:
            Write((global::GarsaTo.UnitLevel)value, dest);
            return;
        case 88:
            // Key 88 casts to TWGoodsType and, further down, key 119 casts to TWPushType. Like
            // every other branch, the cast must match the runtime type of value exactly, or
            // InvalidCastException is thrown.
            Write((global::GarsaTo.TWGoodsType)value, dest);
            return;
        case 89:
            Write((global::GarsaTo.Tutorial)value, dest);
            return;
        case 90:
            Write((global::GarsaTo.ActiveSkillPatternInfo)value, dest);
            return;
        case 91:
            Write((global::GarsaTo.AwakeningJewelCondition)value, dest);
            return;
        case 92:
            Write((global::GarsaTo.ExploreRewardItem)value, dest);
            return;
        case 93:
            Write((global::GarsaTo.Explore)value, dest);
            return;
        case 94:
            Write((global::GarsaTo.RewardRankBossRaid)value, dest);
            return;
        case 95:
            Write((global::GarsaTo.BossRaid)value, dest);
            return;
        case 96:
            Write((global::GarsaTo.SummonItem)value, dest);
            return;
        case 97:
            Write((global::GarsaTo.BoostItem)value, dest);
            return;
        case 98:
            Write((global::GarsaTo.SkillEffectSound)value, dest);
            return;
        case 99:
            Write((global::GarsaTo.Artifact)value, dest);
            return;
        case 100:
            // The nested type Artifact.LevelData has its own key, 100, separate from Artifact at
            // 99. Writing an Artifact does not route its level data through this key unless the
            // Artifact overload itself does so.
            Write((global::GarsaTo.Artifact.LevelData)value, dest);
            return;
        case 101:
            Write((global::GarsaTo.Target)value, dest);
            return;
        case 102:
            Write((global::GarsaTo.EquipmentUndressCost)value, dest);
            return;
        case 103:
            Write((global::GarsaTo.SkillInvocation)value, dest);
            return;
        case 104:
            Write((global::GarsaTo.UnitEvolutionCost)value, dest);
            return;
        case 105:
            Write((global::GarsaTo.BeginnerPack)value, dest);
            return;
        case 106:
            Write((global::GarsaTo.VersionAsset)value, dest);
            return;
        case 107:
            Write((global::GarsaTo.LegendEffect)value, dest);
            return;
        case 108:
            Write((global::GarsaTo.EnemyPositionList)value, dest);
            return;
        case 109:
            Write((global::GarsaTo.EnemyPosition)value, dest);
            return;
        case 110:
            Write((global::GarsaTo.InAppInfo)value, dest);
            return;
        case 111:
            Write((global::GarsaTo.SupportBeginnerBonus)value, dest);
            return;
        case 112:
            Write((global::GarsaTo.WaveDetail)value, dest);
            return;
        case 113:
            Write((global::GarsaTo.WaveUnit)value, dest);
            return;
        case 114:
            Write((global::GarsaTo.DungeonClearReward)value, dest);
            return;
        case 115:
            Write((global::GarsaTo.DungeonClearRewardItem)value, dest);
            return;
        case 116:
            Write((global::GarsaTo.FixedUnitInfo)value, dest);
            return;
        case 117:
            Write((global::GarsaTo.FixedEquipmentInfo)value, dest);
            return;
        case 118:
            Write((global::GarsaTo.FixedJewelInfo)value, dest);
            return;
        case 119:
            Write((global::GarsaTo.TWPushType)value, dest);
            return;
        case 120:
            Write((global::GarsaTo.PushMsg)value, dest);
            return;
        case 121:
            Write((global::GarsaTo.PushMsgInfo)value, dest);
            return;
        case 122:
            Write((global::GarsaTo.RewardDataInfo)value, dest);
            return;
        case 123:
            // Key 123 is the last plain GarsaTo type. Every key after it is a KeyValuePair, so a
            // new message type added here would take a number that shifts or extends the pair
            // range, and the type-to-key mapping must change with it.
            Write((global::GarsaTo.RewardDataGroup)value, dest);
            return;
        case 124:
            // KeyValuePair is a struct, so these casts are unboxing conversions. They succeed only
            // when the boxed value has exactly these generic arguments, or InvalidCastException is
            // thrown. A null value throws NullReferenceException. Pair cases never hand null to
            // Write, unlike casts to reference types.
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Dungeon>)value, dest);
            return;
        case 125:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketUnit>)value, dest);
            return;
        case 126:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketJewel>)value, dest);
            return;
        case 127:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.ActiveSkill>)value, dest);
            return;
        case 128:
            // The int-keyed pairs from 124 onward follow the same unboxing rule. A
            // KeyValuePair<int, Unit> must arrive under key 128. Under key 129 the unbox to
            // KeyValuePair<int, Jewel> throws.
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Unit>)value, dest);
            return;
        case 129:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Jewel>)value, dest);
            return;
        case 130:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Equipment>)value, dest);
            return;
        case 131:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.UnitFragment>)value, dest);
            return;
        case 132:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillEffect>)value, dest);
            return;
        case 133:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Achievement>)value, dest);
            return;
        case 134:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Tutorial>)value, dest);
            return;
        case 135:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Explore>)value, dest);
            return;
        case 136:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SummonItem>)value, dest);
            return;
        case 137:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BoostItem>)value, dest);
            return;
        case 138:
            // This pair's key type is the enum Artifact.ArtifactType, not int. A KeyValuePair<int,
            // Artifact> does not unbox to it and throws InvalidCastException, even though the
            // enum's underlying values may be integers.
            Write((System.Collections.Generic.KeyValuePair<global::GarsaTo.Artifact.ArtifactType, global::GarsaTo.Artifact>)value, dest);
            return;
        case 139:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Target>)value, dest);
            return;
        case 140:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.SkillInvocation>)value, dest);
            return;
        case 141:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.BeginnerPack>)value, dest);
            return;
        case 142:
            // Key 142 is the first pair with a string key and is kept apart from the int-keyed
            // pairs. Unboxing compares the whole closed generic type, so the key type must match
            // as well as the value type.
            Write((System.Collections.Generic.KeyValuePair<string, global::GarsaTo.VersionAsset>)value, dest);
            return;
        case 143:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.LegendEffect>)value, dest);
            return;
        case 144:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.EnemyPositionList>)value, dest);
            return;
        case 145:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.WaveDetail>)value, dest);
            return;
        case 146:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.DungeonClearReward>)value, dest);
            return;
        case 147:
            // Keys 147, 148 and 149 use long as the pair key. A pair built with int keys for these
            // value types is a different type and fails to unbox, so the key type chosen when
            // filling a dictionary must match these casts.
            Write((System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedUnitInfo>)value, dest);
            return;
        case 148:
            Write((System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedEquipmentInfo>)value, dest);
            return;
        case 149:
            Write((System.Collections.Generic.KeyValuePair<long, global::GarsaTo.FixedJewelInfo>)value, dest);
            return;
        case 150:
            // Key 150 pairs an int with PushMsgInfo. A pair of string and PushMsg is a separate
            // type, handled at key 157, so the two must not be swapped.
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.PushMsgInfo>)value, dest);
            return;
        case 151:
            // Key 151 is the only pair here whose key and value are both string rather than a
            // GarsaTo type. It reaches a Write overload for KeyValuePair<string, string> through
            // the same unboxing rule.
            Write((System.Collections.Generic.KeyValuePair<string, string>)value, dest);
            return;
        case 152:
            // Key 152 is out of step with the neighbouring TicketUnit (125) and TicketJewel (126)
            // pairs. Keys sit in table order, not grouped by related type, so each new entry goes
            // in at the end with the next free number.
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.TicketEquipment>)value, dest);
            return;
        case 153:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.AwakenedSkill>)value, dest);
            return;
        case 154:
            // Keys 153 to 156 add pairs for AwakenedSkill, Pattern, Buff and Artifact.LevelData,
            // all int-keyed. Each needs its own case because the unboxing target differs by value
            // type.
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Pattern>)value, dest);
            return;
        case 155:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Buff>)value, dest);
            return;
        case 156:
            Write((System.Collections.Generic.KeyValuePair<int, global::GarsaTo.Artifact.LevelData>)value, dest);
            return;
        case 157:
            // Key 157 is the highest key handled. Any key above it, or below 0, reaches the end of
            // the switch and writes nothing.
            Write((System.Collections.Generic.KeyValuePair<string, global::GarsaTo.PushMsg>)value, dest);
            return;
        }
    }

}
