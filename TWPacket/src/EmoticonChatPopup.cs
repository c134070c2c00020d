using UnityEngine;

/// <summary>
/// The chat's emoticon picker (Popup_Emoticon, next to the chat UI). Each button puts its emoticon's tag at the
/// end of the text field the picker was opened for; the picker then closes.
/// </summary>
public class EmoticonChatPopup : MonoBehaviour
{
	private UITextField textField;

	public static void OpenPopup(UITextField textField)
	{
		EmoticonChatPopup popup = TWChatUI.Instance.emoticonChatPopup;
		popup.textField = textField;
		popup.gameObject.SetActive(true);

		// The buttons are numbered by their order under the picker, from 1.
		UIButton[] buttons = popup.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].Data = i + 1;
			buttons[i].RemoveInputDelegate(popup.OnEmoticon);
			buttons[i].SetInputDelegate(popup.OnEmoticon);
		}
	}

	private void OnEmoticon(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton button = ptr.targetObj as UIButton;
		if (button != null && textField != null)
			textField.Text = textField.Text + Emoticon.Tag((int)button.Data);

		gameObject.SetActive(false);
	}
}
