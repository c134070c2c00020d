/*
 * A protobuf-net record that holds one list of ints as field 1.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UnitLevel
    {
        [ProtoMember(1)]
        public List<int> level;
    }
}
