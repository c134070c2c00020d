/*
 * Reacts to the hub's answer about the stored guest uid. When is_auth is true, the profile is
 * filled with guest defaults and login starts. When it is false, the "guest_uid" key is removed
 * and a new guest is requested through HubManager.GuestCreate. A deny or timeout status opens a
 * popup whose callback moves the scene-load state back to the title. Release runs for every
 * status.
 */
using System;
using NordaZa;
using UnityEngine;

/// <summary>
/// Checks whether the stored guest uid is an authorised guest. If it is, the player becomes that
/// guest; if not, a new guest is created.
/// </summary>
public class HubGuestAuth : AbstractHubCallback
{
    /// <summary>
    /// Unlike OnTimeout, this callback moves to the title without checking the current game state.
    /// </summary>
    private static Action _onApplicationQuit = delegate ()
    {
        SceneLoadState _scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
        _scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE);
    };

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
            JSONObject _auth = m_jsonObject.GetField("is_auth");
            // is_auth is read as a JSON bool through .b.
            if (_auth.b)
            {
                // The guest uid becomes the active uid only after the hub confirms it.
                PlayerInfo.current.uidFromServer = PlayerInfo.guestUid;
                if (!Int64.TryParse(m_jsonObject.GetField("did").str, out DeviceInfo.didFromServer))
                {
                    DeviceInfo.didFromServer = 0;
                }
                // These guest defaults match those HubGuestCreate sets: an empty name, picture and
                // Facebook id, plus the device's country code. uidForAppleReview gets a "G"
                // prefix, so guest uid 123 gives "G123".
                DeviceInfo.uuid = "guest";
                PlayerInfo.current.userName = string.Empty;
                PlayerInfo.current.uidForAppleReview = Util.Concat("G", PlayerInfo.guestUid.ToString());
                PlayerInfo.current.pictureURL = string.Empty;
                PlayerInfo.current.uidFromFB = string.Empty;
                PlayerInfo.email = "dummy_email";
                PlayerInfo.current.country = NativeBridgeInterface.GetInstance().GetCountryCode();
                PlayerInfo.birthday = string.Empty;
                PlayerInfo.gender = string.Empty;
                PlayerInfo.current.locatedCity = string.Empty;
                PlayerInfo.isGuest = true;

                TitleState.My_Login();
            }
            else
            {
                // The rejected uid is dropped from PlayerPrefs. HubGuestCreate stores the new uid
                // under the same key on success.
                PlayerPrefs.DeleteKey("guest_uid");
                HubManager.GuestCreate();
            }
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_GUEST_UID_AUTHCHECK_DENY)
        {
            string _title = LocalizedText.GetText("Common_Notice");
            string _msg = "You are denied user.";

            GameUI.OpenMessagePopup(_title, _msg, _onApplicationQuit);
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
