/// <summary>
/// Refresh of the arena opponent list (Popup_ArenaRefresh). Registered in Game; nothing opens it yet.
/// </summary>
public class ArenaRefreshListPopupState : PopupState
{
}
