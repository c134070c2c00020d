/*
 * Builds the tower battle finish request and applies its reply. The request carries the stage, the
 * floor, a give-up flag and the winner. It also carries the instance ids of the player's own squad
 * units, split into living and dead, and the character drops that were picked up, sent as bonus
 * entries. The reply handler parses rewards when the winner is 1, moves the battle to the RESULT
 * state, updates level and experience, and reports tower-clear and level achievements one step at
 * a time up to the new values.
 */
using System;
using GarsaTo;

namespace TWPacket
{
	public class TWReqBattleFinishTower : IProtocol
	{
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			JSONObject unitlistLive = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject unitlistDead = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			JSONObject unitlistBounce = JSONObjectPool.Get(JSONObject.Type.ARRAY);

			// _arg must hold a boxed int stage id at index 0, a BATTLE_RESULT_STATE at index 1 and
			// a boxed int floor at index 2. Unboxing any other type throws InvalidCastException.
			Battle.BATTLE_RESULT_STATE result = (Battle.BATTLE_RESULT_STATE)_arg[1];

			// isClear is reset to false on every finish request, and nothing in this class sets it
			// back.
			Battle.Instance.battleResult.isClear = false;

			_in.AddField( "stage_id", (int)_arg[0] );
			_in.AddField( "floor", (int)_arg[2] );
			
			if( result == Battle.BATTLE_RESULT_STATE.GIVEUP ) // stage GiveUp
			{
				_in.AddField( "giveup", 1 );
				_in.AddField( "winner", 2 );
			}
			else
			{
				_in.AddField( "giveup", 0 );
				_in.AddField( "winner", (int)result );
				
				// On a give-up this loop is skipped, so both unit lists are sent empty.
				foreach( BattleSquadSlot squad in Battle.Instance.heroSquad.squadSlots )
				{
					if( squad.unitInstance != null )
					{
						// Borrowed friend units are left out, so only the player's own units are
						// reported.
						if( TWSocial.IsMyFriend( squad.userID ) == true )
							continue;
						if( squad.IsSquadSelfAlive == true )
						{
							unitlistLive.Add( squad.unitInstanceId );
						}
						else
						{
							unitlistDead.Add( squad.unitInstanceId );
						}
					}
					
				}
			}

			//보너스
			foreach( BattleLoot loot in Battle.Instance.loots )
			{
				// Bonus entries are built even on a give-up. Only character drops that can be
				// picked up and have num above zero are sent.
				if( loot.type == BattleLoot.DROP_TYPE.DT_CHARACTER && loot.CanPickUp == true )
				{
					if( loot.num > 0 )
					{
						JSONObject bonusloot = JSONObjectPool.Get();

						bonusloot.AddField( "wave_num", loot.waveNo );
						bonusloot.AddField( "unit_id", loot.slotNum );
						bonusloot.AddField( "type", (int)loot.type );
						bonusloot.AddField( "rsc_id", loot.rsc_id );
						bonusloot.AddField( "bonus_num", loot.bonusNum );

						unitlistBounce.Add( bonusloot );
					}
				}
			}
			_in.AddField( "unit_list_bonus", unitlistBounce );
			_in.AddField( "unit_list_live", unitlistLive );
			_in.AddField( "unit_list_dead", unitlistDead );
			
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			BattleResult result = Battle.Instance.battleResult;
			
			JSONObject reward = _json.GetField("reward");
			int prevExp = (int)reward.GetField("user_exp").i;
			int floor = (int)_json.GetField("next_floor").i;
			
			result._battleResult = _json.GetField("winner").i;
			result._itemList.Clear();
			if( result._battleResult == 1 )
			{
				CommonPacket.ParseBattleResult( reward, result );
				
				AchievementInstance ai = AchievementManager.GetAchievementInstance( Achievement.PURPOSE_TYPE.TOWER_CLEAR );
				if( ai != null )
				{
					// One request is sent per missing floor. With currentAmount 3 and next_floor
					// 6, i runs through 3 and 4, so two TOWER_CLEAR steps are sent, bringing the
					// count to next_floor minus one.
					for( int i = ai.currentAmount; i < floor - 1; ++i )
					{
						AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.TOWER_CLEAR, 1 );
					}
				}
			}
			
			Battle.Instance.SetBattleState( Battle.BATTLE_STATE.RESULT );
			
			UserStat stat = UserStat.MyStat;
			
			bool level_up = ((int)_json.GetField("level_up").i) == 1;
			
			stat.Level = (int)_json.GetField("level").i;
			// The reward's user_exp is added to the local Exp rather than written over it.
			stat.Exp = stat.Exp + prevExp;
			result.levelup = level_up;
			
			AchievementInstance ai1 = AchievementManager.GetAchievementInstance( Achievement.PURPOSE_TYPE.LEVEL );
			if( ai1 != null )
			{
				int max = ai1.currentAmount;
				// The LEVEL achievement catches up the same way: with currentAmount 5 and level 7,
				// two requests are sent. A level at or below currentAmount sends none.
				for( int i = max; i < stat.Level; ++i )
					AchievementManager.ReceiveAchievementRequest( Achievement.PURPOSE_TYPE.LEVEL, 1 );
			}
			
			
			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );
		}
	}
}
