// Stand-in for the store-target selection callback of the DRATADEX in-app billing plugin.
namespace CommonClass
{
	public interface ISelectTargetCallback
	{
		void TARGETING_SUCCESS(int target);
		void TARGETING_FAILED(int error);
	}
}
