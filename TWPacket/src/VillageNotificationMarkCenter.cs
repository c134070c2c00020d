/*
 * Keeps the village's notification marks (side icons, count badges, new marks and bubbles) in step
 * with game and server state. Update starts a round: it resets a few marks, queues API names to
 * request and seeds a queue of results, then either walks the requests one at a time in a
 * coroutine on GameUI or chains them through network callbacks into OnPacketReceived. Once no
 * request is left, TakeResults drains the results and applies the marks tied to certain API names.
 * SetMark is the one place that turns a type and a count into UI changes, and UpdateUI and
 * UpdateTutorialMarks feed it from local data. When a SetMark branch finds its cached village
 * object destroyed, it clears isInitialized so the next Instance access finds the objects again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VillageNotificationMarkCenter {

	/// <summary>
	/// Each value selects one branch of SetMark. That branch reads count as a number to show, as an
	/// on/off flag, or, for Package, as a signed package id.
	/// </summary>
	public enum NotificationType {
		Notice,				// 공지
		Post,				// 당도
		FriendRequest,		// 친구 요청    ( 숫자 카운트 )
		Achievement,		// 업적
		DarkStore,			// 아케인 상점
		StoreHouse,			// 비밀 창고
		PointStore,			// 포인트 상점
		SecretDungeon,		// 비밀 던전    ( 숫자 카운트 )
		WorldBoss,			// 월드 보스
		GoldBooster,		// 골드 부스터
		ExpBooster,			// 경험치 부스터
		Dungeon,			// 일반 던전
		StarterReward,		// 초보자 지원
		RewardFor3Days,		// 3일 보상
		GameCenter,			// 게임 센터
		EventNotice,		// 이벤트 공지
		Arena,				// 아레나
		Shop,				// 상점
		Story,				// 스토리
		BlackMarket,		// 검은 시장
		PointMarket,		// 빛의 상점
		Artifact,			// 아티팩트
		HardMode,			// 동화의 탑
		ForcedTutorial,		// 강제 튜토리얼
		Package,			// 패키지
		// The village has no mark for these; SetMark leaves them alone.
		GUILD,
		TALK_TO_TWIN,
		FIX_UP,
	}

    /// <summary>
    /// API names still to be answered in the current round. The head is the request in flight and
    /// is dequeued only once its answer is queued, so a non-empty queue means a round is running.
    /// </summary>
    Queue<string> pendingRequests;
    /// <summary>
    /// Pairs of API name and retdata waiting for TakeResults. A failed request is stored under
    /// string.Empty, so TakeResults matches none of its names.
    /// </summary>
    Queue<NordaZa.Tuple<string, JSONObject>> receivedResults;
    static VillageNotificationMarkCenter instance;
	bool isInitialized;
	GameObject uiMainHUD_obj, uiMainBackground_obj;
	/// <summary>
	/// Objects cached from the village scene. Unity compares a destroyed object equal to null, and
	/// SetMark relies on that to notice that the village it found is gone.
	/// </summary>
	GameObject spareMark, friendCountFrame, achievementNewMark, shopCountFrame, darkStoreBubble, storeHouseBubble, pointStoreBubble, dungeonBubble, rightIconMover, leftIconMover;

	bool isUpdating;			// update 요청 걸고 응답 기다리는 중이다

	/// <summary>
	/// This is a lazy singleton. Initialize is retried on every access until it succeeds, which
	/// only happens in the village state, so the fields stay unset until the village is reached.
	/// Once the village found is destroyed (left for a battle), the next village's objects are found again.
	/// </summary>
	public static VillageNotificationMarkCenter Instance {
		get {
			if (instance == null) {
				instance = new VillageNotificationMarkCenter();
			}

			if (!instance.isInitialized || instance.leftIconMover == null) {
				instance.Initialize();
			}

			return instance;
		}
	}

	void Initialize() {
		// Lookups are allowed only while playing, or during a scene load whose next state is play,
		// because the village HUD and background paths below exist only then. Otherwise
		// isInitialized stays false and the next access tries again.
		if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY && (Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState).NextState != Game.GAME_STATE.GAMESTATE_PLAY) {
			return;
		}

        // A new village's objects are found again; a round in flight keeps its queues.
        if (pendingRequests == null) {
        pendingRequests = new Queue<string>();
        receivedResults = new Queue<NordaZa.Tuple<string, JSONObject>>();
        }

		// These fields are reassigned every time Initialize succeeds, so after a village reload
		// they point at the new scene's objects.
		uiMainHUD_obj			= GameUI.uiVillageHUD_obj;
		uiMainBackground_obj	= GameObject.Find("Village/MainBackground");

		leftIconMover = uiMainHUD_obj.transform.Find("MainHUD/LeftSideIconGroup/ScrollList/Mover").gameObject;
		rightIconMover = uiMainHUD_obj.transform.Find("MainHUD/RightSideIconGroup/ScrollList/Mover").gameObject;
		friendCountFrame = uiMainHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group").Find("01Friend Notice Icon/Count_Frame").gameObject;
		achievementNewMark = uiMainHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group").Find("04Achievement Notice Icon").Find("New").gameObject;
		shopCountFrame = uiMainHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group").Find("54Shop Notice Icon/Count_Frame").gameObject as GameObject;
		darkStoreBubble = uiMainBackground_obj.transform.Find("07DarkStore").Find("Bubble_New").gameObject;
		storeHouseBubble = uiMainBackground_obj.transform.Find("08StoreHouse").Find("Bubble_New").gameObject;
		pointStoreBubble = uiMainBackground_obj.transform.Find("09PointStore").Find("Bubble_New").gameObject;
		dungeonBubble = uiMainBackground_obj.transform.Find("02Dungeon").Find("Bubble_New").gameObject;

		isInitialized = true;
	}

	/// <summary>
	/// Starts a notification round. Marks are applied when every queued request has been answered
	/// and TakeResults runs, not when this method returns.
	/// </summary>
	public void Update(bool playEffect) {
		if (instance == null || isInitialized == false) {
			return;
		}

        // Both checks refuse to start a round while the previous one is still running or its
        // results have not been taken yet.
        if (pendingRequests.Count > 0) {
			return;
		}

        if (receivedResults.Count > 0) {
			return;
		}

		// Notice and EventNotice are set with 0, which hides their New marks; their side icons
		// still refresh their own state.
		SetMark(NotificationType.Notice, 0);
		SetMark(NotificationType.EventNotice, 0);
		MercuryManager.UpdateBadge();
		SetMark(NotificationType.GameCenter, 0);
        // The order of enqueueing is the order of requests. TWReqCombineUserNoti is always first,
        // which the non-coroutine branch below depends on.
        pendingRequests.Enqueue("TWReqCombineUserNoti");

		// The daily check is requested only when the day value stored in slot 3 differs from the
		// one computed for the current local server time.
		if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(3) != Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone)) {
            pendingRequests.Enqueue("TWReqEventDailyCheck");
		}
        pendingRequests.Enqueue("TWReqCombineShopPackage");

		// The beginner bonus state is requested while slot 2 is unset (0) or within 9 of today's
		// value. For example, a stored 100 with today at 105 gives 109 > 105, so it is requested;
		// with today at 110 it is skipped.
		if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(2) == 0L ||
			UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(2) + 9L > Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone)) {
            pendingRequests.Enqueue("TWReqSupportBeginnerBonusState");
		}

		if (WorldBossInfo.IsCanReceiveBossReward()) {
            pendingRequests.Enqueue("TWReqBossUserState");
		}
        
        // These four entries are never requested in this round. They are seeded with pooled
        // objects only so that TakeResults meets their names. Of the four, it acts only on the
        // booster state and the beginner pack state.
        receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>("TWReqFriendRequestRecvList", JSONObjectPool.Get()));
        receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>("TWReqSecretStageList", JSONObjectPool.Get()));
        receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>("TWReqBoosterState", JSONObjectPool.Get()));
        
        //견습 모험가 지원 때문에 추가.
        //이쪽에서 보내지 않으면 변경내역을 가져오지 못하는 문제발생
        receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>("TWReqSupportBeginnerPackState", JSONObjectPool.Get()));

        // Cleared again by TakeResults, and by UpdateRoutine after it, so IsUpdating reads true
        // from here until the round's results are applied.
        this.isUpdating = true;		

		if (playEffect) {
            GameUI.Instance.StartCoroutine(UpdateRoutine());
		} else {
            // Only the first request is sent here. OnCombineUserNotiResult passes its answer to
            // OnPacketReceived, which dequeues TWReqCombineUserNoti and sends each following
            // request in turn.
            TWNetwork.RequestPacket("TWReqCombineUserNoti").callback_DealWithResp = this.OnCombineUserNotiResult;
		}
	}

    /// <summary>
    /// Sends the queued requests one at a time and waits on each one's process_finished flag,
    /// polled once per frame. It runs on GameUI's MonoBehaviour because this class is not one.
    /// </summary>
    public IEnumerator UpdateRoutine() {
        while (this.pendingRequests.Count > 0) {
            // Peek rather than Dequeue keeps the name in pendingRequests while it is in flight, so
            // IsUpdateCompleted stays false until the last answer is queued.
            string apiName = this.pendingRequests.Peek();
			object jsonObject = null;
            // After the first loading, the shop package, beginner bonus and boss state requests
            // are not sent. A pooled object is queued under their name instead, and the loop still
            // moves on to the next entry.
            if (!Game.isFirstLoading && 
				(apiName == "TWReqCombineShopPackage" ||
					apiName == "TWReqSupportBeginnerBonusState" ||
					apiName == "TWReqBossUserState")) {
				this.receivedResults.Enqueue (new NordaZa.Tuple<string, JSONObject> (apiName, JSONObjectPool.Get()));
			} else {
				// jsonObject stays null, so the request is sent without a body object.
				TWNetResult tWNetResult = TWNetwork.RequestPacket(apiName, jsonObject);

				while (tWNetResult.process_finished == false) {
					yield return null;
				}

				JSONObject jSONObject = tWNetResult.respPacket;
				if (tWNetResult.ReceivedPacketSucceeded == true) {
                    // On success the result is keyed by the "api" field the server sent back, not
                    // by apiName.
                    this.receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>(jSONObject.GetField("api").str, jSONObject.GetField("retdata")));
				} else {
                    this.receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>(string.Empty, jSONObject.GetField("retdata")));
				}
			}

            string finished = this.pendingRequests.Dequeue();

			// Waiting for the end of the frame between requests spreads the round over several
			// frames.
			yield return new WaitForEndOfFrame();
        }

		// The queue is empty at this point, so every answer and seeded entry is in receivedResults
		// when TakeResults applies them.
		TakeResults();
		this.isUpdating = false;
    }

	public bool IsUpdating {
		get {
			return this.isUpdating;
		}
	}

    /// <summary>
    /// Handles one answer in the callback-driven round. The answer is always credited to the head
    /// of pendingRequests, whatever a says, and a stray call when nothing is pending is ignored.
    /// </summary>
    public void OnPacketReceived(string a, JSONObject b) {
        if (pendingRequests.Count == 0) {
			return;
		}

        string finished = pendingRequests.Dequeue();

        receivedResults.Enqueue(new NordaZa.Tuple<string, JSONObject>(a, b));

		// The last answer closes the round here. Its results are applied before the method
		// returns.
		if (pendingRequests.Count == 0) {
			TakeResults();
		}

        if (pendingRequests.Count > 0) {
            string nextApi = pendingRequests.Peek();
			object jsonObject = null;
            if (!Game.isFirstLoading && 
				(nextApi == "TWReqCombineShopPackage" ||
					nextApi == "TWReqSupportBeginnerBonusState" ||
					nextApi == "TWReqBossUserState")) {
				// A skipped request is answered at once by calling this method again. The nested
				// call dequeues it and either sends the next request or ends the round, and
				// nothing is left to do when it returns.
				this.OnPacketReceived (nextApi, JSONObjectPool.Get());
			} else {
				// Each further answer comes back through OnPacketResult, which leads here again
				// until pendingRequests is empty.
				TWNetwork.RequestPacket(nextApi, jsonObject).callback_DealWithResp = this.OnPacketResult;
			}
		}
	}

	/// <summary>
	/// Checks only pendingRequests. It becomes true as soon as the last request is answered, and
	/// before Update is called at all.
	/// </summary>
	public bool IsUpdateCompleted {
		get {
			if (pendingRequests.Count == 0) {
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Refreshes the marks that come from local data, without any network request. It does nothing
	/// outside the play state.
	/// </summary>
	public void UpdateUI() {
		if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY) {
			return;
		}

		UpdateTutorialMarks();

		// The arena mark is set only while arena is playable, and always with 0, so its count
		// frame is hidden. A non-playable arena leaves its icon as it was.
		if (ArenaInfo.IsPlayable()) {
			this.SetMark(NotificationType.Arena, 0);
		}

		// The world boss count is tryRemaining only when it lies from 1 to 6 and the raid has play
		// time. For example, 3 tries with play_timesec 120 gives 3, while 7 tries or 0 play time
		// gives 0, which removes the icon.
		int test = (GeneralData.GetGeneralData().worldbossInfo.tryRemaining > 0 &&
		            GeneralData.GetGeneralData().worldbossInfo.tryRemaining < 7 &&
		            Game.bossRaid.play_timesec > 0) ? GeneralData.GetGeneralData().worldbossInfo.tryRemaining : 0;		// 도전 입장 횟수가 0이면 진짜 레이드가 하나도 없는 것이다.

		SetMark(NotificationType.WorldBoss,		test);
		// Uncleared secret stages. For example, 5 current and 2 cleared shows 3, and 0 removes the
		// icon.
		SetMark(NotificationType.SecretDungeon,	SecretStageInfo.GetCurrentCount() - SecretStageInfo.GetClearedCount());
	}

	/// <summary>
	/// Each tutorial mark is passed as 1 or 0, so its side icon is shown or removed.
	/// </summary>
	public void UpdateTutorialMarks() {
		SetMark(NotificationType.ForcedTutorial,	TutorialManager.CurrentTutorialProcess != null ? 1 : 0);
		// Story stays on until DungeonEvent7_2 is cleared. HardMode below needs that same tutorial
		// cleared, so the two marks never show together.
		SetMark(NotificationType.Story,			(TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent7_2) == false) ? 1 : 0);
		// 검은 시장
		SetMark(NotificationType.BlackMarket,		(UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket) && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BlackMarket) == false) ? 1 : 0);
		// 빛의 상점
		SetMark(NotificationType.PointMarket,		(UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.PointMarket) && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.PointMarket) == false) ? 1 : 0);
		// 아티팩트
        SetMark(NotificationType.Artifact,			(UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.Artifact) && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.Artifact) == false) ? 1 : 0);
		// 동화의 탑
        SetMark(NotificationType.HardMode, (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent7_2) == true && TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.HardMode) == false) ? 1 : 0);
	}

	/// <summary>
	/// Most branches first check their cached object. If it is destroyed, they clear isInitialized
	/// and return without changing anything, and the next Instance access finds the objects again.
	/// Side icons are added when no child of that name exists under the mover, and a count of 0
	/// removes most of them again.
	/// </summary>
	public void SetMark(NotificationType type, int count) {
		switch (type) {
		case NotificationType.Notice:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("NoticeIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.Notice_Icon, 0);
			}

			GameObject noticeIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Notice_Icon, 0);
			if (noticeIcon != null) {
				// The notice icon receives the count itself as well as the New mark state below.
				noticeIcon.GetComponent<NoticeSideIcon>().SetCount(count);
				noticeIcon.GetComponent<NoticeSideIcon>().UpdateState();
            }
            
			GameObject noticeNewMark = leftIconMover.transform.Find("NoticeIcon/Button/New_Icon").gameObject as GameObject;
			noticeNewMark.SetActive(count > 0);
			break;

		case NotificationType.EventNotice:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("EventNoticeIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.EventNotice_Icon, 0);
			}

			GameObject eventIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.EventNotice_Icon, 0);
			if (eventIcon != null) {
				eventIcon.GetComponent<EventSideIcon>().UpdateState();
			}

			GameObject eventNewMark = leftIconMover.transform.Find("EventNoticeIcon/Button/New_Icon").gameObject as GameObject;
			eventNewMark.SetActive(count > 0);
			break;

		case NotificationType.Post:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("PostIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.PostBox_Icon, 0);
			}

			GameObject postIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.PostBox_Icon, 0);
			if (postIcon != null) {
				postIcon.GetComponent<PostBoxSideIcon>().UpdateState();
			}

			GameObject postCountFrame = leftIconMover.transform.Find("PostIcon/Button/Count_Frame").gameObject as GameObject;
			postCountFrame.SetActive(count > 0);

            SpriteText postCountText = postCountFrame.transform.Find("Count_Number").GetComponent<SpriteText>();
			string text;
			// Counts above 99 show "...". For example, 150 shows "..." and 42 shows "42". The
			// frame is hidden when the count is 0 or below.
			if (count > 99) {
				text = "...";
			} else {
				text = count.ToString();
			}

			postCountText.Text = text;
			break;


		case NotificationType.FriendRequest:
			if (friendCountFrame == null) {
				// This branch does not add or remove an icon. It only toggles the friend count
				// frame on the HUD.
				isInitialized = false;			// 마을에서 업데이트가 다시 불릴때 까지 업데이트 중지.
				return;
			}

			friendCountFrame.SetActive(count > 0);

			SpriteText	friendCountText = friendCountFrame.transform.Find("Count_Number").GetComponent<SpriteText>();
			if (count > 99) {
				friendCountText.Text = "...";
			} else {
				friendCountText.Text = count.ToString();
			}
			
			break;

		case NotificationType.Shop:
			if (shopCountFrame == null) {
				isInitialized = false;
				return;
			}

			shopCountFrame.SetActive(count > 0);
			// Unlike the other counters, the shop count is written without the 99 cap.
			shopCountFrame.transform.Find("Count_Number").GetComponent<SpriteText>().Text = count.ToString();
			break;

		case NotificationType.Achievement:
			if (achievementNewMark == null) {
				isInitialized = false;
				return;
			}

			achievementNewMark.SetActive(count > 0);
			break;

		case NotificationType.DarkStore:
			if (darkStoreBubble == null) {
				isInitialized = false;
				return;
			}

			// The three store bubbles show only for a count of exactly 1; 2 or more hides them
			// just as 0 does.
			darkStoreBubble.SetActive(count == 1);
			break;

		case NotificationType.StoreHouse:
			if (storeHouseBubble == null) {
				isInitialized = false;
				return;
			}

			storeHouseBubble.SetActive(count == 1);
			break;

		case NotificationType.PointStore:
			if (pointStoreBubble == null) {
				isInitialized = false;
				return;
			}

			pointStoreBubble.SetActive(count == 1);
			break;

		case NotificationType.Dungeon:
			if (dungeonBubble == null) {
				isInitialized = false;
				return;
			}

			dungeonBubble.SetActive(count > 0);
			break;

		case NotificationType.SecretDungeon:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			// Until the secret dungeon tutorial is cleared, the branch ends without touching the
			// icon or clearing isInitialized.
			if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SecretDungeon) == false) {
				// 아직 비밀 던전 튜토리얼을 클리어 하지 않았다.
				break;
			}

			if (rightIconMover.transform.Find("SecretDungeonIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.SecretDungeon, 0);
			}

			// The icon may have been added just above, and a count of 0 removes it again. The same
			// add-then-remove order is used by the booster, story, tutorial and world boss
			// branches.
			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.SecretDungeon, 0);
				break;
			}

			GameObject secretDungeonIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.SecretDungeon, 0);
			if (secretDungeonIcon != null) {
				secretDungeonIcon.GetComponent<SecretDungeonSideIcon>().UpdateState();
			}

			GameObject secretCountFrame = rightIconMover.transform.Find("SecretDungeonIcon/Button/Count_Frame").gameObject as GameObject;
			secretCountFrame.SetActive(count > 0);


			SpriteText	secretCountText = secretCountFrame.transform.Find("Count_Number").GetComponent<SpriteText>();
			if (count > 99) {
				secretCountText.Text = "...";
			} else {
				secretCountText.Text = count.ToString();
			}

			break;

		case NotificationType.WorldBoss:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("WorldBossIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.WorldBossRaid_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.WorldBossRaid_Icon, 0);
				break;
			}

			GameObject worldBossIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.WorldBossRaid_Icon, 0);
			if (worldBossIcon != null) {
				worldBossIcon.GetComponent<WorldBossSideIcon>().UpdateState();
			}
			break;

		case NotificationType.GoldBooster:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("GoldBoosterIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.GoldBooster_Icon, 0);
			}
			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.GoldBooster_Icon, 0);
				break;
			}

			GameObject goldBoosterIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.GoldBooster_Icon, 0);
			if (goldBoosterIcon != null) {
				goldBoosterIcon.GetComponent<GoldBoosterSideIcon>().UpdateState();
			}
			break;

		case NotificationType.ExpBooster:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("ExpBoosterIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.ExpBooster_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.ExpBooster_Icon, 0);
				break;
			}

			GameObject expBoosterIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.ExpBooster_Icon, 0);
			if (expBoosterIcon != null) {
				expBoosterIcon.GetComponent<ExpBoosterSideIcon>().UpdateState();
			}
			break;

		case NotificationType.StarterReward:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("StarterRewardIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.StarterReward_Icon, 0);
			}

			GameObject starterRewardIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.StarterReward_Icon, 0);
			if (starterRewardIcon != null) {
				starterRewardIcon.GetComponent<StarterRewardSideIcon>().UpdateState();
			}
			break;

		case NotificationType.RewardFor3Days:
			if (leftIconMover == null) {
				isInitialized = false;
				return;
			}

			if (leftIconMover.transform.Find("3DaysRewardIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.ThreeDaysReward_Icon, 0);
			}

			GameObject threeDaysRewardIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.ThreeDaysReward_Icon, 0);
			if (threeDaysRewardIcon != null) {
				// The count is handed to the component before UpdateState, which presumably reads
				// it. This icon is never removed here, whatever the count.
				threeDaysRewardIcon.GetComponent<ThreeDaysRewardSideIcon>().count = count;
				threeDaysRewardIcon.GetComponent<ThreeDaysRewardSideIcon>().UpdateState();
			}
			break;

		case NotificationType.Story:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("StoryIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Story_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Story_Icon, 0);
				break;
			}

			GameObject storyIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon, 0);
			if (storyIcon != null) {
				storyIcon.GetComponent<StorySideIcon>().UpdateState();
			}
			break;

        case NotificationType.ForcedTutorial:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("ForcedTutorialIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Tutotiral_FTM_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Tutotiral_FTM_Icon, 0);
				break;
			}

			GameObject forcedTutorialIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Tutotiral_FTM_Icon, 0);
			if (forcedTutorialIcon != null) {
				forcedTutorialIcon.GetComponent<ForcedTutorialSideIcon>().UpdateState();
			}
			break;


        case NotificationType.BlackMarket:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("BlackmarketTutorialIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Tutotiral_BM_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Tutotiral_BM_Icon, 0);
				break;
			}

			GameObject blackMarketIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Tutotiral_BM_Icon, 0);
			if (blackMarketIcon != null) {
				blackMarketIcon.GetComponent<BlackmarketTutorialSideIcon>().UpdateState();
			}
			break;
		case NotificationType.PointMarket:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("PointmarketTutorialIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Tutotiral_PM_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Tutotiral_PM_Icon, 0);
				break;
			}

			GameObject pointMarketIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Tutotiral_PM_Icon, 0);
			if (pointMarketIcon != null) {
				pointMarketIcon.GetComponent<PointmarketTutorialSideIcon>().UpdateState();
			}
			break;
		case NotificationType.Artifact:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("ArtifactTutorialIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Tutotiral_Artifact_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Tutotiral_Artifact_Icon, 0);
				break;
			}

			GameObject artifactIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Tutotiral_Artifact_Icon, 0);
			if (artifactIcon != null) {
				artifactIcon.GetComponent<ArtifactTutorialSideIcon>().UpdateState();
			}
			break;
		case NotificationType.HardMode:
			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("HardModeTutorialIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.Tutotiral_Hard_Icon, 0);
			}

			if (count == 0) {
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Tutotiral_Hard_Icon, 0);
				break;
			}

			GameObject hardModeIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Tutotiral_Hard_Icon, 0);
			if (hardModeIcon != null) {
				hardModeIcon.GetComponent<HardModeTutorialSideIcon>().UpdateState();
			}
			break;
		// There is no mover check here. When the game center icon exists but lacks a
		// GameCenterIcon component, one is added before it is updated.
		case NotificationType.GameCenter:
			GameObject gameCenterObject = VillageSideIconManager.Instance.GetSideIconObject(IconType.GAMECENTER, 0);
			if (gameCenterObject != null) {
				GameCenterIcon gameCenterIcon = gameCenterObject.GetComponent<GameCenterIcon>();
				if (gameCenterIcon == null) {
					gameCenterIcon = gameCenterObject.AddComponent<GameCenterIcon>();
				}
				if (gameCenterIcon != null) {
					gameCenterIcon.UpdateState();
				}
			}
			break;
		case NotificationType.Package:
			if (leftIconMover == null)
			{
				isInitialized = false;
				return;
			}

			// For Package, the sign of count chooses the action and its absolute value is the
			// package id, which also names the icon. For example, 12 finds or adds PackageIcon12
			// and sets package_id to 12, while -12 removes icon 12, adding it first if it was
			// missing.
			if (leftIconMover.transform.Find("PackageIcon" + ("" + Mathf.Abs(count))) == null)
			{
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.LeftSide, IconType.Package_Icon, Mathf.Abs(count));
			}
			if (count < 0)
			{
				VillageSideIconManager.Instance.RemoveSideIcon(IconType.Package_Icon, Mathf.Abs(count));
				break;
			}

			GameObject packageIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.Package_Icon, Mathf.Abs(count));
			if (packageIcon != null)
			{
				packageIcon.GetComponent<PackageSideIcon>().package_id = count;
				packageIcon.GetComponent<PackageSideIcon>().UpdateState();
			}
			break;
		case NotificationType.Arena:

			if (rightIconMover == null) {
				isInitialized = false;
				return;
			}

			if (rightIconMover.transform.Find("ArenaIcon") == null) {
				VillageSideIconManager.Instance.AddSideIcon(VillageSideIconManager.PlacementSide.RightSide, IconType.PVP_Icon, 0);
			}

			GameObject arenaIcon = VillageSideIconManager.Instance.GetSideIconObject(IconType.PVP_Icon, 0);
			if (arenaIcon != null) {
				arenaIcon.GetComponent<ArenaSideIcon>().UpdateState();
			}

			GameObject arenaCountFrame = rightIconMover.transform.Find("ArenaIcon/Button/Count_Frame").gameObject as GameObject;
			arenaCountFrame.SetActive(count > 0);


			SpriteText	arenaCountText = arenaCountFrame.transform.Find("Count_Number").GetComponent<SpriteText>();
			if (count > 99) {
				arenaCountText.Text = "...";
			} else {
				arenaCountText.Text = count.ToString();
			}
			break;
		}
	}

	/// <summary>
	/// Both callbacks unwrap a network result the same way. On failure they pass string.Empty as
	/// the name, so OnPacketReceived still advances the queue but TakeResults ignores that answer.
	/// </summary>
	void OnCombineUserNotiResult(TWNetResult tWNetResult) {
        JSONObject jSONObject = tWNetResult.respPacket;
		if (tWNetResult.ReceivedPacketSucceeded == true) {
            this.OnPacketReceived(jSONObject.GetField("api").str, jSONObject.GetField("retdata"));
		} else {
            this.OnPacketReceived(string.Empty, jSONObject.GetField("retdata"));
		}
	}

    void OnPacketResult(TWNetResult tWNetResult) {
        JSONObject jSONObject = tWNetResult.respPacket;
		if (tWNetResult.ReceivedPacketSucceeded == true) {
            this.OnPacketReceived(jSONObject.GetField("api").str, jSONObject.GetField("retdata"));
		} else {
            this.OnPacketReceived(string.Empty, jSONObject.GetField("retdata"));
		}
	}

	/// <summary>
	/// Ends the round: its answers are taken out of receivedResults, so the next Update can start
	/// one. A check-in received today (TWReqEventDailyCheck) waits until the village has no popup
	/// open, then shows the daily bonus board.
	/// </summary>
	void TakeResults() {
		// Every queued result is dequeued, including names with no action below, so
		// receivedResults is always empty when this returns.
		while (receivedResults.Count > 0) {
			NordaZa.Tuple<string, JSONObject> result = receivedResults.Dequeue();
			// The daily bonus screen is not pushed here. It is queued as an interrupt action, and
			// OnDailyCheckConfirmed pushes it later.
			if (result.Item1 == "TWReqEventDailyCheck" && TWDailyCheck.Instance.isReceipt) {
				TWDailyCheck.Instance.requestDaily = true;
				InterruptActionManager.Add(InterruptActionManager.ShowType.Default, 0, OnDailyCheckConfirmed, null);
			}
			// The booster state the login loaded shows its icons.
			if (result.Item1 == "TWReqBoosterState") {
				TWPacket.TWReqBoosterState.SetMarks();
			}
			// So does the beginner pack state.
			if (result.Item1 == "TWReqSupportBeginnerPackState") {
				TWPacket.TWReqSupportBeginnerPackState.SetMark();
			}
			// The mail list it carried counts on the post box, also when it came before the village was in (back from a battle).
			if (result.Item1 == "TWReqCombineUserNoti") {
				// The count comes from Game.postList, not from the result's retdata.
				SetMark(NotificationType.Post, Game.postList.Count);
			}
		}
		this.isUpdating = false;
	}

	/// <summary>
	/// Runs as the interrupt action's callback. It pushes the daily bonus screen and clears
	/// requestDaily, which TakeResults set when it queued the action.
	/// </summary>
	static void OnDailyCheckConfirmed(object a) {
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DAILY_BONUS_UI);
		TWDailyCheck.Instance.requestDaily = false;
	}

	/// <summary>
	/// Shows the achievement mark while a daily or weekly reward-claim achievement is open.
	/// </summary>
	public void ActiveUserAchievement() {
		// This runs on whatever instance the caller holds and does not retry Initialize, so before
		// the village objects are found it does nothing.
		if (isInitialized == false) {
			return;
		}

		SetMark(NotificationType.Achievement, (AchievementManager.bActiveDaily || AchievementManager.bActiveWeek) ? 1 : 0);
	}
}
