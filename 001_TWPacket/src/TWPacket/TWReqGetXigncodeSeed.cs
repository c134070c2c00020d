using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
	public class TWReqGetXigncodeSeed : IProtocol
	{		
        #region Constructor

        public TWReqGetXigncodeSeed() { }

        #endregion
		
		public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
		{            
            a.__ndbc1b4c900ffe48d575b5da5("app_ver", NativeBridgeInterface.dih().__n4bf5122f344554c53bde2ebb());
            a.__ndbc1b4c900ffe48d575b5da5("app_id", NativeBridgeInterface.dih().__ndbc1b4c900ffe48d575b5da5());
            return a;
		}

		public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
		{
            // The version check request passes this seed to the Android activity to get its
            // cookie, so the seed must be fetched before that request.
            TWNetwork.Instance.xignSeed = a.mpl("seed").mpd;
		}
	}
}
