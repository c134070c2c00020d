/*
 * Sends joOut unchanged with no added fields and does nothing with the server's response.
 */
using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatBattleCount : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
