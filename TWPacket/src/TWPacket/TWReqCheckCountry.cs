/*
 * Sends the request unchanged and uses the reply to update TWServerManager's static state: country
 * type, allowed server list, local time zone key and the eww flag. It then gives the secondary and
 * primary time zone keys and a fixed UTC zone to NativeBridgeInterface, and ends with
 * CheckAddServerType, which runs after all of that state is set.
 */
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
                TWServerManager.SetCountryType((int)a.GetField("country_code").n);
            }
            
            // The servers this country may play on. With a list, the country check has chosen the
            // country, and a player with no server of the list picks one (CheckAddServerType).
            if (a.HasField("server_list"))
            {
                TWServerManager.server_list.Clear();
                foreach (JSONObject server in a.GetField("server_list").list)
                {
                    TWServerManager.server_list.Add((int)server.n);
                }
                TWServerManager.is_finish_selected_country = true;
            }

            if (a.HasField("local_timezone"))
            {
                TWServerManager.SecondaryNativeKey = a.GetField("local_timezone").str;
            }

            if(a.HasField("interface"))
            {
                int chinaInterface = (int)a.GetField("interface").n;
                // An interface value of 1 sets eww to false; any other value sets it to true.
                TWServerManager.eww = (chinaInterface == 1) ? false : true;
            }
            else
            {
                TWServerManager.eww = true;
            }

            // This runs even when local_timezone is absent, and then passes whatever key
            // SecondaryNativeKey already held.
            NativeBridgeInterface.GetInstance().SetLocalServerTimeZone(TWServerManager.SecondaryNativeKey);
            NativeBridgeInterface.GetInstance().SetServerTimeZone(TWServerManager.PrimaryNativeKey);
            NativeBridgeInterface.GetInstance().SetUtcTimeZone("UTC");

            TWServerManager.CheckAddServerType();
		}
	}
}
