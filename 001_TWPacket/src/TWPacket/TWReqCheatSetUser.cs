namespace TWPacket
{
	public class TWReqCheatSetUser : IProtocol
	{
		public JSONObject build(JSONObject joOut, params object[] args)
		{
			// Client codes map to other server types, for example 5 sends 2, 7 sends 10 and 9
			// sends 13. An unlisted code sends no fields.
			switch ((int)args[0])
			{
			case 1:
				joOut.Put("type", 1);
				joOut.Put("value", (int)args[1]);
				break;
			case 5:
				joOut.Put("type", 2);
				joOut.Put("value", (int)args[1]);
				break;
			case 6:
				joOut.Put("type", 3);
				joOut.Put("value", (int)args[1]);
				break;
			case 11:
				joOut.Put("type", 4);
				joOut.Put("value", (int)args[1]);
				break;
			case 54:
				joOut.Put("type", 5);
				joOut.Put("value", (int)args[1]);
				break;
			default:
				switch ((int)args[0])
				{
				case 4:
					joOut.Put("type", 8);
					joOut.Put("value", (int)args[1]);
					break;
				case 7:
					joOut.Put("type", 10);
					joOut.Put("value", (int)args[1]);
					break;
				case 8:
					joOut.Put("type", 9);
					joOut.Put("value", (int)args[1]);
					break;
				case 9:
					joOut.Put("type", 13);
					joOut.Put("value", (int)args[1]);
					break;
				case 55:
					joOut.Put("type", 6);
					joOut.Put("value", (int)args[1]);
					break;
				}
				break;
			}
			return joOut;
		}

		public void parse(JSONObject joIn, TWNetResult result)
		{
			UserStat.MyStat.Level = (int)joIn.GetField("user_level").n;
			UserStat.MyStat.SetStatByJSON(joIn.GetField("user_goods_state"));
		}
	}
}
