namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Stage
    {
        [ProtoMember(1)]
        public int stageId;

        [ProtoMember(2)]
        public int stage_idx;

        [ProtoMember(3)]
        public Dungeon.DUNGEON_CATEGORY category;

        [ProtoMember(4)]
        public bool Opened;

        [ProtoMember(5)]
        public bool NewStage;

        [ProtoMember(6)]
        public bool ClearStage;

        [ProtoMember(7)]
        public int ClearStar;

        [ProtoMember(8)]
        public int RestrictionType;

        [ProtoMember(9)]
        public int adventure_point;

        [ProtoMember(10)]
        public int boss_icon_rsc;

        [ProtoMember(11)]
        public int BossUnit;

        [ProtoMember(12)]
        public int rewardType;

        [ProtoMember(13)]
        public int rewardID;

        [ProtoMember(14)]
        public int rewardAmount;

        /// <summary>Index of the stage's battle in the server's game data, sent back to continue a battle.</summary>
        [ProtoMember(15)]
        public int GAMEDATA_IDX;

        /// <summary>Number of enemy squads (waves) the stage's battle sets up.</summary>
        [ProtoMember(16)]
        public int squadNum;

        /// <summary>Unit rsc id of the boss shown at a world boss stage.</summary>
        [ProtoMember(17)]
        public int spotUid;

        [ProtoMember(18)]
        public int currentTowerId;

        [ProtoMember(19)]
        public int currentBossId;
    }
}
