/*
 * Builds the request that ends a boss raid battle and applies the server's reply. MakePacket takes
 * args[0] as the stage id and args[1] as a result state. DealByServerRet reads the score and last
 * wave back from the request it sent, then closes the battle after a short delay.
 */
namespace TWPacket {
	using System;
	
	using TWBytes = System.ArraySegment<byte>;

	public class TWReqCheatBattleFinishBoss : IProtocol {

		public JSONObject MakePacket(JSONObject request,params object[] args) {
			// args[1] must hold a boxed int, since it is unboxed before the enum cast.
			Battle.BATTLE_RESULT_STATE resultState = (Battle.BATTLE_RESULT_STATE) (int) args[1];
			request.SetField("stage_id", (int) args[0]);
			// A give-up is sent as a loss with the giveup flag set.
			if (resultState == Battle.BATTLE_RESULT_STATE.GIVEUP)
			{
				request.SetField("giveup", 1);
				request.SetField("winner", (int) Battle.BATTLE_RESULT_STATE.LOSE);
			}
			else
			{
				request.SetField("giveup", 0);
				request.SetField("winner", (int) resultState);
			}
			request.SetField("score", UserStat.MyStat.BossScore);
			// A win reports one wave past a loss, e.g. currentWave 3 sends 5 on a win and 4 otherwise.
			if (resultState == Battle.BATTLE_RESULT_STATE.WIN)
				request.SetField("last_wave", Battle.Instance.currentWave + 2);
			else
				request.SetField("last_wave", Battle.Instance.currentWave + 1);
			return request;
		}

		public void DealByServerRet(JSONObject response, TWNetResult result) {
			// After a give-up, all reward handling is skipped and the battle is just left.
			if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP)
			{
				Battle.Instance.LeaveAfterGiveUp();
				return;
			}
			BossRaidItem bossRaidItem = Battle.Instance.CurrentBossRaidItem;
			// Score and last wave are read from this request's reqdata, not from the response.
			JSONObject reqData = result.reqPacket.GetField("reqdata");
			int score = (int) reqData.GetField("score").n;
			int lastWave = (int) reqData.GetField("last_wave").n;
			if (bossRaidItem.highScore < score)
				bossRaidItem.highScore = score;
			JSONObject reward = response.GetField("reward");
			Battle.Instance.battleResult._battleResultReward.ResetReward();
			CommonPacket.ParseBattleDrop(reward, Battle.Instance.battleResult);
			// The finish state, result screen, achievement count and goods update all run after a
			// 2-second delay.
			GameUI.Instance.DelayedAction(delegate {
				Battle.Instance.SetBattleState(Battle.BATTLE_STATE.FINISH);
				Battle.Instance.HoldForResult(false);
				Battle.Instance.battleResult.SetDestinationForBossRaid(response, lastWave, score);
				AchievementManager.ReceiveAchievementRequest( GarsaTo.Achievement.PURPOSE_TYPE.BOSS_RAID_PLAY, 1);
				UserStat.MyStat.SetStatByJSON( response.GetField("user_goods_state"));
			}, 2f);
		}
	}
} // end namespace
