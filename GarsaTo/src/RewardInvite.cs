/*
 * Gives the unit, cost and per-use count for one invite reward.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardInvite
    {
        [ProtoMember(1)]
        public int UnitId;

        [ProtoMember(2)]
        public int Cost;

        [ProtoMember(3)]
        public int CountPerOnce;
    }
}
