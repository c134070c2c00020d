/*
 * Drives a native notice and event-banner plugin. startModule creates the callbacks, reuses or
 * adds the plugin component, configures it with the player's UID, and shows the board list right
 * away. The Show methods differ only in the display code passed to mercuryShowEx; the forced ones
 * first check the network and retry through a confirm popup. UpdateBadge asks for the notice and
 * event badge counts, and MercuryCB turns the replies into village notification marks. The plugin
 * and callbacks are static, so every caller shares them.
 */
using UnityEngine;

public sealed class MercuryManager : MonoBehaviour, IModuleManager
{
    //Mercury 출력 및 배지 타입
    private const int MERCURY_SHOW_BOARD_LIST = -11;
    private const int MERCURY_SHOW_EVENT_BANNER = -15;
    private const int MERCURY_SHOW_POST_READ_NOTICE = -17;
    private const int MERCURY_NOTICE_BADGE = -21;
    private const int MERCURY_EVENT_BADGE = -22;

    private static DRATADEXMercuryPlugin mercuryPlugin;

    private static MercuryCB mercuryCB = null;
    private static MercuryCBWithData mercuryCBWithData = null;

    private static bool isNoticeBadge;

    /// <summary>
    /// Not cached: each access calls GetComponent on the ModuleBuilder object.
    /// </summary>
    private static MercuryManager instance
    {
        get
        {
            return ModuleBuilder.instance.GetComponent<MercuryManager>();
        }
    }

    public static bool IsNoticeBadge
    {
        get
        {
            return isNoticeBadge;
        }
    }

    void Start()
    {
        if (!isInitialized)
        {
            isInitialized = true;
            DontDestroyOnLoad(this);
        }
    }

    private static bool isInitialized = false;
    public void startModule()
    {
        mercuryCB = new MercuryCB();
        mercuryCBWithData = new MercuryCBWithData();

        // Reuses an existing plugin component so that restarting the module does not add a second
        // one.
        if (gameObject.GetComponent<DRATADEXMercuryPlugin>() == null)
        {
            mercuryPlugin = gameObject.AddComponent<DRATADEXMercuryPlugin>();
        }
        else
        {
            mercuryPlugin = gameObject.GetComponent<DRATADEXMercuryPlugin>();
        }

        mercuryPlugin.createPlugin();
        mercuryPlugin.setCallback(mercuryCB);
        mercuryPlugin.setIsUsingStaging(false);
        mercuryPlugin.setLog(false);
        // The UID is read once here; the Show methods read it again on each call.
        mercuryPlugin.setUid(getUID());

        OnShow();
    }

    public void destroyModule()
    {
        isInitialized = false;
        mercuryPlugin = null;
        GameObject.Destroy(this);
    }

    /// <summary>
    /// Returns early before startModule has run or after destroyModule has cleared the plugin.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (mercuryPlugin == null)
            return;
        
        if (isPause)
            mercuryPlugin.setPaused();
        else 
            mercuryPlugin.setResumed();
    }

    //UID를 구하는 메소드
    public string getUID()
    {
        // Guests return the stored guest_uid; others return the server UID as text.
        string nUID = string.Empty;
        if (PlayerInfo.isGuest == true)
            nUID = PlayerPrefs.GetString("guest_uid");
        else
            nUID = PlayerInfo.current.uidFromServer.ToString();
        return nUID;
    }

    //공지, 이벤트 배너 팝업 출력
    public static void OnShow()
    {
        string nUID = instance.getUID();

        mercuryPlugin.mercuryShowEx(nUID, MERCURY_SHOW_BOARD_LIST, TWServerManager.GetLocale());
    }

    //이벤트 배너를 출력
    public static void OnForcedShowNoticeEvent()
    {
        if(TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) {
			NetworkErrorAlertPopupState.ShowConfirmPopup("txt_error", "txt_module_network_unreachable", "txt_confirm", delegate {
				OnForcedShowNoticeEvent();
			});
			return;
		}

        string nUID = instance.getUID();

        mercuryPlugin.mercuryShowEx(nUID, MERCURY_SHOW_EVENT_BANNER, TWServerManager.GetLocale());
    }

    //공지를 출력
    public static void OnForcedShowNotice()
    {
        if(TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) {
			NetworkErrorAlertPopupState.ShowConfirmPopup("txt_error", "txt_module_network_unreachable", "txt_confirm", delegate {
				OnForcedShowNotice();
			});
			return;
		}

        string nUID = instance.getUID();

		mercuryPlugin.mercuryShowEx(nUID, MERCURY_SHOW_POST_READ_NOTICE, TWServerManager.GetLocale());
    }

    //안읽은 공지 또는 이벤트의 갯수를 서버로 부터 받아옴
    public static void UpdateBadge()
    {
        // Does nothing until startModule has created the plugin. Each request is answered
        // separately through onMercuryResult.
        if (mercuryPlugin != null)
        {
            mercuryPlugin.mercuryGetBadge(MERCURY_NOTICE_BADGE);
            mercuryPlugin.mercuryGetBadge(MERCURY_EVENT_BADGE);
        }
    }

    private sealed class MercuryCB : IMercuryCallback
    {
        public void onMercuryResult(int result)
        {
            // Replies are ignored outside the play state, and the mark is always set to 1 rather
            // than to a count.
            if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)
                return;
            if (result == MERCURY_NOTICE_BADGE)
            {
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Notice, 1);
            }
            else if (result == MERCURY_EVENT_BADGE)
            {
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Post, 1);
            }
        }
    }

    private sealed class MercuryCBWithData : IMercuryCallbackWithData
    {
        public void onMercuryResultWithData(int result, string jsonData)
        {

        }
    }
}
