/*
 * Gives the game one set of device queries and actions. NativeInterface declares them, and
 * NativeBridgeInterface answers them on Android by calling same-named methods on the current Unity
 * activity through JNI. GetInstance creates the bridge on first use and returns that same object
 * afterwards. Most members pass their arguments to Java and return its result directly, so each
 * string given to Call must match a Java method name and the type given to Call must match what it
 * returns. A few members are answered in C# instead.
 */
using System;
using UnityEngine;

public abstract class NativeInterface
{
    public abstract string GetAppVersion();
    public abstract string GetAppID();
    public abstract long GetFreeSize();
    public abstract long GetMemUsage();
    public abstract bool OpenApp(string APPScheme, string AppDownloadUrl);
    public abstract string GetDeviceName();
    public abstract void InviteMesseage(string Message);
    public abstract Int32 GetTimeZone();
    public abstract string GetTimeZoneID();

	public abstract int GetTimeZoneTime(string serverTimeZone, string timeZoneId);
	public abstract void SetServerTimeZone(string timeZoneId);
	public abstract void SetLocalServerTimeZone(string timeZoneId);
	public abstract void SetUtcTimeZone(string timeZoneId);
	public abstract int GetTimeUtcToLocalServer(long utcTime);
	public abstract int GetTimeUtcToServer(long utcTime);
    public abstract string GetCouponString();
    public abstract string GetISO639_2LanguageCode();
    public abstract String GetCountryCode();    
    public abstract void DeviceVibrate();

    /// <summary>
    /// 사용가능한 영역의 폴더 풀 path를 가져온다.(내부 메모리)
    /// </summary>
    /// <returns></returns>
    public abstract string GetInternalMemoryPath();

    /// <summary>
    /// 사용가능한 영역의 폴더 풀 path를 가져온다.(외부 메모리)
    /// </summary>
    /// <returns></returns>
    public abstract string GetExternalMemoryPath();


    public abstract long GetMemoryCapacity(string memory_folder_path);

    public abstract bool IsExistDir(string dir_full_path);    
}


public class NativeBridgeInterface : NativeInterface
{
    /// <summary>
    /// Created lazily by GetInstance; the constructor is public, so other instances can still be
    /// made.
    /// </summary>
    private static NativeBridgeInterface inst = null; 

	/// <summary>
	/// The current activity object; every bridged call is made on it.
	/// </summary>
	private AndroidJavaObject jo;

	public NativeBridgeInterface()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

    public static NativeBridgeInterface GetInstance()
    {
		if( inst == null) 
		{
			inst = new NativeBridgeInterface();	
		}
		
        return inst;
    }

	public override string GetAppVersion()
	{
		return jo.Call<string>("getAppVersion");
	}

    public override string GetAppID()
    {
        // Not asked of Java: the ID comes from the C2SHub plugin constant.
        return C2SHub2Plugin.C2SHub.APP_ID;
    }

	public override long GetFreeSize()
	{
		return jo.Call<long>("getFreeSize");
	}

    public override long GetMemUsage()
    {
        // Private memory of this process in whole megabytes; integer division drops the remainder,
        // e.g. 158,000,000 bytes gives 150.
        return System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64 / (1024 * 1024);
    }

	public override bool OpenApp(string APPScheme, string AppDownloadUrl)
	{
		bool appStateRunning = jo.Call<bool>("openApp", APPScheme, AppDownloadUrl);
		return appStateRunning;
	}

	public override string GetDeviceName()
	{
		return jo.Call<string>("getDeviceName");
	}
	

	public override void InviteMesseage(string Message)	
	{
		jo.Call("inviteBySMS", Message);
	}	

	public override Int32 GetTimeZone()
	{
		// Answered without the bridge: the offset is always 0 here, and GetTimeZoneID returns an
		// empty string.
		return 0;
	}

    public override string GetTimeZoneID()
    {
        return string.Empty;
    }

	public override int GetTimeZoneTime(string serverTimeZone, string timeZoneId)
	{
		// Time conversions happen entirely on the Java side; C# only passes the time zone IDs and
		// UTC values through.
		return jo.Call<int>("getTimeZoneTime",serverTimeZone, timeZoneId);
	}

	public override void SetServerTimeZone(string timeZoneId)
	{
		jo.Call("setServerTimeZone",timeZoneId);
	}

	public override void SetLocalServerTimeZone(string timeZoneId)
	{
		jo.Call("setLocalServerTimeZone",timeZoneId);
	}

	public override void SetUtcTimeZone(string timeZoneId)
	{
		jo.Call("setUtcTimeZone",timeZoneId);
	}

	public override int GetTimeUtcToLocalServer(long utcTime)
	{
		return jo.Call<int>("getTimeUtcToLocalServer",utcTime);
	}

	public override int GetTimeUtcToServer(long utcTime)
	{
		return jo.Call<int>("getTimeUtcToServer",utcTime);
	}

	//쿠폰기능
	//Android	
	public override string GetCouponString() 
	{
		return jo.Call<string>("GetCouponString");
	}

	public override string GetISO639_2LanguageCode()
	{
		// LanguageCode.GetLanguageCode relies on this for its ISO case and normalizes the result.
		return jo.Call<string>("GetISO639_2LanguageCode");
	}

	public override string GetCountryCode()
	{
		return jo.Call<string>("GetCountryCode");
	}

	public override void DeviceVibrate()
	{
		bool is_failed_vibrate = jo.Call<bool>("DeviceVibrate");
		
		// mobile_plugin을 통한 vibrate 호출이 실패할 경우 unity에서 제공하는 Handheld로 vibrate 호출
		if (is_failed_vibrate == false)
		{
			Handheld.Vibrate();
		}
	}

    public override string GetInternalMemoryPath()
    {
        return jo.Call<string>("GetInternalMemoryPath");
    }

    public override string GetExternalMemoryPath()
    {
        return jo.Call<string>("GetExternalMemoryPath");
    }

    public override long GetMemoryCapacity(string memory_folder_path)
    {
        return jo.Call<long>("GetMemoryCapacity", memory_folder_path);
    }

    /// <summary>
    /// FileExist, GetFileLength and the two SetJson methods are not in NativeInterface, so callers
    /// reach them through the concrete type that GetInstance returns.
    /// </summary>
    public bool FileExist(string file_full_path)
    {
        return jo.Call<bool>("FileExist", file_full_path);
    }

    public long GetFileLength(string file_full_path)
    {
        return jo.Call<long>("GetFileLength", file_full_path);
    }

    public void SetJsonServerInfo(string url)
    {
        jo.Call("setJsonServerInfo", url);
    }

    public void SetJsonSurveyInfo(string url)
    {
        jo.Call("setJsonSurveyInfo", url);
    }

    public override bool IsExistDir(string dir_full_path)
    {
        // Null or empty paths return false without crossing into Java.
        if (string.IsNullOrEmpty(dir_full_path))
        {
            return false;
        }

        return jo.Call<bool>("IsExistDir", dir_full_path);
    }
}
