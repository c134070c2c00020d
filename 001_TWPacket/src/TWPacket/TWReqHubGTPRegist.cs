using UnityEngine;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
    /// <summary>
    /// Registers the chosen account for the guest. args[0] is use_uid and must be a boxed long.
    /// </summary>
    public class TWReqHubGTPRegist : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("guest_uid", PlayerInfo.gqr);
            param.__ndbc1b4c900ffe48d575b5da5("candidate_uid", PlayerInfo.gqs);
            param.__ndbc1b4c900ffe48d575b5da5("use_uid", (long)args[0]);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            TitleState.dzs = false;
            // Saved before HubManager.GuestBind runs, so the flag is already stored whatever
            // GuestBind does.
            PlayerPrefs.SetInt("GTP_state", 1);
            PlayerPrefs.Save();
            HubManager.GuestBind();
        }
    }
}
