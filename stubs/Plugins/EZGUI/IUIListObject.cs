// Stand-in for EZ GUI's IUIListObject: an item a UIScrollList holds.
public interface IUIListObject : IUIObject
{
	int Index { get; set; }

	string Text { get; set; }
}
