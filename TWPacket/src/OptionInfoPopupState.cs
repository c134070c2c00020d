/*
 * Builds and runs the options popup. On entry, UpdateOptionInfo finds each widget under contents
 * by its hierarchy path, registers it as an OptionMenu in optionMenuList keyed by menu type, and
 * binds a tap callback; UpdateToggleBtn then wires the sound toggles. Taps lead to account
 * actions, to server and language pickers (OptionListPopupState), to the game setting on/off list,
 * and to push settings, terms, inquiry, reset and logout. The pickers keep a pending choice in
 * fields and apply it only on OK, and most applied changes end in Game.LogoutSeq. OnCloseBind
 * unhooks every OptionMenu and clears the shared maps, so the popup can be built again on the next
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class OptionInfoPopupState : PopupState
{
    /// <summary>
    /// Keys of optionMenuList, with at most one OptionMenu per key. CLOSE holds the title label and
    /// CLOSE_BIND holds the close button.
    /// </summary>
    private enum OPTION_MENU_TYPE : int
    {
        CLOSE,
        CLOSE_BIND,
        HUB_PROFILE,
        HUB_BIND,
        FACEBOOK_BIND,
        HIVE_ID,
        GAME_ID,
        SERVER_SELECT,
        LANGUAGE_INFO,
        LANGUAGE_SELECT,
        PUSH_SETTING,
        TERMS,
        GAME_SETTING,
        CS,
        RESET,
        LOGOUT,
        GAMECENTER_LOGIN,

    }

    private enum TOGGLE_TYPE : int
    {
        BGM,
        EFFECT,
    }

    /// <summary>
    /// Hierarchy paths relative to contents and localization keys for each widget. UpdateOptionInfo
    /// passes the same strings written out as literals, so the two must be changed together.
    /// </summary>
    private const string POPUP_TITLE_NAME = "Popup_Option/00_Title/Text_Title";

    private const string POPUP_TITLE_STR_ID = "OptionInfoPopupState_Title";
    /// <summary>
    /// Registered menus by type. The register overloads return early when a type is already
    /// present, so the first registration stays until OnCloseBind clears the map.
    /// </summary>
    private Dictionary<OPTION_MENU_TYPE, OptionMenu> optionMenuList = new Dictionary<OPTION_MENU_TYPE, OptionMenu>();
    private const string CLOSE_NAME = "Popup_Option/00Button_Close";
    private const string HUB_PROFILE_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/Button_Photo";
    private const string HUB_PROFILE_IMAGE_NAME = "Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/Photo";
    private const string HUB_BIND_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/Hive";
    private const string FACEBOOK_BIND_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/Facebook";

    private const string HIVE_ID_TITLE_NAME = "Popup_Option/01_OptionInfo_Top/02_HiveId/Text_Title";
    private const string HIVE_ID_INFO_NAME = "Popup_Option/01_OptionInfo_Top/02_HiveId/Text_Info";
    /// <summary>
    /// Shown as written rather than looked up, because the HIVE_ID title is registered with
    /// localization off.
    /// </summary>
    private const string HIVE_ID_TITLE_STR_ID = "HIVE ID";


    private const string GAME_ID_TITLE_NAME = "Popup_Option/01_OptionInfo_Top/03_GameId/Text_Title";
    private const string GAME_ID_INFO_NsAME = "Popup_Option/01_OptionInfo_Top/03_GameId/Text_Info";
    private const string GAME_ID_TITLE_STR_ID = "OptionInfoPopupState_UserName";

    private const string VERSION_TITLE_NAME = "Popup_Option/Version_Info";

    private const string COMPATIBILITY_INFO_NAME = "Popup_Option/Compatibility_Info";

    private const string SERVER_INFO_NAME = "Popup_Option/01_OptionInfo_Top/04_Server/Text_Info";
    private const string SERVER_INFO_ARROW_NAME = "Popup_Option/01_OptionInfo_Top/04_Server/Arrow_Icon";
    private const string SERVER_INFO_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/04_Server/Button_ChangeServer";
    private const string SERVER_CHANGE_POPUP_TITLE_STR_ID = "OptionInfoPopupState_ServerChangePopupTitle";
    private const string SERVER_CHANGE_POPUP_SELECT_STR_ID = "OptionInfoPopupState_ServerChangePopupSubTitle";

    private const string LANGUAGE_SELECT_INFO_NAME = "Popup_Option/01_OptionInfo_Top/05_LanguageSetting/Text_Info";
    private const string LANGUAGE_SELECT_INFO_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/05_LanguageSetting/Button_LanguageSetting";

    private const string LANGUAGE_SELECT_INFO_STR_ID = "OptionInfoPopupState_LanguageSetting";
    private const string LANGUAGE_SELECT_INFO_STR_TITLE_ID = "OptionInfoPopupState_LanguageSettingTitle";
    private const string LANGUAGE_SELECT_INFO_STR_SUB_ID = "OptionInfoPopupState_LanguageSettingSubTitle";

    private const string PUSH_SETTING_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/01_PushSetting";
    private const string PUSH_SETTING_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/01_PushSetting/Text_Info";
    private const string PUSH_SETTING_INFO_STR_ID = "Common_PushSetting";

    private const string TERMS_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/02_Terms";
    private const string TERMS_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/02_Terms/Text_Info";
    private const string TERMS_INFO_STR_ID = "OptionInfoPopupState_Terms";

    private const string GAME_SETTING_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/03_GameSetting";
    private const string GAME_SETTING_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/03_GameSetting/Text_Info";
    private const string GAME_SETTING_INFO_STR_ID = "OptionInfoPopupState_GameSetting";

    private const string CS_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/04_CS";
    private const string CS_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/04_CS/Text_Info";
    private const string CS_INFO_STR_ID = "OptionInfoPopupState_CS";


    private const string LOGOUT_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/05_Logout";
    private const string LOGOUT_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/05_Logout/Text_Info";
    private const string LOGOUT_INFO_STR_ID = "Common_Logout";

    private const string RESET_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/06_Reset";
    private const string RESET_INFO_INFO_NAME = "Popup_Option/02_OptionInfo_Bottom/06_Reset/Text_Info";
    private const string RESET_INFO_STR_ID = "Common_ResetTitle";

    private const string BGM_TOGGLE_BTN_NAME = "Popup_Option/01_OptionInfo_Top/06_SoundSetting/Toggle_BGM";
    private const string EFFECT_TOGGLE_BTN_NAME = "Popup_Option/01_OptionInfo_Top/06_SoundSetting/Toggle_EFFECT";

    private const string GAME_CENTER_LABEL_NAME = "Popup_Option/01_OptionInfo_Top/07_GameCenter/Text_GameCenter";
    private const string GOOGLE_PLAY_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay";
    private const string GOOGLE_PLAY_LABEL_NAME = "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay/Text_Info";
    private const string APPLE_GAME_CENTER_BUTTON_NAME = "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_iOS_GameCenter";

    /// <summary>
    /// Profile photo sprite. OnCloseBind sets it to null, after which UpdateHubProfile does
    /// nothing.
    /// </summary>
    private PackedSprite hubProfile;

    private SpriteText versionInfo;

    private SpriteText compatibilityInfo;

    /// <summary>
    /// Server chosen in the picker but not yet applied. OnServerSelectOk passes it to
    /// TWServerManager.
    /// </summary>
    private TWServerManager.SERVER_TYPE serverSelectType;

    private UIStateToggleBtn bgmToggleBtn;

    private UIStateToggleBtn effectToggleBtn;

    /// <summary>
    /// languageSelectType is the language being previewed in the picker. currentLanguageSelectType
    /// is the language that was active when the picker opened, and cancel restores it.
    /// </summary>
    private string languageSelectType = string.Empty;

    private string currentLanguageSelectType = string.Empty;

    /// <summary>
    /// Static, so it is created on the first offline terms tap and then shared by every instance.
    /// </summary>
    private static Action popupTwoBtnDelegate;

    /// <summary>
    /// Game setting changes recorded by OnCSValueChange, one entry per setting, with the last value
    /// winning. OnGameSettingOk applies them, and they are kept across openings of the list until
    /// OnCloseBind clears them.
    /// </summary>
    private Dictionary<UserCommonData.GAME_SETTING, bool> activeUserInfoData = new Dictionary<UserCommonData.GAME_SETTING, bool>();

    /// <summary>
    /// Runs the base version first, then enables touch-escape, builds every option and sets the
    /// sound toggles last. UpdateToggleBtn needs the menus and toggle fields that UpdateOptionInfo
    /// fills, so this order must hold.
    /// </summary>
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        base.__ndbc1b4c900ffe48d575b5da5();
        this.checkTouchEscapeAllPopup = true;
        this.UpdateOptionInfo();
        this.UpdateToggleBtn();
    }

    /// <summary>
    /// Because registering an existing type is ignored, calling this again without OnCloseBind
    /// keeps the earlier bindings. Only labels written directly, such as the user name, version and
    /// server name, are refreshed.
    /// </summary>
    private void UpdateOptionInfo()
    {
        this.SetOptionInfo("Popup_Option/00_Title/Text_Title", "OptionInfoPopupState_Title", OPTION_MENU_TYPE.CLOSE);
        this.SetOptionInfo("Popup_Option/00Button_Close", OPTION_MENU_TYPE.CLOSE_BIND, new OptionMenu.OnButton(this.OnCloseBind));
        this.SetOptionInfo("Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/Button_Photo", OPTION_MENU_TYPE.HUB_PROFILE, new OptionMenu.OnButton(this.OnHubProfile));
        hubProfile = Util.GetChild<PackedSprite>(this.contents.transform, "Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/Photo");
        GameUI.SetUserPicture(hubProfile);
        this.SetOptionInfo("Popup_Option/01_OptionInfo_Top/Hive", OPTION_MENU_TYPE.HUB_BIND, new OptionMenu.OnButton(this.OnHubBind));
        // On the global device platform the Facebook button is hidden and FACEBOOK_BIND is never
        // registered.
        if (TWServerManager.isHiveGlobalDevicePlatform)
        {
            Util.GetChild<UIButton>(this.contents.transform, "Popup_Option/01_OptionInfo_Top/Facebook").gameObject.SetActive(false);
        }
        else
        {
            this.SetOptionInfo("Popup_Option/01_OptionInfo_Top/Facebook", OPTION_MENU_TYPE.FACEBOOK_BIND, new OptionMenu.OnButton(this.OnFacebookBind));
        }

        // Both flags are false, so the "HIVE ID" caption and the player's hiveID go onto the
        // labels as raw text.
        this.SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/02_HiveId/Text_Title", "Popup_Option/01_OptionInfo_Top/02_HiveId/Text_Info", "HIVE ID", PlayerInfo.current.hiveID, OPTION_MENU_TYPE.HIVE_ID, false, false);
        // Only the title is registered here. The info label is a UIDynamicLabel and is filled
        // directly with the user name on the next line.
        this.SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/03_GameId/Text_Title", null, "OptionInfoPopupState_UserName", null, OPTION_MENU_TYPE.GAME_ID, true, false);
        Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/03_GameId/Text_Info").Text = PlayerInfo.current.userName;

        this.versionInfo = Util.GetChild<SpriteText>(this.contents.transform.transform, "Popup_Option/Version_Info");
        // The version label is "Ver." followed by the native app version and then the resource
        // version in parentheses, joined with Util.Concat.
        string client = Util.Concat(NativeBridgeInterface.GetInstance().GetAppVersion(), "(" + Game.Instance.RSCVersion.ToString() + ")");
        this.versionInfo.Text = "Ver." + client;

        this.compatibilityInfo = Util.GetChild<SpriteText>(this.contents.transform.transform, "Popup_Option/Compatibility_Info");
        // Compatibility summary on three lines tagged cl, se and co, built from
        // Game.backwardCompatibility. The label is filled and then hidden.
        string backword = Util.Concat("cl: ", Game.backwardCompatibility.CookingLogic.ToString(), ".", Game.backwardCompatibility.CookingLogicID.inputValue.ToString(), "(", Game.backwardCompatibility.signatureValue.ToString(), ").", Game.backwardCompatibility.CookingLogicID.logicValue.ToString(), "(", Game.backwardCompatibility.logicSignatureValue.ToString(), ")\n", "se: ", Game.backwardCompatibility.ScriptExchange.Major.ToString(), ".", Game.backwardCompatibility.ScriptExchange.Minor.ToString(), ".", Game.backwardCompatibility.ScriptExchange.Step.ToString(), "\n", "co: ", Game.backwardCompatibility.ConfigOffset.ToString());
        this.compatibilityInfo.Text = backword;
        this.compatibilityInfo.gameObject.SetActive(false);

        // Changing server needs all three conditions: not the global platform, more than one
        // server, and country selection finished. In that case the button is bound and enabled,
        // the label gets the brighter tint and the arrow is shown.
        if (!TWServerManager.isHiveGlobalDevicePlatform && TWServerManager.server_list.Count > 1 && TWServerManager.IsFinishSelectedCountryInLogo())
        {
            this.SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/04_Server/Button_ChangeServer", string.Empty, string.Empty, OPTION_MENU_TYPE.SERVER_SELECT, new OptionMenu.OnButton(this.OnServerSelect));

            UIDynamicLabel serverInfo = Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Text_Info");
            serverInfo.textColor = new Color(0.847f, 0.815f, 0.733f, 1f);
            serverInfo.Text = TWServerManager.GetServerName(TWServerManager.GetCurrentServerType());
            Util.GetChild<Transform>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Arrow_Icon").gameObject.SetActive(true);

            UIButton button = Util.GetChild<UIButton>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Button_ChangeServer");
            if (button != null)
            {
                button.controlIsEnabled = true;
            }
        }
        else
        {
            // Otherwise the entry is registered with no callback, the label is dimmed, the arrow
            // is hidden and the button is disabled. The current server name is shown either way.
            this.SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/04_Server/Button_ChangeServer", string.Empty, string.Empty, OPTION_MENU_TYPE.SERVER_SELECT, null);

            UIDynamicLabel serverInfo = Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Text_Info");
            serverInfo.textColor = new Color(0.513f, 0.482f, 0.447f, 1f);
            serverInfo.Text = TWServerManager.GetServerName(TWServerManager.GetCurrentServerType());
            Util.GetChild<Transform>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Arrow_Icon").gameObject.SetActive(false);

            UIButton button = Util.GetChild<UIButton>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Button_ChangeServer");
            if (button != null)
            {
                button.controlIsEnabled = false;
            }
        }

        this.SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/05_LanguageSetting/Button_LanguageSetting", string.Empty, string.Empty, OPTION_MENU_TYPE.LANGUAGE_SELECT, new OptionMenu.OnButton(this.OnLanguageSelect));
        UIDynamicLabel languageInfo = Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/05_LanguageSetting/Text_Info");
        // The label key is "OptionInfoPopupState_" plus the current language code, the same key
        // OnGetLanguageName builds for list items.
        languageInfo.Text = LocalizedText.GetText(Util.Concat("OptionInfoPopupState_", LocalizedText.GetLanguage()));

        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/02_Terms", "Popup_Option/02_OptionInfo_Bottom/02_Terms/Text_Info", "OptionInfoPopupState_Terms", OPTION_MENU_TYPE.TERMS, new OptionMenu.OnButton(this.OnTerms));
        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/01_PushSetting", "Popup_Option/02_OptionInfo_Bottom/01_PushSetting/Text_Info", "Common_PushSetting", OPTION_MENU_TYPE.PUSH_SETTING, new OptionMenu.OnButton(this.OnPushSetting));
        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/03_GameSetting", "Popup_Option/02_OptionInfo_Bottom/03_GameSetting/Text_Info", "OptionInfoPopupState_GameSetting", OPTION_MENU_TYPE.GAME_SETTING, new OptionMenu.OnButton(this.OnGameSetting));
        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/04_CS", "Popup_Option/02_OptionInfo_Bottom/04_CS/Text_Info", "OptionInfoPopupState_CS", OPTION_MENU_TYPE.CS, new OptionMenu.OnButton(this.OnCS));
        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/06_Reset", "Popup_Option/02_OptionInfo_Bottom/06_Reset/Text_Info", "Common_ResetTitle", OPTION_MENU_TYPE.RESET, new OptionMenu.OnButton(this.OnReset));
        this.SetOptionInfoTextAndObject("Popup_Option/02_OptionInfo_Bottom/05_Logout", "Popup_Option/02_OptionInfo_Bottom/05_Logout/Text_Info", "Common_Logout", OPTION_MENU_TYPE.LOGOUT, new OptionMenu.OnButton(this.OnLogout));


        // Looked up here so that UpdateToggleBtn and OnLanguageItemCancel can reach them later.
        bgmToggleBtn = Util.GetChild<UIStateToggleBtn>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/06_SoundSetting/Toggle_BGM");
        effectToggleBtn = Util.GetChild<UIStateToggleBtn>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/06_SoundSetting/Toggle_EFFECT");

        // The Apple button is hidden and the Google Play button shown. The null checks allow a
        // layout that lacks either one.
        Transform appleGameCenter = Util.GetChild<Transform>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_iOS_GameCenter");
        if (appleGameCenter != null)
        {
            appleGameCenter.gameObject.SetActive(false);
        }

        Transform googlePlay = Util.GetChild<Transform>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay");
        if (googlePlay != null)
        {
            googlePlay.gameObject.SetActive(true);
        }
        Util.SetLocalize(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/07_GameCenter/Text_GameCenter", "OptioninfoPopupState_PGSLoginTitle", new object[0]);

        // The button label follows the current auth state: the Logout key when signed in, the
        // Login key otherwise. OnGameCenterLogin branches on the same check.
        if (GameCenterManager.IsAuth())
        {
            SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay", "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay/Text_Info", "Common_Logout", OPTION_MENU_TYPE.GAMECENTER_LOGIN, new OptionMenu.OnButton(this.OnGameCenterLogin));
        }
        else
        {
            SetOptionInfoTextAndObject("Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay", "Popup_Option/01_OptionInfo_Top/07_GameCenter/BT_GooglePlay/Text_Info", "Common_Login", OPTION_MENU_TYPE.GAMECENTER_LOGIN, new OptionMenu.OnButton(this.OnGameCenterLogin));
        }
    }

    /// <summary>
    /// Gets or creates the menu for a type. Unlike the register overloads it never returns early,
    /// so UpdateGameCenterState can reach a menu that is already registered. If the type is
    /// missing, it adds a menu with no widgets, whose texts are stored but shown nowhere.
    /// </summary>
    private OptionMenu SetOptionInfo(OPTION_MENU_TYPE type)
    {
        if (!optionMenuList.ContainsKey(type))
        {
            OptionMenu option = new OptionMenu();
            optionMenuList.Add(type, option);
        }
        return optionMenuList[type];
    }

    /// <summary>
    /// Title-only registration: object_name is a label path and desc_text is its localized key.
    /// </summary>
    private void SetOptionInfo(string object_name, string desc_text, OPTION_MENU_TYPE type)
    {
        SetOptionInfoTextAndObject(object_name, null, null, desc_text, null, type, null);
    }

    /// <summary>
    /// Label pair without a button: title and info paths with their texts, each localized according
    /// to its own flag.
    /// </summary>
    private void SetOptionInfoTextAndObject(string title, string info, string desc_text, string info_text, OPTION_MENU_TYPE type, bool is_title_localize = true, bool is_info_localize = true)
    {
        SetOptionInfoTextAndObject(title, null, info, desc_text, info_text, type, null, is_title_localize, is_info_localize);
    }

    /// <summary>
    /// Button-only registration with no labels, just the tap callback.
    /// </summary>
    private void SetOptionInfo(string buttonName, OPTION_MENU_TYPE type, OptionMenu.OnButton callback)
    {
        SetOptionInfoTextAndObject(buttonName, null, null, type, callback);
    }

    /// <summary>
    /// Button with an optional info label. Its text is localized unless is_info_localize is false.
    /// </summary>
    private void SetOptionInfoTextAndObject(string buttonName, string info, string info_text, OPTION_MENU_TYPE type, OptionMenu.OnButton callback, bool is_info_localize = true)
    {
        SetOptionInfoTextAndObject(null, buttonName, info, null, info_text, type, callback, true, is_info_localize);
    }

    /// <summary>
    /// Common target of all overloads. It skips types already registered and looks up only the
    /// paths that are given, since a null or empty path means no lookup. It then binds the widgets
    /// and callback and sets the texts; an empty text leaves its label untouched here.
    /// </summary>
    private void SetOptionInfoTextAndObject(string title, string buttonName, string info, string desc_text, string info_text, OPTION_MENU_TYPE type, OptionMenu.OnButton callback, bool is_title_localize = true, bool is_info_localize = true)
    {
        if (optionMenuList.ContainsKey(type))
        {
            return;
        }

        SpriteText titleObject = null;
        UIButton buttonObject = null;
        SpriteText infoObject = null;

        if (!string.IsNullOrEmpty(title))
        {
            titleObject = Util.GetChild<SpriteText>(this.contents.transform, title);
        }

        if (!string.IsNullOrEmpty(buttonName))
        {
            buttonObject = Util.GetChild<UIButton>(this.contents.transform, buttonName);
        }

        if (!string.IsNullOrEmpty(info))
        {
            infoObject = Util.GetChild<SpriteText>(this.contents.transform, info);
        }

        OptionMenu option = this.SetOptionInfo(type);
        // SetObject hooks OnInput on the button, so every registered button plays the click sound
        // on tap even when callback is null.
        option.SetObject(titleObject, buttonObject, infoObject);
        option.onButton = callback;
        if (!string.IsNullOrEmpty(desc_text))
        {
            option.SetTitleText(desc_text, is_title_localize);
        }

        if (!string.IsNullOrEmpty(info_text))
        {
            option.SetInfoText(info_text, is_info_localize);
        }
    }

    /// <summary>
    /// Opens the server picker with the current server first and the others in server_list order.
    /// For example, list A,B,C with B current gives B,A,C. The pending choice starts at the current
    /// server, so OK without a change just closes.
    /// </summary>
    private void OnServerSelect()
    {
        TWServerManager.SERVER_TYPE type = TWServerManager.GetCurrentServerType();
        serverSelectType = type;
        object select = type;

        List<object> selectList = new List<object>();
        for (int i = 0; i < TWServerManager.server_list.Count; ++i)
        {
            if (type != (TWServerManager.SERVER_TYPE)TWServerManager.server_list[i])
            {
                selectList.Add((TWServerManager.SERVER_TYPE)TWServerManager.server_list[i]);
            }
        }
        selectList.Insert(0, type);

        OptionListPopupState.OpenPopup("OptionInfoPopupState_ServerChangePopupTitle", "OptionInfoPopupState_ServerChangePopupSubTitle", selectList, 3, select, OnServerItemSelect, OnServerItemOk, OnServerItemCancel, this.OnGetSelectServer_Name, this.OnGetList_Name, 1200, 200, new Vector3(-40f, -80f, -5f));
    }

    private string OnGetList_Name(object data)
    {
        return TWServerManager.GetServerName((TWServerManager.SERVER_TYPE)(int)data);
    }

    private string OnGetSelectServer_Name(object data)
    {
        return TWServerManager.GetServerName((TWServerManager.SERVER_TYPE)(int)data);
    }

    /// <summary>
    /// Only a real change of server asks for confirmation, with OnServerSelectOk and
    /// OnServerItemCancel as the two outcomes. Otherwise the picker simply closes.
    /// </summary>
    private void OnServerItemOk()
    {
        if (serverSelectType != TWServerManager.GetCurrentServerType())
        {
            GameUI.OpenMessageTwoButtonPopupWithTextID("OptionInfoPopupState_ServerChangeWarningTitle", "OptionInfoPopupState_ServerChangeWarning", "Common_No", "Common_Yes", this.OnServerSelectOk, this.OnServerItemCancel);
            return;
        }
        OnServerItemCancel();
    }

    /// <summary>
    /// Closes the picker if it is open and rewrites the label from the current server, which is
    /// unchanged unless OnServerSelectOk has run.
    /// </summary>
    private void OnServerItemCancel()
    {
        OptionListPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI) as OptionListPopupState;
        if (popup != null)
        {
            popup.OnCancelPopupState();
        }
        UIDynamicLabel serverInfo = Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/04_Server/Text_Info");
        serverInfo.Text = TWServerManager.GetServerName(TWServerManager.GetCurrentServerType());
    }

    /// <summary>
    /// Applies the pending server, then runs Game.LogoutSeq(false, false).
    /// </summary>
    private void OnServerSelectOk()
    {
        TWServerManager.SetSERVER_TYPE(serverSelectType);
        Game.LogoutSeq(false, false);
    }

    /// <summary>
    /// Records the pick only; nothing is applied until OK.
    /// </summary>
    private void OnServerItemSelect(object data)
    {
        serverSelectType = (TWServerManager.SERVER_TYPE)(int)data;
    }

    /// <summary>
    /// Same shape as the server picker: the current language first, then the other supported
    /// languages in order. Both language fields start at the current language.
    /// </summary>
    private void OnLanguageSelect()
    {
        object lang = LocalizedText.GetLanguage();
        languageSelectType = (string)lang;
        currentLanguageSelectType = (string)lang;

        List<object> selectList = new List<object>();
        string[] supportedLanguage = LanguageCode.SupportedLanguage.GetArray();
        for (int i = 0; i < supportedLanguage.Length; ++i)
        {
            if (supportedLanguage[i] != (string)lang)
            {
                selectList.Add(supportedLanguage[i]);
            }
        }
        selectList.Insert(0, (string)lang);

        OptionListPopupState.OpenPopup("OptionInfoPopupState_LanguageSettingTitle", "OptionInfoPopupState_LanguageSettingSubTitle", selectList, 3, lang, OnLanguageItemSelect, OnLanguageItemOK, OnLanguageItemCancel, this.OnGetLanguageName, null, 1200, 120, new Vector3(-40f, -20f, -5f));

    }

    /// <summary>
    /// A language's display name is the localized text under "OptionInfoPopupState_" plus its code.
    /// </summary>
    private string OnGetLanguageName(object data)
    {
        return LocalizedText.GetText(Util.Concat("OptionInfoPopupState_", data.ToString()));
    }

    /// <summary>
    /// Selecting a language already loaded it as a preview, so OK compares the pending language
    /// with the opening one. On a change it reloads the title texts and localized text, saves the
    /// language to user data, then calls LogoutSeq(true, false); otherwise it behaves as cancel.
    /// </summary>
    private void OnLanguageItemOK()
    {
        if (!currentLanguageSelectType.Equals(languageSelectType))
        {
            TextTable table = new TextTable();
            bool exist = table.Load("Texts/title_str", languageSelectType, false);
            TitleText.Load(table, languageSelectType);
            LocalizedText.Load(languageSelectType);
            // Read back from LocalizedText, so the stored value is whatever language Load settled
            // on.
            UserDataManager.GetCurrentUserData.language = LocalizedText.GetLanguage();

            Game.LogoutSeq(true, false);
        }
        else
        {
            OnLanguageItemCancel();
        }
    }

    /// <summary>
    /// Undoes the preview: reloads the opening language, resets the pending value, and rewrites the
    /// toggle and language labels that the preview changed. It then refreshes and closes the picker
    /// if it is open.
    /// </summary>
    private void OnLanguageItemCancel()
    {
        LocalizedText.Load(currentLanguageSelectType);
        languageSelectType = currentLanguageSelectType;
        bgmToggleBtn.Text = LocalizedText.GetText("OptionInfoPopupState_BGM");
        effectToggleBtn.Text = LocalizedText.GetText("OptionInfoPopupState_SE");

        UIDynamicLabel languageInfo = Util.GetChild<UIDynamicLabel>(this.contents.transform.transform, "Popup_Option/01_OptionInfo_Top/05_LanguageSetting/Text_Info");
        languageInfo.Text = LocalizedText.GetText(Util.Concat("OptionInfoPopupState_", LocalizedText.GetLanguage()));

        OptionListPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI) as OptionListPopupState;
        if (popup != null)
        {
            popup.ViewTextRefresh();
            popup.OnCancelPopupState();
        }
    }

    /// <summary>
    /// Loads the picked language at once, so the picker texts refreshed here appear in that
    /// language.
    /// </summary>
    private void OnLanguageItemSelect(object data)
    {
        LocalizedText.Load((string)data);
        languageSelectType = (string)data;

        OptionListPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI) as OptionListPopupState;
        if (popup != null)
        {
            popup.ViewTextRefresh();
        }
    }

    private void OnPushSetting()
    {
        OptionPushSettingPopupState.OpenPopup(this.OnPushSettingChanged);
    }

    /// <summary>
    /// Called back by the push settings popup; sends the TWReqPushSetting request.
    /// </summary>
    private void OnPushSettingChanged()
    {
        TWNetResult result = TWNetwork.RequestPacket("TWReqPushSetting");
    }

    /// <summary>
    /// Opens the game settings as an on/off list, one toggle per GAME_SETTING (carried as its int,
    /// which OnCSValueChange reads back), on where the setting is on.
    /// </summary>
    private void OnGameSetting()
    {
        // allOn stays true only when every setting is on, and onList carries the on settings as
        // ints. For example, settings 0,1,2 with 1 off give onList [0,2] and allOn false.
        List<object> allList = new List<object>();
        List<object> onList = new List<object>();
        bool allOn = true;
        foreach (UserCommonData.GAME_SETTING setting in System.Enum.GetValues(typeof(UserCommonData.GAME_SETTING)))
        {
            allList.Add((int)setting);
            if (UserDataManager.GetCommonData.GetGameSetting(setting))
                onList.Add((int)setting);
            else
                allOn = false;
        }
        OptionListAllOnOffPopupState.OpenPopup("OptionInfoPopupState_GameSetting", allList, 1, onList.ToArray(), allOn, this.OnCSValueChange, this.OnGameSettingOk);
    }

    /// <summary>
    /// The all-on switch wins and turns every setting on. Otherwise only settings toggled since
    /// activeUserInfoData was last cleared are written, and the rest keep their stored values. The
    /// list is refreshed in both cases.
    /// </summary>
    private void OnGameSettingOk()
    {
        OptionListAllOnOffPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ALL_ON_OFF_UI) as OptionListAllOnOffPopupState;
        if (popup.m_bAllOnOffValue)
        {
            UserDataManager.GetCommonData.enableAllSetting(true);
        }
        else
        {
            foreach (KeyValuePair<UserCommonData.GAME_SETTING, bool> item in activeUserInfoData)
            {
                UserDataManager.GetCommonData.SetGameSetting(item.Key, item.Value);
            }
        }

        OnGameSettingChanged();
    }


    private void OnGameSettingChanged()
    {
        OptionListAllOnOffPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ALL_ON_OFF_UI) as OptionListAllOnOffPopupState;
        if (popup != null)
        {
            popup.ViewTextRefresh();
        }
    }

    /// <summary>
    /// The key arrives as the int that OnGameSetting put into allList.
    /// </summary>
    private void OnCSValueChange(object key, bool isActive)
    {
        UserCommonData.GAME_SETTING type = (UserCommonData.GAME_SETTING)(int)key;
        activeUserInfoData[type] = isActive;
    }

    /// <summary>
    /// Opens the reset popup with OnResetUser as its callback.
    /// </summary>
    private void OnReset()
    {
        OptionAccountResetPopupState.openPopup(this.OnResetUser);
    }
    
    /// <summary>
    /// Sends the TWReqInitializeUser request.
    /// </summary>
    private void OnResetUser()
    {
        TWNetResult result = TWNetwork.RequestPacket("TWReqInitializeUser");
    }

    /// <summary>
    /// Signing out updates the label to Login at once. The sign-in path leaves the label unchanged;
    /// UpdateGameCenterState is the public way to set it.
    /// </summary>
    private void OnGameCenterLogin()
    {
        if (GameCenterManager.IsAuth())
        {
            GameCenterManager.GameCenterLogOut();
            UpdateGameCenterState(false);
        }
        else
        {
            GameCenterManager.GameCenterLogin();
        }
    }
    
    /// <summary>
    /// true sets the Logout key and false sets the Login key on the GAMECENTER_LOGIN info label.
    /// </summary>
    public void UpdateGameCenterState(bool state)
    {
        OptionMenu option = SetOptionInfo(OPTION_MENU_TYPE.GAMECENTER_LOGIN);
        if (state)
        {
            option.SetInfoText("Common_Logout");
        }
        else
        {
            option.SetInfoText("Common_Login");
        }
    }
    
    /// <summary>
    /// Unhooks every menu, clears both maps and the photo reference, then pops the sub state. The
    /// empty map lets the next UpdateOptionInfo register everything again, and it makes
    /// UpdateToggleBtn return early until that happens.
    /// </summary>
    private void OnCloseBind()
    {
        var enumerator = optionMenuList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;
            item.Value.Clear();
        }
        optionMenuList.Clear();
        activeUserInfoData.Clear();
        hubProfile = null;
        Game.PopSubGameState(false);
    }

    /// <summary>
    /// Guests get an alert instead of the picture change.
    /// </summary>
    private void OnHubProfile()
    {
        if (PlayerInfo.isGuest)
        {
            GameUI.Instance.OpenHubGTPAlertPopup();
        }
        else
        {
            HubManager.ChangeProfilePicture();
        }
    }
    
    /// <summary>
    /// Redraws the photo. Does nothing after close because hubProfile is null.
    /// </summary>
    public void UpdateHubProfile()
    {
        if (hubProfile == null)
        {
            return;
        }
        GameUI.SetUserPicture(hubProfile);
    }

    private void OnHubBind()
    {
        GameUI.Instance.HubButton();
    }

    /// <summary>
    /// Guests get a toast instead of the Facebook login.
    /// </summary>
    private void OnFacebookBind()
    {
        if (PlayerInfo.isGuest)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_HubFirst");
        }
        else
        {
            HubManager.FacebookLogin();
        }
    }


    /// <summary>
    /// When offline, shows a network error popup whose callback still opens the terms. When online,
    /// opens the terms directly.
    /// </summary>
    private void OnTerms()
    {
        if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
        {
            string title = "txt_error";
            string comment = "txt_module_network_unreachable";
            string okStr = "txt_confirm";
            if (OptionInfoPopupState.popupTwoBtnDelegate == null)
            {
                OptionInfoPopupState.popupTwoBtnDelegate = delegate()
                {
                    ActiveUserManager.activeUser.showUserAgreeTerms();
                };
            }
            NetworkErrorAlertPopupState.OpenPopup(title, comment, okStr, OptionInfoPopupState.popupTwoBtnDelegate, null, null);
        }
        else
        {
            ActiveUserManager.activeUser.showUserAgreeTerms();
        }
    }

    private void OnCS()
    {
        HubManager.OneOnOneInquiry();
    }

    /// <summary>
    /// Guests cannot log out and get a toast. Anyone else pops this state, stops the BGM, clears
    /// TitleState.isClear and runs LogoutSeq(true, true).
    /// </summary>
    private void OnLogout()
    {
        if (PlayerInfo.isGuest)
        {
            GameUI.ToastPopupMessegeWithTextID("OptionInfoPopupState_GuestCannotLogOut");
            return;
        }

        Game.PopSubGameState(false);
        Game.twSound.StopBGM();
        TitleState.isClear = false;
        Game.LogoutSeq(true, true);
    }
    
    #region Sound On/Off
    /// <summary>
    /// Returns early when no menus are registered. Toggle state 0 means on and 1 means off,
    /// matching the handlers below; for example, BGM on gives state 0.
    /// </summary>
    private void UpdateToggleBtn()
    {
        if (optionMenuList.Count <= 0)
        {
            return;
        }

        this.bgmToggleBtn.SetToggleState(UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.BGM) ? 0 : 1);
        this.effectToggleBtn.SetToggleState(UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.SE) ? 0 : 1);

        this.bgmToggleBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnToggleBGM));
        this.effectToggleBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnToggleEffect));
        
        this.bgmToggleBtn.Text = LocalizedText.GetText("OptionInfoPopupState_BGM");
        this.effectToggleBtn.Text = LocalizedText.GetText("OptionInfoPopupState_SE");
    }



    /// <summary>
    /// Plays the click sound. State 0 turns BGM on and any other state turns it off, and the
    /// setting is written only when it differs from the stored value.
    /// </summary>
    private void OnToggleBGM(IUIObject obj)
    {
        Game.twSound.SE_Play("UI_Button_Click", false);
        var btn = (UIStateToggleBtn)obj;
        if (btn.StateNum == 0)
        {
            if (!UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.BGM))
            {
                UserDataManager.GetCommonData.SetSoundSetting(UserCommonData.SOUND_TYPE.BGM, true);
            }
        }
        else
        {
            if (UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.BGM))
            {
                UserDataManager.GetCommonData.SetSoundSetting(UserCommonData.SOUND_TYPE.BGM, false);
            }
        }
    }

    /// <summary>
    /// Same rule as OnToggleBGM, applied to the SE sound setting.
    /// </summary>
    private void OnToggleEffect(IUIObject obj)
    {
        Game.twSound.SE_Play("UI_Button_Click", false);
        var btn = (UIStateToggleBtn)obj;
        if (btn.StateNum == 0)
        {
            if (!UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.SE))
            {
                UserDataManager.GetCommonData.SetSoundSetting(UserCommonData.SOUND_TYPE.SE, true);
            }
        }
        else
        {
            if (UserDataManager.GetCommonData.GetSoundSetting(UserCommonData.SOUND_TYPE.SE))
            {
                UserDataManager.GetCommonData.SetSoundSetting(UserCommonData.SOUND_TYPE.SE, false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Calls OnCloseBind first, which also pops the sub state, then the base version, and finally
    /// removes the toggle handlers.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        OnCloseBind();

        base.__ne52d9c508c502347344d8c07();

        bgmToggleBtn.RemoveValueChangedDelegate(new EZValueChangedDelegate(this.OnToggleBGM));
        effectToggleBtn.RemoveValueChangedDelegate(new EZValueChangedDelegate(this.OnToggleEffect));
    }
    
    /// <summary>
    /// One option row: its title, button and info widgets, their texts and localization flags, and
    /// the tap callback.
    /// </summary>
    private sealed class OptionMenu
    {
        public delegate void OnButton();

        private string titleText = string.Empty;

        private string infoText = string.Empty;

        private bool titleLocalize = true;

        private bool infoLocalize = true;

        public SpriteText textObject;

        public UIButton buttonObject;

        public SpriteText info1Object;

        public OnButton onButton;

        /// <summary>
        /// Hooks OnInput on the button when one is given. The info label is stored as info1Object.
        /// </summary>
        public void SetObject(SpriteText textObject, UIButton buttonObject, SpriteText info1Object)
        {
            this.textObject = textObject;
            this.info1Object = info1Object;
            this.buttonObject = buttonObject;
            if (this.buttonObject != null)
            {
                this.buttonObject.SetInputDelegate(this.OnInput);
            }
        }

        /// <summary>
        /// An empty text is ignored, so the earlier text stays. Otherwise the text is stored and
        /// both labels are redrawn.
        /// </summary>
        public void SetTitleText(string desc_text, bool is_localize = true)
        {
            if (string.IsNullOrEmpty(desc_text))
            {
                return;
            }
            this.titleText = desc_text;
            this.titleLocalize = is_localize;
            UpdateInfo();
        }

        public void SetInfoText(string desc_text, bool is_localize = true)
        {
            if (string.IsNullOrEmpty(desc_text))
            {
                return;
            }
            this.infoText = desc_text;
            this.infoLocalize = is_localize;
            UpdateInfo();
        }

        /// <summary>
        /// Reacts to TAP events only: plays the click sound, then runs onButton if it is set.
        /// </summary>
        private void OnInput(ref POINTER_INFO ptr)
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            {
                return;
            }
            Game.twSound.SE_Play("UI_Button_Click", false);

            if (onButton != null)
            {
                onButton();
            }
        }

        /// <summary>
        /// Resets every field to its default and unhooks the button, also clearing the button's
        /// Data.
        /// </summary>
        public void Clear()
        {
            textObject = null;
            info1Object = null;
            titleText = string.Empty;
            infoText = string.Empty;
            titleLocalize = true;
            infoLocalize = true;

            if (buttonObject != null)
            {
                buttonObject.RemoveInputDelegate(this.OnInput);
                buttonObject.Data = null;
            }
            buttonObject = null;
            onButton = null;
        }

        /// <summary>
        /// For each label that exists: an empty text blanks it, a localized text is looked up by
        /// key and the key is recorded in localizedTextKey, and anything else is shown as raw text.
        /// </summary>
        public void UpdateInfo()
        {
            if (textObject != null)
            {
                if (string.IsNullOrEmpty(titleText))
                {
                    textObject.Text = string.Empty;
                }
                else
                {
                    if (titleLocalize)
                    {
                        textObject.Text = LocalizedText.GetText(titleText);
                        textObject.localizedTextKey = titleText;
                    }
                    else
                    {
                        textObject.Text = titleText;
                    }
                }
            }

            if (info1Object != null)
            {
                if (string.IsNullOrEmpty(infoText))
                {
                    info1Object.Text = string.Empty;
                }
                else
                {
                    if (infoLocalize)
                    {
                        info1Object.Text = LocalizedText.GetText(infoText);
                        info1Object.localizedTextKey = infoText;
                    }
                    else
                    {
                        info1Object.Text = infoText;
                    }
                }
            }
        }
    }
}
