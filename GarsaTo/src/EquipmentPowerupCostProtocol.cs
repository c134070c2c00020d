/*
 * Holds EquipmentPowerupCost rows as a list under the field name Shops.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class EquipmentPowerupCostProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<EquipmentPowerupCost> Shops;
    }
}
