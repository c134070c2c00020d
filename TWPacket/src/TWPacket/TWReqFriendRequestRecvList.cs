using UnityEngine;
using GarsaTo;


/// <summary>
/// 34. 친구 요청 리스트(수신)(A1034)
/// 
/// 메시지명  : TWReqFriendRequestRecvList
/// 세션       : 필요
/// 요청 메시지
/// {
///   nativeSessionKey	: "key1234"
/// }
/// 
/// 응답 메시지
/// {
///    friend_recv_request_list	:  [
///                               {
///                                 nickname	  : "홍길동",
///                                 user_level	: 1,
///                                 user_id	  : 300001, ( 친구 요청자 ID )
///                                 msg	      : "친구해요."
///                              },
///                              {
///                                 nickname	  : "닉네임",
///                                 user_level	: 2,
///                                 user_id	  : 300002, ( 친구 요청자 ID )
///                                 msg	      : "친구해요."
///                              }
///                            ]
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Handler for the received friend request list (A1034).
    /// </summary>
    public class TWReqFriendRequestRecvList : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            ewb(result, response);
        }


        /// <summary>
        /// Applies the list, then sets the village FRIEND_REQ mark to the new TWSocial.invitedFriendCount count,
        /// only while in VILLAGE_TOP.
        /// </summary>
        public static void ewb(JSONObject result, TWNetResult response)
        {
            JSONObject requestList;
            requestList = result.GetField("friend_recv_request_list");
            ewb(requestList);

            if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
            {
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.FriendRequest, TWSocial.invitedFriendCount);
            }
        }


        /// <summary>
        /// TWSocial.ClearInvitedFriend and TWSocial.Instance.ClearNewInvitedFriends both run before rebuilding. A null list leaves both
        /// untouched, while an empty array clears them.
        /// </summary>
        public static void ewb(JSONObject requestList)
        {
            if (requestList == null) return;

            TWSocial.ClearInvitedFriend();
            TWSocial.Instance.ClearNewInvitedFriends();

            for (int i = 0; i < requestList.Count; i = i + 1)
            {
                JSONObject temp;
                temp = requestList[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    if (temp.GetField("nickname").str != string.Empty)
                    {
                        // A requester already returned by qmq.gox is skipped. Each new request is
                        // stored twice, through TWSocial.AddInvitedFriend and TWSocial.Instance.AddNewInvitedFriend.
                        if (TWSocial.Instance.GetFriend(temp.GetField("user_id").n) == null)
                        {
                            Friend friend;
                            friend = new Friend();
                            friend.GetFriendData(temp);
                            TWSocial.AddInvitedFriend(friend);
                            TWSocial.Instance.AddNewInvitedFriend(friend);
                        }
                    }
                }
            }
        }
    }
}
