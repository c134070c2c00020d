// Stand-in for EZ GUI's EZDragDropParams: what a drag-and-drop delegate receives.
public struct EZDragDropParams
{
	public EZDragDropEvent evt;

	// The control being dragged.
	public UIButton dragObj;

	// The pointer event that caused this stage.
	public POINTER_INFO ptr;
}
