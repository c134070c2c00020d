/*
 * Holds ShopItem rows as a list named Shops.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ShopDetailProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<ShopItem> Shops;
    }
}
