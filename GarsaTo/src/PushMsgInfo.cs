/*
 * Maps string keys to PushMsg entries.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class PushMsgInfo
    {
        /// <summary>
        /// Uses the default Dictionary string comparer, which is ordinal, so key lookups are
        /// case-sensitive.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<string, PushMsg> __n4bf5122f344554c53bde2ebb;
    }
}
