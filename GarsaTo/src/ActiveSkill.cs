/*
 * Defines one active-skill row as a protobuf-net contract. It holds the skill's id, its texts,
 * shot distance and speed, a pattern index, a pattern id and an effect amount.
 * ActiveSkillProtocol.Skills holds these rows keyed by int. Two of the fields are wrapped in
 * SecProtoInt rather than stored as plain ints.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ActiveSkill
    {
        [ProtoMember(1)]
        public int skillId;

        [ProtoMember(2)]
        public string __ndbc1b4c900ffe48d575b5da5;

        [ProtoMember(3)]
        public string __NAME;

        [ProtoMember(4)]
        public string description;

        [ProtoMember(5)]
        public int __n4bf5122f344554c53bde2ebb;

        [ProtoMember(6)]
        public int scopeId;

        /// <summary>
        /// Stored as a plain int index. Nothing in this class bounds-checks it, so callers must
        /// validate it before using it to index anything.
        /// </summary>
        [ProtoMember(7)]
        public int active_skill_pattern_info_Index;

        [ProtoMember(8)]
        public int __NEW_SHOT_DIST;

        /// <summary>Move speed of the skill's shot.</summary>
        [ProtoMember(9)]
        public SecProtoInt __NEW_mv_spd;

        /// <summary>
        /// Wrapped in SecProtoInt like __NEW_mv_spd, so it is read through that type, not as an
        /// int.
        /// </summary>
        [ProtoMember(10)]
        public SecProtoInt __NEW_PATTERN_ID;

        /// <summary>Amount the skill's effect gives (the HP a recovery skill restores).</summary>
        [ProtoMember(11)]
        public int effectValue;
    }
}
