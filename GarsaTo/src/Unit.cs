namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Unit
    {
        [ProtoMember(1)]
        public int rsc_id;

        [ProtoMember(2)]
        public int tid;

        [ProtoMember(3)]
        public string name;

        [ProtoMember(4)]
        public PurposeType purpose_type;

        [ProtoMember(5)]
        public AttributeType type;

        [ProtoMember(6)]
        public int status;

        [ProtoMember(7)]
        public int img_id;

        [ProtoMember(8)]
        public int charImageID;

        [ProtoMember(9)]
        public int resource;

        [ProtoMember(10)]
        public int rsc_type;

        [ProtoMember(11)]
        public int active_skill;

        [ProtoMember(12)]
        public List<int> awaken_skills;

        [ProtoMember(13)]
        public ClassType class_type;

        [ProtoMember(14)]
        public bool is_flip;

        [ProtoMember(15)]
        public int rarity;

        [ProtoMember(16)]
        public int tier;

        [ProtoMember(17)]
        public int icon_piece_id;

        /// <summary>
        /// HP at level 1.
        /// </summary>
        [ProtoMember(18)]
        public int hp;

        /// <summary>
        /// Attack at level 1.
        /// </summary>
        [ProtoMember(19)]
        public int attack;

        /// <summary>
        /// Defense at level 1.
        /// </summary>
        [ProtoMember(20)]
        public int defense;

        /// <summary>
        /// Speed.
        /// </summary>
        [ProtoMember(21)]
        public int speed;

        /// <summary>
        /// HP gained per level and per powerup level.
        /// </summary>
        [ProtoMember(22)]
        public int hp_growth;

        /// <summary>
        /// Attack gained per level and per powerup level.
        /// </summary>
        [ProtoMember(23)]
        public int attack_growth;

        /// <summary>
        /// Defense gained per level and per powerup level.
        /// </summary>
        [ProtoMember(24)]
        public int defense_growth;

        /// <summary>
        /// Base critical rate, in percent.
        /// </summary>
        [ProtoMember(25)]
        public float critical;

        /// <summary>
        /// Base escape-block rate, in percent.
        /// </summary>
        [ProtoMember(26)]
        public float escape_block;

        /// <summary>
        /// Base speed-up rate, in percent.
        /// </summary>
        [ProtoMember(27)]
        public float up_speed;

        /// <summary>
        /// Base speed-down rate, in percent.
        /// </summary>
        [ProtoMember(28)]
        public float low_speed;

        /// <summary>
        /// Gold the unit sells for.
        /// </summary>
        [ProtoMember(29)]
        public int sell_price;

        /// <summary>
        /// The unit's tribe, 1 to 5; a party takes one unit of each tribe.
        /// </summary>
        [ProtoMember(30)]
        public int Tribe;

        /// <summary>
        /// Grade code: 2 is a legend hero, 10 a transcendence monster, 11 a skill-powerup monster;
        /// these cannot be sold.
        /// </summary>
        [ProtoMember(31)]
        public int m_grade;

        /// <summary>
        /// Attribute id the collection achievements count units by.
        /// </summary>
        [ProtoMember(32)]
        public int RscAttributeId;

        /// <summary>
        /// Leadership a party spends to field this unit under its leader.
        /// </summary>
        [ProtoMember(33)]
        public int underling_cost;

        public enum PurposeType
        {
            MATERIAL_SILVER_COIN,
            MATERIAL_EXP,
            TRANSCENDENCE,
            SKILLPOWERUP,
            GUILD,
            SKILLPIECE_REGIST,
            PURPOSE_TYPE_ENEMY,
            DRAGON_BOSS,
            AUTO,
            PT_RETALIATION_TARGET_OF_SENIOR_COREMAN,
            PURPOSE_TRANSCEND,
            TRANSCEND,
            EVENT,
            PURPOSE_GACHA,
            TRANSCEND_MATERIAL,
            SKILLPOWERUP_MATERIAL,
            MONSTER,
            PURPOSE_SKILLPOWERUP,
            PURPOSE_FUSION,
            KINGDOM_LEADER_KILL,
            KINGDOM_LEADER_KILL_OVERDRIVE,
            PURPOSE_ATK,
            PURPOSE_ATK_POINT,
            BASIC,
            QUEST_SHOOTING_STAR_BATTLE,
            MATCH,
            SORCERER,
            MELEE_DAMAGE,
            PURPOSE_COEXIST_IMAGES,
            PURPOSE_COEXIST_THREAD_GUARD,
            PURPOSE_PC,
            FIXED_MIXING,
            SKILLUP_MATERIAL,
            SPECIAL_RITUAL,
            SECRET_DUNGEON_REWARD,
            GACHA,
            ARENASOLDIER,
            TRAININGSOLDIER,
            MAIN,
            RIVALBOSS,
            RAIDBOSS,
            SACRIFICE,
            HERO,
            SKILL_POWERUP,
        }

        public enum AttributeType
        {
            EARTH,
            WIND,
            WATER,
            FIRE,
            DARK,
            ATK_TYPE,
            DEF_TYPE,
            HP_TYPE,
            STAR_TYPE,
            STR_TYPE,
            TANK,
            DPS,
            HEALER,
            SORCERER,
            FAIRY,
        }

        public enum ClassType
        {
            CT_DEFEND,
            CT_STRIKER,
            CT_SUPPORT,
            Defense,
            Attack,
            Support,
        }

        /// <summary>
        /// The type of a TWReqUnitEvolution: the random mix of two heroes (MixRandomTapPanel sends 3)
        /// and the fixed mix of a hero with one of its kind; ClassUpUIPopupState titles its result
        /// by the same numbers (3 random, 4 fixed evolution).
        /// </summary>
        public enum EvoType
        {
            UNIT_COMBINE = 3,
            UNIT_EVOLUTION = 4,
        }

        public enum UnitState
        {
            NORMAL,
        }

        public int GetActiveSkillNum()
        {
            // A unit holds one active skill; 0 means it has none.
            return (this.active_skill != 0) ? 1 : 0;
        }

        public int GetAwakenedSkillNum()
        {
            return (this.awaken_skills != null) ? this.awaken_skills.Count : 0;
        }
    }
}
