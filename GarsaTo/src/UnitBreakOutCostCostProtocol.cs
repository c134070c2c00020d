/*
 * A MetaInfo table that holds a plain list of ints as protobuf field 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UnitBreakOutCostCostProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<int> CostList;
    }
}
