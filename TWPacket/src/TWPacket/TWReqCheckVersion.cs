using System;

using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheckVersion : IProtocol
	{		
        #region Constructor

        public TWReqCheckVersion() { }

        #endregion
		
		public JSONObject MakePacket(JSONObject a, params object[] b)
		{            
            a.SetField("app_ver", NativeBridgeInterface.GetInstance().GetAppVersion());
            a.SetField("app_id", NativeBridgeInterface.GetInstance().GetAppID());
            
            # if UNITY_ANDROID
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            string xignCookie = activityObject.Call<string>("getXigncodeCookie2", TWNetwork.Instance.xignSeed);
            a.__ndbc1b4c900ffe48d575b5da5("os_cookie", xignCookie);
            # endif

			return a;
		}

		public void DealByServerRet(JSONObject a, TWNetResult b)
		{
			ewp(a, b);
		}
		
		public static void ewp(JSONObject a, TWNetResult b)
		{
            TWNetwork.Instance.update_code = (int)a.GetField("update_code").n;
            string gameStoreURL = a.GetField("latest_version_url").str;
            TWNetwork.Instance.latest_version_url = gameStoreURL;

            JSONObject p_cdn_info = a.GetField("cdn_info");

            if(p_cdn_info != null)
            {
                for(int i = 0; i < p_cdn_info.Count; ++i)
                {
                    if (p_cdn_info[i].GetField("type").str.Equals("contents"))
                    {
                        gameStoreURL = p_cdn_info[i].GetField("url").str;
                        TWNetwork.Instance.CDN_contents_root_url = p_cdn_info[i].GetField("url").str;
                    }
                    if (p_cdn_info[i].GetField("type").str.Equals("csv"))
                    {
                        gameStoreURL = p_cdn_info[i].GetField("url").str;
                        TWNetwork.Instance.CDN_rsc_url = gameStoreURL;
                    }
                }
            }
            
            if (TWNetwork.Instance.update_code != (int)TWConst.UpdateCode.NONE)
			{
				string title = TitleText.GetText("txt_notice");
                string massage = TitleText.GetText("txt_force_update");
                string btnLabel = TitleText.GetText("txt_confirm");
                NetworkErrorAlertPopupState.OpenPopup(title, massage, btnLabel, OnForceUpdateConfirm, null);
            }            
		}
		
		private static void OnForceUpdateConfirm()
		{
			Game.GoToTitleEntrance();
			Application.OpenURL(TWNetwork.Instance.latest_version_url);
		}
	}
}
