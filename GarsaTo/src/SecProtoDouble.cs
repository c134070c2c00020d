namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;
    using System.Globalization;

    [ProtoContract]
    public class SecProtoDouble
    {
        [ProtoMember(1)]
        public string __n4bf5122f344554c53bde2ebb;

        /// <summary>
        /// The value is kept in the serialized string field as invariant decimal text, so it survives a
        /// round trip; an empty field reads as 0.
        /// </summary>
        public double SecretKey
        {
            get { return string.IsNullOrEmpty(this.__n4bf5122f344554c53bde2ebb) ? 0 : double.Parse(this.__n4bf5122f344554c53bde2ebb, CultureInfo.InvariantCulture); }
            set { this.__n4bf5122f344554c53bde2ebb = value.ToString("R", CultureInfo.InvariantCulture); }
        }
    }
}
