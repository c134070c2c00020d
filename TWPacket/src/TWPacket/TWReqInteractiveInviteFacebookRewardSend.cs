/*
 * Claims the Facebook invite reward. It sends the player's app-scoped id together with the last
 * invite id from PlayerInfo.fbRewardInfo, then marks that info as rewarded and refreshes the
 * invite list without reading the reply.
 */
using GarsaTo;
using UnityEngine;

namespace TWPacket
{
    public class TWReqInteractiveInviteFacebookRewardSend : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("fb_appscope_id", PlayerInfo.facebookInfo.FBId);
            // Reads PlayerInfo.fbRewardInfo, so the reward info reply must have set it first.
            param.SetField("last_invite_fb_appscope_id", PlayerInfo.fbRewardInfo.lastInviteAppScopeId);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            PlayerInfo.fbRewardInfo.isRewarded = true;
            TWSocial.Instance.RefreshInviteList(null);
        }
    }
}
