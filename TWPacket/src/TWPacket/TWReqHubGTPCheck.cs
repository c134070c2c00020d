/*
 * Checks whether the guest account has a linked account to migrate, then either shows a comparison
 * popup or registers directly. MakePacket sends PlayerInfo.guestUid, DeviceInfo.didFromServer and
 * PlayerInfo.candidateUid. When exist is 1, guest_user_data and hive_user_data each fill an
 * AccountInfo, and both go to AccountChangePopupState together with the is_rewarded flag.
 * Otherwise TWReqHubGTPRegist is requested at once.
 */
using UnityEngine;
using GarsaTo;


/// <summary>
/// 입력 파라미터: guest_uid
/// 응답 : exist(계정 존재 1:존재, 0 : 미존재),
///        guest_user_data : (원래 계정 정보),
///        hive_user_data : (마이그레이션 시키는 계정 정보)
/// </summary>
namespace TWPacket
{
    public class TWReqHubGTPCheck : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            param.SetField("guest_uid", PlayerInfo.guestUid);
            param.SetField("did", DeviceInfo.didFromServer);
            param.SetField("candidate_uid", PlayerInfo.candidateUid);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            bool exist;
            // Only exactly 1 counts as existing; 0 or any other value takes the registration
            // branch.
            exist = (result.GetField("exist").n == 1L);
            
            if (exist == true)
            {
                AccountInfo guestInfo;
                guestInfo = new AccountInfo();

                AccountInfo useInfo;
                useInfo = new AccountInfo();

                JSONObject guestUserData;
                guestUserData = result.GetField("guest_user_data");
                this.SetAccountInfo(guestUserData, ref guestInfo);

                JSONObject hiveUserData;
                hiveUserData = result.GetField("hive_user_data");
                this.SetAccountInfo(hiveUserData, ref useInfo);

                bool rewardCrystal;
                rewardCrystal = result.GetField("is_rewarded").n == 1L;

                // The popup receives the guest account's data first and the linked account's data
                // second.
                AccountChangePopupState.OpenAccountChangePopupState(guestInfo, useInfo, rewardCrystal);
            }
            else
            {
                TWNetResult result2;
                // Registers with PlayerInfo.guestUid, the same value sent as guest_uid, as use_uid.
                result2 = TWNetwork.RequestPacket("TWReqHubGTPRegist", new object[]{PlayerInfo.guestUid});
            }
        }


        void SetAccountInfo(JSONObject refJSONObject, ref AccountInfo accountInfo)
        {
            accountInfo.Lv = (int)refJSONObject.GetField("user_level").n;
            // MaxSpeed holds the crystal total: crystal_free 500 and crystal_cash 1000 give 1500.
            accountInfo.MaxSpeed = (int)refJSONObject.GetField("crystal_free").n + (int)refJSONObject.GetField("crystal_cash").n;
            accountInfo.PaidGreenPass = (int)refJSONObject.GetField("gold").n;
            accountInfo.MaxRound = (int)refJSONObject.GetField("total_unit_count").n;
        }
    }
}
