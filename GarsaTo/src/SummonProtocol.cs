/*
 * Holds SummonItem rows keyed by int.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class SummonProtocol : MetaInfo
    {
        /// <summary>
        /// Declared `new`, hiding MetaInfo's int field.
        /// </summary>
        [ProtoMember(1)]
        public new Dictionary<int, SummonItem> __n4bf5122f344554c53bde2ebb;
    }
}
