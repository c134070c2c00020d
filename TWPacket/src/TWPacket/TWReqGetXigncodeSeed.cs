/*
 * Sends the app version and id, and stores the reply's seed string in TWNetwork.Instance.xignSeed.
 * In the Android build, TWReqCheckVersion's MakePacket passes that seed to the activity when it
 * builds its request.
 */
using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
	public class TWReqGetXigncodeSeed : IProtocol
	{		
        #region Constructor

        public TWReqGetXigncodeSeed() { }

        #endregion
		
		public JSONObject MakePacket(JSONObject a, params object[] b)
		{            
            a.SetField("app_ver", NativeBridgeInterface.GetInstance().GetAppVersion());
            a.SetField("app_id", NativeBridgeInterface.GetInstance().GetAppID());
            return a;
		}

		public void DealByServerRet(JSONObject a, TWNetResult b)
		{
            TWNetwork.Instance.xignSeed = a.GetField("seed").str;
		}
	}
}
