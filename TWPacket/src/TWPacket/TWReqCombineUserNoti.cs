/*
 * Hands the message list, achievement state, fixed event state and shop package event state of one
 * combined reply to their handlers, in that order.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    public class TWReqCombineUserNoti : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            // There is no HasField check or AddTrigger here, so all four handlers are called even
            // when a key is absent.
            JSONObject messageList = json.GetField("req_message_list");
            TWReqMessageList.MessageList(messageList, result);
            JSONObject achievementState = json.GetField("req_achievement_state");
            TWReqAchievementState.ere(achievementState, result);
            JSONObject fixedEventStateInfo = json.GetField("req_fixed_event_state_info");
            TWReqFixedEventStateInfo.OnRecvPacket(fixedEventStateInfo, result);
            JSONObject shopPackageEventState = json.GetField("req_shop_package_event_state");
            TWReqShopPackageEventState.SetShopPackageEventInfo(shopPackageEventState, result);
        }
    }
}
