/*
 * A MetaInfo table whose protobuf field 1 maps int keys to WaveDetail records.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class WaveDetailProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public new Dictionary<int, WaveDetail> __n4bf5122f344554c53bde2ebb;
    }
}
