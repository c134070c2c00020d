/*
 * Holds JewelCost rows as a list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class JewelCostProtocol : MetaInfo
    {
        /// <summary>
        /// Declared `new`, hiding the base int field.
        /// </summary>
        [ProtoMember(1)]
        public new List<JewelCost> __n4bf5122f344554c53bde2ebb;
    }
}
