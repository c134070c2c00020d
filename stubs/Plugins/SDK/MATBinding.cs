// Stand-in for the MobileAppTracker (MAT) SDK's binding: its calls measure and send nothing.
namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
		}

		public static void SetPackageName(string packageName)
		{
		}

		public static void SetFacebookEventLogging(bool enable, bool limit)
		{
		}

		public static void SetUserId(string userId)
		{
		}

		public static void MeasureSession()
		{
		}

		public static void MeasureEvent(string eventName)
		{
		}

		public static void MeasureEvent(MATEvent matEvent)
		{
		}
	}
}
