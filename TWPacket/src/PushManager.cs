using UnityEngine;
using System;

/// <summary>
/// Wraps the push plugin. Local pushes are filtered against the player's sleep window before they
/// are registered.
/// </summary>
public sealed class PushManager : MonoBehaviour, IModuleManager
{
	//////////////////////////////////////////////////////////////////////////////////
	// static area
	private static PushManager _instance;
	
	public static PushManager instance
	{
		get
		{
			// Cached after the first lookup, which needs ModuleBuilder to exist.
			if(_instance == null)
			{
				// find
				_instance = ModuleBuilder.instance.GetComponent<PushManager>();
			}
			
			return _instance;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////
	// member area
	private static bool isInitialized = false;
	
	// Plugin
	private PushCallback pushCallback;
	private C2SPushPlugin pushPlugin;
	
	//////////////////////////////////////////////////////////////////////////
	// Interface 관련  /////////////////////////////////////////////////////////
	
	/// <summary>
	/// MonoBehaviour.Start
	/// </summary>
	private void Start()
	{
		if(isInitialized == false)
		{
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
		pushCallback = new PushCallback();
		
		// init plugin
		pushPlugin = gameObject.AddComponent<C2SPushPlugin>();
		pushPlugin.createPlugin();
		pushPlugin.setUseThirdPartyPush(false);
		pushPlugin.setLogged(false);
		pushPlugin.setUseTestServer(false);
		// All configuration and the callback registration happen before start() below.
		pushPlugin.registerUnityCallbackHandler(pushCallback);
		
		// gcm, local push
		pushPlugin.setOperationLocalPushOnRunning(false);
		pushPlugin.setOperationGCMPushOnRunning(false);
		
		// run
		pushPlugin.start();
	}
	
	/// <summary>
	/// Interface
	/// </summary>
	public void destroyModule()
	{
		isInitialized = false;
		
		// plugin
		pushPlugin.unRegisterUnityCallbackHandler();
		pushPlugin.destroy();
		pushPlugin = null;
		
		Destroy(this);
	}
	
	public static string GetRegistrationID()
	{
		return instance.pushPlugin.getRegistrationId();
	}
	
	public static void RegisterLocalPush(int pushId, string title, string msg, string ticker, string type, string icon, string sound, string active, long after, GarsaTo.TWPushType.REGISTER_TYPE registerType)
	{
		// Pushes that would land inside the sleep window are dropped.
		if( IsResgister( after, registerType ) == false )
		{
			return;
		}
		
		instance.pushPlugin.registerLocalpush((int)pushId, title, msg, ticker, "bar", string.Empty, string.Empty, "app", (long)after);
	}
	
	/// <summary>
	/// Registers the push of this type to fire when its wait ends, offset seconds later: the recharge
	/// pushes when the points are full again, the league pushes when the league ends. A type whose
	/// wait is over or unknown to the client registers nothing. Title and text come from the text
	/// table ("PushManager_Title", "PushManager_" + the type's name).
	/// </summary>
	public static void RegisterLocalPush(PUSH_TYPE type, int offset = 0)
	{
		long after = GetLocalPushWait(type);
		if (after <= 0)
		{
			return;
		}
		after += offset;

		string title = LocalizedText.GetText("PushManager_Title");
		string msg = LocalizedText.GetText("PushManager_" + type.ToString());
		RegisterLocalPush((int)type, title, msg, msg, "bar", string.Empty, string.Empty, "app", after, GarsaTo.TWPushType.REGISTER_TYPE.FORCE);
	}

	/// <summary>
	/// Seconds until the push of this type is due; 0 when it is not (points full, no league time).
	/// </summary>
	private static long GetLocalPushWait(PUSH_TYPE type)
	{
		UserStat us = UserStat.MyStat;
		switch (type)
		{
		case PUSH_TYPE.AP_RECHARGED:
			return RechargeWait(us.Energy, us.EnergyDefaultLimit, us.EnergyPlusTime, us.APRemainTime);
		case PUSH_TYPE.BP_RECHARGED:
			return RechargeWait(us.BP, us.BPDefaultLimit, us.BPPlusTime, us.BPRemainTime);
		case PUSH_TYPE.EP_RECHARGED:
			return RechargeWait(us.EFarmingP, us.EFarmingPDefaultLimit, us.EFarmingPPlusTime, us.EFremainTime);
		case PUSH_TYPE.JP_RECHARGED:
			return RechargeWait(us.JFarmingP, us.JFarmingPDefaultLimit, us.JFarmingPPlusTime, us.JFremainTime);
		case PUSH_TYPE.ARENA_END:
			return RankData.Instance.refresh_remain_time_pvp;
		case PUSH_TYPE.BOSSRAID_END:
			return Game.bossRaid.refreshRemainTime;
		}
		return 0;
	}

	/// <summary>
	/// Seconds until value refills to limit: the running period, then one full period a missing point
	/// after the first.
	/// </summary>
	private static long RechargeWait(int value, int limit, int plusTime, int remainTime)
	{
		if (value >= limit)
		{
			return 0;
		}
		return remainTime + (long)(limit - value - 1) * plusTime;
	}

	/// <summary>
	/// FORCE always registers. Otherwise this returns true only when the fire time (now plus after,
	/// in seconds of the day) lies outside the sleep window.
	/// </summary>
	private static bool IsResgister( long after, GarsaTo.TWPushType.REGISTER_TYPE registerType )
	{
		// 무료 체력 회복을 켠 경우 수면 시간과 죽었을 때 회복시간외에는 push를 KILL한다.
		if( registerType == GarsaTo.TWPushType.REGISTER_TYPE.FORCE)
		{
			return true;
		}
			
		// Sleep start is shifted by the client time zone. A negative result is wrapped once, so
		// the sum must stay above -ONEDAY_SECONDS_TIMEZONES.
		int UserSleepTime = UserDataManager.GetCurrentUserData.DoNotDisturbBeginTime + OptionPushSettingPopupState.GetGMTTime(false);
		
		if( UserSleepTime < 0 )
		{
			UserSleepTime = DEF.SECONDS_PER_DAY + UserSleepTime;
		}
		
		// Wake time is sleep start plus the UserWakeUpTime length. Only a value past one day
		// wraps; a value exactly equal stays.
		int UserWakeTime = UserSleepTime + UserDataManager.GetCurrentUserData.DoNotDisturbEndTime;
		
		if( UserWakeTime > DEF.SECONDS_PER_DAY )
		{
			UserWakeTime = UserWakeTime - DEF.SECONDS_PER_DAY;
		}
		
		int nowHour = DateTime.Now.Hour;
		int nowMinute = DateTime.Now.Minute;
		int nowSecond = DateTime.Now.Second;
		int nowSecondTime = (nowHour * 3600) + (nowMinute * 60) + nowSecond;
		// Current local time of day plus the delay, reduced modulo one day.
		int checkTime = nowSecondTime + (int)after;
		checkTime = checkTime % DEF.SECONDS_PER_DAY;
		
		bool isInSleepTime = false;
		
		// When sleep start is later than wake time, the window crosses midnight. The [wake, sleep]
		// range is then the awake part, so the result is inverted.
		if( UserSleepTime > UserWakeTime )
		{
			isInSleepTime = true;
		}
		
		int checkValue_start = Mathf.Min( UserSleepTime, UserWakeTime );
		int checkValue_end = Mathf.Max( UserSleepTime, UserWakeTime );
		bool isRegister = false;
		
		// Bounds are inclusive. For example, sleep 3600 and length 25200 give a window of
		// 3600..28800: a push due at 18000 or 28800 is dropped, one due at 32400 is kept.
		if( checkTime >= checkValue_start && checkTime <= checkValue_end)
		{
			isRegister = false;
		}
		else
		{
			isRegister = true;
		}
		
		if( isInSleepTime == true)
		{
			isRegister = !isRegister;
		}
		return isRegister;
	}
	
	public static void UnRegisterLocalPush(PUSH_TYPE type)
	{
		// Uses the enum value as the push id, so it only removes a push registered with that same
		// id.
		instance.pushPlugin.unRegisterLocalpush( (int)type );
	}
	
	public static void SetRemotePushOn(bool isOn)
	{
		instance.pushPlugin.setPush(isOn ? 3 : 2);
	}
	
	/// <summary>
	/// These values serve as local push ids.
	/// </summary>
	public enum PUSH_TYPE
	{
		AP_RECHARGED = 100,
		BP_RECHARGED = 200,
		EP_RECHARGED = 300,
		JP_RECHARGED = 400,
		TOWER_END = 500,
		ARENA_END = 600,
		BOSSRAID_END = 700,
		SUMMON_HERO = 800,
		SPECIAL_GIFT = 900,
		EXPLORE_END = 1000,
	}
	
	
	//////////////////////////////////////////////////////////////////////////
	// PushCallback 관련  //////////////////////////////////////////////////////
	
	private sealed class PushCallback : C2SPushCallback
	{
		public void onReceivedGCMPush(int pushID, int remainPushCallback)
		{
		}
		
		public void onReceivedLocalPush(int pushID, int remainPushCallback)
		{
		
		}
	}
}
