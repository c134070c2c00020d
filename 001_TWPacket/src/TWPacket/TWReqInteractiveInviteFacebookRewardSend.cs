using WtRSCProtocol;
using GarsaTo;
using UnityEngine;

namespace TWPacket
{
    public class TWReqInteractiveInviteFacebookRewardSend : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("fb_appscope_id", PlayerInfo.gqk.gpw);
            // Reads PlayerInfo.gqv, so the reward info reply must have set it first.
            param.__ndbc1b4c900ffe48d575b5da5("last_invite_fb_appscope_id", PlayerInfo.gqv.gqi);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            // Marks the reward claimed locally without reading anything from the reply.
            PlayerInfo.gqv.gqg = true;
            TWSocial.qmq.gox((System.Action)null);
        }
    }
}
