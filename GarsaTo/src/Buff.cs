/*
 * Describes a buff: its BUFF_TYPE, two Pattern.PATTERN values, a resource id, an intensity and a
 * duration, under tags 1 to 6.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Buff
    {
        [ProtoMember(1)]
        public BUFF_TYPE type;

        /// <summary>
        /// PATTERN and pattern_id share the same type but have separate tags (2 and 3), so each is
        /// stored independently.
        /// </summary>
        [ProtoMember(2)]
        public Pattern.PATTERN PATTERN;

        [ProtoMember(3)]
        public Pattern.PATTERN pattern_id;

        [ProtoMember(4)]
        public int pattern_rsc_id;

        [ProtoMember(5)]
        public int intensity;

        /// <summary>Turns the buff lasts.</summary>
        [ProtoMember(6)]
        public int duration;

        /// <summary>
        /// DEBUFF is 0, so a row with no type tag reads as a debuff. BUFF is 1 and PATTERN is 2.
        /// </summary>
        public enum BUFF_TYPE
        {
            DEBUFF,
            BUFF,
            PATTERN,
        }
    }
}
