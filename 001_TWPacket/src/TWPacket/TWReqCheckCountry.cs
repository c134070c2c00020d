using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheckCountry : IProtocol
	{		
        #region Constructor

        public TWReqCheckCountry() { }

        #endregion
		
		public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
		{
			return a;
		}

		public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
		{
            if(a.rwl("country_code"))
            {
                TWServerManager.exc((int)a.mpl("country_code").qxq);
            }
            
            if (a.rwl("local_timezone"))
            {
                TWServerManager.ewv = a.mpl("local_timezone").mpd;
            }

            // An interface of exactly 1 turns eww off. Any other value, or no interface field at
            // all, turns it on.
            if(a.rwl("interface"))
            {
                int chinaInterface = (int)a.mpl("interface").qxq;
                TWServerManager.eww = (chinaInterface == 1) ? false : true;
            }
            else
            {
                TWServerManager.eww = true;
            }

            // These calls run whether or not the reply held the fields, so ewv and ewu keep their
            // earlier values when absent.
            NativeBridgeInterface.dih().__nef6cbd2161eaea7943ce8693(TWServerManager.ewv);
            NativeBridgeInterface.dih().__ne7cf46a078fed4fafd0b5e3a(TWServerManager.ewu);
            NativeBridgeInterface.dih().__n9d1e0e2d9459d06523ad13e2("UTC");

            TWServerManager.rjq();
		}
	}
}
