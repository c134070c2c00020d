/*
 * List item wrapping an on/off state toggle and a localized label. SetUI must run first because it
 * looks up the toggle that every other toggle method uses. State 0 means on and 1 means off, and
 * arbitrary data can be attached to the toggle.
 */
using UnityEngine;

public class Option_ToggleListItem : UIListItemContainer
{
	private const string toggleName = "OptionToggle_ListItem";
	private const string iconName = "Icon";
	private UIStateToggleBtn toggle;
	private UIDynamicLabel label;
	private SpriteText labelText;
	
	public enum TOGGLE_TYPE
	{
		ON = 0,
		OFF
	}
	
	private string textKey = string.Empty;
	
	public void SetInputDelegate(EZValueChangedDelegate input)
	{
		toggle.SetValueChangedDelegate(input);
	}

	public void SetUI(bool value, string textKey)
	{
		toggle = (GetElement(toggleName) as UIStateToggleBtn);
		UpdateValue(value);
		this.textKey = textKey;
		UpdateText();
	}

	public void SetIcon(int icon)
	{
		// Values of zero or below leave the icon group untouched.
		if (icon  > 0)
		{
			Transform iconTrans = Util.GetChild<Transform>(transform, iconName);
			if (iconTrans != null)
			{
				// This includes inactive children and the Icon transform itself, and only the
				// child whose name equals the number stays active. For example, icon 3 shows the
				// child named "3".
				Transform[] iconList = iconTrans.GetComponentsInChildren<Transform>(true);
				for (int i = 0; i < iconList.Length; i++)
				{
					if (iconList[i].name.Equals(icon.ToString()))
						iconList[i].gameObject.SetActive(true);
					else
						iconList[i].gameObject.SetActive(false);
				}
				// Re-enables the Icon parent, which the loop switched off because its own name
				// never matches a number.
				iconTrans.gameObject.SetActive(true);
			}
		}
	}

	public void UpdateText()
	{
		// Tries a UIDynamicLabel first and falls back to a SpriteText at the same path.
		label = Util.GetChild<UIDynamicLabel>(transform, "OptionToggle_ListItem/Text_Option");
		if (label != null)
		{
			label.Text = LocalizedText.GetText(textKey);
		}
		else if (label == null)
		{
			labelText = Util.GetChild<SpriteText>(transform, "OptionToggle_ListItem/Text_Option");
			labelText.Text = LocalizedText.GetText(textKey);
		}
	}

	public void AddData(object data)
	{
		toggle.Data = data;
	}
	
	public object GetData()
	{
		return toggle.Data;
	}

	public void UpdateValue(bool value)
	{
		if (value == true)
			toggle.SetToggleState((int)TOGGLE_TYPE.ON);
		else
			toggle.SetToggleState((int)TOGGLE_TYPE.OFF);
	}

	public void Destroy(EZValueChangedDelegate input)
	{
		toggle.RemoveValueChangedDelegate(input);
		toggle = null;
	}
	
	public bool GetValue()
	{
		// Any state other than 0 reads as off.
		TOGGLE_TYPE type = (TOGGLE_TYPE)toggle.StateNum;
		
		if (type == TOGGLE_TYPE.ON)
			return true;
		return false;
	}
}
