using System;
using NordaZa;
using UnityEngine;

/// <summary>
/// Reads the invitations received through a link and looks up the inviting friend.
/// </summary>
public class HubFBReceivedInvite : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            JSONObject data;
            JSONObject j;

            data = m_jsonObject.GetField("data");

            // With no invitations, the status text callback is fired and the handler returns
            // early, so input unlock and Release run only once.
            if (data.list.Count == 0)
            {
                GameUI.Instance.UnlockInput();

                TWSocial.Instance.funcSetStatusText.Invoke();
                // Cleared after use so the same callback cannot fire twice.
                TWSocial.Instance.funcSetStatusText = null;

                Release();

                return;
            }

            // Only the first invitation is used; any others in the list are ignored.
            j = data.list[0].GetField("from");
            if (!Int64.TryParse(j.GetField("id").str, out PlayerInfo.current.uidFromInvitationLink))
            {
                // A missing or unparseable sender id is stored as 0.
                PlayerInfo.current.uidFromInvitationLink = 0;
            }

            TWSocial.Instance.FindFriendWithFBID();
        }

        GameUI.Instance.UnlockInput();
        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
