// Stand-in for EZ GUI's IKeyFocusable: a control that takes keyboard input (UITextField).
public interface IKeyFocusable
{
	string Content { get; }

	bool GotFocus();

	string SetInputText(string inputText, ref int insertion);
}
