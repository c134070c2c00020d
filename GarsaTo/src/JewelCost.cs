/*
 * Gives the gold and coin cost for one jewel rarity.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class JewelCost
    {
        /// <summary>
        /// JewelCostProtocol's list is not keyed by rarity, so a lookup has to scan the list.
        /// </summary>
        [ProtoMember(1)]
        public int rarity;

        [ProtoMember(2)]
        public int gold;

        [ProtoMember(3)]
        public int coin;
    }
}
