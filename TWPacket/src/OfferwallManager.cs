using UnityEngine;

/// <summary>
/// Plugin, callback and activation state are static, so they are shared by every instance.
/// </summary>
public sealed class OfferwallManager : MonoBehaviour, IModuleManager
{
	//////////////////////////////////////////////////////////////////////////////////
	// static area
	
	static private OfferwallManager instance
	{
		get
		{
			// Resolved through ModuleBuilder on every access. The component must sit on
			// ModuleBuilder's GameObject, which buildModule guarantees.
			return ModuleBuilder.instance.GetComponent<OfferwallManager>();
		}
	}
	
	/// <summary>
	/// Starts as true. Only the plugin callback codes -14 and -15 change it.
	/// </summary>
	static private bool m_isActivated = true;
	static public bool IsActivated
	{
		get
		{
			return m_isActivated;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////
	// member area
	
	static private bool isInitialized = false;

	// plugin
	static private C2SOfferwallPlugin offerwallPlugin = null;
	static private OfferwallCallback offerwallCallback = null;
	static private OfferwallRewardCallback offerwallRewardCallback = null;

	//////////////////////////////////////////////////////////////////////////
	// Interface 관련  /////////////////////////////////////////////////////////

	/// <summary>
	/// MonoBehaviour.Start
	/// </summary>
	private void Start ()
	{
		if(isInitialized == false)
		{
			// flag
			isInitialized = true;
			
			DontDestroyOnLoad(this);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// IModuleManager 관련  ////////////////////////////////////////////////////
	
	/// <summary>
	/// Interface
	/// </summary>
	public void startModule()
	{
		// The callback must exist before Initialize passes it to the plugin.
		offerwallCallback = new OfferwallCallback();
		offerwallPlugin = gameObject.AddComponent<C2SOfferwallPlugin>();
		// The plugin is created before it is configured or initialized.
		offerwallPlugin.createPlugin();
		offerwallPlugin.setLogged(false);

		Initialize();
	}
	
	/// <summary>
	/// Interface
	/// </summary>
	public void destroyModule()
	{
		isInitialized = false;
		
		offerwallPlugin.destroy();
		offerwallPlugin = null;
		
		Destroy(this);
	}

	/// <summary>
	/// From Unity. Sent to all game objects when the player pauses.
	/// </summary>
	void OnApplicationPause (bool isPause)
	{
		// Pause events that arrive before startModule or after destroyModule are ignored.
		if (null == offerwallPlugin)
			return;

		if (isPause)
		{
			offerwallPlugin.onActivityPaused();
		}
		else
		{
			offerwallPlugin.onActivityResumed();
		}
	}
	
	// 게스트 체크
	public string getUID()
	{
		string uid = string.Empty;
		// Guests use the id saved under "guest_uid"; everyone else uses the platform uid.
		if( PlayerInfo.isGuest )
		{
			uid = PlayerPrefs.GetString("guest_uid");
		}
		else
		{
			uid = PlayerInfo.current.uidFromServer.ToString();
		}
		
		return uid;
		
	}
	
	/// <summary>
	/// 초기화
	/// </summary>
	static public void Initialize()
	{
		string uid = instance.getUID();
		offerwallPlugin.initialize(uid, true, offerwallCallback);
	}

	/// <summary>
	/// 보여준다
	/// </summary>
	static public void OnShow()
	{
		// While the network is unreachable, confirming the popup calls OnShow again. This repeats
		// until the network state changes.
		if( TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE )
		{
			string title = "txt_error";
			string message = "txt_module_network_unreachable";
			string ok = "txt_confirm";
			NetworkErrorAlertPopupState.ShowConfirmPopup(title, message, ok, delegate() { OnShow(); });
			return;
		}
		
		offerwallPlugin.showEx(TWServerManager.GetLocale());
	}

	/// <summary>
	/// 오퍼월 내부에서 발생한 이벤트에 대한 응답을 받는다
	/// </summary>
	private sealed class OfferwallCallback : C2SOfferwallCallback
	{
		/// <summary>
		/// 오퍼월 이벤트 결과에 따라 활성화 상태를 갱신한다.
		/// </summary>
		/// <param name="result">현재 발생 이벤트 상황</param>
		public void onOfferwallCallback(int result)
		{
			// Only -14 and -15 change the activation state; every other code leaves it as it is.
			switch (result)
			{
				case -11 :
					break;
				
				case -12 :
					break;
				
				case -14 :
					OfferwallManager.m_isActivated = true;
					break;
				
				case -15 :
					OfferwallManager.m_isActivated = false;
					break;
				
				default :
					break;
			}
		}
	}

	/// <summary>
	/// 서버로부터 오퍼월 보상을 받는다.
	/// </summary>
	private sealed class OfferwallRewardCallback : C2SOfferwallRewardCallback
	{
		/// <summary>
		/// 오퍼월 reward 를 받는다
		/// </summary>
		/// <param name="error">발생한 error 에 대한 code</param>
		/// <param name="errorMessage">error 에 대한 가공된 message</param>
		/// <param name="result">보상 결과 코드</param>
		/// <param name="eventID">접속한 유저에게 오퍼월 지급 이벤트에서 배정된 ID</param>
		/// <param name="assetCode">보상이 fyber 기준에서 어떠한 경우인지</param>
		/// <param name="assetAmount">보상 갯수</param>
		public void onOfferwallRewardCallback(int error, string errorMessage, int result, string eventID, string assetCode, int assetAmount)
		{
			switch (result)
			{
				case 4 :
					break;

				case 2 :
					break;

				case 3 :
					break;

				case 1 :
					break;

				default :
					break;
			}
		}
	}
}
