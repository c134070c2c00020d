namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// A pack of the beginner pack table: the level it opens at, its kind (the list's icon and title) and the
    /// goods type the claim's popup names. The client reads them by name; the serializer writes the three
    /// unnamed fields (their order, level then kind then goods type, is not in the code).
    /// </summary>
    [ProtoContract]
    public class BeginnerPack
    {
        [ProtoMember(1)]
        public int __n4bf5122f344554c53bde2ebb;

        [ProtoMember(2)]
        public int __ndbc1b4c900ffe48d575b5da5;

        [ProtoMember(3)]
        public int __n084fed08b978af4d7d196a74;

        public int level { get { return __n4bf5122f344554c53bde2ebb; } set { __n4bf5122f344554c53bde2ebb = value; } }

        public int type { get { return __ndbc1b4c900ffe48d575b5da5; } set { __ndbc1b4c900ffe48d575b5da5 = value; } }

        public int goodsType { get { return __n084fed08b978af4d7d196a74; } set { __n084fed08b978af4d7d196a74 = value; } }
    }
}
