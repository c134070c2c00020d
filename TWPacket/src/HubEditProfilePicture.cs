/// <summary>
/// Runs base error handling, calls HubManager.UserMe only on status 2001, then releases; other
/// statuses get nothing extra.
/// </summary>
public class HubEditProfilePicture : AbstractHubCallback
{
    public HubEditProfilePicture()
    {
    }

    public override void OnReceive(JSONObject jsonObject)
    {
        base.OnReceive(jsonObject);      

        if(m_nStatus == 2001)
        {
            HubManager.UserMe();  
        }

        Release();
    }

    public override void Release()
    {
        base.Release();
    }
}
