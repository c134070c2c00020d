/*
 * Holds PackageItem rows as a list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ShopPackageDetailProtocol : MetaInfo
    {
        /// <summary>
        /// Encoded under tag 2, not tag 1 as the other protocol lists are.
        /// </summary>
        [ProtoMember(2)]
        public List<PackageItem> _PackageItemList;
    }
}
