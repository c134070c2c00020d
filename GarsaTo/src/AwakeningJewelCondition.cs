/*
 * Wraps a single Jewel.JEWEL_SHAPE value as a protobuf-net message.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class AwakeningJewelCondition
    {
        /// <summary>
        /// Encoded as the enum's integer value; a missing tag leaves it 0.
        /// </summary>
        [ProtoMember(1)]
        public Jewel.JEWEL_SHAPE __n4bf5122f344554c53bde2ebb;
    }
}
