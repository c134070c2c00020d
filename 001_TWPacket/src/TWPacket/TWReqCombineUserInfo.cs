using UnityEngine;
using TWCommon;
using Jurassic;
namespace TWPacket
{
    /// <summary>
    /// Unpacks the combined user-info reply into push settings, account time and advance info. Each
    /// part is guarded by rwl, so absent parts are skipped.
    /// </summary>
    public class TWReqCombineUserInfo : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject json, params object[] args)
        {
            return json;
        }
        public void __ndbc1b4c900ffe48d575b5da5(JSONObject json, TWNetResult result)
        {
            // Progress for each part is recorded with dgb just before its handler is called.
            if (json.rwl("req_push_setting_info"))
            {
                Game.netInitHelper.dgb("TWReqPushSettingInfo");
                JSONObject pushSettingInfo = json.mpl("req_push_setting_info");
                TWReqPushSettingInfo.eqz(pushSettingInfo, result);
            }
            if (json.rwl("req_account_time_info"))
            {
                Game.netInitHelper.dgb("TWReqAccountTimeInfo");
                JSONObject accountTimeInfo = json.mpl("req_account_time_info");
                TWReqAccountTimeInfo.eqs(accountTimeInfo, result);
            }
            if (json.rwl("req_advance_info"))
            {
                Game.netInitHelper.dgb("TWReqAdvanceInfo");
                JSONObject advanceInfo = json.mpl("req_advance_info");
                TWReqAdvanceInfo.eqt(advanceInfo, result);
            }
        }
    }
}
