/*
 * Connects the game to a native hub plugin. Static request methods check connectivity, build a
 * JSON payload from pooled objects where one is needed, and hand the plugin ModuleBuilder's game
 * object plus the name of the method that should get the reply. HubJSONCallback reads the reply's
 * "type" field and passes the parsed JSON to a matching AbstractHubCallback subclass. All dialog
 * replies share the type "dialog", so the static HUB_DIALOG_TYPE, set just before a dialog opens,
 * picks their handler. startModule must run first: it initializes the plugin and, on success,
 * sends the device-registered request.
 */
using UnityEngine;

public sealed class HubManager : MonoBehaviour, IModuleManager
{
	/// <summary>
	/// Static, so it is shared by every HubManager instance: only the first instance to run Start
	/// is kept across scene loads until destroyModule resets the flag.
	/// </summary>
	private static bool isInitialized = false;
	/// <summary>
	/// Must match the HubJSONCallback method name exactly, because the plugin is given this string
	/// as the reply target; renaming either one stops all replies from being routed.
	/// </summary>
	const string callbackMethodName = "HubJSONCallback";
	const string dummyCallback = "DummyCallback";

	/// <summary>
	/// Sent as the string "1", not a number, in the "limit" field of FBReceivedList.
	/// </summary>
	const string MAX_FB_RECEIVED_LIST_LIMIT_COUNT = "1";

	/// <summary>
	/// Each string is used both as the request type sent to the plugin and as the reply "type"
	/// value matched in HubJSONCallback.
	/// </summary>
	const string TYPE_DEVICE_REGISTERED = "device/registered";
	const string TYPE_AUTH = "auth";
	const string TYPE_USER_ME = "user/me";
	const string TYPE_USERS = "users";
	const string TYPE_LOGOUT = "logout";
	const string TYPE_GUEST_CREATE = "guest/create";
	const string TYPE_GUEST_AUTH = "guest/auth";
	const string TYPE_GUEST_ACQUIRE_UID = "guest/acquire_uid";
	const string TYPE_GUEST_BIND = "guest/bind";
	const string TYPE_FRIENDS_GAME = "friends/game";
	const string TYPE_FB_FRIENDS_GAME = "me/friends";
	const string TYPE_FB_USER_ME = "social/request_user_profile";
	const string TYPE_DIALOG = "dialog";

	/// <summary>
	/// Read when a "dialog" reply arrives, to tell which dialog it came from. Only FacebookLogin
	/// and ChangeProfilePicture set it, and nothing here clears it, so it holds the last of those
	/// two dialogs opened.
	/// </summary>
	public static string HUB_DIALOG_TYPE = string.Empty;
    public const string TYPE_EDIT_PROFILE_PICTURE = "edit/profile/picture";
    public const string TYPE_HOME = "home";
    public const string TYPE_EDIT_FACEBOOK = "edit/facebook";
    public const string TYPE_GAME = "game";
    public const string TYPE_INQUIRY = "inquiry";

    void Start()
	{
		if( !isInitialized ) 
		{
			isInitialized = true;
			DontDestroyOnLoad( this ); 
		}
	}

	public void startModule()
	{
		// A nonzero result means initialization failed; the module then stops and sends no
		// device-registered request.
		var resultCode = C2SHub2Plugin.C2SHub.plugin.InitializeEx();
		if( resultCode != 0 ) return;
		DeviceRegistered();
	}

	public void destroyModule()
	{
		// Clearing the shared flag lets a later instance run the Start registration again.
		isInitialized = false;
		var resultCode = C2SHub2Plugin.C2SHub.plugin.Uninitialize();
		Destroy( this );
	}

	public void HubJSONCallback( string strJSON ) 
	{
		JSONObject jsonObj = new JSONObject( strJSON );

        // The reply's "type" field alone picks the handler, and a new handler object is created
        // for every reply.
        string resp_type = jsonObj.GetField("type").str;
		AbstractHubCallback callback = null;

		if( resp_type.Equals( TYPE_DEVICE_REGISTERED ) )
		{
			callback = new HubRegistered();
		}
		else if( resp_type.Equals( TYPE_AUTH ) )
		{
			callback = new HubAuth();
		}
		else if( resp_type.Equals( TYPE_USER_ME ) )
		{
			callback = new HubUserMe();
		}
		else if( resp_type.Equals( TYPE_USERS ) )
		{
			callback = new HubUsers();
		}
		else if( resp_type.Equals( TYPE_LOGOUT ) )
		{
			callback = new HubLogout();
		}
		else if( resp_type.Equals( TYPE_GUEST_CREATE ) )
		{
			callback = new HubGuestCreate();
		}
		else if( resp_type.Equals( TYPE_GUEST_AUTH ) )
		{
			callback = new HubGuestAuth();
		}
		else if( resp_type.Equals( TYPE_GUEST_ACQUIRE_UID ) )
		{
			callback = new HubGuestAcquireUID();
		}
		else if( resp_type.Equals( TYPE_GUEST_BIND ) )
		{
			callback = new HubGuestBind();
		}
		else if( resp_type.Equals( TYPE_FRIENDS_GAME ) )
		{
			callback = new HubFriends();
		}
		else if( resp_type.Equals( C2SHub2Plugin.SocialRequestType.InviteDialog ) )
		{
			callback = new HubFBInvitation();
		}
		else if( resp_type.Equals( C2SHub2Plugin.SocialRequestType.ReceivedInvite ) )
		{
			callback = new HubFBReceivedInvite();
		}
		else if( resp_type.Equals( TYPE_FB_USER_ME ) )
		{
			callback = new HubFBUserMe();
		}
		else if( resp_type.Equals( TYPE_DIALOG ) )
		{
            // Facebook edit dialog replies go to HubUserMe, the same handler as "user/me". If
            // HUB_DIALOG_TYPE holds anything else, such as its empty starting value, callback
            // stays null and the reply is dropped.
            if ( HUB_DIALOG_TYPE == TYPE_EDIT_FACEBOOK )
            {
                callback = new HubUserMe();
            }
            else if ( HUB_DIALOG_TYPE == TYPE_EDIT_PROFILE_PICTURE )
            {
                callback = new HubEditProfilePicture();
            }
		}

		// Reply types with no handler end here without any other action.
		if( callback == null ) 
		{
			return;
		}

		callback.OnReceive( jsonObj );
    }

	/// <summary>
	/// Reply target for the home, game and inquiry dialogs. It parses the reply and looks at
	/// "error_code", but hands nothing on to a handler.
	/// </summary>
	public void DummyCallback( string strJSON )
	{
		JSONObject jsonObj = new JSONObject( strJSON );

		if( jsonObj != null )
		{
			if( jsonObj.HasField( "error_code" ) )
			{
				int error_code = (int)jsonObj.GetField( "error_code" ).n;
			}
		}
	}

	public static void Auth()
	{
		// Offline check shared by the request methods. Confirming the popup calls the same method
		// again, which repeats the check and shows the popup again if the network is still down.
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { Auth(); }
			);
			return;
		}
		
		// Auth uses the plugin's own call rather than AsyncRequest; its reply comes back with type
		// "auth".
		C2SHub2Plugin.C2SHub.plugin.Auth ( ModuleBuilder.instance.gameObject, callbackMethodName );
	}
	
	public static void UserMe()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { UserMe(); }
			);
			return;
		}
		
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest ( TYPE_USER_ME, null, ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	/// <summary>
	/// guest_uid and did go into the payload only when guest_uid is nonzero. A nonzero guest_uid
	/// with did left at its default sends "did":0.
	/// </summary>
	public static void Users( long[] uidArray, long guest_uid = 0L, long did = 0L )
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { Users(uidArray, guest_uid, did); }
			);
			return;
		}

		// An empty or null list sends no request, and the friend-loading flag is cleared so it is
		// not left set with nothing pending.
		if( uidArray == null || uidArray.Length == 0 ) 
		{
			if( TWSocial.Instance.IsFriendDataLoading == true )
			{
				TWSocial.Instance.IsFriendDataLoading = false;
			}

			return;
		}

		JSONObject jsonObj = JSONObjectPool.Get();
		JSONObject uid_list_obj = JSONObjectPool.Get();

		// Example: uidArray {101, 202} with guest_uid 0 builds {"uid_list":[101,202]}. With
		// guest_uid 5 and did 9, the payload also gets "guest_uid":5 and "did":9.
		for( int i = 0; i < uidArray.Length; i++ )
		{
			uid_list_obj.Add( uidArray[i] );
		}

		jsonObj.AddField("uid_list", uid_list_obj) ;

		if( guest_uid != 0L ) 
		{
			jsonObj.AddField( "guest_uid", guest_uid );
			jsonObj.AddField( "did", did );
		}

		// The payload is turned into a string before the pooled object is released, so the request
		// never depends on the pooled object afterward.
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest( TYPE_USERS, jsonObj.ToString(), ModuleBuilder.instance.gameObject, callbackMethodName );

		JSONObjectPool.Release( jsonObj );
	}

	public static void Logout()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { Logout(); }
			);
			return;
		}
		
		C2SHub2Plugin.C2SHub.plugin.Logout ( ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	public static void GuestCreate()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { GuestCreate(); }
			);
			return;
		}
		
		C2SHub2Plugin.C2SHub.plugin.AsyncRequest ( TYPE_GUEST_CREATE, null, ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	public static void GuestAuth()
	{
		// With no stored guest uid the method returns at once, before the network check, so no
		// popup is shown.
		if( PlayerInfo.guestUid == 0 ) return;
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { GuestAuth(); }
			);
			return;
		}

		JSONObject jsonObj = JSONObjectPool.Get();

		jsonObj.AddField("guest_uid", PlayerInfo.guestUid );

		C2SHub2Plugin.C2SHub.plugin.AsyncRequest( TYPE_GUEST_AUTH, jsonObj.ToString(), ModuleBuilder.instance.gameObject, callbackMethodName );

		JSONObjectPool.Release( jsonObj );
	}

	public static void GuestAcquireUID()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { GuestAcquireUID(); }
			);
			return;
		}
		
		C2SHub2Plugin.C2SHub.plugin.GuestAcquireUid ( ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	public static void GuestBind()
	{
		// Needs both a guest uid and a device id from the server. Both are sent to the plugin as
		// decimal strings.
		if( PlayerInfo.guestUid == 0 || DeviceInfo.didFromServer == 0 ) return;
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { GuestBind(); }
			);
			return;
		}
		
		C2SHub2Plugin.C2SHub.plugin.GuestBind ( PlayerInfo.guestUid.ToString(), DeviceInfo.didFromServer.ToString(), ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	public static void Friends( int page )
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { Friends(page); }
			);
			return;
		}
		
		// Builds {"paging":{"page":n}}. For example, page 2 gives {"paging":{"page":2}}.
		JSONObject json_obj = JSONObjectPool.Get();
		JSONObject json_paging_obj = JSONObjectPool.Get();
		json_paging_obj.AddField( "page", page );

		json_obj.AddField( "paging", json_paging_obj );

		C2SHub2Plugin.C2SHub.plugin.AsyncRequest( TYPE_FRIENDS_GAME, json_obj.ToString(), ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	public static void FBReceivedList()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { FBReceivedList(); }
			);

			return;
		}

		JSONObject json_obj = JSONObjectPool.Get();
		json_obj.AddField( "limit", MAX_FB_RECEIVED_LIST_LIMIT_COUNT );

		C2SHub2Plugin.C2SHub.plugin.SocialRequest ( 
			C2SHub2Plugin.SocialService.Facebook, 
			C2SHub2Plugin.SocialRequestType.ReceivedInvite, 
			json_obj.ToString(), 
			ModuleBuilder.instance.gameObject,
			callbackMethodName
		);

		JSONObjectPool.Release( json_obj );
	}

	public static void GetFBAppScopeID()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error",
				"txt_module_network_unreachable",
				"txt_confirm",
				() => { GetFBAppScopeID(); }
			);

			return;
		}

		// The profile request is sent with an empty parameter string; its reply has type
		// "social/request_user_profile" and goes to HubFBUserMe.
		C2SHub2Plugin.C2SHub.plugin.SocialRequest ( 
			C2SHub2Plugin.SocialService.Facebook, 
			TYPE_FB_USER_ME, 
			string.Empty, 
			ModuleBuilder.instance.gameObject,
			callbackMethodName
		);
	}

	public static void FBInvitation() 
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { FBInvitation(); }
			);

			return;
		}

		JSONObject json_obj = JSONObjectPool.Get();

		// The invite text is the localized "HubManager_InviteWondertactics" entry filled in with
		// the player's nickname.
		string strInviteMessage = LocalizedText.GetText("HubManager_InviteWondertactics", PlayerInfo.nickname);
		json_obj.AddField("message", strInviteMessage);

		C2SHub2Plugin.C2SHub.plugin.SocialRequest ( 
			C2SHub2Plugin.SocialService.Facebook, 
			C2SHub2Plugin.SocialRequestType.InviteDialog, 
			json_obj.ToString(), 
			ModuleBuilder.instance.gameObject,
			callbackMethodName
		);

		JSONObjectPool.Release( json_obj );
	}

	public static void HubHome()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { HubHome(); }
			);

			return;
		}

		// Its reply goes to DummyCallback, and HUB_DIALOG_TYPE is left unchanged.
		C2SHub2Plugin.C2SHub.plugin.ShowDialog( TYPE_HOME, ModuleBuilder.instance.gameObject, dummyCallback );
	}

	public static void MoreGames()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error",
				"txt_module_network_unreachable",
				"txt_confirm",
				() => { MoreGames(); }
			);

			return;
		}

		C2SHub2Plugin.C2SHub.plugin.ShowDialog( TYPE_GAME, ModuleBuilder.instance.gameObject, dummyCallback );
	}

	public static void FacebookLogin()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error", 
				"txt_module_network_unreachable", 
				"txt_confirm",
				() => { FacebookLogin(); }
			);

			return;
		}

		// Must be set before ShowDialog so the "dialog" reply for this request is routed to
		// HubUserMe.
		HUB_DIALOG_TYPE = TYPE_EDIT_FACEBOOK;
		C2SHub2Plugin.C2SHub.plugin.ShowDialog( TYPE_EDIT_FACEBOOK, ModuleBuilder.instance.gameObject, callbackMethodName );
	}

    public static void OneOnOneInquiry()
    {
        if ( TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE ) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error",
				"txt_module_network_unreachable",
				"txt_confirm",
				() => { OneOnOneInquiry(); }
			);

			return;
		}

		C2SHub2Plugin.C2SHub.plugin.ShowDialog( TYPE_INQUIRY, ModuleBuilder.instance.gameObject, dummyCallback );
    }

    /// <summary>
    /// Unlike the other requests, this one has no connectivity check and opens the dialog directly.
    /// HUB_DIALOG_TYPE is set first so the reply goes to HubEditProfilePicture.
    /// </summary>
    public static void ChangeProfilePicture()
	{
		HUB_DIALOG_TYPE = TYPE_EDIT_PROFILE_PICTURE;
		C2SHub2Plugin.C2SHub.plugin.ShowDialog( TYPE_EDIT_PROFILE_PICTURE, ModuleBuilder.instance.gameObject, callbackMethodName );
	}

	/// <summary>
	/// Called by startModule after the plugin initializes, and by its own retry popup; the reply is
	/// handled by HubRegistered.
	/// </summary>
	public static void DeviceRegistered()
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE) 
		{
			NetworkErrorAlertPopupState.ShowConfirmPopup(
				"txt_error",
				"txt_module_network_unreachable",
				"txt_confirm",
				() => { DeviceRegistered(); }
			);

			return;
		}

		C2SHub2Plugin.C2SHub.plugin.AsyncRequest( TYPE_DEVICE_REGISTERED, null, ModuleBuilder.instance.gameObject, callbackMethodName );
	}
}
