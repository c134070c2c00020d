/*
 * Wraps the REGISTER_TYPE enum, whose only member FORCE is 0; the class has no serialized fields.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class TWPushType
    {
        public enum REGISTER_TYPE
        {
            FORCE,
        }
    }
}
