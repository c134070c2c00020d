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

	// Drags the button onto the target as a finger does: PRESS, then DRAG through OnInput, and the drag-and-drop
	// delegate hears its Begin, Update and Dropped (with DropTarget the target). Returns false, sending nothing,
	// when the button can't be pressed (as Tap) or isn't draggable.
	public bool DragTo(GameObject target)
	{
		if (!IsDraggable || !CanPress())
		{
			return false;
		}
		EZDragDropParams parms = new EZDragDropParams();
		parms.dragObj = this;
		parms.ptr.targetObj = this;
		parms.ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		OnInput(ref parms.ptr);
		parms.ptr.evt = POINTER_INFO.INPUT_EVENT.DRAG;
		parms.ptr.isMove = true;
		OnInput(ref parms.ptr);
		DropTarget = target;
		DropHandled = false;
		foreach (EZDragDropEvent evt in new[] { EZDragDropEvent.Begin, EZDragDropEvent.Update, EZDragDropEvent.Dropped })
		{
			parms.evt = evt;
			if (dragDropDelegate != null)
			{
				dragDropDelegate(parms);
			}
		}
		return true;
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
