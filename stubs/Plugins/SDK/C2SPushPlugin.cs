// Stand-in for the C2S push plugin. Nothing is delivered here: the registration id is made on this
// machine when the plugin starts, local notifications are recorded in localPushes by id (and removed
// again), and the remote-push setting is kept in pushSetting.
using System;
using System.Collections.Generic;
using UnityEngine;

public class C2SPushPlugin : MonoBehaviour
{
	public readonly Dictionary<int, (string title, string message, long after)> localPushes = new Dictionary<int, (string title, string message, long after)>();
	public int pushSetting;

	private C2SPushCallback m_callback;
	private string m_registrationId = string.Empty;

	public void createPlugin()
	{
	}

	public void setUseThirdPartyPush(bool use)
	{
	}

	public void setLogged(bool logged)
	{
	}

	public void setUseTestServer(bool use)
	{
	}

	public void registerUnityCallbackHandler(C2SPushCallback callback)
	{
		m_callback = callback;
	}

	public void unRegisterUnityCallbackHandler()
	{
		m_callback = null;
	}

	public void setOperationLocalPushOnRunning(bool operate)
	{
	}

	public void setOperationGCMPushOnRunning(bool operate)
	{
	}

	public void start()
	{
		m_registrationId = Guid.NewGuid().ToString("N");
	}

	public void destroy()
	{
		localPushes.Clear();
	}

	public string getRegistrationId()
	{
		return m_registrationId;
	}

	public void registerLocalpush(int pushId, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
	{
		localPushes[pushId] = (title, msg, after);
	}

	public void unRegisterLocalpush(int pushId)
	{
		localPushes.Remove(pushId);
	}

	/// <summary>
	/// PushManager sends 3 for on and 2 for off.
	/// </summary>
	public void setPush(int setting)
	{
		pushSetting = setting;
	}
}
