using NordaZa;
using TWNetworkLibrary;

/// <summary>
/// Has no response handling of its own. Everything is left to the base callback.
/// </summary>
public class HubGuestBind : AbstractHubCallback
{
    public override void OnFinally()
    {
        base.OnFinally();
    }
}
