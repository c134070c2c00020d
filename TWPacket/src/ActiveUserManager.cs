/*
 * Wraps one static C2SActiveUserPlugin that is created on first access. startModule configures it,
 * pause and resume are forwarded to it, and destroyModule drops it so the next access builds a new
 * one.
 */
using UnityEngine;
public sealed class ActiveUserManager : MonoBehaviour, IModuleManager
{
	private static C2SActiveUserPlugin _activeUser;

	public static bool ActiveUserInitialized;

	private static bool isInitialized = false;

	public static C2SActiveUserPlugin activeUser
	{
		get
		{
			if (_activeUser == null)
			{
				_activeUser = new C2SActiveUserPlugin();
			}
			return _activeUser;
		}
	}

	private void Start()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			Object.DontDestroyOnLoad(this);
		}
	}

	public void startModule()
	{
		activeUser.setLogged(false);
		// Names this object and its private UserAgreeCallback as the target for user-agreement
		// results; that callback sends the game back to the title.
		activeUser.setUserAgreeCallback(base.gameObject.name, "UserAgreeCallback");
		activeUser.setEnableUserAgreeUI(0);
	}

	public void StartUserAgreeProcess()
	{
		activeUser.startEx(0);
	}

	private void OnApplicationPause(bool isPause)
	{
		// Reads the field rather than the property, so a pause before any use does not create the
		// plugin.
		if (_activeUser == null)
		{
			return;
		}
		if (isPause)
		{
			activeUser.onApplicationPaused();
		}
		else
		{
			activeUser.onApplicationResumed();
		}
	}

	public void destroyModule()
	{
		isInitialized = false;
		_activeUser = null;
		Object.Destroy(this);
	}

	public void setLogged(bool bLogged)
	{
		activeUser.setLogged(bLogged);
	}

	private void UserAgreeCallback(string msg)
	{
		Game.GoToTitle();
	}

	private void ActiveUserCallback(string msg)
	{
		string dID = _activeUser.getDID();
	}
}
