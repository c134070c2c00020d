namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Jewel
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int level;

        [ProtoMember(3)]
        public int protect;

        [ProtoMember(4)]
        public int lock_flag;

        [ProtoMember(5)]
        public int count;

        [ProtoMember(6)]
        public List<SecProtoFloat> _option;

        [ProtoMember(7)]
        public int jewel_category;

        [ProtoMember(8)]
        public int jewel_color;

        [ProtoMember(9)]
        public int grade;

        [ProtoMember(10)]
        public int sell_price;

        [ProtoMember(11)]
        public int unmount_price;

        /// <summary>
        /// The option the jewel grants (the client's EquipmentOption.OPTION_FUNCTION_TYPE); its
        /// value at each powerup level is in _option.
        /// </summary>
        [ProtoMember(12)]
        public int option_function;

        /// <summary>A jewel's colour; 0 is none. The rainbow jewel can't be socketed.</summary>
        public enum JEWEL_COLOR
        {
            JEWEL_NONE,
            RAINBOW,
            JEWEL_JJANG,
            JEWEL_RED,
            JEWEL_BLUE,
            JEWEL_COLOR_BLACK,
            JEWEL_COLOR_RED,
            JEWEL_COLOR_YELLOW,
        }

        /// <summary>
        /// A socket's or a jewel's shape. 0 is no shape (no socket, no equipment); 6 is the free
        /// (magic) socket or jewel, which takes any shape, as TWEquipmentInstance and
        /// TWJewelInstance number it.
        /// </summary>
        public enum JEWEL_SHAPE
        {
            NONE,
            JEWEL_SHAPE_CIRCLE,
            JEWEL_SHAPE_HEART,
            JEWEL_SHAPE_MARQUISE,
            JEWEL_SHAPE_SQUARE,
            JEWEL_SHAPE_TRIANGLE,
            FREE,
        }
    }
}
