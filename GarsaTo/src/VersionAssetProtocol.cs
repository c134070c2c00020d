/*
 * A MetaInfo table that holds two maps from string keys to VersionAsset: _iosAssetDict is protobuf
 * field 1 and _andAssetDict is field 2.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class VersionAssetProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<string, VersionAsset> _iosAssetDict;

        [ProtoMember(2)]
        public Dictionary<string, VersionAsset> _andAssetDict;
    }
}
