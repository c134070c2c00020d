/*
 * Holds a pair of ints under tags 1 and 2 for one enemy position.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class EnemyPosition
    {
        [ProtoMember(1)]
        public int __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public int __ndbc1b4c900ffe48d575b5da5;
    }
}
