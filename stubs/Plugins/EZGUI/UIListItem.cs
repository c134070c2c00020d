// Stand-in for EZ GUI's UIListItem: a list item that is a button with a caption. Its list marks the
// item selected when it is tapped.
public class UIListItem : UIListButton
{
	public bool selected;
}
