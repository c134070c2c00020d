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

        /// <summary>
        /// One value a kind of dungeon: the world map reads Game.dungeonSet.categoryList by these values
        /// (0 normal of every difficulty, 1 tower, 2 arena, 3 secret, 4 world boss, 5 equipment, 6 jewel,
        /// 8 and 9 the two map places). The files name some kinds in more than one way; each such name
        /// stands below its kind with the kind's value.
        /// </summary>
        public enum DUNGEON_CATEGORY
        {
            NORMAL = 0,
            NormalDungeon = NORMAL,
            DUNGEON_CATEGORY_NORMAL = NORMAL,
            AREA = NORMAL,
            USUAL = NORMAL,
            DC_DUNGEON = NORMAL,
            TOWER = 1,
            TowerDungeon = TOWER,
            TOWER_OF_WINDS = TOWER,
            DC_TREASURE = TOWER,
            PVP = 2,
            ARENA = PVP,
            ArenaDungeon = PVP,
            DC_PVP = PVP,
            ACT = PVP,
            SECRET = 3,
            SecretDungeon = SECRET,
            EVENT = SECRET,
            WORLD_BOSS = 4,
            WorldBossDungeon = WORLD_BOSS,
            WORLDBOSS = WORLD_BOSS,
            SPECIAL_WORLD_BOSS = WORLD_BOSS,
            DC_RAID = WORLD_BOSS,
            EQUIP = 5,
            EquipmentDungeon = EQUIP,
            EQUIP_DUNGEON = EQUIP,
            FARMING_EQUIP = EQUIP,
            JEWEL = 6,
            JewelDungeon = JEWEL,
            DUNGEON_CATEGORY_JEWEL = JEWEL,
            JEWEL_DUNGEON = JEWEL,
            FARMING_JEWEL = JEWEL,
            EQUIP_JEWEL = JEWEL,
            DUNGEON_CATEGORY_STORY = 7,
            ROADOF_KINGS = 8,
            DESTROYED_KINGDOM = 9,
            DUNGEON_TYPE_BATTLE,
            BOSS_NEST,
            WEEKEND,
            GUILD_DUNGEON,
            BATTLE_ARENA,
            DC_STORY,
            DC_GUILDBOSS,
            DC_ELITE,
            DC_FIXED_NEW,
            DC_NORMAL_RAID_NEW,
            DC_TEST,
            DUNGEON_CATEGORY_HONOR,
            ENEMY_CAMP_BASE_DUG,
            BTS,
            SCENARIO1,
            DUNGEON_CATEGORY_UNKNOWN,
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
