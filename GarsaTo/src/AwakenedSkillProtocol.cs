/*
 * Holds AwakenedSkill rows keyed by int inside a MetaInfo message.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class AwakenedSkillProtocol : MetaInfo
    {
        /// <summary>
        /// Declared `new`, so it hides MetaInfo's int field of the same name.
        /// </summary>
        [ProtoMember(1)]
        public new Dictionary<int, AwakenedSkill> __n4bf5122f344554c53bde2ebb;
    }
}
