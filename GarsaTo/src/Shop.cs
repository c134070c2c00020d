/*
 * Describes one shop: its id, its CurrencyType, type and kind values, an item id and a goods-type
 * int, under tags 1 to 6.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Shop
    {
        [ProtoMember(1)]
        public int shopId;

        [ProtoMember(2)]
        public CurrencyType currencyType;

        [ProtoMember(3)]
        public int _type;

        [ProtoMember(4)]
        public int packageKind;

        [ProtoMember(5)]
        public int i_id;

        [ProtoMember(6)]
        public int goodsType_Type;

        /// <summary>
        /// RARE is 0, so a row with no currency tag reads as RARE. OFFERWALL_KEY is 4.
        /// </summary>
        public enum CurrencyType
        {
            RARE,
            FAVOR,
            INAPP_KEY,
            DIA,
            OFFERWALL_KEY,
        }
    }
}
