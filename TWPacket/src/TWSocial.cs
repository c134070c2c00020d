using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends, friend requests, recommendations, visits and invites of the signed-in account.
/// The lists are read by the social screens and filled by the TWReqFriend* replies; the calls
/// that change something on the server send those requests and report back through a
/// CallbackAction with the Friend concerned, or null when the request failed.
///   friends        : friendsCount / GetFriend, filled by TWReqFriendList
///   platform users : recommendFriendCount / GetPlatformFriend, filled from the hub's friend list
///   recommendations: canFriendCount / GetCanFriend, filled by TWReqFriendRecommendList*
///   received       : invitedFriendCount / GetInvitedFriend, filled by TWReqFriendRequestRecvList
///   sent           : invitedListCnt / GetInvitedList, filled by TWReqFriendRequestSendList
///   visitors       : visitorCount / GetVisitor
/// The data of a visited player (units, equipment, jewels, party) is kept apart from the
/// player's own.
/// </summary>
public class TWSocial
{
	public delegate void CallbackAction(object param);

	private static TWSocial m_instance;

	public static TWSocial Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new TWSocial();
			return m_instance;
		}
	}

	//----------------------------------------------------------
	// 상태
	//----------------------------------------------------------
	public static bool isVisitNow = true;
	public static bool isMyScope = true;
	public static bool IsAfterFirstStart;
	/// <summary>
	/// The player is trying out a party: the parties differ from those backed up when the party panel opened.
	/// </summary>
	public static bool isTesting
	{
		get { return Game.partySet.comparePartyList().Count > 0; }
	}
	public static bool ms_bLogin;
	public static bool gok;
	public static bool setShowFriendsVillageState;
	public static bool IsForceFriendsStorePosition;
	public static long representHeroInstanceId;

	// 친구 슬롯 수 (서버 cur_frd_total_slot)
	public static int friendSlotsLimit = 30;

	//----------------------------------------------------------
	// 방문한 유저의 데이터
	//----------------------------------------------------------
	public static int visitBossUnitId;
	public static Dictionary<long, TWUnitInstance> unitInstanceDic = new Dictionary<long, TWUnitInstance>();
	public static Dictionary<long, TWEquipmentInstance> equipmentInstanceDic = new Dictionary<long, TWEquipmentInstance>();
	public static Dictionary<long, TWJewelInstance> jewelInstanceDic = new Dictionary<long, TWJewelInstance>();
	public static PartySet partySet = new PartySet();

	// 대표 유닛 id -> 친구
	public static Dictionary<long, Friend> FriendIds = new Dictionary<long, Friend>();

	private static List<Friend> m_friendList = new List<Friend>();
	private static List<Friend> m_platformFriendList = new List<Friend>();
	private static List<Friend> m_recommendList = new List<Friend>();
	private static List<Friend> m_recvRequestList = new List<Friend>();
	private static List<Friend> m_sendRequestList = new List<Friend>();
	private static List<Friend> m_visitorList = new List<Friend>();

	//----------------------------------------------------------
	// 인스턴스 상태
	//----------------------------------------------------------
	public int FriendListPageIdx;
	public bool IsFriendDataLoading;
	public bool isRefreshFriendList;
	public bool friendListChanged;
	public bool isFacebookLoginButtonHidden;
	public Friend SearchFriendForRequest;
	public Action funcSetStatusText;

	// 새로 받은 요청 (알림용)
	private List<Friend> m_newRecvRequestList = new List<Friend>();

	//----------------------------------------------------------
	// 친구
	//----------------------------------------------------------
	public static int friendsCount
	{
		get { return m_friendList.Count; }
	}

	public Friend GetFriend(int index)
	{
		if (index < 0 || index >= m_friendList.Count)
			return null;
		return m_friendList[index];
	}

	/// <summary>
	/// The friend with this user id, or the friend whose representative unit has this id.
	/// </summary>
	public Friend GetFriend(long id)
	{
		foreach (Friend friend in m_friendList)
		{
			if (friend.id == id)
				return friend;
		}
		Friend owner;
		if (FriendIds.TryGetValue(id, out owner))
			return owner;
		return null;
	}

	public Friend FindFriend(string nickname)
	{
		foreach (Friend friend in m_friendList)
		{
			if (friend.nickname == nickname)
				return friend;
		}
		return null;
	}

	public static bool IsMyFriend(long userId)
	{
		return Instance.GetFriend(userId) != null;
	}

	/// <summary>
	/// A unit that belongs to a friend (its representative unit) or to the visited player.
	/// </summary>
	public static bool IsSocialUnit(long unitId)
	{
		return FriendIds.ContainsKey(unitId) || unitInstanceDic.ContainsKey(unitId);
	}

	/// <summary>
	/// A friend's unit: from the visited player's units, else the friend's representative unit.
	/// </summary>
	public TWUnitInstance GetUnitInstanceByID(long unitId)
	{
		TWUnitInstance unit;
		if (unitInstanceDic.TryGetValue(unitId, out unit))
			return unit;
		Friend owner;
		if (FriendIds.TryGetValue(unitId, out owner))
			return owner.GetBossUnit();
		return null;
	}

	/// <summary>
	/// Clears the friend list before TWReqFriendList refills it.
	/// </summary>
	public void ClearFriends()
	{
		m_friendList.Clear();
		FriendIds.Clear();
	}

	/// <summary>
	/// After the friend list was read during the first loading: friends in order of their last
	/// login, the most recent first.
	/// </summary>
	public void SortFriends()
	{
		m_friendList.Sort((a, b) => b.m_lLastLogin.CompareTo(a.m_lLastLogin));
	}

	/// <summary>
	/// After the friend list was read later on: sorted as in SortFriends, and the friend screens are told
	/// to take the list again.
	/// </summary>
	public void SortFriendsAndNotify()
	{
		SortFriends();
		friendListChanged = true;
	}

	/// <summary>
	/// Adds a friend (or replaces the one with the same user id).
	/// </summary>
	public static void AcceptFriend(Friend friend)
	{
		if (friend == null)
			return;
		DeleteFriend(friend);
		m_friendList.Add(friend);
		if (friend.m_kRepresentInfo.m_longUnitId != 0)
			FriendIds[friend.m_kRepresentInfo.m_longUnitId] = friend;
	}

	public static void DeleteFriend(Friend friend)
	{
		if (friend == null)
			return;
		m_friendList.RemoveAll(f => f.id == friend.id);
		if (friend.m_kRepresentInfo.m_longUnitId != 0)
			FriendIds.Remove(friend.m_kRepresentInfo.m_longUnitId);
	}

	/// <summary>
	/// Clears what the friend screens derived from the list, before it is fetched again.
	/// </summary>
	public void InitFriendData()
	{
		FriendListPageIdx = 0;
		SearchFriendForRequest = null;
	}

	public void GetFriendList(CallbackAction callback = null)
	{
		IsFriendDataLoading = true;
		TWNetwork.RequestPacket("TWReqFriendList").callback_DealWithResp = delegate(TWNetResult result)
		{
			IsFriendDataLoading = false;
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? (object)result : null);
		};
	}

	//----------------------------------------------------------
	// 플랫폼(허브) 친구
	//----------------------------------------------------------
	public static int recommendFriendCount
	{
		get { return m_platformFriendList.Count; }
	}

	public static Friend GetPlatformFriend(int index)
	{
		if (index < 0 || index >= m_platformFriendList.Count)
			return null;
		return m_platformFriendList[index];
	}

	public static void ClearFriendList()
	{
		m_platformFriendList.Clear();
	}

	public static void AddFriendToList(Friend friend)
	{
		if (friend != null)
			m_platformFriendList.Add(friend);
	}

	//----------------------------------------------------------
	// 추천
	//----------------------------------------------------------
	public static int canFriendCount
	{
		get { return m_recommendList.Count; }
	}

	public static Friend GetCanFriend(int index)
	{
		if (index < 0 || index >= m_recommendList.Count)
			return null;
		return m_recommendList[index];
	}

	/// <summary>
	/// Clears the recommendations before a reply refills them.
	/// </summary>
	public static void ClearCanFriends()
	{
		m_recommendList.Clear();
	}

	public static void AddCanFriend(Friend friend)
	{
		if (friend != null)
			m_recommendList.Add(friend);
	}

	/// <summary>
	/// A recommended user was asked: it leaves the recommendations and joins the sent requests.
	/// </summary>
	public static void SocialPlus(Friend friend)
	{
		if (friend == null)
			return;
		m_recommendList.Remove(friend);
		AddInvited(friend);
	}

	//----------------------------------------------------------
	// 받은 요청
	//----------------------------------------------------------
	public static int invitedFriendCount
	{
		get { return m_recvRequestList.Count; }
	}

	public static Friend GetInvitedFriend(int index)
	{
		if (index < 0 || index >= m_recvRequestList.Count)
			return null;
		return m_recvRequestList[index];
	}

	public static void AddInvitedFriend(Friend friend)
	{
		if (friend != null)
			m_recvRequestList.Add(friend);
	}

	public static void RemoveInvitedFriend(Friend friend)
	{
		m_recvRequestList.Remove(friend);
		Instance.m_newRecvRequestList.Remove(friend);
	}

	public static void ClearInvitedFriend()
	{
		m_recvRequestList.Clear();
	}

	/// <summary>
	/// Fetches the received requests, then calls back.
	/// </summary>
	public static void GetInvitedFriend(CallbackAction callback)
	{
		TWNetwork.RequestPacket("TWReqFriendRequestRecvList").callback_DealWithResp = delegate(TWNetResult result)
		{
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? (object)result : null);
		};
	}

	/// <summary>
	/// Rejects every received request on the server (req_userid -1), then calls back.
	/// </summary>
	public static void ClearInvitedFriend(CallbackAction callback)
	{
		TWNetwork.RequestPacket("TWReqFriendRequestRecvDelete", -1L).callback_DealWithResp = delegate(TWNetResult result)
		{
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? (object)result : null);
		};
	}

	/// <summary>
	/// Clears the requests received since the list was last shown.
	/// </summary>
	public void ClearNewInvitedFriends()
	{
		m_newRecvRequestList.Clear();
	}

	public void AddNewInvitedFriend(Friend friend)
	{
		if (friend != null)
			m_newRecvRequestList.Add(friend);
	}

	public int RequestListNewCount
	{
		get { return m_newRecvRequestList.Count; }
	}

	//----------------------------------------------------------
	// 보낸 요청
	//----------------------------------------------------------
	public static int invitedListCnt
	{
		get { return m_sendRequestList.Count; }
	}

	public static Friend GetInvitedList(int index)
	{
		if (index < 0 || index >= m_sendRequestList.Count)
			return null;
		return m_sendRequestList[index];
	}

	public static void AddInvited(Friend friend)
	{
		if (friend != null)
			m_sendRequestList.Add(friend);
	}

	public static void DeleteInvited(Friend friend)
	{
		m_sendRequestList.Remove(friend);
	}

	public static void ClearInvitedList()
	{
		m_sendRequestList.Clear();
	}

	/// <summary>
	/// Sent requests the player has not looked at: none are kept apart, as the player made them.
	/// </summary>
	public int InvitedListNewCount
	{
		get { return 0; }
	}

	public void GetInvitedList(CallbackAction callback)
	{
		TWNetwork.RequestPacket("TWReqFriendRequestSendList").callback_DealWithResp = delegate(TWNetResult result)
		{
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? (object)result : null);
		};
	}

	/// <summary>
	/// Withdraws a sent request on the server; -1 withdraws them all.
	/// </summary>
	public void ResponseFriendOrInvitedList(long userId, CallbackAction callback)
	{
		TWNetwork.RequestPacket("TWReqFriendRequestSendDelete", userId).callback_DealWithResp = delegate(TWNetResult result)
		{
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? (object)result : null);
		};
	}

	//----------------------------------------------------------
	// 방문자
	//----------------------------------------------------------
	public static int visitorCount
	{
		get { return m_visitorList.Count; }
	}

	public static Friend GetVisitor(int index)
	{
		if (index < 0 || index >= m_visitorList.Count)
			return null;
		return m_visitorList[index];
	}

	//----------------------------------------------------------
	// 서버 요청
	//----------------------------------------------------------
	/// <summary>
	/// Sends a request and calls back with the friend on success, or null.
	/// </summary>
	private void SendFriendRequest(string protocol, long userId, CallbackAction callback, Friend friend, Action onSuccess)
	{
		TWNetwork.RequestPacket(protocol, userId).callback_DealWithResp = delegate(TWNetResult result)
		{
			if (result.ReceivedPacketSucceeded && onSuccess != null)
				onSuccess();
			if (callback != null)
				callback(result.ReceivedPacketSucceeded ? friend : null);
		};
	}

	public void RequestFriend(long userId, CallbackAction callback, Friend friend)
	{
		SendFriendRequest("TWReqFriendRequest", userId, callback, friend, null);
	}

	public void AcceptRequest(long userId, CallbackAction callback, Friend friend)
	{
		SendFriendRequest("TWReqFriendAccept", userId, callback, friend, null);
	}

	public void DeleteFriend(long userId, CallbackAction callback, Friend friend)
	{
		SendFriendRequest("TWReqFriendDelete", userId, callback, friend, delegate() { DeleteFriend(friend); });
	}

	public void DeleteRequest(long userId, CallbackAction callback, Friend friend)
	{
		SendFriendRequest("TWReqFriendRequestRecvDelete", userId, callback, friend, null);
	}

	public void DeleteInvite(long userId, CallbackAction callback, Friend friend)
	{
		SendFriendRequest("TWReqFriendRequestSendDelete", userId, callback, friend, null);
	}

	/// <summary>
	/// Looks a user up by nickname and calls back with the user found (friend_info of the reply),
	/// or null.
	/// </summary>
	public void SearchUser(CallbackAction callback, string nickname)
	{
		TWNetwork.RequestPacket("TWReqFriendSearch", nickname).callback_DealWithResp = delegate(TWNetResult result)
		{
			Friend found = null;
			if (result.ReceivedPacketSucceeded)
			{
				JSONObject retdata = result.respPacket.GetField("retdata");
				JSONObject info = (retdata != null) ? retdata.GetField("friend_info") : null;
				if (info != null && info.type == JSONObject.Type.OBJECT && info.HasField("user_id"))
				{
					found = new Friend();
					found.GetFriendData(info);
				}
			}
			SearchFriendForRequest = found;
			if (callback != null)
				callback(found);
		};
	}

	//----------------------------------------------------------
	// 페이스북 / 허브
	//----------------------------------------------------------
	public void FacebookLogin(Action<bool> callback)
	{
		HubManager.FacebookLogin();
		if (callback != null)
			callback(true);
	}

	public void FacebookInvite(Action onReady)
	{
		HubManager.FBInvitation();
		if (onReady != null)
			onReady();
	}

	/// <summary>
	/// The invite dialog of the platform; without one the invite counts as cancelled (null).
	/// </summary>
	public void FacebookInviteDialog(CallbackAction callback, bool withMessage)
	{
		HubManager.FBInvitation();
		if (callback != null)
			callback(null);
	}

	public void FindFriendWithFBID()
	{
		isRefreshFriendList = true;
		HubManager.Friends(1);
	}

	public void UpdateInviteFriendsList(bool isLog)
	{
		HubManager.FBReceivedList();
	}

	/// <summary>
	/// After the invite reward changed: refreshes the invite list, then runs the action.
	/// </summary>
	public void RefreshInviteList(Action onUpdated)
	{
		UpdateInviteFriendsList(false);
		if (onUpdated != null)
			onUpdated();
	}

	public void HideFacebookLoginButton(bool hide)
	{
		isFacebookLoginButtonHidden = hide;
	}
}
