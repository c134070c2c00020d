using UnityEngine;
using System;
using GarsaTo;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class TitleState : GameStateObject
{
    /// <summary>
    /// Copied from the second argument of My_NetWork_TouchToStart; while it is true,
    /// My_InputDeletate ignores background taps.
    /// </summary>
    bool m_bPreAssetDownloading = false;
    /// <summary>
    /// Set by both My_NextTouchToStart overloads before they start a login, so repeated taps start
    /// only one. It is cleared on entry or when My_NetWork_TouchToStart is called with _bLogin
    /// false.
    /// </summary>
    bool m_bGACali = false;
    GameObject m_TitleBlack = null;
    GameObject m_TouchToStart = null;
    GameObject m_LoginPopUp = null;
    Transform m_HiveLogin = null;
    /// <summary>
    /// Reset before each login attempt. Only the tap overload raises it, when it sends the guest
    /// existence check or creates a guest.
    /// </summary>
    public static bool s_bIsGuestAccountCheck;
    GameObject m_NetWorkStateCellular;
    GameObject m_NetWorkStateWifi;
    GameObject m_NetWorkStateNone;
    /// <summary>
    /// Kept so My_NetWorkCheck can stop a run still in progress; the coroutine clears it when it
    /// finishes.
    /// </summary>
    IEnumerator _coroutine_TitleNetWorkStateCoroutine;
    EZScreenPlacement m_CopyrightEZP;
    SpriteText m_VersionText;
    /// <summary>
    /// Created on the first failed version check and reused as the popup's confirm callback, which
    /// runs ForceUpdate.
    /// </summary>
    static System.Action UpdateGotoStore;
    // True from the title's start to its end.
    public static bool IsInTitleState = false;
    // Set once the first login request has gone out; a guest created after that is checked with the server first.
    public static bool firstCheckUserComplete = false;
    public static bool isClear = false;
    public static bool m_bPushedHubLogout = false;
    public static bool dzs = false;

    public override IEnumerator __nca358758f6d27e6cf4527293()
    {
        yield break;
    }
	
    public override void __n4bf5122f344554c53bde2ebb()
    {
        IsInTitleState = true;
        TWMessenger.Instance.DisconnectMessenger();

        ContentsManager.Instance.PreAssetDownloading = true;
        GameUI.SetVisibleInfoUI(false, true);

        GameObject objBlack = GameUI.uiCommonUI.transform.Find("Front_BLACK").gameObject;
        objBlack.SetActive(false);

        // Keeps the screen awake only while the player's NOT_SLEEP_DEVICE setting is on; otherwise
        // the system sleep setting applies.
        if (UserDataManager.GetCommonData.GetGameSetting(UserCommonData.GAME_SETTING.NOT_SLEEP_DEVICE))
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        GameObject objTitle = GameObject.Find("Title");

        UIButton back = objTitle.transform.Find("02TitleBackground").GetComponent<UIButton>();
        // Taps anywhere on the title background go to My_InputDeletate.
        back.SetInputDelegate(My_InputDeletate);

        m_TitleBlack = objTitle.transform.Find("03TitleBlackBack").gameObject;
        m_TouchToStart = objTitle.transform.Find("04TouchToStart").gameObject;

        // The icon group is pinned to the top-left of the screen. Its three children get the same
        // local offset, so whichever one My_NetWorkState activates appears in the same spot.
        GameObject objNetWork = objTitle.transform.Find("07NetworkState").gameObject;
        EZScreenPlacement networkStateScreenPlacement = objNetWork.GetComponent<EZScreenPlacement>();
        if (networkStateScreenPlacement == null)
            networkStateScreenPlacement = objNetWork.AddComponent<EZScreenPlacement>();
        networkStateScreenPlacement.ignoreZ = true;
        networkStateScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
        networkStateScreenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_TOP;

        m_NetWorkStateCellular = objNetWork.transform.Find("Cellular").gameObject;
        m_NetWorkStateNone = objNetWork.transform.Find("NONE").gameObject;
        m_NetWorkStateWifi = objNetWork.transform.Find("WIFI").gameObject;

        m_NetWorkStateCellular.transform.localPosition = new Vector3(110, -80, 0);
        m_NetWorkStateNone.transform.localPosition = new Vector3(110, -80, 0);
        m_NetWorkStateWifi.transform.localPosition = new Vector3(110, -80, 0);

        m_LoginPopUp = objTitle.transform.Find("08Login").gameObject;

        s_bIsGuestAccountCheck = false;

        // 하이브 로그인 버튼
        m_HiveLogin = Util.GetChild<Transform>(objTitle.transform, "05HiveLogin");        
        if (m_HiveLogin != null)
        {            
            EZScreenPlacement hiveLoginScreenPlacement = m_HiveLogin.GetComponent< EZScreenPlacement > ();
            if (hiveLoginScreenPlacement == null)
                hiveLoginScreenPlacement = m_HiveLogin.gameObject.AddComponent<EZScreenPlacement>();
            hiveLoginScreenPlacement.ignoreZ = true;
            hiveLoginScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
            hiveLoginScreenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_TOP;            

            // Stays hidden until My_HideTouchToStart(false) shows it for a guest player.
            m_HiveLogin.gameObject.SetActive(false);

            UIButton _btnHiveLogin = Util.GetChild<UIButton>( m_HiveLogin, "Button" );
            if (_btnHiveLogin != null)
            {
                _btnHiveLogin.transform.localPosition = new Vector3(-150, -60, 0);
                // Removing the handler before setting it keeps at most one registration when this
                // runs again on a later title entry.
                _btnHiveLogin.RemoveInputDelegate(My_NextTouchToStart);
                _btnHiveLogin.SetInputDelegate(My_NextTouchToStart);
                _btnHiveLogin.hover = false;

				BoxCollider boxCollider = _btnHiveLogin.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					// Gives the button a fixed hit area of 350 by 150.
					boxCollider.size = new Vector3(350.0f, 150.0f, 0.0f);
				}
            }
        }


        m_VersionText = objTitle.transform.Find("Version/Text_Version").gameObject.GetComponent<SpriteText>();
        // The text is the app version with a "v." prefix, for example "1.2.3" becomes "v.1.2.3".
        m_VersionText.Text = "v." + NativeBridgeInterface.GetInstance().GetAppVersion();        

        m_CopyrightEZP = objTitle.transform.Find("Copyright").gameObject.GetComponent<EZScreenPlacement>();
        m_CopyrightEZP.SetCamera(Game.guiCam);
        m_CopyrightEZP.PositionOnScreenRecursively();
        SpriteText _spriteText = Util.GetChild<SpriteText>(m_CopyrightEZP.transform, "Corp");
        if (_spriteText != null)
        {
            _spriteText.Text = TitleText.GetText("TitleState_Copyright");
        }

        // Both guards are reset so each entry starts with taps enabled and no login round in
        // progress.
        m_bPreAssetDownloading = false;
        m_bGACali = false;

        // 서버접속

        SetServerInfo();
        // Shows the icon for the current network state at once; later changes are applied by
        // __n084fed08b978af4d7d196a74.
        My_NetWorkState(TWNetwork.NetworkState);
        Game.ClearSubGameState();

        string strLanguageCode = TitleText.GetLanguage();
        // Hides every supported-language logo so that only the current language's logo is visible
        // afterwards. If no child exists for that language, the ENG logo is shown instead.
        for ( int idx = 0; idx < LanguageCode.SupportedLanguage.GetArray().Length; ++idx )
        {
            Transform _Lang = Util.GetChild<Transform>(objTitle.transform, "01TitleLogo/" + LanguageCode.SupportedLanguage.GetArray()[idx]);
            if (_Lang != null)
            {
                _Lang.gameObject.SetActive(false);
            }
        }
        Transform _LangESet = Util.GetChild<Transform>(objTitle.transform, "01TitleLogo/" + strLanguageCode);
        if (_LangESet != null)
        {
            _LangESet.gameObject.SetActive(true);
        }
        else if ( _LangESet == null )
        {
            Transform _LangESet2 = Util.GetChild<Transform>(objTitle.transform, "01TitleLogo/ENG");
            _LangESet2.gameObject.SetActive(true);
        }



		// backward compatibility 
		TWServerManager.SetNextServerList();

		// Only a SUCCESS result continues to the title entrance. Any other result leaves the
		// player on the update popup.
		if ( Game.backwardCompatibility.CheckVersionCode() == TWNetwork.RESULT.SUCCESS )
		{
			Game.GoToTitleEntrance();
		}
		else
		{
			if (null == UpdateGotoStore) {
				UpdateGotoStore = new System.Action(ForceUpdate);
			} // if
			string caption = TitleText.GetText("txt_notice");
			string msg = TitleText.GetText("txt_force_update");
			string btnText = TitleText.GetText("txt_confirm");												
			NetworkErrorAlertPopupState.OpenPopup(caption, msg, btnText, UpdateGotoStore, null, null);
		}
    }

    /// <summary>
    /// Restarts TitleNetWorkStateCoroutine, stopping an unfinished earlier run first so only one
    /// sequence is active.
    /// </summary>
    public void My_NetWorkCheck()
    {
        if (_coroutine_TitleNetWorkStateCoroutine != null)
        {
            Game.Instance.StopCoroutine(_coroutine_TitleNetWorkStateCoroutine);
            _coroutine_TitleNetWorkStateCoroutine = null;
        }

        _coroutine_TitleNetWorkStateCoroutine = TitleNetWorkStateCoroutine();
        Coroutine coroutine = Game.Instance.StartCoroutine(_coroutine_TitleNetWorkStateCoroutine);
    }

    /// <summary>
    /// Runs the security check to completion, then builds the HUB module if it does not exist yet,
    /// or otherwise restarts Game.netInitHelper.
    /// </summary>
    IEnumerator TitleNetWorkStateCoroutine()
    {
        if (TWNetwork.Instance.coroutine_CheckSecurityCoroutine != null)
        {
            TWNetwork.Instance.StopCoroutine(TWNetwork.Instance.coroutine_CheckSecurityCoroutine);
            TWNetwork.Instance.coroutine_CheckSecurityCoroutine = null;
        }

        TWNetwork.Instance.coroutine_CheckSecurityCoroutine = TWNetwork.Instance.CheckSecurityCoroutine();
        Coroutine tmpCoroutine = Game.Instance.StartCoroutine(TWNetwork.Instance.coroutine_CheckSecurityCoroutine);
        // Yielding the Coroutine object waits until the security check ends.
        yield return tmpCoroutine;

		if (!ModuleBuilder.instance.hasModule(ModuleBuilder.MODULE_TYPE.HUB))
            ModuleBuilder.instance.buildModule(ModuleBuilder.MODULE_TYPE.HUB);
        else
            Game.netInitHelper.InitHelperStart();

        _coroutine_TitleNetWorkStateCoroutine = null;
        yield break;
    }

    /// <summary>
    /// For NONE, CELLULAR and WIFI exactly one icon stays active; any other value leaves the icons
    /// as they were.
    /// </summary>
    public void My_NetWorkState(TWNetwork.NETWORK_STATE net_state)
    {
        switch (net_state)
        {
            case TWNetwork.NETWORK_STATE.NONE:
                m_NetWorkStateWifi.SetActive(false);
                m_NetWorkStateCellular.SetActive(false);
                m_NetWorkStateNone.SetActive(true);
                break;
            case TWNetwork.NETWORK_STATE.CELLULAR:
                m_NetWorkStateWifi.SetActive(false);
                m_NetWorkStateCellular.SetActive(true);
                m_NetWorkStateNone.SetActive(false);
                break;
            case TWNetwork.NETWORK_STATE.WIFI:
                m_NetWorkStateWifi.SetActive(true);
                m_NetWorkStateCellular.SetActive(false);
                m_NetWorkStateNone.SetActive(false);
                break;
        }
    }

    void My_NetWorkState(bool b)
    {
    }

    /// <summary>
    /// Showing the screen (false) also shows the login button, but only for guests; hiding always
    /// hides it.
    /// </summary>
    public void My_HideTouchToStart(bool _bHide)
    {
        m_TitleBlack.SetActive(!_bHide);
        m_TouchToStart.SetActive(!_bHide);

        if (!_bHide)
        {
            if (PlayerInfo.isGuest)
                My_SetActiveHiveLogin(true);
            else
                My_SetActiveHiveLogin(false);
        }
        else
        {
            My_SetActiveHiveLogin(false);
        }
    }

    /// <summary>
    /// Does nothing when the title has no "05HiveLogin" child.
    /// </summary>
    public void My_SetActiveHiveLogin(bool _bActive)
    {
        if (m_HiveLogin != null)
        {
            m_HiveLogin.gameObject.SetActive(_bActive);
        }
    }
	
    /// <summary>
    /// Acts only on TAP events. With no network it shows an error popup; otherwise it logs in only
    /// when neither pre-download flag is set.
    /// </summary>
    private void My_InputDeletate(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
        {
			NetworkErrorAlertPopupState.ShowConfirmPopup("txt_error", "txt_module_network_unreachable", "txt_confirm");

            return;
        }

        if (!m_bPreAssetDownloading)
        {
            if (!Game.contents.PreAssetDownloading) //Contents중에 로그인이 있다면, 다운로딩 중일때 로그인이 불가능하기 때문에 로그인 수행하지 않는다
                My_NextTouchToStart();
        }
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }
	
    /// <summary>
    /// Used by SwitchTitleMode for auto login. Its second argument true sets
    /// m_bPreAssetDownloading, so later background taps are ignored.
    /// </summary>
    public void My_NextTouchToStart()
    {
        My_NetWork_TouchToStart(true, true);

		if (m_bGACali)
			return;
        m_bGACali = true;

        s_bIsGuestAccountCheck = false;

        // A non-guest runs Auth. A guest with a uid binds when both a server device id and a
        // stored "GTP_state" key exist, and otherwise authenticates. A guest whose uid is 0 is
        // created.
        if (!PlayerInfo.isGuest)
        {
            HubManager.Auth();
            return;
        }

        if (PlayerInfo.guestUid != 0)
        {
            if (DeviceInfo.didFromServer != 0 && PlayerPrefs.HasKey("GTP_state"))
                HubManager.GuestBind();
            else
                HubManager.GuestAuth();
        }
        else
        {
            HubManager.GuestCreate();
        }
    }
	
    public void My_BackToTouchToStart()
    {
        s_bIsGuestAccountCheck = false;

        My_NetWork_TouchToStart(false, false);
    }

    /// <summary>
    /// Unlike the parameterless overload, it passes false, so background taps stay enabled. A known
    /// guest that cannot bind is first checked with TWReqHubGuestExistCheck rather than
    /// authenticated directly.
    /// </summary>
    public void My_NextTouchToStart(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        My_NetWork_TouchToStart(true, false);

        if (m_bGACali)
            return;

        m_bGACali = true;
        s_bIsGuestAccountCheck = false;

        if (PlayerInfo.isGuest == false)
        {
            HubManager.Auth();
        }
        else
        {
            if (PlayerInfo.guestUid != 0)
            {
                if (DeviceInfo.didFromServer != 0 && PlayerPrefs.HasKey("GTP_state"))
                    HubManager.GuestBind();
                else
                {
                    s_bIsGuestAccountCheck = true;
                    // The request is only sent; this method does not wait for its result.
                    TWNetResult result = TWNetwork.RequestPacket("TWReqHubGuestExistCheck");
                }
            }
            else
            {
                s_bIsGuestAccountCheck = true;
                HubManager.GuestCreate();
            }
        }
    }

    /// <summary>
    /// Sends the same guest existence check as the tap overload, for callers without an instance.
    /// </summary>
    static public void GuestAccountExistenceCheck()
    {
        TWNetResult result = TWNetwork.RequestPacket("TWReqHubGuestExistCheck");
    }

    /// <summary>
    /// With _bLogin true it swaps "touch to start" for the login popup and moves the title back on
    /// screen. With false it clears m_bGACali so the next tap can log in again. Under
    /// Game.IsAutoLogin the login popup stays visible in both cases.
    /// </summary>
    public void My_NetWork_TouchToStart(bool _bLogin, bool _bGACali)
    {        
        if (_bLogin)
        {
            m_TouchToStart.SetActive(false);
            m_TitleBlack.SetActive(true);
            m_LoginPopUp.SetActive(true);
            My_TitleNetWorkAvailable(true);
        }
        else
        {
            m_bGACali = false;
            m_TouchToStart.SetActive(true);
            m_TitleBlack.SetActive(true);
            m_LoginPopUp.SetActive(false);            
        }

        if( Game.IsAutoLogin == true )
            m_LoginPopUp.SetActive(true);

        m_bPreAssetDownloading = _bGACali;
    }
    
    public override void __n084fed08b978af4d7d196a74()
    {
        My_NetWorkState(TWNetwork.NetworkState);
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        IsInTitleState = false;
    }

    /// <summary>
    /// Called when the content download has finished: with switchNetworkState the login starts at once (auto
    /// login), otherwise "touch to start" is shown and waits for the tap.
    /// </summary>
    public void SwitchTitleMode(bool switchNetworkState = true)
    {
        if (switchNetworkState)
            My_NextTouchToStart();
        else
            My_HideTouchToStart(false);
    }

    public void SetTitleBGM()
    {
        Game.twSound.Play("1.MASTER_WONDERTACTICS_TITLE", true, 1f);
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        // Switches to the UI camera setup with village culling and input.
        CameraConfig.Instance.ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG.UI_CONFIG);

        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.VILLAGE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.VILLAGE_BATTLE);
    }

    static public void My_Login()
    {
        // Raised before the request goes out, so a guest created after this point is checked with
        // the server.
        firstCheckUserComplete = true;
        TWNetResult result = TWNetwork.RequestPacket("TWReqLogin");
    }

    /// <summary>
    /// Hides the title by moving its root to x = 100000 instead of deactivating it, so the root
    /// stays active; true puts it back at the origin.
    /// </summary>
    void My_TitleNetWorkAvailable(bool _isAvailable)
    {
        GameObject objTitle = GameObject.Find("Title");

        if (_isAvailable == false)
        {
            objTitle.transform.localPosition = new Vector3(100000, 0, 0);
            return;
        }
        else
        {
            objTitle.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Hands the old server-info and inquiry addresses to the native layer and fixes its time zone
    /// to UTC.
    /// </summary>
    void SetServerInfo()
    {
        NativeBridgeInterface.GetInstance().SetJsonServerInfo( TWServerManager.old_ServerInfoURL );
        NativeBridgeInterface.GetInstance().SetJsonSurveyInfo ( TWServerManager.old_InquiryURL );
        NativeBridgeInterface.GetInstance().SetUtcTimeZone("UTC");
    }

	public override void __nbeead77994cf573341ec17b5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

    List<string> m_TooSlowDevice = new List<string>();
    /// <summary>
    /// Returns true except during first loading when the native device name exactly matches a
    /// listed model; the list is rebuilt on every call.
    /// </summary>
    bool IsPossibleTitleDirectingPlayer()
    {
        if (Game.isFirstLoading == false)
            return true;

        m_TooSlowDevice.Clear();
        m_TooSlowDevice.Add("iPhone1,1");
        m_TooSlowDevice.Add("iPhone1,2");
        m_TooSlowDevice.Add("iPhone2,1");
        m_TooSlowDevice.Add("iPhone3,1");
        m_TooSlowDevice.Add("iPhone3,3");
        m_TooSlowDevice.Add("iPad1,1");
        m_TooSlowDevice.Add("iPad2,1");
        m_TooSlowDevice.Add("iPad2,2");
        m_TooSlowDevice.Add("iPad2,3");
        m_TooSlowDevice.Add("iPad2,4");
        m_TooSlowDevice.Add("iPod1,1");
        m_TooSlowDevice.Add("iPod2,1");
        m_TooSlowDevice.Add("iPod3,1");
        m_TooSlowDevice.Add("iPod4,1");

        string deviceModel = NativeBridgeInterface.GetInstance().GetDeviceName();

        for (int i = 0; i < m_TooSlowDevice.Count; i++)
        {
            if (m_TooSlowDevice[i].Equals(deviceModel))
                return false;
        }
        return true;
    }

    private bool m_bIsTooSlow = false;
    List<string> m_TooFastDevice = new List<string>();
    /// <summary>
    /// On first loading, the first call sets m_bIsTooSlow and reports whether the device name is in
    /// the list. Every later call, and any call outside first loading, returns false.
    /// </summary>
    bool IsTooFastDevice()
    {
        if(Game.isFirstLoading == false || m_bIsTooSlow == true)
            return false;

        m_bIsTooSlow = true;

        m_TooFastDevice.Clear();
        m_TooFastDevice.Add("iPad2,5");
        m_TooFastDevice.Add("iPad2,6");
        m_TooFastDevice.Add("iPad2,7");
        m_TooFastDevice.Add("iPod5,1");

        string getDeviceModel = NativeBridgeInterface.GetInstance().GetDeviceName();        

        for (int i = 0; i < m_TooFastDevice.Count; i++)
        {
            if (m_TooFastDevice[i].Equals(getDeviceModel))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Goes to the title entrance, then opens TWNetwork's latest_version_url.
    /// </summary>
    static void ForceUpdate()
    {
        Game.GoToTitleEntrance();

        UnityEngine.Application.OpenURL(TWNetwork.Instance.latest_version_url);
    }
}
