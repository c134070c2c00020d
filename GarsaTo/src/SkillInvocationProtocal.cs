/*
 * Holds SkillInvocation rows keyed by int. Nested enums name the invocation kinds and the display
 * timings.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class SkillInvocationProtocal : MetaInfo
    {
        /// <summary>
        /// Has its own name, so MetaInfo's int stays visible.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<int, SkillInvocation> _skillInvocationDict;

        /// <summary>
        /// Values run from DamageFrontLineAndDrain = 0 to IDX_26 = 21, so IDX_26 encodes as 21, not
        /// 26. Appending is the only change that keeps stored values stable.
        /// </summary>
        public enum InvocationType
        {
            DamageFrontLineAndDrain,
            DamageFrontLineTurnEnd,
            DISSIPATE_ATTACK_BUFF,
            DISSIPATE_DEFENSE_BUFF,
            DISSIPATE_SKILL_BUFF,
            DISSIPATE_BONUS_BUFF,
            IMF_SYA,
            IMF_SONG,
            IMF_PLATE,
            IMF_IMO,
            IMF_GOY,
            IMF_GAKKO,
            IMF_NIWATORI,
            IMF_IGELVA,
            IMF_TABO,
            IMF_OSU,
            IMF_MERMAID,
            IMF_ANGEL,
            IMF_MERI,
            DISPELL,
            SHIELD_BLOCK,
            IDX_26,
        }

        /// <summary>
        /// INSTANT_FONT is 0, DAMAGE_FONT 1 and TURN 2. SkillInvocation.timing is an int, not this
        /// enum, so converting between them needs a cast.
        /// </summary>
        public enum Timing
        {
            INSTANT_FONT,
            DAMAGE_FONT,
            TURN,
        }
    }
}
