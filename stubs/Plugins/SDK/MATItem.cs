// Stand-in for the MobileAppTracker (MAT) SDK's item record, whose unset numbers are null (see MATItemIos).
namespace MATSDK
{
	public struct MATItem
	{
		public string name;
		public double? revenue;
		public int? quantity;
		public double? unitPrice;
		public string attribute1;
		public string attribute2;
		public string attribute3;
		public string attribute4;
		public string attribute5;
	}
}
