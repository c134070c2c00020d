/*
 * Copies the signed-in member's profile from the hub reply into PlayerInfo, then decides what
 * happens next. On the first load it starts the title login. Otherwise the follow-up depends on
 * the string in HubManager.HUB_DIALOG_TYPE, which is cleared afterwards. Non-OK statuses only
 * release the callback.
 */
using NordaZa;
using UnityEngine;

public class HubUserMe : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);

        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // Name, fbid, birthday and gender fall back to empty strings when missing, while id,
            // picture, email and country are copied even when null.
            if (m_jsonObject.GetField("name").str != null)
            {
                PlayerInfo.current.userName = m_jsonObject.GetField("name").str;
            }
            else
            {
                PlayerInfo.current.userName = string.Empty;
            }

            PlayerInfo.current.uidForAppleReview = m_jsonObject.GetField("id").str;
            PlayerInfo.current.pictureURL = m_jsonObject.GetField("picture").str;

            if (m_jsonObject.GetField("fbid").str != null)
            {
                PlayerInfo.current.uidFromFB = m_jsonObject.GetField("fbid").str;
            }
            else
            {
                PlayerInfo.current.uidFromFB = string.Empty;
            }

            PlayerInfo.email = m_jsonObject.GetField("email").str;
            PlayerInfo.current.country = m_jsonObject.GetField("country").str;

            if (m_jsonObject.GetField("birthday").str != null)
            {
                PlayerInfo.birthday = m_jsonObject.GetField("birthday").str;
            }
            else
            {
                PlayerInfo.birthday = string.Empty;
            }

            if (m_jsonObject.GetField("gender").str != null)
            {
                PlayerInfo.gender = m_jsonObject.GetField("gender").str;
            }
            else
            {
                PlayerInfo.gender = string.Empty;
            }

            // 타이틀 진입을 위한 처리
            if (Game.isFirstLoading)
            {
                TitleState.My_Login();
            }
            else
            {
                // facebook
                if (HubManager.HUB_DIALOG_TYPE == "edit/facebook")
                {
                    // With no Facebook id to search by, the pending status text callback is
                    // invoked once and cleared. Otherwise a friend search by Facebook id starts.
                    if (PlayerInfo.current.uidFromFB == string.Empty)
                    {
                        TWSocial.Instance.funcSetStatusText.Invoke();
                        TWSocial.Instance.funcSetStatusText = null;
                    }
                    else
                    {
                        TWSocial.Instance.FindFriendWithFBID();
                    }
                }
                //picture
                else if (HubManager.HUB_DIALOG_TYPE == "edit/profile/picture")
                {
                    // After a picture edit, the on-screen user info is refreshed, and so is the
                    // option info popup's hub profile when that sub-state object exists.
                    GameUI.SetUserInfoUI(isChangedName: true);
                    OptionInfoPopupState OptionInfoPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) as OptionInfoPopupState;
                    OptionInfoPopupState?.UpdateHubProfile();
                }

                // This is cleared on every path that is not the first load, including unrecognised
                // types, so a later reply does not repeat the same follow-up.
                HubManager.HUB_DIALOG_TYPE = string.Empty;
            }
        }

        Release();
    }

    public override void Release()
    {
        base.Release();
    }
}
