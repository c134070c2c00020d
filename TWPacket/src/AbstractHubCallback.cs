/*
 * Base for handlers of hub server replies. OnReceive keeps the reply, reads its "type" and
 * "error_code" fields, and handles a few shared error codes before the subclass looks at m_nStatus
 * for its own cases. HubAuth, HubEditFB and HubEditProfilePicture each call base.OnReceive first,
 * then branch on m_nStatus, then call Release. Any nonzero code not handled here is left to the
 * subclass.
 */
using UnityEngine;

public abstract class AbstractHubCallback
{
    protected JSONObject m_jsonObject;
    protected string m_stHubMessageType;
    protected int m_nStatus;

    protected AbstractHubCallback()
    {
    }

    public virtual void OnReceive(JSONObject jsonObject)
    {
        this.m_jsonObject = jsonObject;
        m_stHubMessageType = m_jsonObject.GetField("type").str;      
        // error_code is read as a JSON number and truncated to int before comparison.
        m_nStatus = (int)m_jsonObject.GetField("error_code").n;
        
        // A success status leaves the base method with no popup; the subclass's own branches still
        // run after this returns.
        if (m_nStatus == 0) { return; }
                                                                                       
        if (m_nStatus == 1300)
        {
            //인증 오류
            string confirm = "Common_Error";
            string message = "Common_FailHubAuth";
            
            // callback runs when the popup is confirmed, not when it opens.
            GameUI.OpenMessagePopupWithTextID(confirm, message, callback);
        }                
        //페이스 북 계정 탈취. 동기화 관련 메시지 띄워줍니다.(친구 검색화면에서만)      
        if (m_nStatus == 2002 || m_nStatus == 3000)
        {
            GameUI.OpenMessagePopupWithTextID("Common_Error", "Common_FailFacebookAutth", null);

            SocialPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI) as SocialPopupState;
            SearchFriendTabPanel searchFriend = state.getCurrentPanel() as SearchFriendTabPanel;

            // Only the friend search tab gets the login button change; on any other panel the
            // popup is the only effect.
            if (searchFriend == null)
            {
                return;
            }
            TWSocial.Instance.HideFacebookLoginButton(false);           
        }
    }

    /// <summary>
    /// Only the message type is cleared; m_jsonObject and m_nStatus keep their values until the
    /// next OnReceive.
    /// </summary>
    public virtual void Release()
	{
		m_stHubMessageType = null;
	}

    /// <summary>
    /// Static so it can be handed to the popup with no instance. When confirmed mid-battle, it sets
    /// the battle to QUIT before logging out with both flags true.
    /// </summary>
    private static void callback()
    {
        
        if(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
        {
            Battle.Instance.SetBattleState(Battle.BATTLE_STATE.QUIT);
        }
        
        Game.LogoutSeq(true, true);
    }
}
