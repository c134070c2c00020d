using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPVPUserState : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        /// <summary>
        /// The user state carries the same rank_user_info as the notification reply.
        /// </summary>
        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            new TWReqPVPUserStateNoti().DealByServerRet(a, b);
        }
    }
}
