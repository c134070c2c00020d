/*
 * Holds one package entry: index, kind and a third int, under tags 1 to 3.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class PackageItem
    {
        /// <summary>
        /// Nothing enforces that index is unique within ShopPackageDetailProtocol's list.
        /// </summary>
        [ProtoMember(1)]
        public int index;

        [ProtoMember(2)]
        public int kind;

        [ProtoMember(3)]
        public int __n084fed08b978af4d7d196a74;
    }
}
