// Stand-in for EZ GUI's EZDragDropEvent: the stages of a drag and drop.
public enum EZDragDropEvent
{
	Begin,
	Update,
	Dropped
}
