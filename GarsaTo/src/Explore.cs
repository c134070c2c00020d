/*
 * Describes one exploration: its id, its State, a finish time and a stamina cost, under tags 1 to
 * 4.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Explore
    {
        [ProtoMember(1)]
        public int exploreId;

        [ProtoMember(2)]
        public State state;

        [ProtoMember(3)]
        public int finishTime;

        /// <summary>
        /// Plain int; nothing in this class checks it against available stamina.
        /// </summary>
        [ProtoMember(4)]
        public int requireStaminaPoint;

        /// <summary>
        /// PROGRESS is 0, so an Explore with no state tag reads as in progress. LOCKED is 1,
        /// CLEARED 2 and STAGE1 3.
        /// </summary>
        public enum State
        {
            PROGRESS,
            LOCKED,
            CLEARED,
            STAGE1,
        }
    }
}
