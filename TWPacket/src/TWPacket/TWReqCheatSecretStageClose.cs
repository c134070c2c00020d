/*
 * Sends one interval from args[0], a boxed int, and does nothing with the server's response.
 */
using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatSecretStageClose : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			joOut.AddField("interval", (int)args[0]);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
