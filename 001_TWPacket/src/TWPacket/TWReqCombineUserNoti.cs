using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined notification reply. No part is guarded, so all four handlers always run
    /// in this order with whatever mpl returns.
    /// </summary>
    public class TWReqCombineUserNoti : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            JSONObject messageList = json.mpl("req_message_list");
            TWReqMessageList.evs(messageList, result);
            JSONObject achievementState = json.mpl("req_achievement_state");
            // TWReqCombineUserState also passes req_achievement_state to this same handler. If
            // both replies carry that key, it runs once for each reply.
            TWReqAchievementState.ere(achievementState, result);
            JSONObject fixedEventStateInfo = json.mpl("req_fixed_event_state_info");
            TWReqFixedEventStateInfo.eub(fixedEventStateInfo, result);
            JSONObject shopPackageEventState = json.mpl("req_shop_package_event_state");
            TWReqShopPackageEventState.evc(shopPackageEventState, result);
        }
    }
}
