using System;

using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheckVersion : IProtocol
	{		
        #region Constructor

        public TWReqCheckVersion() { }

        #endregion
		
		public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
		{            
            a.__ndbc1b4c900ffe48d575b5da5("app_ver", NativeBridgeInterface.dih().__n4bf5122f344554c53bde2ebb());
            a.__ndbc1b4c900ffe48d575b5da5("app_id", NativeBridgeInterface.dih().__ndbc1b4c900ffe48d575b5da5());
            
            # if UNITY_ANDROID
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            string xignCookie = activityObject.Call<string>("getXigncodeCookie2", TWNetwork.Instance.xignSeed);
            a.__ndbc1b4c900ffe48d575b5da5("os_cookie", xignCookie);
            # endif

			return a;
		}

		public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
		{
			ewp(a, b);
		}
		
		public static void ewp(JSONObject a, TWNetResult b)
		{
            TWNetwork.Instance.update_code = (int)a.mpl("update_code").qxq;
            string gameStoreURL = a.mpl("latest_version_url").mpd;
            TWNetwork.Instance.latest_version_url = gameStoreURL;

            JSONObject p_cdn_info = a.mpl("cdn_info");

            if(p_cdn_info != null)
            {
                for(int i = 0; i < p_cdn_info.qxp; ++i)
                {
                    if (p_cdn_info[i].mpl("type").mpd.Equals("contents"))
                    {
                        gameStoreURL = p_cdn_info[i].mpl("url").mpd;
                        TWNetwork.Instance.CDN_contents_root_url = p_cdn_info[i].mpl("url").mpd;
                    }
                    if (p_cdn_info[i].mpl("type").mpd.Equals("csv"))
                    {
                        gameStoreURL = p_cdn_info[i].mpl("url").mpd;
                        TWNetwork.Instance.CDN_rsc_url = gameStoreURL;
                    }
                }
            }
            
            if (TWNetwork.Instance.update_code != (int)TWConst.UpdateCode.NONE)
			{
				string title = TitleText.enp("txt_notice");
                string massage = TitleText.enp("txt_force_update");
                string btnLabel = TitleText.enp("txt_confirm");
                NetworkErrorAlertPopupState.idm(title, massage, btnLabel, OnForceUpdateConfirm, null);
            }            
		}
		
		private static void OnForceUpdateConfirm()
		{
			Game.GoToTitleEntrance();
			Application.OpenURL(TWNetwork.Instance.latest_version_url);
		}
	}
}
