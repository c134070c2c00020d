/// <summary>
/// Handles the hub's auth reply after the base class has shown any shared error popup. On status 0
/// it stores the server uid (0 when the "uid" string does not parse), the session key and the did
/// (long.Parse, so a non-numeric did throws), resets a group of first-run flags, then requests the
/// user's own data with HubManager.UserMe. On 2001 it turns off auto login and, on the title
/// screen, returns to touch-to-start. On 2000 it shows a network popup whose confirm reloads the
/// title through the scene-load state. Every path ends in Release.
/// </summary>
public class HubAuth : AbstractHubCallback
{
    public HubAuth()
    {
    }

    public override void OnReceive(JSONObject jsonObject)
    {
        base.OnReceive(jsonObject);   

        if (m_nStatus == 0)
        {
            if (long.TryParse(m_jsonObject.GetField("uid").str, out PlayerInfo.current.uidFromServer) == false)
            {
                PlayerInfo.current.uidFromServer = 0;
            }
            DeviceInfo.PPID = m_jsonObject.GetField("sessionkey").str;
            DeviceInfo.didFromServer = long.Parse(m_jsonObject.GetField("did").str);

            Game.isInReview = false;

            Game.isFirstLoading = true;//처음 로딩씬 표시용
            Game.isFirstStarting = true;//처음 로딩 씬은 스트링 테이블 대기후 페이드 아웃시키기 위한 변수
            StarterRewardPopupState.isOpened = false;
            Game.isFirstNormalDungeonCleared = false;
            Game.isFirstReachLevel3_10 = false;
            Game.isFirstReachLevel30_50 = false;
            Game.isFirstClosePostBox = false;

            HubManager.UserMe();
        }
        else if (m_nStatus == 2001)
        {
            //hub에 버전 다르다고 알려줬는데도(그럴리는 없겠지만) 그렇게 옴
            Game.IsAutoLogin = false;

            if (Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
            {
                TitleState state = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
                if (state != null)
                {
                    state.My_BackToTouchToStart();
                }
            }
        }
        else if (m_nStatus == 2000)
        {
            //타이틀 으로 가서 다시 로그인 해보게해준다.
            string confirm = TitleText.GetText("txt_notice");
            string message = TitleText.GetText("txt_module_network_unreachable");
            
            GameUI.OpenMessagePopup(confirm, message, OnNetworkUnreachableConfirm);
        }

        Release();
    }

    public override void Release()
    {
        base.Release();
    }

    private static void OnNetworkUnreachableConfirm()
    {
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
        {
            SceneLoadState loadState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
            loadState.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TITLE, false, 1f);
        }
    }
}
