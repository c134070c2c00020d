namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Equipment
    {
        [ProtoMember(1)]
        public int rsc_id;

        [ProtoMember(2)]
        public EQUIPMENT_TYPE type;

        [ProtoMember(3)]
        public EQUIPMENT_RARITY rarity;

        [ProtoMember(4)]
        public int rank;

        [ProtoMember(5)]
        public int grade;

        [ProtoMember(6)]
        public int tier;

        [ProtoMember(7)]
        public float basic_option_rate;

        [ProtoMember(8)]
        public int sell_price;

        [ProtoMember(9)]
        public int unmount_price;

        public enum EQUIPMENT_TYPE
        {
            WEAPON,
            ARMOR,
            ACCESSORY,
            EQUIPMENT_TYPE_WEAPON,
            EQUIPMENT_TYPE_ACCESSORY_A,
            EQUIPMENT_TYPE_ACCESSORY_B,
            EQUIPMENT_WEAPON,
            EQUIPMENT_ARMOR,
            GUN,
            MELEE,
            EQUIP,
            RING,
        }

        public enum EQUIPMENT_RARITY
        {
            LEGEND,
            RARE,
            UNCOMMON,
            COMMON,
        }
    }
}
