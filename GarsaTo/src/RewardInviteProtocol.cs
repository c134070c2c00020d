/*
 * Holds RewardInvite rows as a list named Shops.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardInviteProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<RewardInvite> Shops;
    }
}
