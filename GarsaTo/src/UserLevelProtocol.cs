/*
 * A MetaInfo table that holds an ordered list of UserLevel records as protobuf field 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UserLevelProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public new List<UserLevel> __n4bf5122f344554c53bde2ebb;
    }
}
