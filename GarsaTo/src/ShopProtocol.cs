/*
 * Holds Shop rows as a list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ShopProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<Shop> Shops;
    }
}
