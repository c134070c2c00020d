/*
 * Unpacks the combined user info reply into push setting, account time and advance info, and calls
 * each part's handler only when its key is present.
 */
using UnityEngine;
using Jurassic;
namespace TWPacket
{
    public class TWReqCombineUserInfo : IProtocol
    {
        /// <summary>
        /// The request is sent as the caller built it, and args is ignored.
        /// </summary>
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }
        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            // Progress for each part is recorded with AddTrigger just before its handler is called.
            if (json.HasField("req_push_setting_info"))
            {
                // If the reply lacks req_push_setting_info, this trigger and its handler are both
                // skipped, but the account time and advance parts are still read.
                Game.netInitHelper.AddTrigger("TWReqPushSettingInfo");
                JSONObject pushSettingInfo = json.GetField("req_push_setting_info");
                TWReqPushSettingInfo.eqz(pushSettingInfo, result);
            }
            if (json.HasField("req_account_time_info"))
            {
                Game.netInitHelper.AddTrigger("TWReqAccountTimeInfo");
                JSONObject accountTimeInfo = json.GetField("req_account_time_info");
                TWReqAccountTimeInfo.OnReceiveData(accountTimeInfo, result);
            }
            if (json.HasField("req_advance_info"))
            {
                Game.netInitHelper.AddTrigger("TWReqAdvanceInfo");
                JSONObject advanceInfo = json.GetField("req_advance_info");
                TWReqAdvanceInfo.SetAdvanceInfo(advanceInfo, result);
            }
        }
    }
}
