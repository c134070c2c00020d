/*
 * A MetaInfo table that holds an ordered list of UnitEvolutionCost records as protobuf field 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UnitEvolutionCostProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<UnitEvolutionCost> UnitEvolutionCostList;
    }
}
