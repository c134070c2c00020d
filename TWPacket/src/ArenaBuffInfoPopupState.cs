/// <summary>
/// Arena buff information (Popup_ArenaBuffInfo). Registered in Game; nothing opens it yet.
/// </summary>
public class ArenaBuffInfoPopupState : PopupState
{
}
