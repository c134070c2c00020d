/*
 * Sends an empty request and passes the party array from the response to
 * CommonPacket.ParsePartyList with false as its second argument.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqPartyList : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
			OnRecvPacket (jsonData, result);
		}

        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            JSONObject partyList = jsonData["party"];

            CommonPacket.ParsePartyList(partyList, false);
        }
    }
}
