/*
 * Holds Dungeon rows keyed by int in Dungeons, leaving MetaInfo's int unhidden.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class DungeonProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, Dungeon> Dungeons;
    }
}
