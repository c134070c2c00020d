using UnityEngine;

// Stand-in for EZ GUI's POINTER_INFO: the record of one pointer event that controls and their
// input delegates receive. Only the members the client reads and writes.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	// What happened.
	public INPUT_EVENT evt;

	// The control the event is on.
	public IUIObject targetObj;

	// Where the pointer went down and where it is now, in screen coordinates.
	public Vector3 start_pos;

	public Vector3 current_pos;

	// Whether the pointer has moved since it went down.
	public bool isMove;
}
