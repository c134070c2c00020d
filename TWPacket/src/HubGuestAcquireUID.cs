/*
 * Handles the hub reply that hands out a candidate guest uid. On success the uid and device id are
 * parsed, with 0 when unparseable. The candidate uid is then persisted under "candidate_uid" and a
 * GTP check request follows. A deny status sends the title screen back to touch-to-start. A
 * timeout shows a network popup whose close callback reloads the title.
 */
using System;
using NordaZa;
using UnityEngine;

public class HubGuestAcquireUID : AbstractHubCallback
{
    /// <summary>
    /// Runs when the timeout popup closes. It reloads the title only if the game is still in the
    /// title state at that moment.
    /// </summary>
    private static Action OnTimeout = delegate ()
    {
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
        {
            SceneLoadState SceneLoadState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
            SceneLoadState.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE);
        }
    };

    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            if (!Int64.TryParse(m_jsonObject.GetField("uid").str, out PlayerInfo.candidateUid))
            {
                PlayerInfo.candidateUid = 0;
            }
            if (!Int64.TryParse(m_jsonObject.GetField("did").str, out DeviceInfo.didFromServer))
            {
                DeviceInfo.didFromServer = 0;
            }

            // The candidate uid is saved before the next request so it survives an app restart.
            // The stored value is "0" when parsing failed.
            PlayerPrefs.SetString("candidate_uid", PlayerInfo.candidateUid.ToString());
            PlayerPrefs.Save();

            TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqHubGTPCheck");
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_GUEST_UID_ACQUIREMENT_DENY)
        {
            if (Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
            {
                (Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState)?.My_BackToTouchToStart();
            }
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_TIMEOUT)
        {
            string _title = TitleText.GetText("txt_notice");
            string _msg = TitleText.GetText("txt_module_network_unreachable");

            GameUI.OpenMessagePopup(_title, _msg, OnTimeout);
        }

        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
