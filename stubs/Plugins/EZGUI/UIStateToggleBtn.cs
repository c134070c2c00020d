using System;
using System.Collections.Generic;

// Stand-in for EZ GUI's UIStateToggleBtn: a button with named states (two, "On" and "Off", unless the
// client names others) that moves to its next state each time it is pressed (Tap).
public class UIStateToggleBtn : UIControlBase
{
	protected List<string> stateNames = new List<string> { "On", "Off" };

	protected int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public string StateName
	{
		get { return curStateIndex < stateNames.Count ? stateNames[curStateIndex] : curStateIndex.ToString(); }
	}

	// Sets the state without calling any delegate.
	public void SetToggleState(int s)
	{
		curStateIndex = Math.Max(0, s);
		while (stateNames.Count <= curStateIndex)
		{
			stateNames.Add(stateNames.Count.ToString());
		}
	}

	// Sets the state of this name (matched ignoring case, and from then on spelled as given).
	public void SetToggleState(string stateName)
	{
		int index = stateNames.FindIndex(n => string.Equals(n, stateName, StringComparison.OrdinalIgnoreCase));
		if (index < 0)
		{
			stateNames.Add(stateName);
			index = stateNames.Count - 1;
		}
		stateNames[index] = stateName;
		curStateIndex = index;
	}

	protected override void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == whenToInvoke)
		{
			curStateIndex = (curStateIndex + 1) % stateNames.Count;
		}
	}
}
