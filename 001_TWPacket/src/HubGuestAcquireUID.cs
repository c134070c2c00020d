using System;
using NordaZa;
using TWNetworkLibrary;
using UnityEngine;

/// <summary>
/// Receives a candidate guest uid and device id, stores the candidate, then asks for the GTP check.
/// </summary>
public class HubGuestAcquireUID : AbstractHubCallback
{
    /// <summary>
    /// Reloads the title scene only if the game is still on the title state when the popup closes.
    /// </summary>
    private static Action OnTimeout = delegate ()
    {
        if (Game.GameState == Game.GAME_STATE.TitleState)
        {
            SceneLoadState SceneLoadState = Game.GetGSO(Game.GAME_STATE.SceneLoadState) as SceneLoadState;
            SceneLoadState.LoadScene(Game.GAME_STATE.TitleState);
        }
    };

    // from server

    public override void OnResponse(JSONObject _result)
    {
        base.OnResponse(_result);
        if (code == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            if (!Int64.TryParse(twResult.GetJSONObject("uid").str, out PlayerInfo.candidateUid))
            {
                // A failed parse stores 0 as the candidate uid, and that 0 is still persisted
                // below.
                PlayerInfo.candidateUid = 0;
            }
            if (!Int64.TryParse(twResult.GetJSONObject("did").str, out DeviceInfo.didFromServer))
            {
                DeviceInfo.didFromServer = 0;
            }

            // Saved so HubRegistered can reload the candidate uid on the next launch.
            PlayerPrefs.SetString("candidate_uid", PlayerInfo.candidateUid.ToString());
            PlayerPrefs.Save();

            TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqHubGTPCheck");
        }
        else if (code == (int)TW_HUB_RESULT_CODE.TW_GUEST_UID_ACQUIREMENT_DENY)
        {
            if (Game.GameState == Game.GAME_STATE.TitleState)
            {
                (Game.GetGSO(Game.GAME_STATE.TitleState) as TitleState)?.OnGuestUidAcquirementFailed();
            }
        }
        else if (code == (int)TW_HUB_RESULT_CODE.TW_TIMEOUT)
        {
            string _title = TitleText.GetText("txt_notice");
            string _msg = TitleText.GetText("txt_module_network_unreachable");

            // A timeout shows a notice and runs OnTimeout when it is closed.
            GameUI.OpenMessagePopup(_title, _msg, OnTimeout);
        }

        OnFinally();
    }

    // for client

    public override void OnFinally()
    {
        base.OnFinally();
    }
}
