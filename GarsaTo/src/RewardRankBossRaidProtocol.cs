/*
 * Holds RewardRankBossRaid rows as an ordered list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardRankBossRaidProtocol : MetaInfo
    {
        /// <summary>
        /// Declared `new`, hiding MetaInfo's int field.
        /// </summary>
        [ProtoMember(1)]
        public new List<RewardRankBossRaid> __n4bf5122f344554c53bde2ebb;
    }
}
