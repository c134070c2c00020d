/// <summary>
/// Declares a popup state whose only member is a constructor calling the PopupState base.
/// </summary>
public class CheatBuffListPopupState : PopupState
{
	public CheatBuffListPopupState() : base()
	{}
}
