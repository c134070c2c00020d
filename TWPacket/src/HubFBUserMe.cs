using System;
using NordaZa;
using UnityEngine;

/// <summary>
/// Resolves the player's social-network search result into a server uid.
/// </summary>
public class HubFBUserMe : AbstractHubCallback
{
    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // A null or unparseable uid both become 0, which Release treats as "not found".
            if (m_jsonObject.GetField("uid").str != null)
            {
                if (!Int64.TryParse(m_jsonObject.GetField("uid").str, out PlayerInfo.current.uidFromFBSearch))
                {
                    PlayerInfo.current.uidFromFBSearch = 0;
                }
            }
            else
            {
                PlayerInfo.current.uidFromFBSearch = 0;
            }
        }

        GameUI.Instance.UnlockInput();
        Release();
    }

    public override void Release()
    {
        // Release runs for every result code. On a non-OK code the previous uidFromFBSearch
        // value decides the branch.
        SocialPopupState SocialPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
        SearchFriendTabPanel SearchFriendTabPanel = SocialPopupState.getCurrentPanel() as SearchFriendTabPanel;
		// Nothing is done unless the search friend tab is the current tab.
		if (SearchFriendTabPanel != null)
		{
            if (PlayerInfo.current.uidFromFBSearch == 0)
            {
                TWSocial.Instance.funcSetStatusText.Invoke();
                // Cleared after the call so the callback fires only once.
                TWSocial.Instance.funcSetStatusText = null;
            }
            else
            {
                TWSocial.Instance.FindFriendWithFBID();
            }
        }

        base.Release();
    }
}
