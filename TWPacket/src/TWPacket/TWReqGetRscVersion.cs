/*
 * Reads the server's resource version list into a name-to-version dictionary. SetCurVer is static
 * so that it can be called outside the request path.
 */
using System.Collections.Generic;

using GarsaTo;

namespace TWPacket
{
	public class TWReqGetRscVersion : IProtocol
	{
		public TWReqGetRscVersion()
		{
		}

		//
		// send
		//
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			SetCurVer(result, wr);
		}

		public static void SetCurVer(JSONObject result, TWNetResult wr)
		{
			JSONObject versions = result.GetField("version");

			Dictionary<string, int> dic_versions = new Dictionary<string, int>();
			for (int i = 0; i < versions.Count; ++i)
			{
				JSONObject item = versions[i];
				// Dictionary.Add throws on a repeated name. For
				// [{name:"version",ver:12},{name:"unit",ver:3}], RSCVersion becomes 12 and the
				// dictionary holds two entries.
				dic_versions.Add(item["name"].str, (int)item["ver"].n);
				if (item["name"].str == "version")
				{
					Game.Instance.RSCVersion = (int)item["ver"].n;
				}
			}
			// With no result object, the dictionary is built but then discarded.
			if (wr != null)
				wr.packet.Add("versions", dic_versions);
		}
	}

}
