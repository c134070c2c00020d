/*
 * Describes one shop item as fifteen int fields under tags 1 to 15. They cover ids, counts, a
 * scale, a purchase limit, a goods type, a maximum count, a version and an amount. Every field
 * reads as 0 when its tag is missing.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ShopItem
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public int count;

        [ProtoMember(4)]
        public int __n084fed08b978af4d7d196a74;

        [ProtoMember(5)]
        public int __ne52d9c508c502347344d8c07;

        [ProtoMember(6)]
        public int __ne77b9a9ae9e30b0dbdb6f510;

        [ProtoMember(7)]
        public int scale;

        [ProtoMember(8)]
        public int g_count;

        /// <summary>
        /// Plain int with no check in this class; what 0 means is left to the code that reads it.
        /// </summary>
        [ProtoMember(9)]
        public int buyLimitCount;

        [ProtoMember(10)]
        public int i_item;

        [ProtoMember(11)]
        public int i_goodsType;

        [ProtoMember(12)]
        public int l_countMax;

        [ProtoMember(13)]
        public int GoodsID;

        /// <summary>
        /// Stored per row as a plain int; this class does no comparison with it.
        /// </summary>
        [ProtoMember(14)]
        public int MajorVersion;

        [ProtoMember(15)]
        public int Amount;
    }
}
