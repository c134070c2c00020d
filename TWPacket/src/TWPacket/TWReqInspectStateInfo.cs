/*
 * Reads the reply's inspect_state_info array and opens one notice popup per entry, each showing
 * the time left until that entry's inspect_finish. Confirming any of these popups runs
 * Game.LogoutSeq(false).
 */
using System;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public class TWReqInspectStateInfo : IProtocol
    {
        #region Constructor

        public TWReqInspectStateInfo() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
             return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            JSONObject inspect_state_info = a.GetField("inspect_state_info");

            // The reply must carry inspect_state_info, because Count is read with no null check;
            // an empty array opens no popup.
            if (inspect_state_info.Count > 0)
            {
                for (int i = 0; i < inspect_state_info.Count; ++i)
                {
                    ShowInspectNotice(inspect_state_info[i]);
                }
            }
        }

        private void ShowInspectNotice(JSONObject p_inspect_info)
        {
            if(p_inspect_info == null)
                return;

            int inspect_type = (int)p_inspect_info.GetField("inspect_type").n;
            long inspect_finish = Util.ConvertDateTimeStringToUnixTime(p_inspect_info.GetField("inspect_finish").str);

            // The time left is the finish time minus TWNetwork's estimated server time, both in
            // Unix seconds; a finish already in the past gives a negative span.
            TimeSpan ts = TimeSpan.FromSeconds(inspect_finish - TWNetwork.EstimatedCurrentServerTime);

            string text = string.Empty;
            // An inspect_type outside 0 to 3 leaves the text empty, but the popup still opens.
            switch(inspect_type)
            {
            case 0:
                    // Hours include whole days: a span of 1 day, 2 h, 5 min, 9 s passes 26, 5, 9.
                    text = TitleText.GetText("txt_inspect_0", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
                break;
            case 1:
                    text = TitleText.GetText("txt_inspect_1", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
                break;

            case 2:
                    text = TitleText.GetText("txt_inspect_2", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
                break;

            case 3:
                    text = TitleText.GetText("txt_inspect_3", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
                break;
            }

            string title = TitleText.GetText("txt_notice");
            string massage = text;
            string btnLabel = TitleText.GetText("txt_confirm");
            NetworkErrorAlertPopupState.OpenPopup(title, massage, btnLabel, OnInspectNoticeConfirm, null);
        }
		
		private static void OnInspectNoticeConfirm()
		{
            Game.LogoutSeq(false);
		}
    }
}
