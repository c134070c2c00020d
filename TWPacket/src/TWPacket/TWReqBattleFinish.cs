/*
 * Builds the battle-finish requests for six battle kinds and applies the server's replies to the
 * shared Battle.Instance, its battleResult and UserStat.MyStat. Each class implements IProtocol in
 * two steps. MakePacket fills a request from args and the live battle state. DealByServerRet later
 * reads the reply, can read the sent request back through netResult, and moves the battle into a
 * result state. Most requests report the wave reached, the squad's alive and dead units split
 * between own and social units, and qualifying equipment bonus drops. Replies update rewards,
 * achievements and stage progress, and the goods state from user_goods_state.
 */
using System;
using UnityEngine;
using GarsaTo;

namespace TWPacket {
	/// <summary>
	/// Boss raid finish: the request carries a score built from the enemy squad's lost health and a
	/// last_wave number instead of squad lists, and the reply is shown later in a
	/// BossRaidResultDlg.
	/// </summary>
	public class TWReqBattleFinishBoss : IProtocol {
		public TWReqBattleFinishBoss () : base () { }


		/// <summary>
		/// args[0] is the stage id and args[1] the result; both are unboxed with (int), so a boxed
		/// long or float in either slot throws InvalidCastException.
		/// </summary>
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];

			request.SetField ("stage_id", (int)args[0]);

			// A give-up never goes out as its own winner value: winner is LOSE and only the giveup
			// flag of 1 tells it apart from a real loss.
			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
			}

			// The score is the damage the party dealt to the raid's enemies.
			UserStat.MyStat.BossScore = 0;
			// BossScore is zeroed first so nothing carries over from an earlier raid, and null
			// slots or slots whose IsUnitDataPossible is false add nothing. Example: slots at 400
			// of 1000 and 500 of 500 health add 600 + 0 = 600.
			foreach (BattleSquadSlot slot in Battle.Instance.enemySquad.squadSlots) {
				if (slot != null && slot.IsUnitDataPossible)
					UserStat.MyStat.BossScore += slot.unitHealthMaximum - slot.battleHealthPoint;
			}
			request.SetField ("score", UserStat.MyStat.BossScore);
			// last_wave is currentWave + 2 on a win and currentWave + 1 otherwise. With currentWave = 3, a win sends 5 and
			// a loss or give-up sends 4.
			if (result == Battle.BATTLE_RESULT_STATE.WIN) {
				request.SetField ("last_wave",Battle.Instance.currentWave+2);
			} else {
				request.SetField ("last_wave",Battle.Instance.currentWave+1);
			}
			
			return request;
		}
		/// <summary>
		/// The reply's own fields are not used for score or wave: both come back out of the
		/// request's reqdata that MakePacket filled, so the field names "score" and "last_wave"
		/// must match in both methods.
		/// </summary>
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			// A local give-up ends through LeaveAfterGiveUp and returns before the score, rewards or stats are
			// touched.
			if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				Battle.Instance.LeaveAfterGiveUp();
				return;
			}
			BossRaidItem bossRaidItem = Battle.Instance.CurrentBossRaidItem;
			JSONObject requestData = netResult.reqPacket.GetField("reqdata");
			// Casting .n with (int) truncates the stored number toward zero.
			int score = (int)requestData.GetField("score").n;
            int lastWaveNum = (int)requestData.GetField("last_wave").n;
            
			// Keeps the best score, so a lower score never overwrites highScore.
			if (bossRaidItem.highScore < score)
				bossRaidItem.highScore = score;
			JSONObject reward = response.GetField("reward");
			
			// ResetReward on _battleResultReward runs before ParseBattleDrop reads the reward into the same result.
			Battle.Instance.battleResult._battleResultReward.ResetReward();
			CommonPacket.ParseBattleDrop (reward, Battle.Instance.battleResult);
			
			// Everything from here is deferred by DelayedAction with 2f, so the BOSS_RESULT state,
			// the HoldForResult release, the dialog, the daily raid achievement and the goods
			// update all happen together later, not when the reply arrives. The delegate captures
			// response, lastWaveNum and score.
			GameUI.Instance.DelayedAction( delegate() {
				Battle.Instance.SetBattleState(Battle.BATTLE_STATE.BOSS_RESULT);
				Battle.Instance.HoldForResult(false);
                // The dialog prefab is loaded from Resources at BossRaidResultDlg.bundlePath and a
                // new instance is made on each finish; SetReward gets the whole reply plus the two
                // values that were sent.
                var resultDlg = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(BossRaidResultDlg.bundlePath)).GetComponent<BossRaidResultDlg>();                
                resultDlg.SetReward(response, lastWaveNum, score);

				AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_BossRaid, 1);
				UserStat.MyStat.SetStatByJSON (response.GetField("user_goods_state")); 
			}, 2f);
		}
	}

	/// <summary>
	/// Equipment finish: the request sends stage, floor, result, cleared wave, four unit lists and
	/// bonus drops; the reply fills battleResult through ParseBattleResult.
	/// </summary>
	public class TWReqBattleFinishEquipment : IProtocol {
		public TWReqBattleFinishEquipment () : base () { }


		/// <summary>
		/// args[0] is the stage id, args[1] the result and args[2] the floor, each unboxed to int.
		/// </summary>
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			// The four unit lists exist before the result is checked, so a give-up still sends all
			// four, only empty.
			JSONObject aliveArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject aliveFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];

			request.SetField ("stage_id", (int)args[0]);
			request.SetField ("floor", (int)args[2]);

			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
				// cleared_wave is currentWave for a give-up or a loss and currentWave + 1 only on a win. With currentWave
				// = 2, a win sends 3 and anything else sends 2.
				request.SetField ("cleared_wave", Battle.Instance.currentWave);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
				if (result == Battle.BATTLE_RESULT_STATE.WIN) {
					request.SetField ("cleared_wave", Battle.Instance.currentWave+1);
				} else {
					request.SetField ("cleared_wave", Battle.Instance.currentWave);
				}

				// Runs only for non-give-up results. Slots without a unitInstance are skipped;
				// IsSocialUnit on the instance id sends a unit to the _frd lists, and
				// IsSquadSelfAlive picks alive or dead, so each occupied slot lands in exactly one
				// list. Example: own alive A, own dead B, social alive C give live [A], dead [B],
				// live_frd [C], dead_frd [].
				foreach(BattleSquadSlot slot in Battle.Instance.heroSquad.squadSlots) {
					if (slot.unitInstance == null)
						continue;
					
					if (TWSocial.IsSocialUnit(slot.unitInstanceId)) {
						if (slot.IsSquadSelfAlive == true)
							aliveFriendArray.Add(slot.unitInstanceId);
						else
							deadFriendArray.Add(slot.unitInstanceId);
						continue;
					}
					
					if (slot.IsSquadSelfAlive == true)
						aliveArray.Add(slot.unitInstanceId);
					else
						deadArray.Add(slot.unitInstanceId);
				}
			}
			
			JSONObject bonusArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);

			// Bonus drops are sent for every result, give-up included. Only Equipment drops with
			// excludedFromBonus false and num above zero qualify, and the count sent is bonusNum, not num.
			foreach (BattleLoot loot in Battle.Instance.loots) {
				if (loot.type == BattleLoot.DROP_TYPE.DT_EQUIPMENT) {
					if (loot.excludedFromBonus == false && loot.num > 0) {
						JSONObject bonus = JSONObjectPool.Get ();
						bonus.SetField ("wave_num", loot.waveNo);
						// unit_id carries the loot's slotNum, not a unit instance id.
						bonus.SetField ("unit_id", loot.slotNum);
						// type is always the DT_EQUIPMENT value, since the outer check lets
						// nothing else through.
						bonus.SetField ("type", (int)loot.type);
						bonus.SetField ("rsc_id", loot.rsc_id);
						bonus.SetField ("bonus_num", loot.bonusNum);
						bonusArray.Add (bonus);
					}
				}
			}
			request.SetField ("unit_list_bonus", bonusArray);
			request.SetField ("unit_list_live", aliveArray);
			request.SetField ("unit_list_dead", deadArray);
			request.SetField ("unit_list_live_frd", aliveFriendArray);
			request.SetField ("unit_list_dead_frd", deadFriendArray);

			return request;
		}
		/// <summary>
		/// The battle result is taken from the reply's winner, not from what the request sent.
		/// </summary>
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			BattleResult battleResult = Battle.Instance.battleResult;
			
			// _battleResult is set from the reply first. Winner 2 together with a local give-up ends through
			// LeaveAfterGiveUp with no reward, state change or stat update. Winner 2 without a give-up takes
			// the normal path.
			battleResult._battleResult = (int)response.GetField("winner").n;
			if (battleResult._battleResult == 2) {
				if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP) {
					Battle.Instance.LeaveAfterGiveUp();
					return;
				}
			}
			
			JSONObject reward = response.GetField("reward");
			// _battleResult is already set from the reply when ParseBattleResult fills the rest of
			// battleResult from reward.
			CommonPacket.ParseBattleResult (reward, battleResult);
			// The daily squad clear counts only when winner is 1 and IsBattleSquad is set.
			if (battleResult._battleResult == 1) {
				if (Battle.Instance.heroSquad.IsBattleSquad == true) 
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_SquadBattleClear, 1);
			}
			
			// The state switches to RESULT on every path that passes the early exit, win or not,
			// before the goods state is applied.
			Battle.Instance.SetBattleState(Battle.BATTLE_STATE.RESULT);
			UserStat.MyStat.SetStatByJSON (response.GetField("user_goods_state"));
		}
	}

	/// <summary>
	/// Jewel finish: request fields and reply handling follow the equipment finish step for step,
	/// floor included.
	/// </summary>
	public class TWReqBattleFinishJewel : IProtocol {
		public TWReqBattleFinishJewel () : base () { }

		
		/// <summary>
		/// Same request as the equipment finish: stage_id, floor from args[2], giveup, winner,
		/// cleared_wave, the four unit lists and the bonus list.
		/// </summary>
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			JSONObject aliveArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject aliveFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);

			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];
			
			request.SetField ("stage_id", (int)args[0]);
			request.SetField ("floor", (int)args[2]);
			
			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
				request.SetField ("cleared_wave", Battle.Instance.currentWave);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
				if (result == Battle.BATTLE_RESULT_STATE.WIN) {
					request.SetField ("cleared_wave", Battle.Instance.currentWave+1);
				} else {
					request.SetField ("cleared_wave", Battle.Instance.currentWave);
				}
				
				// Only non-give-up results fill the lists, with the same own/social and alive/dead
				// split as the equipment request.
				foreach(BattleSquadSlot slot in Battle.Instance.heroSquad.squadSlots) {
					if (slot.unitInstance == null)
						continue;
					
					if (TWSocial.IsSocialUnit(slot.unitInstanceId)) {
						if (slot.IsSquadSelfAlive == true)
							aliveFriendArray.Add(slot.unitInstanceId);
						else
							deadFriendArray.Add(slot.unitInstanceId);
						continue;
					}
					
					if (slot.IsSquadSelfAlive == true)
						aliveArray.Add(slot.unitInstanceId);
					else
						deadArray.Add(slot.unitInstanceId);
				}
			}
			
			JSONObject bonusArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			
			// Only Equipment loot with excludedFromBonus false and num above zero is sent, with
			// bonusNum as its count, for any result.
			foreach (BattleLoot loot in Battle.Instance.loots) {
				if (loot.type == BattleLoot.DROP_TYPE.DT_EQUIPMENT) {
					if (loot.excludedFromBonus == false && loot.num > 0) {
						JSONObject bonus = JSONObjectPool.Get ();
						bonus.SetField ("wave_num", loot.waveNo);
						bonus.SetField ("unit_id", loot.slotNum);
						bonus.SetField ("type", (int)loot.type);
						bonus.SetField ("rsc_id", loot.rsc_id);
						bonus.SetField ("bonus_num", loot.bonusNum);
						bonusArray.Add (bonus);

					}
				}
			}
			request.SetField ("unit_list_bonus", bonusArray);
			request.SetField ("unit_list_live", aliveArray);
			request.SetField ("unit_list_dead", deadArray);
			request.SetField ("unit_list_live_frd", aliveFriendArray);
			request.SetField ("unit_list_dead_frd", deadFriendArray);
			
			return request;
		}
		
		/// <summary>
		/// Same flow as the equipment reply: winner 2 with a local GIVEUP leaves early, otherwise
		/// rewards, the daily squad clear, the RESULT state and goods follow.
		/// </summary>
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			BattleResult battleResult = Battle.Instance.battleResult;
			
			battleResult._battleResult = (int)response.GetField("winner").n;
			if (battleResult._battleResult == 2) {
				if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP) {
					Battle.Instance.LeaveAfterGiveUp();
					return;
				}
			}
			
			JSONObject reward = response.GetField("reward");
			CommonPacket.ParseBattleResult (reward, battleResult);
			if (battleResult._battleResult == 1) {
				if (Battle.Instance.heroSquad.IsBattleSquad == true) 
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_SquadBattleClear, 1);
			}
			
			Battle.Instance.SetBattleState(Battle.BATTLE_STATE.RESULT);
			UserStat.MyStat.SetStatByJSON (response.GetField("user_goods_state"));
		}
	}

	/// <summary>
	/// Normal stage finish: the request matches the equipment one without floor, and the reply does
	/// the most work of any here, covering master rewards, stars, dungeon unlocks, stage opening,
	/// the secret stage flag, level and exp, the dungeon reward and level achievements.
	/// </summary>
	public class TWReqBattleFinishNormal : IProtocol {
		public TWReqBattleFinishNormal () : base () { }


		/// <summary>
		/// Builds stage_id, giveup, winner, cleared_wave, unit lists and bonus drops as the
		/// equipment request does, but sends no floor and reads no args[2].
		/// </summary>
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			JSONObject aliveArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject aliveFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];
			
			request.SetField ("stage_id", (int)args[0]);

			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
				request.SetField ("cleared_wave", Battle.Instance.currentWave);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
				if (result == Battle.BATTLE_RESULT_STATE.WIN) {
					request.SetField ("cleared_wave", Battle.Instance.currentWave+1);
				} else {
					request.SetField ("cleared_wave", Battle.Instance.currentWave);
				}
				
				foreach(BattleSquadSlot slot in Battle.Instance.heroSquad.squadSlots) {
					if (slot.unitInstance == null)
						continue;
					
					if (TWSocial.IsSocialUnit(slot.unitInstanceId)) {
						if (slot.IsSquadSelfAlive == true)
							aliveFriendArray.Add(slot.unitInstanceId);
						else
							deadFriendArray.Add(slot.unitInstanceId);
						continue;
					}
					
					if (slot.IsSquadSelfAlive == true)
						aliveArray.Add(slot.unitInstanceId);
					else
						deadArray.Add(slot.unitInstanceId);
				}
			}
			

			JSONObject bonusArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);

			foreach (BattleLoot loot in Battle.Instance.loots) {
				if (loot.type == BattleLoot.DROP_TYPE.DT_EQUIPMENT) {
					if (loot.excludedFromBonus == false && loot.num > 0) {
						JSONObject bonus = JSONObjectPool.Get ();
						bonus.SetField ("wave_num", loot.waveNo);
						bonus.SetField ("unit_id", loot.slotNum);
						bonus.SetField ("type", (int)loot.type);
						bonus.SetField ("rsc_id", loot.rsc_id);
						bonus.SetField ("bonus_num", loot.bonusNum);
						bonusArray.Add (bonus);

					}
				}
			}

			request.SetField ("unit_list_bonus", bonusArray);
			request.SetField ("unit_list_live", aliveArray);
			request.SetField ("unit_list_dead", deadArray);
			request.SetField ("unit_list_live_frd", aliveFriendArray);
			request.SetField ("unit_list_dead_frd", deadFriendArray);

			return request;
		}
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			BattleResult battleResult = Battle.Instance.battleResult;
			
			// Same early exit as the other squad battles: winner 2 with a local GIVEUP ends
			// through LeaveAfterGiveUp.
			battleResult._battleResult = (int)response.GetField("winner").n;
			if (battleResult._battleResult == 2) {
				if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP) {
					Battle.Instance.LeaveAfterGiveUp();
					return;
				}
			}

			JSONObject masterList = response.GetField("master");
			// The _masterRewardQueue is refilled from the master list before the reward is applied.
			ParseMasterReward (masterList);

			// The reply's star count is kept in _win_lose and later raises the stage's ClearStar.
			battleResult._win_lose = (int)response.GetField("star").n;

			JSONObject reward = response.GetField("reward");
			// user_exp is read from reward before ParseBattleResult runs and is added to Exp
			// further down.
			int userExp = (int)reward.GetField("user_exp").n;
			CommonPacket.ParseBattleResult (reward, battleResult);

			// Everything in this block, including stage clearing and opening, happens only when
			// the reply's winner equals WIN.
			if (battleResult._battleResult == (int)Battle.BATTLE_RESULT_STATE.WIN) {
				if (Battle.Instance.heroSquad.IsBattleSquad == true)
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_SquadBattleClear, 1);
				
				Stage currentStage = Battle.Instance.CurrentStage;
                if (currentStage.category == Dungeon.DUNGEON_CATEGORY.NORMAL)
				{
					// Dungeons are queued only on the first clear of a NORMAL dungeon's last stage. IDs below 7,
					// 11 to 16 and 21 to 26 queue ID + 1, and 17 queues 21. So clearing 6 queues
					// 7, clearing 17 queues 21, and clearing 7 or 27 queues nothing.
					if (currentStage.ClearStage == false && currentStage == Battle.Instance.CurrentDungeon.stages[Battle.Instance.CurrentDungeon.stages.Count - 1])
					{
						// This block depends on ClearStage still being false, since it is set true
						// only further down; moving that assignment above the check would stop
						// every unlock and clear achievement here.
						if (Battle.Instance.CurrentDungeon.dungeonId < 7
							|| (Battle.Instance.CurrentDungeon.dungeonId >= 11 && Battle.Instance.CurrentDungeon.dungeonId < 17)
							|| (Battle.Instance.CurrentDungeon.dungeonId >= 21 && Battle.Instance.CurrentDungeon.dungeonId < 27))
						{
							Game.dungeonSet.dungeonOpenQueue.Enqueue(Battle.Instance.CurrentDungeon.dungeonId + 1);
						}
						if (Battle.Instance.CurrentDungeon.dungeonId == 17)
							Game.dungeonSet.dungeonOpenQueue.Enqueue(21);

						// Each ID range fires one daily clear achievement and only for its top ID,
						// 7, 17 or 27; IDs 8 to 10, 20 and 30 or more match no branch. Being
						// inside the first-clear check, each fires at most once per dungeon.
						if (Battle.Instance.CurrentDungeon.dungeonId <= 7)
						{
							if (Battle.Instance.CurrentDungeon.dungeonId == 7)
								AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_DungeonClear_01, 1);
						}
						else if (Battle.Instance.CurrentDungeon.dungeonId >= 11 && Battle.Instance.CurrentDungeon.dungeonId < 20)
						{
							if (Battle.Instance.CurrentDungeon.dungeonId == 17)
								AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_DungeonClear_02, 1);
						}
						else if (Battle.Instance.CurrentDungeon.dungeonId >= 21 && Battle.Instance.CurrentDungeon.dungeonId < 30)
						{
							if (Battle.Instance.CurrentDungeon.dungeonId == 27)
								AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_DungeonClear_03, 1);
						}
					}
				}
				// ClearStar keeps the best result, so a lower star count leaves it unchanged.
				if (currentStage.ClearStar < battleResult._win_lose)
					currentStage.ClearStar = battleResult._win_lose;
				// The stage is cleared, and the next stage of its dungeon opens.
				currentStage.ClearStage = true;
				// Opening the next stage happens on every win, not only the first. On the
				// dungeon's last stage next equals Count, so nothing opens.
				int next = Battle.Instance.CurrentDungeon.stages.IndexOf(currentStage) + 1;
				if (next < Battle.Instance.CurrentDungeon.stages.Count)
					Battle.Instance.CurrentDungeon.stages[next].Opened = true;
			}
			
			// The RESULT state is set before bzr, level, exp, levelup and bzw below are filled in.
			Battle.Instance.SetBattleState(Battle.BATTLE_STATE.RESULT);

			// bzr is true only when secret_stage_info.open is exactly 1, and only then is the
			// secret stage list flagged for refresh.
			battleResult.bzr = (int)response.GetField("secret_stage_info").GetField("open").n == 1;
			if (battleResult.bzr) {
				UserStat.MyStat.NeedRefreshSecretStageList = true;
			}
			
			UserStat userStat = UserStat.MyStat;
			bool isLevelUp = (int)response.GetField("level_up").n == 1;
			// Level is replaced by the server's value while Exp is increased by the reward's
			// user_exp.
			userStat.Level = (int)response.GetField("level").n;
			userStat.Exp += userExp;
			battleResult.levelup = isLevelUp;

			// bzw holds the dungeon_reward object only when it has provision_type; every other
			// case sets it to null, so a value from an earlier battle never remains.
			if (reward.GetField ("dungeon_reward") != null) {
				if (reward.GetField ("dungeon_reward").GetField ("provision_type") != null) {
					battleResult.bzw = reward.GetField ("dungeon_reward");
				} else {
					battleResult.bzw = null;
				}
			} else {
				battleResult.bzw = null;
			}
				
			// Catches up the UserLevel achievement with one request per level between its
			// currentAmount and the new Level. Example: currentAmount 5 and Level 8 send 3
			// requests; currentAmount 8 or more sends none. A null instance skips it.
			AchievementInstance levelAchievement = AchievementManager.GetAchievementInstance(GarsaTo.Achievement.PURPOSE_TYPE.UserLevel);
			if (levelAchievement != null) {
				int progress;
				for(progress = levelAchievement.currentAmount; progress < userStat.Level; ++progress) {
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.UserLevel, 1);
				}
			}
			userStat.SetStatByJSON (response.GetField("user_goods_state"));
		}
		/// <summary>
		/// _masterRewardQueue is cleared first so entries from an earlier battle never remain, and a null list
		/// leaves it empty. Null entries, entries whose mpa is 0 and entries without unit_id are
		/// skipped. The rest are queued in list order.
		/// </summary>
		private void ParseMasterReward (JSONObject masterList) {
			Battle.Instance.battleResult._masterRewardQueue.Clear ();
			if (masterList != null) {
				for(int index = 0; index < masterList.Count; ++index) {
					JSONObject masterItem = masterList[index];
					// The is check is false for a null entry, and the cast compares the
					// JSONObject.Type value with 0.
					if (masterItem is JSONObject && (int)masterItem.type != 0) {
						if (masterItem.HasField("unit_id")) {
							MasterRewardInfo rewardInfo = new MasterRewardInfo();
							// UnitID takes the raw number from .n, while goodsType and quantity
							// are truncated to int.
							rewardInfo.UnitID = masterItem.GetField("unit_id").n;
							rewardInfo.goodsType = (TWGoodsType.Type)(int)masterItem.GetField("type").n;
							rewardInfo.quantity = (int)masterItem.GetField("qty").n;
							Battle.Instance.battleResult._masterRewardQueue.Enqueue(rewardInfo);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// PVP finish: the request carries only stage and result, and the reply updates PVP daily
	/// achievements and point rewards.
	/// </summary>
	public class TWReqBattleFinishPVP : IProtocol {
		public TWReqBattleFinishPVP () : base () { }
		
		
		/// <summary>
		/// Three cases: a give-up sends LOSE with giveup 1, a draw sends winner 3 with giveup 0,
		/// and any other result sends its own int value.
		/// </summary>
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];

			request.SetField ("stage_id", (int)args[0]);

			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
			} else if (result == Battle.BATTLE_RESULT_STATE.DRAW) {
				request.SetField ("giveup", 0);
				request.SetField ("winner", 3);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
			}



			return request;
		}
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			BattleResult battleResult = Battle.Instance.battleResult;

			battleResult._battleResult = (int)response.GetField("winner").n;
			// Daily_PvpPlay is counted on every reply, draws and give-ups included; WIN or LOSE
			// adds the matching achievement and any other winner adds neither.
			AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_PvpPlay, 1);
			if (battleResult._battleResult == (int)Battle.BATTLE_RESULT_STATE.WIN) {
				AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_PvpWin, 1);
			} else if (battleResult._battleResult == (int)Battle.BATTLE_RESULT_STATE.LOSE) {
				AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_PvpLose, 1);
			}

			// Both point rewards are written straight into _battleResultReward; this handler does
			// not call ParseBattleResult.
			battleResult._battleResultReward._battlePointReward = (int)response.GetField("add_pvp_score").n;
			battleResult._battleResultReward._honorPointReward = (int)response.GetField("add_honor_point").n;

			Battle.Instance.SetBattleState(Battle.BATTLE_STATE.RESULT);
			UserStat.MyStat.SetStatByJSON (response.GetField("user_goods_state"));
		}
	}
	
	
	/// <summary>
	/// Secret stage finish: the request matches the normal one with a reset of the secret flags,
	/// and the reply marks the secret stage record before master rewards, level and exp are
	/// applied. It has no dungeon unlocks or star tracking.
	/// </summary>
	public class TWReqBattleFinishSecret : IProtocol {
		public TWReqBattleFinishSecret () : base () { }
		
		
		public JSONObject MakePacket (JSONObject request, params object[] args) {
			JSONObject aliveArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject aliveFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject deadFriendArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)(int)args[1];
			
			request.SetField ("stage_id", (int)args[0]);
			// bzr is reset and isSecretDungeonShortCut set when the request is built, for every
			// result and before any reply comes back.
			Battle.Instance.battleResult.bzr = false;
			GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
			if (result == Battle.BATTLE_RESULT_STATE.GIVEUP) {
				request.SetField ("giveup", 1);
				request.SetField ("winner", (int)Battle.BATTLE_RESULT_STATE.LOSE);
				request.SetField ("cleared_wave", Battle.Instance.currentWave);
			} else {
				request.SetField ("giveup", 0);
				request.SetField ("winner", (int)result);
				if (result == Battle.BATTLE_RESULT_STATE.WIN) {
					request.SetField ("cleared_wave", Battle.Instance.currentWave + 1);
				} else {
					request.SetField ("cleared_wave", Battle.Instance.currentWave);
				}
				
				foreach(BattleSquadSlot slot in Battle.Instance.heroSquad.squadSlots) {
					if (slot.unitInstance == null)
						continue;
					
					if (TWSocial.IsSocialUnit(slot.unitInstanceId)) {
						if (slot.IsSquadSelfAlive == true)
							aliveFriendArray.Add(slot.unitInstanceId);
						else
							deadFriendArray.Add(slot.unitInstanceId);
						continue;
					}
					
					if (slot.IsSquadSelfAlive == true)
						aliveArray.Add(slot.unitInstanceId);
					else
						deadArray.Add(slot.unitInstanceId);
				}
			}
			
			JSONObject bonusArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			
			foreach (BattleLoot loot in Battle.Instance.loots) {
				if (loot.type == BattleLoot.DROP_TYPE.DT_EQUIPMENT) {
					if (loot.excludedFromBonus == false && loot.num > 0) {
						JSONObject bonus = JSONObjectPool.Get ();
						bonus.SetField ("wave_num", loot.waveNo);
						bonus.SetField ("unit_id", loot.slotNum);
						bonus.SetField ("type", (int)loot.type);
						bonus.SetField ("rsc_id", loot.rsc_id);
						bonus.SetField ("bonus_num", loot.bonusNum);
						bonusArray.Add (bonus);
						
					}
				}
			}
			request.SetField ("unit_list_bonus", bonusArray);
			request.SetField ("unit_list_live", aliveArray);
			request.SetField ("unit_list_dead", deadArray);
			request.SetField ("unit_list_live_frd", aliveFriendArray);
			request.SetField ("unit_list_dead_frd", deadFriendArray);
			
			return request;
		}
		public void DealByServerRet (JSONObject response, TWNetResult netResult) {
			BattleResult battleResult = Battle.Instance.battleResult;
			
			// Same early exit as the other squad battles for winner 2 with a local GIVEUP.
			battleResult._battleResult = (int)response.GetField("winner").n;
			if (battleResult._battleResult == 2) {
				if (Battle.Instance._battleResult == Battle.BATTLE_RESULT_STATE.GIVEUP) {
					Battle.Instance.LeaveAfterGiveUp();
					return;
				}
			}
			
			// When secretOwnerUserId equals this user's id, only dmn is updated, and only if its dmy matches
			// secretStageId. Otherwise the first dmo entry whose dmx equals secretOwnerUserId is updated and the search
			// stops there.
			if (Battle.Instance.secretOwnerUserId == UserStat.MyStat.Userid) {
				if(Game.dungeonSet.localInfo.id == Battle.Instance.secretStageId)
				{
					Game.dungeonSet.localInfo.isAttend = true;
					// isAttend is set for any result that gets this far, but isClear only when the
					// reply's winner is WIN; UpdateStruct runs after both.
					Game.dungeonSet.localInfo.isClear = (battleResult._battleResult == (int)Battle.BATTLE_RESULT_STATE.WIN) ? true : false;
					Game.dungeonSet.localInfo.UpdateStruct();
				}
				
			} else {
				foreach(SecretStageInfo stageInfo in Game.dungeonSet.friendList) {
					if(stageInfo.userID == Battle.Instance.secretOwnerUserId)
					{
						stageInfo.isAttend = true;
						stageInfo.isClear = (battleResult._battleResult == (int)Battle.BATTLE_RESULT_STATE.WIN) ? true : false;
						stageInfo.UpdateStruct();
						break;
					}
				}
			}

			JSONObject masterList = response.GetField("master");
			// The master reward queue is rebuilt from the reply before the reward is parsed.
			ParseMasterReward (masterList);
			
			JSONObject reward = response.GetField("reward");
			// user_exp is read before ParseBattleResult and later added to Exp.
			int userExp = (int)reward.GetField("user_exp").n;
			CommonPacket.ParseBattleResult (reward, battleResult);
			if (battleResult._battleResult == 1) {
				if (Battle.Instance.heroSquad.IsBattleSquad == true)
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_SquadBattleClear, 1);
				
				// The daily secret dungeon clear counts only when secretOwnerUserId equals this user's own id.
				if (UserStat.MyStat.Userid == Battle.Instance.secretOwnerUserId) {
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.Daily_SecretDungeonClear, 1);
				}
			}
			
			// The RESULT state is set before the level, exp and levelup fields are filled in.
			Battle.Instance.SetBattleState(Battle.BATTLE_STATE.RESULT);
			
			UserStat userStat = UserStat.MyStat;
			bool isLevelUp = (int)response.GetField("level_up").n == 1;
			userStat.Level = (int)response.GetField("level").n;
			userStat.Exp += userExp;
			battleResult.levelup = isLevelUp;
			
			// Same level catch-up as the normal finish: one UserLevel request for each level from
			// currentAmount up to the new Level.
			AchievementInstance levelAchievement = AchievementManager.GetAchievementInstance(GarsaTo.Achievement.PURPOSE_TYPE.UserLevel);
			if (levelAchievement != null) {
				int progress;
				for(progress = levelAchievement.currentAmount; progress < userStat.Level; ++progress) {
					AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.UserLevel, 1);
				}
			}
			UserStat.MyStat.SetStatByJSON (response.GetField("user_goods_state"));
		}
		
		/// <summary>
		/// Same as the normal finish's ParseMasterReward: clears the queue, then queues in list
		/// order each non-null entry whose type value is nonzero and that has a unit_id.
		/// </summary>
		private void ParseMasterReward (JSONObject masterList) {
			Battle.Instance.battleResult._masterRewardQueue.Clear ();
			if (masterList != null) {
				for(int index = 0; index < masterList.Count; ++index) {
					JSONObject masterItem = masterList[index];
					if (masterItem is JSONObject && (int)masterItem.type != 0) {
						if (masterItem.HasField("unit_id")) {
							MasterRewardInfo rewardInfo = new MasterRewardInfo();
							rewardInfo.UnitID = masterItem.GetField("unit_id").n;
							rewardInfo.goodsType = (TWGoodsType.Type)(int)masterItem.GetField("type").n;
							rewardInfo.quantity = (int)masterItem.GetField("qty").n;
							Battle.Instance.battleResult._masterRewardQueue.Enqueue(rewardInfo);
						}
					}
				}
			}
		}
	}
}
