/*
 * Holds one awakened skill record as a protobuf contract, where tags 1 to 14 fix each field's wire
 * identity. The battle code uses the first field to match skills and to build instance ids.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class AwakenedSkill
    {
        /// <summary>
        /// Compared between skills to find duplicates, and cast to int to form an instance's
        /// rsc_id.
        /// </summary>
        [ProtoMember(1)]
        public Pattern.PATTERN __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public float __ndbc1b4c900ffe48d575b5da5;

        [ProtoMember(3)]
        public int __ne52d9c508c502347344d8c07;

        /// <summary>
        /// Values 1 and 2 select the skills whose duration AwakenedSkillDish.fwo counts down.
        /// </summary>
        [ProtoMember(4)]
        public int __n67586e98fad27da0b9968bc0;

        [ProtoMember(5)]
        public Pattern.PATTERN type;

        [ProtoMember(6)]
        public Pattern.PATTERN pattern;

        [ProtoMember(7)]
        public Pattern.PATTERN pattern_id;

        [ProtoMember(8)]
        public int effectId;

        [ProtoMember(9)]
        public int target;

        [ProtoMember(10)]
        public Equipment.EQUIPMENT_TYPE equipment_type;

        [ProtoMember(11)]
        public RANGE_TYPE range_type;

        [ProtoMember(12)]
        public bool is_rate;

        [ProtoMember(13)]
        public float value;

        [ProtoMember(14)]
        public int stacked_skill;

        public enum RANGE_TYPE
        {
            RANGE_TYPE_ALL,
        }
    }
}
