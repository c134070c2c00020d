// Stand-in for the reward callback of the C2S offerwall plugin (OfferwallManager's OfferwallRewardCallback).
public interface C2SOfferwallRewardCallback
{
	void onOfferwallRewardCallback(int error, string errorMessage, int result, string eventID, string assetCode, int assetAmount);
}
