/*
 * Builds a version check request with the app version, app id and a cookie from the Android
 * activity. It then passes the reply's version check and resource version parts to their handlers.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    public class TWReqCombineVersion : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            json.SetField("app_ver", NativeBridgeInterface.GetInstance().GetAppVersion());
            json.SetField("app_id", NativeBridgeInterface.GetInstance().GetAppID());
            // The cookie comes through Unity's Android Java bridge. The current activity's
            // getXigncodeCookie2 method is called with TWNetwork.Instance.xignSeed, and the string
            // it returns is sent as os_cookie.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            string osCookie = currentActivity.Call<string>("getXigncodeCookie2", TWNetwork.Instance.xignSeed);
            json.SetField("os_cookie", osCookie);
            return json;
        }
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            // Both parts are read without HasField, so both handlers run on every reply.
            JSONObject checkVersion = json.GetField("req_check_version");
            TWReqCheckVersion.ewp(checkVersion, result);
            JSONObject rscVersion = json.GetField("req_get_rsc_version");
            TWReqGetRscVersion.SetCurVer(rscVersion, result);
        }
    }
}
