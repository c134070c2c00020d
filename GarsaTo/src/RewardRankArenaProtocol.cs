/*
 * Holds RewardRankArena rows as a list named Shops.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardRankArenaProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<RewardRankArena> Shops;
    }
}
