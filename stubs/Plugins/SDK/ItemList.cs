// Stand-in for the product entry the DRATADEX in-app billing plugin hands to GET_ITEM_LIST.
namespace CommonClass
{
	public class ItemList
	{
		public string productID;
		public string currencyCode;
	}
}
