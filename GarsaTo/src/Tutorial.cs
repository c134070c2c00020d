namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Tutorial
    {
        [ProtoMember(1)]
        public int bgId;

        [ProtoMember(2)]
        public int messageListId;

        [ProtoMember(3)]
        public int friendUnitId;

        [ProtoMember(4)]
        public int npcUnitId;

        [ProtoMember(5)]
        public int gachaId;

        [ProtoMember(6)]
        public int coin;

        [ProtoMember(7)]
        public int gold;

        [ProtoMember(8)]
        public int bannerId;

        [ProtoMember(9)]
        public int mimicId;

        /// <summary>Level the tutorial opens at; 0 gates on no level.</summary>
        [ProtoMember(10)]
        public int StartLevel;

        /// <summary>A TWGoodsType.Type value: the kind of item the tutorial rewards.</summary>
        [ProtoMember(11)]
        public int RewardType;

        [ProtoMember(12)]
        public int RewardID;
    }
}
