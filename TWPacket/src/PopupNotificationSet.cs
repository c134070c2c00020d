using System;

/// <summary>
/// The push-notification settings of the signed-in account as the server holds them; the
/// settings are kept in the current user data.
/// </summary>
public class PopupNotificationSet
{
	private static PopupNotificationSet ms_current = new PopupNotificationSet();

	public static PopupNotificationSet Current
	{
		get { return ms_current; }
	}

	/// <summary>
	/// Takes the server's do-not-disturb block and per-type settings into the current user data.
	/// </summary>
	public void StartPopupNotiServerInfo(JSONObject serverInfo)
	{
		if (serverInfo == null || serverInfo.type == JSONObject.Type.NULL)
			return;
		UserDataManager.GetCurrentUserData.SetPushSetting(serverInfo);
	}
}
