/*
 * Wraps one option list row: a two-state toggle button with a main label and a sub-text, letting a
 * caller set and read the checked state, texts, clipping and an attached data object. SetUIText
 * must run first, because it looks up the toggle that the other toggle methods use.
 */
using UnityEngine;
public sealed class Option_ToggleListItemNormal : MonoBehaviour
{
	/// <summary>
	/// Toggle state indices: state 0 is on and state 1 is off.
	/// </summary>
	public enum TOGGLE_TYPE
	{
		On = 0,
		Off = 1
	}

	private UIStateToggleBtn toggle;
	private UIDynamicLabel label;
	private SpriteText labelText;
	private SpriteText subText;
	private EZValueChangedDelegate inputDel;
	private string textValue = string.Empty;
	private string subTextValue = string.Empty;

	public void SetInputDelegate(EZValueChangedDelegate input)
	{
		this.inputDel = input;
		this.toggle.SetValueChangedDelegate(input);
	}

	public void SetUIText(bool value, string text, string subText)
	{
		this.toggle = Util.GetChild<UIStateToggleBtn>(base.transform, "OptionToggle_ListItem");
		this.UpdateValue(value);
		this.UpdateText(text, subText);
	}

	public void UpdateCliping(Rect3D clipRect)
	{
		this.label = Util.GetChild<UIDynamicLabel>(base.transform, "OptionToggle_ListItem/Text_Option");
		if (this.label != null)
		{
			this.label.UpdateClipping(clipRect);
		}
	}

	public void UpdateText()
	{
		// Reapplies the stored texts.
		this.UpdateText(this.textValue, this.subTextValue);
	}

	public void UpdateText(string text, string subText)
	{
		this.textValue = text;
		this.subTextValue = subText;
		this.label = Util.GetChild<UIDynamicLabel>(base.transform, "OptionToggle_ListItem/Text_Option");
		// The main text goes to a UIDynamicLabel if one is found, otherwise to a SpriteText at the
		// same path.
		if (this.label != null)
		{
			this.label.Text = text;
		}
		else if (this.label == null)
		{
			this.labelText = Util.GetChild<SpriteText>(base.transform, "OptionToggle_ListItem/Text_Option");
			this.labelText.Text = text;
		}
		Util.SetLocalize(base.transform, "OptionToggle_ListItem/Text_Time", subText);
	}

	public void AddData(object data)
	{
		this.toggle.Data = data;
	}

	public object GetData()
	{
		return this.toggle.Data;
	}

	public void UpdateValue(bool value)
	{
		if (value)
		{
			this.toggle.SetToggleState(0);
		}
		else
		{
			this.toggle.SetToggleState(1);
		}
	}

	public void Destroy()
	{
		// Unregisters the delegate set by SetInputDelegate before dropping the references.
		this.toggle.RemoveValueChangedDelegate(this.inputDel);
		this.toggle = null;
		this.inputDel = null;
	}

	public bool GetValue()
	{
		// Any state other than 0 reads as false.
		if ((TOGGLE_TYPE)this.toggle.StateNum == TOGGLE_TYPE.On)
		{
			return true;
		}
		return false;
	}
}
