/*
 * Sends a request with no added fields and sets AppStoreReView to 1 once the server replies.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqWriteAppstoreReview : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            UserStat.MyStat.AppStoreReView = 1;
        }
    }
}
