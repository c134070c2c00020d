/*
 * Wraps a list of EnemyPosition so that a whole list can be one value in EnemyPositionProtocol's
 * dictionary.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class EnemyPositionList
    {
        [ProtoMember(1)]
        public List<EnemyPosition> __n4bf5122f344554c53bde2ebb;
    }
}
