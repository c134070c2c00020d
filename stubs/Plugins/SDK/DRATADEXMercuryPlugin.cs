// Stand-in for the DRATADEX Mercury (notice and event board) plugin, which MercuryManager drives for the
// village's notice and event icons. There are no notices here: showing a board (the event icon's tap) opens
// nothing, and a badge request is never answered, as the native side does when nothing is unread.
using UnityEngine;

public class DRATADEXMercuryPlugin : MonoBehaviour
{
	public void createPlugin()
	{
	}

	public void setCallback(IMercuryCallback callback)
	{
	}

	public void setIsUsingStaging(bool staging)
	{
	}

	public void setLog(bool log)
	{
	}

	public void setUid(string uid)
	{
	}

	public void mercuryShowEx(string uid, int showType, string locale)
	{
	}

	public void mercuryGetBadge(int badgeType)
	{
	}

	public void setPaused()
	{
	}

	public void setResumed()
	{
	}
}
