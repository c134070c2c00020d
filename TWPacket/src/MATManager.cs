/*
 * Sets up MAT SDK measurement. Awake stores the advertiser ID, conversion key and package name,
 * and makes sure a persistent MobileAppTracker object with MATDelegate exists. startModule passes
 * these values to MATBinding and measures a session, and each resume measures another. The static
 * helpers attach the user ID and send tutorial and purchase events.
 */
using UnityEngine;
using MATSDK;

public sealed class MATManager : MonoBehaviour, IModuleManager
{
	string MAT_ADVERTISER_ID;
	string MAT_CONVERSION_KEY;
	string MAT_PACKAGE_NAME;
	
	#region init
	void  Awake  ()
	{
		MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
		MAT_CONVERSION_KEY = "YOUR_MAT_CONVERSION_KEY";
		MAT_PACKAGE_NAME = "com.galrarex.wondertactics.normal.freefull.google.global.android.common";
		
		MATDelegateInit();
	}
	
	/// <summary>
	/// Unity's bool conversion of the Find result is false when no such object exists, so the
	/// delegate object is created once and kept across scene loads.
	/// </summary>
	private void MATDelegateInit()
	{
		//init이 되어있으면 MobileAppTracker가 존재
		if(GameObject.Find("MobileAppTracker")==false)
		{
			//그런데 null이면 새로 만들어줌
			GameObject go = new GameObject("MobileAppTracker");
			MATDelegate mMATDelegate = go.AddComponent<MATDelegate>();
			DontDestroyOnLoad(go);
		}
	}
	#endregion
	
	#region Start
	
	private static bool isInitialized = false;
	void Start()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			DontDestroyOnLoad(this);
		}
	}
	#endregion
	
	#region IModule
	public void startModule()
	{
		MATBinding.Init(MAT_ADVERTISER_ID, MAT_CONVERSION_KEY);
		MATBinding.SetPackageName(MAT_PACKAGE_NAME);
		MATBinding.SetFacebookEventLogging(true, false);
		
		MeasureSession();
	}
	
	public void destroyModule()
	{
		isInitialized = false;
		GameObject.Destroy (this);
	}

	/// <summary>
	/// Guests use the stored guest_uid, others the server UID. A session is measured right after
	/// the ID is set.
	/// </summary>
	public static void SetUID()
	{
		string tUID = "0";
		if (PlayerInfo.isGuest == true)
			tUID = PlayerPrefs.GetString("guest_uid");
		else
			tUID = PlayerInfo.current.uidFromServer.ToString();
		MATBinding.SetUserId(tUID);
		MATBinding.MeasureSession();
	}
	
	//사실 추가코드가 필요 없지만 일관성을 위해
	private void OnApplicationPause(bool isPause)
	{
		// Called on iOS and Android only
		if(!isInitialized) return;
		if ( ! isPause )
		{
			MeasureSession();
		}
	}
	#endregion
	
	//이벤트 정의
	public enum EventType
	{
		Login,
		Tutorial,
	}
	
	void MeasureSession()
	{
		MATBinding.MeasureSession();
	}
	
	/// <summary>
	/// Login is accepted but sends nothing; only Tutorial produces an event.
	/// </summary>
	public static void MeasureEvent(EventType type)
	{
		switch(type)
		{
            //login은 사용하지 않음
		case EventType.Login:
			break;
		case EventType.Tutorial:
			MATBinding.MeasureEvent("Tutorial Complete");
			break;
		}
	}
	
	//구매 트랙킹 : 이벤트 트랙킹 및 구매
	public static void MATSendPayment(string itemName, int quantity, string currencyCode, double revenue, string additionalInfo)
	{
		// refId is always the fixed text "Purchase", and additionalInfo goes into eventItem.
		var mEvent = new MATEvent("Purchase")
		{
			revenue				= revenue,
				currencyCode	= currencyCode,
				quantity		= quantity,
				itemName		= itemName,
				refId			= "Purchase",
				eventItem		= additionalInfo,
		};
		
		MATBinding.MeasureEvent(mEvent);
	}
}
