/*
 * A protobuf-net record of three ints tagged 1 to 3. The tags, not the field names, decide how
 * each value is written.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class WaveUnit
    {
        [ProtoMember(1)]
        public int __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public int __ndbc1b4c900ffe48d575b5da5;

        [ProtoMember(3)]
        public int __n084fed08b978af4d7d196a74;
    }
}
