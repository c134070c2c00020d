/*
 * Holds two int lists for one legend effect: legend_skill and legendSkillRscID.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class LegendEffect
    {
        /// <summary>
        /// Nothing in this class keeps the two lists the same length.
        /// </summary>
        [ProtoMember(1)]
        public List<int> legend_skill;

        [ProtoMember(2)]
        public List<int> legendSkillRscID;
    }
}
