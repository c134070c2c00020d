using NordaZa;

/// <summary>
/// Has no response handling of its own. Everything is left to the base callback.
/// </summary>
public class HubGuestBind : AbstractHubCallback
{
    public override void Release()
    {
        base.Release();
    }
}
