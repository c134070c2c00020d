/*
 * Declares a contract with no members, so it encodes as an empty message.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class RewardRankArena
    {
    }
}
