/*
 * Plain data structs for a mobile app tracking SDK. MATItemIos is an event item whose numeric
 * fields cannot be null; it is filled either from a name alone or by copying an MATItem, whose
 * revenue, quantity and unitPrice are nullable. MATPreloadData carries preload attribution
 * identifiers as strings.
 */
namespace MATSDK
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Numeric fields hold 0 and string fields hold null when a value is not set.
    /// </summary>
    internal struct MATItemIos
    {
        public string name;
        public double revenue;
        public int quantity;
        public double unitPrice;
        public string attribute1;
        public string attribute2;
        public string attribute3;
        public string attribute4;
        public string attribute5;

        /// <summary>
        /// Only the name is given; the numbers start at zero and the attributes at null.
        /// </summary>
        public MATItemIos(string name)
        {
            this.name = name;
            this.revenue = 0.0;
            this.quantity = 0;
            this.unitPrice = 0.0;
            this.attribute1 = null;
            this.attribute2 = null;
            this.attribute3 = null;
            this.attribute4 = null;
            this.attribute5 = null;
        }

        /// <summary>
        /// A missing nullable value becomes zero: an item with revenue null and quantity 3 gives
        /// revenue 0.0 and quantity 3. Strings are assigned as they are, nulls included.
        /// </summary>
        public MATItemIos(MATItem item)
        {
            this.name = item.name;
            double? nullable1 = item.revenue;
            this.revenue = nullable1.HasValue ? nullable1.GetValueOrDefault() : 0.0;
            int? nullable2 = item.quantity;
            this.quantity = nullable2.HasValue ? nullable2.GetValueOrDefault() : 0;
            double? nullable3 = item.unitPrice;
            this.unitPrice = nullable3.HasValue ? nullable3.GetValueOrDefault() : 0.0;
            this.attribute1 = item.attribute1;
            this.attribute2 = item.attribute2;
            this.attribute3 = item.attribute3;
            this.attribute4 = item.attribute4;
            this.attribute5 = item.attribute5;
        }
    }

    public struct MATPreloadData
    {
        public string appleAdvertisingIdentifier;
        public string appleVendorIdentifier;
        public string publisherId;
        public string siteId;
        public string advertiserId;
        public string offerId;
        public string agencyId;
        public string publisherSub1;
        public string publisherSub2;
        public string publisherSub3;
        public string publisherSub4;
        public string publisherSub5;
        public string publisherRef;
        public string advertiserSub1;
        public string advertiserSub2;
        public string advertiserSub3;
        public string advertiserSub4;
        public string advertiserSub5;
        public string publisherSub;
        public string pingMode;
        public string preinstallSiteId;

        /// <summary>
        /// Every field starts null except publisherSub, which comes from the argument. All fields
        /// are public and can be set afterwards.
        /// </summary>
        public MATPreloadData(string publisherSub)
        {
            this.appleAdvertisingIdentifier = null;
            this.appleVendorIdentifier = null;
            this.publisherId = null;
            this.siteId = null;
            this.advertiserId = null;
            this.offerId = null;
            this.agencyId = null;
            this.publisherSub1 = null;
            this.publisherSub2 = null;
            this.publisherSub3 = null;
            this.publisherSub4 = null;
            this.publisherSub5 = null;
            this.publisherRef = null;
            this.advertiserSub1 = null;
            this.advertiserSub2 = null;
            this.advertiserSub3 = null;
            this.advertiserSub4 = null;
            this.advertiserSub5 = null;
            this.pingMode = null;
            this.preinstallSiteId = null;
            this.publisherSub = publisherSub;
        }
    }
}
