/*
 * Sends one user value under a server type picked from a client code, then applies the returned
 * user level and goods state to the local stat.
 */
namespace TWPacket
{
	public class TWReqCheatSetUser : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			// Client codes map to other server types, for example 5 sends 2, 7 sends 10 and 9
			// sends 13. An unlisted code sends no fields.
			switch ((int)args[0])
			{
			case 1:
				joOut.AddField("type", 1);
				joOut.AddField("value", (int)args[1]);
				break;
			case 5:
				joOut.AddField("type", 2);
				joOut.AddField("value", (int)args[1]);
				break;
			case 6:
				joOut.AddField("type", 3);
				joOut.AddField("value", (int)args[1]);
				break;
			case 11:
				joOut.AddField("type", 4);
				joOut.AddField("value", (int)args[1]);
				break;
			case 54:
				joOut.AddField("type", 5);
				joOut.AddField("value", (int)args[1]);
				break;
			// The second group of codes is checked only after the first group fails to match.
			default:
				switch ((int)args[0])
				{
				case 4:
					joOut.AddField("type", 8);
					joOut.AddField("value", (int)args[1]);
					break;
				case 7:
					joOut.AddField("type", 10);
					joOut.AddField("value", (int)args[1]);
					break;
				case 8:
					joOut.AddField("type", 9);
					joOut.AddField("value", (int)args[1]);
					break;
				case 9:
					joOut.AddField("type", 13);
					joOut.AddField("value", (int)args[1]);
					break;
				case 55:
					joOut.AddField("type", 6);
					joOut.AddField("value", (int)args[1]);
					break;
				}
				break;
			}
			return joOut;
		}

		/// <summary>
		/// The reply must carry user_level and user_goods_state; the level is cast from the JSON
		/// number to int.
		/// </summary>
		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
			UserStat.MyStat.Level = (int)joIn.GetField("user_level").n;
			UserStat.MyStat.SetStatByJSON(joIn.GetField("user_goods_state"));
		}
	}
}
