using UnityEngine;

// Stand-in for the part EZ GUI's controls share (UIButton, UIRadioBtn, UIStateToggleBtn, UIBtnChangePanel,
// UITextField): the enabled flag, user data, caption, the input and value-changed delegates
// and the script method a control invokes when activated.
//
// Input reaches a control through OnInput. Tap() is the public way to press a control as a finger does:
// it sends PRESS, RELEASE and TAP. For each event OnInput calls, in this order, the input delegate, the
// control's own reaction (a radio button turns on, a toggle moves to its next state), and then, on the
// event named by whenToInvoke (TAP unless changed), the value-changed delegate and
// scriptWithMethodToInvoke.Invoke(methodToInvoke, delay).
public class UIControlBase : AutoSpriteBase, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;

	public string methodToInvoke = string.Empty;

	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	// Seconds between activation and the method call.
	public float delay;

	protected bool m_controlIsEnabled = true;

	// Set once the control has been destroyed.
	protected bool deleted;

	protected object m_data;

	protected string m_text = string.Empty;

	protected EZInputDelegate inputDelegate;

	protected EZValueChangedDelegate changeDelegate;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public object Data
	{
		get { return m_data; }
		set { m_data = value; }
	}

	public virtual string Text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	// Whether a finger can press the control now: not when it is disabled, hidden, inactive or destroyed,
	// or when UIManager blocks input.
	protected bool CanPress()
	{
		return !deleted && controlIsEnabled && !IsHidden() && gameObject.activeInHierarchy
			&& !(UIManager.instance != null && UIManager.instance.blockInput);
	}

	// Presses the control: PRESS, RELEASE and TAP, each through OnInput. Returns false, sending
	// nothing, when it can't be pressed (CanPress).
	public bool Tap()
	{
		if (!CanPress())
		{
			return false;
		}
		POINTER_INFO.INPUT_EVENT[] events = { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP };
		foreach (POINTER_INFO.INPUT_EVENT evt in events)
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = evt;
			ptr.targetObj = this;
			OnInput(ref ptr);
		}
		return true;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted || !controlIsEnabled)
		{
			return;
		}
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		OnInputEvent(ptr.evt);
		if (ptr.evt == whenToInvoke)
		{
			if (changeDelegate != null)
			{
				changeDelegate(this);
			}
			if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			{
				scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
			}
		}
	}

	// The control's own reaction to an event, between the input delegate and the value-changed delegate.
	protected virtual void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
	}

	public override void Copy(SpriteRoot s)
	{
		Copy(s, (ControlCopyFlags)0xFFFF);
	}

	// Copies the sprite settings and, from another control, its invocation settings, caption and data.
	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		base.Copy(s);
		UIControlBase c = s as UIControlBase;
		if (c == null)
		{
			return;
		}
		scriptWithMethodToInvoke = c.scriptWithMethodToInvoke;
		methodToInvoke = c.methodToInvoke;
		whenToInvoke = c.whenToInvoke;
		delay = c.delay;
		m_controlIsEnabled = c.m_controlIsEnabled;
		m_text = c.m_text;
		m_data = c.m_data;
	}

	protected virtual void OnDestroy()
	{
		deleted = true;
	}
}
