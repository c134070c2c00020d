/*
 * Describes how a skill effect plays out: movement and scope kinds, hit effect and pattern ids,
 * two effect ids, a magic-circle flag, cut and projectile values, and a starting pattern, under
 * tags 1 to 12. SkillEffectProtocol keys these rows by int.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class SkillEffect
    {
        [ProtoMember(1)]
        public MOVE_TYPE __MV_TYPE;

        [ProtoMember(2)]
        public SCOPE_TYPE __SCOPE_TYPE;

        [ProtoMember(3)]
        public int __HIT_EFFECT_ID;

        [ProtoMember(4)]
        public int __HIT_PATTERN_ID;

        [ProtoMember(5)]
        public int effectA;

        [ProtoMember(6)]
        public int effectB;

        /// <summary>
        /// Reads as false when its tag is absent.
        /// </summary>
        [ProtoMember(7)]
        public bool isUsingMagicCircle;

        [ProtoMember(8)]
        public int activeCut;

        [ProtoMember(9)]
        public int centerProjectile;

        [ProtoMember(10)]
        public int middleCut;

        [ProtoMember(11)]
        public int topCut;

        /// <summary>Pattern the attacker's effect (effectA) starts with.</summary>
        [ProtoMember(12)]
        public SecProtoInt __NEW_PATTERN_ID;

        /// <summary>
        /// Members IDX_1 to IDX_8 hold values 0 to 7, so IDX_n encodes as n − 1. A missing tag
        /// reads as IDX_1.
        /// </summary>
        public enum MOVE_TYPE
        {
            IDX_1,
            IDX_2,
            IDX_3,
            IDX_4,
            IDX_5,
            IDX_6,
            IDX_7,
            IDX_8,
        }

        /// <summary>
        /// IDX_1 is 0 and IDX_2 is 1.
        /// </summary>
        public enum SCOPE_TYPE
        {
            IDX_1,
            IDX_2,
        }
    }
}
