/*
 * Carries BossRaid rows as an ordered list rather than a keyed map.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class BossRaidProtocol : MetaInfo
    {
        /// <summary>
        /// Encoded order is kept and duplicates are not removed.
        /// </summary>
        [ProtoMember(1)]
        public new List<BossRaid> __n4bf5122f344554c53bde2ebb;
    }
}
