/*
 * Serves as the base of every protocol table, giving each one an int field under tag 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class MetaInfo
    {
        /// <summary>
        /// When a subclass declares a `new` field with this name, code holding a MetaInfo reference
        /// still sees this int.
        /// </summary>
        [ProtoMember(1)]
        public int __n4bf5122f344554c53bde2ebb;
    }
}
