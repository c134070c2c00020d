/*
 * A MetaInfo table whose protobuf field 1, Shops, maps int keys to TicketUnit records.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class TicketUnitProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, TicketUnit> Shops;
    }
}
