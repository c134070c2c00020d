namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UserLevel
    {
        /// <summary>Total exp at which this level is reached (row i is level i + 1).</summary>
        [ProtoMember(1)]
        public int exp;

        /// <summary>Action points (energy) refill up to this at this level.</summary>
        [ProtoMember(2)]
        public int energy;
    }
}
