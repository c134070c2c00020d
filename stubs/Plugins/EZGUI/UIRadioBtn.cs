using UnityEngine;

// Stand-in for EZ GUI's UIRadioBtn: one of a group of buttons of which one is on. The group is the
// object given to SetGroup, else the button's parent. Pressing the button (Tap) turns it on and the
// others of its group off.
public class UIRadioBtn : UIControlBase
{
	protected bool m_value;

	protected GameObject m_group;

	public bool Value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			if (value)
			{
				TurnOffOthers();
			}
		}
	}

	public void SetGroup(GameObject parent)
	{
		m_group = parent;
	}

	protected GameObject Group
	{
		get
		{
			if (m_group != null)
			{
				return m_group;
			}
			Transform parent = transform.parent;
			return parent == null ? null : parent.gameObject;
		}
	}

	protected void TurnOffOthers()
	{
		GameObject group = Group;
		if (group == null)
		{
			return;
		}
		foreach (UIRadioBtn other in group.GetComponentsInChildren<UIRadioBtn>(true))
		{
			if (other != this && other.Group == group)
			{
				other.m_value = false;
			}
		}
	}

	protected override void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == whenToInvoke)
		{
			Value = true;
		}
	}
}
