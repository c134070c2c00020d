using UnityEngine;

namespace TWPacket
{
    public class TWReqInteractiveInviteFacebookRewardInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("fb_appscope_id", PlayerInfo.facebookInfo.FBId);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            FBRewardInfo info;
            info = new FBRewardInfo();

            JSONObject reward;
            reward = result.GetField("interactive_invite_fb_reward_state");
            // interactive_invite_fb_reward_state must be present, because reward_count is read
            // from it without a null check.
            info.rewardCount = (int)reward.GetField("reward_count").n;
            info.isRewarded = result.GetField("is_fb_rewarded").b;
            // lastInviteAppScopeId starts at 0L. The reward send request reads it as last_invite_fb_appscope_id.
            info.lastInviteAppScopeId = 0L;

            // Replaces the whole PlayerInfo.fbRewardInfo object, not single fields.
            PlayerInfo.fbRewardInfo = info;
            TWSocial.Instance.RefreshInviteList(null);
        }
    }
}
