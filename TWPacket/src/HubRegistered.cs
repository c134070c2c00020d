using System;
using NordaZa;
using UnityEngine;

/// <summary>
/// Handles device registration: it sets the guest flag, restores stored uids, then continues
/// network initialisation.
/// </summary>
public class HubRegistered : AbstractHubCallback
{
    /// <summary>
    /// When the timeout popup is closed, device registration is retried.
    /// </summary>
    private static Action _onApplicationQuit = delegate ()
    {
        HubManager.DeviceRegistered();
    };

    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);

        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // JSON에서 json bool 은 .b 로, data json string 은 .str로 가져온다
            PlayerInfo.isGuest = !m_jsonObject.GetField("is_registered").b;

            // 회원가입 이후 앱 실행시 guest_uid 가 candidate_uid 로 저장되는 것을 방지
            if (PlayerPrefs.HasKey("guest_uid"))
            {
                // An unparseable stored value becomes 0. A missing key leaves the current value
                // unchanged.
                if (!Int64.TryParse(PlayerPrefs.GetString("guest_uid"), out PlayerInfo.guestUid))
                {
                    PlayerInfo.guestUid = 0;
                }
            }


            if (PlayerPrefs.HasKey("candidate_uid"))
            {
                if (!Int64.TryParse(PlayerPrefs.GetString("candidate_uid"), out PlayerInfo.candidateUid))
                {
                    PlayerInfo.candidateUid = 0;
                }
            }

            Game.netInitHelper.MakeAndRequestHubPacket();
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_DEVICE_REGISTERED_DENY)
        {
            // A denied device returns here, so Release is not reached for this code.
            GameUI.OpenMessagePopup(LocalizedText.GetText("Common_Notice"), "Your device is denied.", null);
            return;
        }
        else if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_TIMEOUT)
        {
            string _title = TitleText.GetText("txt_notice");
            string _msg = TitleText.GetText("txt_module_network_unreachable");

            GameUI.OpenMessagePopup(_title, _msg, _onApplicationQuit);
        };

        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
