using UnityEngine;
using WtRSCProtocol;
using GarsaTo;


/// <summary>
/// 입력 파라미터: guest_uid
/// 응답 : exist(계정 존재 1:존재, 0 : 미존재),
///        guest_user_data : (원래 계정 정보),
///        hive_user_data : (마이그레이션 시키는 계정 정보)
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Guest account migration check. When exist is 1 it shows the account choice popup, and
    /// otherwise it registers at once through TWReqHubGTPRegist.
    /// </summary>
    public class TWReqHubGTPCheck : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject param, params object[] args)
        {
            param.__ndbc1b4c900ffe48d575b5da5("guest_uid", PlayerInfo.gqr);
            param.__ndbc1b4c900ffe48d575b5da5("did", DeviceInfo.gqf);
            param.__ndbc1b4c900ffe48d575b5da5("candidate_uid", PlayerInfo.gqs);
            return param;
        }


        public void __ndbc1b4c900ffe48d575b5da5(JSONObject result, TWNetResult response)
        {
            bool exist;
            // Only exactly 1 counts as existing. Any other value, including 0, leads to
            // registration.
            exist = (result.mpl("exist").qxq == 1L);
            
            if (exist == true)
            {
                AccountInfo guestInfo;
                guestInfo = new AccountInfo();

                AccountInfo useInfo;
                useInfo = new AccountInfo();

                JSONObject guestUserData;
                guestUserData = result.mpl("guest_user_data");
                this.SetAccountInfo(guestUserData, ref guestInfo);

                JSONObject hiveUserData;
                hiveUserData = result.mpl("hive_user_data");
                this.SetAccountInfo(hiveUserData, ref useInfo);

                bool rewardCrystal;
                rewardCrystal = result.mpl("is_rewarded").qxq == 1L;

                AccountChangePopupState.gtp(guestInfo, useInfo, rewardCrystal);
            }
            else
            {
                TWNetResult result2;
                // Registers with PlayerInfo.gqr, the same value sent as guest_uid, as use_uid.
                result2 = TWNetwork.RequestPacket("TWReqHubGTPRegist", new object[]{PlayerInfo.gqr});
            }
        }


        void SetAccountInfo(JSONObject refJSONObject, ref AccountInfo accountInfo)
        {
            accountInfo.gtd = (int)refJSONObject.mpl("user_level").qxq;
            // The crystal total is crystal_free plus crystal_cash, e.g. 500 + 100 = 600. Each part
            // is cast to int before adding.
            accountInfo.gtf = (int)refJSONObject.mpl("crystal_free").qxq + (int)refJSONObject.mpl("crystal_cash").qxq;
            accountInfo.gte = (int)refJSONObject.mpl("gold").qxq;
            accountInfo.gtg = (int)refJSONObject.mpl("total_unit_count").qxq;
        }
    }
}
