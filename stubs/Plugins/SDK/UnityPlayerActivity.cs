// Stand-in for the game's Android activity (com.unity3d.player.UnityPlayer.currentActivity): the native side
// that NativeBridgeInterface and TWNetwork.NetworkState call through AndroidJavaObject. There is no device
// here: it answers from this machine (its folders, files, clock, language and region, the engine's network
// reachability). A program installs it once, before the client first asks for the activity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class UnityPlayerActivity
{
	public const string AppVersion = "1.0.0";

	private static readonly Dictionary<string, string> s_timeZones = new Dictionary<string, string>();

	/// <summary>The coupon the player typed on the native side, handed to the game once (GetCouponString), then empty.</summary>
	public static string Coupon = string.Empty;

	public static void Install()
	{
		AndroidJavaObject.Register("com.unity3d.player.UnityPlayer.currentActivity", Call);
	}

	private static object Call(string method, object[] args)
	{
		switch (method)
		{
		case "checkNetworkState":
			return (int)Application.internetReachability;
		case "getAppVersion":
			return AppVersion;
		case "getFreeSize":
		case "GetMemoryCapacity":
			return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(args.Length > 0 ? (string)args[0] : Application.persistentDataPath))).AvailableFreeSpace;
		case "openApp":
			Debug.Log("openApp: " + args[0] + " " + args[1]);
			return false;
		case "getDeviceName":
			return Environment.MachineName;
		case "GetInternalMemoryPath":
		case "GetExternalMemoryPath":
			return Application.persistentDataPath;
		case "FileExist":
			return File.Exists((string)args[0]);
		case "GetFileLength":
			return File.Exists((string)args[0]) ? new FileInfo((string)args[0]).Length : 0L;
		case "IsExistDir":
			return Directory.Exists((string)args[0]);
		case "GetCouponString":
			string coupon = Coupon;
			Coupon = string.Empty;
			return coupon;
		case "GetISO639_2LanguageCode":
			// A machine without a language (the invariant culture) answers English, as a device has one.
			return CultureInfo.CurrentCulture.Name.Length > 0 ? CultureInfo.CurrentCulture.ThreeLetterISOLanguageName : "eng";
		case "GetCountryCode":
			return CultureInfo.CurrentCulture.Name.Length > 0 ? new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName : "US";
		case "DeviceVibrate":
			return false;
		case "setServerTimeZone":
		case "setLocalServerTimeZone":
		case "setUtcTimeZone":
			s_timeZones[method] = (string)args[0];
			return null;
		case "getTimeZoneTime":
			return (int)(OffsetOf((string)args[1]) - OffsetOf((string)args[0])).TotalSeconds;
		case "getTimeUtcToServer":
			return (int)((long)args[0] + OffsetOf(TimeZoneOf("setServerTimeZone")).TotalSeconds);
		case "getTimeUtcToLocalServer":
			return (int)((long)args[0] + OffsetOf(TimeZoneOf("setLocalServerTimeZone")).TotalSeconds);
		default:
			Debug.Log("UnityPlayerActivity: " + method);
			return null;
		}
	}

	private static string TimeZoneOf(string setter)
	{
		string id;
		return s_timeZones.TryGetValue(setter, out id) ? id : "UTC";
	}

	// The zone's offset from UTC now; a zone this machine doesn't know counts as UTC.
	private static TimeSpan OffsetOf(string timeZoneId)
	{
		try
		{
			return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).GetUtcOffset(DateTime.UtcNow);
		}
		catch (Exception)
		{
			return TimeSpan.Zero;
		}
	}
}
