/*
 * Start requests for each battle kind. Each MakePacket adds the stage id from _arg[0] plus
 * whatever that kind needs. Each DealByServerRet parses battle_enemy into the Game.BEnemy waves
 * and battle_reward into the battle info, then updates the account and achievements. Every kind
 * except PVP calls UpdateBattleEnemyInfos after parsing, so it sees the new waves. The equipment,
 * jewel, normal and secret kinds stamp the friend's last help time and count USE_FRIEND. Energy
 * and BP spending achievements come from comparing the stat before and after SetStatByJSON.
 */
using System;
using GarsaTo;
using UnityEngine;

namespace TWPacket
{
	public class TWReqBattleStartBoss : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			// boss_index comes from the raid item current in Battle, not from _arg, so that item
			// must be set before sending.
			_in.AddField( "boss_index", Battle.Instance.CurrentBossRaidItem.bossNo );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			// The remaining try count drops by one locally on each boss start reply.
			// TWReqBossMatchBossList and TWReqBossUserState later recompute it from the server's
			// try_count.
			GeneralData.GetGeneralData().worldbossInfo.tryRemaining--;
		}
	}

	public class TWReqBattleStartEquipment : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			_in.AddField( "floor", (int)_arg[1] );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			// Waves must be parsed into Game.BEnemy before UpdateBattleEnemyInfos reads the new
			// enemies.
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			// m_lastHelp is stamped and USE_FRIEND counted only when the party uses a friend who
			// is still in the friend list.
			if( Game.partySet.mainParty.UseFriend == true )
			{
				Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
				if( friend != null )
				{
					friend.m_lastHelp = TWNetwork.EstimatedCurrentServerTime;
					AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.USE_FRIEND, 1 );
				}
			}

			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			// The dungeon clear achievement is counted on the start reply, before the battle is
			// played.
			AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.CLEAR_EQUIPMENT_DUNGEON, 1 );
		}
	}

	public class TWReqBattleStartJewel : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			_in.AddField( "floor", (int)_arg[1] );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			if( Game.partySet.mainParty.UseFriend == true )
			{
				Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
				if( friend != null )
				{
					friend.m_lastHelp = TWNetwork.EstimatedCurrentServerTime;
					AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.USE_FRIEND, 1 );
				}
			}

			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.CLEAR_JEWEL_DUNGEON, 1 );
		}
	}

	public class TWReqBattleStartNormal : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			if( Game.partySet.mainParty.UseFriend == true )
			{
				Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
				if( friend != null )
				{
					friend.m_lastHelp = TWNetwork.EstimatedCurrentServerTime;
					AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.USE_FRIEND, 1 );
				}
			}

			// Energy is read before SetStatByJSON overwrites it. For example, 50 before and 44
			// after reports 6 EXPENDING_ENERGY, while a rise or no change reports nothing.
			int prevEnergy = UserStat.MyStat.Energy;
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			if( prevEnergy > UserStat.MyStat.Energy )
			{
				AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.EXPENDING_ENERGY, (prevEnergy - UserStat.MyStat.Energy) );
			}
		}
	}
	
	public class TWReqBattleStartPVP : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			
			_in.AddField( "pvp_user_id", Battle.Instance.EnemyUserNo );
			// Any nonzero revenge index marks a revenge try. Index 3 sends try 1 with index 3, and
			// index 0 sends 0 and 0.
			_in.AddField( "pvp_revenge_try", (Battle.Instance.pvpRevengerIndex != 0? 1:0) );
			_in.AddField( "pvp_revenge_index", Battle.Instance.pvpRevengerIndex );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			JSONObject pvp_artifact = _json.GetField( "battle_enemy_artifact" );
			// Unlike the other kinds, the PVP reply also has the enemy's artifacts parsed, and
			// UpdateBattleEnemyInfos is not called.
			CommonPacket.ParseArtifactList( pvp_artifact );
			
			// The enemy nickname is taken from the name field of the first battle_enemy entry.
			Battle.Instance.EnemyNickname = enemy[0].GetField("name").str;
			
			// BP spending is found the same way as energy: 5 before and 4 after reports 1
			// EXPENDING_BP.
			int prevBP = UserStat.MyStat.BP;
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			if( prevBP > UserStat.MyStat.BP )
				AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.EXPENDING_BP, (prevBP - UserStat.MyStat.BP) );
		}
	}

	public class TWReqBattleStartSecret : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			// _arg[1] must be a boxed long, because a boxed int fails the unboxing cast.
			_in.AddField( "ss_user_id", (long)_arg[1] );
			_in.AddField( "ss_stage_id", (int)_arg[2] );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			// The scenario is set from the reply's stage_id before the waves are parsed and
			// applied.
			Battle.Instance.SetStageScenario( _json.GetField( "stage_id" ).i );
			
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			if( Game.partySet.mainParty.UseFriend == true )
			{
				Friend friend = TWSocial.Instance.GetFriend( Game.partySet.mainParty.FriendUserID );
				if( friend != null )
				{
					friend.m_lastHelp = TWNetwork.EstimatedCurrentServerTime;
					AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.USE_FRIEND, 1 );
				}
			}

			int prevEnergy = UserStat.MyStat.Energy;
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			if( prevEnergy > UserStat.MyStat.Energy )
				AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.EXPENDING_ENERGY, (prevEnergy - UserStat.MyStat.Energy) );
		}
	}
	
	public class TWReqBattleStartTower : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			_in.AddField( "stage_id", (int)_arg[0] );
			_in.AddField( "floor", (int)_arg[1] );
			
			// MineFloor and MineStageID are raised while the request is built, before any reply,
			// and only upward. CurrentTowerFloor 12 against MineFloor 10 sets 12, while against 15
			// it leaves 15. The check uses Battle's current floor, not _arg[1].
			if( Battle.Instance.CurrentTowerFloor > UserStat.MyStat.MineFloor )
			{
				UserStat.MyStat.MineStageID = Battle.Instance.CurrentStage.stageId;
				UserStat.MyStat.MineFloor = Battle.Instance.CurrentTowerFloor;
			}
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			JSONObject enemy = _json.GetField( "battle_enemy" );
			JSONObject reward = _json.GetField( "battle_reward" );
			
			CommonPacket.ParseWaveList( enemy, ref Game.BEnemy );
			CommonPacket.ParseBattleInfo( reward );
			
			Battle.Instance.UpdateBattleEnemyInfos();
			
			int prevEnergy = UserStat.MyStat.Energy;
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
			
			if( prevEnergy > UserStat.MyStat.Energy )
			{
				AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.EXPENDING_ENERGY, (prevEnergy - UserStat.MyStat.Energy) );
			}
		}
	}
}
