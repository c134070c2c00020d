namespace TWPacket {
	using System;
	
	using TWBytes = System.ArraySegment<byte>;

	public class TWReqCheatBattleStartBoss : IProtocol {

		public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject request,params object[] args) {
			request.__ndbc1b4c900ffe48d575b5da5("stage_id", (int) args[0]);
			// The boss index comes from the current raid item, so it must be set before sending.
			request.__ndbc1b4c900ffe48d575b5da5("boss_index", Battle.psr.CurrentBossRaidItem.qab);

			return request;
		}

		public void __ndbc1b4c900ffe48d575b5da5(JSONObject response, TWNetResult result) {

			JSONObject battleEnemy = response.mpl("battle_enemy");
			JSONObject battleReward = response.mpl("battle_reward");
			CommonPacket.esp(battleEnemy, ref Game.BEnemy);
			CommonPacket.esp(battleReward);
			Battle.awq.auz();

			// One raid ticket is spent locally only once the enemies and rewards are loaded.
			GeneralData.GetGeneralData().worldbossInfo.efi--;
		}

	}
} // end namespace
