using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheckCountry : IProtocol
	{		
        #region Constructor

        public TWReqCheckCountry() { }

        #endregion
		
		public JSONObject MakePacket(JSONObject a, params object[] b)
		{
			return a;
		}

		public void DealByServerRet(JSONObject a, TWNetResult b)
		{
            if(a.HasField("country_code"))
            {
                TWServerManager.exc((int)a.GetField("country_code").n);
            }
            
            if (a.HasField("local_timezone"))
            {
                TWServerManager.SecondaryNativeKey = a.GetField("local_timezone").str;
            }

            // An interface of exactly 1 turns eww off. Any other value, or no interface field at
            // all, turns it on.
            if(a.HasField("interface"))
            {
                int chinaInterface = (int)a.GetField("interface").n;
                TWServerManager.eww = (chinaInterface == 1) ? false : true;
            }
            else
            {
                TWServerManager.eww = true;
            }

            // These calls run whether or not the reply held the fields, so ewv and ewu keep their
            // earlier values when absent.
            NativeBridgeInterface.GetInstance().SetLocalServerTimeZone(TWServerManager.SecondaryNativeKey);
            NativeBridgeInterface.GetInstance().SetServerTimeZone(TWServerManager.PrimaryNativeKey);
            NativeBridgeInterface.GetInstance().SetUtcTimeZone("UTC");

            TWServerManager.CheckAddServerType();
		}
	}
}
