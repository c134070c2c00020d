using System.Collections;
using UnityEngine;

/// <summary>
/// One chat line shown as a notice over the game (Prefabs/NoticePopup) while the chat itself is closed. It
/// closes itself when its time (info.autoCloseTime, seconds) has run out, unless the chat lines are set to
/// stay; TWChatUI then removes it.
/// </summary>
public class ChatNotifyPopup : MonoBehaviour
{
	public NotifyInfo info;
	public bool isActive = true;

	private IEnumerator closeRoutine;

	/// <summary>
	/// A tap on the line is handed to onTouch, with data as the button's Data.
	/// </summary>
	public void Init(string message, float deltaTime, object data, EZInputDelegate onTouch, string underLine, Color underLineColor)
	{
		info = new NotifyInfo(message, deltaTime, data, underLine, underLineColor);
		isActive = true;

		UIDynamicLabel label = GetComponentInChildren<UIDynamicLabel>();
		if (label != null)
			label.Text = message;

		UIButton button = GetComponentInChildren<UIButton>();
		if (button != null)
		{
			button.Data = data;
			button.SetInputDelegate(onTouch);
		}

		RefreshCoroutines();
	}

	public void OnOpenAni()
	{
		if (GetComponent<Animation>() != null)
			GetComponent<Animation>().Play();
	}

	// Stops the automatic close, while the chat lines are set to stay on screen.
	public void ClearCoroutines()
	{
		if (closeRoutine != null)
			StopCoroutine(closeRoutine);
		closeRoutine = null;
	}

	// Starts the automatic close again with the time left in info.
	public void RefreshCoroutines()
	{
		ClearCoroutines();
		if (UserDataManager.GetCurrentUserData.IsToggleChattingLine)
			return;

		closeRoutine = CloseAfterTime();
		StartCoroutine(closeRoutine);
	}

	public void StopEmoticonAni()
	{
		foreach (Animation ani in GetComponentsInChildren<Animation>(true))
		{
			if (ani.gameObject != gameObject)
				ani.Stop();
		}
	}

	public void DestoryNotify()
	{
		ClearCoroutines();
		isActive = false;
		Destroy(gameObject);
	}

	private IEnumerator CloseAfterTime()
	{
		while (info.autoCloseTime > 0f)
		{
			yield return null;
			info.autoCloseTime -= Time.deltaTime;
		}
		isActive = false;
		closeRoutine = null;
		TWChatUI.Instance.RefreshNotifies();
	}
}
