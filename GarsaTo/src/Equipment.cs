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

        /// <summary>
        /// An equipment's slot, numbered from 1 as EquipmentTabPanel takes it (type - 1 is the slot's
        /// icon): the weapon, then the armor (accessory A), then the accessory (accessory B, the ring).
        /// </summary>
        public enum EQUIPMENT_TYPE
        {
            EQUIPMENT_TYPE_WEAPON = 1,
            EQUIPMENT_TYPE_ACCESSORY_A,
            EQUIPMENT_TYPE_ACCESSORY_B,
            GUN,
            MELEE,
            EQUIP,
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
