// Stand-in for the error the DRATADEX in-app billing plugin hands to BUY_FAILED: the store's response code
// as a decimal string.
namespace CommonClass
{
	public class ErrorStateValue
	{
		public string errorValue;
	}
}
