/*
 * A protobuf-net record of two ints: unit_id is field 1 and count is field 2.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class TicketUnit
    {
        [ProtoMember(1)]
        public int unit_id;

        [ProtoMember(2)]
        public int count;
    }
}
