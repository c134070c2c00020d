/*
 * A MetaInfo table whose field 1 is a list of other MetaInfo tables.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class WtRSC : MetaInfo
    {
        [ProtoMember(1)]
        public List<MetaInfo> Protocols;
    }
}
