/// <summary>
/// Chat input field (EZ GUI text field) as the chat UI declares it.
/// </summary>
public class UITextFieldEx : UITextField
{
}
