/*
 * Runs the client side of a chat messenger and the in-game system notice popup. Connection
 * attempts run as coroutines that, on a first start or after repeated ping failures, refresh the
 * chat server list and notice list through TWNetwork before calling TWChatClient; otherwise they
 * reconnect straight to the cached address. Once the socket reports connected, OnConnected sends a
 * login. The login reply stores the server-assigned user sequence, which every later request
 * carries, and starts the CheckVital ping loop. Incoming bytes arrive in OnRecved, which decodes
 * big-endian fields and forwards results to TWChatUI. System notices are queued and shown one at a
 * time by a separate coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public sealed class TWMessenger : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Connection settings held until the next connect; Connect copies them into the m_ fields, so
	/// a change made later only takes effect on the following full connect.
	/// </summary>
	public class ServerInfo
	{
		/// <summary>
		/// Counts SetServerInfo calls across all instances; it is shared, not per object.
		/// </summary>
		public static int setServerInfoCalled;
		public string ip;
		public int port;
		public int gameServerID;
		public int loginKey;
		public int chatGroupNum;
		public int langCode;
	}

	/// <summary>
	/// Codes carried in packet 200 (PACKET_ID_ERROR) and passed unchanged to TWChatUI.OnRecvError.
	/// </summary>
	public enum ERROR
	{
		MESSENGER_AUTH_FAILED = 201,
		MESSENGER_INVALID_USER_SEQUENCE = 202,
		MESSENGER_INVALID_GROUP = 203,
		MESSENGER_INVALID_PACKET = 204,
		MESSENGER_SEND_PACKET = 205
	}

	/// <summary>
	/// One entry of the packet 1028 reply: an int64 user id followed by an int32 guild number on
	/// the wire.
	/// </summary>
	public struct UserChatInfo
	{
		public long userId;
		public int guildNum;
	}

	private const ushort PACKET_ID_ERROR = 200;
	private const ushort PACKET_ID_LOGIN_REQ = 1001;
	private const ushort PACKET_ID_LOGIN_RES = 1002;
	private const ushort PACKET_ID_PING_REQ = 1003;
	private const ushort PACKET_ID_PING_RES = 1004;
	private const ushort PACKET_ID_GROUP_CHANGE_REQ = 1005;
	private const ushort PACKET_ID_GROUP_CHANGE_RES = 1006;
	private const ushort PACKET_ID_USER_CHAT_REQ = 1007;
	private const ushort PACKET_ID_USER_CHAT_RES = 1008;
	private const ushort PACKET_ID_USER_CHAT_NOTIFY = 1010;
	private const ushort PACKET_ID_SERVER_CHAT_NOTIFY = 1012;
	private const ushort PACKET_ID_USER_WIDE_CHAT_REQ = 1013;
	private const ushort PACKET_ID_USER_WIDE_CHAT_RES = 1014;
	private const ushort PACKET_ID_USER_CHAT_USER_LIST_REQ = 1015;
	private const ushort PACKET_ID_USER_CHAT_USER_LIST_RES = 1016;
	private const ushort PACKET_ID_LOGIN_V2_REQ = 1017;
	private const ushort PACKET_ID_LOGIN_V2_RES = 1018;
	private const ushort PACKET_ID_GUILD_NUM_CHANGE_REQ = 1021;
	private const ushort PACKET_ID_GUILD_NUM_CHANGE_RES = 1022;
	private const ushort PACKET_ID_USER_GUILD_CHAT_REQ = 1023;
	private const ushort PACKET_ID_USER_GUILD_CHAT_RES = 1024;
	private const ushort PACKET_ID_USER_GUILD_CHAT_NOTIFY = 1026;
	private const ushort PACKET_ID_USER_INFO_LIST_REQ = 1027;
	private const ushort PACKET_ID_USER_INFO_LIST_RES = 1028;

	/// <summary>
	/// Seconds CheckVital waits after each ping before checking for the reply.
	/// </summary>
	private const float PING_TERM = 10f;
	public const int PINGFAILED_RECONNECT_LIMIT = 3;
	public const int PINGSUCCESS_INITIALIZE_COUNT = 18;

	private const float RECONNECT_MESSENGER_DELAY = 20f;
	private const float RECONNECT_MESSENGER_TIME_LIMIT = 60f;

	/// <summary>
	/// Reused for every received packet: OnRecved rewrites its stream from offset 0 and reads from
	/// the start.
	/// </summary>
	private BinaryReader m_packReader;

	private ServerInfo svr_info = new ServerInfo();

	public static bool isCatchedExceptionConnect = false;

	private string m_ip = string.Empty;

	private int m_port;

	/// <summary>
	/// Sequence assigned by the server in the login reply; sent with every request after login and
	/// zero until then.
	/// </summary>
	private long m_userSeq;

	private long m_channelUserID;

	private int m_langCode;

	private int m_guildNum;

	private int m_chattingGroupNum;

	private int m_gameServerID;

	private int m_loginKey;

	/// <summary>
	/// Next ping number; RecvPing sets it to the echoed value plus one, and CheckVital treats no
	/// increase as a missed reply.
	/// </summary>
	private int m_pingNum;

	private bool m_isInited;

	/// <summary>
	/// Shared count of ping losses; ConnectMessenger takes the full server-list path once it
	/// exceeds 3.
	/// </summary>
	public static int PingFailedCount;

	private SpriteManager m_SM_CommonUI_Front;

	private SpriteManager m_SM_CommonUI_PopupFront;

	private static TWMessenger instance;

	/// <summary>
	/// Non-null only while a connect coroutine is pending; both connect coroutines clear it on
	/// completion.
	/// </summary>
	private IEnumerator connectMessengerCoroutineRef;

	/// <summary>
	/// Despite the name, holds the realtime timestamp at which Reconnect scheduled its attempt.
	/// </summary>
	private float reconnectElasedTime;

	private IEnumerator checkVitalCoroutineRef;

	private GameObject m_systemNotifyObj;

	private Queue<string> systemNotifyMsgQueue = new Queue<string>();

	/// <summary>
	/// The running SystemNotifyProcess, or null when no notice is showing.
	/// </summary>
	private IEnumerator coroutine;

	/// <summary>
	/// Only stores the values; nothing is sent until a full connect runs Connect.
	/// </summary>
	public void SetServerInfo(string serverIP, int serverPort, int gameServerID, int loginKey, int chat_group_num, int lang_code)
	{
		ServerInfo.setServerInfoCalled++;
		svr_info.ip = serverIP;
		svr_info.port = serverPort;
		svr_info.gameServerID = gameServerID;
		svr_info.loginKey = loginKey;
		svr_info.chatGroupNum = chat_group_num;
		svr_info.langCode = lang_code;
	}

	/// <summary>
	/// Resolved lazily from the "Messenger" child of GameUI.uiCommonUI and cached after the first
	/// lookup.
	/// </summary>
	public static TWMessenger Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameUI.uiCommonUI.transform.Find("Messenger").GetComponent<TWMessenger>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Full connect path: after the delay it aborts if already connected or in the prologue,
	/// requests the chat server list and notice list in turn, and waits for each to finish and for
	/// any network error popup to close. The connected and prologue check is repeated after the
	/// first request because the state can change while waiting. Connect then takes the address
	/// from svr_info, and the coroutine waits for the socket callback before calling
	/// ConnectComplete.
	/// </summary>
	private IEnumerator ConnectMessengerCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (TWChatClient.Instance.IsConnected || Game.GameState == Game.GAME_STATE.GAMESTATE_PROLOGUE)
		{
			yield break;
		}
		TWNetResult request_p = TWNetwork.RequestPacket("TWReqChatServerList");
		while (!request_p.process_finished)
		{
			yield return null;
		}
		while (TWNetwork.IsExistNetErrorAlertPopup)
		{
			yield return null;
		}
		if (TWChatClient.Instance.IsConnected || Game.GameState == Game.GAME_STATE.GAMESTATE_PROLOGUE)
		{
			yield break;
		}
		TWNetResult request_n = TWNetwork.RequestPacket("TWReqNoticeList");
		while (!request_n.process_finished)
		{
			yield return null;
		}
		while (TWNetwork.IsExistNetErrorAlertPopup)
		{
			yield return null;
		}
		Connect();
		while (!TWChatClient.Instance.IsCallbackedConnected)
		{
			yield return null;
		}
		TWChatClient.Instance.ConnectComplete();
		connectMessengerCoroutineRef = null;
	}

	/// <summary>
	/// Short path: reconnects to the address cached in m_ip and m_port by the last full connect,
	/// without asking the server list again.
	/// </summary>
	private IEnumerator ConnectMessengerCoroutineWithoutNonGetIP(float delay)
	{
		yield return new WaitForSeconds(delay);
		TWChatClient.Instance.Connect(m_ip, m_port);
		while (!TWChatClient.Instance.IsCallbackedConnected)
		{
			yield return null;
		}
		TWChatClient.Instance.ConnectComplete();
		connectMessengerCoroutineRef = null;
	}

	/// <summary>
	/// Any pending connect coroutine is stopped first, so at most one attempt runs. With
	/// PingFailedCount at 4 or more (the literal 3 equals PINGFAILED_RECONNECT_LIMIT) or on a first
	/// start, the counter is reset and the full path runs; otherwise the cached address is used.
	/// </summary>
	public void ConnectMessenger(float delay = 0f)
	{
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			return;
		}
		if (TWChatClient.Instance.IsConnected)
		{
			return;
		}
		if (connectMessengerCoroutineRef != null)
		{
			StopCoroutine(connectMessengerCoroutineRef);
			connectMessengerCoroutineRef = null;
		}
		if (Game.isFirstStarting || PingFailedCount > 3)
		{
			PingFailedCount = 0;
			connectMessengerCoroutineRef = ConnectMessengerCoroutine(delay);
		}
		else
		{
			connectMessengerCoroutineRef = ConnectMessengerCoroutineWithoutNonGetIP(delay);
		}
		StartCoroutine(connectMessengerCoroutineRef);
	}

	public void DisconnectMessenger()
	{
		Disconnect();
	}

	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Intended to be called repeatedly. If no attempt is pending it schedules one after 20 s
	/// (RECONNECT_MESSENGER_DELAY) and records the time. If one has been pending for more than 60 s
	/// (RECONNECT_MESSENGER_TIME_LIMIT) it is stopped, so the next call schedules a fresh one. For
	/// example, a call at t=0 schedules an attempt, and a call at t=61 with the attempt still
	/// pending cancels it.
	/// </summary>
	public void Reconnect()
	{
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_PROLOGUE)
		{
			return;
		}
		if (TWNetwork.NetworkState == TWNetwork.NETWORK_STATE.NONE)
		{
			return;
		}
		if (!TWChatClient.Instance.IsConnected)
		{
			if (connectMessengerCoroutineRef == null)
			{
				ConnectMessenger(20f);
				reconnectElasedTime = Time.realtimeSinceStartup;
			}
			else if (Time.realtimeSinceStartup - reconnectElasedTime > 60f)
			{
				StopCoroutine(connectMessengerCoroutineRef);
				connectMessengerCoroutineRef = null;
			}
		}
	}

	/// <summary>
	/// Guarded so it runs once. The receive and connect callbacks are registered before any connect
	/// can start, and the sprite managers must be found before Hide(true) uses them.
	/// </summary>
	private void Initialize()
	{
		if (!m_isInited)
		{
			m_isInited = true;
			base.transform.Find("ChattingUI").localPosition = Vector3.zero;
			TWChatUI.Instance.Initialize(this);
			TWChatClient.Instance.SetConnectCallback(OnConnected);
			TWChatClient.Instance.SetRecvCallback(OnRecved);
			m_packReader = new BinaryReader(new MemoryStream());
			m_SM_CommonUI_Front = base.transform.Find("SM_CommonUI_Front").gameObject.GetComponent<SpriteManager>();
			m_SM_CommonUI_PopupFront = base.transform.Find("SM_CommonUI_PopupFront").gameObject.GetComponent<SpriteManager>();
			Hide(true);
		}
	}

	/// <summary>
	/// Turns off both the renderers and the SpriteManager components, so hidden UI is neither drawn
	/// nor updated.
	/// </summary>
	public void Hide(bool isHide)
	{
		m_SM_CommonUI_Front.renderer.enabled = !isHide;
		m_SM_CommonUI_PopupFront.renderer.enabled = !isHide;
		m_SM_CommonUI_Front.enabled = !isHide;
		m_SM_CommonUI_PopupFront.enabled = !isHide;
	}

	/// <summary>
	/// Copies svr_info into the working fields that OnConnected later packs into the login; the
	/// user id comes from PlayerInfo rather than svr_info.
	/// </summary>
	private void Connect()
	{
		m_ip = svr_info.ip;
		m_port = svr_info.port;
		m_gameServerID = svr_info.gameServerID;
		m_loginKey = svr_info.loginKey;
		m_channelUserID = PlayerInfo.current.uidFromServer;
		m_chattingGroupNum = svr_info.chatGroupNum;
		m_langCode = svr_info.langCode;
		TWChatClient.Instance.Connect(m_ip, m_port);
	}

	private void Disconnect()
	{
		TWChatClient.Instance.Disconnect();
	}

	/// <summary>
	/// Every field is swapped to network (big-endian) byte order here, so the Pack calls receive
	/// values that are already ordered. Payload after the 1017 id: int32 channel, int64 user id,
	/// then five int32 values, 36 bytes in all. The user id is also stored in m_channelUserID for
	/// later requests.
	/// </summary>
	public void SendLogin(int channel_id, long channel_user_id, int game_server_id, int login_key, int chat_group_num, int lang_code, int guild_num)
	{
		channel_id = IPAddress.HostToNetworkOrder(channel_id);
		channel_user_id = IPAddress.HostToNetworkOrder(m_channelUserID = channel_user_id);
		game_server_id = IPAddress.HostToNetworkOrder(game_server_id);
		login_key = IPAddress.HostToNetworkOrder(login_key);
		chat_group_num = IPAddress.HostToNetworkOrder(chat_group_num);
		lang_code = IPAddress.HostToNetworkOrder(lang_code);
		guild_num = IPAddress.HostToNetworkOrder(guild_num);
		TWChatClient.Instance.BeginPack(1017);
		TWChatClient.Instance.PackInt32(channel_id);
		TWChatClient.Instance.PackInt64(channel_user_id);
		TWChatClient.Instance.PackInt32(game_server_id);
		TWChatClient.Instance.PackInt32(login_key);
		TWChatClient.Instance.PackInt32(chat_group_num);
		TWChatClient.Instance.PackInt32(lang_code);
		TWChatClient.Instance.PackInt32(guild_num);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	/// <summary>
	/// Layout: int64 user id, int64 user sequence, int32 ping number. The server echoes the number
	/// in packet 1004.
	/// </summary>
	public void SendPing(int ping_num)
	{
		ping_num = IPAddress.HostToNetworkOrder(ping_num);
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		TWChatClient.Instance.BeginPack(1003);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackInt32(ping_num);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	public void SendChangeGroup(int chat_group_num)
	{
		chat_group_num = IPAddress.HostToNetworkOrder(chat_group_num);
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		TWChatClient.Instance.BeginPack(1005);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackInt32(chat_group_num);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	/// <summary>
	/// The UTF-8 text is sent as Base64 characters, preceded by a uint16 character count taken from
	/// the Base64 length, not the byte count.
	/// </summary>
	public void SendUserChat(string message)
	{
		char[] buf = EncodeMsg(Encoding.UTF8.GetBytes(message));
		ushort networkOrder16 = (ushort)IPAddress.HostToNetworkOrder((short)buf.Length);
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		TWChatClient.Instance.BeginPack(1007);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackUInt16(networkOrder16);
		TWChatClient.Instance.PackChars(buf);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	public void SendUserWideChat(string message)
	{
		char[] buf = EncodeMsg(Encoding.UTF8.GetBytes(message));
		ushort networkOrder16 = (ushort)IPAddress.HostToNetworkOrder((short)buf.Length);
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		TWChatClient.Instance.BeginPack(1013);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackUInt16(networkOrder16);
		TWChatClient.Instance.PackChars(buf);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	/// <summary>
	/// Wraps the message in a JSON object whose "msg" field is an array holding the text, then
	/// sends it through the wide chat request.
	/// </summary>
	public void SendSystemNotify(string message, string language_code)
	{
		JSONObject jSONObject = JSONObjectPool.Get();
		jSONObject.AddField("delay", 5);
		jSONObject.AddField("language_code", language_code);
		jSONObject.AddField("language", language_code);
		jSONObject.AddField("version", "1.0.0");
		jSONObject.AddField("market", string.Empty);
		jSONObject.AddField("chat_type", 99);
		JSONObject jSONObject2 = JSONObjectPool.Get();
		jSONObject2.Add(message);
		jSONObject.AddField("msg", jSONObject2);
		SendUserWideChat(jSONObject.ToString());
		JSONObjectPool.Release(jSONObject);
	}

	/// <summary>
	/// The ids in user_id_list are converted to network order in place, so the caller's array holds
	/// swapped values afterwards. Layout: user id, sequence, int32 count, count int64 ids, then the
	/// length-prefixed Base64 message.
	/// </summary>
	public void SendUserListChat(string message, long[] user_id_list)
	{
		char[] buf = EncodeMsg(Encoding.UTF8.GetBytes(message));
		ushort networkOrder16 = (ushort)IPAddress.HostToNetworkOrder((short)buf.Length);
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		for (int i = 0; i < user_id_list.Length; i++)
		{
			user_id_list[i] = IPAddress.HostToNetworkOrder(user_id_list[i]);
		}
		int networkOrder66 = IPAddress.HostToNetworkOrder(user_id_list.Length);
		TWChatClient.Instance.BeginPack(1015);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackInt32(networkOrder66);
		for (int j = 0; j < user_id_list.Length; j++)
		{
			TWChatClient.Instance.PackInt64(user_id_list[j]);
		}
		TWChatClient.Instance.PackUInt16(networkOrder16);
		TWChatClient.Instance.PackChars(buf);
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	/// <summary>
	/// Same header and id list as SendUserListChat, without a message; this also swaps the caller's
	/// array in place.
	/// </summary>
	public void SendUserInfoList(long[] user_id_list)
	{
		long networkOrder64 = IPAddress.HostToNetworkOrder(m_channelUserID);
		long networkOrder65 = IPAddress.HostToNetworkOrder(m_userSeq);
		for (int i = 0; i < user_id_list.Length; i++)
		{
			user_id_list[i] = IPAddress.HostToNetworkOrder(user_id_list[i]);
		}
		int networkOrder66 = IPAddress.HostToNetworkOrder(user_id_list.Length);
		TWChatClient.Instance.BeginPack(1027);
		TWChatClient.Instance.PackInt64(networkOrder64);
		TWChatClient.Instance.PackInt64(networkOrder65);
		TWChatClient.Instance.PackInt32(networkOrder66);
		for (int j = 0; j < user_id_list.Length; j++)
		{
			TWChatClient.Instance.PackInt64(user_id_list[j]);
		}
		TWChatClient.Instance.EndPack();
		TWChatClient.Instance.SendPacket();
	}

	/// <summary>
	/// Stops any running ping loop first, so only one CheckVital runs at a time.
	/// </summary>
	public void StartPing()
	{
		StopPing();
		checkVitalCoroutineRef = CheckVital();
		StartCoroutine(checkVitalCoroutineRef);
	}

	public void StopPing()
	{
		if (checkVitalCoroutineRef != null)
		{
			StopCoroutine(checkVitalCoroutineRef);
		}
		checkVitalCoroutineRef = null;
	}

	/// <summary>
	/// Called on login reply; saves the sequence required by all later requests, then starts the
	/// ping loop.
	/// </summary>
	private void RecvLogin(long user_seq, int chat_group_num, int lang_code, int guild_num)
	{
		m_userSeq = user_seq;
		m_langCode = lang_code;
		m_guildNum = guild_num;
		m_chattingGroupNum = chat_group_num;
		StartPing();
		TWChatUI.Instance.OnRecvLogin(chat_group_num);
	}

	private void RecvPing(int ping_num)
	{
		m_pingNum = ping_num + 1;
	}

	private void RecvChangeGroup(int result, int chat_group_num)
	{
		m_chattingGroupNum = chat_group_num;
		TWChatUI.Instance.OnRecvChangeGroup(result == 1, chat_group_num);
	}

	private void RecvUserChat(int result)
	{
		TWChatUI.Instance.OnRecvUserChat(result == 1);
	}

	private void RecvUserChatNotify(byte[] byte_buf)
	{
		TWChatUI.Instance.OnRecvUserChatNotify(Encoding.UTF8.GetString(byte_buf));
	}

	private void RecvServerChatNotify(byte[] byte_buf)
	{
		TWChatUI.Instance.OnRecvServerChatNotify(Encoding.UTF8.GetString(byte_buf));
	}

	private void RecvUserWideChat(int result)
	{
		TWChatUI.Instance.OnRecvUserWideChat(result == 1);
	}

	private void RecvUserListChat(int send_count)
	{
		TWChatUI.Instance.OnRecvUserListChat(send_count);
	}

	private void RecvUserGuildChat(int result)
	{
		TWChatUI.Instance.OnRecvUserGuildChat(result == 1);
	}

	private void RecvUserInfoList(List<UserChatInfo> userChatInfoList)
	{
		TWChatUI.Instance.OnRecvUserInfoList(userChatInfoList);
	}

	private void RecvError(ERROR error)
	{
		TWChatUI.Instance.OnRecvError(error);
	}

	private void OnConnected()
	{
		TWChatUI.Instance.OnConnected();
		SendLogin(1, m_channelUserID, m_gameServerID, m_loginKey, m_chattingGroupNum, m_langCode, m_guildNum);
	}

	/// <summary>
	/// Rewinds the shared stream, writes the packet over the start, and rewinds again to read the
	/// uint16 packet id. Each field is read big-endian and converted to host order. Ids without a
	/// case are ignored.
	/// </summary>
	private void OnRecved(byte[] data)
	{
		if (data == null)
		{
			return;
		}
		long position = m_packReader.BaseStream.Seek(0L, SeekOrigin.Begin);
		m_packReader.BaseStream.Write(data, 0, data.Length);
		long position2 = m_packReader.BaseStream.Seek(0L, SeekOrigin.Begin);
		ushort networkOrder = (ushort)IPAddress.NetworkToHostOrder((short)m_packReader.ReadUInt16());
		switch (networkOrder)
		{
		case 200:
		{
			int networkOrder5 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvError((ERROR)networkOrder5);
			break;
		}
		case 1018:
		{
			long networkOrder3 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt64());
			int networkOrder8 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			int networkOrder9 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			int networkOrder10 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvLogin(networkOrder3, networkOrder8, networkOrder9, networkOrder10);
			break;
		}
		case 1004:
		{
			int networkOrder4 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvPing(networkOrder4);
			break;
		}
		case 1006:
		{
			int networkOrder11 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			int networkOrder12 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvChangeGroup(networkOrder11, networkOrder12);
			break;
		}
		case 1008:
		{
			int networkOrder6 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserChat(networkOrder6);
			break;
		}
		// Base64 text with a uint16 length prefix; Base64 characters are ASCII, so ReadChars
		// consumes one byte per character.
		case 1010:
		{
			ushort networkOrder13 = (ushort)IPAddress.NetworkToHostOrder((short)m_packReader.ReadUInt16());
			char[] msg_buf = m_packReader.ReadChars(networkOrder13);
			RecvUserChatNotify(DecodeMsg(msg_buf));
			break;
		}
		case 1012:
		{
			ushort networkOrder14 = (ushort)IPAddress.NetworkToHostOrder((short)m_packReader.ReadUInt16());
			char[] msg_buf2 = m_packReader.ReadChars(networkOrder14);
			RecvServerChatNotify(DecodeMsg(msg_buf2));
			break;
		}
		case 1014:
		{
			int networkOrder7 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserWideChat(networkOrder7);
			break;
		}
		case 1016:
		{
			int networkOrder15 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserListChat(networkOrder15);
			break;
		}
		case 1024:
		{
			int networkOrder22 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			RecvUserGuildChat(networkOrder22);
			break;
		}
		// The first int32 is read only to move past it; the second is the entry count, and each
		// entry is an int64 id and an int32 guild number.
		case 1028:
		{
			int networkOrder16 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			int networkOrder17 = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
			List<UserChatInfo> list = new List<UserChatInfo>();
			for (int i = 0; i < networkOrder17; i++)
			{
				UserChatInfo item;
				item.userId = IPAddress.NetworkToHostOrder(m_packReader.ReadInt64());
				item.guildNum = IPAddress.NetworkToHostOrder(m_packReader.ReadInt32());
				list.Add(item);
			}
			RecvUserInfoList(list);
			break;
		}
		}
	}

	/// <summary>
	/// Each round sends the current ping number, waits 10 s, and stops if RecvPing has not raised
	/// the number. After 19 answered pings in a row (about 190 s) PingFailedCount is reset to 0.
	/// The code after the loop also runs when the connection drops, so either ending counts as one
	/// ping failure.
	/// </summary>
	private IEnumerator CheckVital()
	{
		int elapsed_time = 0;
		while (TWChatClient.Instance.IsConnected)
		{
			int before_pingnum = m_pingNum;
			SendPing(m_pingNum);
			yield return new WaitForSeconds(PING_TERM);
			if (m_pingNum <= before_pingnum)
			{
				break;
			}
			if (++elapsed_time > 18)
			{
				elapsed_time = 0;
				PingFailedCount = 0;
			}
		}
		PingFailedCount++;
		TWChatUI.Instance.OnPingFailed();
		checkVitalCoroutineRef = null;
	}

	/// <summary>
	/// Size of the Base64 output: 4/3 of the byte count, rounded up to a multiple of 4. For 5
	/// bytes, 6.67 truncates to 6, and 6 % 4 = 2 adds 2, giving 8 characters.
	/// </summary>
	private char[] EncodeMsg(byte[] byte_buf)
	{
		long num = (long)(4.0 / 3.0 * (double)byte_buf.Length);
		if (num % 4 != 0)
		{
			num += 4 - num % 4;
		}
		char[] array = new char[num];
		Convert.ToBase64CharArray(byte_buf, 0, byte_buf.Length, array, 0);
		return array;
	}

	private byte[] DecodeMsg(char[] msg_buf)
	{
		return Convert.FromBase64CharArray(msg_buf, 0, msg_buf.Length);
	}

	/// <summary>
	/// Messages are appended to the queue; a new display coroutine starts only if none is running,
	/// so the delay of later calls is ignored until the queue empties.
	/// </summary>
	public void AddSystemNotifyMessageList(List<string> msg_list, float delay = 0f)
	{
		if (m_systemNotifyObj == null)
		{
			m_systemNotifyObj = GameUI.uiCommonUI.transform.Find("SystemNoticeGroup/Popup_SystemNotice").gameObject;
		}
		foreach (string msg in msg_list)
		{
			systemNotifyMsgQueue.Enqueue(msg);
		}
		if (coroutine == null)
		{
			coroutine = SystemNotifyProcess(delay);
			StartCoroutine(coroutine);
		}
	}

	/// <summary>
	/// Shows one message at a time: it plays the on animation, waits, plays the off animation,
	/// waits for it to end, and hides the popup. In battle with Time.timeScale above 1, the wait is
	/// multiplied by the scale because WaitForSeconds counts scaled time. For example, a 3 s delay
	/// at scale 2 waits 6 scaled seconds, still 3 real ones.
	/// </summary>
	private IEnumerator SystemNotifyProcess(float delay)
	{
		while (systemNotifyMsgQueue.Count > 0)
		{
			StartSytemNoty();
			if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE && Time.timeScale > 1f)
			{
				yield return new WaitForSeconds(delay * Time.timeScale);
			}
			else
			{
				yield return new WaitForSeconds(delay);
			}
			FinishSytemNoty();
			while (m_systemNotifyObj.animation.isPlaying)
			{
				yield return null;
			}
			InactiveSytemNoty();
			yield return null;
		}
		coroutine = null;
	}

	private void StartSytemNoty()
	{
		string text = systemNotifyMsgQueue.Dequeue();
		m_systemNotifyObj.SetActive(true);
		m_systemNotifyObj.transform.Find("Text").GetComponent<UIDynamicLabel>().Text = text;
		m_systemNotifyObj.animation.Play("SystemNotice_On");
	}

	private void FinishSytemNoty()
	{
		m_systemNotifyObj.animation.Play("SystemNotice_Off");
	}

	private void InactiveSytemNoty()
	{
		m_systemNotifyObj.animation.Stop();
		m_systemNotifyObj.SetActive(false);
	}
}
