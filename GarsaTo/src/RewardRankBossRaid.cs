/*
 * Holds one boss-raid rank reward row of seven ints under tags 1 to 7. RewardRankBossRaidProtocol
 * keeps these rows in order. Any field whose tag is absent reads as 0.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardRankBossRaid
    {
        [ProtoMember(1)]
        public int __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public int __ndbc1b4c900ffe48d575b5da5;

        [ProtoMember(3)]
        public int __n084fed08b978af4d7d196a74;

        [ProtoMember(4)]
        public int __ne52d9c508c502347344d8c07;

        [ProtoMember(5)]
        public int __ne77b9a9ae9e30b0dbdb6f510;

        [ProtoMember(6)]
        public int __n67586e98fad27da0b9968bc0;

        [ProtoMember(7)]
        public int __nca358758f6d27e6cf4527293;
    }
}
