/// <summary>
/// Check before units are mixed (Popup_Warning). Registered in Game; nothing opens it yet.
/// </summary>
public class MixCheckPopupState : PopupState
{
}
