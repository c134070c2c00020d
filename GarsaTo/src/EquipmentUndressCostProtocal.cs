/*
 * Holds EquipmentUndressCost rows as an ordered list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class EquipmentUndressCostProtocal : MetaInfo
    {
        /// <summary>
        /// Has its own name, so the base int field remains reachable.
        /// </summary>
        [ProtoMember(1)]
        public List<EquipmentUndressCost> EquipmentUndressCostList;
    }
}
