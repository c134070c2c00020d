// Stand-in for EZ GUI's drag-and-drop delegate.
public delegate void EZDragDropDelegate(EZDragDropParams parms);
