// Stand-in for EZ GUI's UIListButton: a button that is an item of a UIScrollList. Tapping it selects it in its list.
public class UIListButton : UIButton, IUIListObject
{
	// The list the item is in (set by UIScrollList when it is added).
	public UIScrollList list;

	// The client's switch that makes the button ignore input.
	public bool bLockInput;

	// Whether the button keeps the pointer to itself while pressed (no other control hears of it).
	public bool inputExclusive = true;

	protected int m_index;

	public int Index
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (bLockInput)
		{
			return;
		}
		base.OnInput(ref ptr);
	}

	protected override void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		base.OnInputEvent(evt);
		if (evt == whenToInvoke && list != null)
		{
			list.DidSelect(this);
		}
	}
}
