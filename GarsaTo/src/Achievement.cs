/*
 * Defines one achievement or mission row as a protobuf-net contract. Fields cover what the player
 * must do (PurposeType, PurposeTarget, AmountToFinish), how the row is grouped (Category), how it
 * is shown (icon_id, name, description, grade_lv) and what it grants (gems, bonus_type,
 * bonus_amount). AchievementProtocol delivers these rows keyed by int. Each ProtoMember number is
 * the field's wire tag, so renumbering one makes already-encoded data land in the wrong field. The
 * nested enums travel as their integer values.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Achievement
    {
        /// <summary>
        /// Encoded as its integer position in PURPOSE_TYPE. If the tag is absent, the field keeps
        /// its default 0, which reads as Daily_SquadBattleClear.
        /// </summary>
        [ProtoMember(1)]
        public PURPOSE_TYPE PurposeType;

        /// <summary>
        /// Encoded the same way as PurposeType. A missing tag leaves 0, which reads as DAY.
        /// </summary>
        [ProtoMember(2)]
        public CATEGORY Category;

        /// <summary>Level (or other target) the purpose aims at; a LEVELUP row counts once the player reaches it.</summary>
        [ProtoMember(3)]
        public int PurposeTarget;

        /// <summary>
        /// Plain int with no range check in this class, so 0 or a negative count passes through
        /// exactly as stored.
        /// </summary>
        [ProtoMember(4)]
        public int AmountToFinish;

        /// <summary>
        /// Kept as a raw int rather than a typed enum, so any meaning is applied by the code that
        /// reads it.
        /// </summary>
        [ProtoMember(5)]
        public int ConditionType;

        [ProtoMember(6)]
        public int icon_id;

        [ProtoMember(7)]
        public string name;

        [ProtoMember(8)]
        public string description;

        /// <summary>Player level from which the row is shown as open.</summary>
        [ProtoMember(9)]
        public int grade_lv;

        [ProtoMember(10)]
        public int gems;

        /// <summary>A TWGoodsType.Type value.</summary>
        [ProtoMember(11)]
        public int bonus_type;

        /// <summary>
        /// Quantity of the goods kind named by bonus_type; the two fields are read together.
        /// </summary>
        [ProtoMember(12)]
        public int bonus_amount;

        /// <summary>
        /// Values are implicit and run up from 0: Daily_SquadBattleClear = 0, UserLevel = 1, on to
        /// TEAM_UP_TO_LEVEL = 107. That integer is what goes on the wire, so inserting or
        /// reordering members shifts every later value and changes what stored rows decode to. Only
        /// appending at the end keeps existing data stable.
        /// </summary>
        public enum PURPOSE_TYPE
        {
            Daily_SquadBattleClear,
            UserLevel,
            USE_FRIEND,
            REACH_LEVEL_AndComplete,
            COMPLETE_AllAchievements,
            EXPENDING_ENERGY,
            COLLECT_ATTRIBUTE_AMOUNT_BY_RING,
            COLLECT_ATTRIBUTE_AMOUNT_BY_CIRCLE,
            GET_LEVEL_AboveThreeEquipment,
            GET_LEVEL_AboveThreeArmor,
            GET_LEVEL_AboveThreeAccessor,
            TOWER_CLEAR,
            LEVEL,
            EVOLUTION_UNIT,
            BLACKMARKET,
            MAGIC_SWORD_GROUND_COMPLETE,
            DARK_COMPLETE,
            LIGHT_COMPLETE,
            RIGHT_COMPLETE,
            SLOT_TOTAL_LINE_GET_CNT,
            COBAT_PLAYER_TOTAL_WIN_CNT,
            COBAT_PLAYER_WIN_STREAK_CNT,
            COBAT_PLAYER_DONT_DIE_WIN_CNT,
            CHOICE_ENV_COUNT,
            COLLECT_HERO_COUNT,
            SKILL_COMBINATION_COUNT,
            MONSTER_CARD_COMBINATION_COUNT,
            CONFIRMED_HERO_ID,
            LEVELUP_FLOOR,
            UNLEASH_FLOOR,
            EXPLORE_CLEAR_COUNT,
            INFINITY_DIVE_FLOOR,
            MONSTER_DICTIONARY_COUNT,
            EVOLUTION_COUNT,
            POWER_UP_SUCCESS_COUNT,
            AWAKENING_COLOR_COUNT,
            COLLECT_ATTRIBUTE_AMOUNT_BY_TRIANGLE,
            CALLED_FORMATION,
            RECEIVE_HONORPOINT_AMOUNT,
            REACH_LEVEL_AMOUNT,
            CLEAR_DUNGEON_AdvanceOne,
            CLEAR_DUNGEON_AdvanceTwo,
            CLEAR_DUNGEON_AdvanceThree,
            GET_LEVEL_AboveSixEquipment,
            GET_LEVEL_AboveSixArmor,
            GET_LEVEL_AboveSixAccessor,
            COLLECT_ATTRIBUTE_AMOUNT_BY_TANKER,
            COLLECT_ptype_AMOUNT_BY_DPS,
            COLLECT_ptype_AMOUNT_BY_HEALER,
            COLLECT_ptype_AMOUNT_BY_SORCERER,
            COLLECT_ATTRIBUTE_AMOUNT_BY_ELF,
            BE_AllowedTo_CollectDailyReward,
            GOLD_USE,
            ACHIEVEMENT_UNIT_CLASS_UP,
            ACHIEVEMENT_SPIN_FLAME_GACHA,
            ACHIEVEMENT_SPIN_SERIAL_GACHA,
            JEWEL_JJANG_LV3,
            JEWEL_JJANG_LV7,
            JEWEL_RED_LV3,
            JEWEL_RED_LV7,
            JEWEL_BLUE_LV3,
            JEWEL_BLUE_LV7,
            CAT_LV_WEAPON_COUNT_5,
            CAT_LV_WEAPON_COUNT_10,
            CAT_LV_RING_COUNT_5,
            CAT_LV_RING_COUNT_10,
            CAT_LV_ARMOR_COUNT_5,
            CAT_LV_ARMOR_COUNT_10,
            CAT_LV_UP_EQUIP_COUNT,
            EARTH_BOOK,
            WIND_BOOK,
            WATER_BOOK,
            FIRE_BOOK,
            DARK_BOOK,
            POWER_UP_UNIT,
            PURPOSE_ACHIEVEMENT_POINT_COUNT,
            PURPOSE_REWARD_CLAIM_COUNT_CHAPTER,
            PURPOSE_REWARD_CLAIM_COUNT_CHALLENGE,
            Daily_BossRaid,
            Daily_DungeonClear_01,
            Daily_DungeonClear_02,
            Daily_DungeonClear_03,
            Daily_PvpPlay,
            Daily_PvpWin,
            Daily_PvpLose,
            Daily_SecretDungeonClear,
            CLEAR_EQUIPMENT_DUNGEON,
            CLEAR_JEWEL_DUNGEON,
            EXPENDING_BP,
            BOSS_RAID_PLAY,
            WEAPON_PLUS_5,
            WEAPON_PLUS_10,
            ARMOR_PLUS_5,
            ARMOR_PLUS_10,
            ACCESSORIES_PLUS_5,
            ACCESSORIES_PLUS_10,
            EQUIPMENT_POWERUP_COUNT,
            JEWEL_POWERUP,
            JEWEL_FIRE,
            JEWEL_FIRESLEEPDOWN,
            JEWEL_CRITICAL,
            JEWEL_CRITICALSLEEPDOWN,
            JEWEL_BANDHIT,
            JEWEL_BANDHITSLEEPDOWN,
            SINGLE_GET_MONSTER,
            SINGLE_GET_WEAPON,
            SINGLE_GET_JEWEL,
            TEAM_UP_TO_LEVEL,
        }

        /// <summary>
        /// Numbered DAY = 0 through PRIMARY = 5. LEVELUP is 4, the category the PurposeTarget rule
        /// applies to.
        /// </summary>
        public enum CATEGORY
        {
            DAY,
            WEEK,
            CHECKED,
            NORMAL,
            LEVELUP,
            PRIMARY,
        }

        /// <summary>
        /// Has a single member, DEFAULT_AmountToFinish, whose value is 0.
        /// </summary>
        public enum AchievementType
        {
            DEFAULT_AmountToFinish,
        }
    }
}
