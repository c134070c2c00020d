using NordaZa;
using UnityEngine;

/// <summary>
/// The guest is bound to the member account: the bind is no longer pending, and the game signs in again, as the member.
/// </summary>
public class HubGuestBind : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // TWReqHubGTPRegist left the bind pending; it is done now.
            PlayerPrefs.DeleteKey("GTP_state");
            PlayerPrefs.Save();
            // Back to the title, which signs the member in.
            Game.LogoutSeq(true);
        }

        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
