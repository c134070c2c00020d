// Stand-in for the licence-check callback of the DRATADEX in-app billing plugin.
namespace CommonClass
{
	public interface ILicenseCallback
	{
		void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
		void AUTHORIZE_LICENSE_FAILED(object stateValue);
	}
}
