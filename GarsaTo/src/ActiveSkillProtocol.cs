/*
 * Carries the active-skill table as Skills, an int-keyed dictionary.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ActiveSkillProtocol : MetaInfo
    {
        /// <summary>
        /// Has its own name, so unlike the `new` fields elsewhere it leaves MetaInfo's int visible.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<int, ActiveSkill> Skills;
    }
}
