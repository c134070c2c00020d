using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
	public class TWReqChatServerList : IProtocol
	{		
        #region Constructor

        public TWReqChatServerList() { }

        #endregion
		
		public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
		{
			return a;
		}

		public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
		{
            string serverIp = a.mpl("server_ip").mpd;
            // These numbers arrive as long and are narrowed to int. A value outside int range
            // wraps instead of failing.
            int serverPort = (int)a.mpl("server_port").qxq;
            int gameServerId = (int)a.mpl("game_server_id").qxq;
            int loginKey = (int)a.mpl("login_key").qxq;
            int chatGroupNum = (int)a.mpl("chat_group_num").qxq;
            int langCode = (int)a.mpl("lang_code").qxq;

            TWMessenger.Instance.SetServerInfo(serverIp, serverPort, gameServerId, loginKey, chatGroupNum, langCode);
		}
	}
}
