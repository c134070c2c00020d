/*
 * Describes an artifact as LevelData rows keyed by int, with ArtifactType naming the artifact
 * kinds. ArtifactProtocol keys whole Artifact objects by that enum.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Artifact
    {
        [ProtoMember(1)]
        public Dictionary<int, Artifact.LevelData> __n4bf5122f344554c53bde2ebb;

        /// <summary>
        /// Nested contract holding two ints under tags 1 and 2.
        /// </summary>
        [ProtoContract]
        public class LevelData
        {
            [ProtoMember(1)]
            public int __n4bf5122f344554c53bde2ebb;

            [ProtoMember(2)]
            public int __ndbc1b4c900ffe48d575b5da5;
        }

        /// <summary>
        /// Artifact_None is 0, so a default or missing key maps to it. The rest run
        /// ARTIFACT_TYPE_ATK = 1 through ARTIFACT_TYPE_TROPHY = 7.
        /// </summary>
        public enum ArtifactType
        {
            Artifact_None,
            ARTIFACT_TYPE_ATK,
            ARTIFACT_TYPE_DEF,
            ARTIFACT_TYPE_HP,
            ARTIFACT_TYPE_STAR,
            ARTIFACT_TYPE_STR,
            ARTIFACT_TYPE_SKILL,
            ARTIFACT_TYPE_TROPHY,
        }
    }
}
