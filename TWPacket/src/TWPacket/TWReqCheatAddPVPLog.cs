/*
 * Sends one PvP user id taken from args[0], which must be a boxed int; the server's response is
 * ignored.
 */
using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatAddPVPLog : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("pvp_user_id", (int)args[0]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
