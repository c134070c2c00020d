using TWPacket;
using UnityEngine;

namespace TWPacket
{
	public class TWReqCheatAddPVPLog : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// args[0] must be a boxed int, or the unboxing cast throws.
			joOut.Put("pvp_user_id", (int)args[0]);
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
		}
	}
}
