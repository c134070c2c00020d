/*
 * Maps each ArtifactType to its Artifact inside a MetaInfo message.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class ArtifactProtocol : MetaInfo
    {
        /// <summary>
        /// Enum keys are encoded as integers, so key 0 is Artifact_None. Declared `new`, so it
        /// hides the base int field.
        /// </summary>
        [ProtoMember(1)]
        public new Dictionary<Artifact.ArtifactType, Artifact> __n4bf5122f344554c53bde2ebb;
    }
}
