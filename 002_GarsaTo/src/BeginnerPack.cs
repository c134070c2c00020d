namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// A pack of the beginner pack table: the level it opens at, its kind (the list's icon and title) and the
    /// goods type the claim's popup names.
    /// </summary>
    [ProtoContract]
    public class BeginnerPack
    {
        [ProtoMember(1)]
        public int level;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public int goodsType;
    }
}
