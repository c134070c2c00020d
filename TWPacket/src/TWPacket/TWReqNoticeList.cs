/*
 * Fetches the notice list and replaces the chat UI's notices with it. The UI is emptied when the
 * request is built, before any reply arrives. SetNotice then receives the complete list in one
 * call.
 */
using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqNoticeList : IProtocol
    {
        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            TWChatUI.Instance.SetNoticeEmpty();
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            List<TWChatUI.NoticeStruct> noticeListWork = new List<TWChatUI.NoticeStruct>();

            JSONObject jsonNoticeList = a.GetField("notice_list");
            // Null and JSON-null entries are skipped, so the list can be shorter than notice_list.
            for (int i = 0; i < jsonNoticeList.Count; i++)
            {
                JSONObject jsonTemp = jsonNoticeList[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if (jsonTemp.type == JSONObject.Type.NULL)
                {
                    // array가 null 인경우 json 변환시 정수인지로 구분
                    continue;
                }

                TWChatUI.NoticeStruct ns = new TWChatUI.NoticeStruct();
                ns.market = jsonTemp.GetField("market").str;
                ns.version = jsonTemp.GetField("version").str;
                // The notice's language field is stored in country; the two date strings become
                // Unix times through Util.
                ns.country = jsonTemp.GetField("language").str;
                ns.noticeMsg = jsonTemp.GetField("contents").str;
                ns.beginTime = Util.ConvertDateTimeStringToUnixTime(jsonTemp.GetField("post_start_date_time").str);
                ns.endTime = Util.ConvertDateTimeStringToUnixTime(jsonTemp.GetField("post_end_date_time").str);

                noticeListWork.Add(ns);
            }

            TWChatUI.Instance.SetNotice(noticeListWork);
        }
    }
}
