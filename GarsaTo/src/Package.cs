/*
 * Describes a shop package by two PackageType values and a resource id, under tags 1 to 3.
 * ShopPackageProtocol keeps these rows in a list.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class Package
    {
        /// <summary>
        /// i_type and type share the same enum but have separate tags, so each is stored on its
        /// own.
        /// </summary>
        [ProtoMember(1)]
        public PackageType i_type;

        [ProtoMember(2)]
        public PackageType type;

        [ProtoMember(3)]
        public int resource_id;

        /// <summary>
        /// Values run from invalid = 0 to Calendar = 28, so a row with no type tag reads as
        /// invalid. Case matters: Expert (1) and expert (8), starter (3) and Starter (10), and
        /// event_ (6) and Event (13) are all distinct values. Only appending keeps stored values
        /// stable.
        /// </summary>
        public enum PackageType
        {
            invalid,
            Expert,
            Tiket,
            starter,
            limited,
            thrifty,
            event_,
            retation,
            expert,
            SHARE_PACKAGE,
            Starter,
            Bonus,
            Saving,
            Event,
            Rememberance,
            PACKAGE_TYPE_EVENT,
            PACKAGE_TYPE_LIMITED,
            PACKAGE_TYPE_RETENTION,
            PACKAGE_TYPE_STARTER,
            THRIFTY,
            SHOP_TIME_PAY,
            perpetuity_no_buy,
            perpetuity,
            specificlevel2to5,
            specificlevel5to20,
            specificlevel10,
            specificlevel3to15,
            specificlevel30to50,
            Calendar,
        }
    }
}
