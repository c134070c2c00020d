/*
 * A MetaInfo table that holds a list of UnitPowerupRate records as protobuf field 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UnitPowerupRateProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public new List<UnitPowerupRate> __n4bf5122f344554c53bde2ebb;
    }
}
