namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Dungeon
    {
        [ProtoMember(1)]
        public int dungeonId;

        [ProtoMember(2)]
        public DUNGEON_CATEGORY category;

        [ProtoMember(3)]
        public int actIdx;

        [ProtoMember(4)]
        public bool opened;

        [ProtoMember(5)]
        public bool Rewarded;

        [ProtoMember(6)]
        public List<Stage> stages;

        public enum DUNGEON_CATEGORY
        {
            NORMAL,
            SECRET,
            TOWER,
            DUNGEON_TYPE_BATTLE,
            PVP,
            EQUIP,
            ROADOF_KINGS,
            DESTROYED_KINGDOM,
            DUNGEON_CATEGORY_NORMAL,
            DUNGEON_CATEGORY_JEWEL,
            SecretDungeon,
            ARENA,
            NormalDungeon,
            EQUIP_JEWEL,
            AREA,
            BOSS_NEST,
            WORLD_BOSS,
            DC_RAID,
            DUNGEON_CATEGORY_STORY,
            TowerDungeon,
            ArenaDungeon,
            WorldBossDungeon,
            EquipmentDungeon,
            JewelDungeon,
            WEEKEND,
            GUILD_DUNGEON,
            BATTLE_ARENA,
            TOWER_OF_WINDS,
            DC_STORY,
            DC_GUILDBOSS,
            DC_ELITE,
            DC_FIXED_NEW,
            DC_NORMAL_RAID_NEW,
            DUNGEON_CATEGORY_HONOR,
            DUNGEON_CATEGORY_UNKNOWN,
            ENEMY_CAMP_BASE_DUG,
            JEWEL,
            SPECIAL_WORLD_BOSS,
            BTS,
            FARMING_EQUIP,
            FARMING_JEWEL,
            SCENARIO1,
            DC_DUNGEON,
            DC_TEST,
            DC_TREASURE,
            DC_PVP,
            WORLDBOSS,
            USUAL,
            EQUIP_DUNGEON,
            JEWEL_DUNGEON,
            EVENT,
            ACT,
        }

        public bool NormalDungeonIsOpen()
        {
            return this.opened;
        }

        /// <summary>
        /// Every stage of the dungeon is cleared; a dungeon without stages is not.
        /// </summary>
        public bool IsCleared
        {
            get
            {
                if (this.stages == null || this.stages.Count == 0)
                {
                    return false;
                }
                foreach (Stage stage in this.stages)
                {
                    if (!stage.ClearStage)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
