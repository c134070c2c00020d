/*
 * Holds Package rows as a list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ShopPackageProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<Package> _PackageList;
    }
}
