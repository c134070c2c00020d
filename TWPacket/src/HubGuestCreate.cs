/*
 * Handles the hub reply that creates a new guest account. On success the returned guest uid
 * becomes the active uid and is saved as "guest_uid", and the profile is filled with guest
 * defaults. Then either an existence check is requested or login starts directly. A deny status
 * opens a popup that sends the game back to the title. Release runs for every status.
 */
using System;
using NordaZa;
using UnityEngine;

public class HubGuestCreate : AbstractHubCallback
{
    private static Action _onApplicationQuit = delegate ()
    {
        SceneLoadState _scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
        _scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE);
    };

    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // An unparseable guest_uid leaves 0. That 0 is still copied to uidFromServer, saved to
            // PlayerPrefs, and used in the review id, giving "G0".
            if (!Int64.TryParse(m_jsonObject.GetField("guest_uid").str, out PlayerInfo.guestUid))
            {
                PlayerInfo.guestUid = 0;
            }

            PlayerInfo.current.uidFromServer = PlayerInfo.guestUid;
            if (!Int64.TryParse(m_jsonObject.GetField("did").str, out DeviceInfo.didFromServer))
            {
                DeviceInfo.didFromServer = 0;
            }

            DeviceInfo.uuid = "guest";
            PlayerPrefs.SetString("guest_uid", PlayerInfo.guestUid.ToString());
            PlayerPrefs.Save();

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

            // The existence check is requested only when the first user check has completed and
            // the game is on the title screen; otherwise login proceeds at once.
            if (TitleState.firstCheckUserComplete && Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
            {
                TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqHubGuestExistCheck");
            }
            else
            {
                TitleState.My_Login();
            }
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_GUEST_UID_AUTHCHECK_DENY)
        {
            string _title = LocalizedText.GetText("Common_Notice");
            string _msg = "You are denied user.";

            GameUI.OpenMessagePopupWithTextID(_title, _msg, _onApplicationQuit);
        };

        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
