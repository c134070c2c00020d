/*
 * Sets a score for one of two types: type 7 sends only a score, and type 11 also sends a boss
 * index. The reply updates either that boss raid item's high score or the player's battle point.
 */
namespace TWPacket
{
	public class TWReqCheatSetScore : IProtocol
	{
		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			// Any type other than 7 or 11 adds no fields.
			switch ((int)args[0])
			{
			case 7:
				joOut.AddField("type", 7);
				joOut.AddField("score", (int)args[1]);
				break;
			case 11:
				joOut.AddField("type", 11);
				joOut.AddField("score", (int)args[1]);
				joOut.AddField("boss_index", (int)args[2]);
				break;
			}
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
			// Only type 11 updates a raid item; every other type, including 7, writes into
			// MyRankInfo.battlePoint.
			if ((int)joIn.GetField("type").n == 11)
			{
				int newScore = (int)joIn.GetField("score").n;
				int newIndex = (int)joIn.GetField("boss_index").n;
				BossRaidItem raidItem = Game.bossRaid.GetRaidItem(newIndex);
				raidItem.highScore = newScore;
			}
			else
			{
				RankData instance = RankData.Instance;
				instance.MyRankInfo.battlePoint = (int)joIn.GetField("score").n;
			}
		}
	}
}
