// Stand-in for the MobileAppTracker (MAT) SDK's event record.
namespace MATSDK
{
	public class MATEvent
	{
		public string name;
		public double? revenue;
		public string currencyCode;
		public int? quantity;
		public string itemName;
		public string refId;
		public string eventItem;

		public MATEvent(string name)
		{
			this.name = name;
		}
	}
}
