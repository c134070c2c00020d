/*
 * Passes the whole reply to PopupNotificationSet.Current, and the request adds no fields. eqz is
 * static, so the reply can be applied without an instance.
 */
using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqPushSettingInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            TWReqPushSettingInfo.eqz(a, b);
        }

        public static void eqz(JSONObject a, TWNetResult b)
        {
            PopupNotificationSet.Current.StartPopupNotiServerInfo(a);
        }
    }
}
