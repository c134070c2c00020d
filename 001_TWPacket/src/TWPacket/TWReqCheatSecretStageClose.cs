using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatSecretStageClose : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// args[0] must be a boxed int interval.
			joOut.Put("interval", (int)args[0]);
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
