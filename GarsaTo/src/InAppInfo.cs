/*
 * Names the store kinds in MarketType; InAppInfo itself has no serialized fields.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class InAppInfo
    {
        /// <summary>
        /// Apple is 0 and LINESTORE is 6. Lebi (1) and LEBI (5) are different values.
        /// </summary>
        public enum MarketType
        {
            Apple,
            Lebi,
            Google,
            SDK,
            ONE_STORE,
            LEBI,
            LINESTORE,
        }
    }
}
