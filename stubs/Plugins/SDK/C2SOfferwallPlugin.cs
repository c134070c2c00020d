// Stand-in for the C2S offerwall plugin. There is nothing to offer here: showing the offerwall opens
// nothing and no event or reward is ever answered.
using UnityEngine;

public class C2SOfferwallPlugin : MonoBehaviour
{
	public void createPlugin()
	{
	}

	public void setLogged(bool logged)
	{
	}

	public void initialize(string uid, bool enable, C2SOfferwallCallback callback)
	{
	}

	public void showEx(string locale)
	{
	}

	public void onActivityPaused()
	{
	}

	public void onActivityResumed()
	{
	}

	public void destroy()
	{
	}
}
