using UnityEngine;

// Stand-in for EZ GUI's UIButton: a push button. Press it with Tap() (see UIControlBase).
public class UIButton : UIControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	// Whether the button acts repeatedly while held.
	public bool repeat;

	// The client's own switch for claiming input priority in UIActionBtn/UIBtnWWW; off unless set.
	protected bool mgc;

	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	// Drag and drop: whether the button can be dragged, whether several drags may run at once, the
	// object it was dropped on, and the delegate that hears of each stage.
	public bool IsDraggable;

	public bool allowMultipleDrags = true;

	public GameObject DropTarget;

	// Set by the drag-and-drop delegate when it has dealt with a drop.
	public bool DropHandled;

	// Whether the pointer is over the button.
	public bool hover;

	protected EZDragDropDelegate dragDropDelegate;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	public override bool controlIsEnabled
	{
		get { return base.controlIsEnabled; }
		set
		{
			base.controlIsEnabled = value;
			m_ctrlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED;
		}
	}

	public void SetDragDropDelegate(EZDragDropDelegate del)
	{
		dragDropDelegate = del;
	}

	public void RemoveDragDropDelegate(EZDragDropDelegate del)
	{
		dragDropDelegate -= del;
	}

	// Ends a running drag (none runs without a pointer).
	public void CancelDrag()
	{
		DropTarget = null;
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
	}

	protected override void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		switch (evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				m_ctrlState = CONTROL_STATE.ACTIVE;
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				m_ctrlState = CONTROL_STATE.NORMAL;
				break;
		}
	}
}
