using System;

using JsonFx.Json;

using GarsaTo;

namespace TWPacket
{
	//////////////////////////////////////////////////////////////////////////////////////////////
	// 유저가 Game Start 상태가 될때 요청을 하여 System 이 초기화 되었는지 유저가 값을 못받았는지 확인 하는 Protocal
	public class TWReqAdvanceInfo : IProtocol
	{
		public JSONObject MakePacket(JSONObject body, params object[] iArgs)
		{
			return body;			
		}
		
		public void DealByServerRet(JSONObject body, TWNetResult result)
		{
			SetAdvanceInfo(body, result);
		}
		
		/// <summary>
		/// Static so that other replies can apply the same block. It requires advance_info_pvp with
		/// rank and group, and group must be a valid ArenaGrade number.
		/// </summary>
		public static void SetAdvanceInfo(JSONObject body, TWNetResult result)
		{	
			JSONObject info = body.GetField("advance_info_pvp");
			RankData.Instance.MyRankInfo.rank = (int)info.GetField("rank").n;
			RankData.Instance.MyRankInfo.current_grade = (RankerInfo.ArenaGrade)((int)info.GetField("group").n);
		}
	}
			
	// 이벤트 출석체크
	public class TWReqEventDailyCheck : IProtocol
	{
		public JSONObject MakePacket(JSONObject body, params object[] iArgs)
		{
			return body;			
		}
		
		public void DealByServerRet(JSONObject body, TWNetResult result)
		{
			TWDailyCheck twDailyCheck = TWDailyCheck.Instance;
			// Clear runs first, so every reply rebuilds both reward lists.
			twDailyCheck.Clear();
			twDailyCheck.attendanceCount = (int)body.GetField("attendance_count").n;
			
			// 보상 리스트
			Parse_DailyCheck_Normal(body.GetField("attendance_bonus"));

			// The day's reward is already in the goods the reply carries.
			UserStat.MyStat.SetStatByJSON(body.GetField("user_goods_state"));
			
			// This must run before the StoreTime below. A second reply on the same server day
			// finds the day already stored and does not set isReceipt.
			if( UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(3 /* 이벤트 출석체크*/) != Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) )
			{
				// 로긴 받음
				twDailyCheck.isReceipt = true;
			}
			
			UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(3 /* 이벤트 출석체크*/, Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone));
		}
		
		// 보상 리스트
		private void Parse_DailyCheck_Normal(JSONObject body)
		{
			TWDailyCheck dailyCheck = TWDailyCheck.Instance;
			
			if( body != null )
			{
				if( body.type == JSONObject.Type.OBJECT)
				{
					// Normal rewards use keys "1" to "24". A missing or non-object key is skipped,
					// so the list can have gaps.
					for(int i = 0; i < 24; ++i)
					{
						JSONObject list = body.GetField((i+1).ToString());
						if( list != null && list.type == JSONObject.Type.OBJECT)
						{
							TWDailyCheck.TWDailyItem item = new TWDailyCheck.TWDailyItem();
							item.awardType = (TWGoodsType.Type)((int)list.GetField("reward_type").n);	// 물품 종류 번호
							
							switch( item.awardType )
							{
							case TWGoodsType.Type.UNIT :
							case TWGoodsType.Type.EQUIPMENT :
							case TWGoodsType.Type.SOULSTONE :
								item.goodsCount = (int)list.GetField("reward_amount").n;		// 수량
								item.goodsID = (int)list.GetField("ticket_rsc_id").n;	// 물품 번호
								break;
							default :
								item.goodsCount = (int)list.GetField("reward_amount").n;		// 수량
								item.goodsID = (int)list.GetField("ticket_rsc_id").n;			// 물품 번호
								break;
							};							
							
							// Only the entry for the current attendance count is marked.
							if( dailyCheck.attendanceCount == i + 1 )
							{
								item.isAttendance = true;
							}
							
							dailyCheck.dicNormalList.Add(i+1, item);
						}
					}
					
					
					// Special rewards come from keys "25" to "28" and are stored under 1 to 4.
					for(int i = 0; i < 4; ++i)
					{
						JSONObject list = body.GetField((i+25).ToString());
						if( list != null && list.type == JSONObject.Type.OBJECT)
						{
							TWDailyCheck.TWDailyItem item = new TWDailyCheck.TWDailyItem();
							item.awardType = (TWGoodsType.Type)((int)list.GetField("reward_type").n);	// 물품 종류 번호
							
							switch( item.awardType )
							{
							case TWGoodsType.Type.UNIT :
							case TWGoodsType.Type.EQUIPMENT :
							case TWGoodsType.Type.SOULSTONE :
								item.goodsCount = (int)list.GetField("reward_amount").n;		// 수량
								item.goodsID = (int)list.GetField("ticket_rsc_id").n;	// 물품 번호
								break;
							default :
								item.goodsCount = (int)list.GetField("reward_amount").n;		// 수량
								item.goodsID = (int)list.GetField("ticket_rsc_id").n;			// 물품 번호
								break;
							};
							
							
							// 6일이 되고 지급된 출석보상이 있으면
							if( dailyCheck.attendanceCount > 0 )
							{
								// A special reward is marked only on an exact multiple of 6. For
								// example, a count of 12 marks special 2, 13 marks nothing, and 30
								// points past the four entries and marks none.
								if( dailyCheck.attendanceCount % 6 == 0 )
								{
									if( dailyCheck.attendanceCount / 6 == i + 1 )
									{
										item.isAttendance = true;
									}
								}
							}
							dailyCheck.dicSpecialList.Add(i+1, item);
						}						
					}
				}
			}
		}
	}			
	
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	// 유저 초기화
	public class TWReqInitializeUser : IProtocol
	{
		public JSONObject MakePacket(JSONObject body, params object[] iArgs)
		{
			return body;
		}
		
		public void DealByServerRet(JSONObject body, TWNetResult result)
		{
			// Sound settings and user data are saved before the logout discards the session.
			Game.twSound.SaveSound();
			
			// 디바이스 아이디를 지우고 다시 로그인
			UserDataManager.Save();	// UserDataManager 내에 AchievementPoint 를 저장하기 때문에 사용됨
			Game.LogoutSeq(true, false);
		}
	}
	
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	// 로그인
	public class TWReqLogin : IProtocol
	{
		public JSONObject MakePacket(JSONObject body, params object[] iArgs)
		{
			body.AddField("platform_uid", PlayerInfo.current.uidFromServer);								// 유저 uid
			body.AddField("did", DeviceInfo.didFromServer);														// 디바이스 아이디
			body.AddField("platform_name", PlayerInfo.current.platform_name);						// 플랫폼 이름
			body.AddField("avatar_url", PlayerInfo.current.pictureURL);								// 아바타 임시 URL
			body.AddField("fb_uid", PlayerInfo.current.uidFromFB);								// FB UID
			body.AddField("country", PlayerInfo.current.country);							// 국가 코드
			body.AddField("language", TitleText.GetLanguage());							// 언어 코드
			body.AddField("device", NativeBridgeInterface.GetInstance().GetDeviceName());						// 디바이스 정보
			body.AddField("os_ver", UnityEngine.SystemInfo.operatingSystem);	// 안드로이드 기준의 OS버전,ver 4.04,API_LEVEL_14,sdk 버전
			body.AddField("app_ver", NativeBridgeInterface.GetInstance().GetAppVersion());					// 버전 정보
			body.AddField("appid", NativeBridgeInterface.GetInstance().GetAppID() );				// 안드로이드 바로가기 키 스킴 (ANDROID)
			body.AddField("session_key", DeviceInfo.PPID );											// ppid 값 추가
			// The push module must already be started, because this reads its registration id.
			body.AddField("push_token", PushManager.GetRegistrationID() );
			body.AddField("bundle_type", string.Empty );
			
			return body;
		}
		
		public void DealByServerRet(JSONObject body, TWNetResult result)
		{
			//파라미터 세팅 부분.
			TWNetwork.server_sid = body.GetField("sid").str;
			// The client's sent counter restarts at 0 for the new session, and the server sequence
			// comes from the reply.
			TWNetwork.sent_Sequence = 0;
			TWNetwork.server_Sequence = (int)body.GetField("seq").n;
			
			JSONObject bodyUser = body.GetField("user");
			// Stats are applied before the guest branch, so they are set even when that branch
			// returns early.
			this.SetPlayerStat(bodyUser);
			UserStat.MyStat.SetStatByJSON(body.GetField("user_goods_state"));
			
			// A guest who still needs the popup stops here. The UI update, MATManager.SetUID and
			// the switch to LOGIN are all skipped.
			if(TitleState.s_bIsGuestAccountCheck && PlayerInfo.isGuest && Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
			{
				// 어드리니 팝업 띄운다
				HubManager.GuestAcquireUID();
				return;
			}
			
			// ui update
			GameUI.uiCommonUI.transform.Find("UserInfo/UserID_TEXT").GetComponent<SpriteText>().Text = UserStat.MyStat.Userid.ToString();
			GameUI.uiCommonUI.transform.Find("UserInfo/DID_TEXT").GetComponent<SpriteText>().Text = DeviceInfo.didFromServer.ToString();
			GameUI.uiCommonUI.transform.Find("UserInfo/UID_TEXT").GetComponent<SpriteText>().Text = PlayerInfo.current.uidFromServer.ToString();
			

			MATManager.SetUID();
			// Title ui
			if(Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE)
			{	
				TitleState state = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
				if(state != null) state.My_SetActiveHiveLogin(false);
			}
			
			Game.SetGameState(Game.GAME_STATE.GAMESTATE_GAMEINIT);
		}			
		
		private void SetPlayerStat(JSONObject body)
		{
			// A missing user object leaves every stat, the nickname and the saved data untouched.
			if(body != null)
            {
                UserStat stat = UserStat.MyStat;
                
                stat.Userid = body.GetField("user_id").n;
                stat.PaidSlotCount = (int)body.GetField("cur_unit_total_slot").n;		// 보유 유닛 수
                stat.PaidEquipmentSlotCount = (int)body.GetField("cur_equipment_total_slot").n;		// 보유 장비 수
                stat.Exp = (int)body.GetField("user_exp").n;
                // Level is computed from Exp on the client; it is not read from the reply.
                stat.Level = Util.GetLevelFromExperience( stat.Exp );
                stat.AppStoreReView = (int)body.GetField("appstore_review").n;
                
                stat.ResetTime = Util.ConvertDateTimeStringToUnixTime( body.GetField("reset_time").str );
                
                TWSocial.friendSlotsLimit		= (int)body.GetField("cur_frd_total_slot").n;		// 보유 친구 수

                PlayerInfo.nickname = body.GetField("nickname").str;
				
				// boss_unit itself must be present, and only unit_id may be missing. When it is
				// missing, the leader (userInfo_UID) keeps its previous value.
				if( body.GetField("boss_unit").HasField("unit_id") != false )
				{
					PlayerInfo.userInfo_UID = body.GetField("boss_unit").GetField("unit_id").i;
				}
				
				// 로컬라이징
				UserDataManager.changeUser(PlayerInfo.nickname);

				// Initialize 전에 startServerTime 이 셋팅될 수 있도록 여기서 넣어준다.
				UserDataManager.GetCurrentUserData.startServerTime = TWNetwork.EstimatedCurrentServerTime;
				// 로컬 저장
				UserDataManager.Save();
			}
		}
		
		
	}	
		
		
}
