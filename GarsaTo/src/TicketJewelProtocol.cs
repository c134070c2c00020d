/*
 * A MetaInfo table whose protobuf field 1, Shops, maps int keys to TicketJewel records.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class TicketJewelProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, TicketJewel> Shops;
    }
}
