/*
 * Carries BeginnerPack rows keyed by int.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class BeginnerPackProtocol : MetaInfo
    {
        /// <summary>
        /// Has its own name, so MetaInfo's int field stays reachable alongside it.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<int, BeginnerPack> _beginnerPackDict;
    }
}
