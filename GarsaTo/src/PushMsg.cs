/*
 * Holds two strings under tags 1 and 2 for one push message.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class PushMsg
    {
        [ProtoMember(1)]
        public string __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public string __ndbc1b4c900ffe48d575b5da5;
    }
}
