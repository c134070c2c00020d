/*
 * Implements a protocol whose request goes out unchanged. The reply carries the chat server's
 * address, port, game server id, login key, chat group count and language code, and all six are
 * handed in one call to TWMessenger.Instance.SetServerInfo.
 */
using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
	public class TWReqChatServerList : IProtocol
	{		
        #region Constructor

        public TWReqChatServerList() { }

        #endregion
		
		public JSONObject MakePacket(JSONObject a, params object[] b)
		{
			return a;
		}

		public void DealByServerRet(JSONObject a, TWNetResult b)
		{
            string serverIp = a.GetField("server_ip").str;
            // Numeric fields arrive as JSON numbers (n), and the int casts truncate any fraction.
            int serverPort = (int)a.GetField("server_port").n;
            int gameServerId = (int)a.GetField("game_server_id").n;
            int loginKey = (int)a.GetField("login_key").n;
            int chatGroupNum = (int)a.GetField("chat_group_num").n;
            int langCode = (int)a.GetField("lang_code").n;

            TWMessenger.Instance.SetServerInfo(serverIp, serverPort, gameServerId, loginKey, chatGroupNum, langCode);
		}
	}
}
