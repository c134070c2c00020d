/*
 * Holds four serialized values for an active-skill pattern, the last wrapped in SecProtoInt, plus
 * two fields that are not serialized.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ActiveSkillPatternInfo
    {
        [ProtoMember(1)]
        public int __ne52d9c508c502347344d8c07;

        [ProtoMember(2)]
        public int __ne77b9a9ae9e30b0dbdb6f510;

        [ProtoMember(3)]
        public int __n67586e98fad27da0b9968bc0;

        [ProtoMember(4)]
        public SecProtoInt __n4bf5122f344554c53bde2ebb;

        /// <summary>
        /// Has no ProtoMember, so protobuf-net never writes it. It stays 0 after reading until code
        /// sets it.
        /// </summary>
        public int n_Targeting;

        /// <summary>
        /// Also not serialized, and 0 after reading.
        /// </summary>
        public int n_SkillAttackPattern;
    }
}
