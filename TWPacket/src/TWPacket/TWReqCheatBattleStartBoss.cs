/*
 * Starts a boss raid battle: the request sends args[0] as the stage id plus the current raid
 * item's boss number, and the reply loads enemy waves and reward info.
 */
namespace TWPacket {
	using System;
	
	using TWBytes = System.ArraySegment<byte>;

	public class TWReqCheatBattleStartBoss : IProtocol {

		public JSONObject MakePacket(JSONObject request,params object[] args) {
			request.SetField("stage_id", (int) args[0]);
			request.SetField("boss_index", Battle.Instance.CurrentBossRaidItem.bossNo);

			return request;
		}

		public void DealByServerRet(JSONObject response, TWNetResult result) {

			JSONObject battleEnemy = response.GetField("battle_enemy");
			JSONObject battleReward = response.GetField("battle_reward");
			CommonPacket.ParseWaveList(battleEnemy, ref Game.BEnemy);
			CommonPacket.ParseBattleInfo(battleReward);
			Battle.EnemyArtifact.ClearArtifact();

			// One world boss try is taken off here on the client, not read from the reply.
			GeneralData.GetGeneralData().worldbossInfo.tryRemaining--;
		}

	}
} // end namespace
