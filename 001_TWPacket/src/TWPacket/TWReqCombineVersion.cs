using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Version request. Before sending, it adds the app version, the app id and the anti-cheat
    /// cookie. The reply carries the version check and the resource version.
    /// </summary>
    public class TWReqCombineVersion : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            json.__ndbc1b4c900ffe48d575b5da5("app_ver", NativeBridgeInterface.dih().__n4bf5122f344554c53bde2ebb());
            json.__ndbc1b4c900ffe48d575b5da5("app_id", NativeBridgeInterface.dih().__ndbc1b4c900ffe48d575b5da5());
            // The cookie comes from the current Unity Android activity. This path depends on
            // AndroidJavaClass, so it needs an Android player.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The cookie is derived from TWNetwork.Instance.xignSeed, so that seed must be set
            // before this request is built.
            string osCookie = currentActivity.Call<string>("getXigncodeCookie2", TWNetwork.Instance.xignSeed);
            json.__ndbc1b4c900ffe48d575b5da5("os_cookie", osCookie);
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // Both parts are read without an rwl guard. The version check is handled before the
            // resource version.
            JSONObject checkVersion = json.mpl("req_check_version");
            TWReqCheckVersion.ewp(checkVersion, result);
            JSONObject rscVersion = json.mpl("req_get_rsc_version");
            TWReqGetRscVersion.evw(rscVersion, result);
        }
    }
}
