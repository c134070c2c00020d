using NordaZa;
using UnityEngine;

/// <summary>
/// Refreshes the player's profile, then either enters the title or finishes the pending edit
/// dialog.
/// </summary>
public class HubUserMe : AbstractHubCallback
{
    // from server

    public override void OnResponse(JSONObject _result)
    {
        base.OnResponse(_result);

        if (code == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // Null name, fbid, birthday and gender become empty strings, because the facebook
            // branch below compares uidFromFB with string.Empty. The id, picture, email and
            // country fields are stored as received and may be null.
            if (twResult.GetJSONObject("name").str != null)
            {
                PlayerInfo.current.userName = twResult.GetJSONObject("name").str;
            }
            else
            {
                PlayerInfo.current.userName = string.Empty;
            }

            PlayerInfo.current.uidForAppleReview = twResult.GetJSONObject("id").str;
            PlayerInfo.current.pictureURL = twResult.GetJSONObject("picture").str;

            if (twResult.GetJSONObject("fbid").str != null)
            {
                PlayerInfo.current.uidFromFB = twResult.GetJSONObject("fbid").str;
            }
            else
            {
                PlayerInfo.current.uidFromFB = string.Empty;
            }

            PlayerInfo.email = twResult.GetJSONObject("email").str;
            PlayerInfo.current.country = twResult.GetJSONObject("country").str;

            if (twResult.GetJSONObject("birthday").str != null)
            {
                PlayerInfo.birthday = twResult.GetJSONObject("birthday").str;
            }
            else
            {
                PlayerInfo.birthday = string.Empty;
            }

            if (twResult.GetJSONObject("gender").str != null)
            {
                PlayerInfo.gender = twResult.GetJSONObject("gender").str;
            }
            else
            {
                PlayerInfo.gender = string.Empty;
            }

            // 타이틀 진입을 위한 처리
            if (Game.isFirstLoading)
            {
                TitleState.GoOn();
            }
            else
            {
                // facebook
                if (HubManager.HUB_DIALOG_TYPE == "edit/facebook")
                {
                    if (PlayerInfo.current.uidFromFB == string.Empty)
                    {
                        TWSocial.instance.funcSetStatusText.Invoke();
                        // Cleared after use so the status callback fires only once.
                        TWSocial.instance.funcSetStatusText = null;
                    }
                    else
                    {
                        TWSocial.instance.FindFriendWithFBID();
                    }
                }
                //picture
                else if (HubManager.HUB_DIALOG_TYPE == "edit/profile/picture")
                {
                    GameUI.SetUserInfoUI(isChangedName: true);
                    OptionInfoPopupState OptionInfoPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.OptionInfoPopup) as OptionInfoPopupState;
                    OptionInfoPopupState?.CreatePictureChangePopupAndOpen();
                }

                // Reset so a later profile reply does not repeat this dialog's follow-up.
                HubManager.HUB_DIALOG_TYPE = string.Empty;
            }
        }

        OnFinally();
    }

    public override void OnFinally()
    {
        base.OnFinally();
    }
}
