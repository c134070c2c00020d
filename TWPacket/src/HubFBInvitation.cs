/*
 * Handles the hub's reply to a Facebook friend invitation. On success it asks for an invite-log
 * write when the "receivers" list is not empty, then refreshes the invite list with logging. On a
 * Facebook cancel it refreshes the list without logging. Input is unlocked and the callback
 * released for every status.
 */
using NordaZa;
using UnityEngine;

public class HubFBInvitation : AbstractHubCallback
{
    // from server
    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            JSONObject _invited_list = m_jsonObject.GetField("receivers");
            if (_invited_list.list.Count > 0)
            {
                TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqWriteInviteLog", new object[] { _invited_list });
            }

            TWSocial.Instance.UpdateInviteFriendsList(isLog: true);
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_USER_FACEBOOK_CANCEL)
        {
            TWSocial.Instance.UpdateInviteFriendsList(isLog: false);
        }

        GameUI.Instance.UnlockInput();
        Release();
    }

    public override void Release()
    {
        base.Release();
    }
}
