/*
 * A MetaInfo table whose protobuf field 1 maps int keys to Target records.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class TargetProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, Target> _targetDict;
    }
}
