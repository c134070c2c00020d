namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Equipment
    {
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
