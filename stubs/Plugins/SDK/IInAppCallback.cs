// Stand-in for the store callback of the DRATADEX in-app billing plugin (InAppManager's InAppCB).
namespace CommonClass
{
	public interface IInAppCallback
	{
		void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue);
		void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
		void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
		void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
		void PURCHASE_UPDATED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	}
}
