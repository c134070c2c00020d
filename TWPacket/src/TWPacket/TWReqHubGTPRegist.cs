/*
 * Registers the guest link. It sends guest_uid, candidate_uid and use_uid (args[0], a boxed long),
 * and on reply clears TitleState.dzs, saves GTP_state as 1 in PlayerPrefs and calls
 * HubManager.GuestBind.
 */
using UnityEngine;
using GarsaTo;

namespace TWPacket
{
    public class TWReqHubGTPRegist : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("guest_uid", PlayerInfo.guestUid);
            param.SetField("candidate_uid", PlayerInfo.candidateUid);
            param.SetField("use_uid", (long)args[0]);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            TitleState.dzs = false;
            PlayerPrefs.SetInt("GTP_state", 1);
            PlayerPrefs.Save();
            HubManager.GuestBind();
        }
    }
}
