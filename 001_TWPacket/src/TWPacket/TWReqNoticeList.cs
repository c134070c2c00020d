using System.Collections.Generic;

using GarsaTo;
using TWPacket;
using UnityEngine;

namespace TWPacket
{
    public class TWReqNoticeList : IProtocol
    {
        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            TWChatUI.Instance.SetNoticeEmpty();
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            List<TWChatUI.NoticeStruct> noticeListWork = new List<TWChatUI.NoticeStruct>();

            JSONObject jsonNoticeList = a.mpl("notice_list");
            for (int i = 0; i < jsonNoticeList.qxp; i++)
            {
                JSONObject jsonTemp = jsonNoticeList[i];
                if (jsonTemp == null)
                {
                    continue;
                }

                if ((JSONObject.sfs)jsonTemp.mpa == JSONObject.sfs.TYPE_NULL)
                {
                    // array가 null 인경우 json 변환시 정수인지로 구분
                    continue;
                }

                TWChatUI.NoticeStruct ns = new TWChatUI.NoticeStruct();
                ns.jpe = jsonTemp.mpl("market").mpd;
                ns.jpf = jsonTemp.mpl("version").mpd;
                ns.jpg = jsonTemp.mpl("language").mpd;
                ns.jph = jsonTemp.mpl("contents").mpd;
                ns.jpi = Util.rtr(jsonTemp.mpl("post_start_date_time").mpd);
                ns.jpj = Util.rtr(jsonTemp.mpl("post_end_date_time").mpd);

                noticeListWork.Add(ns);
            }

            TWChatUI.Instance.SetNotice(noticeListWork);
        }
    }
}
