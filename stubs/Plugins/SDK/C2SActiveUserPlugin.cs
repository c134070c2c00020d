// Stand-in for the C2S active-user plugin. Its user-agreement UI is not shown here: starting it answers
// at once that the user agreed, by sending to the named method of the named GameObject. getDID gives the
// did of this machine, the same one the sign-in hub stand-in hands out. The terms page is not shown.
using UnityEngine;

public class C2SActiveUserPlugin
{
	private string m_callbackObject;
	private string m_callbackMethod;

	public void setLogged(bool logged)
	{
	}

	public void setUserAgreeCallback(string objectName, string method)
	{
		m_callbackObject = objectName;
		m_callbackMethod = method;
	}

	public void setEnableUserAgreeUI(int enable)
	{
	}

	public void startEx(int mode)
	{
		if (m_callbackObject == null)
		{
			return;
		}
		GameObject target = GameObject.Find(m_callbackObject);
		if (target != null)
		{
			target.SendMessage(m_callbackMethod, string.Empty);
		}
	}

	/// <summary>
	/// The terms page is not shown here.
	/// </summary>
	public void showUserAgreeTerms()
	{
	}

	public void onApplicationPaused()
	{
	}

	public void onApplicationResumed()
	{
	}

	public string getDID()
	{
		return C2SHub2Plugin.C2SHub.DeviceId.ToString();
	}
}
