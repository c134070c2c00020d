/*
 * Handles the world boss raid's list, rank, user-state and rank-reward replies, writing into the
 * shared Game.bossRaid and GeneralData's worldbossInfo. The boss list and the user state both
 * recompute the remaining tries from try_count, and the two rank requests replace the friend and
 * top rank lists. The user state also sets the raid's timers, the pending rank reward flag and the
 * raid-end local push. When the boss raid UI sub-state is stacked, the handlers refresh its lists,
 * timer or try count. The rank reward reply clears the pending flag and opens the reward popup.
 */
using System;
using GarsaTo;
using UnityEngine;

namespace TWPacket
{
	public class TWReqBossMatchBossList : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			// A missing or JSON null reply changes nothing.
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;
			
			if( _json.HasField( "try_count" ) ) {
				// With a maximum of 3 and try_count 1, 2 tries remain; without try_count the full
				// maximum is restored. The result is not clamped, so a try_count above the maximum
				// gives a negative count.
				GeneralData.GetGeneralData().worldbossInfo.tryRemaining =
					GeneralData.GetGeneralData().world_boss_max_try_count- (int)_json.GetField( "try_count" ).i;
			} else {
				GeneralData.GetGeneralData().worldbossInfo.tryRemaining = GeneralData.GetGeneralData().world_boss_max_try_count;
			}
			
			JSONObject _boss_state = _json.GetField( "boss_state" );
			if( _boss_state != null && _boss_state.type == JSONObject.Type.OBJECT )
				for( int i = 0; i < _boss_state.Count; ++i )
				{
					// boss_state is an object keyed "1", "2" and so on, and its entry count bounds
					// the keys read. With 3 entries, keys "1" to "3" are looked up, and a key that
					// is missing or not an object is skipped.
					JSONObject t = _boss_state.GetField( "" + (i+1) );
					if( t != null && t.type == JSONObject.Type.OBJECT )
					{
						int boss_index = (int)t.GetField( "index" ).i;
						int boss_state = (int)t.GetField( "state" ).i;
						int boss_high_score = (int)t.GetField( "high_score" ).i;
						
						Game.bossRaid.UpdateBossInfo( boss_index, boss_state, boss_high_score );
					}
				}
			
			// The popup is refreshed only when it is already on the sub-state stack.
			if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI ) )
			{
				BossRaidUIPopupState brups = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) as BossRaidUIPopupState;
				brups.RefreshBossList();
				brups.RefreshRankList();
				brups.UpdateTimer();
			}
		}
	}
	public class TWReqBossRankStateFriend : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;

			JSONObject _boss_rank_info_friend = _json.GetField( "boss_rank_info_friend" );
			ParseRankInfoFriend (_boss_rank_info_friend);
			
			// needRankRefresh is cleared only after the popup's rank list has been redrawn.
			if( !Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI ) ) return;
			BossRaidUIPopupState brups = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI) as BossRaidUIPopupState;
			brups.RefreshRankList();
			brups.needRankRefresh = false;
		}
		
		private void ParseRankInfoFriend( JSONObject _json )
		{
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;

			if( _json.type != JSONObject.Type.ARRAY ) return;
			
			// The old list is cleared only once an array arrives; any other reply leaves it as it
			// was.
			Game.bossRaid.friendRankList.Clear();
			for( int i = 0; i < _json.Count; ++i )
			{
				JSONObject t = _json[ i ];
				
				// Entries that are not objects are skipped.
				if( t.type == JSONObject.Type.OBJECT )
				{
					BossRaidUserInfo info = new BossRaidUserInfo();
					
					info.rank = (int)t.GetField( "rank" ).i;
					info.rate = (int)t.GetField( "rate" ).i;
					info.score = (int)t.GetField( "score" ).i;
					info.group = (int)t.GetField( "group" ).i;
					info.userIdx = t.GetField( "user_id" ).i;
					info.userNick = t.GetField( "nickname" ).str;
					info.platformUid = t.GetField( "platform_uid" ).i;
					info.exp = (int)t.GetField("experience").i;
					// The level is derived from the experience value rather than sent by the
					// server.
					info.level = Util.GetLevelFromExperience( info.exp );
					
					Game.bossRaid.friendRankList.Add( info );
				}
			}
			
			// The friend list is sorted with its element type's default comparison, while the top
			// list below keeps the server's order.
			Game.bossRaid.friendRankList.Sort();
		}
	}
	public class TWReqBossRankStateTop : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;

			JSONObject _boss_rank_info_top = _json.GetField( "boss_rank_info_top" );
			ParseRankInfoTop (_boss_rank_info_top);
		}

		private void ParseRankInfoTop( JSONObject _json )
		{
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;

			if( _json.type != JSONObject.Type.ARRAY ) return;

			Game.bossRaid.topRankList.Clear();
			for( int i = 0; i < _json.Count; ++i )
			{
				JSONObject t = _json[ i ];

				if( t.type == JSONObject.Type.OBJECT )
				{
					BossRaidUserInfo info = new BossRaidUserInfo();

					info.rank = (int)t.GetField( "rank" ).i;
					info.rate = (int)t.GetField( "rate" ).i;
					info.score = (int)t.GetField( "score" ).i;
					info.group = (int)t.GetField( "group" ).i;
					info.userIdx = t.GetField( "user_id" ).i;
					info.userNick = t.GetField( "nickname" ).str;
					info.platformUid = t.GetField( "platform_uid" ).i;
					info.exp = (int)t.GetField("experience").i;
					info.level = Util.GetLevelFromExperience( info.exp );

					Game.bossRaid.topRankList.Add( info );
				}
			}
		}
	}
	public class TWReqBossUserState : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			if( _json == null ) return;
			if( _json.type == JSONObject.Type.NULL ) return;
			
			// The raid times are stored as sent, cast to int.
			Game.bossRaid.refreshRemainTime = (int)_json.GetField("refresh_remain_time").i;
			Game.bossRaid.refreshBlockTime = (int)_json.GetField("refresh_block_time").i;
			Game.bossRaid.leagueStartTime = (int)_json.GetField("league_start_time").i;
			Game.bossRaid.accountFinishTime = (int)_json.GetField("account_finish_time").i;
			
			// Any nonzero rank_reward_rsc_id marks a rank reward as waiting, and
			// TWReqRankRewardBoss clears the flag.
			if( (int)_json.GetField("rank_reward_rsc_id").i == 0 )
				Game.bossRaid.boolRankReward = false;
			else
				Game.bossRaid.boolRankReward = true;
			
			JSONObject userInfo = _json.GetField("rank_user_info");
			// My rank fields change only when rank_user_info is an object; otherwise the previous
			// values stay.
			if( userInfo.type == JSONObject.Type.OBJECT )
			{
				Game.bossRaid.myRankInfo.rank = (int)userInfo.GetField( "rank" ).i;
				Game.bossRaid.myRankInfo.rate = (int)userInfo.GetField( "rate" ).i;
				Game.bossRaid.myRankInfo.score = (int)userInfo.GetField( "score" ).i;
				Game.bossRaid.myRankInfo.group = (int)userInfo.GetField( "group" ).i;
			}

			if( _json.HasField( "try_count" ) ) {
				GeneralData.GetGeneralData().worldbossInfo.tryRemaining =
					GeneralData.GetGeneralData().world_boss_max_try_count- (int)_json.GetField( "try_count" ).i;
			} else {
				GeneralData.GetGeneralData().worldbossInfo.tryRemaining = GeneralData.GetGeneralData().world_boss_max_try_count;
			}
			// The day of year of the server-zone date is stored along with the try count.
			GeneralData.GetGeneralData().worldbossInfo.lastCheckDayOfYear = TWNetwork.LocalServerDateTimeWithTimeZone.DayOfYear;
			
			// The dungeon's try count display is updated only during play, with the boss raid UI
			// stacked and a world boss dungeon component found.
			if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY ) {
				if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI ) ) {
					GameObject dungeonObject =
						UIDungeon.GetGameObject( Dungeon.DUNGEON_CATEGORY.SPECIAL_WORLD_BOSS, 0 );
					if( dungeonObject != null ) {
						UIWorldBossDungeon wbDungeon = dungeonObject.GetComponent<UIWorldBossDungeon>();
						if( wbDungeon != null ) {
							wbDungeon.UpdateTryCount();
						}
					}
				}
			}

			// When local pushes are not blocked and refreshRemainTime is above 7200, the raid-end
			// push is unregistered and then registered again on each such reply.
			if( UserDataManager.GetCurrentUserData.blockUnconnectedPush == false && Game.bossRaid.refreshRemainTime > 7200 ) {
				PushManager.UnRegisterLocalPush( PushManager.PUSH_TYPE.BOSSRAID_END );
				PushManager.RegisterLocalPush( PushManager.PUSH_TYPE.BOSSRAID_END, 0 );
			}
		}
	}
	public class TWReqBossUserStateNoti : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			// Only my rank fields are updated; the times, tries and reward flag stay as they were.
			JSONObject userInfo = _json.GetField("rank_user_info");
			if( userInfo.type == JSONObject.Type.OBJECT )
			{
				Game.bossRaid.myRankInfo.rank = (int)userInfo.GetField( "rank" ).i;
				Game.bossRaid.myRankInfo.rate = (int)userInfo.GetField( "rate" ).i;
				Game.bossRaid.myRankInfo.score = (int)userInfo.GetField( "score" ).i;
				Game.bossRaid.myRankInfo.group = (int)userInfo.GetField( "group" ).i;
			}
		}
	}
	public class TWReqRankRewardBoss : IProtocol
	{
		
		public JSONObject MakePacket( JSONObject _in, params object[] _arg )
		{
			return _in;
		}
		
		public void DealByServerRet( JSONObject _json, TWNetResult p )
		{
			if( _json == null ) {
				return;
			}
			if( _json.type == JSONObject.Type.NULL ) {
				return;
			}

			UserStat.MyStat.SetStatByJSON( _json.GetField( "user_goods_state" ) );

			// The reward is marked as taken, and its type and amount are kept in Game.bossRaid.
			Game.bossRaid.boolRankReward = false;
			Game.bossRaid.reward_type = _json.GetField("rank_reward_type").i;
			Game.bossRaid.reward_amount = _json.GetField("rank_reward_quantity").i;

			JSONObject _rank_reward_bonus = _json.GetField("rank_reward_bonus");
			// With a non-empty rank_reward_bonus, the reward popup gets a callback that shows the
			// ranking reward popup with rank_group as the arena grade; otherwise the popup opens
			// with no callback. _json is read inside the callback, at the time it runs.
			if( _rank_reward_bonus != null && _rank_reward_bonus.Count > 0 ) {
				BossRaidRewardPopupState.OpenPopup( delegate () {
					RankRandomRewardPopupState.ShowRankingRewardPopup(
						(RankerInfo.ArenaGrade)(int)_json.GetField("rank_group").i,
						_rank_reward_bonus, 1
						);
				});
			} else {
				BossRaidRewardPopupState.OpenPopup( null );
			}
		}
	}
}
