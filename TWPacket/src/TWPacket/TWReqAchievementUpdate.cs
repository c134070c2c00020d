/*
 * Sends a request with no added fields and does nothing with the reply.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqAchievementUpdate : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
        }
    }
}
