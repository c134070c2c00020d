using System;
using NordaZa;
using TWNetworkLibrary;
using UnityEngine;

/// <summary>
/// Reads the invitations received through a link and looks up the inviting friend.
/// </summary>
public class HubFBReceivedInvite : AbstractHubCallback
{
    // from server

    public override void OnResponse(JSONObject _result)
    {
        base.OnResponse(_result);
        if (code == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            JSONObject data;
            JSONObject j;

            data = twResult.GetJSONObject("data");

            // With no invitations, the status text callback is fired and the handler returns
            // early, so input unlock and OnFinally run only once.
            if (data.list.Count == 0)
            {
                GameUI.Instance.UnlockInput();

                TWSocial.instance.funcSetStatusText.Invoke();
                // Cleared after use so the same callback cannot fire twice.
                TWSocial.instance.funcSetStatusText = null;

                OnFinally();

                return;
            }

            // Only the first invitation is used; any others in the list are ignored.
            j = data.list[0].GetJSONObject("from");
            if (!Int64.TryParse(j.GetJSONObject("id").str, out PlayerInfo.invitation.uidFromInvitationLink))
            {
                // A missing or unparseable sender id is stored as 0.
                PlayerInfo.invitation.uidFromInvitationLink = 0;
            }

            TWSocial.instance.FindFriendWithFBID();
        }

        GameUI.Instance.UnlockInput();
        OnFinally();
    }

    // for client

    public override void OnFinally()
    {
        base.OnFinally();
    }
}
