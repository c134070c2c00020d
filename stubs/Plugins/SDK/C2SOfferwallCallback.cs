// Stand-in for the event callback of the C2S offerwall plugin (OfferwallManager's OfferwallCallback).
public interface C2SOfferwallCallback
{
	void onOfferwallCallback(int result);
}
