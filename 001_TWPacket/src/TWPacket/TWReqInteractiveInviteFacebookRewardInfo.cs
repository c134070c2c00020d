using WtRSCProtocol;
using UnityEngine;

namespace TWPacket
{
    public class TWReqInteractiveInviteFacebookRewardInfo : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("fb_appscope_id", PlayerInfo.gqk.gpw);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            FBRewardInfo info;
            info = new FBRewardInfo();

            JSONObject reward;
            reward = result.mpl("interactive_invite_fb_reward_state");
            // interactive_invite_fb_reward_state must be present, because reward_count is read
            // from it without a null check.
            info.gqh = (int)reward.mpl("reward_count").qxq;
            info.gqg = result.mpl("is_fb_rewarded").mpg;
            // gqi starts at 0L. The reward send request reads it as last_invite_fb_appscope_id.
            info.gqi = 0L;

            // Replaces the whole PlayerInfo.gqv object, not single fields.
            PlayerInfo.gqv = info;
            TWSocial.qmq.gox((System.Action)null);
        }
    }
}
