/// <summary>
/// After base error handling, status 2001 calls HubManager.UserMe to refetch the user; every status
/// ends in Release.
/// </summary>
public class HubEditFB : AbstractHubCallback
{
    public HubEditFB()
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
